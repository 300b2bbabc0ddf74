namespace RalnoVo
{
  using System.Drawing;
  using System.Windows.Forms;
  using Telerik.WinControls.UI;

  public partial class SettingsDialog
  {
    private void InitializeComponent()
    {
      serverUrlLabel = new RadLabel();
      urlComboBox = new ComboBox();
      showHintsLabel = new RadLabel();
      showHintsCheckBox = new RadCheckBox();
      errorMessageTextBox = new TextBox();
      okButton = new RadButton();
      customShape1 = new Telerik.WinControls.CustomShape();
      SuspendLayout();

      serverUrlLabel.Location = new Point(12, 15);
      serverUrlLabel.Name = "serverUrlLabel";
      serverUrlLabel.Size = new Size(100, 18);
      serverUrlLabel.Text = "Server URL";

      urlComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      urlComboBox.Location = new Point(118, 12);
      urlComboBox.Name = "urlComboBox";
      urlComboBox.Size = new Size(330, 21);
      urlComboBox.TabIndex = 0;

      showHintsLabel.Location = new Point(12, 45);
      showHintsLabel.Name = "showHintsLabel";
      showHintsLabel.Size = new Size(100, 18);
      showHintsLabel.Text = "Show hints";

      showHintsCheckBox.Location = new Point(118, 44);
      showHintsCheckBox.Name = "showHintsCheckBox";
      showHintsCheckBox.Size = new Size(20, 18);
      showHintsCheckBox.TabIndex = 1;

      errorMessageTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      errorMessageTextBox.BorderStyle = BorderStyle.None;
      errorMessageTextBox.ForeColor = Color.Firebrick;
      errorMessageTextBox.Location = new Point(12, 72);
      errorMessageTextBox.Multiline = true;
      errorMessageTextBox.Name = "errorMessageTextBox";
      errorMessageTextBox.ReadOnly = true;
      errorMessageTextBox.Size = new Size(436, 36);
      errorMessageTextBox.TabStop = false;

      okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      okButton.Location = new Point(368, 114);
      okButton.Name = "okButton";
      okButton.Size = new Size(80, 24);
      okButton.TabIndex = 2;
      okButton.Text = "OK";
      okButton.Click += new System.EventHandler(OkButtonClick);

      AcceptButton = okButton;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(460, 150);
      Controls.Add(serverUrlLabel);
      Controls.Add(urlComboBox);
      Controls.Add(showHintsLabel);
      Controls.Add(showHintsCheckBox);
      Controls.Add(errorMessageTextBox);
      Controls.Add(okButton);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "SettingsDialog";
      StartPosition = FormStartPosition.CenterScreen;
      Text = "Settings";
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
