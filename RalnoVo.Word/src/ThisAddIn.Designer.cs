// The part of the add-in that VSTO generates (ThisAddIn.Designer.cs, Ribbon designer's collection code),
// kept compact. The runtime's side (creating the add-in with Word's Application, raising Startup and
// Shutdown, creating the ribbons) is reached by the host through ThisAddIn.Start and Stop.
using System;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;

namespace RalnoVo
{
    public sealed partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Word.Application Application;

        private event EventHandler Startup;
        private event EventHandler Shutdown;

        private ThisAddIn(ApplicationFactory factory, Microsoft.Office.Interop.Word.Application application)
        {
            Globals.Factory = factory;
            this.Application = application;
            Globals.ThisAddIn = this;
        }

        /// <summary>
        /// Does what Word's VSTO runtime does when it loads the add-in: creates it for the application,
        /// raises Startup and creates the ribbon collection. The host then raises each ribbon's Load.
        /// </summary>
        public static ThisAddIn Start(Microsoft.Office.Interop.Word.Application application)
        {
            ThisAddIn addIn = new ThisAddIn(new ApplicationFactory(), application);
            addIn.InternalStartup();
            addIn.Startup?.Invoke(addIn, EventArgs.Empty);
            Globals.Ribbons = addIn.CreateRibbonExtensibilityObject();
            return addIn;
        }

        /// <summary>Raises Shutdown, as Word does when it closes.</summary>
        public void Stop()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The add-in's ribbons (Globals.Ribbons).</summary>
        public RibbonCollectionBase Ribbons
        {
            get { return Globals.Ribbons; }
        }

        private ThisRibbonCollection CreateRibbonExtensibilityObject()
        {
            ThisRibbonCollection ribbons = new ThisRibbonCollection(Globals.Factory.GetRibbonFactory());
            ribbons.Add(new PelnemexWordRibbon());
            return ribbons;
        }
    }

    internal static partial class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }

        internal static ApplicationFactory Factory { get; set; }

        internal static ThisRibbonCollection Ribbons { get; set; }
    }
}
