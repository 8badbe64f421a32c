/*
 * Binds the navigator pages to the ribbon and the info pane, builds a one-item "Create" context
 * menu for folder nodes in the environment trees, and runs the DEM Config Profile new, open, save,
 * save-as, extract and install commands. Selecting a page calls navigatorMain_Selected, which
 * calls SetupRibbonTabOptions, which calls SelectList; SelectList dispatches to a per-page method
 * that reads a repository folder and hands the items to infoPane.ShowList. Each profile command
 * first calls HandleDirtyEditPane, then warns about unsaved tracked updates, and ends in
 * RefreshAfterDemConfigProfileChange, which clears the tracker. The static updateTracker and
 * GpoLoaderInstance are shared by the static helpers and the instance commands.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using static Dorbefen.FlexProfiles.ManagementConsole.Changelog;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using static Dorbefen.FlexProfiles.ManagementConsole.Panes.InfoPane;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : KryptonForm
    {
        /// <summary>
        /// Maps the plural text of a tree node or ribbon title to the singular noun used in
        /// tooltips and menu items; a title not in the map is used unchanged. For example, "Logon
        /// Tasks" maps to "Logon Task", which yields the tooltip "Create a new Logon Task.".
        /// </summary>
        private static readonly Dictionary<string, string> SettingTypesNameMap = new Dictionary<string, string>
            {
                {"Drive Mappings", "Drive Mapping"},
                {"Environment Variables", "Environment Variable"},
                {"File Type Associations", "File Type Association"},
                {"Files and Folders", "Files and Folders setting"},
                {"Horizon Smart Policies", "Horizon Smart Policies setting"},
                {"Logon Tasks", "Logon Task"},
                {"Logoff Tasks", "Logoff Task"},
                {"Printer Mappings", "Printer Mapping"},
                {"Registry Settings", "Registry Settings definition"},
                {"Folder Redirection", "Folder Redirection setting"},
                {"Shortcuts", "Shortcut"},
                {"Hide Drives", "Hide Drives setting"},
                {"Display Language", "Display Language setting"},
                {"Condition Sets", "Condition Set"},
                {"Application Migration", "Application Migration definition"},
                {"User Environment", "User Environment setting"},
                {"Triggered Tasks", "Triggered Task"},
                {"ADMX-based Settings", "ADMX-based Settings definition"},
                {"Application Blocking", "Application Blocking setting"},
                {"Privilege Elevation", "Privilege Elevation setting"},
                {"App Volumes", "App Volumes setting"},
                {"Startup Tasks", "Startup Task"},
                {"Shutdown Tasks", "Shutdown Task"},
                {"NoAD Mode Configuration", "NoAD Mode Configuration"},
                {"Computer Environment Configuration", "Computer Environment Configuration"},
                {"Dll Injection Exclusions", "Dll Injection Exclusion"}
            };

        /// <summary>
        /// The ribbon group label and ManageGlobalConfigurationControlVisibility receive the raw
        /// plural title before it is replaced by its singular form, so only the tooltips and
        /// commandImport.Tag see the mapped name.
        /// </summary>
        private void UpdateItemTypeSpecificRibbon(KryptonRibbonTab ribbonTab, string title, string listToolTip)
        {
            ribbonGroupUem.TextLine1 = title;
            ForceRefreshRibbonGroupUem(ribbonTab);

            ManageGlobalConfigurationControlVisibility(title);

            // For "Shortcuts", the map gives "Shortcut", so the tooltips read "Remove the selected
            // Shortcut." and "Group the Shortcuts by tag.". An unmapped title keeps its plural
            // text and gets an extra "s" in the plural tooltips.
            if (SettingTypesNameMap.ContainsKey(title))
                title = SettingTypesNameMap[title];

            ribbonGroupButtonCreate.ToolTipBody = $"Create a new {title}.";
            ribbonGroupButtonEdit.ToolTipBody = $"Edit the selected {title}(s).";
            ribbonGroupButtonDuplicate.ToolTipBody = $"Duplicate the selected {title}.";
            ribbonGroupButtonImport.ToolTipBody = $"Import one or more {title}s from another environment.";
            ribbonGroupButtonExport.ToolTipBody = $"Export the selected {title}(s).";
            ribbonGroupButtonRemove.ToolTipBody = $"Remove the selected {title}.";
            ribbonGroupButtonRefreshList.ToolTipBody = $"Refresh the contents of the {listToolTip} list.";
            ribbonGroupButtonGroupByTag.ToolTipBody = $"Group the {title}s by tag.";
            // The import command carries the singular item name in its Tag.
            commandImport.Tag = title;

            // Passes TextLine1, the unmapped plural, because the ADMX check compares against
            // "ADMX-based Settings" and would never match the mapped "ADMX-based Settings
            // definition".
            RefreshAdmxGroupVisibility(ribbonTab == ribbonTabComputerEnvironment, ribbonGroupUem.TextLine1);
        }

        private void RefreshAdmxGroupVisibility(bool isComputerEnvSettings, string nodeText)
        {
            // The group is shown only for the ADMX-based Settings node and only when lockDown
            // allows editing the ADMX scope for the current environment. The template button
            // inside the group also needs AllowManageTemplates.
            var isVisible = nodeText == "ADMX-based Settings" && lockDown.CanEdit(isComputerEnvSettings, "ADMX");

            // Make entire group visible or invisible
            ribbonGroupAdmX.Visible = isVisible;

            // Control individual buttons:
            ribbonGroupButtonAdmX.Visible = isVisible && lockDown.AllowManageTemplates;
        }

        private void SelectComputerEnvironmentList(bool resetSortOrder)
        {
            // Lists the items of whichever computer-environment tree node is currently selected,
            // through the same helper used for any environment tree.
            SelectAnyEnvironmentList(treeViewComputerEnv.SelectedNode, "Computer Environment", resetSortOrder);
        }

        private void SelectConditionSetList(bool resetSortOrder)
        {
            // Condition sets live in the ConditionSet subfolder of the repository. ReadFolder is
            // given the "/conditions" path and fills itemToContents as it reads the folder.
            var folder = Path.Combine(FlexRepositoryFolder, "ConditionSet");
            var itemToContents = new Dictionary<string, List<string>>();
            var items = SettingsFile.ReadFolder(folder, "/conditions", itemToContents);

            // These lock-down checks run after SetupRibbonTabOptions has enabled Create
            // unconditionally, so they decide the final state for this page. Import also needs
            // CanImportFromAnotherEnvironment.
            commandCreate.Enabled =   lockDown.CanEdit(LockDown.AccessScope.ConditionSets);
            commandImport.Enabled =   lockDown.CanEdit(LockDown.AccessScope.ConditionSets) && CanImportFromAnotherEnvironment();
            infoPane.ShowList("Condition Sets", "Condition Set", items, folder, resetSortOrder, treeViewIni, itemToContents);
        }

        private void SelectMigrationList(bool resetSortOrder)
        {
            var folder = Path.Combine(FlexRepositoryFolder, "Migrate");
            var itemToContents = new Dictionary<string, List<string>>();
            // Migration definitions are read from the Migrate subfolder using the
            // "/userEnvironmentSettings/setting" path. The permission gating follows the same
            // pattern as condition sets, but uses the ApplicationMigration scope.
            var items = SettingsFile.ReadFolder(folder, "/userEnvironmentSettings/setting", itemToContents);

            commandCreate.Enabled = lockDown.CanEdit(LockDown.AccessScope.ApplicationMigration);
            commandImport.Enabled = lockDown.CanEdit(LockDown.AccessScope.ApplicationMigration) && CanImportFromAnotherEnvironment();
            infoPane.ShowList("Application Migration", "Application Migration setting", items, folder, resetSortOrder, treeViewIni, itemToContents);
        }

        /// <summary>
        /// Refreshes the list for the page that is currently selected. Any page not tested here,
        /// such as the personalization page, leaves the lists unchanged.
        /// </summary>
        public void SelectList(bool resetSortOrder = false)
        {
            if (navigatorMain.SelectedPage == pageUserEnvironment)
                SelectUserEnvironmentList(resetSortOrder);
            else if (navigatorMain.SelectedPage == pageComputerEnvironment)
                SelectComputerEnvironmentList(resetSortOrder);
            else if (navigatorMain.SelectedPage == pageConditionSets)
                SelectConditionSetList(resetSortOrder);
            else if (navigatorMain.SelectedPage == pageApplicationMigration)
                SelectMigrationList(resetSortOrder);
            else if (navigatorMain.SelectedPage == pageAgentConfiguration)
                SelectAgentConfigurationList(resetSortOrder);
        }

        private void navigatorMain_Selected(object sender, KryptonPageEventArgs e)
        {
            // Gives keyboard focus to the first control hosted on the newly selected page, if it
            // has any.
            var controls = e.Item.Controls;
            if (controls.Count > 0)
                controls[0].Focus();

            // Set up options depending on the selected page
            if (e.Item == pagePersonalization)
            {
                // The personalization page shows the top panel and enables the tree and validate
                // commands.
                splitTopLevel.Panel1Collapsed = false;

                commandRefreshTree.Enabled = commandValidateDirectFlex.Enabled = true;

                editPane.EnableProfileBrowsingButtons();

                // refresh content of selected node
                var node = treeViewIni.SelectedNode;
                // Replays the AfterSelect handler for the node that is already selected, so the
                // edit pane shows that node's content again.
                if (node != null)
                    iniTreeView_AfterSelect(null, new TreeViewEventArgs(node));

                // An empty folder makes OpenExplorer open the general path itself.
                OpenExplorer(string.Empty);
            }
            else if (e.Item == pageUserEnvironment)
                SetupRibbonTabOptions(false, "FlexRepository");
            else if (e.Item == pageComputerEnvironment)
                SetupRibbonTabOptions(false, "FlexRepository");
            else if (e.Item == pageConditionSets)
                SetupRibbonTabOptions(true, @"FlexRepository\ConditionSet");
            else if (e.Item == pageApplicationMigration)
                SetupRibbonTabOptions(true, @"FlexRepository\Migrate");
            else if (e.Item == pageAgentConfiguration)
                SetupRibbonTabOptions(false, "FlexRepository");
        }

        /// <summary>
        /// Create is enabled first and the save and tree commands are disabled; SelectList then
        /// applies the per-page lock-down rules, so it must run after these assignments.
        /// </summary>
        private void SetupRibbonTabOptions(bool collapseTopPanel, string explorerFolder)
        {
            splitTopLevel.Panel1Collapsed = collapseTopPanel;

            commandCreate.Enabled = true;
            commandRefreshTree.Enabled = commandSave.Enabled = commandValidateDirectFlex.Enabled = commandCreateFlexConfig.Enabled = false;
            commandImport.Enabled = CanImportFromAnotherEnvironment();

            editPane.DisableProfileBrowsingButtons();

            SelectList(true);

            OpenExplorer(explorerFolder);
        }

        /// <summary>
        /// Does nothing when the console is locked down, or when Alt+Shift is not held. Otherwise
        /// it opens Explorer on GeneralPath combined with the given folder.
        /// </summary>
        private void OpenExplorer(string folder)
        {
            if (!lockDown.IsLockedDown)
            {
                if (!Utilities.AltShiftPressed)
                    return;

                folder = Path.Combine(settings.GeneralPath, folder);
                // Walks up the path until a folder exists. For example, if
                // GeneralPath\FlexRepository\Migrate is missing, it tries
                // GeneralPath\FlexRepository next. When GetDirectoryName reaches the drive root it
                // returns null, and the loop falls back to GeneralPath.
                while (!Directory.Exists(folder))
                {
                    // Try to find the first folder down the hierarchy that exists
                    folder = Path.GetDirectoryName(folder);
                    if (string.IsNullOrEmpty(folder))
                    {
                        // We are at drive level. Just go to the general folder
                        folder = settings.GeneralPath;
                        break;
                    }
                }

                // The using block only releases the Process object returned by Process.Start; the
                // Explorer window stays open. The "/e," switch opens the folder in Explorer view.
                using (Process.Start("explorer.exe", $@"/e,{folder}"))
                {
                }
            }
        }

        private void anyEnvTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            var treeView = sender as TreeView;
            if (treeView == null)
                return;

            // Hit-tests at the mouse position so the menu belongs to the node under the cursor,
            // which may not be the selected node.
            if (e.Button == MouseButtons.Right)
            {
                var hitInfo = treeView.HitTest(e.Location);
                if (hitInfo?.Node != null)
                {
                    var node = hitInfo.Node;
                    var location = e.Location;
                    ShowAnyEnvTreeViewMenu(node, location);
                }
            }
        }

        private void anyEnvTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            var treeView = sender as TreeView;
            if (treeView == null)
                return;

            // Because && binds tighter than ||, this matches either the Apps key with no modifiers
            // or Shift+F10.
            if (e.KeyCode == Keys.Apps && e.Modifiers == Keys.None || (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift))
            {
                var node = treeView.SelectedNode;
                if (node != null)
                {
                    // Keyboard invocation places the menu at the centre of the node's bounds. For
                    // example, Left 20 and Right 120 give an x of 70.
                    var location = new Point(
                        node.Bounds.Left + (node.Bounds.Right - node.Bounds.Left) / 2,
                        node.Bounds.Top + (node.Bounds.Bottom - node.Bounds.Top) / 2
                    );
                    ShowAnyEnvTreeViewMenu(node, location);
                }
            }
        }

        /// <summary>
        /// Uses commandCreate.Enabled as the default. In the user and computer environment trees,
        /// it asks lockDown about the last segment of node.Name instead, so write-protected folders
        /// get a disabled item.
        /// </summary>
        private void ShowAnyEnvTreeViewMenu(TreeNode node, Point location)
        {
            // Only folders show a menu
            if (!string.IsNullOrEmpty(node.Name))
            {
                var nodeText = node.Text;
                var createItemEnabled = commandCreate.Enabled;

                if (node.TreeView == treeViewUserEnv || node.TreeView == treeViewComputerEnv)
                {
                    // Check if the folder is not write-protected
                    var isComputerEnvSettings = node.TreeView == treeViewComputerEnv;
                    createItemEnabled = lockDown.CanEdit(isComputerEnvSettings, Path.GetFileName(node.Name));
                }

                if (SettingTypesNameMap.ContainsKey(nodeText))
                    nodeText = SettingTypesNameMap[nodeText];

                // Rebuilds the menu with a single item on each invocation. The node is stored in
                // that item's Tag so CreateAnyEnvItem can find it.
                anyEnvContextMenu.Items.Clear();
                anyEnvContextMenu.Items.Add($"Create {nodeText}...", null, CreateAnyEnvItem);
                anyEnvContextMenu.Items[0].Tag = node;
                anyEnvContextMenu.Items[0].Enabled = createItemEnabled;
                anyEnvContextMenu.Show(node.TreeView, location);
            }
        }

        /// <summary>
        /// Selects the clicked node first so it becomes the target of the create command. The
        /// command then runs only if commandCreate is enabled at that moment.
        /// </summary>
        private void CreateAnyEnvItem(object sender, EventArgs e)
        {
            var node = anyEnvContextMenu.Items[0].Tag as TreeNode;
            if (node != null)
            {
                node.TreeView.SelectedNode = node;
                if (commandCreate.Enabled)
                    commandCreate.PerformExecute();
            }
        }

        /// <summary>
        /// Creates the loader lazily on first use and bases it on FlexRepositoryFolder at that
        /// moment. Later calls return the same instance until ClearGpoCache discards it.
        /// </summary>
        public static AdmX.UI.GpoLoader GetGpoLoader()
        {
            if (GpoLoaderInstance == null)
                GpoLoaderInstance = new AdmX.UI.GpoLoader(FlexRepositoryFolder);
            return GpoLoaderInstance;
        }

        /// <summary>
        /// Clears and drops the cached loader, then forces a garbage collection to release its
        /// memory. The next GetGpoLoader call builds a new loader.
        /// </summary>
        public static void ClearGpoCache()
        {
            if (GpoLoaderInstance != null)
            {
                GpoLoaderInstance.Clear();
                GpoLoaderInstance = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Records a change only in integration mode. A path under GeneralPath is made relative
        /// first: with GeneralPath "C:\Dem\General", the path
        /// "C:\Dem\General\FlexRepository\NoAD\NoAD.xml" becomes "FlexRepository\NoAD\NoAD.xml".
        /// The prefix test ignores case, and the leading backslashes are trimmed. Paths outside
        /// GeneralPath are recorded unchanged.
        /// </summary>
        public static void AddConfigUpdate(string itemName, string change)
        {
            if (IntegrationMode)
            {
                if (itemName.StartsWith(Settings.GeneralPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    itemName = itemName.Substring(Settings.GeneralPath.Length);
                    itemName = itemName.TrimStart('\\');
                }

                updateTracker.AddUpdate(change, itemName);
            }
        }

        /// <summary>
        /// Returns true, meaning the exit should be cancelled, only when tracked updates exist and
        /// the user answers No. No is the default button.
        /// </summary>
        private bool CheckForUnsavedChanges()
        {
            return updateTracker.HasUpdates && MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\nUnsaved changes will be lost when exiting the Management Console.\r\n\r\nDo you want to exit?",
                "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No;
        }

        /// <summary>
        /// The DEM Config Profile menu items are shown only in integration mode. Extract and the
        /// support tool are shown only outside it, while Save As is always available.
        /// </summary>
        private void SetUpMenuOptionsForIntegration(bool integrationEnabled)
        {
            commandOpenDemConfigProfile.Enabled = commandImportNoAD.Enabled = integrationEnabled;

            menuItemNewDemConfigProfile.Visible =
            menuItemOpenDemConfigProfile.Visible =
            menuItemSaveDemConfigProfile.Visible =
            menuItemImportNoAD.Visible = integrationEnabled;

            commandNewDemConfigProfile.Enabled = commandSaveDemConfigProfile.Enabled = false;
            // Recomputes the state every time the application menu opens. New is enabled when
            // there are unsaved updates or an active profile; Save needs both.
            kryptonRibbon.AppButtonMenuOpening += (_, __) =>
            {
                commandNewDemConfigProfile.Enabled = updateTracker.HasUpdates || !String.IsNullOrEmpty(activeDemConfigProfile);
                commandSaveDemConfigProfile.Enabled = updateTracker.HasUpdates && !String.IsNullOrEmpty(activeDemConfigProfile);
            };

            commandSaveAsDemConfigProfile.Enabled = menuItemSaveAsDemConfigProfile.Visible = true;
            commandExtractDemConfigProfile.Enabled =
            menuItemExtractDemConfigProfile.Visible = !integrationEnabled;
            menuHeadingSupportTool.Visible =
            menuItemSupportTool.Visible = !integrationEnabled;
        }

        /// <summary>
        /// HandleDirtyEditPane returning true aborts the command. Otherwise the user confirms
        /// discarding tracked updates, and the local DEM Config folder is removed and recreated.
        /// </summary>
        private void commandNewDemConfigProfile_Execute(object sender, EventArgs e)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            if (updateTracker.HasUpdates && MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\nUnsaved changes will be lost when a new DEM Config Profile is created.\r\n\r\nDo you want to create a new DEM Config Profile?", "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;

            FolderManagement.RemoveDemConfigFolder(settings.RootPath);

            // If the folder cannot be recreated, the application exits. On success, the refresh
            // runs with no profile name, so the title bar and the active profile are cleared.
            if (!settings.RecreateDemConfigFolder())
            {
                Exit($"An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                return;
            }
            RefreshAfterDemConfigProfileChange();
        }

        private void commandOpenDemConfigProfile_Execute(object sender, EventArgs e)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            if (updateTracker.HasUpdates && MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\nUnsaved changes will be lost when a DEM Config Profile is opened.\r\n\r\nDo you want to open a DEM Config Profile?", "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;

            using (var ofd = new OpenFileDialogAdapter
            {
                Title = "Select DEM Config Profile to open",
                Filter = DemConfigFilter,
                CheckFileExists = true,
            })
                if (ofd.ShowDialog() == DialogResult.OK)
                    OpenDemConfigProfile(ofd.FileName);
        }

        private void OpenDemConfigProfile(string demConfigProfileName)
        {
            // A null name returns without any message.
            if (demConfigProfileName == null)
                return;

            if (!File.Exists(demConfigProfileName))
            {
                MessageBox.Show($"File '{demConfigProfileName}' does not exist.\r\n\r\nNo DEM Config Profile opened.", "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Exits only when removing the folder fails and recreating it also fails.
            if (!FolderManagement.RemoveDemConfigFolder(settings.RootPath) && !settings.RecreateDemConfigFolder())
            {
                Exit($"An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                return;
            }

            // The form extracts the chosen profile into RootPath.
            using (var form = new ConfigProfileForm
            {
                FolderName = settings.RootPath,
                ProfileName = demConfigProfileName,
                IsExtract = true
            })
            {
                // On Cancel, the folder is recreated and the name is set to null, so the refresh
                // below treats the console as having no profile.
                if (form.ShowDialog(this) == DialogResult.Cancel)
                {
                    // Clear demConfigProfileName so that nothing gets updated below
                    if (!settings.RecreateDemConfigFolder())
                    {
                        Exit($"An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                        return;
                    }
                    demConfigProfileName = null;
                }
                // Always runs a full refresh, which rereads the configuration from the local
                // folder.
                RefreshAfterDemConfigProfileChange(demConfigProfileName);
            }
        }

        /// <summary>
        /// Saving requires an active profile.
        /// </summary>
        private void commandSaveDemConfigProfile_Execute(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(activeDemConfigProfile) || editPane.HandleDirtyEditPane())
                return;

            using (var form = new ConfigProfileForm
            {
                FolderName = settings.RootPath,
                ProfileName = activeDemConfigProfile
            })
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The local content is unchanged, so no full reread is done; only the tracker
                    // and title bar are reset.
                    RefreshAfterDemConfigProfileChange(activeDemConfigProfile, false);
                }
        }

        /// <summary>
        /// Save As works even without an active profile.
        /// </summary>
        private void commandSaveAsDemConfigProfile_Execute(object sender, EventArgs e)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var sfd = new SaveFileDialogAdapter { Filter = DemConfigFilter })
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    using (var form = new ConfigProfileForm
                    {
                        FolderName = settings.RootPath,
                        ProfileName = sfd.FileName
                    })
                        if (form.ShowDialog() == DialogResult.OK && IntegrationMode)
                            RefreshAfterDemConfigProfileChange(sfd.FileName, false);
                }
        }

        private void commandImportNoAD_Execute(object sender, EventArgs e)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            // Copies the chosen file to FlexRepository\NoAD\NoAD.xml under the general path.
            InstallFile("Select NoAD.xml configuration file to install", "NoAD configuration (*.xml)|*.xml|All Files (*.*)|*.*", @"FlexRepository\NoAD\NoAD.xml");
        }

        private void commandExtractDemConfigProfile_Execute(object sender, EventArgs e)
        {
            if (editPane.HandleDirtyEditPane())
                return;

            using (var ofd = new OpenFileDialogAdapter
            {
                Title = "Select DEM Config Profile to extract",
                Filter = DemConfigFilter,
                CheckFileExists = true
            })
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    using (var fbd = new FolderBrowserDialog
                    {
                        Description = "Select new or empty folder to extract DEM Config Profile to",
                        ShowNewFolderButton = true
                    })
                        if (fbd.ShowDialog() == DialogResult.OK)
                        {
                            // The target is rejected when it already holds more than one file or
                            // subfolder. A folder that does not exist yet passes this check.
                            if (Directory.Exists(fbd.SelectedPath) && Directory.GetFileSystemEntries(fbd.SelectedPath, "*").Length > 1)
                            {
                                MessageBox.Show("A DEM Config Profile can only be extracted into a new or empty folder.", "Target folder must be empty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            // Extraction writes to the chosen folder rather than RootPath, so the
                            // console's own configuration is not touched.
                            using (var form = new ConfigProfileForm
                            {
                                FolderName = fbd.SelectedPath,
                                ProfileName = ofd.FileName,
                                IsExtract = true
                            })
                                form.ShowDialog(this);
                        }
                }
        }

        /// <summary>
        /// Copies the selected file to relativePath under GeneralPath, creating the parent folder
        /// if needed and overwriting any existing file. It then records an "Installed" update. Any
        /// failure is shown in a message box and is not rethrown.
        /// </summary>
        private void InstallFile(string title, string filter, string relativePath)
        {
            using (var ofd = new OpenFileDialogAdapter
            {
                Title = title,
                Filter = filter,
                CheckFileExists = true
            })
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        var destinationPath = Path.Combine(settings.GeneralPath, relativePath);

                        var destinationFolder = Path.GetDirectoryName(destinationPath);
                        if (!Directory.Exists(destinationFolder))
                            Directory.CreateDirectory(destinationFolder);

                        File.Copy(ofd.FileName, destinationPath, true);
                        AddConfigUpdate(destinationPath, "Installed");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Error installing file:\r\n\r\n{ex.Message}.", "Error installing file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
        }

        /// <summary>
        /// Resets the tracked updates and the title bar. The configuration is reread only when
        /// fullRefresh is true.
        /// </summary>
        private void RefreshAfterDemConfigProfileChange(string demConfigProfileName = null, bool fullRefresh = true)
        {
            updateTracker.Reset();
            SetTitleBarForIntegrationMode(demConfigProfileName);

            if (fullRefresh)
            {
                settings.ReReadConfiguration();
                RefreshAfterConfigChange();
            }

            // Assigned last, so RefreshAfterConfigChange still sees the previous
            // activeDemConfigProfile while it runs.
            activeDemConfigProfile = demConfigProfileName;
        }

        private static readonly Color DisabledColor = Color.Silver;
        /// <summary>
        /// Static, so the static AddConfigUpdate and the instance commands share one tracker.
        /// </summary>
        private static UpdateTracker updateTracker = new UpdateTracker();

        /// <summary>
        /// Holds, for one outdated setting, its full and relative file paths, display names, status
        /// and failure key. The values are set only by the constructor and cannot be changed
        /// afterwards.
        /// </summary>
        private sealed class OutdatedSettingReference
        {
            public OutdatedSettingReference(string filePath,
                                            string relativeFilePath,
                                            string configFileDisplayName,
                                            string description,
                                            OutdatedSettingsStatus outdatedSettingsStatus,
                                            string failureDisplayKey)
            {
                FilePath = filePath;
                RelativeFilePath = relativeFilePath;
                ConfigFileDisplayName = configFileDisplayName;
                Description = description;
                OutdatedSettingsStatus = outdatedSettingsStatus;
                FailureDisplayKey = failureDisplayKey;
            }

            public string FilePath { get; private set; }
            public string RelativeFilePath { get; private set; }
            public string ConfigFileDisplayName { get; private set; }
            public string Description { get; private set; }
            public OutdatedSettingsStatus OutdatedSettingsStatus { get; private set; }
            public string FailureDisplayKey { get; private set; }
        }
    }
}
