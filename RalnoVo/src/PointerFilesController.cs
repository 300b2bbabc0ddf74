/*
 * Drives a paged pointer-file view. GetPointerFiles requests the first page, and when it arrives
 * the total hit count goes to the view. GetText serves single cells and, when the index lies
 * outside the loaded page, requests the page starting at that index and blocks until PageRead
 * signals waitForPage. Sort asks the server for a re-sorted list, which again lands in
 * PointerFilesRead. Responses come back on pool threads and replace pointerFileList, and GetText
 * needs a page to be loaded before its first call.
 */
using System.Threading;

namespace RalnoVo
{
    class PointerFilesController
    {
        private PointerFileList pointerFileList;

        /// <summary>
        /// Always 1, so GetPointerFiles loads the first page.
        /// </summary>
        private readonly int startFrom = 1;

        private readonly UserDatabasePreferences database;

        private readonly SoldaRex soldaRex;

        private readonly PointerFilesView view;

        /// <summary>
        /// Starts unsignaled; each Set in PageRead releases one WaitOne in GetText and then resets
        /// itself.
        /// </summary>
        private readonly AutoResetEvent waitForPage = new AutoResetEvent(false);

        public PointerFilesController(SoldaRex soldaRex,  
            PointerFilesView pointerFilesView, UserDatabasePreferences database)
        {
            this.soldaRex = soldaRex;
            this.view = pointerFilesView;
            this.database = database;
        }

        #region Pointer File Browsing Internal Methods

        /// <summary>
        /// Requests the pointer files of the database and displays them
        /// in the view once they have been read.
        /// </summary>
        internal void GetPointerFiles()
        {
            this.soldaRex.BeginGetPointerFiles(this.database, this.startFrom,
                PointerFilesRead);
        }

        private void PointerFilesRead(SearchRequestState requestState)
        {
            // A server that does not answer leaves the list as it was.
            if (requestState.Result == null)
                return;
            // Replaces the loaded page, then passes the view the total Hits of the list, which can
            // be larger than the records held by one page.
            this.pointerFileList = requestState.Result.CreatePointerFileList();
            this.view.DisplayPointerFiles(this.pointerFileList.Hits);
        }

        /// <summary>
        /// Gets text to display, loading and waiting for the page that holds
        /// the requested index if it is not loaded yet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        internal string GetText(int index, string fieldName)
        {
            // Example: with FirstItem 31 and HitsOnDisplay 30, lastRecord is 60, so index 75 falls
            // outside and the page starting at 75 is requested before reading.
            int lastRecord = pointerFileList.FirstItem
                + this.pointerFileList.HitsOnDisplay - 1;
            if (index < pointerFileList.FirstItem || index > lastRecord)
            {
                this.soldaRex.BeginGetPointerFiles(this.database, index, PageRead);
                this.waitForPage.WaitOne();
            }

            // Converts to the 1-based index of PointerFileList; index 75 with FirstItem 75 gives
            // 1.
            int localIndex = index - this.pointerFileList.FirstItem + 1;
            PointerFile pointerFile = pointerFileList[localIndex];
            // Maps grid column names to record fields, and an unknown column name gives "No Data".
            switch (fieldName)
            {
                case "NoColumn":
                    {
                        return pointerFile.Number;
                    }
                case "TitleColumn":
                    {
                        return pointerFile.Title;
                    }
                case "HitsColumn":
                    {
                        return pointerFile.Hits;
                    }
                case "OwnerColumn":
                    {
                        return pointerFile.Owner;
                    }
                case "DateColumn":
                    {
                        return pointerFile.Date;
                    }

                default:
                    {
                        return "No Data";
                    }
            }
        }

        private void PageRead(SearchRequestState requestState)
        {
            // Without an answer the loaded page stays, and the waiting GetText still goes on.
            if (requestState.Result != null)
                this.pointerFileList = requestState.Result.CreatePointerFileList();
            this.waitForPage.Set();
        }

        internal void Sort(string columnName)
        {
            // Maps grid column names to the server's sort field names. Sorting on the same field
            // again flips between ascending and descending in Connection, while a new field starts
            // ascending. The first page is reloaded either way, and an unknown column sends no
            // request.
            switch (columnName)
            {
                case "NoColumn":
                    {
                        soldaRex.SortPointerFile(database,"pfnumber",
                            PointerFilesRead);
                        break;
                    }
                case "TitleColumn":
                    {
                        soldaRex.SortPointerFile(database, "title",
                            PointerFilesRead);
                        break;
                    }
                case "HitsColumn":
                    {
                        soldaRex.SortPointerFile(database, "hitcount",
                            PointerFilesRead);
                        break;
                    }
                case "OwnerColumn":
                    {
                        soldaRex.SortPointerFile(database, "owner",
                            PointerFilesRead);
                        break;
                    }
                case "DateColumn":
                    {
                        soldaRex.SortPointerFile(database, "modification",
                            PointerFilesRead);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }
        #endregion
   }
}
