/*
 * Drives a ListView and three buttons to show a config file's stored versions, newest first, and
 * to restore, compare or delete them. It has two modes. Version-history mode wires the buttons and
 * shortens the list by ButtonRowHeight. Changelog mode drops the buttons and makes the list taller
 * again. InitializeForVersionHistory must run before Render, which fills rows from the file's
 * metadata and stores the file name in the list's Tag for the button handlers. Selection order is
 * tracked so that no more than two items stay selected. A static event lets outside code veto
 * restore on every selection change.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.EventLogging;
using Dorbefen.FlexProfiles.ManagementConsole.SharedLogic;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionHistoryList
    {
        /// <summary>
        /// Height in pixels taken from the list when buttons are shown, and given back in changelog
        /// mode.
        /// </summary>
        private const int ButtonRowHeight = 29;
        private ListView versionHistoryListView;
        private KryptonButton restoreButton;
        private KryptonButton compareButton;
        private KryptonButton deleteButton;
        private string rootPath;
        private int maxVersions;
        /// <summary>
        /// Newest version number from the metadata; that row can be neither restored nor deleted.
        /// </summary>
        private int latestVersion;
        private ToolTipWrapper toolTipWrapper;
        private HistoryType historyType;

        /// <summary>
        /// Initialize resets this to false and only InitializeForVersionHistory sets it true, so
        /// Render returns false in changelog mode.
        /// </summary>
        public bool IsVersionHistoryInitialized { get; private set; }

        /// <summary>
        /// Invoked after a successful restore, with typeof(VersionHistoryList) as the sender.
        /// </summary>
        public EventHandler<VersionHistoryPostRestoreEventArgs> VersionHistoryPostRestoreEventHandler;
        /// <summary>
        /// Static, so it is shared by every instance. It is raised on each selection change, and
        /// subscribers set enableRestore to allow restore.
        /// </summary>
        public static EventHandler<VersionHistoryRestoreButtonStateEventArgs> RestoreButtonStateEventHandler;

        /// <summary>
        /// Resets shared state for either mode: rootPath becomes empty, maxVersions becomes -1, and
        /// the selection order is cleared. Columns are replaced only when some are passed.
        /// </summary>
        private void Initialize(ListView listView, params ColumnHeader[] listViewColumns)
        {
            this.rootPath = string.Empty;
            this.maxVersions = -1;

            this.IsVersionHistoryInitialized = false;
            this.versionHistoryListView = listView;
            this.selectedItemsList.Clear();

            if (listViewColumns != null && listViewColumns.Length != 0)
            {
                this.versionHistoryListView.Columns.Clear();
                this.versionHistoryListView.Columns.AddRange(listViewColumns);
                this.versionHistoryListView.MultiSelect = false;
            }
        }

        public void InitializeForVersionHistory(string rootPath, int maximumVersions, HistoryType historyType,
            ListView listView, KryptonButton restoreButton, KryptonButton compareButton, KryptonButton deleteButton, params ColumnHeader[] listViewColumns)
        {
            // Any exception is swallowed and leaves IsVersionHistoryInitialized false.
            try
            {
                Initialize(listView, listViewColumns);

                this.historyType = historyType;
                this.maxVersions = maximumVersions;
                this.rootPath = rootPath;
                this.restoreButton = restoreButton;
                this.compareButton = compareButton;
                this.deleteButton = deleteButton;

                this.versionHistoryListView.HideSelection = false;
                // Overrides the single-select that Initialize sets when columns are passed, so two
                // versions can be picked for comparison.
                this.versionHistoryListView.MultiSelect = true;
                this.toolTipWrapper = new ToolTipWrapper(restoreButton.Parent);

                // In delayed mode the button wiring and height change wait for the list's Layout
                // event.
                if (historyType == HistoryType.VersionHistoryWithDelayedLayoutChanges)
                {
                    versionHistoryListView.Layout += (_, __) => PerformLayoutChangesForVersionHistory();
                }
                else
                {
                    PerformLayoutChangesForVersionHistory();
                }

                this.IsVersionHistoryInitialized = true;
            }
            catch { }
        }

        public void SetRootPath(string rootPath)
        {
            this.rootPath = rootPath;
        }

        public void SetMaxVersions(int maxVersions)
        {
            this.maxVersions = maxVersions;
        }

        /// <summary>
        /// Item indices in the order they were selected, oldest first.
        /// </summary>
        List<int> selectedItemsList = new List<int>();

        private void HandleListViewItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (historyType == HistoryType.Changelog)
            {
                return;
            }

            if (e.IsSelected)
            {
                if (!selectedItemsList.Contains(e.ItemIndex))
                {
                    selectedItemsList.Add(e.ItemIndex);
                }

                // Keeps at most two selected items by dropping the oldest. Selecting indices 0, 2,
                // then 4 gives [0, 2, 4], so 0 is removed and deselected.
                if (selectedItemsList.Count > 2)
                {
                    int deselectIndex = selectedItemsList[0];
                    selectedItemsList.RemoveAt(0);
                    // The selection handler is detached during the programmatic deselect so the
                    // button state isn't recomputed for the in-between three-item selection.
                    this.versionHistoryListView.SelectedIndexChanged -= HandleListViewSelection;
                    this.versionHistoryListView.Items[deselectIndex].Selected = false;
                    this.versionHistoryListView.SelectedIndexChanged += HandleListViewSelection;
                }
            }
            else
            {
                selectedItemsList.Remove(e.ItemIndex);
            }
        }

        private void PerformLayoutChangesForVersionHistory()
        {
            // The parent's title marks the current mode, so the height reduction and button wiring
            // happen only once per switch into version-history mode.
            if (this.versionHistoryListView != null && this.versionHistoryListView.Parent.Text != "Version History")
            {
                // Handlers are removed before being added so repeated calls never attach them
                // twice.
                this.restoreButton.Click -= HandleRestoreButtonClick;
                this.compareButton.Click -= HandleCompareButtonClick;
                this.deleteButton.Click -= HandleDeleteButtonClick;

                deleteButton.Visible = compareButton.Visible = restoreButton.Visible = true;
                this.versionHistoryListView.Parent.Text = "Version History";
                this.versionHistoryListView.Height -= ButtonRowHeight;

                this.restoreButton.Click += HandleRestoreButtonClick;
                this.compareButton.Click += HandleCompareButtonClick;
                this.deleteButton.Click += HandleDeleteButtonClick;
            }
        }

        public void InitializeForChangelog(ListView listView, params ColumnHeader[] listViewColumns)
        {
            try
            {
                Initialize(listView, listViewColumns);

                this.historyType = HistoryType.Changelog;
                this.restoreButton = null;
                this.compareButton = null;
                this.deleteButton = null;

                // Same title guard as version-history mode, so the two modes' height changes of
                // minus and plus ButtonRowHeight stay paired.
                if (this.versionHistoryListView.Parent.Text != "Changelog")
                {
                    this.versionHistoryListView.HideSelection = true;
                    this.versionHistoryListView.Height += ButtonRowHeight;
                    this.versionHistoryListView.Parent.Text = "Changelog";
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns false if the list isn't initialized for version history, if the metadata file is
        /// missing, if it has no version collection, or if anything throws. The list and buttons
        /// are cleared before the metadata is read, so a false return after that point leaves an
        /// empty list with disabled buttons.
        /// </summary>
        public bool Render(string configFileName)
        {
            try
            {
                if (this.versionHistoryListView == null || !this.IsVersionHistoryInitialized)
                {
                    return false;
                }

                this.versionHistoryListView.Items.Clear();
                this.selectedItemsList.Clear();

                this.toolTipWrapper.Clear(this.restoreButton);
                this.restoreButton.Enabled = false;
                this.compareButton.Enabled = false;
                this.deleteButton.Enabled = false;

                // Metadata lives in a file named "m" inside the config file's versioning folder.
                string metadataPath = Path.Combine(FileVersionHelper.GetVersioningPath(this.rootPath, configFileName, false), "m");

                ConfigFileMetadata metadata = new ConfigFileMetadata();
                if (File.Exists(metadataPath))
                {
                    metadata = FileVersionHelper.ReadMetadataFile(metadataPath);

                    if (metadata.versionInfoCollection == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                this.latestVersion = metadata.latestVersion;

                this.versionHistoryListView.BeginUpdate();
                this.versionHistoryListView.SuspendLayout();
                // The handlers for restore, compare and delete read the config file name from this
                // Tag.
                this.versionHistoryListView.Tag = configFileName;
                // Selection handlers stay detached while rows are added, so filling the list
                // triggers no selection logic.
                this.versionHistoryListView.SelectedIndexChanged -= this.HandleListViewSelection;
                this.versionHistoryListView.ItemSelectionChanged -= this.HandleListViewItemSelectionChanged;

                ListViewItem itemToRender;
                string previousVersionDate = null;
                string previousVersionUser = null;

                foreach (var versionInfo in metadata.versionInfoCollection.OrderByDescending(x => x.Key))
                {
                    itemToRender = this.versionHistoryListView.Items.Add(versionInfo.Key.ToString());
                    string showDate, userName;
                    {
                        var item = versionInfo.Value;
                        DateTime timeToShow = item.dateTime.ToLocalTime();
                        showDate = G11nHelper.FormatShortDate(timeToShow);
                        // A date appears only on the first row of each run with the same date. For
                        // example, if versions 9 and 8 share a day and 7 is a day earlier, 9 and 7
                        // show dates and 8 is blank.
                        if (previousVersionDate == showDate)
                        {
                            showDate = string.Empty;
                        }
                        else
                        {
                            previousVersionDate = showDate;
                        }

                        itemToRender.SubItems.Add(showDate);
                        itemToRender.SubItems.Add(G11nHelper.FormatLongTime(timeToShow));
                        userName = versionInfo.Value.userName;
                        var subItem = itemToRender.SubItems.Add(userName);
                        // A repeated user name is greyed rather than blanked.
                        // UseItemStyleForSubItems must be false for the subitem's own ForeColor to
                        // apply.
                        if (previousVersionUser == userName)
                        {
                            itemToRender.UseItemStyleForSubItems = false;
                            subItem.ForeColor = Color.LightGray;
                        }
                        else
                        {
                            previousVersionUser = userName;
                        }
                    }
                }

                this.versionHistoryListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                this.versionHistoryListView.EndUpdate();
                this.versionHistoryListView.ResumeLayout(false);
                this.versionHistoryListView.SelectedIndexChanged += this.HandleListViewSelection;
                this.versionHistoryListView.ItemSelectionChanged += this.HandleListViewItemSelectionChanged;

                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Recomputes the button states, but only in version-history mode with all controls
        /// present.
        /// </summary>
        private void HandleListViewSelection(object sender, EventArgs e)
        {
            if (this.restoreButton == null || this.versionHistoryListView == null || sender != this.versionHistoryListView || this.compareButton == null
                || this.historyType == HistoryType.Changelog || this.deleteButton == null)
            {
                return;
            }

            var restoreButtonState = new VersionHistoryRestoreButtonStateEventArgs();
            // enableRestore defaults to false, so with no subscriber the restore button stays
            // disabled.
            RestoreButtonStateEventHandler?.Invoke(this, restoreButtonState);

            // Restore and delete need exactly one selected row that isn't the latest version. With
            // latestVersion 12, selecting "12" disables both, and compare needs exactly two rows.
            bool tempAllowRestore = this.versionHistoryListView.SelectedItems.Count == 1
                && this.versionHistoryListView.SelectedItems[0].Text != this.latestVersion.ToString();

            this.restoreButton.Enabled = tempAllowRestore && restoreButtonState.enableRestore;
            this.compareButton.Enabled = this.versionHistoryListView.SelectedItems.Count == 2;
            this.deleteButton.Enabled = tempAllowRestore;

            RestoreButtonToolTip(!restoreButtonState.enableRestore);
            DeleteButtonToolTip();
        }

        private void DeleteButtonToolTip()
        {
            // When exactly one row is selected and delete is disabled, the only reason is that the
            // row is the latest version.
            if (!this.deleteButton.Enabled && this.versionHistoryListView.SelectedItems.Count == 1)
            {
                this.toolTipWrapper.Set(this.deleteButton, "Delete option is not available for latest version");
            }
            else
            {
                this.toolTipWrapper.Clear(this.deleteButton);
            }
        }

        private void RestoreButtonToolTip(bool isConfigDirty)
        {
            if (versionHistoryListView != null)
            {
                if (!this.restoreButton.Enabled && this.versionHistoryListView.SelectedItems.Count == 1)
                {
                    string dirtyMessage = string.Empty;
                    if (isConfigDirty)
                    {
                        dirtyMessage = "Restore option is not available when there are unsaved changes";
                    }
                 
                    // Checked after the unsaved-changes message so that, when both apply, the
                    // latest-version reason wins.
                    if (this.versionHistoryListView.SelectedItems[0].Text == this.latestVersion.ToString())
                    {
                        dirtyMessage = "Restore option is not available for latest version";
                    }

                    this.toolTipWrapper.Set(restoreButton, dirtyMessage);
                }
                else
                {
                    this.toolTipWrapper.Clear(this.restoreButton);
                }
            }
        }

        private void HandleRestoreButtonClick(object sender, EventArgs e)
        {
            if (this.versionHistoryListView == null || this.versionHistoryListView.SelectedItems.Count != 1
                || sender != this.restoreButton)
            {
                return;
            }

            int selectedVersion;
            // The version number comes from the row's first column text.
            // MessageBoxDefaultButton.Button2 makes No the default answer.
            if (Int32.TryParse(this.versionHistoryListView.SelectedItems[0].Text, out selectedVersion))
            {
                if (MessageBox.Show(string.Format("Do you want to restore version {0}?", selectedVersion),
                    "Restore Version?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    var configFilePath = this.versionHistoryListView.Tag.ToString();

                    var versionHistoryPostRestoreEventArgs = new VersionHistoryPostRestoreEventArgs();

                    // Files under the two global folders keep the default fileType, "Config.xml".
                    // Any other file reports its own extension to subscribers.
                    if (!configFilePath.StartsWith(Path.Combine(this.rootPath, "general\\flexrepository\\applicationblocking\\global"), StringComparison.OrdinalIgnoreCase)
                        &&
                        !configFilePath.StartsWith(Path.Combine(this.rootPath, "general\\flexrepository\\PrivilegeElevation\\Global"), StringComparison.OrdinalIgnoreCase))
                    {
                        versionHistoryPostRestoreEventArgs.fileType = Path.GetExtension(configFilePath);
                    }

                    if (FileVersionRestorer.RestoreVersion(this.rootPath, configFilePath, selectedVersion, this.maxVersions))
                    {
                        // Subscribers hear about the restore only when it succeeded.
                        VersionHistoryPostRestoreEventHandler?.Invoke(typeof(VersionHistoryList), versionHistoryPostRestoreEventArgs);
                    }
                    else
                    {
                        MessageBox.Show(
                            "Failed to restore selected version",
                            "Restore Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            this.versionHistoryListView.Focus();
        }

        private void HandleCompareButtonClick(object sender, EventArgs e)
        {
            if (this.versionHistoryListView.SelectedItems.Count == 2)
            {
                var configFile = this.versionHistoryListView.Tag.ToString();

                int leftVersion, rightVersion;
                // SelectedItems follow row order and rows run newest first, so item 1 is the older
                // version (left) and item 0 the newer (right).
                if (Int32.TryParse(this.versionHistoryListView.SelectedItems[1].Text, out leftVersion)
                    && Int32.TryParse(this.versionHistoryListView.SelectedItems[0].Text, out rightVersion))
                {
                    // The viewer is disposed in every case, and shown modally only if it found
                    // differences and built its form.
                    using (var diffViewer = new VersionDiffViewer(this.rootPath, configFile, leftVersion, rightVersion))
                    {
                        if (diffViewer.IsVersionHistoryInitialized)
                        {
                            diffViewer.ShowDialog(this.compareButton.Parent);
                        }
                    }
                }
            }

            this.versionHistoryListView.Focus();
        }

        /// <summary>
        /// Lets callers disable restore when the config becomes dirty. A clean state only refreshes
        /// the tooltip and never re-enables the button.
        /// </summary>
        public void HandleRestoreButtonToolTip(bool isDirty)
        {
            if (isDirty)
            {
                this.restoreButton.Enabled = false;
            }

            RestoreButtonToolTip(isDirty);
        }

        private void HandleDeleteButtonClick(object sender, EventArgs e)
        {
            if (this.versionHistoryListView == null || this.versionHistoryListView.SelectedItems.Count != 1
                || sender != this.deleteButton)
            {
                return;
            }

            int selectedVersion;
            if (Int32.TryParse(this.versionHistoryListView.SelectedItems[0].Text, out selectedVersion))
            {
                if (MessageBox.Show(string.Format("Do you want to delete version {0}? This action cannot be undone.", selectedVersion),
                    "Delete Version?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    var configFilePath = this.versionHistoryListView.Tag.ToString();

                    if (FileVersionDeleter.DeleteSelectedVersion(this.rootPath, configFilePath, selectedVersion, out var versionInfo))
                    {
                        // Re-rendering drops the deleted row and resets the selection and button
                        // states.
                        Render(configFilePath);

                        // Records the current Windows account, the version, the path, the
                        // version's timestamp formatted with the invariant culture, and the user
                        // stored with that version.
                        EventLogger.Log(12, 1073778688L, EventLogEntryType.Information, new[]
                        {
                            System.Security.Principal.WindowsIdentity.GetCurrent().Name,
                            selectedVersion.ToString(),
                            configFilePath,
                            versionInfo.dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                            versionInfo.userName
                        });
                    }
                    else
                    {
                        MessageBox.Show(
                            "Failed to delete selected version",
                            "Delete Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            this.versionHistoryListView.Focus();
        }

        public void SelectVersions(string version1, string version2)
        {
            if (this.versionHistoryListView == null || this.versionHistoryListView.Items.Count == 0)
            {
                return;
            }

            this.versionHistoryListView.SelectedItems.Clear();

            var versions = new[] { version1, version2 };
            var missingVersions = new List<string>();
            foreach (var version in versions)
            {
                // Rows are matched by their version text.
                var item = this.versionHistoryListView.Items.Cast<ListViewItem>().FirstOrDefault(x => x.Text == version);
                if (item != null)
                {
                    item.Selected = true;
                    // When both arguments name the same version, the loop stops after the first
                    // match so the item isn't selected twice.
                    if (version1 == version2)
                    {
                        break;
                    }
                }
                else
                {
                    missingVersions.Add(version);
                }
            }

            // All versions that can't be found are reported together in a single message, in
            // singular or plural form.
            if (missingVersions.Count > 0)
            {
                MessageBox.Show(
                    (missingVersions.Count == 1
                        ? string.Format("Version {0} has been deleted and is not available to select.", missingVersions[0])
                        : string.Format("Versions {0} have been deleted and are not available to select.", string.Join(" and ", missingVersions.ToArray()))),
                    "Version Not Available", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            this.versionHistoryListView.Focus();
        }
    }
}
