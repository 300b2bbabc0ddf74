using System.Linq;
using Telerik.WinControls.UI;

namespace RalnoVo
{
    /// <summary>
    /// Provides a convenient local format for data that can be added to a
    /// document
    /// </summary>
    public class ConnectTable
    {
        /// <summary>
        /// Copies the headers and the selected rows of the grid.
        /// </summary>
        public ConnectTable(RadGridView gridView, bool useHeader)
        {
            this.UseHeader = useHeader;
            this.Rows = gridView.SelectedRows.Count;
            this.Cols = gridView.Columns.Count;
            // Headers hold every grid column, but Values hold only the selected rows.
            this.Headers = new ConnectTableHeader[this.Cols];
            this.Values = new object[this.Rows, this.Cols];
            int col = 0;
            foreach (GridViewDataColumn column in gridView.Columns)
            {
                this.Headers[col++] = new ConnectTableHeader(column.HeaderText, column.Width);
            }
            int row = 0;
            foreach (GridViewRowInfo selectedRow in gridView.SelectedRows)
            {
                col = 0;
                foreach (GridViewCellInfo cell in selectedRow.Cells)
                {
                    // Assumes every selected row has no more cells than there are columns, or the
                    // index goes out of range.
                    this.Values[row, col++] = cell.Value;
                }
                row++;
            }
        }

        #region Public Properties

        public bool UseHeader { get; private set; }

        /// <summary>
        /// Returns the number of rows in the selected data.
        /// </summary>
        public int Rows
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the number of columns in the selected data.
        /// </summary>
        public int Cols
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an array of column headers from the selected data.
        /// </summary>
        public ConnectTableHeader[] Headers
        {
            get;
            private set;
        }

        /// <summary>
        /// The array of selected data, in row order.
        /// </summary>
        public object[,] Values { get; private set; }

        #endregion

        #region ConnectTableHeader
        /// <summary>
        /// Nested header type used by ConnectTable, separate from the top level internal
        /// ConnectTableHeader.
        /// </summary>
        public class ConnectTableHeader
        {
            public ConnectTableHeader(string caption, int width)
            {
                this.Caption = caption;
                this.Width = width;
            }

            public string Caption { get; private set; }

            public int Width { get; private set; }
        }

        #endregion
    }
}
