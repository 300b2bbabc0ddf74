// Stand-in for Microsoft Word and the VSTO runtime: Word tables, and reading HTML from the clipboard.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public class Borders
    {
        /// <summary>
        /// Only stores the number and nothing draws borders, whereas setting Enable on Word's
        /// Borders turns the table's borders on or off.
        /// </summary>
        public int Enable { get; set; }
    }

    /// <summary>A grid of cells; Rows and each row's Cells are 0-based and in order.</summary>
    public class Table : DocumentItem
    {
        internal Table(Document document, int numRows, int numColumns)
        {
            Row[] rows = new Row[numRows];
            for (int r = 0; r < numRows; r++)
            {
                Cell[] cells = new Cell[numColumns];
                for (int c = 0; c < numColumns; c++)
                {
                    cells[c] = new Cell(document, r, c);
                }
                rows[r] = new Row(r, cells);
            }
            // Rows, each row's Cells, Row.Index and a cell's RowIndex and ColumnIndex all count
            // from 0 in this stub, whereas Word's collections and indexes count from 1.
            Rows = Array.AsReadOnly(rows);
            ColumnCount = numColumns;
        }

        public Borders Borders { get; } = new Borders();
        public bool ApplyStyleHeadingRows { get; set; }
        public ReadOnlyCollection<Row> Rows { get; }
        public int ColumnCount { get; }
        /// <summary>
        /// Does nothing in this stub, whereas Word's Table.Select selects the whole table in the
        /// document.
        /// </summary>
        public void Select() { }
        public override string ToString() { return "table " + Rows.Count + "x" + ColumnCount; }
    }

    public class Row
    {
        internal Row(int index, Cell[] cells)
        {
            Index = index;
            Cells = Array.AsReadOnly(cells);
        }

        /// <summary>0-based.</summary>
        public int Index { get; }
        public ReadOnlyCollection<Cell> Cells { get; }
    }

    public class Cell
    {
        private readonly Document document;
        private readonly List<InlineShape> pictures = new List<InlineShape>();
        private string text = string.Empty;

        internal Cell(Document document, int rowIndex, int columnIndex)
        {
            this.document = document;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Range = new Range(document, this);
        }

        /// <summary>0-based.</summary>
        public int RowIndex { get; }
        /// <summary>0-based.</summary>
        public int ColumnIndex { get; }
        public Range Range { get; }

        /// <summary>The text set through Range.Text ("" if none).</summary>
        public string Text { get { lock (document.SyncRoot) { return text; } } }

        /// <summary>A snapshot of the pictures added through Range.InlineShapes, in order.</summary>
        public IList<InlineShape> Pictures
        {
            get { lock (document.SyncRoot) { return new List<InlineShape>(pictures).AsReadOnly(); } }
        }

        internal void SetText(string value)
        {
            lock (document.SyncRoot) { text = value ?? string.Empty; }
            document.OnChanged();
        }

        internal void AddPicture(InlineShape shape)
        {
            lock (document.SyncRoot) { pictures.Add(shape); }
            Console.WriteLine("Document: " + shape + " in table cell (" + RowIndex + "," + ColumnIndex + ")");
            document.OnChanged();
        }
    }

    internal static class HtmlClipboard
    {
        /// <summary>The clipboard's HTML format as text, or null. Needs an STA thread.</summary>
        internal static string Read()
        {
            object data = Clipboard.GetData(DataFormats.Html);
            string html = data as string;
            Stream stream = data as Stream;
            if (html == null && stream != null)
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    html = reader.ReadToEnd();
                }
            }
            if (string.IsNullOrEmpty(html) && Clipboard.ContainsText(TextDataFormat.Html))
            {
                html = Clipboard.GetText(TextDataFormat.Html);
            }
            return html?.TrimEnd('\0');
        }

        /// <summary>
        /// The fragment of a clipboard HTML text: between the StartFragment/EndFragment comments,
        /// else between the header's StartFragment/EndFragment byte offsets, else the whole text.
        /// </summary>
        internal static string ExtractFragment(string html)
        {
            const string startMark = "<!--StartFragment-->";
            const string endMark = "<!--EndFragment-->";
            int start = html.IndexOf(startMark, StringComparison.OrdinalIgnoreCase);
            int end = html.IndexOf(endMark, StringComparison.OrdinalIgnoreCase);
            if (start >= 0 && end >= start + startMark.Length)
            {
                start += startMark.Length;
                return html.Substring(start, end - start);
            }

            int startOffset = HeaderNumber(html, "StartFragment:");
            int endOffset = HeaderNumber(html, "EndFragment:");
            byte[] bytes = Encoding.UTF8.GetBytes(html);
            if (startOffset >= 0 && endOffset >= startOffset && endOffset <= bytes.Length)
            {
                return Encoding.UTF8.GetString(bytes, startOffset, endOffset - startOffset);
            }
            return html;
        }

        private static int HeaderNumber(string html, string key)
        {
            int index = html.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                return -1;
            }
            index += key.Length;
            int end = index;
            while (end < html.Length && char.IsDigit(html[end]))
            {
                end++;
            }
            int value;
            return int.TryParse(html.Substring(index, end - index), out value) ? value : -1;
        }
    }
}
