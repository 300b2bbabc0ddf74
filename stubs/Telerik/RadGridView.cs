// Stand-in for the Telerik WinForms controls, built on WinForms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public delegate void GridViewCellValueEventHandler(object sender, GridViewCellValueEventArgs e);

    /// <summary>Asks for one cell value. ColumnIndex is the index in RadGridView.Columns.</summary>
    public class GridViewCellValueEventArgs : EventArgs
    {
        public GridViewCellValueEventArgs(int rowIndex, int columnIndex) { RowIndex = rowIndex; ColumnIndex = columnIndex; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public object Value { get; set; }
    }

    /// <summary>A click on a cell; RowIndex is -1 for a header click.</summary>
    public class GridViewCellEventArgs : EventArgs
    {
        public GridViewCellEventArgs(int rowIndex, int columnIndex, GridViewDataColumn column)
        { RowIndex = rowIndex; ColumnIndex = columnIndex; Column = column; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public GridViewDataColumn Column { get; }
    }

    public class GridViewDataColumn
    {
        string headerText, name;
        int width = 100;
        internal DataGridViewColumn Inner;

        public string HeaderText { get => headerText; set { headerText = value; if (Inner != null) Inner.HeaderText = value; } }
        public string Name { get => name; set { name = value; if (Inner != null) Inner.Name = value ?? ""; } }
        public int Width { get => width; set { width = value; if (Inner != null) Inner.Width = Math.Max(value, Inner.MinimumWidth); } }

        internal virtual DataGridViewColumn CreateColumn() => new DataGridViewTextBoxColumn();

        internal DataGridViewColumn Attach()
        {
            Inner = CreateColumn();
            Inner.Tag = this;
            Inner.SortMode = DataGridViewColumnSortMode.NotSortable;
            Inner.HeaderText = headerText;
            Inner.Name = name ?? "";
            Inner.Width = Math.Max(width, Inner.MinimumWidth);
            return Inner;
        }

        internal void WidthFromGrid(int value) => width = value;
    }

    public class GridViewTextBoxColumn : GridViewDataColumn { }

    public class GridViewImageColumn : GridViewDataColumn
    {
        internal override DataGridViewColumn CreateColumn()
        {
            var c = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom };
            c.DefaultCellStyle.NullValue = null;
            return c;
        }
    }

    /// <summary>Columns in display order. A user drag is reported as a Move with old and new index.</summary>
    public class GridViewColumnCollection : IEnumerable<GridViewDataColumn>
    {
        readonly DataGridView grid;
        readonly List<GridViewDataColumn> list = new List<GridViewDataColumn>();
        internal GridViewColumnCollection(DataGridView grid) { this.grid = grid; }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public int Count => list.Count;
        public GridViewDataColumn this[int index] => list[index];
        public int IndexOf(GridViewDataColumn column) => list.IndexOf(column);
        public IEnumerator<GridViewDataColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(GridViewDataColumn column)
        {
            grid.Columns.Add(column.Attach());
            list.Add(column);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, column, list.Count - 1));
        }

        public void Clear()
        {
            grid.Columns.Clear();
            foreach (var c in list) c.Inner = null;
            list.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Reorders the list to the grid's display order, one Move event per step.</summary>
        internal void SyncToDisplayOrder()
        {
            var target = list.OrderBy(c => c.Inner.DisplayIndex).ToList();
            while (true)
            {
                int i = 0, j = list.Count - 1;
                while (i < list.Count && list[i] == target[i]) i++;
                if (i == list.Count) return;
                while (list[j] == target[j]) j--;
                // A single forward move of list[i] to j shifts i+1..j one place left.
                bool forward = list[i] == target[j];
                for (int k = i; forward && k < j; k++) forward = list[k + 1] == target[k];
                int from = forward ? i : list.IndexOf(target[i]), to = forward ? j : i;
                var moved = list[from];
                list.RemoveAt(from);
                list.Insert(to, moved);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, moved, to, from));
            }
        }
    }

    public class GridViewCellInfo
    {
        readonly RadGridView owner;
        readonly int row, column;
        internal GridViewCellInfo(RadGridView owner, int row, int column) { this.owner = owner; this.row = row; this.column = column; }
        /// <summary>Not stored: every read raises CellValueNeeded.</summary>
        public object Value => owner.GetValue(row, column);
    }

    public class GridViewRowInfo
    {
        readonly RadGridView owner;
        internal GridViewRowInfo(RadGridView owner, int index) { this.owner = owner; Index = index; }
        public int Index { get; }
        public int Height { get => owner.GetRowHeight(Index); set => owner.SetRowHeight(Index, value); }
        public IReadOnlyList<GridViewCellInfo> Cells =>
            Enumerable.Range(0, owner.Columns.Count).Select(c => new GridViewCellInfo(owner, Index, c)).ToList();
    }

    public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        readonly RadGridView owner;
        internal GridViewRowCollection(RadGridView owner) { this.owner = owner; }
        public int Count => owner.RowCount;
        /// <summary>
        /// Each read builds a new row object, so two reads of one row never give the same instance,
        /// and only Height outlives it because it goes to the inner grid; Telerik's grid keeps one
        /// row object per row.
        /// </summary>
        public GridViewRowInfo this[int index] => new GridViewRowInfo(owner, index);
        /// <summary>Leaves no selected or current row, so no row that goes is selected on the way.</summary>
        public void Clear() { owner.ClearSelection(); owner.CurrentRow = null; owner.RowCount = 0; }
        public IEnumerator<GridViewRowInfo> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A right-button press on a selected row leaves the selection as it is; some runtimes
    /// would take it as a left one and select that row alone.</summary>
    class InnerGrid : DataGridView
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            int row = HitTest(e.X, e.Y).RowIndex;
            if (e.Button == MouseButtons.Right && row >= 0 && (Rows.GetRowState(row) & DataGridViewElementStates.Selected) != 0) return;
            base.OnMouseDown(e);
        }

        /// <summary>Empties the grid and puts its scroll bar back at the top, so the next count is shown from
        /// its first row; some runtimes keep the old scroll position when the count is set again.</summary>
        internal void ScrollToTop() { RowCount = 0; VerticalScrollBar.Value = 0; }
    }

    /// <summary>A virtual-mode DataGridView: cell values come only from CellValueNeeded.</summary>
    public class RadGridView : Control
    {
        static readonly Bitmap Blank = new Bitmap(1, 1);
        readonly InnerGrid grid;
        readonly Dictionary<int, int> pendingHeights = new Dictionary<int, int>();
        bool syncPending, selectionPending, inValueNeeded;
        int rowCount;

        public RadGridView()
        {
            // The grid is read-only, offers no row for adding new rows and shows no row header
            // column, whereas Telerik's grid by default is editable, shows a new-row line and
            // shows its row header column.
            grid = new InnerGrid
            {
                Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = true,
                AllowUserToOrderColumns = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            };
            Columns = new GridViewColumnCollection(grid);
            Rows = new GridViewRowCollection(this);
            grid.CellValueNeeded += (s, e) =>
            {
                int c = ColumnAt(e.ColumnIndex);
                if (c < 0 || e.RowIndex < 0) return;
                inValueNeeded = true;
                try { e.Value = GetValue(e.RowIndex, c); } finally { inValueNeeded = false; }
                // Some runtimes draw an error glyph for a null image; a transparent pixel shows blank.
                if (e.Value == null && Columns[c] is GridViewImageColumn) e.Value = Blank;
            };
            grid.SelectionChanged += (s, e) =>
            {
                // A select-all or a range raises it once per row; pass it on once after all of them.
                if (!IsHandleCreated) SelectionChanged?.Invoke(this, EventArgs.Empty);
                else if (!selectionPending) { selectionPending = true; BeginInvoke((Action)(() => { selectionPending = false; SelectionChanged?.Invoke(this, EventArgs.Empty); })); }
            };
            grid.ColumnAdded += (s, e) => { if (grid.ColumnCount == 1 && rowCount > 0) grid.RowCount = rowCount; };
            grid.ColumnWidthChanged += (s, e) =>
            {
                if (!(e.Column.Tag is GridViewDataColumn col)) return;
                col.WidthFromGrid(e.Column.Width);
                ColumnWidthChanged?.Invoke(this, new ColumnWidthChangedEventArgs(Columns.IndexOf(col)));
            };
            grid.ColumnDisplayIndexChanged += (s, e) =>
            {
                // A drag changes several display indexes; sync once after all of them.
                if (!IsHandleCreated) Columns.SyncToDisplayOrder();
                else if (!syncPending) { syncPending = true; BeginInvoke((Action)(() => { syncPending = false; Columns.SyncToDisplayOrder(); })); }
            };
            // Header clicks come from ColumnHeaderMouseClick only, as not every runtime raises CellClick for them.
            grid.CellClick += (s, e) => { if (e.RowIndex >= 0) RaiseCellEvent(CellClick, e.RowIndex, e.ColumnIndex); };
            grid.ColumnHeaderMouseClick += (s, e) => RaiseCellEvent(CellClick, -1, e.ColumnIndex);
            grid.CellDoubleClick += (s, e) => RaiseCellEvent(CellDoubleClick, e.RowIndex, e.ColumnIndex);
            grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(grid);
        }

        protected override Size DefaultSize => new Size(240, 150);

        /// <summary>
        /// Raised for every cell shown, since this grid is always in virtual mode, whereas
        /// Telerik's grid raises CellValueNeeded only after its VirtualMode is set to true.
        /// </summary>
        public event GridViewCellValueEventHandler CellValueNeeded;
        public event EventHandler SelectionChanged;
        public event ColumnWidthChangedEventHandler ColumnWidthChanged;
        public event EventHandler<GridViewCellEventArgs> CellClick;
        public event EventHandler<GridViewCellEventArgs> CellDoubleClick;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridViewColumnCollection Columns { get; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridViewRowCollection Rows { get; }

        /// <summary>The inner grid drops its rows with its columns, so the count is kept here and
        /// given back when the first column is added again.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount { get => rowCount; set { rowCount = value; pendingHeights.Clear(); if (grid.ColumnCount > 0) { grid.ScrollToTop(); grid.RowCount = value; } } }

        /// <summary>Selected rows, ordered by row index.</summary>
        [Browsable(false)]
        public IReadOnlyList<GridViewRowInfo> SelectedRows =>
            grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i)
                .Select(i => new GridViewRowInfo(this, i)).ToList();

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridViewRowInfo CurrentRow
        {
            get => grid.CurrentRow == null ? null : new GridViewRowInfo(this, grid.CurrentRow.Index);
            set
            {
                var col = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                grid.CurrentCell = value == null || col == null ? null : grid[col.Index, value.Index];
            }
        }

        public void ClearSelection() => grid.ClearSelection();

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            grid.ContextMenuStrip = ContextMenuStrip;
        }

        void RaiseCellEvent(EventHandler<GridViewCellEventArgs> handler, int row, int gridColumn)
        {
            int c = ColumnAt(gridColumn);
            handler?.Invoke(this, new GridViewCellEventArgs(row, c, c < 0 ? null : Columns[c]));
        }

        int ColumnAt(int gridIndex) =>
            gridIndex < 0 || gridIndex >= grid.Columns.Count || !(grid.Columns[gridIndex].Tag is GridViewDataColumn c) ? -1 : Columns.IndexOf(c);

        internal object GetValue(int row, int column)
        {
            var e = new GridViewCellValueEventArgs(row, column);
            CellValueNeeded?.Invoke(this, e);
            return e.Value;
        }

        internal int GetRowHeight(int row) => pendingHeights.TryGetValue(row, out int h) ? h : grid.Rows[row].Height;

        internal void SetRowHeight(int row, int height)
        {
            if (!inValueNeeded) { ApplyHeight(row, height); return; }
            // Called while the grid paints: resize after painting is done.
            if (!pendingHeights.ContainsKey(row) && grid.Rows.SharedRow(row).Height == height) return;
            if (pendingHeights.Count == 0) BeginInvoke((Action)ApplyPendingHeights);
            pendingHeights[row] = height;
        }

        void ApplyPendingHeights()
        {
            var pending = pendingHeights.ToList();
            pendingHeights.Clear();
            foreach (var p in pending) ApplyHeight(p.Key, p.Value);
        }

        void ApplyHeight(int row, int height)
        {
            if (row < 0 || row >= grid.RowCount) return;
            var r = grid.Rows[row];
            height = Math.Max(height, r.MinimumHeight);
            if (r.Height != height) r.Height = height;
        }
    }
}
