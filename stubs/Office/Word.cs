// Stand-in for Microsoft Word and the VSTO runtime: Word's application, document and selection.
// The document is a flat list of inserted items; everything is appended at its end, so the
// selection's Select/Next calls only keep the add-in's code running.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdBreakType { wdLineBreak, wdPageBreak }

    public class Application
    {
        public Application() : this(MsoLanguageID.msoLanguageIDEnglishUS) { }

        public Application(MsoLanguageID language)
        {
            Language = language;
            ActiveDocument = new Document();
            Selection = new Selection(ActiveDocument);
        }

        public MsoLanguageID Language { get; set; }
        public Document ActiveDocument { get; }
        public Selection Selection { get; }
    }

    /// <summary>Something inserted into the document; ToString describes it in one line.</summary>
    public abstract class DocumentItem { }

    /// <summary>HTML taken from the clipboard by Selection.Paste.</summary>
    public class PastedHtml : DocumentItem
    {
        internal PastedHtml(string html)
        {
            Html = html;
            Fragment = HtmlClipboard.ExtractFragment(html);
        }

        /// <summary>The clipboard's HTML format as it was read, header included.</summary>
        public string Html { get; }
        /// <summary>The part between the StartFragment and EndFragment marks (all of Html if none).</summary>
        public string Fragment { get; }
        public override string ToString() { return "pasted HTML (" + Html.Length + " chars)"; }
    }

    /// <summary>Plain text: set through a document range's Text, or pasted when the clipboard holds no HTML.</summary>
    public class InsertedText : DocumentItem
    {
        internal InsertedText(string text) { Text = text; }
        public string Text { get; }
        public override string ToString() { return "text (" + Text.Length + " chars)"; }
    }

    public class Break : DocumentItem
    {
        internal Break(WdBreakType type) { Type = type; }
        public WdBreakType Type { get; }
        public override string ToString() { return Type == WdBreakType.wdLineBreak ? "line break" : "page break"; }
    }

    /// <summary>A picture; the file given to AddPicture is copied into memory, so it may be deleted.</summary>
    public class InlineShape : DocumentItem
    {
        internal InlineShape(string fileName)
        {
            FileName = fileName;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (Image image = Image.FromStream(stream))
            {
                Picture = new Bitmap(image);
            }
            Width = Picture.Width;
            Height = Picture.Height;
        }

        public string FileName { get; }
        public Bitmap Picture { get; }
        public int Width { get; }
        public int Height { get; }
        public override string ToString() { return "picture " + Width + "x" + Height; }
    }

    /// <summary>
    /// The inserted items in order. Insertions may come from any thread; each one is printed to
    /// standard output and then Changed is raised on the inserting thread (handlers that touch a
    /// window must marshal with BeginInvoke, never Invoke, since the UI thread may be waiting).
    /// </summary>
    public class Document
    {
        private readonly List<DocumentItem> items = new List<DocumentItem>();

        public Document() { Tables = new Tables(this); }

        /// <summary>Raised after every insertion and after every change to a table cell.</summary>
        public event EventHandler Changed;

        public Tables Tables { get; }

        /// <summary>A snapshot of the inserted items, in order.</summary>
        public IList<DocumentItem> Content
        {
            get { lock (SyncRoot) { return new List<DocumentItem>(items).AsReadOnly(); } }
        }

        /// <summary>Guards Content and the tables' cells.</summary>
        public object SyncRoot { get; } = new object();

        internal void Append(DocumentItem item)
        {
            lock (SyncRoot) { items.Add(item); }
            Console.WriteLine("Document: " + item);
            OnChanged();
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Selection
    {
        private readonly Document document;

        internal Selection(Document document)
        {
            this.document = document;
            InlineShapes = new InlineShapes(document, null);
            Range = new Range(document, null);
        }

        public InlineShapes InlineShapes { get; }
        /// <summary>The insertion point: the end of the document.</summary>
        public Range Range { get; }

        /// <summary>Appends the clipboard's HTML format (its plain text if there is no HTML). UI thread only.</summary>
        public void Paste()
        {
            string html = HtmlClipboard.Read();
            if (!string.IsNullOrEmpty(html))
            {
                document.Append(new PastedHtml(html));
                return;
            }
            string text = Clipboard.ContainsText() ? Clipboard.GetText() : null;
            if (!string.IsNullOrEmpty(text))
            {
                document.Append(new InsertedText(text));
                return;
            }
            Console.WriteLine("Document: nothing to paste");
        }

        public void InsertBreak(WdBreakType type = WdBreakType.wdPageBreak)
        {
            document.Append(new Break(type));
        }

        public Range Next() { return Range; }
        public void Select() { }
    }

    /// <summary>Either the document's end (Selection.Range) or one table cell (Cell.Range).</summary>
    public class Range
    {
        private readonly Document document;
        private readonly Cell cell;

        internal Range(Document document, Cell cell)
        {
            this.document = document;
            this.cell = cell;
            InlineShapes = new InlineShapes(document, cell);
        }

        /// <summary>For a cell: its text (replaced when set). For the document's end: set appends text.</summary>
        public string Text
        {
            get { return cell != null ? cell.Text : string.Empty; }
            set
            {
                if (cell != null)
                {
                    cell.SetText(value);
                }
                else
                {
                    document.Append(new InsertedText(value ?? string.Empty));
                }
            }
        }

        public InlineShapes InlineShapes { get; }
        public void Select() { }
    }

    public class InlineShapes
    {
        private readonly Document document;
        private readonly Cell cell;

        internal InlineShapes(Document document, Cell cell)
        {
            this.document = document;
            this.cell = cell;
        }

        /// <summary>Loads the file into memory and appends it to the document or to the cell. Any thread.</summary>
        public InlineShape AddPicture(string FileName)
        {
            InlineShape shape = new InlineShape(FileName);
            if (cell != null)
            {
                cell.AddPicture(shape);
            }
            else
            {
                document.Append(shape);
            }
            return shape;
        }
    }

    /// <summary>The document's tables, in order (0-based indexer).</summary>
    public class Tables : IEnumerable<Table>
    {
        private readonly Document document;
        private readonly List<Table> tables = new List<Table>();

        internal Tables(Document document) { this.document = document; }

        /// <summary>Appends an empty table of numRows x numColumns cells at the end of the document.</summary>
        public Table Add(Range range, int numRows, int numColumns)
        {
            Table table = new Table(document, numRows, numColumns);
            lock (document.SyncRoot) { tables.Add(table); }
            document.Append(table);
            return table;
        }

        public int Count { get { lock (document.SyncRoot) { return tables.Count; } } }
        public Table this[int index] { get { lock (document.SyncRoot) { return tables[index]; } } }

        public IEnumerator<Table> GetEnumerator()
        {
            lock (document.SyncRoot) { return new List<Table>(tables).GetEnumerator(); }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
