/*
 * A search window for a chosen database. The user types search words and picks a database and a
 * stylesheet. The search button hands the text to a SearchFormController. The controller then
 * calls back through internal methods such as DisplayResult, ShowDetails, ShowImage,
 * UpdateStatusBar and DisplayError, which use Invoke to run on the UI thread. The grid gets only a
 * row count and asks the controller for each cell's value on demand. Its columns are rebuilt from
 * the database's ListFields, and column widths and moves are written back. Closing only hides the
 * form after saving its size and position. DisplayFields is a checkbox dialog that toggles which
 * fields are hidden and reports each change so the columns are rebuilt.
 */
namespace RalnoVo
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using System.Xml.Serialization;
  using DorsaRex;
  using RalnoVo.Properties;
  using Telerik.WinControls.UI;
 
  /// <summary>
  /// XmlSerializer writes Name and Hidden as attributes and Description as a child element;
  /// ToString returns Name, so list controls show the field name.
  /// </summary>
  [Serializable]
  public class SearchField
  {
    [XmlAttribute]
    public string Name;
  
    public LanguageTextList Description;
    
    [XmlAttribute]
    public bool Hidden;

    public SearchField()
    {
      // XmlSerializer calls this constructor before reading, so XML without a Description element
      // still yields an empty list rather than null.
      Description = new LanguageTextList();
    }

    public override string ToString()
    {
      return Name;
    }
  }

  public partial class SearchForm : Form
  {
    #region fields
    /// <summary>
    /// Built at the end of the constructor with this form passed in, so the controller can call the
    /// internal display methods below.
    /// </summary>
    private SearchFormController controller;
    private SoldaRex soldaRex;
    /// <summary>
    /// The cursor that was showing before SetWaitCursor(true) switched to the wait cursor;
    /// SetWaitCursor(false) restores it.
    /// </summary>
    private Cursor savedCursor = Cursors.Default;
    /// <summary>
    /// True only while HitListColumns clears and refills the columns, so the CollectionChanged
    /// handler does not pass those changes on as user reorders.
    /// </summary>
    private bool selfChange;
    private IContainer components;
    private SplitContainer splitContainer;
    private TextBox searchTextBox;
    private ComboBox databaseComboBox;
    private ComboBox stylesheetComboBox;
    private GroupBox searchGroupBox;
    private GroupBox textGroupBox;
    private WebBrowser webBrowser;
    private ContextMenuStrip recordListContextMenuStrip;
    private ToolStripMenuItem insertSelectedRowsMenuItem;
    private WebBrowser hintBrowser;
    private ToolStripMenuItem insertRowsWithHeaderMenuItem;
    private ContextMenuStrip searchContextMenuStrip;
    private ToolStripMenuItem searchPropertiesMenuItem;
    private ToolStripMenuItem selectColumnsToolStripMenuItem;
    private RadButton insertTextButton;
    private RadButton searchButton;
    private RadButton insertImageButton;
    private PictureBox pictureBox;
    private RadButton previousImageButton;
    private RadButton nextImageButton;
    private RadStatusStrip statusStrip;
    private RadLabelElement statusLabel;
    private ToolStripMenuItem insertMultipleImagesMenuItem;
    private ToolStripMenuItem insertMultipleImagesPlusDataMenuItem;
    private RadGridView gridView;
    private RadButton pointerFileButton;
    private OfficeShape officeShape1;
    private Telerik.WinControls.Tests.DonutShape donutShape1;
    private Telerik.WinControls.CustomShape customShape1;
    private Telerik.WinControls.Tests.MediaShape mediaShape1;
    private Telerik.WinControls.Tests.QAShape qaShape1;
    private Telerik.WinControls.OldShapeEditor.CustomShape customShape2;
    #endregion
  
    #region constructor
  
    public SearchForm(SoldaRex soldaRex)
    {
      InitializeComponent();
      
      this.soldaRex = soldaRex;
      
      // Each RadButton gets a solid fill instead of the default gradient; see MakeFlat.
      MakeFlat(searchButton);
      MakeFlat(pointerFileButton);
      MakeFlat(insertTextButton);
      MakeFlat(insertImageButton);
      MakeFlat(previousImageButton);
      MakeFlat(nextImageButton);
      
      searchButton.Text = soldaRex.Text(TextEnum.SearchButton);
      insertTextButton.Text = soldaRex.Text(TextEnum.InsertTextButton);
      insertImageButton.Text = soldaRex.Text(TextEnum.InsertImageButton);
      pointerFileButton.Text = soldaRex.Text(TextEnum.PointerFileButton);
      this.searchGroupBox.Text = soldaRex.Text(TextEnum.SearchGroupBox);
      this.textGroupBox.Text = soldaRex.Text(TextEnum.TextGroupBox);
      this.insertSelectedRowsMenuItem.Text = soldaRex.Text(TextEnum.InsertSelectedRowsMenuItem);
      this.insertRowsWithHeaderMenuItem.Text = soldaRex.Text(TextEnum.InsertSelectedRowsWithHeaderMenuItem);
      this.insertMultipleImagesMenuItem.Text = soldaRex.Text(TextEnum.InsertMultipleImagesMenuItem);
      this.insertMultipleImagesPlusDataMenuItem.Text = soldaRex.Text(TextEnum.InsertMultipleImagesPlusDataMenuItem);
      this.selectColumnsToolStripMenuItem.Text = soldaRex.Text(TextEnum.SelectColumnsMenuItem);
      this.searchPropertiesMenuItem.Text = soldaRex.Text(TextEnum.SearchPropertiesMenuItem);
      // One button serves two actions: insert the formatted record when InsertTextVisible,
      // otherwise insert the selected rows as a table. Its label follows the same priority, and
      // "?" only appears when neither is set, in which case the button is hidden anyway.
      insertTextButton.Visible = soldaRex.InsertTextVisible || soldaRex.InsertSelectedRowsVisible;
      // Stays disabled until a row is selected or a record is shown (GridViewSelectionChanged,
      // ShowDetailRecord).
      insertTextButton.Enabled = false;
      insertTextButton.Text = soldaRex.InsertTextVisible
        ? soldaRex.Text(TextEnum.InsertTextButton)
        : soldaRex.InsertSelectedRowsVisible
          ? soldaRex.Text(TextEnum.InsertSelectedRowsMenuItem)
          : "?";
      
      UserPreferences userPreferences= soldaRex.UserPreferences;
      insertImageButton.Visible = soldaRex.InsertImageVisible;
      insertImageButton.Enabled = false; // not until we have loaded an image
      nextImageButton.Enabled = false; // not until we have loaded an image
      previousImageButton.Enabled = false; // not until we have loaded an image

      insertSelectedRowsMenuItem.Visible = soldaRex.InsertSelectedRowsVisible;
      insertRowsWithHeaderMenuItem.Visible = soldaRex.InsertSelectedRowsWithHeadersVisible;
      insertMultipleImagesMenuItem.Visible = soldaRex.InsertMultipleImagesVisible;
      insertMultipleImagesPlusDataMenuItem.Visible = soldaRex.InsertMultipleImagesPlusTextVisible;
      
      // Manual placement makes the Location below take effect. Each stored value is applied only
      // if positive, so unset zero preferences keep the designer values. For example X=0, Y=200
      // leaves the default position, because both coordinates must be above zero.
      StartPosition = FormStartPosition.Manual;
      if (userPreferences.Width > 0)
      {
        Width = userPreferences.Width;
      }
      if (userPreferences.Height > 0)
      {
        Height = userPreferences.Height;
      }
      if (userPreferences.SplitterDistance > 0)
      {
        splitContainer.SplitterDistance = userPreferences.SplitterDistance;
      }
      if (userPreferences.X > 0 && userPreferences.Y > 0)
      {
        Location = new Point(userPreferences.X, userPreferences.Y);
      }

      controller = new SearchFormController(this, soldaRex);
      // A column moved in the grid is reported as its old and new index, e.g. ReorderColumn(3, 1).
      gridView.Columns.CollectionChanged += (s, e) =>
        {
          if (!selfChange)
          {
            controller.ReorderColumn(e.OldStartingIndex, e.NewStartingIndex);
          }
        };
    }
    
    /// <summary>
    /// Reaches the first child of the first child of the button's root element, taken as its
    /// FillPrimitive, and sets a solid gradient style so the button is drawn flat.
    /// </summary>
    private void MakeFlat(RadButton button)
    {
      var fillPrimitive = button.RootElement.Children[0].Children[0] as Telerik.WinControls.Primitives.FillPrimitive;
      fillPrimitive.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
    }

    #endregion
    #region properties

    internal bool InsertImageVisible
    {
      get { return insertImageButton.Visible; } 
      set { insertImageButton.Visible = value; } 
    }

    #endregion
    #region form closing
    /// <summary>
    /// Copies size, splitter position and location into the preferences and saves them; called from
    /// FormClosing.
    /// </summary>
    private void StorePreferences(UserPreferences userPreferences)
    {
      userPreferences.Width = Width;
      userPreferences.Height = Height;
      userPreferences.SplitterDistance = splitContainer.SplitterDistance;
      userPreferences.X = Location.X;
      userPreferences.Y = Location.Y;
      userPreferences.Save();
    }

    #endregion
    #region set values
    private void SetStatusLabel(string text)
    {
      statusLabel.Text = text;
    }

    /// <summary>
    /// Invoke runs SetStatusLabel on the UI thread and blocks until it finishes, so the controller
    /// can report status from a worker thread.
    /// </summary>
    internal void UpdateStatusBar(string text)
    {
      this.Invoke(new Delegates.SetStringFunc(SetStatusLabel), text);
    }
    
    private void ShowMessage(string message)
    {
      RadMessageBox.Show(this, 
        message,
        soldaRex.Text(TextEnum.SoldaRexError), 
        MessageBoxButtons.OK, 
        Telerik.WinControls.RadMessageIcon.Error );
    }

    /// <summary>
    /// Shows the error box on the UI thread through Invoke, like UpdateStatusBar.
    /// </summary>
    internal void DisplayError(string message)
    {
      this.Invoke(new Delegates.SetStringFunc(ShowMessage), message);
    }

    /// <summary>
    /// A search starts only when the text is not blank and a database is selected; either failure
    /// shows an info box and returns without calling the controller.
    /// </summary>
    private void SearchButtonClick(object sender, EventArgs e)
    {
      if (string.IsNullOrWhiteSpace(searchTextBox.Text))
      {
        RadMessageBox.Show(this, 
          soldaRex.Text(TextEnum.EnterSearchWordsText),
          soldaRex.Text(TextEnum.SoldaRexMessage), 
          MessageBoxButtons.OK, 
          Telerik.WinControls.RadMessageIcon.Info);
        
        return;
      }
      if (controller.SelectedDatabase == null)
      {
        RadMessageBox.Show(this, 
          soldaRex.Text(TextEnum.SelectDatabaseText),
          soldaRex.Text(TextEnum.SoldaRexMessage), 
          MessageBoxButtons.OK,
          Telerik.WinControls.RadMessageIcon.Info);
        
        return;
      }
      controller.BeginSearch(searchTextBox.Text);
    }
    #endregion
    #region cursor

    private void SetCursor(Cursor cursor)
    {
      Cursor.Current = cursor; 
    }
    
    /// <summary>
    /// A call from a non-UI thread goes through Invoke, so the cursor is read and set on the UI
    /// thread.
    /// </summary>
    internal void SetWaitCursor(bool on)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Delegates.SetBoolFunc(SetWaitCursor), on);
        return;
      }
      if (on)
      {
        // The current cursor is saved only if it is not already the wait cursor, so a second "on"
        // call does not overwrite savedCursor with the wait cursor.
        if (Cursor.Current != Cursors.WaitCursor)
        {
          savedCursor = Cursor.Current;
          this.Invoke(new Delegates.SetCursorFunc(SetCursor), Cursors.WaitCursor);
        }
        return;
      }
      // Turning off restores savedCursor only while the wait cursor is showing, so an extra "off"
      // call changes nothing.
      if (Cursor.Current == Cursors.WaitCursor)
      {
        this.Invoke(new Delegates.SetCursorFunc(SetCursor), savedCursor);
      }
    }
    #endregion
    #region grid
    
    /// <summary>
    /// Rebuilds the grid columns from the selected database's ListFields in list order, skipping
    /// hidden fields. The field whose name equals GetImageField() gets an ImageColumn, and each
    /// other field gets a text Column. Headers use the description in the current language, and
    /// widths come from the field.
    /// </summary>
    private void HitListColumns()
    {
      selfChange = true;
      gridView.Columns.Clear();
      
      UserDatabasePreferences selectedDatabase = controller.SelectedDatabase;
      
      foreach (ListField listField in selectedDatabase.ListFields)
      {
        if (!listField.Hidden)
        {
          if (listField.Name == selectedDatabase.GetImageField())
          {
            var imageColumn = new ImageColumn {Field = listField};
            imageColumn.HeaderText = listField.Description.Text(soldaRex.Language);
            imageColumn.Width = listField.Width;
            gridView.Columns.Add(imageColumn);
          }
          else
          {
            var column = new Column { Field = listField };
            column.HeaderText = listField.Description.Text(soldaRex.Language);
            column.Width = listField.Width;
            gridView.Columns.Add(column);
          }
        }
      }
      selfChange = false;
    }
    
    /// <summary>
    /// With a selection, the first selected row's index goes to controller.Select; with none, the
    /// insert button is disabled.
    /// </summary>
    private void GridViewSelectionChanged(object sender, EventArgs e)
    {
      if (gridView.SelectedRows.Count > 0)
      {
        insertTextButton.Enabled = soldaRex.InsertTextVisible | soldaRex.InsertSelectedRowsVisible;
        controller.Select(gridView.SelectedRows[0].Index);
      }
      else
      {
        insertTextButton.Enabled = false;
      }
    }
    
    /// <summary>
    /// Both column types carry their ListField, so CellValueNeeded and the width handler can map a
    /// grid column back to its field.
    /// </summary>
    internal class Column : GridViewTextBoxColumn
    {
      public ListField Field { get; set; }
    }

    internal class ImageColumn : GridViewImageColumn
    {
      public ListField Field { get; set; }
    }

    #endregion
    #region buttons
    
    /// <summary>
    /// Double-click inserts the image sized to the picture box; the insert button calls the
    /// parameterless InsertImage and shows any exception message in an error box.
    /// </summary>
    private void PictureBoxDoubleClick(object sender, EventArgs e)
    {
      if (soldaRex.InsertImageVisible)
      {
        controller.InsertImage(pictureBox.Width, pictureBox.Height);
      }
    }
    
    private void InsertFullImageButtonClick(object sender, EventArgs e)
    {
      try
      {
        controller.InsertImage();
      }
      catch (Exception exception)
      {
        DisplayError(exception.Message);
      }
    }
    
    /// <summary>
    /// Cancelling the close keeps this instance alive, hidden, with its search state, so it can be
    /// shown again; preferences are saved on each close attempt.
    /// </summary>
    private void SearchForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      StorePreferences(soldaRex.UserPreferences);
      this.Hide();
      e.Cancel = true;
    }
    
    /// <summary>
    /// Uses the same priority as the button label: formatted record text first, otherwise selected
    /// rows with headers.
    /// </summary>
    private void InsertTextButtonClick(object sender, EventArgs e)
    {
      if (soldaRex.InsertTextVisible)
      {
        soldaRex.DoInsertText(controller.FormatHtml());
      }
      else if (soldaRex.InsertSelectedRowsVisible)
      {
        // with headers
        soldaRex.DoInsertTable(gridView, true);
      }
    }

    /// <summary>
    /// Because ValueMember is "Value", SelectedValue is the UserDatabasePreferences object itself;
    /// any other value becomes null through the as-cast.
    /// </summary>
    private void DatabaseComboBoxSelectedValueChanged(object sender, EventArgs e)
    {
      var comboBox = sender as ComboBox;
      var database = comboBox.SelectedValue as UserDatabasePreferences;
      
      controller.SelectedDatabase = database;
    }
    
    private void StylesheetComboBoxSelectedValueChanged(object sender, EventArgs e)
    {
      var comboBox = sender as ComboBox;
      var stylesheet = comboBox.SelectedValue as StyleSheet;
      
      controller.SelectedStyleSheet = stylesheet;
    }

    private void SearchTextBoxKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Enter)
      {
        return;
      }
      // Suppressing Enter keeps the key from reaching the text box before the
      // search button is clicked.
      e.SuppressKeyPress = true;
      searchButton.PerformClick();
    }

    #endregion
    #region contextMenu
    

    /// <summary>
    /// The insert entries are enabled only while at least one grid row is selected.
    /// </summary>
    private void RecordListContextMenuStripOpening(object sender, CancelEventArgs e)
    {
      bool somethingSelected = gridView.SelectedRows.Count > 0;
      insertSelectedRowsMenuItem.Enabled = insertRowsWithHeaderMenuItem.Enabled = somethingSelected;
      insertMultipleImagesMenuItem.Enabled = insertMultipleImagesPlusDataMenuItem.Enabled = somethingSelected;
    }
    
    private void InsertSelectedRowsMenuItemClick(object sender, EventArgs e)
    {
      soldaRex.DoInsertTable(gridView, false);
    }
    
    private void InsertRowsWithHeaderMenuItemClick(object sender, EventArgs e)
    {
      soldaRex.DoInsertTable(gridView, true);
    }
    
    /// <summary>
    /// Opens the search fields dialog for the current database modally and disposes it when it
    /// closes.
    /// </summary>
    private void SearchPropertiesMenuItemClick(object sender, EventArgs e)
    {
      using (var dlg = new SearchFields(soldaRex, controller.SelectedDatabase))
      {
        dlg.ShowDialog();
      }
    }
    
    /// <summary>
    /// Each checkbox change in the dialog raises FieldChecked, which rebuilds the grid columns at
    /// once, while the dialog is still open.
    /// </summary>
    private void SelectColumnsToolStripMenuItemClick(object sender, EventArgs e)
    {
      using (var dlg = new DisplayFields(soldaRex, controller.SelectedDatabase))
      {
        dlg.FieldChecked += (dialogSender, dialogEventArgs) =>
        {
          HitListColumns();
        };
        dlg.ShowDialog();
      }
    }
    
    
    #endregion

    #region display hitlist

    private void NextImageButtonClick(object sender, EventArgs e)
    {
      controller.NextImage();
    }
    
    private void PreviousImageButtonClick(object sender, EventArgs e)
    {
      controller.PreviousImage();
    }
    
    /// <summary>
    /// The flag passed to the controller is false here (images only) and true in the next handler
    /// (images plus data).
    /// </summary>
    private void InsertMultipleImagesMenuItemClick(object sender, EventArgs e)
    {
      controller.InsertMultipleImagesWithText(gridView, false);
    }
    
    private void InsertMultipleImagesPlusDataMenuItemClick(object sender, EventArgs e)
    {
      controller.InsertMultipleImagesWithText(gridView, true);
    }
    
    /// <summary>
    /// Negative row or column indexes are ignored. Text columns ask the controller for the row's
    /// value of their field. Image columns get a thumbnail and set the row height to the image
    /// height, e.g. an 80-pixel thumbnail makes an 80-pixel row. With no thumbnail the cell stays
    /// empty and the row height is unchanged.
    /// </summary>
    private void GridViewCellValueNeeded(object sender, GridViewCellValueEventArgs e)
    {
      if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
      {
        Column column = gridView.Columns[e.ColumnIndex] as Column;
        if (column != null)
        {
          e.Value = controller.GetText(e.RowIndex, column.Field.Name);
        }
        else if (gridView.Columns[e.ColumnIndex] is ImageColumn)
        {
          System.Drawing.Image image = controller.GetThumbNailImage(e.RowIndex);
          if (image != null)
          {
            gridView.Rows[e.RowIndex].Height = image.Height;
            e.Value = image;
          }
        }
      }
    }
    
    /// <summary>
    /// Stores the new width in the column's ListField, so the next HitListColumns rebuild keeps it.
    /// </summary>
    private void GridViewColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
    {
      Column column = gridView.Columns[e.ColumnIndex] as Column;
      
      if (column != null)
      {
        if (column.Field != null)
        {
          column.Field.Width = column.Width;
        }
      }
      else
      {
        ImageColumn imageColumn = gridView.Columns[e.ColumnIndex] as ImageColumn;
        if ((imageColumn != null) && (imageColumn.Field != null))
        {
          imageColumn.Field.Width = imageColumn.Width;
        }
      }
      
    }
    private void PointerFileButton_Click(object sender, EventArgs e)
    {
      controller.ShowPointerFiles();
    }
    
    private void ShowNoHits()
    {
      RadMessageBox.Show(this, 
        soldaRex.Text(TextEnum.NoHitsString),
        soldaRex.Text(TextEnum.SoldaRexMessage), 
        MessageBoxButtons.OK, 
        Telerik.WinControls.RadMessageIcon.Info);
    }
    
    #endregion
    #region interface to controller
    /// <summary>
    /// Called by the controller with the hit count. A positive count sizes the grid first and then
    /// selects row 0, both on the UI thread and in that order. For example, 25 hits gives RowCount
    /// 25 and then Select(0). A count of zero or less shows the no-hits message.
    /// </summary>
    internal void DisplayResult(int hits)
    {
      if (hits > 0)
      {
        this.Invoke(new Delegates.SetIntFunc(UpdateGrid), hits);
        this.Invoke(new Delegates.SetIntFunc(controller.Select), 0);
      }
      else
      {
        this.Invoke(new Delegates.VoidFunc(ShowNoHits));
      }
    }
    
    /// <summary>
    /// Selection and current row are cleared before RowCount changes, so nothing from the previous
    /// hit list stays selected; the grid then asks for cell values through CellValueNeeded.
    /// </summary>
    private void UpdateGrid(int hits)
    {
      gridView.ClearSelection();
      gridView.CurrentRow = null;
      gridView.RowCount = hits;
    }

    /// <summary>
    /// The database list is bound to an array of anonymous Value/Display pairs. Display is the
    /// description in the current language, and Value is the database object that SelectedValue
    /// returns.
    /// </summary>
    internal void ShowSelectedServer()
    {
      string url = soldaRex.HintUrl;
      if (string.IsNullOrEmpty(url))
      {
        // With no hint URL, the hint browser is hidden and its page is dropped (a blank page: Mono's
        // browser cannot take a null Url).
        hintBrowser.Visible = false;
        hintBrowser.Url = new Uri("about:blank");
      }
      else
      {
        hintBrowser.Visible = true;
        hintBrowser.Url = new Uri(url);
      }
      var dataSource = soldaRex.SelectedServer.DatabasesPreferencesList
        .Select(database => new { Value = database, Display = database.GetDescription(soldaRex.Language) });
      
      databaseComboBox.DataSource = dataSource.ToArray();
      databaseComboBox.DisplayMember = "Display";
      databaseComboBox.ValueMember = "Value";
    }

    /// <summary>
    /// The old binding is cleared before binding the search box to the new database's SearchWords,
    /// so typed words go to the selected database only. The status text and rows are then cleared
    /// and the columns rebuilt for the new field set.
    /// </summary>
    internal void ShowSelectedDatabase()
    {
      databaseComboBox.SelectedValue = controller.SelectedDatabase;
      searchTextBox.DataBindings.Clear();
      searchTextBox.DataBindings.Add(new Binding("Text", controller.SelectedDatabase, "SearchWords"));
      
      var dataSource = controller.SelectedDatabase.GetStyleSheets()
        .Select(styleSheet => new { Value = styleSheet, Display = styleSheet.GetDescription(soldaRex.Language) });
      stylesheetComboBox.DataSource = dataSource.ToArray();
      
      statusLabel.Text = string.Empty;
      gridView.Rows.Clear();
      HitListColumns();
    }

    /// <summary>
    /// Re-renders the current record through FormatHtml with the newly selected stylesheet.
    /// </summary>
    internal void ShowSelectedStyleSheet()
    {
      stylesheetComboBox.SelectedValue = controller.SelectedStyleSheet;
      webBrowser.DocumentText = controller.FormatHtml();
    }
    
    /// <summary>
    /// Called by the controller; runs DisplayImage on the UI thread through Invoke.
    /// </summary>
    internal void ShowImage(ImageInfo imageInfo, Image image)
    {
      this.Invoke(new Delegates.SetImageFunc(DisplayImage), imageInfo, image);
    }
    
    /// <summary>
    /// The arrow buttons are enabled and shown green only when ImageInfo allows a move in that
    /// direction, otherwise blue and disabled; once an image is shown, it can be inserted.
    /// </summary>
    private void DisplayImage(ImageInfo imageInfo, Image image)
    {
      pictureBox.Image = image;
      nextImageButton.Enabled= imageInfo.NextPossible;
      nextImageButton.Image = imageInfo.NextPossible ? Resources.arrow_right_green : Resources.arrow_right_blue;
      previousImageButton.Enabled= imageInfo.PreviousPossible;
      previousImageButton.Image = imageInfo.PreviousPossible ? Resources.arrow_left_green : Resources.arrow_left_blue;
      insertImageButton.Enabled = true;
    }

    #endregion

    /// <summary>
    /// Fills the hint browser and the database list when the form loads.
    /// </summary>
    private void SearchForm_Load(object sender, EventArgs e)
    {
      ShowSelectedServer();
    }

    /// <summary>
    /// With InsertTextVisible the button is enabled even without a selection; with only the rows
    /// option it needs a selected row. The controller is then asked to show the record's image.
    /// </summary>
    private void ShowDetailRecord()
    {
      webBrowser.DocumentText = controller.FormatHtml();
      insertTextButton.Enabled = soldaRex.InsertTextVisible || 
        (soldaRex.InsertSelectedRowsVisible && gridView.SelectedRows.Count > 0);
      controller.ShowImage();
    }
    
    internal void ShowDetails()
    {
      this.Invoke(new Delegates.VoidFunc(ShowDetailRecord));
    }

    /// <summary>
    /// Picture box size, read-only, available to callers sizing images to fit.
    /// </summary>
    public int PictureBoxWidth
    {
      get { return pictureBox.Width; }
    }

    public int PictureBoxHeight
    {
      get { return pictureBox.Height; }
    }
    internal void ClearImage()
    {
      pictureBox.Image = null;
    }
  }

  /// <summary>
  /// Dialog with one checkbox per ListField; unchecking a field sets it Hidden and raises
  /// FieldChecked.
  /// </summary>
  public class DisplayFields : Form
  {
    private IContainer components;
    private RadGroupBox fieldsGroupBox;
    private ListView fieldsListView;
    private ColumnHeader columnHeader1;

    public DisplayFields(SoldaRex soldaRex, UserDatabasePreferences selectedDatabase)
    {
      InitializeComponent();
      this.Text = soldaRex.Text(TextEnum.ChooseDisplayColumnsTitle);
      fieldsGroupBox.Text = soldaRex.Text(TextEnum.FieldsGroupBoxText);
      // Each item shows the localized description, is checked when the field is not hidden, and
      // keeps the field in Tag for the check handler.
      foreach (ListField listField in selectedDatabase.ListFields)
      {
        var item = new ListViewItem(listField.Description.Text(soldaRex.Language));
        item.Checked = ! listField.Hidden;
        item.Tag = listField;
        fieldsListView.Items.Add(item);
      }
    }

    public event EventHandler<FieldCheckedEventArgs> FieldChecked;

    /// <summary>
    /// Changes are handled only while the list has focus, so checks set by code, such as in the
    /// constructor, are not taken as user edits.
    /// </summary>
    private void FieldsListViewItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if ((sender as ListView).Focused)
      {
        ListViewItem listViewItem = e.Item;
        ListField listField = listViewItem.Tag as ListField;
        listField.Hidden = ! listViewItem.Checked;
        
        if (FieldChecked != null)
        {
          FieldChecked(this, new FieldCheckedEventArgs(listField));
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout for the dialog; the window title and group box Text set here are replaced with
    /// localized strings by the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(DisplayFields));
      fieldsGroupBox = new RadGroupBox();
      fieldsListView = new ListView();
      columnHeader1 = new ColumnHeader();
      ((ISupportInitialize)fieldsGroupBox).BeginInit();
      fieldsGroupBox.SuspendLayout();
      SuspendLayout();

      fieldsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      fieldsGroupBox.Controls.Add(fieldsListView);
      fieldsGroupBox.FooterImageIndex = -1;
      fieldsGroupBox.FooterImageKey = "";
      fieldsGroupBox.HeaderImageIndex = -1;
      fieldsGroupBox.HeaderImageKey = "";
      fieldsGroupBox.HeaderMargin = new Padding(0);
      fieldsGroupBox.HeaderText = "Fields";
      fieldsGroupBox.Location = new Point(12, 12);
      fieldsGroupBox.Name = "fieldsGroupBox";
      fieldsGroupBox.Padding = new Padding(10, 20, 10, 10);
      fieldsGroupBox.RootElement.Padding = new Padding(10, 20, 10, 10);
      fieldsGroupBox.Size = new Size(561, 249);
      fieldsGroupBox.TabIndex = 2;
      fieldsGroupBox.Text = "Fields";

      fieldsListView.CheckBoxes = true;
      fieldsListView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
      fieldsListView.Dock = DockStyle.Fill;
      fieldsListView.Location = new Point(10, 20);
      fieldsListView.Name = "fieldsListView";
      fieldsListView.Size = new Size(541, 219);
      fieldsListView.TabIndex = 1;
      fieldsListView.UseCompatibleStateImageBehavior = false;
      fieldsListView.View = View.List;
      fieldsListView.ItemChecked += new ItemCheckedEventHandler(FieldsListViewItemChecked);

      columnHeader1.Text = "Display field";
      columnHeader1.Width = 400;

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(585, 273);
      Controls.Add(fieldsGroupBox);
      Icon = (Icon)resources.GetObject("$this.Icon");
      Name = "DisplayFields";
      Text = "Choose display columns";
      ((ISupportInitialize)fieldsGroupBox).EndInit();
      fieldsGroupBox.ResumeLayout(false);
      ResumeLayout(false);
    }

    /// <summary>
    /// Carries the ListField whose Hidden flag was just changed; the setter is private, so it is
    /// fixed at construction.
    /// </summary>
    public class FieldCheckedEventArgs : EventArgs
    {
      public FieldCheckedEventArgs(ListField field):base()
      {
        Field = field;
      }
      public ListField Field { get; private set; }
    }
  }
}
