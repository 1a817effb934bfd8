namespace Dalrarel.Properties
{
    /// <summary>
    /// Strongly typed access to Properties/Resources.resx: the title-bar images. The art is
    /// missing; the images are blank placeholders.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Dalrarel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap 最小化内
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("最小化内"); }
        }

        internal static global::System.Drawing.Bitmap 最小化内2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("最小化内2"); }
        }

        internal static global::System.Drawing.Bitmap 关闭内
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("关闭内"); }
        }

        internal static global::System.Drawing.Bitmap 关闭内2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("关闭内2"); }
        }
    }
}
