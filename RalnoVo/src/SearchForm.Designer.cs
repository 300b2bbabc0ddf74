namespace RalnoVo
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Telerik.WinControls.UI;

  public partial class SearchForm
  {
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
      components = new Container();
      var resources = new ComponentResourceManager(typeof(SearchForm));
      splitContainer = new SplitContainer();
      searchGroupBox = new GroupBox();
      searchTextBox = new TextBox();
      searchButton = new RadButton();
      pointerFileButton = new RadButton();
      databaseComboBox = new ComboBox();
      gridView = new RadGridView();
      textGroupBox = new GroupBox();
      stylesheetComboBox = new ComboBox();
      insertTextButton = new RadButton();
      insertImageButton = new RadButton();
      webBrowser = new WebBrowser();
      pictureBox = new PictureBox();
      previousImageButton = new RadButton();
      nextImageButton = new RadButton();
      hintBrowser = new WebBrowser();
      recordListContextMenuStrip = new ContextMenuStrip(components);
      insertSelectedRowsMenuItem = new ToolStripMenuItem();
      insertRowsWithHeaderMenuItem = new ToolStripMenuItem();
      insertMultipleImagesMenuItem = new ToolStripMenuItem();
      insertMultipleImagesPlusDataMenuItem = new ToolStripMenuItem();
      searchContextMenuStrip = new ContextMenuStrip(components);
      selectColumnsToolStripMenuItem = new ToolStripMenuItem();
      searchPropertiesMenuItem = new ToolStripMenuItem();
      statusStrip = new RadStatusStrip();
      statusLabel = new RadLabelElement();
      officeShape1 = new OfficeShape();
      donutShape1 = new Telerik.WinControls.Tests.DonutShape();
      customShape1 = new Telerik.WinControls.CustomShape();
      mediaShape1 = new Telerik.WinControls.Tests.MediaShape();
      qaShape1 = new Telerik.WinControls.Tests.QAShape();
      customShape2 = new Telerik.WinControls.OldShapeEditor.CustomShape();
      ((ISupportInitialize)splitContainer).BeginInit();
      splitContainer.Panel1.SuspendLayout();
      splitContainer.Panel2.SuspendLayout();
      splitContainer.SuspendLayout();
      searchGroupBox.SuspendLayout();
      textGroupBox.SuspendLayout();
      ((ISupportInitialize)pictureBox).BeginInit();
      recordListContextMenuStrip.SuspendLayout();
      searchContextMenuStrip.SuspendLayout();
      SuspendLayout();

      splitContainer.Dock = DockStyle.Fill;
      splitContainer.Name = "splitContainer";
      splitContainer.Panel1.Controls.Add(gridView);
      splitContainer.Panel1.Controls.Add(searchGroupBox);
      splitContainer.Panel2.Controls.Add(textGroupBox);
      splitContainer.Panel2.Controls.Add(hintBrowser);
      splitContainer.Size = new Size(1000, 618);
      splitContainer.SplitterDistance = 540;

      searchGroupBox.Controls.Add(searchTextBox);
      searchGroupBox.Controls.Add(searchButton);
      searchGroupBox.Controls.Add(pointerFileButton);
      searchGroupBox.Controls.Add(databaseComboBox);
      searchGroupBox.ContextMenuStrip = searchContextMenuStrip;
      searchGroupBox.Dock = DockStyle.Top;
      searchGroupBox.Name = "searchGroupBox";
      searchGroupBox.Size = new Size(540, 84);
      searchGroupBox.Text = "Search";

      searchTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      searchTextBox.ContextMenuStrip = searchContextMenuStrip;
      searchTextBox.Location = new Point(8, 20);
      searchTextBox.Name = "searchTextBox";
      searchTextBox.Size = new Size(290, 20);
      searchTextBox.TabIndex = 0;
      searchTextBox.KeyDown += new KeyEventHandler(SearchTextBoxKeyDown);

      searchButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      searchButton.Location = new Point(306, 18);
      searchButton.Name = "searchButton";
      searchButton.Size = new Size(100, 24);
      searchButton.TabIndex = 1;
      searchButton.Text = "Search";
      searchButton.Click += new System.EventHandler(SearchButtonClick);

      pointerFileButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      pointerFileButton.Location = new Point(412, 18);
      pointerFileButton.Name = "pointerFileButton";
      pointerFileButton.Size = new Size(120, 24);
      pointerFileButton.TabIndex = 2;
      pointerFileButton.Text = "Pointer files";
      pointerFileButton.Click += new System.EventHandler(PointerFileButton_Click);

      databaseComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      databaseComboBox.DisplayMember = "Display";
      databaseComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      databaseComboBox.Location = new Point(8, 50);
      databaseComboBox.Name = "databaseComboBox";
      databaseComboBox.Size = new Size(290, 21);
      databaseComboBox.TabIndex = 3;
      databaseComboBox.ValueMember = "Value";
      databaseComboBox.SelectedValueChanged += new System.EventHandler(DatabaseComboBoxSelectedValueChanged);

      gridView.ContextMenuStrip = recordListContextMenuStrip;
      gridView.Dock = DockStyle.Fill;
      gridView.Name = "gridView";
      gridView.TabIndex = 4;
      gridView.SelectionChanged += new System.EventHandler(GridViewSelectionChanged);
      gridView.CellValueNeeded += new GridViewCellValueEventHandler(GridViewCellValueNeeded);
      gridView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(GridViewColumnWidthChanged);

      textGroupBox.Controls.Add(stylesheetComboBox);
      textGroupBox.Controls.Add(insertTextButton);
      textGroupBox.Controls.Add(insertImageButton);
      textGroupBox.Controls.Add(webBrowser);
      textGroupBox.Controls.Add(pictureBox);
      textGroupBox.Controls.Add(previousImageButton);
      textGroupBox.Controls.Add(nextImageButton);
      textGroupBox.Dock = DockStyle.Fill;
      textGroupBox.Name = "textGroupBox";
      textGroupBox.Size = new Size(456, 528);
      textGroupBox.Text = "Content";

      stylesheetComboBox.DisplayMember = "Display";
      stylesheetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      stylesheetComboBox.Location = new Point(8, 20);
      stylesheetComboBox.Name = "stylesheetComboBox";
      stylesheetComboBox.Size = new Size(180, 21);
      stylesheetComboBox.TabIndex = 0;
      stylesheetComboBox.ValueMember = "Value";
      stylesheetComboBox.SelectedValueChanged += new System.EventHandler(StylesheetComboBoxSelectedValueChanged);

      insertTextButton.Location = new Point(196, 18);
      insertTextButton.Name = "insertTextButton";
      insertTextButton.Size = new Size(120, 24);
      insertTextButton.TabIndex = 1;
      insertTextButton.Text = "Insert text";
      insertTextButton.Click += new System.EventHandler(InsertTextButtonClick);

      insertImageButton.Location = new Point(322, 18);
      insertImageButton.Name = "insertImageButton";
      insertImageButton.Size = new Size(120, 24);
      insertImageButton.TabIndex = 2;
      insertImageButton.Text = "Insert image";
      insertImageButton.Click += new System.EventHandler(InsertFullImageButtonClick);

      webBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      webBrowser.Location = new Point(8, 50);
      webBrowser.Name = "webBrowser";
      webBrowser.Size = new Size(440, 250);
      webBrowser.TabIndex = 3;

      pictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      pictureBox.BorderStyle = BorderStyle.FixedSingle;
      pictureBox.Location = new Point(8, 306);
      pictureBox.Name = "pictureBox";
      pictureBox.Size = new Size(300, 200);
      pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
      pictureBox.DoubleClick += new System.EventHandler(PictureBoxDoubleClick);

      previousImageButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      previousImageButton.Image = Properties.Resources.arrow_left_blue;
      previousImageButton.Location = new Point(316, 306);
      previousImageButton.Name = "previousImageButton";
      previousImageButton.Size = new Size(32, 32);
      previousImageButton.TabIndex = 4;
      previousImageButton.Click += new System.EventHandler(PreviousImageButtonClick);

      nextImageButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      nextImageButton.Image = Properties.Resources.arrow_right_blue;
      nextImageButton.Location = new Point(354, 306);
      nextImageButton.Name = "nextImageButton";
      nextImageButton.Size = new Size(32, 32);
      nextImageButton.TabIndex = 5;
      nextImageButton.Click += new System.EventHandler(NextImageButtonClick);

      hintBrowser.Dock = DockStyle.Bottom;
      hintBrowser.Name = "hintBrowser";
      hintBrowser.Size = new Size(456, 90);
      hintBrowser.ScrollBarsEnabled = false;

      recordListContextMenuStrip.Items.AddRange(new ToolStripItem[] {
        insertSelectedRowsMenuItem, insertRowsWithHeaderMenuItem,
        insertMultipleImagesMenuItem, insertMultipleImagesPlusDataMenuItem });
      recordListContextMenuStrip.Name = "recordListContextMenuStrip";
      recordListContextMenuStrip.Opening += new CancelEventHandler(RecordListContextMenuStripOpening);
      insertSelectedRowsMenuItem.Name = "insertSelectedRowsMenuItem";
      insertSelectedRowsMenuItem.Click += new System.EventHandler(InsertSelectedRowsMenuItemClick);
      insertRowsWithHeaderMenuItem.Name = "insertRowsWithHeaderMenuItem";
      insertRowsWithHeaderMenuItem.Click += new System.EventHandler(InsertRowsWithHeaderMenuItemClick);
      insertMultipleImagesMenuItem.Name = "insertMultipleImagesMenuItem";
      insertMultipleImagesMenuItem.Click += new System.EventHandler(InsertMultipleImagesMenuItemClick);
      insertMultipleImagesPlusDataMenuItem.Name = "insertMultipleImagesPlusDataMenuItem";
      insertMultipleImagesPlusDataMenuItem.Click += new System.EventHandler(InsertMultipleImagesPlusDataMenuItemClick);

      searchContextMenuStrip.Items.AddRange(new ToolStripItem[] {
        selectColumnsToolStripMenuItem, searchPropertiesMenuItem });
      searchContextMenuStrip.Name = "searchContextMenuStrip";
      selectColumnsToolStripMenuItem.Name = "selectColumnsToolStripMenuItem";
      selectColumnsToolStripMenuItem.Click += new System.EventHandler(SelectColumnsToolStripMenuItemClick);
      searchPropertiesMenuItem.Name = "searchPropertiesMenuItem";
      searchPropertiesMenuItem.Click += new System.EventHandler(SearchPropertiesMenuItemClick);

      statusStrip.Dock = DockStyle.Bottom;
      statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel });
      statusStrip.Name = "statusStrip";
      statusLabel.Name = "statusLabel";

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(1000, 640);
      Controls.Add(splitContainer);
      Controls.Add(statusStrip);
      Icon = (Icon)resources.GetObject("$this.Icon");
      Name = "SearchForm";
      Text = "Search";
      FormClosing += new FormClosingEventHandler(SearchForm_FormClosing);
      Load += new System.EventHandler(SearchForm_Load);
      splitContainer.Panel1.ResumeLayout(false);
      splitContainer.Panel2.ResumeLayout(false);
      ((ISupportInitialize)splitContainer).EndInit();
      splitContainer.ResumeLayout(false);
      searchGroupBox.ResumeLayout(false);
      searchGroupBox.PerformLayout();
      textGroupBox.ResumeLayout(false);
      ((ISupportInitialize)pictureBox).EndInit();
      recordListContextMenuStrip.ResumeLayout(false);
      searchContextMenuStrip.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
