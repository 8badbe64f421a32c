namespace Dorbefen.FlexProfiles.ManagementConsole.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the console's resources (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Dorbefen.FlexProfiles.ManagementConsole.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap Lock16
        {
            get { return (Bitmap)ResourceManager.GetObject("Lock16", Culture); }
        }
    }
}
