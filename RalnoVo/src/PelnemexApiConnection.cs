using System;
using System.Net;
using System.Threading;

namespace RalnoVo
{
    /// <summary>
    /// Base for the Connection class and ImageConnection class. 
    /// Describes the UserAgent.
    /// </summary>
    class PelnemexApiConnection
    {
        /// <summary>
        /// The user agent is fixed at construction and shared by every request built by a subclass.
        /// </summary>
        internal PelnemexApiConnection(string userAgent)
        {
            UserAgent = userAgent;
        }

        protected string UserAgent { get; private set; }

        /// <summary>
        /// A database url overrides the server's base url when it is not empty.
        /// </summary>
        protected static string ApiUrl(UserServerPreferences server, UserDatabasePreferences database)
        {
            string urlParameter = database.GetUrl();
            return string.IsNullOrEmpty(urlParameter) ? server.BaseUrl : urlParameter;
        }

        /// <summary>
        /// The status of an error response, closing it, or none (0) when the server does not answer.
        /// </summary>
        protected static HttpStatusCode ErrorStatus(WebException ex)
        {
            using (HttpWebResponse response = ex.Response as HttpWebResponse)
            {
                return response == null ? 0 : response.StatusCode;
            }
        }

        /// <summary>
        /// Starts the request and runs the callback on pool threads. The callbacks wait on the UI
        /// thread, which itself waits for some responses, so neither the request nor the callback
        /// may need that thread or hold up the completion of other responses (as under Mono).
        /// </summary>
        protected static void BeginGetResponse(HttpWebRequest webRequest, AsyncCallback callback, object requestState)
        {
            ThreadPool.QueueUserWorkItem(state => webRequest.BeginGetResponse(
                asyncResult => ThreadPool.QueueUserWorkItem(result => callback(asyncResult)), requestState));
        }
    }
}
