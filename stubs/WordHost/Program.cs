// Stand-in for Microsoft Word: creates Word's Application in a language (first argument: en, nl, de, fr,
// or an MsoLanguageID name or number), loads the add-in as Word's VSTO runtime does and shows one window:
// the add-in's ribbon tab with its groups and buttons, and below it the document's content.
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using RalnoVo;
using Forms = System.Windows.Forms.Application;

namespace WordHost
{
    /// <summary>
    /// Main loads every ribbon before the window is built from them, runs that window until it
    /// closes and only then stops the add-in; the window rebuilds its text from the document on
    /// each Changed event.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Forms.EnableVisualStyles();
            // Like Word, the host survives an add-in's failure in a button or window: it shows the error.
            Forms.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Forms.ThreadException += (sender, e) => { Console.Error.WriteLine(e.Exception); MessageBox.Show(e.Exception.Message, "Add-in error"); };
            var word = new Microsoft.Office.Interop.Word.Application(Language(args.Length > 0 ? args[0] : "en"));
            ThisAddIn addIn = ThisAddIn.Start(word);
            foreach (RibbonBase ribbon in addIn.Ribbons)
            {
                ribbon.PerformLoad();
            }
            Forms.Run(new WordWindow(word.ActiveDocument, addIn.Ribbons));
            addIn.Stop();
        }

        private static MsoLanguageID Language(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "en": return MsoLanguageID.msoLanguageIDEnglishUS;
                case "nl": return MsoLanguageID.msoLanguageIDDutch;
                case "de": return MsoLanguageID.msoLanguageIDGerman;
                case "fr": return MsoLanguageID.msoLanguageIDFrench;
            }
            MsoLanguageID id;
            return Enum.TryParse(name, true, out id) || Enum.TryParse("msoLanguageID" + name, true, out id) ? id : MsoLanguageID.msoLanguageIDEnglishUS;
        }
    }

    internal class WordWindow : Form
    {
        private readonly Document document;
        private readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

        public WordWindow(Document document, RibbonCollectionBase ribbons)
        {
            Text = "Document1 - Word (stand-in)";
            Size = new Size(800, 600);
            this.document = document;
            TabControl ribbonView = new TabControl { Dock = DockStyle.Top, Height = 120 };
            foreach (RibbonTab tab in ribbons.SelectMany(ribbon => ribbon.Tabs))
            {
                TabPage page = new TabPage(tab.Label);
                FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (RibbonGroup group in tab.Groups)
                {
                    FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
                    // Only RibbonButton items are drawn; Word also shows a group's other ribbon
                    // controls, which this host leaves out.
                    foreach (RibbonButton button in group.Items.OfType<RibbonButton>())
                    {
                        Button control = new Button { Text = button.Label, Image = button.ShowImage ? button.Image : null, TextImageRelation = TextImageRelation.ImageAboveText, Size = new Size(90, 64) };
                        control.Click += (sender, e) => button.PerformClick();
                        buttons.Controls.Add(control);
                    }
                    GroupBox box = new GroupBox { Text = group.Label, Size = new Size(96 * buttons.Controls.Count + 16, 90) };
                    box.Controls.Add(buttons);
                    groups.Controls.Add(box);
                }
                page.Controls.Add(groups);
                ribbonView.TabPages.Add(page);
            }
            Controls.Add(view);
            Controls.Add(ribbonView);
            document.Changed += DocumentChanged;
            FormClosed += (sender, e) => document.Changed -= DocumentChanged;
        }

        // May come on a worker thread while the UI thread waits for it: BeginInvoke, never Invoke.
        private void DocumentChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(() => view.Text = Describe(document)));
            }
        }

        /// <summary>One line per item (a table: one per row); a line break ends the line.</summary>
        private static string Describe(Document document)
        {
            StringBuilder text = new StringBuilder();
            foreach (DocumentItem item in document.Content)
            {
                // Pasted HTML appears as plain text, with tags, scripts and styles removed and
                // whitespace collapsed, where Word would lay it out; a table shows as one line per
                // row, its cells joined by bars.
                if (item is Break lineBreak)
                    text.AppendLine(lineBreak.Type == WdBreakType.wdLineBreak ? "" : "--- page break ---");
                else if (item is Table table)
                    foreach (Row row in table.Rows)
                        text.AppendLine(string.Join(" | ", row.Cells.Select(cell => string.Concat(cell.Pictures.Select(Describe)) + cell.Text)));
                else if (item is PastedHtml html)
                    text.Append(Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html.Fragment, @"<(script|style)\b.*?</\1>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase)), @"\s+", " ").Trim());
                else
                    text.Append(item is InlineShape picture ? Describe(picture) : item is InsertedText inserted ? inserted.Text : item.ToString());
            }
            return text.ToString();
        }

        private static string Describe(InlineShape picture) { return "[picture " + picture.Width + "x" + picture.Height + "]"; }
    }
}
