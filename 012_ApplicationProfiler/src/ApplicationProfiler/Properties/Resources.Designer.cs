namespace ApplicationProfiler.Properties
{
    /// <summary>
    /// The images the main window's designer reads, from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("ApplicationProfiler.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap QATSaveSmall
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("QATSaveSmall"); }
        }

        internal static global::System.Drawing.Bitmap diskette_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("diskette_16"); }
        }

        internal static global::System.Drawing.Bitmap manage_registry_exclusions
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("manage_registry_exclusions"); }
        }

        internal static global::System.Drawing.Bitmap manage_file_exclusions
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("manage_file_exclusions"); }
        }

        internal static global::System.Drawing.Bitmap record2_32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("record2_32"); }
        }

        internal static global::System.Drawing.Bitmap record2_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("record2_16"); }
        }

        internal static global::System.Drawing.Bitmap folder_level_32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("folder_level_32"); }
        }

        internal static global::System.Drawing.Bitmap folder_level_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("folder_level_16"); }
        }

        internal static global::System.Drawing.Bitmap DefaultSavePath32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DefaultSavePath32"); }
        }

        internal static global::System.Drawing.Bitmap show_log
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("show_log"); }
        }
    }
}
