/*
 * Starts the add-in against a Word Application created in a given language, takes its ribbon from
 * Globals and loads it as a host does. One test checks that the ribbon's labels follow Word's
 * language. The other calls the ribbon's private insert handlers by reflection and reads what
 * reached the active document. Its table comes from a grid whose cells show their own row and
 * column index, with one row selected.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Telerik.WinControls.UI;
using Xunit;
using static RalnoVo.Tests.Ui;

namespace RalnoVo.Tests
{
    /// <summary>
    /// The Word add-in as Word starts it, inserting into the stand-in document.
    /// </summary>
    public class AddInTests
    {
        static PelnemexWordRibbon StartWord(MsoLanguageID language)
        {
            ThisAddIn.Start(new Microsoft.Office.Interop.Word.Application(language));
            var ribbon = Globals.Ribbons.PelnemexWordRibbon;
            ribbon.PerformLoad();
            return ribbon;
        }

        /// <summary>
        /// GetMethod finds a private instance method by name; with a wrong name it gives null and
        /// the Invoke throws NullReferenceException.
        /// </summary>
        static void Call(PelnemexWordRibbon ribbon, string method, object argument)
        {
            typeof(PelnemexWordRibbon).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ribbon, new[] { argument });
        }

        [Fact]
        public void RibbonIsLabelledInWordsLanguage()
        {
            Run(() =>
            {
                var ribbon = StartWord(MsoLanguageID.msoLanguageIDDutch);
                Assert.Equal("Zoeken", ribbon.searchButton.Label);
                Assert.Equal("Instellingen", ribbon.settingsButton.Label);
                Assert.Equal("Database doorzoeken", ribbon.searchRibbonGroup.Label);
            });
        }

        [Fact]
        public void TextPicturesAndTablesLandInTheDocument()
        {
            Run(() =>
            {
                var ribbon = StartWord(MsoLanguageID.msoLanguageIDEnglishUS);
                Call(ribbon, "InsertText", "<p>Red Rose</p>");
                Call(ribbon, "InsertPicture", new Bitmap(40, 30));

                var grid = new RadGridView();
                grid.Columns.Add(new GridViewTextBoxColumn { HeaderText = "Title" });
                grid.Columns.Add(new GridViewTextBoxColumn { HeaderText = "Year" });
                // Each cell reads row/column, so grid row 1 gives 1/0 and 1/1; only that row is
                // selected below.
                grid.CellValueNeeded += (s, e) => e.Value = e.RowIndex + "/" + e.ColumnIndex;
                var form = new Form();
                form.Controls.Add(grid);
                form.Show();
                grid.RowCount = 3;
                Inner(grid).ClearSelection();
                Inner(grid).Rows[1].Selected = true;
                foreach (bool useHeader in new[] { true, false })
                {
                    // The same selection goes in twice: first with the header row, giving Title,
                    // Year, 1/0, 1/1, then without it, giving 1/0, 1/1.
                    Call(ribbon, "InsertTable", new ConnectTable(grid, useHeader));
                }

                var document = Globals.ThisAddIn.Application.ActiveDocument;
                Assert.Equal("<p>Red Rose</p>", document.Content.OfType<PastedHtml>().Single().Fragment.Trim());
                Assert.Equal(new Size(40, 30), document.Content.OfType<InlineShape>().Select(p => new Size(p.Width, p.Height)).Single());
                Assert.Equal(new[] { "Title", "Year", "1/0", "1/1" }, document.Tables[0].Rows.SelectMany(r => r.Cells).Select(c => c.Text));
                Assert.Equal(new[] { "1/0", "1/1" }, document.Tables[1].Rows.SelectMany(r => r.Cells).Select(c => c.Text));
            });
        }
    }
}
