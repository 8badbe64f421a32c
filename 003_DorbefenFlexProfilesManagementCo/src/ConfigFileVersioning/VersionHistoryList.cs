using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.EventLogging;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;


namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// Drives a version ListView plus restore, compare and delete buttons. At most two items stay
    /// selected. Compare needs two. Restore and delete need one item that is not the latest
    /// version.
    /// </summary>
    public class VersionHistoryList
    {
        /// <summary> Height of button row </summary>
        const int ButtonRowHeight = 29;

        /// <summary> Version history list </summary>
        ListView versionHistoryListView;

        /// <summary> Button control to restore to a selected version </summary>
        KryptonButton restoreButton;

        /// <summary> Button control to compare versions </summary>
        KryptonButton compareButton;

        /// <summary> Button control to delete versions </summary>
        KryptonButton deleteButton;

        /// <summary> Root path where versions need to be stored </summary>
        string rootPath;

        /// <summary> Maximum number of allowed versions to be saved </summary>
        int maxVersions;
        /// <summary>
        /// Taken from the metadata on Render and compared as text against item text.
        /// </summary>
        int latestVersion;

        /// <summary> selected item list </summary>
        List<int> selectedItemsList = new List<int>();

        ToolTipWrapper toolTipWrapper;
        HistoryType historyType;
        bool isReadOnly;

        /// <summary> Checks to identify whether the version details of config file are initialized or not</summary>
        public bool IsVersionHistoryInitialized { get; private set; }

        /// <summary> Binary Settings Manager </summary>
        public BinarySettings.Manager BinarySettingsManager { get; set; }

        /// <summary>
        /// Versioning Restore event handle
        /// </summary>
        public EventHandler<VersionHistoryPostRestoreEventArgs> VersionHistoryPostRestoreEventHandler;

        /// <summary>
        /// Event to check Restore state
        /// </summary>
        public static EventHandler<VersionHistoryRestoreButtonStateEventArgs> RestoreButtonStateEventHandler;

        /// <summary>
        /// To set the IsReadOnly state
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            } 
            set
            {
                isReadOnly = value;
                // Before initialization the buttons may not be bound, so only the flag is stored.
                // It takes effect on the next Render or selection change.
                if (!IsVersionHistoryInitialized)
                {
                    return;
                }
                if (isReadOnly)
                {
                    restoreButton.Enabled = false;
                    deleteButton.Enabled = false;
                    RestoreButtonToolTip(true);
                    DeleteButtonToolTip();
                    
                }
                else
                {
                    // Leaving read-only mode recomputes button states. The list view is passed as
                    // sender because HandleListViewSelection ignores any other sender.
                    HandleListViewSelection(versionHistoryListView, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Initializes version history list.
        /// </summary>
        /// <param name="listView">Version history List view control where all versions for a configuration file will be listed</param>
        /// <param name="listViewColumns">Columns to be added to List view</param>
        private void Initialize(ListView listView, params ColumnHeader[] listViewColumns)
        {
            // Cleanup previous controls to avoid memory leaks
            rootPath = string.Empty;
            // -1 marks the limit as unset until InitializeForVersionHistory assigns it.
            maxVersions = -1;
            IsVersionHistoryInitialized = false;
            versionHistoryListView = listView;
            // Indices from a previous list must not carry over into the next one.
            selectedItemsList.Clear();
            

            // Columns are replaced only when supplied. MultiSelect is forced off here, and
            // InitializeForVersionHistory turns it back on.
            if (listViewColumns != null && listViewColumns.Length > 0)
            {
                // Bind columns
                versionHistoryListView.Columns.Clear();
                versionHistoryListView.Columns.AddRange(listViewColumns);

                // Bind other control properties
                versionHistoryListView.MultiSelect = false;
            }
        }

        /// <summary>
        /// Initializes for version history.
        /// </summary>
        /// <param name="rootPath">Input root path where versions are stored</param>
        /// <param name="maximumVersions">Maximum versions to be saved as part of versioning</param>
        /// <param name="historyType">Component type</param>
        /// <param name="listView">Version history List view control where all versions for a configuration file will be listed</param>
        /// <param name="restoreButton">Button control to restore to a selected version</param>
        /// <param name="compareButton">Button control to compare versions</param>
        /// <param name="deleteButton">Button control to delete versions</param>
        /// <param name="listViewColumns">Columns to be added to List view</param>
        public void InitializeForVersionHistory(string rootPath, int maximumVersions, HistoryType historyType, ListView listView, KryptonButton restoreButton, KryptonButton compareButton, KryptonButton deleteButton, params ColumnHeader[] listViewColumns)
        {
            try
            {
                // Initialize resets IsVersionHistoryInitialized. If anything below throws, it
                // stays false and Render returns false.
                Initialize(listView, listViewColumns);

                this.historyType = historyType;
                this.maxVersions = maximumVersions;
                this.rootPath = rootPath;
                this.restoreButton = restoreButton;
                this.compareButton = compareButton;
                this.deleteButton = deleteButton;
                this.versionHistoryListView.HideSelection = false;
                this.versionHistoryListView.MultiSelect = true;
                // The tooltip wrapper is bound to the restore button's parent, so a null
                // restoreButton ends initialization here.
                this.toolTipWrapper = new ToolTipWrapper(restoreButton.Parent);

                // In the delayed variant the changes run on every Layout event. The parent-text
                // check in PerformLayoutChangesForVersionHistory keeps their effect to one
                // application.
                if (historyType == HistoryType.VersionHistoryWithDelayedLayoutChanges)
                {
                    // Register custom paint event to change layout
                    versionHistoryListView.Layout += delegate (object _, LayoutEventArgs __) { PerformLayoutChangesForVersionHistory(); };
                }
                else
                {
                    // Perform layout changes without Windows Message Loop impacting coordinates
                    PerformLayoutChangesForVersionHistory();
                }

                IsVersionHistoryInitialized = true;
            }
            catch
            {
                // Any exception is treated as failed initialization of version history.
                // So we need not persist the exception.
            }
        }

        /// <summary>
        /// Sets the root path for versioning.
        /// </summary>
        /// <param name="rootPath">Input root path.</param>
        public void SetRootPath(string rootPath)
        {
            this.rootPath = rootPath;
        }

        /// <summary>
        /// Sets the maximum versions for versioning.
        /// </summary>
        /// <param name="maxVersions"></param>
        public void SetMaxVersions(int maxVersions)
        {
            this.maxVersions = maxVersions;
        }

        /// <summary>
        /// Handles the item selection changed event.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleListViewItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Changelog mode does not track selection order.
            if(historyType == HistoryType.Changelog)
            {
                return;
            }
            if (e.IsSelected)
            {
                if (!selectedItemsList.Contains(e.ItemIndex))
                {
                    // Reaches only when item is actually selected
                    selectedItemsList.Add(e.ItemIndex);
                }

                // Only two selections are kept. Selecting a third item deselects the oldest one,
                // for example indices [5, 3, 7] become [3, 7].
                if (selectedItemsList.Count > 2)
                {
                    int itemToUnselect = selectedItemsList[0];
                    selectedItemsList.RemoveAt(0);

                    // For some weird reason, need to remove event handlers to avoid recursion
                    versionHistoryListView.SelectedIndexChanged -= HandleListViewSelection;
                    versionHistoryListView.Items[itemToUnselect].Selected = false;
                    versionHistoryListView.SelectedIndexChanged += HandleListViewSelection;
                }
            }
            else
            {
                selectedItemsList.Remove(e.ItemIndex);
            }
        }

        /// <summary>
        /// Performs layout changes for version history.
        /// </summary>
        private void PerformLayoutChangesForVersionHistory()
        {
            // The parent's Text marks which layout is applied. Switching to version history
            // shrinks the list by ButtonRowHeight (29), and InitializeForChangelog grows it back.
            // Without the marker, the height would shift on every call.
            if (versionHistoryListView != null && versionHistoryListView.Parent.Text != "Version History")
            {
                // Perform layout changes only once
                restoreButton.Click -= HandleRestoreButtonClick;
                compareButton.Click -= HandleCompareButtonClick;
                deleteButton.Click -= HandleDeleteButtonClick;

                deleteButton.Visible = restoreButton.Visible = compareButton.Visible = true;
                versionHistoryListView.Parent.Text = "Version History";
                versionHistoryListView.Height -= ButtonRowHeight;
                restoreButton.Click += new EventHandler(HandleRestoreButtonClick);
                compareButton.Click += new EventHandler(HandleCompareButtonClick);
                deleteButton.Click += new EventHandler(HandleDeleteButtonClick);
            }
        }

        /// <summary>
        /// Initializes for Changelog.
        /// </summary>
        /// <param name="listView">Version history List view control where all versions for a configuration file will be listed</param>
        /// <param name="listViewColumns">Columns to be added to List view</param>
        public void InitializeForChangelog(ListView listView, params ColumnHeader[] listViewColumns)
        {
            try
            {
                Initialize(listView, listViewColumns);

                this.historyType = HistoryType.Changelog;
                this.restoreButton = null;
                this.compareButton = null;
                this.deleteButton = null;

                // The same parent-text marker gives back the 29 pixels taken for the button row.
                if (versionHistoryListView.Parent.Text != "Changelog")
                {
                    // Perform layout changes only once
                    versionHistoryListView.HideSelection = true;
                    versionHistoryListView.Height += ButtonRowHeight;
                    versionHistoryListView.Parent.Text = "Changelog";
                }
            }
            catch
            {
                // Any exception is treated as failed initialization of changelog history.
                // So we need not persist the exception.
            }
        }

        /// <summary>
        /// Renders the version history.
        /// </summary>
        /// <param name="configFileName">Path of the config file</param>
        /// <returns>True when version history is rendered successfully, false otherwise</returns>
        public bool Render(string configFileName)
        {
            try
            {
                // A failed or missing initialization leaves toolTipWrapper and the buttons
                // unusable, so nothing is rendered.
                if (versionHistoryListView == null || !IsVersionHistoryInitialized)
                {
                    return false;
                }

                // Initialize
                versionHistoryListView.Items.Clear();
                selectedItemsList.Clear();
                // The selection is cleared, so the buttons start disabled and their old tooltips
                // are dropped.
                toolTipWrapper.Clear(restoreButton);
                restoreButton.Enabled = false;
                compareButton.Enabled = false;
                deleteButton.Enabled = false;
                if (isReadOnly)
                {
                    RestoreButtonToolTip(true);
                    DeleteButtonToolTip();
                }

                // Load meta data file
                string metadataFilePath = Path.Combine(FileVersionHelper.GetVersioningPath(rootPath, configFileName, false), "m");
                ConfigFileMetadata metadata = default(ConfigFileMetadata);
                if (File.Exists(metadataFilePath))
                {
                    metadata = FileVersionHelper.ReadMetadataFile(metadataFilePath);
                    if (metadata.versionInfoCollection == null)
                    {
                        return false;
                    }
                }
                else
                {
                    // Meta data file is not present. So versions may not be created yet. So return.
                    return false;
                }
                latestVersion = metadata.latestVersion;
                // Populate the control
                versionHistoryListView.BeginUpdate();
                versionHistoryListView.SuspendLayout();
                versionHistoryListView.Tag = configFileName;

                // Remove event handler to avoid cyclic calls & bind again later
                versionHistoryListView.SelectedIndexChanged -= HandleListViewSelection;
                versionHistoryListView.ItemSelectionChanged -= HandleListViewItemSelectionChanged;
                ListViewItem item;
                string prevDay = null;
                string prevName = null;
                // Newest first. The date appears only on the first row of each day, and a user
                // name equal to the row above is greyed out.
                foreach (KeyValuePair<int, VersionInfo> versionEntry in metadata.versionInfoCollection.OrderByDescending(x => x.Key))
                {
                    item = versionHistoryListView.Items.Add(versionEntry.Key.ToString());

                    // Add subsequent items
                    var versionInfo = versionEntry.Value;
                    // Stored times are converted to local time before formatting.
                    var dt = versionInfo.dateTime.ToLocalTime();
                    var shortDate = G11nHelper.FormatShortDate(dt);
                    // The same headline as above? Then don't repeat it.
                    if (prevDay == shortDate)
                    {
                        shortDate = string.Empty;
                    }
                    else
                    {
                        prevDay = shortDate;
                    }
                    item.SubItems.Add(shortDate);
                    item.SubItems.Add(G11nHelper.FormatLongTime(dt));
                    var username = versionEntry.Value.userName;
                    ListViewItem.ListViewSubItem subitem = item.SubItems.Add(username);
                    // The same name as above? Then don't repeat it and fade it.
                    if (prevName == username)
                    {
                        item.UseItemStyleForSubItems = false;
                        subitem.ForeColor = Color.LightGray;
                    }
                    else
                    {
                        prevName = username;
                    }
                }
                versionHistoryListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

                versionHistoryListView.EndUpdate();
                versionHistoryListView.ResumeLayout(performLayout: false);

                // Restore event handler
                versionHistoryListView.SelectedIndexChanged += new EventHandler(HandleListViewSelection);
                versionHistoryListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(HandleListViewItemSelectionChanged);
                return true;
            }
            catch
            {
                // Not really a problem. So no need to log it and interrupt the flow
            }

            return false;
        }

        /// <summary>
        /// Handles the list view selection.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleListViewSelection(object sender, EventArgs e)
        {
            if (restoreButton != null && versionHistoryListView != null && sender == versionHistoryListView && compareButton != null && historyType != HistoryType.Changelog && deleteButton != null)
            {
                VersionHistoryRestoreButtonStateEventArgs stateArgs = new VersionHistoryRestoreButtonStateEventArgs();
                // Listeners decide whether restore is allowed. With no listener, enableRestore
                // stays false.
                RestoreButtonStateEventHandler?.Invoke(this, stateArgs);
                // True when exactly one item is selected and it is not the latest version.
                bool isLatestVersionSelected = versionHistoryListView.SelectedItems.Count == 1 && (versionHistoryListView.SelectedItems[0].Text != latestVersion.ToString());//is one and isn't the last saved version
                restoreButton.Enabled = !isReadOnly && isLatestVersionSelected && stateArgs.enableRestore;
                // Compare needs exactly two versions.
                compareButton.Enabled = versionHistoryListView.SelectedItems.Count == 2;
                deleteButton.Enabled = !isReadOnly && isLatestVersionSelected;
                RestoreButtonToolTip(!stateArgs.enableRestore || isReadOnly);
                DeleteButtonToolTip();
            }
        }

        /// <summary>
        /// Sets the tool tip for delete button when the save is disabled
        /// </summary>
        private void DeleteButtonToolTip()
        {
            // The delete tooltip explains only the case where the latest version is selected
            // alone. Read-only mode shows none.
            if (!isReadOnly && !deleteButton.Enabled && IsLatestVersionSelected())
            {
                toolTipWrapper.Set(deleteButton, "Delete option is not available for latest version");
            }
            else
            {
                toolTipWrapper.Clear(deleteButton);
            }
        }

        /// <summary>
        /// Sets the tool tip for restore button when the save is disabled
        /// </summary>
        /// <param name="isConfigDirty">True or false whether the configuration has modifications</param>
        private void RestoreButtonToolTip(bool isConfigDirty)
        {
            if (versionHistoryListView != null)
            {
                // In read-only mode the tooltip text stays empty.
                if (!restoreButton.Enabled)
                {
                    string toolTipText = string.Empty;
                    if (!isReadOnly)
                    {
                        if (IsLatestVersionSelected())
                        {
                            toolTipText = "Restore option is not available for latest version";
                        }
                        else if (isConfigDirty)
                        {
                            toolTipText = "Restore option is not available when there are unsaved changes";
                        }
                    }
                    toolTipWrapper.Set(restoreButton, toolTipText);
                }
                else
                {
                    toolTipWrapper.Clear(restoreButton);
                }
            }
        }

        /// <summary>
        /// To check whether the latest version is selected or not
        /// </summary>
        /// <returns>True or false Whether the latest version is selected or not</returns>
        private bool IsLatestVersionSelected()
        {
            return versionHistoryListView.SelectedItems.Count == 1 && versionHistoryListView.SelectedItems[0].Text == latestVersion.ToString();
        }

        /// <summary>
        /// Handles the restore button click.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleRestoreButtonClick(object sender, EventArgs e)
        {
            // Ignores clicks unless exactly one version is selected and the sender is the bound
            // restore button.
            if (versionHistoryListView == null || versionHistoryListView.SelectedItems.Count != 1 || sender != restoreButton)
            {
                return;
            }

            int version;
            if (int.TryParse(versionHistoryListView.SelectedItems[0].Text, out version))
            {
                if (MessageBox.Show($"Do you want to restore version {version}?", "Restore Version?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    var configFileName = versionHistoryListView.Tag.ToString();
                    VersionHistoryPostRestoreEventArgs versionHistoryPostRestoreEventArgs = new VersionHistoryPostRestoreEventArgs();
                    // Files under the two global repository paths keep the default fileType.
                    // Others report their extension, for example ".xml". Both checks ignore case.
                    if (!(configFileName.Replace('/', '\\').StartsWith(Path.Combine(rootPath, "general\\flexrepository\\applicationblocking\\global").Replace('/', '\\'), StringComparison.OrdinalIgnoreCase)) && !(configFileName.Replace('/', '\\').StartsWith(Path.Combine(rootPath, "general\\flexrepository\\PrivilegeElevation\\Global").Replace('/', '\\'), StringComparison.OrdinalIgnoreCase)))
                        versionHistoryPostRestoreEventArgs.fileType = Path.GetExtension(configFileName);


                    // On success, listeners receive typeof(VersionHistoryList) as sender, not this
                    // instance. The list itself is not re-rendered here.
                    if (FileVersionRestorer.RestoreVersion(rootPath, configFileName, version, maxVersions))
                    {
                        VersionHistoryPostRestoreEventHandler?.Invoke(typeof(VersionHistoryList), versionHistoryPostRestoreEventArgs);
                    }
                    else
                    {
                        MessageBox.Show("Failed to restore selected version", "Restore Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            versionHistoryListView.Focus();
        }

        /// <summary>
        /// Handles the compare button click.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleCompareButtonClick(object sender, EventArgs e)
        {
            if (versionHistoryListView.SelectedItems.Count == 2)
            {
                string configFileName = versionHistoryListView.Tag.ToString();
                int version1;
                int version2;
                // SelectedItems follows list order, and the list is sorted newest first. So
                // version1 is the older one: selecting 7 and 4 compares 4 with 7.
                if (int.TryParse(versionHistoryListView.SelectedItems[1].Text, out version1) && int.TryParse(versionHistoryListView.SelectedItems[0].Text, out version2))
                {
                    // The dialog is disposed on exit. It is shown only when its constructor
                    // completed.
                    using (var versionDiffViewer = new VersionDiffViewer(rootPath, configFileName, version1, version2, BinarySettingsManager))
                    {
                        if (versionDiffViewer.IsVersionHistoryInitialized)
                        {
                            versionDiffViewer.ShowDialog(compareButton.Parent);
                        }
                    }
                }
            }
            versionHistoryListView.Focus();
        }

        /// <summary>
        /// To enable or disable restore button
        /// </summary>
        /// <param name="isDirty">State of save Button</param>
        public void HandleRestoreButtonToolTip(bool isDirty)
        {
            // This only disables. Enabling happens in HandleListViewSelection.
            if (isDirty || isReadOnly)
            {
                restoreButton.Enabled = false;
            }
            RestoreButtonToolTip(isDirty || isReadOnly);
        }

        /// <summary>
        /// Handles the delete button click.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleDeleteButtonClick(object sender, EventArgs e)
        {
            if (versionHistoryListView == null || versionHistoryListView.SelectedItems.Count != 1 || sender != deleteButton)
            {
                return;
            }

            int version;
            if (int.TryParse(versionHistoryListView.SelectedItems[0].Text, out version))
            {
                if (MessageBox.Show($"Do you want to delete version {version}? This action cannot be undone.", "Delete Version?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    var configFileName = versionHistoryListView.Tag.ToString();

                    // A successful delete re-renders the list, which clears the selection. The
                    // event log records the current Windows user, the version, the file, and the
                    // deleted version's timestamp and author.
                    if (FileVersionDeleter.DeleteSelectedVersion(rootPath, configFileName, version, out VersionInfo deleteVersion))
                    {
                        Render(configFileName);
                        EventLogger.Log(EventLogger.EventId.DeletedFrameworkVersion, 1073778688L, EventLogEntryType.Information,
                           WindowsIdentity.GetCurrent().Name, version.ToString(), configFileName,
                           deleteVersion.dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), deleteVersion.userName);
                    }
                    else
                    {
                        MessageBox.Show("Failed to delete selected version", "Delete Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            versionHistoryListView.Focus();
        }

        /// <summary>
        /// This will select/focus required versions based on the input version (mainly when there is a service restart)
        /// </summary>
        /// <param name="version1">Previous version</param>
        /// <param name="version2">Current version</param>
        public void SelectVersions(string version1, string version2)
        {
            // Selects up to two versions by their text. When both arguments are equal, it stops
            // after the first match. Missing versions are reported once each.
            if (versionHistoryListView != null && versionHistoryListView.Items.Count > 0)
            {
                versionHistoryListView.SelectedItems.Clear();
                var queue = new List<string>();
                foreach (string version in new string[] { version1, version2 })
                {
                    var ver = versionHistoryListView.Items.Cast<ListViewItem>().FirstOrDefault(x => x.Text == version);
                    if (ver != null)
                    {
                        ver.Selected = true;
                        if (version1 == version2)//This is for the changelog
                            break;
                    }
                    else if (!queue.Contains(version))
                    {
                        queue.Add(version);
                    }
                }
                
                if(queue.Count > 0)
                {
                    MessageBox.Show(queue.Count == 1 ? ("Version " + queue[0] + " has been deleted and is not available to select.") : ("Versions " + string.Join(" and ", queue.ToArray()) + " have been deleted and are not available to select."), "Version Not Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                versionHistoryListView.Focus();
            }
        }
    }
}
