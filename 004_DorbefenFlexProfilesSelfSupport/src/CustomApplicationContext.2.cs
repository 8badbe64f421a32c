/*
 * Runs the application from a notification-area icon instead of a single form. Double-clicking the
 * icon or choosing the Open menu item shows or re-creates the main window, and the Exit item
 * closes the window and ends the message loop. The mainForm field is shared state: it is set to
 * null whenever the form closes, so the next Show builds a fresh form from the stored
 * configuration.
 */
using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport.Configuration;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    class CustomApplicationContext : ApplicationContext
    {
        private readonly NotifyIcon notifyIcon;
        private readonly IConfiguration configuration;
        private MainForm mainForm;

        public CustomApplicationContext(MainForm mainForm, IConfiguration configuration)
        {
            this.mainForm = mainForm;
            this.mainForm.Closed += mainForm_Closed;

            this.configuration = configuration;

            notifyIcon = new NotifyIcon()
            {
                ContextMenu = new ContextMenu(),
                Text = "Renvivan Dynamic Environment Manager Self-Support",
                Visible = true, 
                Icon = mainForm.Icon
            };

            notifyIcon.DoubleClick += Show;
            MenuItem menuItem = new MenuItem(SettingsManager.MenuOpen) { DefaultItem = true };
            menuItem.Click += Show;
            notifyIcon.ContextMenu.MenuItems.Add(menuItem);

            menuItem = new MenuItem(SettingsManager.MenuExit);
            menuItem.Click += Exit;
            notifyIcon.ContextMenu.MenuItems.Add(menuItem);
        }

        private void Exit(Object sender, EventArgs e)
        {
            // Hidden first so the icon leaves the notification area before the message loop ends.
            notifyIcon.Visible = false;

            // Close MainForm if displayed
            if (mainForm != null)
            {
                mainForm.Close();
            }
            ExitThread();
        }

        private void Show(Object sender, EventArgs e)
        {
            if (mainForm != null)
            {
                if (mainForm.Visible)
                {
                    mainForm.Activate();
                }
                else
                {
                    mainForm.Show();
                }
            }
            else
            {
                // The closed form was discarded, so a new one is built and subscribed to Closed
                // again so that it too clears the field.
                mainForm = new MainForm(configuration);
                mainForm.Closed += mainForm_Closed;
                mainForm.Show();
            }
        }

        private void mainForm_Closed(object sender, EventArgs e)
        {
            mainForm = null;
        }
    }
}
