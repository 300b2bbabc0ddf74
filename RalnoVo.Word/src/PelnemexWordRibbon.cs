/*
 * Connects a shared search component to Word through this ribbon. The load handler sets the button
 * and group captions in the application's language and keeps the text source. The search component
 * is built on the first button click from that text source, so it depends on the load handler
 * having run first. It is handed three callbacks that write pictures, HTML text and tables at the
 * current selection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RalnoVo.Properties;
using DorsaRex;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Word;

namespace RalnoVo
{
    public partial class PelnemexWordRibbon
    {
        private void PelnemexWordRibbon_Load(object sender, RibbonUIEventArgs eventArgs)
        {
            try
            {
                this.texts = new SoldaRexTexts(Globals.ThisAddIn.Application.Language);
                this.searchButton.Label = texts.Text(TextEnum.SearchButton);
                this.settingsButton.Label = texts.Text(TextEnum.SettingsButton);
                this.searchRibbonGroup.Label = texts.Text(TextEnum.SearchRibbonGroup);
            }
            catch (Exception e)
            {
                // Errors during loading are only shown to the user, so the ribbon still appears
                // with its designer captions.
                MessageBox.Show(e.Message);
            }
        }

        private void InsertPicture(Bitmap bitmap)
        {
            String tempPath = null;
            try
            {
                // AddPicture takes a file path, so the bitmap is written to a temporary file first
                // and deleted in the finally block even if insertion fails.
                tempPath = Path.GetTempFileName();
                bitmap.Save(tempPath);
                Globals.ThisAddIn.Application.Selection.InlineShapes.AddPicture(tempPath);
                Globals.ThisAddIn.Application.Selection.InsertBreak(WdBreakType.wdLineBreak);
            }
            finally
            {
                // If GetTempFileName throws, no file exists and tempPath is still null, so nothing
                // is deleted.
                if (tempPath != null)
                {
                    File.Delete(tempPath);
                }
            }
        }

        private void InsertText(String text)
        {
            // The text is put on the clipboard and then pasted, so whatever the clipboard held
            // before is replaced.
            HtmlFragment.CopyToClipboard(text);
            Globals.ThisAddIn.Application.Selection.Paste();
            Globals.ThisAddIn.Application.Selection.InsertBreak(WdBreakType.wdLineBreak);
        }

        private void InsertTable(ConnectTable table)
        {
            Microsoft.Office.Interop.Word.Application app = Globals.ThisAddIn.Application;
            Document activeDocument = app.ActiveDocument;
            Selection selection = app.Selection;

            // An extra row holds the captions when UseHeader is set, so 3 data rows become a 4-row
            // Word table.
            Table wordTable = activeDocument.Tables.Add(
                                  selection.Range,
                                  table.UseHeader ? table.Rows + 1 : table.Rows,
                                  table.Cols);
            wordTable.Borders.Enable = 1;
            wordTable.ApplyStyleHeadingRows = table.UseHeader;

            int row = 0;
            foreach (Row wordRow in wordTable.Rows)
            {
                if (row == 0 && table.UseHeader)
                {
                    int col = 0;
                    foreach (Cell cell in wordRow.Cells)
                    {
                        cell.Range.Text = table.Headers[col].Caption;
                        col++;
                    }
                    row++;
                    continue;
                }

                int column = 0;
                foreach (Cell cell in wordRow.Cells)
                {
                    // With a header, Word row 1 reads Values[0, column], so the header row is
                    // never counted against the data.
                    Object value = table.Values[row - (table.UseHeader ? 1 : 0), column];

                    Bitmap valueBitmap = value as Bitmap;
                    // Bitmaps go into the cell as pictures, other values as their ToString text,
                    // and null values leave the cell empty.
                    if (valueBitmap != null)
                    {
                        InsertImage(cell, valueBitmap);
                    }
                    else if (value != null)
                    {
                        cell.Range.Text = value.ToString();
                    }
                    column++;
                }
                row++;
            }

            // Set the cursor behind the Word table
            wordTable.Select();
            // Next gives the range just after the selected table, so the line break lands below
            // the table and not inside it.
            selection.Next().Select();
            selection.InsertBreak(WdBreakType.wdLineBreak);
        }

        private void InsertImage(Cell cell, Bitmap bitmap)
        {
            String tempPath = null;
            try
            {
                tempPath = Path.GetTempFileName();
                bitmap.Save(tempPath);
                cell.Range.InlineShapes.AddPicture(tempPath);
            }
            finally
            {
                if (tempPath != null)
                {
                    File.Delete(tempPath);
                }
            }
        }

        private void SearchButtonClick(object sender, RibbonControlEventArgs e)
        {
            SoldaRex.Search();
        }

        private void SetServerButtonClick(object sender, RibbonControlEventArgs e)
        {
            SoldaRex.ShowSettingsWindow();
        }

        private SoldaRex SoldaRex
        {
            get
            {
                // Created once and reused on later clicks, so the callbacks are wired only the
                // first time.
                if (soldaRex == null)
                {
                    soldaRex = new SoldaRex(OfficeComponent.Word, texts, SoldaRexOptions.All);
                    soldaRex.InsertImage = InsertPicture;
                    soldaRex.InsertText = InsertText;
                    soldaRex.InsertTable = InsertTable;
                }
                return soldaRex;
            }
        }
    }
}
