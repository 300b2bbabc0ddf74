// Stand-in for the VSTO runtime: the factory it hands to a Word add-in (the add-in keeps it in Globals.Factory).
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        /// <summary>The one factory for all the add-in's ribbon parts.</summary>
        public RibbonFactory GetRibbonFactory() { return ribbonFactory; }
    }
}
