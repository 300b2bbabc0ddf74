/*
 * Runs the search form against the SoldaRex object. A search starts asynchronously under a wait
 * cursor, and SearchCompleted stores the first result page in the model along with an all-zero
 * priref array sized to the hit count. The grid then asks for one cell at a time through GetText.
 * For a row outside the loaded page, GetText requests that page and blocks on an AutoResetEvent
 * until the callback sets it. Thumbnails, priref lookups and the detail records in a batch insert
 * use the same request-then-wait pairing. Select starts a detail search whose result fills the
 * model's DetailResult and image info, which FormatHtml, the image navigation and the insert
 * methods then read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Xsl;
using Telerik.WinControls.UI;

namespace RalnoVo
{
    /// <summary>
    /// Drives the search form: runs searches through the SoldaRex object, pages results in on demand
    /// and fetches thumbnails, details and images. Several members block on a wait handle until a
    /// callback fires.
    /// </summary>
    class SearchFormController
    {
        /// <summary>
        /// One size serves both the thumbnail requests sent to the server and the blank placeholder
        /// bitmap.
        /// </summary>
        const int ThumbnailWidth = 50;
        const int ThumbnailHeight = 50;
        /// <summary>
        /// Each event pairs one blocking caller with one callback. An AutoResetEvent releases a
        /// single waiter and resets itself, so each WaitOne consumes exactly one Set from its
        /// matching callback.
        /// </summary>
        readonly AutoResetEvent gotPage = new AutoResetEvent(false);
        readonly AutoResetEvent gotThumbNail = new AutoResetEvent(false);
        readonly AutoResetEvent gotPriref = new AutoResetEvent(false);
        readonly AutoResetEvent gotRecord = new AutoResetEvent(false);
        /// <summary>
        /// A callback cannot return a value to the thread waiting on the event, so
        /// RetrievedThumbNail leaves the image here and GetThumbNailImage reads it after the wait.
        /// The placeholder path writes it too.
        /// </summary>
        Image returnedImage;
        /// <summary>
        /// A single blank bitmap of thumbnail size, shared by every row that has no image id.
        /// </summary>
        readonly Bitmap noThumbnail = new Bitmap(ThumbnailWidth, ThumbnailHeight);
        readonly SearchForm searchForm;
        readonly SoldaRex soldaRex;
        readonly SearchFormModel model;
        /// <summary>
        /// The statement the current result came from, typed words or a pointer file; its later
        /// pages load with it.
        /// </summary>
        string searchStatement;

        /// <summary>
        /// The initial server is selected before the form title is read from its Description. The
        /// model starts empty, so Hits is 0 until the first search completes.
        /// </summary>
        internal SearchFormController(SearchForm searchForm, SoldaRex soldaRex)
        {
            this.searchForm = searchForm;
            this.soldaRex = soldaRex;
            model = new SearchFormModel();

            this.soldaRex.SelectInitialServer();
            searchForm.Text = this.soldaRex.Description;
        }

        /// <summary>
        /// The statement is built from the selected database's search fields and kept, so that
        /// later page loads repeat the same search. SearchCompleted clears the wait cursor again.
        /// </summary>
        internal void BeginSearch(string searchText)
        {
            searchStatement = SearchStatement(searchText);
            searchForm.SetWaitCursor(true);

            soldaRex.BeginSearch(SelectedDatabase, searchStatement, SearchCompleted);
        }

        /// <summary>
        /// The HTTP status is checked first, then any error message inside the returned XML. Only
        /// when both pass is the result stored. On either failure the previous page and prirefs
        /// stay in the model.
        /// </summary>
        void SearchCompleted(SearchRequestState requestState)
        {
            searchForm.SetWaitCursor(false);

            if (requestState.StatusCode != HttpStatusCode.OK)
            {
                ServerError(requestState.StatusCode);
                return;
            }

            string errorMessage = requestState.Result.ErrorMessage;
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                searchForm.DisplayError(errorMessage);
                return;
            }
            model.ResultPage = requestState.Result;
            // Every row starts with priref zero, meaning not yet known.
            model.InitializePrirefList();
            searchForm.DisplayResult(model.Hits);
        }

        /// <summary>
        /// i is the zero-based grid row and item is its one-based position among all hits. For
        /// example, with page 1–20 loaded, row 25 is item 26, which lies outside the page, so that
        /// page is requested and the caller blocks until PageLoaded. Rows at or past Hits return an
        /// empty string without any request.
        /// </summary>
        internal string GetText(int i, string fieldName)
        {
            var text = string.Empty;
            int item = i + 1;
            if (item <= model.ResultPage.Hits)
            {
                if (item < model.ResultPage.FirstItem || item > model.ResultPage.LastItem)
                {
                    soldaRex.BeginLoadPage(item, model.ResultPage.FirstItem, searchStatement, PageLoaded);
                    gotPage.WaitOne();
                }
                // Zero marks a priref not yet known. It is filled in while the row's page is
                // loaded so that Select need not reload it. A page the server did not send leaves
                // the row empty, to be asked for again when it is shown again.
                if (model.Prirefs[i] == 0 && item >= model.ResultPage.FirstItem && item <= model.ResultPage.LastItem)
                {
                    model.Prirefs[i] = model.ResultPage.Priref(i);
                }
                text = model.ResultPage[i, fieldName];
            }
            return text;
        }

        /// <summary>
        /// Keeps the loaded page when the server sent none.
        /// </summary>
        void PageLoaded(SearchRequestState requestState)
        {
            model.ResultPage = requestState.Result ?? model.ResultPage;
            gotPage.Set();
        }

        /// <summary>
        /// The image id is read through GetText, so it may first load the row's page. The call then
        /// blocks until RetrievedThumbNail has run. An empty id returns the placeholder without
        /// asking the server.
        /// </summary>
        internal Image GetThumbNailImage(int rowIndex)
        {
            var imageId = GetText(rowIndex, model.ImageField);

            if (!string.IsNullOrEmpty(imageId))
            {
                BeginGetImage(imageId, ThumbnailWidth, ThumbnailHeight, RetrievedThumbNail);
                gotThumbNail.WaitOne();
            }
            else
            {
                returnedImage = noThumbnail;
            }
            return returnedImage;
        }

        void RetrievedThumbNail(ImageRequestState requestState)
        {
            returnedImage = requestState.Image;
            gotThumbNail.Set();
        }

        /// <summary>
        /// Assigning the current value does nothing. On the first assignment, while no database is
        /// chosen, the passed value is not used: the entry flagged Selected wins, or else the first
        /// in the server's list. After any change, only the entry equal to the chosen one keeps
        /// Selected true. The model is then reset, because its page, prirefs and detail belong to
        /// the old database.
        /// </summary>
        internal UserDatabasePreferences SelectedDatabase
        {
            get { return model.SelectedDatabase; }
            set
            {
                if (value != model.SelectedDatabase)
                {
                    if (model.SelectedDatabase == null)
                    {
                        var result = from database in soldaRex.SelectedServer.DatabasesPreferencesList
                                     where database.Selected
                                     select database;
                        model.SelectedDatabase = result.Count() == 0 ? soldaRex.SelectedServer.DatabasesPreferencesList[0] : result.ElementAt(0);
                    }
                    else
                    {
                        model.SelectedDatabase = value;
                    }

                    foreach (UserDatabasePreferences preference in soldaRex.SelectedServer.DatabasesPreferencesList)
                    {
                        preference.Selected = preference == model.SelectedDatabase;
                    }

                    model.Reset();

                    searchForm.ShowSelectedDatabase();
                }
            }
        }

        /// <summary>
        /// The same pattern as SelectedDatabase applies. On the first assignment the passed value
        /// is ignored and the sheet named by the database's StyleSheet setting is used, or else the
        /// first sheet. The chosen name is then written back to that database preference.
        /// </summary>
        internal StyleSheet SelectedStyleSheet
        {
            get { return model.SelectedStyleSheet; }
            set
            {
                if (value != model.SelectedStyleSheet)
                {
                    if (model.SelectedStyleSheet == null)
                    {
                        var query = from styleSheet in SelectedDatabase.GetStyleSheets() where styleSheet.Name == SelectedDatabase.StyleSheet select styleSheet;
                        model.SelectedStyleSheet = query.Count() == 0 ? SelectedDatabase.GetStyleSheets()[0] : query.ElementAt(0);
                    }
                    else
                    {
                        model.SelectedStyleSheet = value;
                    }
                    SelectedDatabase.StyleSheet = SelectedStyleSheet.Name;
                    searchForm.ShowSelectedStyleSheet();
                }
            }
        }

        internal void ReorderColumn(int oldIndex, int newIndex)
        {
            SelectedDatabase.ReorderColumn(oldIndex, newIndex);
        }

        /// <summary>
        /// Returns an empty string when no detail record or style sheet is set. The server language
        /// is passed to the sheet as the XSLT parameter "language" with no namespace.
        /// </summary>
        internal string FormatHtml()
        {
            using (var stringWriter = new StringWriter())
            {
                if (model.DetailResult != null && model.SelectedStyleSheet != null)
                {
                    var xsltArgumentList = new XsltArgumentList();
                    xsltArgumentList.AddParam("language", string.Empty, soldaRex.Language);
                    SelectedStyleSheet.Transform(model.DetailResult, xsltArgumentList, stringWriter);
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// index is a grid row. An unknown priref is looked up first, which may block on a page
        /// load. The detail search then runs asynchronously and ends in DetailDataComplete. An
        /// empty priref array returns without any request.
        /// </summary>
        internal void Select(int index)
        {
            var prirefs = model.Prirefs;
            if (prirefs.Length == 0)
                return;
            if (prirefs[index] == 0)
            {
                FindPriref(index);
            }
            soldaRex.BeginDetailSearch(SelectedDatabase, prirefs[index], DetailDataComplete);
        }

        /// <summary>
        /// Storing DetailResult also rebuilds the model's image info, so ShowDetails and the status
        /// text already see the new record's image count.
        /// </summary>
        void DetailDataComplete(SearchRequestState requestState)
        {
            if (requestState.StatusCode != HttpStatusCode.OK)
            {
                ServerError(requestState.StatusCode);
                return;
            }

            string errorMessage = requestState.Result.ErrorMessage;
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                searchForm.DisplayError(errorMessage);
                return;
            }
            model.DetailResult = requestState.Result;
            searchForm.ShowDetails();
            searchForm.UpdateStatusBar(StatusText);
        }

        /// <summary>
        /// Follows the same range logic as GetText but has its own event and callback, so a lookup
        /// for Select never consumes a Set meant for a grid cell's page load.
        /// </summary>
        void FindPriref(int i)
        {
            int item = i + 1;
            if (item < model.ResultPage.FirstItem || item > model.ResultPage.LastItem)
            {
                soldaRex.BeginLoadPage(item, model.ResultPage.FirstItem, searchStatement, PrirefFound);
                gotPriref.WaitOne();
            }
            // A page the server did not send leaves the priref unknown (zero), and the detail
            // search for it tells the server's error.
            if (item >= model.ResultPage.FirstItem && item <= model.ResultPage.LastItem)
            {
                model.Prirefs[i] = model.ResultPage.Priref(i);
            }
        }

        /// <summary>
        /// Keeps the loaded page when the server sent none.
        /// </summary>
        void PrirefFound(SearchRequestState requestState)
        {
            model.ResultPage = requestState.Result ?? model.ResultPage;
            gotPriref.Set();
        }

        /// <summary>
        /// For visible fields title and author, the words rose and Truncate on, the result is:
        /// title = "rose*" or author = "rose*". Hidden fields are skipped, and when every field is
        /// hidden the statement is empty.
        /// </summary>
        internal string SearchStatement(string searchWords)
        {
            var selectedDatabase = SelectedDatabase;

            var sb = new StringBuilder();
            foreach (var searchField in selectedDatabase.SearchFields)
            {
                if (searchField.Hidden) continue;
                if (sb.Length > 0)
                    sb.Append(" or ");
                sb.Append(searchField.Name);
                sb.Append(" = \"");
                sb.Append(searchWords);
                if (selectedDatabase.Truncate)
                    sb.Append('*');
                sb.Append('"');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Inserts from the image info of the current detail record. The overload below also passes
        /// an explicit width and height.
        /// </summary>
        internal void InsertImage()
        {
            soldaRex.DoInsertImage(model.SelectedDatabase, model.ImageInformation);
        }

        internal void InsertImage(int width, int height)
        {
            soldaRex.DoInsertImage(model.SelectedDatabase, model.ImageInformation, width, height);
        }

        /// <summary>
        /// Selected rows are handled one at a time, in the order the grid gives them. Each row's
        /// detail search is awaited before its image, and optionally the HTML built from that same
        /// record, is inserted. FormatHtml reads DetailResult, so it must run after RecordRetrieved
        /// has replaced it.
        /// </summary>
        internal void InsertMultipleImagesWithText(RadGridView gridView, bool withText)
        {
            foreach (var row in gridView.SelectedRows)
            {
                // A row not shown yet has no priref, and it is found as Select finds it.
                if (model.Prirefs[row.Index] == 0)
                {
                    FindPriref(row.Index);
                }
                var priref = model.Prirefs[row.Index];
                soldaRex.BeginDetailSearch(model.SelectedDatabase, priref, RecordRetrieved);
                gotRecord.WaitOne();
                soldaRex.DoInsertImage(model.SelectedDatabase, model.ImageInformation);
                if (withText)
                    soldaRex.DoInsertText(FormatHtml());
            }
        }

        /// <summary>
        /// On failure DetailResult is cleared, so nothing of the previous record goes in again, and
        /// the event is still set so the insert loop never hangs.
        /// </summary>
        void RecordRetrieved(SearchRequestState requestState)
        {
            if (requestState.StatusCode == HttpStatusCode.OK && requestState.Result != null)
            {
                model.DetailResult = requestState.Result;
            }
            else
            {
                model.DetailResult = null;
            }
            gotRecord.Set();
        }

        /// <summary>
        /// The ImageInfo index is moved first, then the image at that index is requested at the
        /// picture box's size. RetrievedImage displays it.
        /// </summary>
        internal void NextImage()
        {
            model.ImageInformation.NextImage();
            BeginGetImage(model.ImageInformation, RetrievedImage);
        }

        internal void PreviousImage()
        {
            model.ImageInformation.PreviousImage();
            BeginGetImage(model.ImageInformation, RetrievedImage);
        }

        /// <summary>
        /// With no detail image info, or one holding zero images, the picture box is cleared and no
        /// request is made.
        /// </summary>
        internal void ShowImage()
        {
            if (model.ImageInformation != null && model.ImageInformation.ImageCount > 0)
            {
                BeginGetImage(model.ImageInformation, RetrievedImage);
            }
            else
            {
                searchForm.ClearImage();
            }
        }

        /// <summary>
        /// This overload asks for the image described by an ImageInfo, sized to the picture box.
        /// The overload below asks by image id at an explicit size, which the thumbnails use.
        /// </summary>
        void BeginGetImage(ImageInfo imageInfo, Delegates.GetImageCallBack callBack)
        {
            soldaRex.BeginGetImage(model.SelectedDatabase, imageInfo, searchForm.PictureBoxWidth, searchForm.PictureBoxHeight, callBack);
        }

        void BeginGetImage(string imageId, int width, int height, Delegates.GetImageCallBack callBack)
        {
            soldaRex.BeginGetImage(model.SelectedDatabase, imageId, width, height, callBack);
        }

        /// <summary>
        /// After an error message, the image, which may be null, and the status bar are still
        /// passed to the form.
        /// </summary>
        void RetrievedImage(ImageRequestState requestState)
        {
            if (requestState.StatusCode != HttpStatusCode.OK)
            {
                ServerError(requestState.StatusCode);
            }
            else if (requestState.Image == null && !string.IsNullOrWhiteSpace(requestState.ErrorMessage))
            {
                searchForm.DisplayError(string.Format("Error reading image: {0}\n\n{1}", requestState.Request.RequestUri.AbsoluteUri, requestState.ErrorMessage));
            }
            searchForm.ShowImage(requestState.ImageInformation, requestState.Image);
            searchForm.UpdateStatusBar(StatusText);
        }

        void ServerError(HttpStatusCode statusCode)
        {
            searchForm.DisplayError(string.Format("Server returned an error: {0}", statusCode));
        }

        /// <summary>
        /// The record count always appears. The image part, with current image and count as its two
        /// arguments, is added only when the detail has images. Both format strings come from
        /// soldaRex.Text.
        /// </summary>
        string StatusText
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendFormat(soldaRex.Text(DorsaRex.TextEnum.RecordsString), model.Hits);
                if (model.ImageCount > 0)
                {
                    sb.AppendFormat(soldaRex.Text(DorsaRex.TextEnum.ImagesString), model.CurrentImage, model.ImageCount);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The dialog is modal and disposed once it closes. Choosing a pointer file calls
        /// PointerFileSelected, which starts a pointer search.
        /// </summary>
        internal void ShowPointerFiles()
        {
            using (var view = new PointerFilesView(soldaRex, model.SelectedDatabase) {PointerFileSelected = PointerFileSelected})
            {
                view.ShowDialog();
            }
        }

        void PointerFileSelected(string pfNumber)
        {
            // The wait cursor is set only when a search starts, since only SearchCompleted clears it.
            if (SelectedDatabase != null && !string.IsNullOrEmpty(pfNumber))
            {
                searchForm.SetWaitCursor(true);
                searchStatement = string.Format("pointer {0}", pfNumber);
                soldaRex.BeginSearch(SelectedDatabase, searchStatement, SearchCompleted);
            }
        }
    }
}
