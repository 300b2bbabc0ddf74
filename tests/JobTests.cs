/*
 * Drives the search component through its windows as a user would: each test builds a SoldaRex for
 * Word, opens its settings or search window, works controls found by name and checks grid rows,
 * the status text, message boxes and what reaches the insert callbacks. A dialog opened by a click
 * is handled by an action given to WhenShown before that click, and the test reads the results
 * once the opening call returns. Some tests point the selected server at a port with no listener,
 * or start and stop a server of their own, to see failures reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorsaRex;
using Telerik.WinControls.UI;
using Xunit;
using static RalnoVo.Tests.Ui;

namespace RalnoVo.Tests
{
    /// <summary>
    /// The jobs of the search component, run through SoldaRex and its search window against the
    /// server replacement.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void SettingsConnectTypedUrlAndTellOneThatDoesNotAnswer()
        {
            Run(() =>
            {
                // Removing the preferences file first keeps settings saved by an earlier run out
                // of this test.
                System.IO.File.Delete(new UserPreferences().ToString());
                var soldaRex = new SoldaRex(OfficeComponent.Word, EnglishTexts);
                string deadUrl = "http://127.0.0.1:" + FreePort() + "/officeConnect", error = null;
                // The first OK, on a URL with no listener, leaves the dialog open with an error;
                // the second, on Url, connects and closes it. The error is read between the two,
                // while it is still shown.
                WhenShown(f => f is SettingsDialog, dialog =>
                {
                    Find<ComboBox>(dialog, "urlComboBox").Text = deadUrl;
                    Find<RadButton>(dialog, "okButton").PerformClick();
                    error = Find<TextBox>(dialog, "errorMessageTextBox").Text;
                    Find<ComboBox>(dialog, "urlComboBox").Text = Url;
                    Find<RadButton>(dialog, "okButton").PerformClick();
                });
                soldaRex.ShowSettingsWindow();

                // The expected error is the ServerNotConnectedString template with the failed URL
                // put in its {0} place.
                Assert.Equal(string.Format(soldaRex.Text(TextEnum.ServerNotConnectedString), deadUrl), error);
                Assert.Equal(Url, soldaRex.SelectedServer.BaseUrl);

                // OK on the connected server's URL closes without connecting again, where it would fail.
                soldaRex.SelectedServer.BaseUrl = deadUrl;
                WhenShown(f => f is SettingsDialog, dialog =>
                {
                    Find<RadButton>(dialog, "okButton").PerformClick();
                    error = Find<TextBox>(dialog, "errorMessageTextBox").Text;
                });
                soldaRex.ShowSettingsWindow();
                Assert.Equal("", error);
            });
        }

        [Fact]
        public void SearchWindowShowsServerDatabasesStyleSheetsColumnsAndHint()
        {
            Run(() =>
            {
                var soldaRex = Start();
                // ShowHints is set before Show, so the window opens with the hint browser visible.
                soldaRex.SelectedServer.ShowHints = true;
                var form = Show(soldaRex);

                Assert.Equal("Demo collection", form.Text);
                Assert.Equal(2, Find<ComboBox>(form, "databaseComboBox").Items.Count);
                Assert.Equal(2, Find<ComboBox>(form, "stylesheetComboBox").Items.Count);
                // The first database gives five columns, the last an image column whose cells hold
                // pictures; the second database, chosen below, gives four.
                var columns = Grid(form).Columns.ToList();
                Assert.Equal(new[] { "Record number", "Title", "Creator", "Date", "Image" }, columns.Select(c => c.HeaderText));
                Assert.IsAssignableFrom<GridViewImageColumn>(columns[4]);
                Assert.True(Find<WebBrowser>(form, "hintBrowser").Visible);
                Assert.Equal(Url + "/hints/hint_en2.html", soldaRex.HintUrl);

                // Switching the database with a row other than the first current shows its columns.
                Search(form, "tulip", "3 records");
                Grid(form).CurrentRow = Grid(form).Rows[1];
                Find<ComboBox>(form, "databaseComboBox").SelectedIndex = 1;
                Assert.Equal(new[] { "Title", "Author", "Year", "Cover" }, Grid(form).Columns.Select(c => c.HeaderText));
            });
        }

        [Fact]
        public void SearchFillsTheGridPageByPage()
        {
            Run(() =>
            {
                var form = Show(Start());
                // Search's last argument is the status text expected once the search has ended.
                Search(form, "rose", "35 records");

                var grid = Grid(form);
                // All 35 rows exist at once and the first is selected, but record numbers don't
                // follow row numbers here: row 30 holds record 61 while row 0 holds 1. Grid images
                // are thumbnails of at most 50 pixels a side.
                Assert.Equal(35, grid.RowCount);
                Assert.Equal(0, grid.SelectedRows.Single().Index);
                Assert.Equal("61", grid.Rows[30].Cells[0].Value);
                Assert.Equal("1", grid.Rows[0].Cells[0].Value);
                var thumbnail = (Image)grid.Rows[1].Cells[4].Value;
                Assert.True(thumbnail.Width <= 50 && thumbnail.Height <= 50);

                // A row pages away from the loaded one, as the scroll bar jumps to it, gets its own page.
                Search(form, "px", "70 records");
                // For px, record numbers follow rows, so row 65 holds 66; it is read before row
                // 40, so each comes from its own page.
                Assert.Equal("66", grid.Rows[65].Cells[0].Value);
                Assert.Equal("41", grid.Rows[40].Cells[0].Value);
            });
        }

        [Fact]
        public void SearchTellsNoWordsNoHitsAndServerErrors()
        {
            Run(() =>
            {
                var soldaRex = Start();
                var form = Show(soldaRex);
                var words = Find<TextBox>(form, "searchTextBox");
                var button = Find<RadButton>(form, "searchButton");
                // Each message box text starts with the SoldaRexMessage caption and a colon, or
                // with SoldaRexError for failures; the error text after that varies, so only its
                // start is checked.
                string message = soldaRex.Text(TextEnum.SoldaRexMessage) + ": ";

                // A blank search asks for words, a word without matches reports no hits, and a
                // stray double quote ends in an error.
                words.Text = " ";
                Assert.Equal(message + soldaRex.Text(TextEnum.EnterSearchWordsText), MessageBoxAfter(button.PerformClick));
                words.Text = "zzz";
                Assert.Equal(message + soldaRex.Text(TextEnum.NoHitsString), MessageBoxAfter(button.PerformClick));
                words.Text = "rose\"";
                Assert.StartsWith(soldaRex.Text(TextEnum.SoldaRexError) + ": ", MessageBoxAfter(button.PerformClick));

                // Rows of a page that a stopped server does not send stay empty until it answers again,
                // and a row chosen meanwhile tells the error.
                string prefix = "http://127.0.0.1:" + FreePort() + "/officeConnect/";
                string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
                var server = PelnemexServer.Server.Start(prefix, data);
                soldaRex.SelectedServer.BaseUrl = server.BaseUrl;
                Search(form, "px", "70 records, image 1 of 1");
                // Once the server stops, row 65's page can't load, so its first cell reads empty
                // and selecting row 60 shows an error; a new server on the same prefix then fills
                // row 65 with 66.
                server.Stop();
                Assert.Equal("", Grid(form).Rows[65].Cells[0].Value);
                Assert.StartsWith(soldaRex.Text(TextEnum.SoldaRexError) + ": ", MessageBoxAfter(() => SelectRows(form, 60)));
                using (PelnemexServer.Server.Start(prefix, data))
                {
                    Assert.Equal("66", Grid(form).Rows[65].Cells[0].Value);
                }

                // A server that no longer answers is told, not the end of the host.
                soldaRex.SelectedServer.BaseUrl = "http://127.0.0.1:" + FreePort() + "/officeConnect";
                // Now the search itself fails rather than a page load, and the failure is reported
                // in a message box.
                words.Text = "rose";
                Assert.StartsWith(soldaRex.Text(TextEnum.SoldaRexError) + ": ", MessageBoxAfter(button.PerformClick));
            });
        }

        [Fact]
        public void DetailsFollowTheSelectedRowAndStyleSheet()
        {
            Run(() =>
            {
                var form = Show(Start());
                // The controller is read from the form's private field so the details HTML can be
                // checked directly.
                var controller = Field<SearchFormController>(form, "controller");
                Search(form, "rose", "35 records");
                // Details come in after the search, hence the waits; the first stylesheet's HTML
                // carries pelnemex-detail and the second's pelnemex-brief, and switching keeps the
                // selected record's text.
                WaitFor(() => controller.FormatHtml().Contains("Still Life with a Rose"));
                Assert.Contains("pelnemex-detail", controller.FormatHtml());

                SelectRows(form, 1);
                WaitFor(() => controller.FormatHtml().Contains("Red Rose in a Glass Vase"));
                Find<ComboBox>(form, "stylesheetComboBox").SelectedIndex = 1;
                Assert.Contains("pelnemex-brief", controller.FormatHtml());
                Assert.Contains("Red Rose in a Glass Vase", controller.FormatHtml());

                // A row past the loaded page, chosen before it is shown (as Ctrl+End does), shows its record.
                Search(form, "px", "70 records");
                // Row 69 lies past the first loaded page and is selected without being scrolled
                // to.
                SelectRows(form, 69);
                WaitFor(() => controller.FormatHtml().Contains("Single Tulip"));
            });
        }

        [Fact]
        public void ImagesStepThroughTheRecord()
        {
            Run(() =>
            {
                var form = Show(Start());
                Search(form, "rose", "35 records");
                var next = Find<RadButton>(form, "nextImageButton");
                var previous = Find<RadButton>(form, "previousImageButton");
                SelectRows(form, 1);
                // Row 1's record has three images: the status gives position and total, previous
                // is off on the first image and next on the last, and the buttons follow each
                // step.
                WaitFor(() => Status(form) == "35 records, image 1 of 3" && next.Enabled);
                Assert.False(previous.Enabled);
                Assert.NotNull(Find<PictureBox>(form, "pictureBox").Image);

                next.PerformClick();
                WaitFor(() => Status(form) == "35 records, image 2 of 3" && previous.Enabled);
                next.PerformClick();
                WaitFor(() => Status(form) == "35 records, image 3 of 3");
                Assert.False(next.Enabled);
                previous.PerformClick();
                WaitFor(() => Status(form) == "35 records, image 2 of 3");
            });
        }

        [Fact]
        public void InsertTextAndImagesReachTheDocument()
        {
            Run(() =>
            {
                var soldaRex = Start();
                var texts = new List<string>();
                var images = new List<Bitmap>();
                // The insert callbacks only collect into lists, so each insert can be counted and
                // inspected without a document.
                soldaRex.InsertText = texts.Add;
                soldaRex.InsertImage = images.Add;
                var form = Show(soldaRex);
                Search(form, "rose", "35 records, image 1 of 1");

                Find<RadButton>(form, "insertTextButton").PerformClick();
                Assert.Contains("Still Life with a Rose", texts.Single());
                // The image button inserts the record's image at 200 by 150; a double click on the
                // picture box inserts it scaled to the box with its proportions kept, so a 100 by
                // 100 box gives 100 by 75.
                Find<RadButton>(form, "insertImageButton").PerformClick();
                Assert.Equal(new Size(200, 150), images.Single().Size);
                var pictureBox = Find<PictureBox>(form, "pictureBox");
                pictureBox.Size = new Size(100, 100);
                Raise(pictureBox, "OnDoubleClick", System.EventArgs.Empty);
                Assert.Equal(new Size(100, 75), images[1].Size);

                // With rows 0 and 1 selected, images plus data adds one image and one text per
                // row: images 2 to 4, texts 1 to 3. The images-only item adds two more images and
                // no text, though row 1 has three images.
                SelectRows(form, 0, 1);
                Click(form, "insertMultipleImagesPlusDataMenuItem");
                Assert.Equal(4, images.Count);
                Assert.Contains("Red Rose in a Glass Vase", texts[2]);
                Click(form, "insertMultipleImagesMenuItem");
                Assert.Equal(6, images.Count);
                Assert.Equal(3, texts.Count);

                // A drawing that is not a bitmap goes in as one.
                Search(form, "peonies", "1 records, image 1 of 1");
                Find<RadButton>(form, "insertImageButton").PerformClick();
                Assert.Equal(new Size(100, 75), images[6].Size);

                // A selected row that was never shown goes in too.
                Search(form, "px", "70 records, image 1 of 1");
                // The peonies picture made 7 images; one image for each of rows 0 and 50 gives 9.
                SelectRows(form, 0, 50);
                Click(form, "insertMultipleImagesMenuItem");
                Assert.Equal(9, images.Count);
            });
        }

        [Fact]
        public void SelectedRowsGoInAsATable()
        {
            Run(() =>
            {
                // With all options the rows go in through menu items; with only InsertSelectedRows
                // the text button inserts them as a table.
                foreach (var options in new[] { SoldaRexOptions.All, SoldaRexOptions.InsertSelectedRows })
                {
                    var soldaRex = Start(options);
                    var tables = new List<ConnectTable>();
                    soldaRex.InsertTable = tables.Add;
                    var form = Show(soldaRex);
                    Search(form, "rose", "35 records");
                    SelectRows(form, 1, 2);
                    if (options == SoldaRexOptions.All)
                    {
                        // insertSelectedRowsMenuItem inserts without a header and
                        // insertRowsWithHeaderMenuItem with one, so tables[0] lacks it and the
                        // last has it.
                        Click(form, "insertSelectedRowsMenuItem");
                        Click(form, "insertRowsWithHeaderMenuItem");
                        Assert.False(tables[0].UseHeader);
                    }
                    else
                    {
                        Find<RadButton>(form, "insertTextButton").PerformClick();
                    }
                    var table = tables.Last();
                    Assert.True(table.UseHeader);
                    // Two selected rows by five columns; Values is indexed row then column, so [1,
                    // 0] is grid row 2's record number 5 and [0, 1] is grid row 1's title.
                    Assert.Equal(2, table.Rows);
                    Assert.Equal(5, table.Cols);
                    Assert.Equal("Title", table.Headers[1].Caption);
                    Assert.Equal("5", table.Values[1, 0]);
                    Assert.Equal("Red Rose in a Glass Vase", table.Values[0, 1]);
                }
            });
        }

        [Fact]
        public void DisplayColumnsAreChosenAndSized()
        {
            Run(() =>
            {
                var soldaRex = Start();
                var form = Show(soldaRex);
                var grid = Grid(form);
                var fields = soldaRex.SelectedServer.DatabasesPreferencesList[0].ListFields;
                Search(form, "tulip", "3 records");
                // Unchecking field 2 takes its column out of the grid while the dialog is still
                // open, five columns becoming four; after it closes the field is stored as Hidden
                // and the three rows remain.
                WhenShown(f => f is DisplayFields, dialog =>
                {
                    var list = Find<ListView>(dialog, "fieldsListView");
                    list.Focus();
                    WaitFor(() => list.Focused);
                    list.Items[2].Checked = false;
                    Assert.Equal(4, grid.Columns.Count);
                });
                Click(form, "selectColumnsToolStripMenuItem");
                Assert.True(fields[2].Hidden);
                Assert.Equal(3, Inner(grid).RowCount);

                // A column width set in the grid is written back to its list field.
                grid.Columns[0].Width = 123;
                Assert.Equal(123, fields[0].Width);
            });
        }

        [Fact]
        public void SearchPropertiesChangeTheStatement()
        {
            Run(() =>
            {
                var form = Show(Start());
                WhenShown(f => f is SearchFields, dialog =>
                {
                    // With field 1 unchecked and truncation on, the statement joins title and
                    // object_number with or, each with a trailing *; tulip then finds 6 records
                    // instead of 3.
                    Find<ListView>(dialog, "fieldsListView").Items[1].Checked = false;
                    Find<RadCheckBox>(dialog, "truncateCheckBox").Checked = true;
                });
                Click(form, "searchPropertiesMenuItem");

                Assert.Equal("title = \"tulip*\" or object_number = \"tulip*\"",
                    Field<SearchFormController>(form, "controller").SearchStatement("tulip"));
                Search(form, "tulip", "6 records");
            });
        }

        [Fact]
        public void PointerFilesAreListedSortedAndSearched()
        {
            Run(() =>
            {
                var form = Show(Start());
                Search(form, "tulip", "3 records");
                WhenShown(f => f is PointerFilesView, view =>
                {
                    var grid = Grid(view);
                    // The view lists five pointer files. A click on column 1's header sorts by it,
                    // putting pointer file 2 first; a second click puts 5 first. The double click
                    // opens row 2's file and searches with it.
                    WaitFor(() => grid.RowCount == 5);
                    Assert.Equal(new object[] { "1", "Rose favourites", "5", "anna" }, grid.Rows[0].Cells.Take(4).Select(c => c.Value));
                    Raise(Inner(grid), "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    WaitFor(() => (string)grid.Rows[0].Cells[0].Value == "2");
                    Raise(Inner(grid), "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    WaitFor(() => (string)grid.Rows[0].Cells[0].Value == "5");
                    Raise(Inner(grid), "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 2));
                });
                Find<RadButton>(form, "pointerFileButton").PerformClick();

                // Row 2 after sorting on title descending is "New acquisitions": prirefs 1 to 40, so
                // row 35 lies on a later page, loaded with the pointer file's statement.
                WaitFor(() => Status(form).StartsWith("40 records"));
                Assert.Equal("36", Grid(form).Rows[35].Cells[0].Value);
            });
        }

        [Fact]
        public void PreferencesAreSavedOnCloseAndRestored()
        {
            Run(() =>
            {
                var form = Show(Start());
                Search(form, "tulip", "3 records");
                Find<ComboBox>(form, "stylesheetComboBox").SelectedIndex = 1;
                Grid(form).Columns[1].Width = 321;
                form.Size = new Size(900, 700);
                form.Location = new Point(40, 30);
                // Closing saves size, location, search words, stylesheet and column width; a new
                // SoldaRex opens its window with each of them back.
                form.Close();

                var restored = Show(new SoldaRex(OfficeComponent.Word, EnglishTexts));
                Assert.Equal(new Size(900, 700), restored.Size);
                Assert.Equal(new Point(40, 30), restored.Location);
                Assert.Equal("tulip", Find<TextBox>(restored, "searchTextBox").Text);
                Assert.Equal(1, Find<ComboBox>(restored, "stylesheetComboBox").SelectedIndex);
                Assert.Equal(321, Grid(restored).Columns[1].Width);
            });
        }
    }
}
