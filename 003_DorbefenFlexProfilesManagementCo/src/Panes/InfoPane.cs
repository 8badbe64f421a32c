/*
 * Shows one panel that is either a plain message, a feature's active state or a list of
 * configuration items stored as files in a folder, and runs the create, edit, duplicate, import,
 * export, remove, activate and where-used actions on that list. The main form calls the public
 * ShowList with the items and context, which records the item type, folder, tree and value map in
 * fields for every later action to read. Each action that changes files ends in UpdateList, which
 * asks the form to reload the list through form.SelectList and then selects the affected item by
 * its name again. Command availability is recomputed in listUemItems_SelectedIndexChanged from the
 * selection count and from CanEditCurrentList, so ShowList must set listItemType and folder before
 * any command runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Find;
using Dorbefen.FlexProfiles.ManagementConsole.ImportExport;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Panes
{
    /// <summary>
    /// Pane for all information pages, specialized for each page.
    /// </summary>
    internal class InfoPane : BasePane
    {
        #region constants

        /// <summary>
        /// disabled item foreground color
        /// </summary>
        private static readonly System.Drawing.Color DisabledColor = System.Drawing.Color.Silver;

        #endregion constants

        #region controls

        private readonly KryptonPanel panelInformation;
        private readonly KryptonPanel panelPathInfo;
        private readonly KryptonPanel panelItemList;
        private readonly KryptonLabel labelInfoConfigFileDescription;
        private readonly KryptonLabel labelInfoConfigFilePath;
        /// <summary>
        /// Header text on the page; it holds the intro message, the condition-set or NoAD
        /// explanation, or the feature's active state.
        /// </summary>
        private readonly WrappedLabel labelRootHeader; 
        private readonly WrappedLabel labelRootFooter;
        private readonly WinFormHelpers.KryptonGroupBox itemListBox;
        private readonly ListView listUemItems;
        /// <summary>
        /// The commands belong to the main form's ribbon; this pane keeps references only to attach
        /// handlers and to switch their Enabled state.
        /// </summary>
        private readonly KryptonCommand commandRefreshList;
        private readonly KryptonCommand commandGroupByTag;
        private readonly KryptonCommand commandCreate;
        private readonly KryptonCommand commandEdit;
        private readonly KryptonCommand commandDuplicate;
        private readonly KryptonCommand commandImport;
        private readonly KryptonCommand commandExport;
        private readonly KryptonCommand commandRemove;
        private readonly KryptonCommand commandWhereUsed;
        /// <summary>
        /// Context menu with two entries, Activate at index 0 and Deactivate at index 1; the
        /// Opening handler and EnableDisableUemSetting depend on this order and on these texts.
        /// </summary>
        private readonly ContextMenuStrip enableDisableMenu;

        #endregion controls

        #region private fields

        /// <summary>
        /// type of the items in the list
        /// </summary>
        private string listItemType;

        /// <summary>
        /// folder that contains the currently selected options
        /// </summary>
        private string folder;

        /// <summary>
        /// which column to sort
        /// </summary>
        private int sortColumn;

        /// <summary>
        /// sort order is descending if false
        /// </summary>
        private bool sortAscending = true;

        /// <summary>
        /// the features configuration ini tree view.
        /// </summary>
        private TreeView iniTreeView;
        
        /// <summary>
        /// Previously created valueMap to reduce new calls of valueMapCreator.
        /// </summary>
        private Dictionary<string, List<string>> valueMap;

        /// <summary>
        /// Maps each tag to its ListViewGroup; the empty string maps to the "No tag applied" group,
        /// so items without a tag still find a group.
        /// </summary>
        private Dictionary<string, ListViewGroup> listViewGroupMap;
        /// <summary>
        /// Drag-and-drop helper for the list; it is turned on only for the Shortcuts page, in the
        /// private ShowList(title).
        /// </summary>
        private readonly DragAndDrop dragAndDrop;
        /// <summary>
        /// Find helper bound to the list; it is refreshed after every reload so it works on the
        /// current items.
        /// </summary>
        private readonly ListViewFind listViewFind;
        /// <summary>
        /// Sub-item the tooltip was last shown for; it keeps the tooltip from being shown again on
        /// each mouse move over the same cell.
        /// </summary>
        private ListViewItem.ListViewSubItem lastHoveredSubItem;
        private ToolTip listUemItemsToolTip;

        /// <summary>
        /// selected leaft selectedTreeNode
        /// </summary>
        private string selectedTreeNode;

        /// <summary>
        /// True indicates that dialog should show version history page & the related ones.
        /// </summary>
        private bool showVersionHistoryPage;

        /// <summary>
        /// Indicates if multiple configs can be deleted at once based on the account & the 'MultiDelete' setting of registry.
        /// </summary>
        private bool enableMultiDelete;

        #endregion private fields

        #region initialisation

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="form">main form</param>
        public InfoPane(MainForm form)
            : base(form)
        {
            // Controls are taken from the form's existing layout by name; the names must match the
            // designer names, as the fields are filled only here.
            FindChildControl("panelInformation", out panelInformation);
            FindChildControl("panelPathInfo", out panelPathInfo);
            FindChildControl("panelItemList", out panelItemList);
            FindChildControl("itemListBox", out itemListBox);
            FindChildControl("labelInfoConfigFileDescription", out labelInfoConfigFileDescription);
            FindChildControl("labelInfoConfigFilePath", out labelInfoConfigFilePath);
            FindChildControl("labelRootHeader", out labelRootHeader);
            FindChildControl("labelRootFooter", out labelRootFooter);
            FindChildControl("listUemItems", out listUemItems);
            // The find helper is created only after listUemItems has been found, because it is
            // built around that list.
            this.listViewFind = ListViewFind.Create(this.listUemItems);

            // Handlers for these shared commands are attached once, at the end of the constructor.
            commandRefreshList = form.CommandRefreshList;
            commandGroupByTag = form.CommandGroupByTag;
            commandCreate = form.CommandCreate;
            commandEdit = form.CommandEdit;
            commandDuplicate = form.CommandDuplicate;
            commandImport = form.CommandImport;
            commandExport = form.CommandExport;
            commandRemove = form.CommandRemove;
            commandWhereUsed = form.CommandWhereUsed;

            // The menu is created before SetupContextMenu fills it; ShowList later attaches it to
            // the list only where items may be edited.
            enableDisableMenu = new ContextMenuStrip();
            SetupContextMenu();

            // One tooltip instance is reused for every Conditions and Comments cell.
            listUemItemsToolTip = new ToolTip();

            listUemItems.ColumnClick += listUemItems_ColumnClick;
            listUemItems.SelectedIndexChanged += listUemItems_SelectedIndexChanged;
            listUemItems.DoubleClick += (_, __) => EditSelectedItem();
            listUemItems.MouseMove += listUemItems_ShowToolTip;
            listUemItems.MouseLeave += (_, __) => listUemItem_HideToolTip();
            // Keyboard shortcuts on the list: Return edits, Delete removes, F5 reloads the list
            // through the form, and Ctrl+A selects every item.
            listUemItems.KeyDown += (_, e) =>
            {
                if (e.KeyCode == Keys.Return)
                    EditSelectedItem();
                else if (e.KeyCode == Keys.Delete)
                    RemoveSelectedItem();
                else if (e.KeyCode == Keys.F5)
                    form.SelectList();
                else if ((e.KeyCode == Keys.A) && (e.Control == true))
                {
                    // Each item is selected one by one; every change raises SelectedIndexChanged,
                    // which recomputes the command states.
                    foreach (ListViewItem item in listUemItems.Items)
                        item.Selected = true;
                }
            };
            
            // Drag-and-drop stays off until a Shortcuts list is shown.
            dragAndDrop = new DragAndDrop(listUemItems);

            // Refresh asks the form to reload the current list rather than redrawing the rows it
            // already has.
            commandRefreshList.Execute += (_, __) => form.SelectList();
            commandGroupByTag.Execute += (_, __) => ToggleGroupBy();
            commandRemove.Execute += (_, __) => RemoveSelectedItem();
            commandCreate.Execute += (_, __) => AddItem();
            commandEdit.Execute += (_, __) => EditSelectedItem();
            commandDuplicate.Execute += (_, __) => DuplicateSelectedItem();
            commandImport.Execute += (_, __) => Import();
            commandExport.Execute += (_, __) => ExportSelectedItem();
            commandWhereUsed.Execute += (_, __) => ShowWhereUsed();
        }

        #endregion initialisation

        #region context menu setup

        /// <summary>
        /// set up context menu
        /// </summary>
        private void SetupContextMenu()
        {
            // Both margins are hidden because the two entries use neither images nor check marks.
            enableDisableMenu.ShowImageMargin = enableDisableMenu.ShowCheckMargin = false;

            // Both entries share one handler, which tells them apart by their text.
            enableDisableMenu.Items.Add("Activate", null, EnableDisableUemSetting);
            enableDisableMenu.Items.Add("Deactivate", null, EnableDisableUemSetting);
            // When the menu opens, the entries are set from the current selection, so they never
            // offer an action that would change nothing.
            enableDisableMenu.Opening += (_, e) =>
            {
                // With nothing selected the menu does not open at all.
                e.Cancel = listUemItems.SelectedItems.Count == 0;
                if (e.Cancel) return;

                // Without edit rights the menu still opens, but both entries are disabled.
                if (!CanEditCurrentList())
                {
                    enableDisableMenu.Items[0].Enabled =  enableDisableMenu.Items[1].Enabled = false;
                    return;
                }

                // Stays null until the first selected item is seen, then holds true when that item
                // is not drawn in DisabledColor.
                bool? disabled = null;
                foreach (ListViewItem item in listUemItems.SelectedItems)
                {
                    if (disabled == null)
                    {
                        // The first item sets the state that all the other selected items are
                        // compared against.
                        disabled = item.ForeColor != DisabledColor;
                        continue;
                    }
                    // A mix of active and inactive items enables both entries, so either action
                    // applies to the whole selection.
                    if (disabled != (item.ForeColor != DisabledColor))
                    {
                        enableDisableMenu.Items[0].Enabled = enableDisableMenu.Items[1].Enabled = true;
                        return;
                    }
                }

                // All items in the same state: all shown active (true) enables only Deactivate,
                // and all shown greyed (false) enables only Activate.
                enableDisableMenu.Items[0].Enabled = disabled == false;
                enableDisableMenu.Items[1].Enabled = disabled == true;
            };
        }

        #endregion context menu setup

        #region info page

        /// <summary>
        /// hides information panel
        /// </summary>
        public void Hide()
        {
            // Only the outer panel is hidden; the list keeps its items until the next ShowList
            // call.
            panelInformation.Visible = false;
        }

        /// <summary>
        /// display intro page
        /// </summary>
        public void Show(String message)
        {
            // Intro page: the text is set, the list, path info and footer are hidden, and the
            // header and outer panel are shown.
            labelRootHeader.LabelText = message;
            panelItemList.Visible = false;
            panelPathInfo.Visible = false;
            labelRootFooter.Visible = false;
            panelInformation.Visible = true;
            HideTitleBar();
            labelRootHeader.Visible = false;   // Hide the item root settings
            labelRootHeader.Visible = true;
        }

        /// <summary>
        /// display list page
        /// </summary>
        private void ShowList(String title)
        {
            // Clears the old rows and hides the header, footer and path info before the
            // page-specific header text is chosen below.
            listUemItems.Items.Clear();
            labelRootFooter.Visible = labelRootHeader.Visible = panelPathInfo.Visible = false;
            panelItemList.Visible = true;

            itemListBox.Text = title;
            panelInformation.Visible = true;
            HideTitleBar();

            // Only these two titles show an explanation in the header; the Condition Sets wording
            // depends on the edition.
            if (title == "Condition Sets")
            {
                if (Edition.IsEnterprise)
                    labelRootHeader.LabelText = "Configure Condition Sets once and apply them within the Personalization, User Environment, Computer Environment and Application Migration features.";
                else
                    labelRootHeader.LabelText = "Configure Condition Sets once and apply them within the Personalization and User Environment features.";
                labelRootHeader.Visible = true;
            }
            else if (title == "NoAD Mode Configuration")
            {
                labelRootHeader.LabelText = "Settings defined in config file 'NoAD' are applied to all users. If the multiple configuration feature is enabled, other configuration files are processed subsequently.";
                labelRootHeader.Visible = true;
            }

            // On the Shortcuts page, files dropped on the list are passed to AddItem as creation
            // data.
            if (title == "Shortcuts")
            {
                // The filter accepts a ".lnk" file, or an ".appv" file only when FlexZip.CanZip is
                // true, since && binds tighter than ||; comparison ignores case, so "App.LNK"
                // passes.
                dragAndDrop.Enable(AddItem, 
                    f => f.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) ||
                         f.EndsWith(".appv", StringComparison.OrdinalIgnoreCase) && FlexZip.CanZip
                );
            }
            else dragAndDrop.Disable();
        }

        /// <summary>
        /// Display feature info page.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="featureEnabledGlobally"></param>
        public void ShowFeatureInfo(string title, bool featureEnabledGlobally)
        {
            // Builds "<title> is active." or "<title> is not active."; the item list box is
            // disabled when the feature is off, so its items cannot be used.
            labelRootHeader.LabelText = string.Format("{0} is {1}active.", title, featureEnabledGlobally ? string.Empty : "not ");
            labelRootHeader.Visible = true;
            itemListBox.Enabled = featureEnabledGlobally;
        }

        #endregion info page

        #region list

        /// <summary>
        /// display general settings, all folder based settings, condition sets
        /// </summary>
        public void ShowList(string title, string itemType, IList<ListItem> settings, 
            string folder, bool resetSortOrder, TreeView iniTreeView, Dictionary<string, List<string>> valueMap)
        {
            // The type, folder, tree, value map and tree node title are stored for every later
            // action; RemoveSelectedItem, EditSelectedItem and CanEditCurrentList all read them.
            listItemType = itemType;
            this.folder = folder;
            this.iniTreeView = iniTreeView;
            this.valueMap = valueMap;
            this.selectedTreeNode = title;
            this.enableMultiDelete = MainForm.Settings.MultiDelete;
            
            itemListBox.Enabled = true;
            // On the Application Blocking and Privilege Elevation pages, the label column also
            // shows the kind of rule.
            var showType = title == "Application Blocking";
            var showType2 = title == "Privilege Elevation";
            // The Agent Configuration list never shows a Conditions column, whatever the setting
            // says.
            var showConditionsComments = MainForm.Settings.ShowConditions && listItemType != "Agent Configuration";
            var showComments = MainForm.Settings.ShowComments;
            // The page is reset and the rows are cleared before the new rows are added.
            ShowList(title);

            try
            {
                // Layout and painting are held back while the rows are added, and the finally
                // block resumes them even if adding throws.
                listUemItems.SuspendLayout();
                listUemItems.BeginUpdate();
                // The sorter is removed so that each added row is not sorted on insert; SortList
                // sets it again after the loop.
                listUemItems.ListViewItemSorter = null;

                // Computer Environment Configuration and Dll Injection Exclusions only show their own settings
                settings = settings.Where(setting => (title == "Computer Environment Configuration" && string.Equals(setting.Name, "Computer", StringComparison.OrdinalIgnoreCase)) || 
                    (title == "Dll Injection Exclusions" && string.Equals(setting.Name, "DllInjection", StringComparison.OrdinalIgnoreCase)) ||
                    (title != "Computer Environment Configuration" && title != "Dll Injection Exclusions")).ToList();

                // The groups must exist before the loop, which looks each item's group up by its
                // tag.
                SetUpListViewGroups(settings);
                // The Conditions and Comments columns are added or removed first, so the column
                // order matches the sub-items the loop adds.
                ShowConditionsComments();

                // Sub-items are added in the order Name, Label, optional Conditions, optional
                // Comments, then Tag, which is the ListViewColumn order when both optional columns
                // are shown.
                foreach (ListItem setting in settings)
                {
                    ListViewItem item = new ListViewItem(setting.Name);

                    string text = setting.Label;
                    // The label gets the rule kind in brackets: a SubType of "hash" with label
                    // "Notepad" gives "Notepad (Hash-based)", and an empty label with any unlisted
                    // SubType gives "(Path-based)".
                    if (showType || showType2)
                    {
                        string showHash = "(Path-based)";
                        if (setting.SubType == "hash")
                            showHash = "(Hash-based)";
                        else if (setting.SubType == "publisher")
                            showHash = "(Publisher-based)";
                        else if (setting.SubType == "patharguments")
                            showHash = "(Argument-based)";
                        else if (setting.SubType == "elevatedtasks")
                            showHash = "(Elevated task)";
                        if (string.IsNullOrEmpty(text))
                            text = showHash;
                        else
                            text += " " + showHash;
                    }
                    // A Label sub-item is always added, even when its text is empty, so the Label
                    // column keeps index 1.
                    item.SubItems.Add(text);
                    if (showConditionsComments)
                    {
                        // The sub-item shows the first line only and keeps the full text in its
                        // Tag for the tooltip.
                        item.SubItems.Add(AddConditionsComments(setting.Conditions));
                    }
                    if (showComments)
                    {
                        item.SubItems.Add(AddConditionsComments(setting.Comments));
                    }
                    // The tag sub-item is added even while grouping hides the Tag column.
                    item.SubItems.Add(setting.Tag);
                    // The lookup uses the map that SetUpListViewGroups just built from these same
                    // settings.
                    item.Group = listViewGroupMap[setting.Tag];

                    // The grey colour also serves as the disabled state: the context menu and
                    // EnableDisableUemSetting read it back from ForeColor.
                    if (setting.Disabled)
                        item.ForeColor = DisabledColor;

                    listUemItems.Items.Add(item);
                }

                // Applies the group-by command's checked state: either groups are shown, or the
                // Tag column is shown.
                ToggleGroupBy();
            }
            finally
            {
                listUemItems.EndUpdate();
                listUemItems.ResumeLayout(true);
            }

            // Condition sets, agent configuration and lists that may not be edited get no
            // activate/deactivate menu.
            if (itemType == "Condition Set" || itemType == "Agent Configuration" || !CanEditCurrentList())
            {
                listUemItems.ContextMenuStrip = null;
                listUemItems.MultiSelect = true;
            }
            else
            {
                listUemItems.ContextMenuStrip = enableDisableMenu;
                listUemItems.MultiSelect = true;
            }

            // Called directly so the command states match the new list even when the selection
            // does not change.
            listUemItems_SelectedIndexChanged(null, null);

            // A new list starts sorted by Name in ascending order; otherwise the user's last sort
            // column and direction are kept.
            if (resetSortOrder)
            {
                sortColumn = (int)ListViewColumn.Name;
                sortAscending = true;
            }
            // Setting the sorter sorts the rows that were just added.
            SortList();
            listViewFind.Refresh();

            // Tells the form whether the new list may be edited, so its edit actions match this
            // pane.
            form.UpdateEditActionUi(CanEditCurrentList(), listItemType);
        }

        /// <summary>
        /// Adds column ListViewGroups, if they don't exist
        /// </summary>
        /// <param name="settings"></param>
        private void SetUpListViewGroups(IList<ListItem> settings)
        {
            // Collects each non-empty tag once; items with no tag fall into the catch-all group
            // added after the loop.
            var tags = new List<string>();
            foreach (ListItem setting in settings)
            {
                if (string.IsNullOrEmpty(setting.Tag)) continue;
                if (!tags.Contains(setting.Tag))
                    tags.Add(setting.Tag);
            }
            // Groups are added in sorted order: tags "b", "a" and "" give groups "a", "b", then
            // "No tag applied".
            tags.Sort();
            // The old groups and the old map are thrown away so that no group is left over from
            // the previous list.
            listUemItems.Groups.Clear();
            listViewGroupMap = new Dictionary<string, ListViewGroup>();
            foreach (var tag in tags)
            {
                ListViewGroup group = new ListViewGroup(tag, HorizontalAlignment.Left);
                listViewGroupMap.Add(tag, group);
                listUemItems.Groups.Add(group);
            }
            // The catch-all group is keyed by the empty string, so an item whose Tag is empty maps
            // to it.
            ListViewGroup group2 = new ListViewGroup("No tag applied", HorizontalAlignment.Left);
            listUemItems.Groups.Add(group2);
            listViewGroupMap.Add(string.Empty, group2);
            listUemItems.ShowGroups = true;
        }

        /// <summary>
        /// Toggles group by tags in ListView by.
        /// </summary>
        private void ToggleGroupBy()
        {
            // Grouping and the Tag column exclude each other: with groups shown the column is
            // removed, otherwise it is added back.
            listUemItems.ShowGroups = commandGroupByTag.Checked;
            var tagColumn = GetColumnFromList("Tag");
            if (listUemItems.ShowGroups)
            {
                if (tagColumn != null)
                    listUemItems.Columns.Remove(tagColumn);
                return;
            }

            // The Tag column is added only when it is missing, so toggling more than once never
            // adds it twice.
            if (tagColumn == null)
            {
                listUemItems.Columns.Add(new ColumnHeader { Text = "Tag", Width = 115 });
            }
        }

        /// <summary>
        /// Recomputes every list command from the selection count and the edit rights; ShowList
        /// also calls it after loading.
        /// </summary>
        private void listUemItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedCount = listUemItems.SelectedItems.Count;
            bool allowEdit = CanEditCurrentList();

            form.UpdateEditActionUi(allowEdit, listItemType);
            // Duplicate needs edit rights and exactly one selected item.
            commandDuplicate.Enabled = allowEdit && (selectedCount == 1);
            commandWhereUsed.Enabled = selectedCount == 1;
            // Remove needs edit rights and one item, or any non-empty selection when multi-delete
            // is enabled.
            commandRemove.Enabled = allowEdit && ((selectedCount == 1) || (enableMultiDelete && (selectedCount > 0)));
            // Edit and Export accept any non-empty selection; more than one item opens the
            // multi-select dialog or exports several files.
            commandEdit.Enabled = commandExport.Enabled = selectedCount > 0;

            // Condition sets and agent configuration are edited one at a time only.
            if (listItemType == "Condition Set")
            {
                commandEdit.Enabled = selectedCount == 1;
            }
            else if (listItemType == "Agent Configuration")
            {
                commandEdit.Enabled = selectedCount == 1;
                // These two pages hold at most one item, so Create is enabled only while the list
                // is empty and Duplicate is never enabled.
                if (selectedTreeNode == "Computer Environment Configuration" || selectedTreeNode == "Dll Injection Exclusions")
                {
                    commandDuplicate.Enabled = false;
                    commandCreate.Enabled = allowEdit && listUemItems.Items.Count == 0;
                }
            }

            // Makes the form redraw its ribbon group, so the changed Enabled states show at once.
            form.ForceRefreshRibbonGroupUem();
        }

        /// <summary>
        /// check if selected setting or condition set may be edited
        /// </summary>
        /// <returns></returns>
        private bool CanEditCurrentList()
        {
            // Maps the list's item type to an edit right; folder-based types pass the last segment
            // of the folder path, for example "Apps" from "C:\Root\Apps".
            switch (listItemType)
            {
                case "User Environment setting":
                    // The boolean tells the form whether the check is for a computer setting;
                    // Application Blocking and Privilege Elevation use the user form of the check.
                    return form.CanEditSettingType(false, System.IO.Path.GetFileName(folder));
                case "Computer Environment setting":
                    return form.CanEditSettingType(true, System.IO.Path.GetFileName(folder));
                case "Condition Set":
                    return form.CanEditScope(LockDown.AccessScope.ConditionSets);
                case "Application Migration setting":
                    return form.CanEditScope(LockDown.AccessScope.ApplicationMigration);
                case "Agent Configuration":
                    return form.CanEditScope(LockDown.AccessScope.AgentConfiguration);
                case "Application Blocking setting":
                case "Privilege Elevation setting":
                    return form.CanEditSettingType(false, System.IO.Path.GetFileName(folder));
            }

            // Item types not named in the switch are always editable.
            return true;
        }

        /// <summary>
        /// Checks if list selection is OK for deleting along thats more than one multi-delete is enabled.
        /// </summary>
        /// <returns>Create message for the selection.</returns>
        private bool CanDeleteSelection(out StringBuilder message)
        {
            // Returns false, with no message, when multi-delete is on and nothing is selected, or
            // when it is off and the count is not exactly one.
            var selectedCount = listUemItems.SelectedItems.Count;
            var multiOk = enableMultiDelete && selectedCount == 0;
            var singleOk = !enableMultiDelete && selectedCount != 1;
            
            if (multiOk || singleOk)
            {
                message = null;
                return false;
            }

            // The first selected item gives the name and label for the single-item wording.
            message = new StringBuilder();
            var item = listUemItems.SelectedItems[0];
            if (selectedCount > 1)
                message.AppendFormat("Delete the selected {0}{1}", listItemType, "s");
            else
            {
                // A single item gives "Delete <type> '<name>'", followed by its label in brackets
                // when the label is not empty.
                message.AppendFormat("Delete {0} '{1}'", listItemType, item.Text);
                if (!string.IsNullOrEmpty(item.SubItems[(int)ListViewColumn.Label].Text))
                    message.AppendFormat(" ('{0}')", item.SubItems[(int)ListViewColumn.Label].Text);
            }

            // The prompt mentions version history only when version history is turned on, since
            // only then is it deleted as well.
            if (MainForm.Settings.VersionHistory)
            {
                var itemString = selectedCount > 1 ? "their" : "its";
                message.AppendFormat(" along with {0} version history", itemString);
            }
            message.Append("?");
            return true;
        }

        /// <summary>
        /// remove selected FlexProfiles setting
        /// </summary>
        private void RemoveSelectedItem()
        {
            // Nothing is deleted without edit rights, even from the Delete key.
            if (!CanEditCurrentList()) return;

            // The limit is checked before the prompt: with a limit of 50, selecting 51 items only
            // shows a warning.
            var multiDeleteLimit = MainForm.Settings.MultiDeleteLimit;
            if (enableMultiDelete && listUemItems.SelectedItems.Count > multiDeleteLimit)
            {
                MessageBox.Show($"You can delete up to {multiDeleteLimit} config files at a time.", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            StringBuilder message;
            // CanDeleteSelection both checks the selection and builds the prompt text.
            if (!CanDeleteSelection(out message)) return;
            
            Dictionary<string, string> failedDeletes = new Dictionary<string, string>();
            String windowTitle = string.Format("Delete {0}{1}?", listItemType, listUemItems.SelectedItems.Count > 1 ? "s" : "");
            // The default button is Cancel, so pressing Enter on the prompt does not delete
            // anything.
            if (MessageBox.Show(message.ToString(),
                 windowTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                var total = listUemItems.SelectedItems.Count;
                var current = 0;
                
                // The names are copied into a list before the work starts, so the delete loop
                // works on plain strings rather than on the ListView.
                var selectedItems = new List<string>(listUemItems.SelectedItems.Count);
                foreach (ListViewItem item in listUemItems.SelectedItems)
                    selectedItems.Add(item.Text);

                var deletedItems = new List<string>();
                // The dialog is given the total count so its progress can run from 1 to total.
                using (ProgressDialog dialog = new ProgressDialog("Deleting...", total))
                {
                    // Each name is deleted in turn; a failure is recorded in failedDeletes and the
                    // loop goes on with the next name.
                    dialog.Worker.DoWork += (s, e) =>
                    {
                        foreach (var text in selectedItems)
                        {
                            // The list shows the file name without extension; the setting itself
                            // is "<name>.xml" in the folder.
                            var filePath = Path.Combine(folder, text);
                            var filePathXml = filePath + ".xml";

                            // The counter is raised before reporting, so the messages run "(1/3)",
                            // "(2/3)", "(3/3)".
                            dialog.ReportProgress(++current, $"Deleting '{text}' ({current}/{total})...");

                            try
                            {
                                // A condition set that other settings still reference is not
                                // deleted; it is listed as failed with the reason instead.
                                if (listItemType == "Condition Set")
                                {
                                    ConditionSetUsage conditionSetUsage = new ConditionSetUsage(text, MainForm.Settings);
                                    if (conditionSetUsage.Collect(null) && conditionSetUsage.References.Count > 0)
                                    {
                                        failedDeletes[text] = "In use by other settings";
                                        continue;
                                    }
                                }

                                // Only the ".xml" delete decides success; once it returns, the
                                // item is counted as deleted and logged.
                                System.IO.File.Delete(filePathXml);
                                Changelog.LogChange(filePathXml, Changelog.ChangeEvent.Deleted);
                                deletedItems.Add(text);

                                // The related ".zip", ".comments" and ".FlexMigrate" files are
                                // deleted afterwards, and any error there is ignored, so the item
                                // still counts as deleted.
                                try
                                {
                                    System.IO.File.Delete(filePath + ".zip");
                                    System.IO.File.Delete(filePath + ".comments");
                                    System.IO.File.Delete(filePath + ".FlexMigrate");
                                }
                                catch
                                {                                  
                                }

                                MainForm.TelemetryManager.TrackDelete();

                                // With version history on, the stored history of the deleted file
                                // is removed as well.
                                if (MainForm.Settings.VersionHistory)
                                {
                                    FileVersionDeleter.DeleteVersioningHistoryForConfigFile(MainForm.Settings.RootPath, filePathXml);
                                }

                            }
                            catch (Exception ex)
                            {
                                // The exception message is stored under the item's name and shown
                                // in the error dialog afterwards.
                                failedDeletes[text] = ex.Message;
                            }
                        }
                    };

                    // When the work is done, only the rows whose files were deleted are removed;
                    // failed rows stay in the list.
                    dialog.Worker.RunWorkerCompleted += (s, e) => {
                        // Remove all successfully deleted items from the list.
                        foreach (string text in deletedItems)
                        {
                            // Rows are found by exact name text starting at index 0; a name
                            // already gone from the list is skipped.
                            var item = listUemItems.FindItemWithText(text, false, 0, false);
                            if (item != null)
                                listUemItems.Items.Remove(item);
                        }
                        dialog.DialogResult = DialogResult.OK;
                        dialog.Close();
                    };
                    dialog.ShowDialog();
                }
                
                // All failures are shown together in one dialog after the progress dialog has
                // closed.
                if (failedDeletes.Any())
                {
                    using (DeleteError failures = new DeleteError(listItemType, failedDeletes))
                    {
                        failures.ShowDialog();
                    }
                }

                // On the single-item pages, removing the only item enables Create again, since the
                // selection handler had disabled it while an item existed.
                if (selectedTreeNode == "Computer Environment Configuration" || selectedTreeNode == "Dll Injection Exclusions")
                {
                    if (listUemItems.Items.Count == 0)
                        commandCreate.Enabled = true;
                }
            }
            // Focus goes back to the list whether or not the delete went ahead.
            listUemItems.Focus();
        }

        /// <summary>
        /// Edit selected FlexProfiles settings (folder based), UEM setting or version history (if showVersionHistory = true).
        /// </summary>
        private void EditSelectedItem(String version1 = null, String version2 = null)
        {
            // Guard on the command state, so double-click, Return and SelectFile all follow the
            // same rules as the ribbon.
            if (commandEdit.Enabled == false) return;

            try
            {
                // A single item opens the setting dialog with previous/next navigation; more than
                // one opens MultiSelectDialog.
                if (listUemItems.SelectedItems.Count == 1)
                {
                    MainForm.TelemetryManager.TrackRead();
                    bool firstCall = false;
                    bool showingFirstItem = false;
                    bool showingLastItem = false;
                    bool versionHistoryRequested = false;
                    // Remembers whether the version history page was requested, so the two
                    // requested versions apply only to the first dialog.
                    bool showVersionHistoryPageFirstCall = showVersionHistoryPage;

                    // One pass per dialog; the loop ends when PrevOrNext reports that the user did
                    // not move to another item.
                    while (true)
                    {
                        // The item is read from the current selection on each pass, because
                        // PrevOrNext and the list reload can change which item is selected.
                        ListViewItem item = listUemItems.SelectedItems[0];
                        using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTreeView, item.Text, selectedTreeNode))
                        {
                            dialog.ValueMap = this.valueMap;

                            // Saving is turned off when the user lacks the matching right; the
                            // checks mirror those in CanEditCurrentList.
                            if (listItemType == "User Environment setting" || listItemType == "Computer Environment setting" || listItemType == "Application Blocking setting" || listItemType == "Privilege Elevation setting")
                            {
                                bool isCompSetting = listItemType == "Computer Environment setting";
                                var folderName = System.IO.Path.GetFileName(folder);
                                dialog.DisableSave = !form.CanEditSettingType(isCompSetting, folderName);
                            }
                            else if (listItemType == "Condition Set")
                            {
                                dialog.DisableSave = !form.CanEditScope(LockDown.AccessScope.ConditionSets);
                            }
                            else if (listItemType == "Application Migration setting")
                            {
                                dialog.DisableSave = !form.CanEditScope(LockDown.AccessScope.ApplicationMigration);
                            }
                            else if (listItemType == "Agent Configuration")
                            {
                                dialog.DisableSave = !form.CanEditScope(LockDown.AccessScope.AgentConfiguration);
                            }

                            // Next is offered unless the item is the last in the list, and
                            // Previous unless it is the first.
                            dialog.ShowNextPrev(!ListViewHelpers.IsLastItem(item), !ListViewHelpers.IsFirstItem(item), firstCall, showingFirstItem, showingLastItem, showVersionHistoryPage);

                            // The name is captured before the dialog opens, so a rename can be
                            // detected after a save.
                            var name = dialog.FileName;
                            // A version creator exists only when version history is on; it is
                            // built before the dialog opens, with the path as it is before the
                            // edit.
                            FileVersionCreator versionCreator = null;
                            if (MainForm.Settings.VersionHistory)
                            {
                                versionCreator = new FileVersionCreator(MainForm.Settings.RootPath, Path.Combine(folder, name + ".xml"), MainForm.Settings.MaxVersions, true);
                            }

                            // The requested versions are passed only on the first dialog opened by
                            // SelectFile.
                            if (showVersionHistoryPage && showVersionHistoryPageFirstCall)
                                dialog.SetVersionsToSelect(version1, version2);

                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                MainForm.TelemetryManager.TrackUpdate();

                                // The list is reloaded and the saved item selected by its possibly
                                // new name; the selected item is then read again for PrevOrNext.
                                UpdateList(dialog.FileName);
                                item = listUemItems.SelectedItems[0];
                                if (versionCreator != null)
                                {
                                    // The new path is passed only when the file was renamed, for
                                    // example "A" to "B" gives "<folder>\B.xml"; an unchanged name
                                    // passes an empty string.
                                    var file = name != dialog.FileName ? Path.Combine(folder, dialog.FileName + ".xml") : string.Empty;
                                    versionCreator.CreateVersion(file);
                                }
                            }

                            // The version parameters are cleared, so moving to the next or
                            // previous item opens a normal dialog.
                            showVersionHistoryPageFirstCall = false;
                            version2 = null;
                            version1 = null;

                            // PrevOrNext updates the navigation flags by ref, and those flags
                            // drive ShowNextPrev on the next pass.
                            if (!dialog.PrevOrNext(item, ref firstCall, ref showingFirstItem, ref showingLastItem, ref versionHistoryRequested))
                                break;
                        }
                    }
                }
                else
                {
                    // Several selected items are handed to MultiSelectDialog with the current
                    // folder.
                    using (var dialog = new MultiSelectDialog(folder, listUemItems.SelectedItems))
                    {
                        dialog.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any error while opening or saving is shown as a message instead of being passed
                // on to the caller.
                MessageBox.Show($"Error: {exception.Message}", "Error");
            }
        }

        /// <summary>
        /// duplicate selected UEM setting
        /// </summary>
        private void DuplicateSelectedItem()
        {
            try
            {
                // Duplicating works only on a single selection; otherwise nothing happens.
                if (listUemItems.SelectedItems.Count == 1)
                {
                    using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForDuplicate(folder, iniTreeView, listUemItems.SelectedItems[0].Text, selectedTreeNode))
                    {
                        dialog.ValueMap = this.valueMap;

                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            MainForm.TelemetryManager.TrackCreate();

                            UpdateList(dialog.FileName);
                            // The copy starts its own version history with a first version; the
                            // empty string means there is no rename to record.
                            if (MainForm.Settings.VersionHistory)
                            {
                                var versionCreator = new FileVersionCreator(MainForm.Settings.RootPath, Path.Combine(folder, dialog.FileName + ".xml"), MainForm.Settings.MaxVersions, false);
                                versionCreator.CreateVersion("");
                            }
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                MessageBox.Show($"Error: {exception.Message}", "Error");
            }
        }

        /// <summary>
        /// export selected FlexProfiles setting
        /// </summary>
        private void ExportSelectedItem()
        {
            if (listUemItems.SelectedItems.Count > 0)
            {
                // Export runs in a restricted mode when the list may not be edited or the user
                // lacks the Export right.
                using (ExportItem exporter = new ExportItem(form.IsLockedDown, !CanEditCurrentList() || !form.CanEditScope(LockDown.AccessScope.Export)))
                {
                    var files = new List<string>();
                    // Paths are built without an extension; the related extension for this folder
                    // is passed to the exporter separately.
                    foreach (ListViewItem item in listUemItems.SelectedItems)
                        files.Add(Path.Combine(folder, item.Text));

                    exporter.ExportFlexRepositoryFiles(MainForm.Settings, files, ImportExport.ImportExport.GetRelatedFileExtension(folder));
                }
            }
        }

        /// <summary>
        /// import a FlexProfiles setting
        /// </summary>
        private void Import()
        {
            if (!CanEditCurrentList()) return;
            using (ImportItem importer = new ImportItem(form.IsLockedDown))
            {
                // The singular item name for the import dialog comes from the command's Tag, with
                // "item" used when the Tag is not a string.
                var singularItem = commandImport.Tag as string ?? "item";
                // The list is reloaded only when the import reports success.
                if (importer.ImportFlexRepositoryFiles(MainForm.Settings, folder, singularItem))
                    form.SelectList();
            }
        }

        /// <summary>
        /// Add FlexProfiles setting.
        /// </summary>
        private void AddItem(object creationData = null)
        {
            if (!CanEditCurrentList()) return;
            try
            {
                // The add dialog is opened with the main form as owner; creationData carries
                // dropped shortcut files from drag-and-drop and is null otherwise.
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForAdd(folder, iniTreeView, selectedTreeNode))
                {
                    dialog.ValueMap = this.valueMap;
                    dialog.CreationData = creationData;
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        UpdateList(dialog.FileName);
                        MainForm.TelemetryManager.TrackCreate();
                        // A new item gets a first version right away when version history is on.
                        if (MainForm.Settings.VersionHistory)
                        {
                            var versionCreator = new FileVersionCreator(MainForm.Settings.RootPath, Path.Combine(folder, dialog.FileName + ".xml"), MainForm.Settings.MaxVersions, false);
                            versionCreator.CreateVersion("");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show($"Error: {exception.Message}", "Error");
            }
        }

        /// <summary>
        /// Only the first selected item is looked up, even when several are selected; the command
        /// itself is enabled only for a single selection.
        /// </summary>
        private void ShowWhereUsed()
        {
            if (listUemItems.SelectedItems.Count == 0)
                return;

            try
            {
                using (ConditionSetUsageDialog dialog = new ConditionSetUsageDialog(listUemItems.SelectedItems[0].Text, MainForm.Settings))
                {
                    dialog.ShowDialog();
                    listUemItems.Focus();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show($"Error: {exception.Message}", "Error");
            }
        }

        /// <summary>
        /// Reloads the list through the form, then scrolls to and focuses the item whose text
        /// matches itemToSelect exactly; with selectItem false the item is focused but left
        /// unselected.
        /// </summary>
        private void UpdateList(string itemToSelect, Boolean selectItem = true)
        {
            form.SelectList();

            if (listUemItems.Items.Count > 0)
            {
                // The search starts at index 0 and matches whole text only, so "App" does not
                // match "App2".
                ListViewItem item = listUemItems.FindItemWithText(itemToSelect, false, 0, false);
                if (item != null)
                {
                    listUemItems.EnsureVisible(item.Index);
                    item.Selected = selectItem; 
                    item.Focused = true;
                }
            }
        }

        /// <summary>
        /// Selects a file by name and, when both versions are given, opens its editor on the
        /// version history page.
        /// </summary>
        public void SelectFile(string fileName, string version1 = null, String version2 = null)
        {
            UpdateList(fileName);
            listUemItems.Focus();

            // showVersionHistoryPage is true only while this EditSelectedItem call runs, so later
            // edits open normally.
            if (!String.IsNullOrEmpty(version1) && !String.IsNullOrEmpty(version2))
            {
                this.showVersionHistoryPage = true;
                EditSelectedItem(version1, version2);
                this.showVersionHistoryPage = false;
            }      
        }

        /// <summary>
        /// Runs for both menu entries: Deactivate disables the selected settings and Activate
        /// enables them.
        /// </summary>
        private void EnableDisableUemSetting(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null || listUemItems.SelectedItems.Count == 0)
                return;

            // True means deactivate; the same value is passed to SettingsFile.EnableDisable as the
            // disabled state.
            var whatToDo = menuItem.Text == "Deactivate";
            foreach (ListViewItem selected in listUemItems.SelectedItems)
            {
                // Only items whose state would change are written: Deactivate on a grey item
                // compares true with true and is skipped.
                if ((selected.ForeColor == DisabledColor) != whatToDo)
                    SettingsFile.EnableDisable(folder, selected.Text, whatToDo);
            }

            // The first selected name is read before the reload; that item is then focused but not
            // selected.
            UpdateList(listUemItems.SelectedItems[0].Text, false);
        }


        #endregion list

        #region list sort

        /// <summary>
        /// user clicked on a column header -> sort list
        /// </summary>
        private void listUemItems_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again reverses the direction; clicking another column
            // sorts it ascending.
            if (e.Column == sortColumn)
                sortAscending = !sortAscending;
            else
            {
                sortColumn = e.Column;
                sortAscending = true;
            }
            SortList();
        }

        /// <summary>
        /// sort FlexProfiles setting list
        /// </summary>
        private void SortList()
        {
            // The column and direction come from fields, so a reload with resetSortOrder false
            // keeps the user's sort.
            listUemItems.ListViewItemSorter = ListViewHelpers.Sort(listUemItems, sortColumn, sortAscending);
        }

        private void listUemItem_MouseLeave()
        {
            listUemItem_HideToolTip();
        }
        
        /// <summary>
        /// Hides the tooltip and forgets the last cell, so the next hover over any cell shows the
        /// tooltip again.
        /// </summary>
        private void listUemItem_HideToolTip()
        {
            if (listUemItems != null)
            {
                listUemItemsToolTip.Hide(listUemItems);
                lastHoveredSubItem = null;
            }
        }

        /// <summary>
        /// Shows the full Conditions or Comments text under the hovered cell; the cell itself shows
        /// only the first line.
        /// </summary>
        private void listUemItems_ShowToolTip(object sender, MouseEventArgs e)
        {
            var item = listUemItems.GetItemAt(e.X, e.Y);
            var hiTest = listUemItems.HitTest(e.X, e.Y);
            // The column is found from the sub-item's index within its row, which assumes sub-item
            // and column indexes line up; -1 means no sub-item was hit.
            var i = hiTest.Item != null && hiTest.SubItem != null ? hiTest.Item.SubItems.IndexOf(hiTest.SubItem) : -1;
            bool showToolTip = false;
            string toolTipText = string.Empty;
            ListViewItem.ListViewSubItem conditionsCommentsSubItem = null;

            if (item != null && i != -1)
            {
                // Only cells under the "Conditions" or "Comments" headers give a tooltip; their
                // Tag holds the full text.
                var columnHeadName = listUemItems.Columns[i].Text;
                if (columnHeadName.Equals("Conditions") || columnHeadName.Equals("Comments"))
                {
                    conditionsCommentsSubItem = item.SubItems[i];
                    toolTipText = conditionsCommentsSubItem.Tag as string;

                    if (!string.IsNullOrEmpty(toolTipText))
                    {
                        showToolTip = true;
                    }
                }
            }

            if (showToolTip)
            {
                // The tooltip is shown only on entering a new cell, so it does not restart on
                // every mouse move; it stays for 10 seconds.
                if (!ReferenceEquals(conditionsCommentsSubItem, this.lastHoveredSubItem))
                    listUemItemsToolTip.Show(toolTipText, listUemItems,
                        new System.Drawing.Point(conditionsCommentsSubItem.Bounds.Left,
                            conditionsCommentsSubItem.Bounds.Bottom), 10000);
            }
            else
            {
                listUemItem_HideToolTip();
            }

            // The hovered cell is recorded even when it is null, so leaving a cell resets the
            // state.
            if (!ReferenceEquals(conditionsCommentsSubItem, this.lastHoveredSubItem))
                this.lastHoveredSubItem = conditionsCommentsSubItem;
        }

        #endregion list sort

        /// <summary>
        /// configured columns of lists ('Conditions' and 'Comments').
        /// </summary>
        private void ShowConditionsComments()
        {
            // conditions column
            ColumnHeader conditionsColumn = this.GetColumnFromList("Conditions");

            // Agent configuration page doesn't have condition columns
            if ((MainForm.Settings.ShowConditions) && (this.listItemType != "Agent Configuration"))
            {
                // The column is created only when missing, at display position 2, right after Name
                // and Label.
                if (conditionsColumn == null)
                {
                    conditionsColumn = new ColumnHeader
                    {
                        Text = "Conditions",
                        Width = 200,
                        DisplayIndex = (int)ListViewColumn.Conditions
                    };

                    this.AddColumn(conditionsColumn);
                }
            }
            else
            {
                // Turning the setting off removes the column, so ShowList adds no sub-item for it
                // either.
                if (conditionsColumn != null)
                    listUemItems.Columns.Remove(conditionsColumn);
            }

            // comments column
            ColumnHeader commentsColumn = this.GetColumnFromList("Comments");

            if (MainForm.Settings.ShowComments)
            {
                if (commentsColumn == null)
                {
                    // The Conditions column is looked up again, because the first block may have
                    // just added or removed it.
                    conditionsColumn = this.GetColumnFromList("Conditions");

                    // determine position depending on "Conditions" column (Left or Right)
                    int physicalIndex = conditionsColumn == null ?
                        (int)ListViewColumn.Conditions : (int)ListViewColumn.Comments;

                    // Comments goes to position 2 when there is no Conditions column, and to
                    // position 3 after it when there is one.
                    commentsColumn = new ColumnHeader
                    {
                        Text = "Comments",
                        Width = 200,
                        DisplayIndex = physicalIndex
                    };

                    this.AddColumn(commentsColumn);
                }
            }
            else
            {
                if (commentsColumn != null)
                    listUemItems.Columns.Remove(commentsColumn);
            }
        }

        /// <summary>
        /// Inserts the column at its DisplayIndex when enough columns exist, otherwise appends it;
        /// with Name and Label only, a column with DisplayIndex 2 is appended as the third column.
        /// </summary>
        private void AddColumn(ColumnHeader columnHeader)
        {
            if (
                this.listUemItems.Columns.Count > 
                columnHeader.DisplayIndex    
               )
                this.listUemItems.Columns.Insert(columnHeader.DisplayIndex, columnHeader);
            else
                this.listUemItems.Columns.Add(columnHeader);
        }

        /// <summary>
        /// find column based on columnHeader.text property.
        /// </summary>
        /// <param name="columnText">value of columHeader.text property</param>
        private ColumnHeader GetColumnFromList(string columnText)
        {
            // Matching is exact and case-sensitive on the header text; null means the column is
            // not shown.
            var conditionsColumn = this.listUemItems.Columns.Cast<ColumnHeader>()
                .FirstOrDefault(column => column.Text.Equals(columnText));
            return conditionsColumn;
        }

        /// <summary>
        /// Builds a cell that shows the first line of the text followed by "..." and keeps the full
        /// text in Tag for the tooltip.
        /// </summary>
        private ListViewItem.ListViewSubItem AddConditionsComments(string renderedText)
        {
            var listViewSubItem = new ListViewItem.ListViewSubItem();
            // Text and Tag both start as the full text; only multi-line text is shortened
            // afterwards.
            listViewSubItem.Tag = listViewSubItem.Text = renderedText;

            if (!String.IsNullOrEmpty(renderedText))
            {
                // "A" + NewLine + "B" gives the cell text "A..."; single-line or empty text stays
                // as it is.
                var posOfNewLine = renderedText.IndexOf(Environment.NewLine);
                if (posOfNewLine >= 0)
                    listViewSubItem.Text = renderedText.Substring(0, posOfNewLine) + "...";
            }

            return listViewSubItem;
        }

        /// <summary>
        /// item of list with FlexProfiles settings, usual condition sets or general settings
        /// </summary>
        public class ListItem
        {
            /// <summary>
            /// Name is the file name without extension; it is the first column and the key for
            /// edit, remove and reselection.
            /// </summary>
            public string Name { get; set; }
            public string Label { get; set; }
            public string Tag { get; set; }
            public string Conditions { get; set; }
            public string Comments { get; set; }
            public string SubType { get; set; }
            /// <summary>
            /// Disabled items are drawn in DisabledColor, which later code reads back to know their
            /// state.
            /// </summary>
            public bool Disabled { get; set; }
        }

        /// <summary>
        /// item columns
        /// </summary>
        enum ListViewColumn
        {
            /// <summary>
            /// Sub-item indexes of a row; Conditions and Comments hold these positions only when
            /// both columns are shown.
            /// </summary>
            Name = 0,
            Label = 1,
            Conditions = 2,
            Comments = 3,
            Tag = 4
        }

    }
}
