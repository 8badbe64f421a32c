/*
 * Main window of the self-support tool: a searchable list of managed applications, a Reset button
 * and a Restore drop-down of backups, under a header that reports what happened. Loading starts
 * when the form is first shown. Each selection change updates the buttons and rebuilds the backup
 * menu for that application. Reset and restore go through Run, which reloads the list and writes
 * the outcome, or the error, to the header.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport.Configuration;
using Dorbefen.FlexProfiles.SelfSupport.Controls;
using Dorbefen.FlexProfiles.SelfSupport.Model;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// Lists the user's managed applications; resets the selected one or restores one of its
    /// backups, and tells the outcome in the header.
    /// </summary>
    internal class MainForm : Form
    {
        private readonly IConfiguration configuration;
        /// <summary>
        /// Every status this form gives, as a header plus a message, goes through this wrapper
        /// around the read-only rich text box at the top.
        /// </summary>
        private readonly HeaderMessage headerMessage;
        private readonly SearchListView searchListView = new SearchListView { Name = "searchListView", Dock = DockStyle.Fill };
        private readonly Button buttonReset = new Button { Name = "buttonReset", Text = SettingsManager.ButtonReset, Width = 110, Enabled = false };
        private readonly AccessibleDropButton buttonRestore = new AccessibleDropButton { Name = "buttonRestore", Text = SettingsManager.ButtonRestore, Width = 110, Enabled = false };
        private readonly ContextMenuStrip restoreMenu = new ContextMenuStrip();

        public MainForm(IConfiguration configuration)
        {
            this.configuration = configuration;
            Text = Constants.WindowCaption;
            ClientSize = new Size(560, 420);

            var header = new RichTextBox { Name = "header", Dock = DockStyle.Top, Height = 56, ReadOnly = true, BorderStyle = BorderStyle.None, TabStop = false, BackColor = SystemColors.Window };
            headerMessage = new HeaderMessage(header);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 126, FlowDirection = FlowDirection.TopDown, Padding = new Padding(6) };
            buttons.Controls.AddRange(new Control[] { buttonReset, buttonRestore });
            // Docking is laid out from the last control to the first, so the header takes the top,
            // the buttons the right, and the list fills what is left.
            Controls.AddRange(new Control[] { searchListView, buttons, header });

            searchListView.SetControlsText(SettingsManager.SearchCue, SettingsManager.NoApplicationsFound);
            // Empty until Load fills it (the designer's list size asks for items that do not exist).
            searchListView.Clear();
            searchListView.SelectionChanged += (sender, e) => ShowSelection();
            buttonReset.Click += (sender, e) => Reset();
            // The backups drop down from the button (and open on a right click too).
            buttonRestore.ContextMenuStrip = restoreMenu;
            buttonRestore.Click += (sender, e) => restoreMenu.Show(buttonRestore, 0, buttonRestore.Height);
            // Expanded follows the menu's open state, also when a right click opened it.
            restoreMenu.Opened += (sender, e) => buttonRestore.Expanded = true;
            restoreMenu.Closed += (sender, e) => buttonRestore.Expanded = false;
            // Loading runs on Shown, after the window is first displayed, not in the constructor.
            Shown += (sender, e) => LoadApplications();
        }

        private ManagedApplication SelectedApplication
        {
            // The first selected item's Tag as a ManagedApplication, or null with no selection.
            get { return searchListView.SelectedItems.Select(item => (ManagedApplication)item.Tag).FirstOrDefault(); }
        }

        private void LoadApplications()
        {
            try
            {
                var count = ManagedApplications.CreateApplicationListViewItems(configuration, searchListView);
                // A count of zero picks the no-applications message.
                headerMessage.SetMessageWithHeader(SettingsManager.HeaderWelcome, count > 0 ? SettingsManager.MessageSelectApplication : SettingsManager.MessageNoApplications);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException || ex is DorbefenException)
            {
                // Only these three exception types go to the header; any other leaves the Shown
                // handler.
                headerMessage.SetMessageWithHeader(SettingsManager.HeaderError, ex.Message);
            }
        }

        private void ShowSelection()
        {
            var application = SelectedApplication;
            buttonReset.Enabled = application != null;
            // Restore needs a non-null, non-empty backup set; Reset needs only a selection.
            buttonRestore.Enabled = application != null && application.Backups != null && application.Backups.Count > 0;
            // The menu is rebuilt on every selection change and stays empty when nothing is
            // selected.
            restoreMenu.Items.Clear();
            if (application == null)
            {
                return;
            }

            if (buttonRestore.Enabled)
            {
                // Newest key first; each menu item's handler captures its own application and
                // backup.
                foreach (var backup in application.Backups.Keys.OrderByDescending(date => date))
                {
                    // IsPerDayBackup, given the OneDrive setting, decides whether the label uses
                    // the day format or the time format.
                    var format = Utilities.IsPerDayBackup(backup, configuration.IsOneDriveEnabled) ? SettingsManager.BackupOfDay : SettingsManager.BackupOfTime;
                    restoreMenu.Items.Add(string.Format(CultureInfo.CurrentCulture, format, backup), null,
                        (sender, e) => Run(() => application.Restore(backup), SettingsManager.HeaderRestored, SettingsManager.MessageRestored, application.Title));
                }
            }
            headerMessage.SetMessageWithHeader(SettingsManager.HeaderSelected, SettingsManager.MessageSelected, application.Title);
        }

        private void Reset()
        {
            var application = SelectedApplication;
            if (application != null)
            {
                Run(() =>
                {
                    application.Reset();
                    // Logging follows Reset, so a Reset that throws is not logged.
                    Logger.LogReset(configuration.LogFileName, application.TitleAndPath);
                }, SettingsManager.HeaderReset, SettingsManager.MessageReset, application.Title);
            }
        }

        /// <summary>
        /// Runs a reset or restore, then lists the applications anew (sizes and backups change).
        /// </summary>
        private void Run(Action action, string header, string message, string title)
        {
            try
            {
                // If the action throws one of the caught types, the list is not reloaded and the
                // header shows the error.
                action();
                // The reload comes before the outcome message because LoadApplications writes its
                // own header, which the next line replaces.
                LoadApplications();
                headerMessage.SetMessageWithHeader(header, message, title);
            }
            catch (Exception ex) when (ex is DorbefenException || ex is IOException)
            {
                headerMessage.SetMessageWithHeader(SettingsManager.HeaderError, ex.Message);
            }
        }
    }
}
