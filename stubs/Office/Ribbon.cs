// Stand-in for Microsoft Word and the VSTO runtime: the ribbon classes the add-in's designer code uses.
// Nothing is drawn; the host raises Load with RibbonBase.PerformLoad and clicks with RibbonButton.PerformClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; }
    }

    public enum RibbonControlIdType { Custom, Office }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    /// <summary>Creates the ribbon parts; the host hands one to the add-in.</summary>
    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
    }

    /// <summary>Common part of tabs, groups and controls: names and layout no-ops.</summary>
    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
        public override string ToString() { return GetType().Name + " " + Name + " \"" + Label + "\""; }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public Collection<RibbonGroup> Groups { get; } = new Collection<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public Collection<RibbonControl> Items { get; } = new Collection<RibbonControl>();
    }

    public abstract class RibbonControl : RibbonComponent { }

    public class RibbonButton : RibbonControl
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;

        /// <summary>Raises Click (sender and e.Control are this button) on the calling thread.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    public class RibbonBase : Component
    {
        protected RibbonBase(RibbonFactory factory) { Factory = factory; }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
        public event RibbonUIEventHandler Load;

        /// <summary>Raises Load (as Office does when the ribbon is first shown) on the calling thread.</summary>
        public void PerformLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
        }

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    /// <summary>Holds the add-in's ribbons. GetRibbon creates a ribbon of the asked type on first use.</summary>
    public class RibbonCollectionBase : IEnumerable<RibbonBase>
    {
        private readonly List<RibbonBase> ribbons = new List<RibbonBase>();

        protected RibbonCollectionBase(RibbonFactory factory) { Factory = factory; }

        public RibbonFactory Factory { get; }

        public void Add(RibbonBase ribbon) { ribbons.Add(ribbon); }

        public T GetRibbon<T>() where T : RibbonBase
        {
            foreach (RibbonBase ribbon in ribbons)
            {
                if (ribbon is T found)
                {
                    return found;
                }
            }
            T created = (T)Activator.CreateInstance(typeof(T), true);
            ribbons.Add(created);
            return created;
        }

        public IEnumerator<RibbonBase> GetEnumerator() { return ribbons.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
