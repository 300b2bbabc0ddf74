/*
 * Carries one search's HTTP request, status code, callback and parsed result.
 */
using System.Net;

namespace RalnoVo
{
    class SearchRequestState
    {
        internal HttpWebRequest Request;
        internal HttpStatusCode StatusCode;
        internal Delegates.SearchCallBack CallBack;
        internal SearchResult Result;
    }
}
