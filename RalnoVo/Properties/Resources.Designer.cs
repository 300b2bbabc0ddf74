namespace RalnoVo.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RalnoVo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap arrow_left_blue
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_left_blue"); }
        }

        internal static Bitmap arrow_left_green
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_left_green"); }
        }

        internal static Bitmap arrow_right_blue
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_right_blue"); }
        }

        internal static Bitmap arrow_right_green
        {
            get { return (Bitmap)ResourceManager.GetObject("arrow_right_green"); }
        }
    }
}
