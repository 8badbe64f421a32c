/*
 * Keeps the application running as a tray icon. Its menu and its double-click show the main form,
 * creating a new form once the old one was closed, and its Exit item closes the form and ends the
 * message loop. The mainForm field is shared by all handlers and is null whenever the form has
 * been closed.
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
            // Setting the field to null on close lets Show build a fresh form, since a closed form
            // cannot be shown again.
            this.mainForm.Closed += this.mainForm_Closed;
            this.configuration = configuration;

            this.notifyIcon = new NotifyIcon { ContextMenu = new ContextMenu(), Text = "Renvivan Dynamic Environment Manager Self-Support", Visible = true, Icon = mainForm.Icon };
            this.notifyIcon.DoubleClick += this.Show;
            var menuItem = new MenuItem(SettingsManager.MenuOpen) { DefaultItem = true };
            menuItem.Click += this.Show;
            this.notifyIcon.ContextMenu.MenuItems.Add(menuItem);
            menuItem = new MenuItem(SettingsManager.MenuExit);
            menuItem.Click += this.Exit;
            this.notifyIcon.ContextMenu.MenuItems.Add(menuItem);

        }

        private void Exit(object sender, EventArgs e)
        {
            // Hiding the icon before exiting keeps it from lingering in the tray after the thread
            // ends.
            notifyIcon.Visible = false;
            if (this.mainForm != null)
            {
                this.mainForm.Close();
            }
            ExitThread();
        }

        private void Show(object sender, EventArgs e)
        {
            if (this.mainForm != null)
            {
                if (this.mainForm.Visible)
                {
                    this.mainForm.Activate();
                }
                else
                {
                    this.mainForm.Show();
                }
            }
            else
            {
                this.mainForm = new MainForm(configuration);
                // The new form needs the same Closed handler, or the field would keep pointing at
                // a disposed form.
                this.mainForm.Closed += this.mainForm_Closed;
                this.mainForm.Show();
            }
        }

        private void mainForm_Closed(object sender, EventArgs e)
        {
            this.mainForm = null;
        }

    }
}
