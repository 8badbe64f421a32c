using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport.Configuration;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    internal static class Program
    {
        /// <summary>
        /// "-tray" starts in the notification area; "/lang:de-DE" sets the culture.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var arguments = new ArgumentParser(args);
            if (!string.IsNullOrEmpty(arguments.CultureName))
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(arguments.CultureName);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            IConfiguration configuration = new RegistryConfiguration(RegistryConfiguration.PolicyKey);
            var mainForm = new MainForm(configuration);
            if (arguments.TrayMode)
            {
                Application.Run(new CustomApplicationContext(mainForm, configuration));
            }
            else
            {
                Application.Run(mainForm);
            }
        }
    }
}
