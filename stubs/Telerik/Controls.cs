// Stand-in for the Telerik WinForms controls, built on WinForms.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum GradientStyles { Solid, Linear }
    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    /// <summary>A bare element tree node: only children and padding, nothing is drawn.</summary>
    public class RadElement
    {
        public List<RadElement> Children { get; } = new List<RadElement>();
        public Padding Padding { get; set; }
    }

    public class CustomShape : Component { }
}

namespace Telerik.WinControls.Primitives
{
    public class FillPrimitive : RadElement
    {
        public GradientStyles GradientStyle { get; set; } = GradientStyles.Linear;
    }
}

namespace Telerik.WinControls.Tests
{
    public class DonutShape : Component { }
    public class MediaShape : Component { }
    public class QAShape : Component { }
}

namespace Telerik.WinControls.OldShapeEditor
{
    public class CustomShape : Component { }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.Primitives;

    public class OfficeShape : Component { }

    public class RadButton : Button
    {
        public RadButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
            var element = new RadElement();
            element.Children.Add(new FillPrimitive());
            RootElement.Children.Add(element);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RadElement RootElement { get; } = new RadElement();
    }

    public class RadLabel : Label { }

    public class RadCheckBox : CheckBox { }

    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public string HeaderText { get => Text; set => Text = value; }
        public int FooterImageIndex { get; set; } = -1;
        public string FooterImageKey { get; set; } = "";
        /// <summary>
        /// These image settings are only stored and no image is drawn, whereas Telerik's group box
        /// shows the image set for its header.
        /// </summary>
        public int HeaderImageIndex { get; set; } = -1;
        public string HeaderImageKey { get; set; } = "";
        public Padding HeaderMargin { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RadElement RootElement { get; } = new RadElement();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadStatusStrip : StatusStrip { }

    public class RadLabelElement : ToolStripStatusLabel { }

    public static class RadMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, RadMessageIcon icon)
        {
            var mapped = icon == RadMessageIcon.Info ? MessageBoxIcon.Information
                : icon == RadMessageIcon.Question ? MessageBoxIcon.Question
                : icon == RadMessageIcon.Exclamation ? MessageBoxIcon.Warning
                : icon == RadMessageIcon.Error ? MessageBoxIcon.Error
                : MessageBoxIcon.None;
            // Shows the standard WinForms message box rather than Telerik's themed dialog, and any
            // icon other than the four mapped ones shows no icon.
            return MessageBox.Show(owner, text, caption, buttons, mapped);
        }
    }
}
