using Microsoft.Office.Tools.Ribbon;

namespace RalnoVo
{
    // The designer's control fields and the ribbon's state.
    partial class PelnemexWordRibbon
    {
        internal RibbonTab pelnemexPluginTab;
        internal RibbonGroup searchRibbonGroup;
        internal RibbonButton searchButton;
        internal RibbonButton settingsButton;

        private SoldaRexTexts texts;
        private SoldaRex soldaRex;
    }
}
