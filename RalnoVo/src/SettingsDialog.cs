/*
 * Lets the user pick a server URL and turn hints on or off for the selected server. The
 * constructor takes its label texts from soldaRex.Text and offers the saved servers' URLs. When a
 * server is already selected, it shows that server's URL and binds the checkbox to it. OK closes
 * at once when the URL is unchanged; otherwise it asks soldaRex to connect and closes only if that
 * succeeds.
 */
using System.Linq;
using System.Windows.Forms;
using DorsaRex;
using Telerik.WinControls.UI;

namespace RalnoVo
{
    public partial class SettingsDialog : Form
    {
        SoldaRex soldaRex;
        private System.ComponentModel.IContainer components;
        private TextBox errorMessageTextBox;
        private RadButton okButton;
        private RadLabel serverUrlLabel;
        private RadLabel showHintsLabel;
        private RadCheckBox showHintsCheckBox;
        private ComboBox urlComboBox;
        private Telerik.WinControls.CustomShape customShape1;

        public SettingsDialog(SoldaRex soldaRex)
        {
            InitializeComponent();
            this.soldaRex = soldaRex;

            Text = soldaRex.Text(TextEnum.SettingsDialogTitle);
            serverUrlLabel.Text = soldaRex.Text(TextEnum.SettingsDialogServerUrlLabel);
            showHintsLabel.Text = soldaRex.Text(TextEnum.SettingsDialogShowHintsLabel);
            okButton.Text = soldaRex.Text(TextEnum.OKButton);

            // Offers every known server URL.
            var preferences = from server in soldaRex.UserPreferences.ServerPreferences
                              select server.BaseUrl;

            // ToArray runs the query now, so the combo box gets a fixed array rather than a
            // deferred query.
            urlComboBox.DataSource = preferences.ToArray();

            if (soldaRex.SelectedServer != null)
            {
                urlComboBox.Text = soldaRex.SelectedServer.BaseUrl;

                // Binding writes ShowHints straight to the selected server on each click, without
                // waiting for OK.
                showHintsCheckBox.DataBindings.Add(new Binding("Checked", soldaRex.SelectedServer, "ShowHints", true, DataSourceUpdateMode.OnPropertyChanged));
            }
        }

        private void OkButtonClick(object sender, System.EventArgs e)
        {
            // With no server selected yet, whatever text is in the box is tried as the server.
            if (soldaRex.SelectedServer == null)
            {
                Connect(urlComboBox.Text);
                return;
            }
            else if (string.Compare(urlComboBox.Text, soldaRex.SelectedServer.BaseUrl, true) == 0)
            {
                Close();
                return;
            }
            Connect(urlComboBox.Text);
        }

        /// <summary>
        /// The dialog stays open on failure and shows the message.
        /// </summary>
        void Connect(string url)
        {
            if (soldaRex.ConnectServer(url))
            {
                Close();
            }
            else
            {
                errorMessageTextBox.Text = string.Format(soldaRex.Text(TextEnum.ServerNotConnectedString), url);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components may be null, so it is disposed only when it exists, and only on explicit
            // disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
