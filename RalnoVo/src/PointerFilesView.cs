/*
 * Grid columns are built from the user's saved column preferences, and the pointer files are
 * requested from the controller once the form is shown. The controller reports the count through
 * DisplayPointerFiles from its response thread; that call moves to the UI thread and sizes the
 * grid. Cell values are then asked from the controller row by row. On closing, the current column
 * order and widths are written back into the same preference list, so the next form opens with
 * them.
 */
namespace RalnoVo
{
  using System;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using DorsaRex;
  using Telerik.WinControls.UI;

  /// <summary>
  /// Lists the pointer files of a database, page by page through PointerFilesController. A click
  /// on a column header sorts on it; a double click on a row chooses that pointer file.
  /// </summary>
  public class PointerFilesView : Form
  {
    /// <summary>
    /// Each name is at once the column's name, the TextEnum member that gives its header
    /// (Enum.Parse throws if no such member exists), the key of its column preference and the
    /// column asked of the controller.
    /// </summary>
    private static readonly string[] columnNames = { "NoColumn", "TitleColumn", "HitsColumn", "OwnerColumn", "DateColumn" };
    private readonly SoldaRex soldaRex;
    private readonly PointerFilesController controller;
    private RadLabel countLabel;
    private RadGridView gridView;

    public PointerFilesView(SoldaRex soldaRex, UserDatabasePreferences database)
    {
      InitializeComponent();
      this.soldaRex = soldaRex;
      controller = new PointerFilesController(soldaRex, this, database);
      Text = soldaRex.Text(TextEnum.PointerFileTitleText);
      // Columns come in their saved order and width; a column never saved keeps its place.
      foreach (string name in columnNames.OrderBy(name => Preference(name).Index))
      {
        // A width of zero means the column was never saved, so it gets 250 if it is the title
        // column and 90 otherwise.
        int width = Preference(name).Width;
        gridView.Columns.Add(new GridViewTextBoxColumn
        {
          Name = name,
          HeaderText = soldaRex.Text((TextEnum)Enum.Parse(typeof(TextEnum), name)),
          Width = width > 0 ? width : (name == "TitleColumn" ? 250 : 90)
        });
      }
    }

    /// <summary>
    /// Called with the number of the chosen pointer file.
    /// </summary>
    internal Delegates.SetStringFunc PointerFileSelected { get; set; }

    /// <summary>
    /// Sizes the grid to the number of pointer files; called from the response thread.
    /// </summary>
    internal void DisplayPointerFiles(int hits)
    {
      // Controls may only be touched on the UI thread; Invoke also holds the response thread until
      // the grid has been resized.
      Invoke(new Delegates.SetIntFunc(ShowPointerFiles), hits);
    }

    private void ShowPointerFiles(int hits)
    {
      countLabel.Text = string.Format(soldaRex.Text(TextEnum.PointerFilesFound), hits);
      // Going through zero makes the grid drop its rows and ask every value again, even when hits
      // equals the current count.
      gridView.RowCount = 0;
      gridView.RowCount = hits;
    }

    private PointerFileColumnPreference Preference(string name)
    {
      PointerFileColumnPreferences preferences = soldaRex.UserPreferences.PointerFilePreferences;
      PointerFileColumnPreference preference = preferences.FirstOrDefault(p => p.Name == name);
      // A missing preference is added to the user's list, so even reading a column's preference
      // registers that column.
      if (preference == null)
      {
        preference = new PointerFileColumnPreference { Name = name };
        preferences.Add(preference);
      }
      return preference;
    }

    private void PointerFilesViewShown(object sender, EventArgs e)
    {
      controller.GetPointerFiles();
    }

    private void PointerFilesViewFormClosing(object sender, FormClosingEventArgs e)
    {
      for (int i = 0; i < gridView.Columns.Count; i++)
      {
        PointerFileColumnPreference preference = Preference(gridView.Columns[i].Name);
        // The visible position is saved as Index, which the constructor sorts on next time.
        preference.Index = i;
        preference.Width = gridView.Columns[i].Width;
      }
    }

    private void GridViewCellValueNeeded(object sender, GridViewCellValueEventArgs e)
    {
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
      {
        // Rows are zero based, the controller's pointer files one based.
        e.Value = controller.GetText(e.RowIndex + 1, gridView.Columns[e.ColumnIndex].Name);
      }
    }

    private void GridViewCellClick(object sender, GridViewCellEventArgs e)
    {
      // A negative row index is the header row; Column is checked because a click may land outside
      // any column.
      if (e.RowIndex < 0 && e.Column != null)
      {
        controller.Sort(e.Column.Name);
      }
    }

    private void GridViewCellDoubleClick(object sender, GridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0 && PointerFileSelected != null)
      {
        // The row's NoColumn text is passed as the pointer file number; without a handler, a
        // double click does nothing and the form stays open.
        PointerFileSelected(controller.GetText(e.RowIndex + 1, "NoColumn"));
        Close();
      }
    }

    private void InitializeComponent()
    {
      countLabel = new RadLabel();
      gridView = new RadGridView();
      SuspendLayout();

      countLabel.Dock = DockStyle.Top;
      countLabel.Name = "countLabel";
      countLabel.Padding = new Padding(6);
      countLabel.Size = new Size(600, 26);

      gridView.Dock = DockStyle.Fill;
      gridView.Name = "gridView";
      gridView.CellValueNeeded += new GridViewCellValueEventHandler(GridViewCellValueNeeded);
      gridView.CellClick += GridViewCellClick;
      gridView.CellDoubleClick += GridViewCellDoubleClick;

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(600, 360);
      Controls.Add(gridView);
      Controls.Add(countLabel);
      Name = "PointerFilesView";
      StartPosition = FormStartPosition.CenterParent;
      Text = "Pointer files";
      FormClosing += new FormClosingEventHandler(PointerFilesViewFormClosing);
      Shown += new EventHandler(PointerFilesViewShown);
      ResumeLayout(false);
    }
  }
}
