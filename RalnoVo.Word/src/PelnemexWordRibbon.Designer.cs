namespace RalnoVo
{
    partial class PelnemexWordRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PelnemexWordRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelnemexWordRibbon));
            this.pelnemexPluginTab = this.Factory.CreateRibbonTab();
            this.searchRibbonGroup = this.Factory.CreateRibbonGroup();
            this.searchButton = this.Factory.CreateRibbonButton();
            this.settingsButton = this.Factory.CreateRibbonButton();
            this.pelnemexPluginTab.SuspendLayout();
            this.searchRibbonGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // pelnemexPluginTab
            // 
            this.pelnemexPluginTab.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.pelnemexPluginTab.Groups.Add(this.searchRibbonGroup);
            this.pelnemexPluginTab.Label = "Telrarex";
            this.pelnemexPluginTab.Name = "pelnemexPluginTab";
            // 
            // searchRibbonGroup
            // 
            this.searchRibbonGroup.Items.Add(this.searchButton);
            this.searchRibbonGroup.Items.Add(this.settingsButton);
            this.searchRibbonGroup.Label = "Search database";
            this.searchRibbonGroup.Name = "searchRibbonGroup";
            // 
            // searchButton
            // 
            this.searchButton.Image = ((System.Drawing.Image)(resources.GetObject("searchButton.Image")));
            this.searchButton.Label = "Search";
            this.searchButton.Name = "searchButton";
            this.searchButton.ShowImage = true;
            this.searchButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SearchButtonClick);
            // 
            // settingsButton
            // 
            this.settingsButton.Image = global::RalnoVo.Properties.Resources.help_earth;
            this.settingsButton.Label = "Settings";
            this.settingsButton.Name = "settingsButton";
            this.settingsButton.ShowImage = true;
            this.settingsButton.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SetServerButtonClick);
            // 
            // PelnemexWordRibbon
            // 
            this.Name = "PelnemexWordRibbon";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(this.pelnemexPluginTab);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.PelnemexWordRibbon_Load);
            this.pelnemexPluginTab.ResumeLayout(false);
            this.pelnemexPluginTab.PerformLayout();
            this.searchRibbonGroup.ResumeLayout(false);
            this.searchRibbonGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal PelnemexWordRibbon PelnemexWordRibbon
        {
            get { return this.GetRibbon<PelnemexWordRibbon>(); }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
