using System;
using System.Linq;
using System.Net;
using System.Threading;
using Telerik.WinControls.UI;
using Microsoft.Office.Core;
using DorsaRex;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Deployment.Application;
using System.Drawing;

namespace RalnoVo
{
    public class SoldaRex
    {
        public Delegates.InsertImageFunc InsertImage;

        public Delegates.InsertTextFunc InsertText;

        public Delegates.InsertTableFunc InsertTable;

        private readonly SoldaRexOptions options;

        private readonly SearchForm searchForm;

        private UserServerPreferences selectedServer;

        #region Construction

        /// <summary>
        /// Use this constructor when Office (or a 3rd party wrapper for Office)
        /// is the caller.
        /// </summary>
        /// <param name="officeComponent"></param>
        /// <param name="texts"></param>
        /// <param name="options"></param>
        public SoldaRex(OfficeComponent officeComponent, SoldaRexTexts texts,
            SoldaRexOptions options = SoldaRexOptions.All)
        {
            this.options = options;
            this.Texts = texts;
            this.Language = texts.Language;
            // Style sheet errors raised by Preferences are shown to the user as a warning with the
            // current Preferences.Url appended.
            Preferences.StyleSheetError += (sender, e) =>
            {
                ShowError(e.Ex);
            };
            this.UserPreferences = UserPreferences.Load();

            // A saved language preference overrides the language derived from the Office language
            // id; blank or whitespace keeps the Office one.
            if (!string.IsNullOrWhiteSpace(this.UserPreferences.Language))
            {
                this.Language = this.UserPreferences.Language;
            }

            // The user agent names the Office host, for example "Pelnemex; PelnemexOfficeConnect
            // (Word)" when officeComponent prints as Word.
            string userAgent = string.Format("{0}; {1} ({2})", "Pelnemex", 
                "PelnemexOfficeConnect", officeComponent.ToString());
            this.DataConnection = new Connection(userAgent);
            this.ImageConnection = new ImageConnection(userAgent);

            // The search form is created once here and reused by every Search call, so it
            // keeps its state between searches.
            this.searchForm = new SearchForm(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the search form
        /// </summary>
        public void Search()
        {
            ShowSearchForm();
        }

        /// <summary>
        /// Shows the settings window
        /// </summary>
        public void ShowSettingsWindow()
        {
            using (SettingsDialog settingsDialog = new SettingsDialog(this))
            {
                settingsDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Returns the text for the specified label.
        /// </summary>
        /// <param name="id">the label reference</param>
        /// <returns></returns>
        public string Text(TextEnum id)
        {
            return this.Texts.Text(id);
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns true if the search window should show the option to 
        /// insert an image.
        /// </summary>
        internal bool InsertImageVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertImage) 
                    == SoldaRexOptions.InsertImage);
            }
        }

        /// <summary>
        /// Returns true if the search window should show the option to 
        /// insert text
        /// </summary>
        /// <returns></returns>
        internal bool InsertTextVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertText) 
                    == SoldaRexOptions.InsertText);
            }
        }

        internal bool InsertSelectedRowsVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertSelectedRows) 
                    == SoldaRexOptions.InsertSelectedRows);
            }
        }

        internal bool InsertSelectedRowsWithHeadersVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertSelectedRowsWithHeaders) 
                    == SoldaRexOptions.InsertSelectedRowsWithHeaders);
            }
        }

        internal bool InsertMultipleImagesVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertSelectedImages) 
                    == SoldaRexOptions.InsertSelectedImages);
            }
        }

        internal bool InsertMultipleImagesPlusTextVisible
        {
            get
            {
                return ((this.options & SoldaRexOptions.InsertSelectedImagesWithText) 
                    == SoldaRexOptions.InsertSelectedImagesWithText);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the supplied error in a message box.
        /// </summary>
        /// <param name="ex"></param>
        private void ShowError(Exception ex)
        {
            MessageBox.Show(ex.Message + " (" + Preferences.Url + ")",
                                this.Text(TextEnum.SoldaRexError),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows the search window
        /// </summary>
        internal void ShowSearchForm()
        {
            this.searchForm.Show();
            this.searchForm.Activate();
        }

        #endregion

        #region Internal Properties

        internal string Language
        {
            get;
            private set;
        }

        internal UserPreferences UserPreferences
        {
            get;
            private set;
        }

        #endregion

        #region Public Properties

        public SoldaRexTexts Texts
        {
            get;
            set;
        }

        #endregion

        #region Internal Properties

        internal Connection DataConnection
        {
            get;
            private set;
        }

        internal ImageConnection ImageConnection
        {
            get;
            private set;
        }
        #endregion

        #region Methods that insert data

        /// <summary>
        /// Requests the image described by imageInformation and inserts it
        /// into the active document once it has been retrieved.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="imageInformation"></param>
        internal void DoInsertImage(UserDatabasePreferences database, ImageInfo imageInformation)
        {
            if (imageInformation != null &&
                !string.IsNullOrWhiteSpace(imageInformation.ImageId))
            {
                this.ImageConnection.BeginGetImage(this.SelectedServer, database,
                    imageInformation.ImageId,
                    ImageRetrieved);
                // Blocks the calling thread until ImageRetrieved signals, so the insert happens
                // before this method returns; if the callback never runs, this call never returns.
                this.insertedImage.WaitOne();
            }
        }

        /// <summary>
        /// Requests the image described by imageInformation in the given size
        /// and inserts it into the active document once it has been retrieved.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="imageInformation"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void DoInsertImage(UserDatabasePreferences database, 
            ImageInfo imageInformation, int width, int height)
        {
            if (imageInformation != null &&
                !string.IsNullOrWhiteSpace(imageInformation.ImageId))
            {
                this.ImageConnection.BeginGetImage(this.SelectedServer, database,
                    imageInformation, width, height,
                    ImageRetrieved);
                // Same blocking wait as the other overload; it relies on ImageRetrieved always
                // calling Set.
                this.insertedImage.WaitOne();
            }
        }

        /// <summary>
        /// Auto-reset, so each Set releases exactly one waiting insert and the event closes again
        /// for the next image.
        /// </summary>
        private readonly AutoResetEvent insertedImage = new AutoResetEvent(false);

        /// <summary>
        /// Runs on the response thread; the image is inserted only for an OK status with an image
        /// and a subscribed InsertImage, but the waiter is released in every case, even when the
        /// insert throws. An image that is not a bitmap, such as a metafile, is drawn onto one.
        /// </summary>
        private void ImageRetrieved(ImageRequestState requestState)
        {
            try
            {
                if (requestState.StatusCode == HttpStatusCode.OK
                    && requestState.Image != null
                    && this.InsertImage != null)
                {
                    this.InsertImage(requestState.Image as Bitmap ?? new Bitmap(requestState.Image));
                }
            }
            finally
            {
                insertedImage.Set();
            }
        }

        /// <summary>
        /// Inserts text into the active document.
        /// </summary>
        /// <param name="html"></param>
        internal void DoInsertText(string html)
        {
            // Null or empty html is ignored, so nothing is inserted and no handler is called.
            if (this.InsertText != null && !String.IsNullOrEmpty(html))
            {
                this.InsertText(html);
            }
        }

        /// <summary>
        /// Inserts table data into the active document.
        /// </summary>
        /// <param name="gridView"></param>
        internal void DoInsertTable(RadGridView gridView, bool useHeader)
        {
            if (this.InsertTable != null)
            {
                // The table is copied from the grid at call time, so later changes to the grid do
                // not affect what is inserted.
                this.InsertTable(new ConnectTable(gridView, useHeader));
            }
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Connects to the specified server.
        /// If the server doesn't exists in the preferences it will be added
        /// </summary>
        /// <param name="url"></param>
        /// <returns>True upon successful logon, false otherwise</returns>
        internal bool ConnectServer(string url)
        {
            bool connected = false;

            // A known url must pass CheckServer before it is selected; an unknown url is added
            // first and then looked up again to get the stored entry.
            UserServerPreferences server = this.UserPreferences.FindServer(url);
            if (server != null)
            {
                if(this.UserPreferences.CheckServer( url))
                {
                    this.SelectedServer = server;
                    connected = true;
                }
            }else
            {
                if(this.UserPreferences.AddUrl(url))
                {
                    this.SelectedServer = this.UserPreferences.FindServer(url);
                    connected = true;
                }
            }
            // False leaves SelectedServer unchanged.
            return connected;
        }


        /// <summary>
        /// Selects the initial server from the saved servers, preferring
        /// a selected server that is online over any other online server.
        /// </summary>
        internal void SelectInitialServer()
        {
            // First select a connection from the preselected
            var selected = from server in this.UserPreferences.ServerPreferences
                           where server.Selected && server.Online
                           select server;

            // Falls back to any online server when no online server is marked as selected; if none
            // is online, SelectedServer stays as it was.
            if( selected.Count() == 0)
            {
                selected = from server in this.UserPreferences.ServerPreferences
                           where server.Online
                           select server;
            }

            if (selected.Count() > 0)
            {
                this.SelectedServer = selected.ElementAt(0);
            }
        }

        /// <summary>
        /// Returns the description for the selected server.
        /// </summary>
        internal string Description
        {
            get
            {
                if (this.SelectedServer != null)
                {
                    return this.SelectedServer.GetDescription(this.Language);
                }
                else
                {
                    // Shown when no server is selected.
                    return "Telrarex Office Connect 2010";
                }
            }
        }

        internal UserServerPreferences SelectedServer
        {
            get
            {
                return this.selectedServer;
            }
            set
            {
                // Setting the current value again skips the loop; otherwise exactly the new server
                // is marked Selected and all others are cleared, and null clears them all.
                if (value != this.selectedServer)
                {
                    this.selectedServer = value;
                    foreach (UserServerPreferences server 
                        in this.UserPreferences.ServerPreferences)
                    {
                        server.Selected = (server == this.selectedServer);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the hint url from the selected server.
        /// </summary>
        internal string HintUrl
        {
            get
            {
                if (this.SelectedServer != null)
                {
                    return this.SelectedServer.GetHint(this.Language);
                }
                else
                {
                    // Null means no server is selected, so there is no hint to show.
                    return null;
                }
            }
        }

        /// <summary>
        /// Changes the sort order of the pointer file displayed.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="columnName"></param>
        /// <param name="callBack"></param>
        internal void SortPointerFile(UserDatabasePreferences database, string columnName, Delegates.SearchCallBack callBack)
        {
            this.DataConnection.SortPointerFile(this.SelectedServer, database, columnName, callBack );
        }

        #endregion

        #region Private Internal BeginSearch

        internal void BeginLoadPage(int recordIndex, Delegates.SearchCallBack callBack)
        {
            // Reuses the database and search statement of the last BeginSearch on DataConnection.
            this.DataConnection.Locate(recordIndex, callBack);
        }

        internal void BeginLoadPage(int recordIndex, int firstItem, 
            string searchStatement, Delegates.SearchCallBack callBack)
        {
            this.DataConnection.Locate(recordIndex, firstItem, 
                searchStatement, callBack);
        }

        /// <summary>
        /// Executes the supplied search statement.
        /// </summary>
        /// <param name="searchStatement"></param>
        internal void BeginSearch(UserDatabasePreferences database,
            string searchStatement, Delegates.SearchCallBack callBack)
        {
            this.DataConnection.BeginSearch(this.SelectedServer, database, 
                searchStatement, callBack);
        }

        /// <summary>
        /// Executes a search for the record with the given priref.
        /// </summary>
        /// <param name="priref"></param>
        internal void BeginDetailSearch(UserDatabasePreferences database,
            int priref, Delegates.SearchCallBack callBack)
        {
            // Finds a single record by its priref, e.g. priref=42 sends the statement "priref=42".
            this.DataConnection.BeginSearch(this.SelectedServer, database, 
                string.Format("priref={0}", priref ), callBack);
        }
        #endregion

        #region Private Internal BeginGetImage

        internal void BeginGetImage(UserDatabasePreferences database, 
            ImageInfo imageInfo, int width, int height, Delegates.GetImageCallBack callBack)
        {
            this.ImageConnection.BeginGetImage(this.SelectedServer, database, 
                imageInfo, width, height, callBack);
        }

        internal void BeginGetImage(UserDatabasePreferences database, 
            string imageId, int width, int height, Delegates.GetImageCallBack callBack)
        {
            this.ImageConnection.BeginGetImage(this.SelectedServer, database, 
                imageId, width, height, callBack);
        }

        #endregion

        #region Pointer File Browsing

        internal void BeginGetPointerFiles(UserDatabasePreferences database, int startFrom, Delegates.SearchCallBack callBack)
        {
            this.DataConnection.BeginGetPointerFiles(this.SelectedServer, database,
                startFrom, callBack);
        }
        #endregion
    }
}
