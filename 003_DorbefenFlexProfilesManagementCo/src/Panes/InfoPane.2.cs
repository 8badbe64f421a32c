/*
 * Shows either a plain message or a sortable, groupable list of configuration items stored as
 * files in one folder, and drives the create, edit, duplicate, import, export, remove and
 * activate/deactivate actions on them. The public ShowList fills the list from ListItem records
 * and stores the folder, item type, tree-node title and value map; every later action reads this
 * shared state, so ShowList must run before any command is used. Edits go through
 * UemSettingsDialog, after which UpdateList asks the main form to reload the list and reselects
 * the affected item. When version history is on, saves and deletes also create or remove stored
 * versions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Find;
using Dorbefen.FlexProfiles.ManagementConsole.ImportExport;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.ListViewDragAndDrop;
using Renvivan.DEM.Changelog;
using ComponentFactory.Krypton.Toolkit;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.Panes
{
    /// <summary>
    /// Pane bound to controls located by name in the constructor. Its command handlers are attached
    /// to commands owned by the main form, so they fire only while those commands are enabled, and
    /// this pane's selection handler sets that enabled state.
    /// </summary>
    internal class InfoPane : BasePane
    {
        private readonly KryptonPanel panelInformation;
        private readonly KryptonPanel panelPathInfo;
        private readonly KryptonPanel panelItemList;
        private readonly KryptonLabel labelInfoConfigFileDescription;
        private readonly KryptonLabel labelInfoConfigFilePath;
        private readonly WrappedLabel labelRootHeader;
        private readonly WrappedLabel labelRootFooter;
        private readonly KryptonGroupBox itemListBox;
        private readonly ListView listUemItems;

        private readonly KryptonCommand commandRefreshList;
        private readonly KryptonCommand commandGroupByTag;
        private readonly KryptonCommand commandCreate;
        private readonly KryptonCommand commandEdit;
        private readonly KryptonCommand commandDuplicate;
        private readonly KryptonCommand commandImport;
        private readonly KryptonCommand commandExport;
        private readonly KryptonCommand commandRemove;
        private readonly KryptonCommand commandWhereUsed;

        private readonly ContextMenuStrip enableDisableMenu;
        /// <summary>
        /// Singular item-type name, such as "Condition Set" or "Agent Configuration". It selects
        /// per-type rules and is also used in the delete prompts.
        /// </summary>
        private string listItemType;
        /// <summary>
        /// Folder holding the item files. A file path is built as folder plus the item's list text
        /// plus an extension such as ".xml".
        /// </summary>
        private string folder;
        /// <summary>
        /// Index of the column last sorted on; listUemItems_ColumnClick and ShowList keep it and
        /// sortAscending together.
        /// </summary>
        private int sortColumn;
        private bool sortAscending = true;
        private TreeView iniTreeView;
        /// <summary>
        /// Handed unchanged to every settings dialog this pane opens.
        /// </summary>
        private Dictionary<string, List<string>> valueMap;
        /// <summary>
        /// Maps each tag to its list group; the empty string maps to the "No tag applied" group.
        /// SetUpListViewGroups rebuilds it for every ShowList.
        /// </summary>
        private Dictionary<string, ListViewGroup> listViewGroupMap;
        private readonly DragAndDrop dragAndDrop;
        private readonly ListViewFind listViewFind;
        /// <summary>
        /// An item's text colour is the only record in the list of whether it is deactivated. Both
        /// the context menu and EnableDisableUemSetting compare against this value.
        /// </summary>
        private static readonly Color DisabledColor = Color.Silver;

        /// <summary>
        /// Sub-item positions when conditions and comments are both shown. The code uses Label to
        /// index sub-items and Conditions and Comments as display positions for inserted columns.
        /// </summary>
        private enum ListViewColumn
        {
            Name = 0,
            Label = 1,
            Conditions = 2,
            Comments = 3,
            Tag = 4,
        }

        /// <summary>
        /// Sub-item whose tooltip is currently showing, so moving within the same cell does not
        /// show it again.
        /// </summary>
        private ListViewItem.ListViewSubItem lastHoveredSubItem;
        private ToolTip listUemItemsToolTip;
        /// <summary>
        /// Title of the tree node whose list is shown; it also picks the dialog and the
        /// Computer/Dll Injection special cases.
        /// </summary>
        private string selectedTreeNode;
        /// <summary>
        /// True only while SelectFile runs EditSelectedItem, so the dialog opens on its version
        /// history page.
        /// </summary>
        private bool showVersionHistoryPage;
        /// <summary>
        /// Snapshot of the multi-delete setting taken at each ShowList; it governs Remove's
        /// enabling and the deletion checks.
        /// </summary>
        private bool enableMultiDelete;

        public InfoPane(MainForm form)
            : base(form)
        {
            // Each control is looked up by its name and must exist under these exact names.
            FindChildControl("panelInformation", out panelInformation);
            FindChildControl("panelPathInfo", out panelPathInfo);
            FindChildControl("panelItemList", out panelItemList);
            FindChildControl("itemListBox", out itemListBox);
            FindChildControl("labelInfoConfigFileDescription", out labelInfoConfigFileDescription);
            FindChildControl("labelInfoConfigFilePath", out labelInfoConfigFilePath);
            FindChildControl("labelRootHeader", out labelRootHeader);
            FindChildControl("labelRootFooter", out labelRootFooter);
            FindChildControl("listUemItems", out listUemItems);
            // The find helper is attached to the list and refreshed at the end of each ShowList.
            listViewFind = ListViewFind.Create(listUemItems);

            commandRefreshList = form.CommandRefreshList;
            commandGroupByTag = form.CommandGroupByTag;
            commandCreate = form.CommandCreate;
            commandEdit = form.CommandEdit;
            commandDuplicate = form.CommandDuplicate;
            commandImport = form.CommandImport;
            commandExport = form.CommandExport;
            commandRemove = form.CommandRemove;
            commandWhereUsed = form.CommandWhereUsed;

            // One shared Activate/Deactivate menu, assigned to the list only for item types other
            // than Condition Set and Agent Configuration.
            enableDisableMenu = new ContextMenuStrip();
            SetupContextMenu();

            listUemItemsToolTip = new ToolTip();

            listUemItems.ColumnClick += listUemItems_ColumnClick;
            listUemItems.SelectedIndexChanged += listUemItems_SelectedIndexChanged;
            // Double-click and Return both go through EditSelectedItem, which does nothing unless
            // the Edit command is enabled.
            listUemItems.DoubleClick += (_, __) => { EditSelectedItem(); };
            listUemItems.MouseMove += listUemItems_ShowToolTip;
            listUemItems.MouseLeave += (_, __) => { listUemItem_HideToolTip(); };
            listUemItems.KeyDown += (_, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    EditSelectedItem();
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    // Delete runs the same checks as the Remove command: multi-delete limit,
                    // selection rules, then confirmation.
                    RemoveSelectedItem();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    // refresh menu
                    form.SelectList(false);
                }
                else if (e.KeyCode == Keys.A && e.Control)
                {
                    // select all
                    foreach (ListViewItem item in listUemItems.Items) item.Selected = true;
                }
            };

            // Drag and drop starts out built but is switched on only for the Shortcuts list, in
            // ShowList(title).
            dragAndDrop = new DragAndDrop(listUemItems);

            #region command

            // Refresh reloads through the main form rather than through this pane; the form is
            // expected to call ShowList back.
            commandRefreshList.Execute += (_, __) => { form.SelectList(false); };
            commandGroupByTag.Execute += (_, __) => { ToggleGroupBy(); };
            commandRemove.Execute += (_, __) => { RemoveSelectedItem(); };
            // A null creationData means a normal add. Drag and drop passes the dropped data
            // through the same AddItem.
            commandCreate.Execute += (_, __) => { AddItem(null); };
            commandEdit.Execute += (_, __) => { EditSelectedItem(); };
            commandDuplicate.Execute += (_, __) => { DuplicateSelectedItem(); };
            commandImport.Execute += (_, __) => { Import(); };
            commandExport.Execute += (_, __) => { ExportSelectedItem(); };
            commandWhereUsed.Execute += (_, __) => { ShowWhereUsed(); };

            #endregion
        }

        /// <summary>
        /// Both entries share EnableDisableUemSetting, which tells them apart by their text, so the
        /// labels "Activate" and "Deactivate" must stay as they are.
        /// </summary>
        private void SetupContextMenu()
        {
            enableDisableMenu.ShowImageMargin = enableDisableMenu.ShowCheckMargin = false;
            enableDisableMenu.Items.Add("Activate", null, EnableDisableUemSetting);
            enableDisableMenu.Items.Add("Deactivate", null, EnableDisableUemSetting);
            enableDisableMenu.Opening += (_, e) =>
                                             {
                                                 // With nothing selected the menu does not open at
                                                 // all.
                                                 e.Cancel = listUemItems.SelectedItems.Count == 0;

                                                 if (!e.Cancel)
                                                 {
                                                     // Holds the state of the first selected item. If any
                                                     // later item differs, both entries are enabled and
                                                     // the loop stops early.
                                                     bool? enabled = null;
                                                     foreach (ListViewItem item in listUemItems.SelectedItems)
                                                     {
                                                         if (!enabled.HasValue)
                                                         {
                                                             // Example: two selected items, one silver and one
                                                             // not. The first sets enabled = true, the second
                                                             // mismatches, and both Activate and Deactivate
                                                             // become available.
                                                             enabled = item.ForeColor != DisabledColor;
                                                         }
                                                         else if (enabled != (item.ForeColor != DisabledColor))
                                                         {
                                                             enableDisableMenu.Items[0].Enabled = enableDisableMenu.Items[1].Enabled = true;
                                                             return;
                                                         }
                                                     }

                                                     // Every selected item shares one state here, so only
                                                     // the opposite action is offered. For example, all
                                                     // deactivated gives Activate enabled and Deactivate
                                                     // disabled.
                                                     enableDisableMenu.Items[0].Enabled = !enabled.Value;
                                                     enableDisableMenu.Items[1].Enabled = enabled.Value;
                                                 }
                                             };
        }

        /// <summary>
        /// Hides the whole information panel, list and message alike.
        /// </summary>
        public void Hide()
        {
            panelInformation.Visible = false;
        }

        /// <summary>
        /// Message-only mode: hides the item list, path info and footer, and shows the text in the
        /// header label.
        /// </summary>
        public void Show(string message)
        {
            labelRootHeader.LabelText = message;
            panelItemList.Visible = false;

            panelPathInfo.Visible = false;
            labelRootFooter.Visible = false;

            panelInformation.Visible = true;
            HideTitleBar();

            // do not collapse the Krypton labels 
            labelRootHeader.Visible = false;
            labelRootHeader.Visible = true;
        }

        /// <summary>
        /// Resets the list area for a new title: clears items, hides the header unless the title
        /// has a fixed explanation, and toggles drag and drop.
        /// </summary>
        private void ShowList(string title)
        {
            // Items are cleared here, but columns and groups stay until ShowConditionsComments,
            // SetUpListViewGroups and ToggleGroupBy adjust them.
            listUemItems.Items.Clear();
            panelItemList.Visible = true;

            panelPathInfo.Visible = labelRootFooter.Visible = labelRootHeader.Visible = false;

            itemListBox.Text = title;
            panelInformation.Visible = true;
            HideTitleBar();

            if (title == "Condition Sets")
            {
                // The edition decides which feature names the explanation lists.
                if (Edition.IsEnterprise)
                {
                    labelRootHeader.LabelText = "Configure Condition Sets once and apply them within the Personalization, User Environment, Computer Environment and Application Migration features.";
                }
                else
                {
                    labelRootHeader.LabelText = "Configure Condition Sets once and apply them within the Personalization and User Environment features.";
                }
                labelRootHeader.Visible = true;
            }
            else if (title == "NoAD Mode Configuration")
            {
                labelRootHeader.LabelText = "Settings defined in config file 'NoAD' are applied to all users. If the multiple configuration feature is enabled, other configuration files are processed subsequently.";
                labelRootHeader.Visible = true;
            }

            if (title == "Shortcuts")
            {
                // A drop is accepted for names ending in ".lnk", or for names ending in ".appv"
                // when FlexZip.CanZip is true. Accepted drops open the add dialog with the drop as
                // creation data.
                dragAndDrop.Enable(AddItem, (f) =>
                        f.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) ||
                        f.EndsWith(".appv", StringComparison.OrdinalIgnoreCase) &&
                        FlexZip.CanZip);
            }
            else dragAndDrop.Disable();
        }

        /// <summary>
        /// The header reads, for example, "Logging is active." or "Logging is not active.", and the
        /// item list is greyed out when the feature is off globally.
        /// </summary>
        public void ShowFeatureInfo(string title, bool featureEnabledGlobally)
        {
            labelRootHeader.LabelText = string.Format("{0} is {1}active.", title, featureEnabledGlobally ? string.Empty : "not ");
            labelRootHeader.Visible = true;

            itemListBox.Enabled = featureEnabledGlobally;
        }

        /// <summary>
        /// Replaces the shown list and stores the context (folder, item type, title, tree, value
        /// map) that every later command relies on. resetSortOrder returns sorting to column 0,
        /// ascending; otherwise the previous sort is reapplied.
        /// </summary>
        public void ShowList(string title, string itemType, IList<ListItem> settings, string folder, bool resetSortOrder, TreeView iniTreeView, Dictionary<string, List<string>> valueMap)
        {
            listItemType = itemType;
            this.folder = folder;
            this.iniTreeView = iniTreeView;
            this.valueMap = valueMap;
            selectedTreeNode = title;
            // Read once per ShowList, so a settings change takes effect on the next reload.
            enableMultiDelete = MainForm.Settings.MultiDelete;

            itemListBox.Enabled = true;
            bool appBlocking = title == "Application Blocking";
            bool privilegeElevation = title == "Privilege Elevation";
            // Agent Configuration lists never get a Conditions column, whatever the setting.
            // ShowConditionsComments applies the same rule to the headers.
            bool showConditions = MainForm.Settings.ShowConditions && listItemType != "Agent Configuration";
            bool showComments = MainForm.Settings.ShowComments;
            // The title-only overload runs first and clears the items before the new ones are
            // added.
            ShowList(title);
            try
            {
                // Updates are suspended during population and resumed in the finally block, even
                // if building an item throws.
                listUemItems.SuspendLayout();
                listUemItems.BeginUpdate();

                // ListView must be unsorted while populating it.
                listUemItems.ListViewItemSorter = null;

                // For "Computer Environment Configuration" only the item named "Computer" is kept,
                // and for "Dll Injection Exclusions" only "DllInjection" (both ignoring case).
                // Every other title keeps all items. This is why those two nodes can hold at most
                // one item.
                settings = settings
                    .Where((setting) =>
                        (title == "Computer Environment Configuration" && string.Equals(setting.Name, "Computer", StringComparison.OrdinalIgnoreCase))
                        || (title == "Dll Injection Exclusions" && string.Equals(setting.Name, "DllInjection", StringComparison.OrdinalIgnoreCase))
                        || title != "Computer Environment Configuration" && title != "Dll Injection Exclusions").ToList();

                // Groups must exist before items are added, because each item is assigned its
                // group through listViewGroupMap.
                SetUpListViewGroups(settings);
                // Column headers are aligned with the settings first; the sub-items below are
                // added in the same order (label, conditions if shown, comments if shown, tag).
                ShowConditionsComments();

                foreach (ListItem setting in settings)
                {
                    var listViewItem = new ListViewItem(setting.Name);

                    string label = setting.Label;
                    // For these two lists the rule kind is appended to the label. Example: SubType
                    // "hash" with label "Editor" gives "Editor (Hash-based)"; an empty label gives
                    // just "(Hash-based)". Any unlisted SubType counts as path-based.
                    if (appBlocking || privilegeElevation)
                    {
                        string subLabel = "(Path-based)";
                        if (setting.SubType == "hash")
                        {
                            subLabel = "(Hash-based)";
                        }
                        else if (setting.SubType == "publisher")
                        {
                            subLabel = "(Publisher-based)";
                        }
                        else if (setting.SubType == "patharguments")
                        {
                            subLabel = "(Argument-based)";
                        }
                        else if (setting.SubType == "elevatedtasks")
                        {
                            subLabel = "(Elevated task)";
                        }

                        if (string.IsNullOrEmpty(label))
                        {
                            label = subLabel;
                        }
                        else
                        {
                            label = label + " " + subLabel;
                        }
                    }
                    listViewItem.SubItems.Add(label);

                    if (showConditions)
                    {
                        // The cell shows only the first line of the text; the full text is kept
                        // for the tooltip.
                        listViewItem.SubItems.Add(AddConditionsComments(setting.Conditions));
                    }
                    if (showComments)
                    {
                        listViewItem.SubItems.Add(AddConditionsComments(setting.Comments));
                    }
                    // The tag sub-item is added even when the Tag column is hidden by grouping.
                    listViewItem.SubItems.Add(setting.Tag);

                    // An empty tag lands in "No tag applied". Every other tag was put in the map
                    // by SetUpListViewGroups from this same filtered list.
                    listViewItem.Group = listViewGroupMap[setting.Tag];

                    // A disabled item is marked only by its colour, which the context menu and
                    // EnableDisableUemSetting read back.
                    if (setting.Disabled)
                        listViewItem.ForeColor = DisabledColor;

                    listUemItems.Items.Add(listViewItem);
                }

                // Changing groupby checkbox state needs to be pushed down to the list.
                ToggleGroupBy();
            }
            finally
            {
                listUemItems.EndUpdate();
                listUemItems.ResumeLayout(true);
            }

            // Both branches allow multi-select. They differ only in whether the
            // Activate/Deactivate menu is attached.
            if (itemType == "Condition Set" || itemType == "Agent Configuration")
            {
                // avoid conflicting menus
                listUemItems.ContextMenuStrip = null;
                listUemItems.MultiSelect = true;
            }
            else
            {
                listUemItems.ContextMenuStrip = enableDisableMenu;
                listUemItems.MultiSelect = true;
            }
            // Called directly with null arguments so the command states match the fresh, empty
            // selection.
            listUemItems_SelectedIndexChanged(null, null);

            if (resetSortOrder)
            {
                sortColumn = 0;
                sortAscending = true;
            }
            // Sorting is reattached after population because the sorter was removed while items
            // were added.
            SortList();

            listViewFind.Refresh();
        }

        /// <summary>
        /// Builds one group for each distinct non-empty tag, in sorted order, followed by a
        /// trailing "No tag applied" group keyed by the empty string. Example: tags "B", "", "A",
        /// "B" give groups A, B, No tag applied.
        /// </summary>
        private void SetUpListViewGroups(IList<ListItem> settings)
        {
            var groups = new List<string>();
            foreach (var setting in settings)
            {
                if (!string.IsNullOrEmpty(setting.Tag) && !groups.Contains(setting.Tag))
                {
                    groups.Add(setting.Tag);
                }
            }
            groups.Sort();

            listUemItems.Groups.Clear();
            listViewGroupMap = new Dictionary<string, ListViewGroup>();
            foreach (var group in groups)
            {
                var listViewGroup = new ListViewGroup(group, HorizontalAlignment.Left);
                listViewGroupMap.Add(group, listViewGroup);
                listUemItems.Groups.Add(listViewGroup);
            }
            var defaultListViewGroup = new ListViewGroup("No tag applied", HorizontalAlignment.Left);
            listUemItems.Groups.Add(defaultListViewGroup);
            listViewGroupMap.Add(string.Empty, defaultListViewGroup);

            // Turns grouping on here. ToggleGroupBy later sets the real value from the command's
            // checked state.
            listUemItems.ShowGroups = true;
        }

        /// <summary>
        /// Grouping and the Tag column are mutually exclusive. When the command is checked the Tag
        /// column is removed; when it is unchecked a 115-pixel Tag column is appended if it is
        /// missing.
        /// </summary>
        private void ToggleGroupBy()
        {
            listUemItems.ShowGroups = commandGroupByTag.Checked;
            var tagColumn = GetColumnFromList("Tag");
            if (listUemItems.ShowGroups)
            {
                if (tagColumn != null)
                {
                    listUemItems.Columns.Remove(tagColumn);
                }
            }
            else
            {
                if (tagColumn == null)
                {
                    listUemItems.Columns.Add(new ColumnHeader { Text = "Tag", Width = 115 });
                }
            }
        }

        /// <summary>
        /// Derives the ribbon command states from the selection. Example: with three items selected
        /// and multi-delete off, Edit and Export are enabled, while Remove, Duplicate and Where
        /// Used are disabled.
        /// </summary>
        private void listUemItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            commandDuplicate.Enabled = commandWhereUsed.Enabled = listUemItems.SelectedItems.Count == 1;
            // Without multi-delete only exactly one item can be removed; with it, any non-empty
            // selection can.
            commandRemove.Enabled = listUemItems.SelectedItems.Count == 1 || enableMultiDelete && listUemItems.SelectedItems.Count > 0;
            commandEdit.Enabled = commandExport.Enabled = listUemItems.SelectedItems.Count > 0;

            if (listItemType == "Condition Set")
            {
                // These item types can only be edited one at a time; other types open a
                // multi-select dialog for several items.
                commandEdit.Enabled = listUemItems.SelectedItems.Count == 1;
            }
            else if (listItemType == "Agent Configuration")
            {
                commandEdit.Enabled = listUemItems.SelectedItems.Count == 1;

                if (selectedTreeNode == "Computer Environment Configuration" || selectedTreeNode == "Dll Injection Exclusions")
                {
                    commandDuplicate.Enabled = false;
                    // These single-item nodes allow Create only while the list is empty.
                    commandCreate.Enabled = listUemItems.Items.Count == 0;
                }
            }
            // The ribbon is refreshed explicitly so the new enabled states appear at once.
            form.ForceRefreshRibbonGroupUem();
        }

        /// <summary>
        /// Determine whether the are any selected items for deletion.  If there are return true and
        /// return an appropriate message for the confimation dialog
        /// </summary>
        private bool CanDeleteSelection(out StringBuilder message)
        {
            var selectionCount = listUemItems.SelectedItems.Count;
            // Refuses an empty selection with multi-delete on, and anything but exactly one item
            // with it off. In those cases message is null.
            if (enableMultiDelete && selectionCount == 0 || !enableMultiDelete && selectionCount != 1)
            {
                message = null;
                return false;
            }

            message = new StringBuilder();
            var selectedItem = listUemItems.SelectedItems[0];

            if (selectionCount > 1)
            {
                // Example with several items: "Delete the selected Condition Sets along with their
                // version history?"
                message.AppendFormat("Delete the selected {0}{1}", listItemType, "s");
            }
            else
            {
                // Example with one item: "Delete Condition Set 'Office' ('Office rules')?" The
                // label part is included only when the Label sub-item has text.
                message.AppendFormat("Delete {0} '{1}'", listItemType, selectedItem.Text);
                if (!string.IsNullOrEmpty(selectedItem.SubItems[(int)ListViewColumn.Label].Text))
                {
                    message.AppendFormat(" ('{0}')", selectedItem.SubItems[(int)ListViewColumn.Label].Text);
                }
            }

            if (MainForm.Settings.VersionHistory)
            {
                string their = selectionCount > 1 ? "their" : "its";
                message.AppendFormat(" along with {0} version history", their);
            }
            message.Append("?");

            return true;
        }

        private void RemoveSelectedItem()
        {
            // The limit is enforced only when multi-delete is on; without it CanDeleteSelection
            // already restricts deletion to one item.
            int maxSettingsDelete = MainForm.Settings.MultiDeleteLimit;
            if (enableMultiDelete && listUemItems.SelectedItems.Count > maxSettingsDelete)
            {
                MessageBox.Show($"You can delete up to {maxSettingsDelete} config files at a time.", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            StringBuilder message;
            if (!CanDeleteSelection(out message))
            {
                return;
            }

            var failedDeletes = new Dictionary<string, string>();

            // This is the dialog caption. Cancel is the default button, so pressing Enter does not
            // delete.
            string doIt = string.Format("Delete {0}{1}?", listItemType, listUemItems.SelectedItems.Count > 1 ? "s" : "");
            if (MessageBox.Show(message.ToString(),
                                doIt, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {
                int total = listUemItems.SelectedItems.Count;
                int current = 0;
                // Collect the name of the selected items
                var selectedItems = new List<string>(listUemItems.SelectedItems.Count);
                foreach (ListViewItem item in listUemItems.SelectedItems)
                    selectedItems.Add(item.Text);
                var deletedItems = new List<string>();
                using (ProgressDialog progressDialog = new ProgressDialog("Deleting...", total))
                {
                    progressDialog.Worker.DoWork += (s, e) =>
                        {
                            foreach (string selectedItem in selectedItems)
                            {
                                string fileName = Path.Combine(folder, selectedItem);
                                string xmlFile = fileName + ".xml";
                                // current is incremented before formatting, so three items report
                                // "(1/3)", "(2/3)" and "(3/3)".
                                progressDialog.ReportProgress(++current, string.Format("Deleting '{0}' ({1}/{2})...", selectedItem, current, total));
                                try
                                {
                                    if (listItemType == "Condition Set")
                                    {
                                        // check if the condition set is used somewhere else
                                        var collector = new ConditionSetUsage(selectedItem, MainForm.Settings);
                                        // A condition set is skipped, and listed as failed, when
                                        // the usage scan succeeds and finds at least one
                                        // reference.
                                        if (collector.Collect(null) && collector.References.Count > 0)
                                        {
                                            failedDeletes[selectedItem] = "In use by other settings";
                                            continue;
                                        }
                                    }

                                    // now delete everything
                                    File.Delete(xmlFile);
                                    Changelog.LogChange(xmlFile, Changelog.ChangeEvent.Deleted);
                                    // The item is recorded as deleted right after its XML file
                                    // goes. If a later step throws, it is removed from the list
                                    // and also reported in failedDeletes.
                                    deletedItems.Add(selectedItem);
                                    try
                                    {
                                        // Exceptions from deleting these companion files are
                                        // ignored.
                                        File.Delete(fileName + ".zip");
                                        File.Delete(fileName + ".comments");
                                        File.Delete(fileName + ".FlexMigrate");
                                    }
                                    catch
                                    {
                                    }

                                    // anonymous telemetry
                                    MainForm.TelemetryManager.TrackDelete();

                                    if (MainForm.Settings.VersionHistory)
                                    {
                                        FileVersionDeleter.DeleteVersioningHistoryForConfigFile(MainForm.Settings.RootPath, xmlFile);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure is recorded per item and the loop moves on to the
                                    // next name.
                                    failedDeletes[selectedItem] = ex.Message;
                                }
                            }
                        };
                    // The list is changed only here, after the work finishes. Items are matched by
                    // their text.
                    progressDialog.Worker.RunWorkerCompleted +=
                        (s, e) =>
                        {
                            foreach (var deletedItem in deletedItems)
                            {
                                ListViewItem item = listUemItems.FindItemWithText(deletedItem, false, 0, false);
                                if (item != null) listUemItems.Items.Remove(item);
                            }
                            // Setting the result and closing ends the modal ShowDialog below.
                            progressDialog.DialogResult = DialogResult.OK;
                            progressDialog.Close();
                        };

                    progressDialog.ShowDialog();
                }

                // Failures are shown together in one dialog after the progress dialog has closed.
                if (failedDeletes.Any())
                {
                    using (var dialog = new DeleteError(listItemType, failedDeletes))
                    {
                        dialog.ShowDialog();
                    }
                }

                // After deleting the last Computer Configuration, enable Create Computer Configuration.
                if (selectedTreeNode == "Computer Environment Configuration" || selectedTreeNode == "Dll Injection Exclusions")
                {
                    // Mirrors the selection handler: once the only allowed item is gone, Create is
                    // enabled again.
                    if (listUemItems.Items.Count == 0)
                    {
                        commandCreate.Enabled = true;
                    }
                }
            }
            listUemItems.Focus();
        }

        /// <summary>
        /// Edits the selection, returning early unless the Edit command is enabled. One selected
        /// item opens the settings dialog in a loop that can step to the previous or next item
        /// without closing; several items open MultiSelectDialog. version1 and version2 apply only
        /// to the first dialog shown.
        /// </summary>
        private void EditSelectedItem(string version1 = null, string version2 = null)
        {
            if (commandEdit.Enabled)
            {
                try
                {
                    if (listUemItems.SelectedItems.Count == 1)
                    {
                        // anonymous telemetry
                        MainForm.TelemetryManager.TrackRead();

                        // navigation mode == ring
                        bool firstOnly = false; bool lastOnly = false; bool nextOnly = false; bool previousOnly = false;
                        // open version history page directly if enabled
                        bool openVersionHistoryPage = showVersionHistoryPage;

                        // Each pass edits whichever item is selected at that moment. PrevOrNext
                        // decides whether to continue and with which item, and a false return ends
                        // the loop.
                        while (true)
                        {
                            ListViewItem selectedItem = listUemItems.SelectedItems[0];
                            using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTreeView, selectedItem.Text, selectedTreeNode))
                            {
                                dialog.ValueMap = valueMap;
                                // Must set prev next mode before ShowDialog
                                dialog.ShowNextPrev(!selectedItem.IsLastItem(), !selectedItem.IsFirstItem(), firstOnly, nextOnly, previousOnly, showVersionHistoryPage);

                                // Captured before ShowDialog so a rename during the edit can be
                                // detected afterwards.
                                string oldFileName = dialog.FileName;

                                FileVersionCreator fileVersionCreator = null;
                                if (MainForm.Settings.VersionHistory)
                                {
                                    string fileName = Path.Combine(folder, oldFileName + ".xml");
                                    // Built before the dialog opens, using the file path as it was
                                    // before editing.
                                    fileVersionCreator = new FileVersionCreator(MainForm.Settings.RootPath, fileName, MainForm.Settings.MaxVersions, true);
                                }

                                if (showVersionHistoryPage && openVersionHistoryPage)
                                {
                                    dialog.SetVersionsToSelect(version1, version2);
                                }
                                    
                                if (dialog.ShowDialog() == DialogResult.OK)
                                {
                                    // anonymous telemetry
                                    MainForm.TelemetryManager.TrackUpdate();

                                    // Reloading rebuilds the list items, so the selected item is
                                    // fetched again from the reloaded list.
                                    UpdateList(dialog.FileName, true);
                                    selectedItem = listUemItems.SelectedItems[0];

                                    if (fileVersionCreator != null)
                                    {
                                        // After a rename the path of the file under its new name
                                        // is passed; otherwise an empty string is passed.
                                        string oldFilePath = (oldFileName != dialog.FileName)
                                            ? Path.Combine(folder, dialog.FileName + ".xml")
                                            : string.Empty;

                                        fileVersionCreator.CreateVersion(oldFilePath, false);
                                    }
                                }

                                // The requested versions apply only once; later items in the
                                // navigation loop open normally.
                                openVersionHistoryPage = false;
                                version2 = null;
                                version1 = null;
                                if (!dialog.PrevOrNext(selectedItem, ref firstOnly, ref nextOnly, ref previousOnly, ref lastOnly))
                                    break;
                            }
                        }
                    }
                    else
                    {
                        using (var dialog = new MultiSelectDialog(folder, listUemItems.SelectedItems))
                        {
                            dialog.ShowDialog();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error: {0}", ex.Message), "Error");
                }
            }
        }
        /// <summary>
        /// Opens the duplicate dialog for the single selected item, reloads the list to show the
        /// new file, and records a first version when history is on.
        /// </summary>
        private void DuplicateSelectedItem()
        {
            if (listUemItems.SelectedItems.Count == 1)
            {
                try
                {
                    using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForDuplicate(folder, iniTreeView, listUemItems.SelectedItems[0].Text, selectedTreeNode))
                    {
                        dialog.ValueMap = valueMap;
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            // anonymous telemetry
                            MainForm.TelemetryManager.TrackCreate();

                            UpdateList(dialog.FileName, true);

                            if (MainForm.Settings.VersionHistory)
                            {
                                string fileName = Path.Combine(folder, dialog.FileName + ".xml");
                                FileVersionCreator fileVersionCreator = new FileVersionCreator(MainForm.Settings.RootPath, fileName, MainForm.Settings.MaxVersions, false);
                                fileVersionCreator.CreateVersion("", false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Error: {0}", ex.Message), "Error");
                }
            }
        }

        /// <summary>
        /// Exports every selected item, passing the paths without extension; the folder decides
        /// which related file extension is included.
        /// </summary>
        private void ExportSelectedItem()
        {
            if (listUemItems.SelectedItems.Count > 0)
            {
                using (var export = new ExportItem(form.IsLockedDown))
                {
                    var files = new List<string>();
                    foreach (ListViewItem lvi in listUemItems.SelectedItems)
                    {
                        files.Add(Path.Combine(folder, lvi.Text));
                    }
                    export.ExportFlexRepositoryFiles(MainForm.Settings, files, ImportExport.ImportExport.GetRelatedFileExtension(folder));
                }
            }
        }

        /// <summary>
        /// The import caption comes from the command's Tag and falls back to "item". The list is
        /// reloaded only when the import reports success.
        /// </summary>
        private void Import()
        {
            using (var import = new ImportItem(form.IsLockedDown))
            {
                string caption = commandImport.Tag as string ?? "item";
                if (import.ImportFlexRepositoryFiles(MainForm.Settings, folder, caption))
                {
                    form.SelectList(false);
                }
            }
        }

        /// <summary>
        /// Opens the add dialog owned by the main form. creationData is null from the Create
        /// command or is the dropped data from drag and drop.
        /// </summary>
        private void AddItem(object creationData)
        {
            try
            {
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForAdd(folder, iniTreeView, selectedTreeNode))
                {
                    dialog.ValueMap = valueMap;
                    dialog.CreationData = creationData;
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        UpdateList(dialog.FileName, true);

                        // anonymous telemetry
                        MainForm.TelemetryManager.TrackCreate();

                        if (MainForm.Settings.VersionHistory)
                        {
                            string fileName = Path.Combine(folder, dialog.FileName + ".xml");
                            FileVersionCreator fileVersionCreator = new FileVersionCreator(MainForm.Settings.RootPath, fileName, MainForm.Settings.MaxVersions, false);
                            // An empty first argument is passed for a new file, as in
                            // DuplicateSelectedItem.
                            fileVersionCreator.CreateVersion("", false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex.Message), "Error");
            }
        }

        /// <summary>
        /// Despite the generic command, the usage dialog always treats the first selected item's
        /// name as a condition set name.
        /// </summary>
        private void ShowWhereUsed()
        {
            if (listUemItems.SelectedItems.Count == 0) return;

            try
            {
                using (ConditionSetUsageDialog dialog = new ConditionSetUsageDialog(listUemItems.SelectedItems[0].Text, MainForm.Settings))
                {
                    dialog.ShowDialog();
                    listUemItems.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex.Message), "Error");
            }
        }

        /// <summary>
        /// Asks the main form to reload the list, then finds the item whose text is itemToSelect
        /// (not a prefix match) and scrolls to it. selectItem false leaves the selection alone but
        /// still gives the item focus.
        /// </summary>
        private void UpdateList(string itemToSelect, bool selectItem)
        {
            form.SelectList(false);
            if (listUemItems.Items.Count > 0)
            {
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
        /// Selects a file by name. When both version identifiers are given, it also opens its
        /// editor on the version history page comparing them.
        /// </summary>
        public void SelectFile(string fileName, string version1 = null, string version2 = null)
        {
            UpdateList(fileName, true);
            listUemItems.Focus();

            // version history
            if (!string.IsNullOrEmpty(version1) && !string.IsNullOrEmpty(version2))
            {
                // The flag is set only for this call and reset as soon as editing returns.
                showVersionHistoryPage = true;
                EditSelectedItem(version1, version2);
                showVersionHistoryPage = false;
            }
        }

        /// <summary>
        /// Writes the new state only for selected items whose colour shows the opposite state.
        /// Example: choosing Deactivate on one silver and one black item changes only the black
        /// one. The list is then reloaded, and the first item is found by name again without being
        /// reselected.
        /// </summary>
        private void EnableDisableUemSetting(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if ((item != null) && listUemItems.SelectedItems.Count != 0)
            {
                bool disabled = item.Text == "Deactivate";

                foreach (ListViewItem item1 in listUemItems.SelectedItems)
                {
                    if ((item1.ForeColor == DisabledColor) != disabled)
                    {
                        SettingsFile.EnableDisable(folder, item1.Text, disabled);
                    }
                }

                UpdateList(listUemItems.SelectedItems[0].Text, false);
            }
        }

        /// <summary>
        /// Clicking the current sort column flips direction; clicking another column sorts it
        /// ascending. Example: column 1 ascending, click 1 gives descending, then click 3 gives
        /// column 3 ascending.
        /// </summary>
        private void listUemItems_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == sortColumn)
                sortAscending = !sortAscending;
            else
            {
                sortColumn = e.Column;
                sortAscending = true;
            }
            SortList();
        }

        private void SortList()
        {
            // The comparer returned by the Sort extension is stored as the list's sorter, so later
            // additions stay in order until ShowList removes it.
            listUemItems.ListViewItemSorter = listUemItems.Sort(sortColumn, sortAscending);
        }

        private void listUemItem_MouseLeave()
        {
            listUemItem_HideToolTip();
        }

        /// <summary>
        /// Also clears the remembered sub-item, so re-entering the same cell shows its tooltip
        /// again.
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
        /// Shows the full conditions or comments text for the cell under the mouse. The text comes
        /// from the sub-item's Tag, which AddConditionsComments fills with the untruncated value.
        /// </summary>
        private void listUemItems_ShowToolTip(object sender, MouseEventArgs e)
        {
            ListViewItem dataItem = listUemItems.GetItemAt(e.X, e.Y);
            ListViewHitTestInfo info = listUemItems.HitTest(e.X, e.Y);
            // The sub-item index doubles as the column index, so it stays -1 when the pointer is
            // not over a cell.
            int colIndex = (info.Item == null || info.SubItem == null) ? -1 : info.Item.SubItems.IndexOf(info.SubItem);

            bool showToolTip = false;
            string toolTipText = string.Empty;
            ListViewItem.ListViewSubItem hoveredSubItem = null;

            if (dataItem != null && colIndex != -1)
            {
                // Columns are identified by header text, so tooltips follow the Conditions and
                // Comments columns wherever they are placed.
                string columnName = listUemItems.Columns[colIndex].Text;

                // Currently tooltips are only shown for conditions/comments columns.
                if (columnName.Equals("Conditions") || columnName.Equals("Comments"))
                {
                    hoveredSubItem = dataItem.SubItems[colIndex];
                    toolTipText = (hoveredSubItem.Tag as string);
                    if (!string.IsNullOrEmpty(toolTipText))
                    {
                        showToolTip = true;
                    }
                }
            }

            // show or hide tool tip
            if (showToolTip)
            {
                // but not if it's the same as before
                if (hoveredSubItem != lastHoveredSubItem)
                    listUemItemsToolTip.Show(toolTipText, listUemItems, new Point(hoveredSubItem.Bounds.Left, hoveredSubItem.Bounds.Bottom), 10000);
            }
            else
            {
                listUemItem_HideToolTip();
            }

            // remember item
            if (hoveredSubItem != lastHoveredSubItem)
            {
                lastHoveredSubItem = hoveredSubItem;
            }
        }

        /// <summary>
        /// Adds or removes the Conditions and Comments columns to match the current settings,
        /// keeping Conditions before Comments. Each is added only when missing, so repeated
        /// ShowList calls do not create duplicates.
        /// </summary>
        private void ShowConditionsComments()
        {
            var conditionsColumn = GetColumnFromList("Conditions");
            if (MainForm.Settings.ShowConditions && listItemType != "Agent Configuration")
            {
                if (conditionsColumn == null)
                {
                    // Display position 2 puts Conditions right after Name and Label.
                    conditionsColumn = new ColumnHeader { Text = "Conditions", Width = 200, DisplayIndex = (int)ListViewColumn.Conditions };
                    AddColumn(conditionsColumn);
                }
            }
            else
            {
                if (conditionsColumn != null)
                {
                    listUemItems.Columns.Remove(conditionsColumn);
                }
            }

            var commentsColumn = GetColumnFromList("Comments");
            if (MainForm.Settings.ShowComments)
            {
                if (commentsColumn == null)
                {
                    // get index of conditions column again in case it has been moved
                    conditionsColumn = GetColumnFromList("Conditions");
                    // Comments takes position 3 after an existing Conditions column, or position 2
                    // when Conditions is hidden.
                    commentsColumn = new ColumnHeader { Text = "Comments", Width = 200, DisplayIndex = (conditionsColumn == null) ? (int)ListViewColumn.Conditions : (int)ListViewColumn.Comments };
                    AddColumn(commentsColumn);
                }
            }
            else
            {
                if (commentsColumn != null)
                {
                    listUemItems.Columns.Remove(commentsColumn);
                }
            }
        }

        /// <summary>
        /// Inserts at the wanted display index when enough columns exist, otherwise appends.
        /// Example: with Name, Label and Tag present (count 3), Conditions at index 2 goes before
        /// Tag; with only Name and Label (count 2) it is appended.
        /// </summary>
        private void AddColumn(ColumnHeader columnHeader)
        {
            if (listUemItems.Columns.Count > columnHeader.DisplayIndex)
            {
                listUemItems.Columns.Insert(columnHeader.DisplayIndex, columnHeader);
            }
            else
            {
                listUemItems.Columns.Add(columnHeader);
            }
        }

        /// <summary>
        /// Returns the first column whose header text matches exactly (ordinal, case-sensitive), or
        /// null.
        /// </summary>
        private ColumnHeader GetColumnFromList(string columnText)
        {
            return listUemItems.Columns.Cast<ColumnHeader>()
                .FirstOrDefault(column => column.Text.Equals(columnText));
        }

        /// <summary>
        /// Stores the full text in Tag for the tooltip and shows only the first line plus "..."
        /// when there are several lines. Example: "Group A" + Environment.NewLine + "Group B" shows
        /// "Group A...". Null or single-line text is shown as is.
        /// </summary>
        private ListViewItem.ListViewSubItem AddConditionsComments(string renderedText)
        {
            var listViewSubItem = new ListViewItem.ListViewSubItem();
            listViewSubItem.Tag = listViewSubItem.Text = renderedText;
            if (!string.IsNullOrEmpty(renderedText))
            {
                var indexOfNewline = renderedText.IndexOf(Environment.NewLine);
                if (indexOfNewline >= 0)
                {
                    listViewSubItem.Text = renderedText.Substring(0, indexOfNewline) + "...";
                }
            }
            return listViewSubItem;
        }

        /// <summary>
        /// One row of input for ShowList. Name becomes the item text and file name; Tag selects the
        /// group (empty for none); SubType labels rule kinds for Application Blocking and Privilege
        /// Elevation; Disabled greys the row.
        /// </summary>
        public class ListItem
        {
            public string Name { get; set; }
            public string Label { get; set; }
            public string Tag { get; set; }
            public string Conditions { get; set; }
            public string Comments { get; set; }
            public string SubType { get; set; }
            public bool Disabled { get; set; }
            public ListItem()
            {
            }
        }
    }
}
