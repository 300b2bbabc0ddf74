/*
 * Each search field of the database is listed with a check box, and the item keeps its SearchField
 * in Tag. Checking or unchecking an item writes Hidden straight back to that field, and the
 * truncate check box is bound to the database preferences. Changes take effect on the shared
 * preference objects at once, with nothing to confirm or undo on close.
 */
namespace RalnoVo
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DorsaRex;
  using Telerik.WinControls.UI;

  /// <summary>
  /// Chooses which search fields a search uses, and whether the search words are truncated.
  /// </summary>
  public class SearchFields : Form
  {
    private IContainer components;
    private RadGroupBox fieldsGroupBox;
    private ListView fieldsListView;
    private ColumnHeader columnHeader1;
    private RadCheckBox truncateCheckBox;

    public SearchFields(SoldaRex soldaRex, UserDatabasePreferences selectedDatabase)
    {
      InitializeComponent();
      this.Text = soldaRex.Text(TextEnum.SearchPropertiesForm);
      fieldsGroupBox.Text = soldaRex.Text(TextEnum.FieldsGroupBoxText);
      truncateCheckBox.Text = soldaRex.Text(TextEnum.TruncateCheckBox);
      foreach (SearchField searchField in selectedDatabase.SearchFields)
      {
        var item = new ListViewItem(searchField.Description.Text(soldaRex.Language));
        // A checked item means a field the search uses, so Checked is the inverse of Hidden.
        item.Checked = ! searchField.Hidden;
        // The Tag is what FieldsListViewItemChecked uses to find the field to update.
        item.Tag = searchField;
        fieldsListView.Items.Add(item);
      }
      // Each click writes Truncate straight to the database preferences.
      truncateCheckBox.DataBindings.Add(new Binding("Checked", selectedDatabase, "Truncate", true, DataSourceUpdateMode.OnPropertyChanged));
    }

    private void FieldsListViewItemChecked(object sender, ItemCheckedEventArgs e)
    {
      ((SearchField)e.Item.Tag).Hidden = ! e.Item.Checked;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      fieldsGroupBox = new RadGroupBox();
      fieldsListView = new ListView();
      columnHeader1 = new ColumnHeader();
      truncateCheckBox = new RadCheckBox();
      ((ISupportInitialize)fieldsGroupBox).BeginInit();
      fieldsGroupBox.SuspendLayout();
      SuspendLayout();

      fieldsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      fieldsGroupBox.Controls.Add(fieldsListView);
      fieldsGroupBox.Location = new Point(12, 12);
      fieldsGroupBox.Name = "fieldsGroupBox";
      fieldsGroupBox.Padding = new Padding(10, 20, 10, 10);
      fieldsGroupBox.Size = new Size(361, 209);
      fieldsGroupBox.TabIndex = 0;
      fieldsGroupBox.Text = "Fields";

      fieldsListView.CheckBoxes = true;
      fieldsListView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
      fieldsListView.Dock = DockStyle.Fill;
      fieldsListView.Name = "fieldsListView";
      fieldsListView.TabIndex = 1;
      fieldsListView.UseCompatibleStateImageBehavior = false;
      fieldsListView.View = View.List;
      fieldsListView.ItemChecked += new ItemCheckedEventHandler(FieldsListViewItemChecked);

      columnHeader1.Text = "Search field";
      columnHeader1.Width = 300;

      truncateCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      truncateCheckBox.Location = new Point(12, 231);
      truncateCheckBox.Name = "truncateCheckBox";
      truncateCheckBox.Size = new Size(361, 20);
      truncateCheckBox.TabIndex = 2;
      truncateCheckBox.Text = "Truncate";

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(385, 263);
      Controls.Add(fieldsGroupBox);
      Controls.Add(truncateCheckBox);
      Name = "SearchFields";
      Text = "Search properties";
      ((ISupportInitialize)fieldsGroupBox).EndInit();
      fieldsGroupBox.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
