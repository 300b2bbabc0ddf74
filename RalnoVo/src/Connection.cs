using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace RalnoVo
{
    /// <summary>
    /// This class effectively contains all information
    /// to build HTTP requests to the Pelnemex API. 
    /// It is their responsibility to execute a search
    /// for records from a specific database, based
    /// on a given search statement. 
    /// </summary>
    class Connection : PelnemexApiConnection
    {
        internal Connection(string userAgent)
            : base(userAgent)
        {
        }
        #region Private Fields

        private string database;

        private string search;

        private string apiUrl;

        private SortOrder sortOrder;

        /// <summary>
        /// One based, as sent in the startFrom parameter.
        /// </summary>
        private int startFrom = 1;

        /// <summary>
        /// Page size for every request; Locate steps and centres pages by this value.
        /// </summary>
        private const int limit = 30;

        private string pointerFileSortField = "pfnumber";

        #endregion
        #region Internal Methods

        internal void BeginSearch(UserServerPreferences server, 
            UserDatabasePreferences database,
            string searchStatement, 
            Delegates.SearchCallBack callBack)
        {
            this.apiUrl = ApiUrl(server, database);
            this.database = database.Name;
            this.search = searchStatement;
            // A new search always starts again at the first record.
            this.startFrom = 1;
            this.ExecuteSearch(callBack);
        }

        /// <summary>
        /// Sets up the information and event elements. 
        /// And kicks off the information request.
        /// </summary>
        private void ExecuteSearch( Delegates.SearchCallBack callBack)
        {
            // The search statement is escaped, so its & or # stays part of it; the database name
            // is inserted as it is.
            HttpWebRequest webRequest = WebRequest.Create(
                new Uri(string.Format(
                "{0}/wwwopac.ashx?database={1}&search={2}&startFrom={3}&limit={4}&xmltype=grouped",
                this.apiUrl,
                this.database,
                Uri.EscapeDataString(this.search),
                this.startFrom, 
                limit))) as HttpWebRequest;

            webRequest.UserAgent = this.UserAgent;
            SearchRequestState requestState = new SearchRequestState
            {
                Request = webRequest,
                CallBack = callBack
            };

            // start the asynchronous request
            BeginGetResponse(webRequest,
                new AsyncCallback(SearchExecuted), requestState);
        }

        /// <summary>
        /// Executes after the response from the server is returned.
        /// </summary>
        /// <param name="asyncResult"></param>
        private static void SearchExecuted(IAsyncResult asyncResult)
        {
            // Runs on a thread pool thread, so the callback must marshal any UI work itself; an
            // error response makes EndGetResponse throw here.
            SearchRequestState requestState = asyncResult.AsyncState as SearchRequestState;
            try
            {
                // The response is closed once read, so its connection is free for the next request.
                using (HttpWebResponse response =
                    (HttpWebResponse)requestState.Request.EndGetResponse(asyncResult))
                {
                    requestState.StatusCode = response.StatusCode;
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Result is set only for an OK response and stays null otherwise.
                        requestState.Result = SearchResult.FromStream(response.GetResponseStream());
                    }
                }
            }
            catch (WebException ex)
            {
                // The callback gets the error status, or none (0) when the server does not answer.
                requestState.StatusCode = ErrorStatus(ex);
            }
            requestState.CallBack(requestState);
        }

        internal void Locate(int recordIndex, Delegates.SearchCallBack callBack)
        {
            // Centres the page on the record, e.g. record 100 gives startFrom 85; records below 16
            // start at 1.
            this.startFrom = Math.Max(1, recordIndex - limit/2);
            this.ExecuteSearch(callBack);
        }

        internal void Locate(int recordIndex, int firstItem,
                string searchStatement, Delegates.SearchCallBack callBack)
        {
            // Pages back or forward to the record, however far it lies from the page shown: back
            // loads the page that ends at the record (never starting below 1), forward the page
            // that starts at it.
            if (recordIndex < firstItem)
            {
                this.startFrom = Math.Max(1, recordIndex - limit + 1);
            }
            else
            {
                this.startFrom = recordIndex;
            }
            this.search = searchStatement;
            this.ExecuteSearch(callBack);
        }

        #endregion

        #region Pointer File Browsing

        internal void SortPointerFile(UserServerPreferences server, UserDatabasePreferences database, string columnName, Delegates.SearchCallBack callBack)
        {
            this.startFrom = 1;
            // Sorting the same column again toggles ascending and descending; a new column always
            // starts ascending, and paging restarts at 1.
            if (this.pointerFileSortField == columnName)
            {
                this.sortOrder = this.sortOrder == SortOrder.Asc ? 
                    SortOrder.Desc : SortOrder.Asc;
            }
            else
            {
                this.sortOrder = SortOrder.Asc;
                this.pointerFileSortField = columnName;
            }
            this.BeginGetPointerFiles(server, database, this.startFrom, callBack);
        }

        internal void BeginGetPointerFiles(UserServerPreferences server, UserDatabasePreferences database, int startFrom, Delegates.SearchCallBack callBack)
        {
            this.apiUrl = ApiUrl(server, database);
            // The database object is formatted by ToString rather than by its Name, unlike in
            // BeginSearch.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(string.Format(
                "{0}/wwwopac.ashx?database={1}&command=listpointerfiles&startfrom={2}&limit={3}" 
                + "&fields=number,title,hits,modified,owner&sort={4}&sequence={5}",
                this.apiUrl, database, startFrom, limit, this.pointerFileSortField,
                this.sortOrder)));

            SearchRequestState requestState = new SearchRequestState
            {
                Request = webRequest,
                CallBack = callBack
            };

            webRequest.UserAgent = this.UserAgent;
            // start the asynchronous request
            BeginGetResponse(webRequest, new AsyncCallback(SearchExecuted), requestState);
        }
        #endregion
    }
}
