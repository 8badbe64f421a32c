/*
 * Builds and drives the navigation side of the main window: the user environment tree, the
 * per-page setting lists, the ribbon state that follows the selection, and the config-profile
 * commands used in integration mode. Tree nodes carry a repository subfolder key in Name.
 * Selecting a node reads that folder through SettingsFile.ReadFolder, hands the items to infoPane,
 * then retitles the shared ribbonGroupUem and its tooltips. Page switches in navigatorMain go
 * through SetupRibbonTabOptions, which resets command state and then calls SelectList, so the
 * list-specific code has the last word on Create and Import. Holding Alt+Shift while navigating,
 * when not locked down, also opens the matching folder in Explorer.
 */
using Dorbefen;
using Dorbefen.FlexProfiles;
using Dorbefen.FlexProfiles.AdmX.ADMXModel;
using Dorbefen.FlexProfiles.AdmX.ADMXModel.AdmFileStructure;
using Dorbefen.FlexProfiles.AdmX.ADMXModel.AdmxCSE;
using Dorbefen.FlexProfiles.AdmX.Data.GroupPolicySettingTypeConverter;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Templates;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.Admx;
using Dorbefen.FlexProfiles.ManagementConsole.Analysis;
using Dorbefen.FlexProfiles.ManagementConsole.BIR;
using Dorbefen.FlexProfiles.ManagementConsole.Foundation;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Settings;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Fills the user environment tree with one node per setting type. Each node's Name is the
        /// repository subfolder key that is later combined with FlexRepositoryFolder.
        /// AddUserEnvTreeNode may drop any node for the edition or lock-down, so the resulting set
        /// of nodes depends on those checks.
        /// </summary>
        private void InitializeUserEnvTree()
        {
            InitializeAnyEnvTree(treeViewUserEnv);

            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "ADMX", "ADMX-based Settings", 14);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "AppVolumes", "App Volumes", 20);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "ApplicationBlocking", "Application Blocking", 18);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Drive", "Drive Mappings", 1);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "EnvVar", "Environment Variables", 2);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "FTA", "File Type Associations", 13);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, @"Settings\File", "Files and Folders", 11);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "FolderRedirection", "Folder Redirection", 17);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Horizon", "Horizon Smart Policies", 16);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Logon", "Logon Tasks", 8);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Logoff", "Logoff Tasks", 8);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Printer", "Printer Mappings", 7);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "PrivilegeElevation", "Privilege Elevation", 19);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, @"Settings\Reg", "Registry Settings", 12);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Shortcut", "Shortcuts", MaxChangesToDisplay);
            AddUserEnvTreeNode(treeViewUserEnv.Nodes, "Trigger", "Triggered Tasks", 8);

            // Group node with no Name, so it maps to no folder. It cannot be selected anyway,
            // because BeforeSelect redirects a parent node to one of its children.
            var nonAdministrativeTemplateNode = new TreeNode("Windows Settings", 9, 9);

            AddUserEnvTreeNode(nonAdministrativeTemplateNode.Nodes, @"Settings\MUI", "Display Language", 5);
            AddUserEnvTreeNode(nonAdministrativeTemplateNode.Nodes, "HideDrive", "Hide Drives", 3);

            // The group is added only when at least one child passed the edition and lock-down
            // filters, so an empty group never appears.
            if (nonAdministrativeTemplateNode.Nodes.Count > 0)
            {
                treeViewUserEnv.Nodes.Add(nonAdministrativeTemplateNode);
                nonAdministrativeTemplateNode.Expand();
            }

            // Must run after all nodes exist, because it picks the initial selection from the
            // first node.
            SetUpAnyEnvTreeEvents(treeViewUserEnv);

            // Subscribed after SetUpAnyEnvTreeEvents has set the initial selection, so that
            // initial selection does not load a list through this handler.
            treeViewUserEnv.AfterSelect += (_, _) => SelectUserEnvironmentList(true);
        }

        /// <summary>
        /// Shared wiring for the environment trees: picks an initial node, keeps group nodes
        /// unselectable and expanded, and adds the context-menu triggers. On an empty tree it
        /// returns before attaching any handler.
        /// </summary>
        private void SetUpAnyEnvTreeEvents(TreeView anyEnvTree)
        {
            if (anyEnvTree.Nodes.Count == 0)
            {
                return;
            }

            // Starts on the first top-level node and steps into its first child when that node is
            // a group, so a group is not left selected at the top.
            anyEnvTree.SelectedNode = anyEnvTree.Nodes[0];

            if (anyEnvTree.SelectedNode.Nodes.Count > 0)
            {
                anyEnvTree.SelectedNode = anyEnvTree.SelectedNode.Nodes[0];
            }

            anyEnvTree.BeforeSelect += (_, e) =>
            {
                // Holding Alt+Shift while selecting opens the node's repository folder in
                // Explorer. It falls back to FlexRepositoryFolder when the subfolder does not
                // exist.
                if (!lockDown.IsLockedDown && Utilities.AltShiftPressed)
                {
                    var node = e.Node;
                    if (node is not null && !string.IsNullOrEmpty(node.Name))
                    {
                        var folder = Path.Combine(FlexRepositoryFolder, node.Name);

                        if (!Directory.Exists(folder))
                        {
                            folder = FlexRepositoryFolder;
                        }

                        // The returned Process is disposed at once; only the launch is needed.
                        using (Process.Start("explorer.exe", string.Format("/e,{0}", folder)))
                        {
                        }
                    }
                }

                // A node with children is never selected itself. If the current node is one of its
                // children (focus moving up out of the group), selection goes to the group's
                // previous sibling, and stays put when there is none. Otherwise, for example when
                // clicking the group, selection goes to the group's first child.
                if (e.Node is not null && e.Node.Nodes.Count != 0)
                {
                    e.Cancel = true;

                    var currentNode = anyEnvTree.SelectedNode;
                    if (currentNode is not null)
                    {
                        if (e.Node.Nodes.Contains(currentNode))
                        {
                            if (e.Node.PrevNode is not null)
                            {
                                anyEnvTree.SelectedNode = e.Node.PrevNode;
                            }
                        }
                        else
                        {
                            anyEnvTree.SelectedNode = e.Node.Nodes[0];
                        }
                    }
                }
            };

            // Collapsing is cancelled so group children always stay visible and reachable.
            anyEnvTree.BeforeCollapse += (_, e) => e.Cancel = true;

            anyEnvTree.MouseUp += anyEnvTreeView_MouseUp;
            anyEnvTree.KeyUp += anyEnvTreeView_KeyUp;
        }

        /// <summary>
        /// Adds a node only when the edition allows the key's folder. Under lock-down the caller's
        /// predicate must also allow it; outside lock-down the predicate is not consulted.
        /// </summary>
        private void AddAnyEnvTreeNode(TreeNodeCollection nodes, string key,
            string text, int imageIndex, Predicate<string> lockDownCheck)
        {
            if (Edition.IsAllowedFlexRepositoryFolder(key))
            {
                if (lockDown.IsLockedDown && !lockDownCheck(key))
                {
                    return;
                }

                var node = new TreeNode(text, imageIndex, imageIndex) { Name = key };
                nodes.Add(node);
            }
        }

        private void AddUserEnvTreeNode(TreeNodeCollection nodes, string key,
            string text, int imageIndex)
        {
            // Lock-down is checked on the last path segment, so the key Settings\File is tested as
            // File. The flag is false here and true in the computer variant.
            AddAnyEnvTreeNode(nodes, key, text, imageIndex, k => lockDown.IsAllowed(false, Path.GetFileName(k)));
        }

        private void AddComputerEnvTreeNode(TreeNodeCollection nodes, string key,
            string text, int imageIndex)
        {
            AddAnyEnvTreeNode(nodes, key, text, imageIndex, k => lockDown.IsAllowed(true, Path.GetFileName(k)));
        }

        private void AddAgentConfigurationTreeNode(TreeNodeCollection nodes, string key,
            string text, int imageIndex)
        {
            // Under lock-down, agent configuration nodes are all allowed or all dropped, whatever
            // the key.
            AddAnyEnvTreeNode(nodes, key, text, imageIndex, _ => lockDown.AllowAgentConfiguration);
        }

        /// <summary>
        /// Loads the settings under the selected node's folder into infoPane and brings the ribbon
        /// in line with that list. A null node, or one without Name such as a group, instead
        /// disables the item commands and hides both panes.
        /// </summary>
        private void SelectAnyEnvironmentList(TreeNode? selectedNode, string environmentType, bool resetSortOrder)
        {
            if (selectedNode != null && !string.IsNullOrEmpty(selectedNode.Name))
            {
                var folder = Path.Combine(FlexRepositoryFolder, selectedNode.Name);
                var metaData = new Dictionary<string, List<string>>();
                // ReadFolder fills metaData, which is passed on to ShowList together with the
                // items.
                var items = SettingsFile.ReadFolder(folder, "/userEnvironmentSettings/setting", metaData, ["programsMenu"]);
                infoPane.ShowList(selectedNode.Text, $"{environmentType} setting", items, folder, resetSortOrder,
                    treeViewIni, metaData);

                // The ribbon group is rebuilt only when its title differs, so a plain refresh of
                // the same list skips the remove-and-reinsert.
                if (ribbonGroupUem.TextLine1 != selectedNode.Text)
                {
                    UpdateItemTypeSpecificRibbon(ribbonTabUserEnvironment, selectedNode.Text, selectedNode.Text);
                }

                // Called even when the ribbon update was skipped, because the feature button's
                // visibility is read just below.
                ManageGlobalConfigurationControlVisibility(selectedNode.Text);

                commandRefreshList.Enabled = commandCreate.Enabled = true;

                // For feature types with a global configuration, Create and Import depend on
                // whether GlobalConfigBase reports the Global subfolder enabled. That folder is
                // stored in commandConfigureFeature.Tag.
                if (kryptonRibbonGroupButtonFeatureConfiguration.Visible)
                {
                    folder = Path.Combine(folder, "Global");
                    var isEnabled = GlobalConfigBase.IsEnabled(folder);
                    commandCreate.Enabled = isEnabled;
                    commandImport.Enabled = isEnabled && settings.EnvironmentCount > 1;
                    commandConfigureFeature.Tag = folder;
                    infoPane.ShowFeatureInfo(selectedNode.Text, isEnabled);
                }
                else
                {
                    // Import needs another environment to import from, hence the count must be
                    // above one.
                    commandImport.Enabled = settings.EnvironmentCount > 1;
                }
            }
            else
            {
                UpdateItemTypeSpecificRibbon(ribbonTabUserEnvironment, environmentType, environmentType);

                commandRefreshList.Enabled = commandCreate.Enabled = commandEdit.Enabled = commandDuplicate.Enabled =
                    commandExport.Enabled = commandRemove.Enabled = false;

                infoPane.Hide();

                editPane.Visible = false;
                editPane.HideTitleBar();
            }
        }

        private void SelectUserEnvironmentList(bool resetSortOrder)
        {
            SelectAnyEnvironmentList(treeViewUserEnv.SelectedNode, "User Environment", resetSortOrder);
        }

        /// <summary>
        /// Reads the selected agent configuration node's folder. The NoAD node's files use the user
        /// environment XPath; all other nodes use the agent configuration XPath.
        /// </summary>
        private void SelectAgentConfigurationList(bool resetSortOrder)
        {
            var folder = Path.Combine(FlexRepositoryFolder, treeViewAgentConfiguration.SelectedNode.Name);
            var name = treeViewAgentConfiguration.SelectedNode.Text;
            var metaData = new Dictionary<string, List<string>>();
            var setting = name == "NoAD Mode Configuration" ? "/userEnvironmentSettings/setting" : "/agentConfiguration/setting";
            var items = SettingsFile.ReadFolder(folder, setting, metaData);
            commandCreate.Enabled = commandGroupByTag.Enabled = commandDuplicate.Enabled = true;

            // These two lists are treated as single-item lists. Duplicate is turned off, and
            // Create is disabled once an item named Computer or DllInjection (case-insensitive)
            // exists.
            if (name == "Computer Environment Configuration" || name == "Dll Injection Exclusions")
            {
                commandDuplicate.Enabled = false;

                var neededItemName = name == "Computer Environment Configuration" ? "Computer" : "DllInjection";

                foreach (var item in items)
                {
                    if (string.Equals(item.Name, neededItemName, StringComparison.OrdinalIgnoreCase))
                    {
                        commandCreate.Enabled = false;
                        break;
                    }
                }
            }

            infoPane.ShowList(name, "Agent Configuration", items, folder, resetSortOrder, treeViewIni, metaData);

            UpdateItemTypeSpecificRibbon(ribbonTabAgentConfiguration, name, name);
        }

        /// <summary>
        /// The feature configuration button appears only for Application Blocking and Privilege
        /// Elevation and never under lock-down. When shown, its tooltips name the current type.
        /// </summary>
        private void ManageGlobalConfigurationControlVisibility(string title)
        {
            kryptonRibbonGroupButtonFeatureConfiguration.Visible = !lockDown.IsLockedDown &&
                (title == "Application Blocking" || title == "Privilege Elevation");

            if (kryptonRibbonGroupButtonFeatureConfiguration.Visible)
            {
                kryptonRibbonGroupButtonFeatureConfiguration.ToolTipBody = $"Overall configuration for {title}.";
                kryptonRibbonGroupButtonFeatureConfiguration.ToolTipTitle = $"Configure {title}.";
            }
        }

        public void ForceRefreshRibbonGroupUem()
        {
            ForceRefreshRibbonGroupUem(kryptonRibbon.SelectedTab);
        }

        /// <summary>
        /// Removing and reinserting the shared ribbonGroupUem at index 1 places it as the second
        /// group of the given tab.
        /// </summary>
        private void ForceRefreshRibbonGroupUem(ComponentFactory.Krypton.Ribbon.KryptonRibbonTab ribbonTab)
        {
            ribbonTab.Groups.Remove(ribbonGroupUem);
            ribbonTab.Groups.Insert(1, ribbonGroupUem);
        }

        /// <summary>
        /// Retitles the shared group and rewrites each command tooltip for the item type. The raw
        /// title is used for the group heading and the feature-button check, then replaced through
        /// SettingTypesNameMap when it has an entry. listToolTip is never mapped, so the Refresh
        /// tooltip keeps the list's own name.
        /// </summary>
        private void UpdateItemTypeSpecificRibbon(ComponentFactory.Krypton.Ribbon.KryptonRibbonTab ribbonTab, string title, string listToolTip)
        {
            ribbonGroupUem.TextLine1 = title;

            ForceRefreshRibbonGroupUem(ribbonTab);

            ManageGlobalConfigurationControlVisibility(title);

            if (SettingTypesNameMap.ContainsKey(title))
            {
                title = SettingTypesNameMap[title];
            }

            ribbonGroupButtonCreate.ToolTipBody = $"Create a new {title}.";
            ribbonGroupButtonEdit.ToolTipBody = $"Edit the selected {title}(s).";
            ribbonGroupButtonDuplicate.ToolTipBody = $"Duplicate the selected {title}.";
            ribbonGroupButtonImport.ToolTipBody = $"Import one or more {title}s from another environment.";
            ribbonGroupButtonExport.ToolTipBody = $"Export the selected {title}(s).";
            ribbonGroupButtonRemove.ToolTipBody = $"Remove the selected {title}.";
            ribbonGroupButtonRefreshList.ToolTipBody = $"Refresh the contents of the {listToolTip} list.";
            ribbonGroupButtonGroupByTag.ToolTipBody = $"Group the {title}s by tag.";

            // commandImport.Tag carries the mapped type name, not the tree text.
            commandImport.Tag = title;

            // Compared after mapping, so it matches the mapped name rather than the node text.
            ribbonGroupAdmX.Visible = title == "ADMX-based Settings definition" && !lockDown.IsLockedDown;
        }

        private void SelectComputerEnvironmentList(bool resetSortOrder)
        {
            SelectAnyEnvironmentList(treeViewComputerEnv.SelectedNode, "Computer Environment", resetSortOrder);
        }

        /// <summary>
        /// Condition sets use /conditions as the XPath, unlike the other settings lists.
        /// </summary>
        private void SelectConditionSetList(bool resetSortOrder)
        {
            var folder = Path.Combine(FlexRepositoryFolder, "ConditionSet");
            var metaData = new Dictionary<string, List<string>>();
            var items = SettingsFile.ReadFolder(folder, "/conditions", metaData);
            infoPane.ShowList("Condition Sets", "Condition Set", items, folder, resetSortOrder, treeViewIni, metaData);
        }

        private void SelectMigrationList(bool resetSortOrder)
        {
            var folder = Path.Combine(FlexRepositoryFolder, "Migrate");
            var metaData = new Dictionary<string, List<string>>();
            var items = SettingsFile.ReadFolder(folder, "/userEnvironmentSettings/setting", metaData);
            infoPane.ShowList("Application Migration", "Application Migration setting", items, folder, resetSortOrder, treeViewIni, metaData);
        }

        /// <summary>
        /// Reloads the list for whichever page is showing. Any other page, including
        /// Personalization, does nothing here.
        /// </summary>
        public void SelectList(bool resetSortOrder)
        {
            if (navigatorMain.SelectedPage == pageUserEnvironment)
            {
                SelectUserEnvironmentList(resetSortOrder);
            }
            else if (navigatorMain.SelectedPage == pageComputerEnvironment)
            {
                SelectComputerEnvironmentList(resetSortOrder);
            }
            else if (navigatorMain.SelectedPage == pageConditionSets)
            {
                SelectConditionSetList(resetSortOrder);
            }
            else if (navigatorMain.SelectedPage == pageApplicationMigration)
            {
                SelectMigrationList(resetSortOrder);
            }
            else if (navigatorMain.SelectedPage == pageAgentConfiguration)
            {
                SelectAgentConfigurationList(resetSortOrder);
            }
        }

        /// <summary>
        /// Focuses the page's first control, then sets the layout and commands for that page.
        /// </summary>
        private void navigatorMain_Selected(object sender, ComponentFactory.Krypton.Navigator.KryptonPageEventArgs e)
        {
            var controls = e.Item.Controls;

            if (controls.Count > 0)
            {
                controls[0].Focus();
            }

            if (e.Item == pagePersonalization)
            {
                // The personalization page shows the top panel again and enables the tree commands
                // that SetupRibbonTabOptions turns off.
                splitTopLevel.Panel1Collapsed = false;

                commandRefreshTree.Enabled = commandValidateDirectFlex.Enabled = true;

                editPane.EnableProfileBrowsingButtons();

                var selectedNode = treeViewIni.SelectedNode;

                if (selectedNode is not null)
                {
                    // Replays the INI tree's current selection so the right-hand pane matches it
                    // again after returning from another page.
                    iniTreeView_AfterSelect(null, new TreeViewEventArgs(selectedNode));
                }

                // An empty folder makes OpenExplorer open settings.GeneralPath itself, since
                // Path.Combine with an empty second part returns the first part.
                OpenExplorer(string.Empty);
            }
            else if (e.Item == pageUserEnvironment)
            {
                SetupRibbonTabOptions(false, "FlexRepository");
            }
            else if (e.Item == pageComputerEnvironment)
            {
                SetupRibbonTabOptions(false, "FlexRepository");
            }
            else if (e.Item == pageConditionSets)
            {
                // Condition sets and migration have no tree, so the top panel is collapsed.
                SetupRibbonTabOptions(true, @"FlexRepository\ConditionSet");
            }
            else if (e.Item == pageApplicationMigration)
            {
                SetupRibbonTabOptions(true, @"FlexRepository\Migrate");
            }
            else if (e.Item == pageAgentConfiguration)
            {
                SetupRibbonTabOptions(false, "FlexRepository");
            }
        }

        /// <summary>
        /// Resets shared command state for a list page, then calls SelectList. The per-list code
        /// may override the Create and Import state set here, which is why SelectList runs
        /// afterwards.
        /// </summary>
        private void SetupRibbonTabOptions(bool collapseTopPanel, string explorerFolder)
        {
            splitTopLevel.Panel1Collapsed = collapseTopPanel;

            commandCreate.Enabled = true;
            commandImport.Enabled = settings.EnvironmentCount > 1;
            commandRefreshTree.Enabled = commandSave.Enabled =
                commandValidateDirectFlex.Enabled = commandCreateFlexConfig.Enabled = false;

            editPane.DisableProfileBrowsingButtons();

            SelectList(true);

            OpenExplorer(explorerFolder);
        }

        /// <summary>
        /// Acts only with Alt+Shift held and no lock-down. It walks up from GeneralPath\folder to
        /// the nearest existing directory: a missing C:\Cfg\FlexRepository\Migrate becomes
        /// C:\Cfg\FlexRepository if that exists. If it reaches a root with no parent, where
        /// GetDirectoryName gives null or empty, GeneralPath is used.
        /// </summary>
        private void OpenExplorer(string folder)
        {
            if (!lockDown.IsLockedDown && Utilities.AltShiftPressed)
            {
                folder = Path.Combine(settings.GeneralPath, folder);

                while (!Directory.Exists(folder))
                {
                    folder = Path.GetDirectoryName(folder);

                    if (string.IsNullOrEmpty(folder))
                    {
                        folder = settings.GeneralPath;
                        break;
                    }
                }

                using (Process.Start("explorer.exe", string.Format("/e,{0}", folder)))
                {
                }
            }
        }

        /// <summary>
        /// A right-click on a node opens the create menu, but only while Create is enabled for the
        /// current list.
        /// </summary>
        private void anyEnvTreeView_MouseUp(object? sender, MouseEventArgs e)
        {
            if (sender is not TreeView treeView)
            {
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                var hitTestInfo = treeView.HitTest(e.Location);

                if (hitTestInfo is not null && hitTestInfo.Node is not null && commandCreate.Enabled)
                {
                    var node = hitTestInfo.Node;
                    var location = e.Location;

                    ShowAnyEnvTreeViewMenu(node, location);
                }
            }
        }

        private void anyEnvTreeView_KeyUp(object? sender, KeyEventArgs e)
        {
            if (sender is not TreeView treeView)
            {
                return;
            }

            // The Menu key alone or Shift+F10, the keyboard context-menu keys.
            if ((e.KeyCode == Keys.Apps && e.Modifiers == Keys.None) ||
                (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift))
            {
                var node = treeView.SelectedNode;

                if (node is not null && commandCreate.Enabled)
                {
                    // Opens the menu at the centre of the node: for bounds Left 20, Right 120, Top
                    // 40 and Bottom 58 the point is (70, 49).
                    var location = new Point(
                        node.Bounds.Left + (node.Bounds.Right - node.Bounds.Left) / 2,
                        node.Bounds.Top + (node.Bounds.Bottom - node.Bounds.Top) / 2);

                    ShowAnyEnvTreeViewMenu(node, location);
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu with one Create item tagged with the node, which CreateAnyEnvItem
        /// reads back from Items[0]. Nodes without Name get no menu. The item text uses the mapped
        /// type name when SettingTypesNameMap has one.
        /// </summary>
        private void ShowAnyEnvTreeViewMenu(TreeNode node, Point location)
        {
            if (!string.IsNullOrEmpty(node.Name))
            {
                var text = node.Text;

                if (SettingTypesNameMap.ContainsKey(text))
                {
                    text = SettingTypesNameMap[text];
                }

                anyEnvContextMenu.Items.Clear();
                anyEnvContextMenu.Items.Add($"Create {text}...", null, CreateAnyEnvItem);
                anyEnvContextMenu.Items[0].Tag = node;
                anyEnvContextMenu.Show(node.TreeView!, location);
            }
        }

        private void CreateAnyEnvItem(object? sender, EventArgs e)
        {
            if (anyEnvContextMenu.Items[0].Tag is TreeNode node)
            {
                // Selecting the node can raise AfterSelect, which on the user tree reloads the
                // list and recomputes Create. That is why Create is checked again before
                // executing.
                node.TreeView!.SelectedNode = node;

                if (commandCreate.Enabled)
                {
                    commandCreate.PerformExecute();
                }
            }
        }

        /// <summary>
        /// Lazily creates one GpoLoader over FlexRepositoryFolder and keeps returning it until
        /// ClearGpoCache drops it.
        /// </summary>
        public static GpoLoader GetGpoLoader()
        {
            if (GpoLoaderInstance is null)
            {
                GpoLoaderInstance = new GpoLoader(FlexRepositoryFolder);
            }

            return GpoLoaderInstance;
        }

        public static void ClearGpoCache()
        {
            if (GpoLoaderInstance is not null)
            {
                GpoLoaderInstance.Clear();
                GpoLoaderInstance = null;
                // Forces a collection so the cleared loader's memory is reclaimed right away.
                GC.Collect();
            }
        }

        /// <summary>
        /// Records a change only in integration mode. Paths under Settings.GeneralPath are made
        /// relative, and the prefix match ignores case: with GeneralPath C:\Cfg,
        /// C:\CFG\FlexRepository\x.xml becomes FlexRepository\x.xml.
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
        /// Returns true when exiting should be cancelled, which happens only if there are tracked
        /// updates and the user answers No, the default button. Without updates it returns false
        /// without asking.
        /// </summary>
        private bool CheckForUnsavedChanges()
        {
            return updateTracker.HasUpdates &&
                MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\n" +
                    "Unsaved changes will be lost when exiting the Management Console.\r\n\r\nDo you want to exit?", "Unsaved changes",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No;
        }

        /// <summary>
        /// Shows the config-profile menu items only in integration mode, and the extract and
        /// support-tool items only outside it. Save As is enabled in both modes.
        /// </summary>
        private void SetUpMenuOptionsForIntegration(bool integrationEnabled)
        {
            commandOpenDemConfigProfile.Enabled = commandImportNoAD.Enabled = integrationEnabled;

            menuItemNewDemConfigProfile.Visible = menuItemOpenDemConfigProfile.Visible = menuItemSaveDemConfigProfile.Visible =
                menuItemImportNoAD.Visible = integrationEnabled;

            commandNewDemConfigProfile.Enabled = commandSaveDemConfigProfile.Enabled = false;

            // New and Save are recomputed each time the application menu opens, because their
            // state follows tracked updates and the active profile. New needs either one; Save
            // needs both.
            kryptonRibbon.AppButtonMenuOpening += (_, _) =>
            {
                commandNewDemConfigProfile.Enabled = updateTracker.HasUpdates || !string.IsNullOrEmpty(activeDemConfigProfile);
                commandSaveDemConfigProfile.Enabled = updateTracker.HasUpdates && !string.IsNullOrEmpty(activeDemConfigProfile);
            };

            commandSaveAsDemConfigProfile.Enabled = menuItemSaveAsDemConfigProfile.Visible = true;

            commandExtractDemConfigProfile.Enabled = menuItemExtractDemConfigProfile.Visible = !integrationEnabled;

            menuHeadingSupportTool.Visible = menuItemSupportTool.Visible = !integrationEnabled;
        }

        /// <summary>
        /// Proceeds only when HandleDirtyEditPane returns false, then asks about tracked updates
        /// with No as the default. The local profile folder is removed and recreated; if recreation
        /// fails the console exits, and otherwise the views refresh with no active profile.
        /// </summary>
        private void commandNewDemConfigProfile_Execute(object? sender, EventArgs e)
        {
            if (!editPane.HandleDirtyEditPane())
            {
                if (updateTracker.HasUpdates &&
                    MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\n" +
                        "Unsaved changes will be lost when a new DEM Config Profile is created.\r\n\r\nDo you want to create a new DEM Config Profile?",
                        "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                WSOneIntegration.FolderManagement.RemoveDemConfigFolder(settings.RootPath);

                if (!settings.RecreateDemConfigFolder())
                {
                    Exit("An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                    return;
                }

                RefreshAfterDemConfigProfileChange(null, true);
            }
        }

        private void commandOpenDemConfigProfile_Execute(object? sender, EventArgs e)
        {
            if (!editPane.HandleDirtyEditPane())
            {
                if (updateTracker.HasUpdates &&
                    MessageBox.Show($"{updateTracker.GetTrackedUpdates(MaxChangesToDisplay)}\r\n" +
                        "Unsaved changes will be lost when a DEM Config Profile is opened.\r\n\r\nDo you want to open a DEM Config Profile?",
                        "Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }

                using var openFileDialog = new OpenFileDialogAdapter
                {
                    Title = "Select DEM Config Profile to open",
                    Filter = DemConfigFilter,
                    CheckFileExists = true
                };

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    OpenDemConfigProfile(openFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Runs ConfigProfileForm in extract mode into settings.RootPath for the chosen file. A
        /// null name returns quietly, and a missing file shows an error.
        /// </summary>
        private void OpenDemConfigProfile(string demConfigProfileName)
        {
            if (demConfigProfileName is null)
            {
                return;
            }

            if (!File.Exists(demConfigProfileName))
            {
                MessageBox.Show($"File '{demConfigProfileName}' does not exist.\r\n\r\nNo DEM Config Profile opened.",
                    "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Exits only when removal reports false and recreation also fails. When removal
            // succeeds, recreation is not attempted here.
            if (WSOneIntegration.FolderManagement.RemoveDemConfigFolder(settings.RootPath) == false && !settings.RecreateDemConfigFolder())
            {
                Exit("An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                return;
            }

            using (var profileForm = new WSOneIntegration.ConfigProfileForm
            {
                FolderName = settings.RootPath,
                ProfileName = demConfigProfileName,
                IsExtract = true
            })
            {
                // On cancel the folder is recreated and the name cleared, so the refresh below
                // runs with no active profile instead of the file that was not opened.
                if (profileForm.ShowDialog(this) == DialogResult.Cancel)
                {
                    if (!settings.RecreateDemConfigFolder())
                    {
                        Exit("An error occurred while trying to manage the DEM Config Profile local folder.\r\n\r\nManagement Console will now exit.");
                        return;
                    }

                    demConfigProfileName = null;
                }

                RefreshAfterDemConfigProfileChange(demConfigProfileName, true);
            }
        }

        /// <summary>
        /// Writes back to the active profile only when one is set and HandleDirtyEditPane returns
        /// false. The refresh passes false as its second argument, unlike New and Open.
        /// </summary>
        private void commandSaveDemConfigProfile_Execute(object? sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(activeDemConfigProfile) && !editPane.HandleDirtyEditPane())
            {
                using var profileForm = new WSOneIntegration.ConfigProfileForm
                {
                    FolderName = settings.RootPath,
                    ProfileName = activeDemConfigProfile
                };

                if (profileForm.ShowDialog() == DialogResult.OK)
                {
                    RefreshAfterDemConfigProfileChange(activeDemConfigProfile, false);
                }
            }
        }
    }
}
