/*
 * Implements an editor for agent configuration settings, in either NoAD mode or
 * computer-environment mode, stored as attributes of one XML element. The constructor deep-copies
 * a static three-level catalog (root category, child category, setting key) into a working
 * dictionary. Loading reads the element's attributes into that catalog and records the configured
 * ones in a separate map. DialogShown fills a fixed tree with a summary node followed by the
 * categories, and each selection rebuilds the grid from the catalog and the configured map. Grid
 * edits, add and remove actions update both structures, and saving validates the configured map
 * before rewriting the element's attributes from it.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Renvivan.DEM.Changelog;
using Renvivan.DEM.TemplateDownload;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class AgentConfigurationDialogDataGrid : UemSettingsDialog
    {
        private KryptonPanel basePanel;
        /// <summary>
        /// Working copy of the setting catalog, keyed root category, then child category, then
        /// setting key, all case-insensitive. Custom names live under "Additional Settings" /
        /// "Custom", which LoadDataFromXml and CellValidating index directly.
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>> agentConfigurationData;
        private KryptonSplitContainer splitContainer;
        private TreeView treeView;
        private KryptonDataGridView dataGridView;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem removeFromFileToolStripMenuItem;
        private ToolStripMenuItem removeFromRegistryToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem;
        private FlowLayoutPanel flowLayoutButtonPanel;
        private KryptonButton btnAdd;
        private ContextMenuStrip removeButtonMenu;
        private KryptonDropButton btnRemove;
        private ToolStripMenuItem removeButtonFromFileToolStripMenuItem;
        private ToolStripMenuItem removeButtonFromRegistryToolStripMenuItem;
        /// <summary>
        /// Settings to be written on save, keyed by setting key and case-insensitive. Values are
        /// the same SettingData objects held in agentConfigurationData, so editing one changes both
        /// views. It is rebuilt empty on every load.
        /// </summary>
        private Dictionary<string, SettingData> configuredSettings;
        /// <summary>
        /// Restored as the grid's selection colour when a child node is selected; selecting a
        /// level-0 node sets it to the cell back colour so rows look unselected.
        /// </summary>
        private Color defaultDataGridSelectionColor = Color.FromArgb(255, 194, 217, 240);
        /// <summary>
        /// Child category name of the selected tree node, set to an empty string while a level-0
        /// node is selected; GetSettingsForCurrentNode and GetUnconfiguredSettingsForCurrentNode
        /// return null in that case.
        /// </summary>
        private string currentChildNode;
        /// <summary>
        /// Root category text of the selected node, or the node's own text at level 0, so it
        /// becomes "All Configured Settings" for the summary node; IsAdditionalSettings compares
        /// against it.
        /// </summary>
        private string currentRoot;
        private bool isNOAD;
        private const int SettingColumnIndex = 0;
        private const int ValueColumnIndex = 1;
        private const string AllConfiguredSettings = "All Configured Settings";
        /// <summary>
        /// Attribute names of the XML element that are not settings: skipped when loading, kept
        /// when attributes are cleared on save, and refused as names for custom settings. All
        /// comparisons against this list ignore case.
        /// </summary>
        private static readonly string[] ReservedKeywords = { "type", "label", "tag", "name", "comments" };

        /// <summary>
        /// Single-argument form opens the dialog in NoAD mode.
        /// </summary>
        internal AgentConfigurationDialogDataGrid(string folder) : this(folder, true)
        {
        }

        /// <summary>
        /// xmlType must match the element's "type" attribute or LoadDataFromXml ignores the
        /// element; the chosen mode also selects which static catalog CopyAgentData copies. The
        /// working copy is built here, while the tree is filled later in DialogShown.
        /// </summary>
        internal AgentConfigurationDialogDataGrid(string folder, bool isNOAD) : base(folder)
        {
            this.isNOAD = isNOAD;

            if (isNOAD)
            {
                this.xmlType = "noAD";
                this.Text = "NoAD Mode Configuration";
            }
            else
            {
                this.xmlType = "compEnv";
                this.Text = "Computer Environment Configuration";
            }

            CopyAgentData();
            InitializeControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                splitContainer?.Dispose();
                treeView?.Dispose();
                dataGridView?.Dispose();
                removeToolStripMenuItem?.Dispose();
                basePanel?.Dispose();
                contextMenu?.Dispose();
                removeFromFileToolStripMenuItem?.Dispose();
                removeFromRegistryToolStripMenuItem?.Dispose();
                addToolStripMenuItem?.Dispose();
                flowLayoutButtonPanel?.Dispose();
                btnAdd?.Dispose();
                // Releases the child controls and menus created in InitializeControls before the
                // base class disposes the rest.
                removeButtonMenu.Dispose();
                btnRemove?.Dispose();
                removeButtonFromFileToolStripMenuItem?.Dispose();
                removeButtonFromRegistryToolStripMenuItem?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a split container with the category tree on the left and, on the
        /// right, the two-column grid above a bottom strip holding the Add and Remove buttons. The
        /// Add and Remove actions are reachable both from the grid's context menu and from the
        /// buttons, and both paths share the same click handlers.
        /// </summary>
        private void InitializeControls()
        {
            // Create controls
            basePanel = new KryptonPanel();

            splitContainer = new KryptonSplitContainer();

            treeView = new TreeView();

            dataGridView = new KryptonDataGridView();

            // Context menu
            removeToolStripMenuItem = new ToolStripMenuItem();
            removeFromFileToolStripMenuItem = new ToolStripMenuItem();
            removeFromRegistryToolStripMenuItem = new ToolStripMenuItem();
            addToolStripMenuItem = new ToolStripMenuItem();
            contextMenu = new ContextMenuStrip();

            flowLayoutButtonPanel = new FlowLayoutPanel();

            btnAdd = new KryptonButton();
            removeButtonMenu = new ContextMenuStrip();
            btnRemove = new KryptonDropButton();
            removeButtonFromFileToolStripMenuItem = new ToolStripMenuItem();
            removeButtonFromRegistryToolStripMenuItem = new ToolStripMenuItem();

            // basePanel
            basePanel.Controls.Add(this.splitContainer);
            basePanel.Dock = DockStyle.Fill;
            basePanel.Size = new System.Drawing.Size(GroupWidth - 10, 400);
            basePanel.Padding = new Padding(6, 0, 6, 2);

            // splitContainer
            splitContainer.Dock = DockStyle.Fill;
            // The splitter cannot be dragged, and Panel1 stays at the width set by
            // SplitterDistance at the end of this method when the dialog resizes.
            splitContainer.IsSplitterFixed = true;
            splitContainer.Panel1.Controls.Add(this.treeView);
            splitContainer.Panel2.Controls.Add(this.dataGridView);
            splitContainer.Panel2.Controls.Add(this.flowLayoutButtonPanel);
            splitContainer.Panel2.AutoScroll = true;
            splitContainer.Panel1.Padding = new Padding(0, 0, 0, 0);
            splitContainer.FixedPanel = FixedPanel.Panel1;

            // treeView
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.ShowPlusMinus = false; // Hide +/- symbols
            treeView.ShowLines = false;     // Optional: hide connecting lines too

            // contextMenu
            contextMenu.Font = new Font("Segoe UI", 9F);
            // The same context menu is detached from the grid while a level-0 node is shown and
            // reattached on child nodes through the KeyDown and MouseDown handlers.
            contextMenu.Items.AddRange(new ToolStripItem[] { this.addToolStripMenuItem, this.removeToolStripMenuItem });
            contextMenu.AutoSize = true;

            // addToolStripMenuItem
            addToolStripMenuItem.Text = "Add";
            addToolStripMenuItem.Click += AddItem_Click;

            // removeToolStripMenuItem
            removeToolStripMenuItem.Text = "Remove";
            removeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.removeFromFileToolStripMenuItem, this.removeFromRegistryToolStripMenuItem });

            // removeFromFileToolStripMenuItem
            removeFromFileToolStripMenuItem.Text = "Remove from configuration file";
            removeFromFileToolStripMenuItem.Click += RemoveFromFile_Click;

            // removeFromRegistryToolStripMenuItem
            removeFromRegistryToolStripMenuItem.Text = "Remove from agent registry";
            // CheckOnClick lets the check mark follow the setting's RemoveFromRegistry flag;
            // RemoveFromRegistry_Click and the selection handlers keep it in step with the
            // selected row.
            removeFromRegistryToolStripMenuItem.CheckOnClick = true;
            removeFromRegistryToolStripMenuItem.Checked = false;
            removeFromRegistryToolStripMenuItem.Click += RemoveFromRegistry_Click;

            // dataGridView
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToOrderColumns = false;
            dataGridView.ShowEditingIcon = false;
            // Attached here for the initial state; TreeView_AfterSelect sets it to null at level
            // 0, so right-click there shows nothing.
            dataGridView.ContextMenuStrip = this.contextMenu;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.GridStyles.Style = DataGridViewStyle.List;
            dataGridView.GridStyles.StyleBackground = PaletteBackStyle.ControlClient;
            dataGridView.GridStyles.StyleColumn = GridStyle.List;
            dataGridView.GridStyles.StyleDataCells = GridStyle.List;
            dataGridView.GridStyles.StyleRow = GridStyle.List;
            dataGridView.Location = new System.Drawing.Point(0, 0);
            dataGridView.MultiSelect = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Name = "dataGrid";
            dataGridView.PaletteMode = PaletteMode.Global;
            dataGridView.RowTemplate.Height = 50;
            dataGridView.Size = new System.Drawing.Size(1488, 885);
            dataGridView.StateCommon.BackStyle = PaletteBackStyle.ControlClient;
            dataGridView.TabIndex = 0;
            // Column 0 holds the setting's display name and column 1 its value, matching
            // SettingColumnIndex and ValueColumnIndex; individual cells are later replaced with
            // combo or text cells per row.
            dataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn
                {
                    HeaderText = "Setting",
                    Name = "colSetting",
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = "Value",
                    Name = "colValue",
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                },
            });
            dataGridView.MouseDown += DataGridView_MouseDown;
            dataGridView.KeyDown += DataGridView_KeyDown;
            dataGridView.EditingControlShowing += DataGridView_EditingControlShowing;
            dataGridView.DataError += DataGridView_DataError;
            dataGridView.CellValidating += DataGridView_CellValidating;
            dataGridView.SelectionChanged += DataGridView_SelectionChanged;
            // At level 0 the grid is a read-only summary, so cells are painted with only their
            // background and content parts; the selection background, focus rectangle, border and
            // error icon are left out, which hides any highlight on the current cell.
            dataGridView.CellPainting += (s, e) =>
            {
                if (treeView?.SelectedNode?.Level == 0 &&
               e.RowIndex >= 0 && e.ColumnIndex >= 0 &&
               dataGridView.CurrentCell != null)
                {
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;

                }
            };

            // flowLayoutButtonPanel
            this.flowLayoutButtonPanel.Controls.Add(btnRemove);
            this.flowLayoutButtonPanel.Controls.Add(btnAdd);
            this.flowLayoutButtonPanel.Dock = DockStyle.Bottom;
            // With right-to-left flow the first control added, Remove, sits at the far right and
            // Add appears to its left.
            this.flowLayoutButtonPanel.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutButtonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Takes the panel's back colour from the active Krypton palette so the button strip
            // matches the grid's ControlClient background.
            this.flowLayoutButtonPanel.BackColor = KryptonManager.CurrentGlobalPalette.GetBackColor1(PaletteBackStyle.ControlClient, PaletteState.Normal);
            this.flowLayoutButtonPanel.Height = 35;
            this.flowLayoutButtonPanel.Padding = new Padding(0, 6, 0, 0);

            // btnAdd
            this.btnAdd.Text = "&Add";
            this.btnAdd.Click += AddItem_Click;
            this.btnAdd.Margin = new Padding(0, 0, 6, 0);

            this.removeButtonMenu.Items.Add(this.removeButtonFromFileToolStripMenuItem);
            this.removeButtonMenu.Items.Add(this.removeButtonFromRegistryToolStripMenuItem);

            // btnRemove
            this.btnRemove.Text = "&Remove";
            // With Splitter off the whole button acts as the drop-down trigger, and its DropDown
            // event opens removeButtonMenu just below the button.
            btnRemove.Splitter = false;
            btnRemove.DropDown += BtnRemove_Click;
            btnRemove.Margin = new Padding(0);
            // Stays disabled until a configured row is selected; DataGridView_SelectionChanged and
            // the add, edit and remove handlers re-enable it.
            btnRemove.Enabled = false;

            // removeButtonFromFileToolStripMenuItem
            removeButtonFromFileToolStripMenuItem.Text = "Remove from &configuration file";
            removeButtonFromFileToolStripMenuItem.Click += RemoveFromFile_Click;

            // removeButtonFromRegistryToolStripMenuItem
            removeButtonFromRegistryToolStripMenuItem.Text = "Remove from a&gent registry";
            removeButtonFromRegistryToolStripMenuItem.CheckOnClick = true;
            removeButtonFromRegistryToolStripMenuItem.Checked = false;
            removeButtonFromRegistryToolStripMenuItem.Click += RemoveFromRegistry_Click;
            AddPanel(basePanel);

            MakeGroupResizable();
            // Set after the group is made resizable, fixing the tree panel at 200 pixels.
            this.splitContainer.SplitterDistance = 200;
        }

        /// <summary>
        /// Add is allowed only when saving is allowed, the last row already has a setting name, so
        /// there is at most one unnamed pending row, and there is something left to add. Additional
        /// Settings take free names, so they always qualify; other categories need at least one
        /// unconfigured, non-hidden setting. Example: a child category with three visible settings,
        /// all three configured, yields zero unconfigured and disables Add.
        /// </summary>
        private bool CanEnableAddButton()
        {
            if (DisableSave)
            {
                return false;
            }

            return (dataGridView.Rows.Count == 0 || !string.IsNullOrEmpty(dataGridView.Rows[dataGridView.Rows.Count - 1].Cells[0].Value as string)) &&
                (IsAdditionalSettings() || GetUnconfiguredSettingsForCurrentNode()?.Count > 0);
        }

        /// <summary>
        /// Remove is allowed for exactly one selected row whose setting cell is non-empty. The out
        /// value reports that row's RemoveFromRegistry flag, found by matching display names in
        /// configuredSettings, so callers can set the check mark on the registry menu item; it is
        /// false when no match exists.
        /// </summary>
        private bool CanEnableRemoveButton(out bool setRemoveFromRegistry)
        {
            bool result = false;
            setRemoveFromRegistry = false;
            if (DisableSave)
            {
                return false;
            }

            if (dataGridView?.SelectedRows.Count == 1)
            {
                DataGridViewRow selectedRow = dataGridView.SelectedRows[0];
                string selectedSetting = selectedRow?.Cells[0]?.Value as string;

                result = !string.IsNullOrEmpty(selectedSetting);
                if (result)
                {
                    setRemoveFromRegistry = configuredSettings?.FirstOrDefault(kvp => kvp.Value.DisplayName == selectedSetting).Value?.RemoveFromRegistry ?? false;
                }
            }

            return result;
        }

        /// <summary>
        /// Only child nodes are editable, so button states are recomputed just for level 1; the
        /// assignment inside the condition enables Remove and, when enabled, syncs its check mark.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (treeView?.SelectedNode?.Level == 1)
            {
                btnAdd.Enabled = CanEnableAddButton();
                if (btnRemove.Enabled = CanEnableRemoveButton(out bool setRemoveFromRegistry))
                {
                    removeButtonFromRegistryToolStripMenuItem.Checked = setRemoveFromRegistry;
                }
            }
        }

        /// <summary>
        /// Opens the drop-down menu under the Remove button unless it is already showing, so
        /// repeated DropDown events do not stack another Show call.
        /// </summary>
        private void BtnRemove_Click(object sender, EventArgs e)
        {
            if (removeButtonMenu != null && !removeButtonMenu.Visible)
            {
                removeButtonMenu.Show(btnRemove, new Point(0, btnRemove.Height));
            }
        }

        /// <summary>
        /// Shows the grid's data error to the user, stops the exception from being thrown and
        /// cancels the operation that caused it.
        /// </summary>
        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(string.Format("DataError : " + e.Exception?.Message + ".", Array.Empty<object>()), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            e.ThrowException = false;
            e.Cancel = true;
        }

        /// <summary>
        /// The grid reuses editing controls between cells, so every handler here is removed before
        /// it is added again, which keeps exactly one subscription per control. Each cell's Tag is
        /// copied to the control so later handlers can reach the SettingData or the previous name.
        /// </summary>
        private void DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control == null)
            {
                return;
            }

            int columnIndex = dataGridView.CurrentCell.ColumnIndex;
            switch (columnIndex)
            {
                case SettingColumnIndex:
                    if (dataGridView.CurrentCell is DataGridViewComboBoxCell cell)
                    {
                        if (e.Control is ComboBox comboBox)
                        {
                            // Both the cell's and the control's item lists are cleared and
                            // refilled on every edit because the set of unconfigured settings
                            // changes as rows are added and removed.
                            cell.Items.Clear();
                            comboBox.Items.Clear();

                            var unconfiguredSettings = GetUnconfiguredSettingsForCurrentNode();
                            if (unconfiguredSettings != null && unconfiguredSettings.Count > 0)
                            {
                                object[] items = unconfiguredSettings.Values.Select(V => V.DisplayName).ToArray();
                                cell.Items.AddRange(items);
                                comboBox.Items.AddRange(items);
                                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                                comboBox.SelectedValueChanged -= SettingColumnComboBox_SelectedValueChanged;
                                comboBox.SelectedValueChanged += SettingColumnComboBox_SelectedValueChanged;
                                comboBox.KeyDown -= SettingColumnComboBox_KeyDown;
                                comboBox.KeyDown += SettingColumnComboBox_KeyDown;

                                // Posted with BeginInvoke so the list opens after the editing
                                // control has been fully shown, not while the grid is still
                                // setting it up.
                                BeginInvoke(new Action(() =>
                                {
                                    comboBox.DroppedDown = true;  // opens the dropdown
                                }));
                            }
                        }
                        // Applies to any setting-column combo cell, even when no unconfigured
                        // settings remain and the list is left empty.
                        e.CellStyle.BackColor = System.Drawing.Color.Transparent;
                    }
                    else if (dataGridView.CurrentCell is DataGridViewTextBoxCell && e.Control is TextBox textBox)
                    {
                        // For Additional Settings the setting cell is a text box; its Tag holds
                        // the previous name, which CellValidating reads as the old key, and the
                        // KeyPress filter admits letters only.
                        textBox.Tag = dataGridView.CurrentCell.Tag;
                        textBox.KeyPress -= TextBox_AlphabetKeyPress;
                        textBox.KeyPress += TextBox_AlphabetKeyPress;
                    }
                    break;
                case ValueColumnIndex:
                    // Check if the current cell is a ComboBox
                    if (dataGridView.CurrentCell is DataGridViewComboBoxCell)
                    {
                        if (e.Control is ComboBox combo)
                        {
                            // DropDownList forces a choice from the preset display values, so the
                            // value can only be one of entry.PresetValues.Values loaded by
                            // InitializeValueCell.
                            combo.DropDownStyle = ComboBoxStyle.DropDownList;
                            combo.Tag = dataGridView.CurrentCell.Tag;
                            // Remove any existing event handler to prevent multiple subscriptions
                            combo.TextChanged -= ValueColumnControl_ValueChanged;
                            combo.TextChanged += ValueColumnControl_ValueChanged;
                        }
                    }
                    // Check if the current cell is a TextBox
                    else if (dataGridView.CurrentCell is DataGridViewTextBoxCell)
                    {
                        if (e.Control is TextBox text)
                        {
                            text.Tag = dataGridView.CurrentCell.Tag;
                            if (dataGridView.CurrentCell.Tag is SettingData settingData)
                            {
                                // Remove existing KeyPress handlers
                                text.KeyPress -= Utilities.TextBoxPositiveNumber_KeyPress;

                                // Attach KeyPress event handler to restrict input to numbers only
                                if (settingData.GetControlType() == ControlType.NumberBox)
                                {
                                    text.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
                                }

                                // Remove any existing event handler to prevent multiple subscriptions
                                text.TextChanged -= ValueColumnControl_ValueChanged;
                                text.TextChanged += ValueColumnControl_ValueChanged;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Swallows every key, including arrows, so the setting can only be picked with the mouse
        /// from the opened list, which keeps SelectedValueChanged the only path that fills a new
        /// row.
        /// </summary>
        private void SettingColumnComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;           // prevent base control handling
            e.SuppressKeyPress = true;  // block the KeyDown from continuing
        }

        /// <summary>
        /// Applies only while the current cell is in the setting column; control characters such as
        /// backspace stay allowed so the name can be corrected. Example: typing "a1" keeps "a" and
        /// drops "1".
        /// </summary>
        private void TextBox_AlphabetKeyPress(object sender, KeyPressEventArgs e)
        {
            if (dataGridView.CurrentCell.ColumnIndex == SettingColumnIndex)
            {
                // Allow only alphabetic characters and control characters
                e.Handled = !(char.IsLetter(e.KeyChar) || char.IsControl(e.KeyChar));
            }
        }

        /// <summary>
        /// Handles naming and renaming custom settings when a setting-column text box under
        /// Additional Settings is committed. An empty name or one with a non-letter reverts the box
        /// to the previous name. A row whose previous name is unknown creates a new custom entry;
        /// otherwise a different name moves the existing entry to the new key. Cancelling the event
        /// keeps the user in the cell after a rejected name.
        /// </summary>
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dataGridView.EditingControl is TextBox && IsAdditionalSettings() && dataGridView.CurrentCell.ColumnIndex == SettingColumnIndex && dataGridView.CurrentCell.IsInEditMode)
            {
                if (dataGridView.EditingControl is not TextBox textBox)
                {
                    return;
                }
                DataGridViewCell cell = dataGridView.CurrentCell;
                string newValue = textBox.Text;
                string oldValue = cell.Tag as string;
                int rowIndex = dataGridView.CurrentCell.RowIndex;

                // If the new value is empty or contains non-alphabetic characters, set the text box to the old value
                if (string.IsNullOrEmpty(newValue) || newValue.Any(c => !char.IsLetter(c)))
                {
                    textBox.Text = string.IsNullOrEmpty(oldValue) ? "" : oldValue;
                    this.MarkDirty();
                    return;
                }

                // Case-insensitive, because CopyAgentData builds every level with
                // StringComparer.OrdinalIgnoreCase.
                var data = agentConfigurationData["Additional Settings"]["Custom"];

                // Check if the old value is valid
                if (String.IsNullOrEmpty(oldValue) || !data.ContainsKey(oldValue))
                {
                    if (!ValidateAdditionalSettingName(newValue))
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Adding value for the first time
                    SettingData newEntry = new SettingData(newValue, ControlType.TextBox, "");
                    // Registers the new entry in the catalog; UpdateEntry then adds it to
                    // configuredSettings and writes its value into the row, and
                    // InitializeValueCell replaces the value cell with an editable one tagged with
                    // the entry.
                    agentConfigurationData["Additional Settings"]["Custom"][newValue] = newEntry;
                    UpdateEntry(newValue, newEntry, rowIndex);
                    InitializeValueCell(newEntry, rowIndex);
                    // Storing the name in the Tag makes the next validation of this cell take the
                    // rename branch instead of creating another entry.
                    cell.Tag = newValue;
                    if (!DisableSave)
                    {
                        btnAdd.Enabled = btnRemove.Enabled = true;
                    }
                    this.MarkDirty();
                }
                else
                {
                    // If the new value is same as old one, don't make any changes
                    // If new value differs from old one, update the old entry
                    if (!oldValue.Equals(newValue, StringComparison.OrdinalIgnoreCase) && data.TryGetValue(oldValue, out SettingData settingValue))
                    {
                        this.MarkDirty();
                        if (!ValidateAdditionalSettingName(newValue))
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Update name of setting
                        settingValue.DisplayName = newValue;

                        // Move to new key
                        data.Remove(oldValue);
                        configuredSettings.Remove(oldValue);
                        data[newValue] = settingValue;

                        UpdateEntry(newValue, settingValue, rowIndex);
                        cell.Tag = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// A custom name is accepted only if it is not a reserved attribute name, not already a
        /// custom setting, and not the key of any built-in setting in any category; each refusal
        /// shows a message and returns false.
        /// </summary>
        private bool ValidateAdditionalSettingName(string settingName)
        {
            // Check if prospective new setting is already present in the reserved keywords
            if (ReservedKeywords.Contains(settingName, StringComparer.OrdinalIgnoreCase))
            {
                MessageBox.Show(string.Format("'{0}' is a reserved keyword.", settingName), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Check if prospective new setting is already present under Additional Settings
            if (agentConfigurationData["Additional Settings"]["Custom"].ContainsKey(settingName))
            {
                MessageBox.Show(string.Format("Setting '{0}' is already configured. Please update the existing entry instead.", settingName), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Check if prospective new setting is already present in any other category
            if (GetAgentConfigurationCategoryDetails(settingName, agentConfigurationData, out string rootCategory, out string childCategory, out string displayName))
            {
                MessageBox.Show(string.Format("Setting '{0}' should be configured as built-in setting '{1}' ({2} - {3}.)", settingName, displayName, rootCategory, childCategory), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs when a setting is picked from the new row's combo list. The combo cell is swapped
        /// for a read-only text cell holding the choice, so a configured row's name cannot be
        /// changed afterwards. Then the value cell is built and the setting registered as
        /// configured.
        /// </summary>
        private void SettingColumnComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (sender is ComboBox comboBox && comboBox.SelectedIndex >= 0)
            {
                DataGridViewCell cell = dataGridView.CurrentCell;
                if (cell.ColumnIndex == SettingColumnIndex)
                {
                    int rowIndex = cell.RowIndex;
                    string selectedSetting = comboBox.SelectedItem as string;
                    // Deferred with BeginInvoke so the current cell is replaced only after this
                    // editing-control event has returned, not while the cell is still being
                    // edited.
                    dataGridView.BeginInvoke(new Action(() =>
                    {
                        var newCell = new DataGridViewTextBoxCell
                        {
                            Value = selectedSetting // Retain selected value
                        };
                        dataGridView[SettingColumnIndex, rowIndex] = newCell;
                        dataGridView[SettingColumnIndex, rowIndex].ReadOnly = true;
                    }));

                    // Read before UpdateEntry registers the pick, so the count still includes it.
                    // Example: with two unconfigured settings left, choosing one leaves Count at
                    // 2, so Add stays enabled because one more remains; with one left, Add is
                    // disabled.
                    Dictionary<string, SettingData> unconfiguredSettings = GetUnconfiguredSettingsForCurrentNode();
                    if (!string.IsNullOrEmpty(selectedSetting) && unconfiguredSettings != null && unconfiguredSettings.Count > 0)
                    {
                        var settingData = unconfiguredSettings.FirstOrDefault(pair => pair.Value.DisplayName == selectedSetting).Value;
                        if (settingData != null)
                        {
                            InitializeValueCell(settingData, rowIndex);
                            UpdateEntry(selectedSetting, settingData, rowIndex);
                        }

                        if (!DisableSave)
                        {
                            btnAdd.Enabled = IsAdditionalSettings() || unconfiguredSettings.Count > 1;
                            btnRemove.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes each text change from a value editor into the SettingData held in the cell's Tag.
        /// When SetValue rejects the text, a number box is cleared, while other controls keep what
        /// was typed; the dialog is marked dirty either way.
        /// </summary>
        private void ValueColumnControl_ValueChanged(object sender, EventArgs e)
        {
            if (sender is Control control && dataGridView.CurrentCell.Tag is SettingData && dataGridView.CurrentCell.ColumnIndex == ValueColumnIndex)
            {
                if (dataGridView.CurrentCell.Tag is SettingData settingData)
                {
                    if (!settingData.SetValue(control.Text, false))
                    {
                        if (settingData.GetControlType() == ControlType.NumberBox)
                        {
                            control.Text = "";
                        }
                    }
                    this.MarkDirty();
                }
            }
        }

        /// <summary>
        /// On child nodes the Apps key or Shift+F10 opens the context menu at the mouse pointer,
        /// and only when at least one item is enabled. On the read-only level-0 view, Apps and Tab
        /// move focus to the next control instead, so the grid cannot trap keyboard focus.
        /// </summary>
        private void DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (treeView.SelectedNode.Level == 1)
            {
                if ((e.KeyCode == Keys.Apps && e.Modifiers == 0) ||
                (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift))
                {
                    int rowIndex = -1; // Default to -1, meaning no valid row
                    if (dataGridView.CurrentCell != null)
                    {
                        rowIndex = dataGridView.CurrentCell.RowIndex;
                    }

                    e.Handled = true;

                    if (UpdateContextMenu(rowIndex))
                    {
                        contextMenu.Show(Cursor.Position);
                    }
                }
            }
            else if (treeView.SelectedNode.Level == 0)
            {
                if ((e.KeyCode == Keys.Apps && e.Modifiers == 0) ||
                (e.KeyCode == Keys.Tab))
                {
                    SelectNextControl(dataGridView, true, true, true, true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Right-clicks are handled only outside the level-0 view. A click on a row header selects
        /// that row before the menu is built, and a click on empty grid area opens the menu without
        /// changing selection. Clicks on cells show nothing here.
        /// </summary>
        private void DataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (treeView.SelectedNode.Level != 0)
                {
                    // Get the hit test information
                    DataGridView.HitTestInfo hit = dataGridView.HitTest(e.X, e.Y);

                    // Check if the click is on a row header
                    if (hit.Type == DataGridViewHitTestType.RowHeader)
                    {
                        // Ensure the row index is valid
                        if (hit.RowIndex >= 0 && hit.RowIndex < dataGridView.Rows.Count)
                        {
                            // Select the row
                            dataGridView.Rows[hit.RowIndex].Selected = true;

                            // Show the context menu
                            if (UpdateContextMenu(hit.RowIndex))
                            {
                                contextMenu.Show(Cursor.Position);
                            }
                        }
                    }
                    // Check if the click is outside any row or cell
                    else if (hit.Type == DataGridViewHitTestType.None)
                    {
                        // Show the context menu
                        if (UpdateContextMenu(-1))
                        {
                            contextMenu.Show(Cursor.Position);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the working catalog from the mode's static source so that adding, removing and
        /// hiding entries in this dialog never changes the shared dictionaries. Every level gets a
        /// case-insensitive comparer, and each entry is wrapped in a new SettingData constructed
        /// from the source entry.
        /// </summary>
        private void CopyAgentData()
        {
            // Deep copy the original dictionary
            agentConfigurationData = new Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>> original = new Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>>(StringComparer.OrdinalIgnoreCase);
            if (isNOAD)
            {
                original = AgentConfigurationSettingDetails.NoAD.NoADData;
            }
            else
            {
                original = AgentConfigurationSettingDetails.Computer.CompEnvData;
            }

            agentConfigurationData = original.ToDictionary(
                kvp1 => kvp1.Key,
                kvp1 => kvp1.Value.ToDictionary(
                    kvp2 => kvp2.Key,
                    kvp2 => kvp2.Value.ToDictionary(
                        kvp3 => kvp3.Key,
                        kvp3 => new SettingData(kvp3.Value),
                        StringComparer.OrdinalIgnoreCase
                    ),
                    StringComparer.OrdinalIgnoreCase
                )
            );
        }

        /// <summary>
        /// Sets the context menu's Add and Remove items from the same rules as the buttons, based
        /// on the grid's current selection. The return value tells callers whether any item is
        /// enabled, so they skip showing a menu that would be fully greyed out.
        /// </summary>
        private bool UpdateContextMenu(int rowIndex)
        {
            // Enable / Disable buttons
            if (DisableSave)
            {
                addToolStripMenuItem.Enabled = false;
                removeToolStripMenuItem.Enabled = false;
                return false;
            }

            addToolStripMenuItem.Enabled = CanEnableAddButton();

            if (removeToolStripMenuItem.Enabled = CanEnableRemoveButton(out bool setRemoveFromRegistry))
            {
                removeFromRegistryToolStripMenuItem.Checked = setRemoveFromRegistry;
            }

            return addToolStripMenuItem.Enabled || removeToolStripMenuItem.Enabled;
        }

        /// <summary>
        /// Toggles whether the selected setting is marked for removal from the agent registry.
        /// Clearing the mark restores a regular font and rebuilds an editable value cell from the
        /// entry. Setting it stores the marker string as the value and locks the cell; UpdateEntry
        /// then recognises the marker and shows it in italics.
        /// </summary>
        private void RemoveFromRegistry_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count == 1)
            {
                DataGridViewRow selectedRow = dataGridView.SelectedRows[0];
                string selectedSetting = selectedRow.Cells[SettingColumnIndex]?.Value as string;

                if (string.IsNullOrEmpty(selectedSetting))
                {
                    return;
                }

                string settingKey = configuredSettings?.FirstOrDefault(kvp => kvp.Value.DisplayName == selectedSetting).Key;
                if (settingKey != null)
                {
                    SettingData sd = configuredSettings[settingKey];
                    if (sd != null && sd.RemoveFromRegistry)
                    {
                        selectedRow.Cells[ValueColumnIndex].Style.Font = new Font(dataGridView.DefaultCellStyle.Font, FontStyle.Regular);
                        sd.RemoveFromRegistry = false;
                        removeFromRegistryToolStripMenuItem.Checked = false;
                        // Replace the value cell
                        InitializeValueCell(sd, selectedRow.Index);

                        selectedRow.Cells[ValueColumnIndex].ReadOnly = false;
                    }
                    else
                    {
                        sd.RemoveFromRegistry = true;
                        sd.SetValue(AgentConfigurationConstants.RemoveFromRegistry.Key, false);
                        selectedRow.Cells[ValueColumnIndex].ReadOnly = true;
                    }

                    UpdateEntry(selectedSetting, sd, selectedRow.Index);

                    this.MarkDirty();
                }
            }
        }

        /// <summary>
        /// Removes the selected setting from what will be saved and deletes its row. A custom
        /// setting is also dropped from the catalog; if it was hidden, the built-in entry of the
        /// same name is unhidden so it appears again among the unconfigured settings.
        /// RemoveFromConfiguredSettings resets the entry's value and flags.
        /// </summary>
        private void RemoveFromFile_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count == 1)
            {
                DataGridViewRow selectedRow = dataGridView.SelectedRows[0];
                string selectedSetting = selectedRow.Cells[SettingColumnIndex]?.Value as string;

                if (string.IsNullOrEmpty(selectedSetting))
                {
                    return;
                }

                string settingKey = configuredSettings?.FirstOrDefault(kvp => kvp.Value.DisplayName == selectedSetting).Key;
                if (settingKey != null && configuredSettings.TryGetValue(settingKey, out SettingData settingData))
                {
                    if (IsAdditionalSettings())
                    {
                        agentConfigurationData["Additional Settings"]["Custom"].Remove(settingKey);

                        if (settingData.Hidden)
                        {
                            var v = agentConfigurationData.SelectMany(root => root.Value, (root, child) => new { EntryDict = child.Value }).FirstOrDefault(x => x.EntryDict.ContainsKey(selectedSetting));

                            if (v != null)
                            {
                                v.EntryDict[settingKey].Hidden = false;
                            }
                        }
                    }

                    RemoveFromConfiguredSettings(settingKey);

                    dataGridView.Rows.RemoveAt(selectedRow.Index);
                }
                this.MarkDirty();
            }
        }

        /// <summary>
        /// Appends a row whose setting cell is free text for Additional Settings and a combo of
        /// unconfigured settings elsewhere. Starting the edit immediately raises
        /// EditingControlShowing, which fills and opens the combo list or attaches the letters-only
        /// filter.
        /// </summary>
        private void AddItem_Click(object sender, EventArgs e)
        {
            int rowIndex = dataGridView.Rows.Add();

            // Initialize cells
            if (IsAdditionalSettings())
            {
                // Initialize the "Setting" column as a text box
                dataGridView[SettingColumnIndex, rowIndex] = new DataGridViewTextBoxCell();
            }
            else
            {
                // Initialize the "Setting" column as a combo box
                dataGridView[SettingColumnIndex, rowIndex] = new DataGridViewComboBoxCell();
            }

            dataGridView.CurrentCell = dataGridView[SettingColumnIndex, rowIndex];
            dataGridView.BeginEdit(true);

            dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
            dataGridView.Rows[rowIndex].Selected = true;

            this.MarkDirty();
        }

        private bool IsAdditionalSettings()
        {
            return currentRoot == "Additional Settings";
        }

        /// <summary>
        /// Replaces a row's value cell with the editor matching the setting's control type: a combo
        /// of preset display values, a text box, or a text box holding an integer. Example: a
        /// number-box value "12" stays "12", while "abc" becomes an empty cell. The entry is stored
        /// in the Tag for the value-change and editing handlers; an unlisted control type leaves
        /// the existing cell untouched.
        /// </summary>
        private void InitializeValueCell(SettingData entry, int rowIndex)
        {
            DataGridViewCell valueCell = null;
            switch (entry.GetControlType())
            {
                case ControlType.ComboBox:
                    valueCell = new DataGridViewComboBoxCell();
                    (valueCell as DataGridViewComboBoxCell).Items.AddRange(entry.PresetValues.Values.ToArray());
                    if (valueCell is DataGridViewComboBoxCell combo)
                    {
                        combo.Value = entry.GetValue();
                    }
                    break;
                case ControlType.TextBox:
                    valueCell = new KryptonDataGridViewTextBoxCell();
                    valueCell.Value = entry.GetValue();
                    break;
                case ControlType.NumberBox:
                    valueCell = new KryptonDataGridViewTextBoxCell
                    {
                        Value = int.TryParse(entry.GetValue(), out int number) ? number.ToString() : string.Empty
                    };
                    break;
            }

            if (valueCell != null)
            {
                valueCell.Tag = entry;
                dataGridView[ValueColumnIndex, rowIndex] = valueCell;
            }
        }

        /// <summary>
        /// Registers a row's setting as configured and refreshes its value cell. Custom settings
        /// use their name as key; others are found by display name among the current node's visible
        /// settings, and nothing happens when no key matches. A value equal to the marker's Key
        /// gets a plain italic text cell; the marker's Value is shown as its Key.
        /// </summary>
        private void UpdateEntry(string setting, SettingData settingValue, int rowIndex)
        {
            string val = settingValue.GetValue();
            string key;

            if (IsAdditionalSettings())
            {
                key = setting;
            }
            else
            {
                key = GetSettingsForCurrentNode()?.FirstOrDefault(kvp => kvp.Value.DisplayName == setting).Key;
            }

            if (!string.IsNullOrEmpty(key))
            {
                AddConfiguredSetting(key, settingValue);
                if (settingValue.GetValue() == AgentConfigurationConstants.RemoveFromRegistry.Key)
                {
                    DataGridViewTextBoxCell valueCell = new DataGridViewTextBoxCell { Value = val };
                    dataGridView.Rows[rowIndex].Cells[ValueColumnIndex] = valueCell;
                    dataGridView.Rows[rowIndex].Cells[ValueColumnIndex].Style.Font = new Font(dataGridView.DefaultCellStyle.Font, FontStyle.Italic);
                }
                else
                {
                    if (val == AgentConfigurationConstants.RemoveFromRegistry.Value)
                    {
                        val = AgentConfigurationConstants.RemoveFromRegistry.Key;
                    }
                    dataGridView.Rows[rowIndex].Cells[ValueColumnIndex].Value = val;
                }
            }
        }

        /// <summary>
        /// Only acts when saving is disabled, forcing both buttons and both context-menu items off;
        /// callers run it after anything that may have enabled them.
        /// </summary>
        private void ApplyReadOnlyButtonState()
        {
            // Disable add and remove buttons
            if (DisableSave)
            {
                KryptonButton tempBtnAdd = this.btnAdd;
                KryptonDropButton tempBtnRemove = this.btnRemove;
                this.addToolStripMenuItem.Enabled = this.removeToolStripMenuItem.Enabled = tempBtnRemove.Enabled = tempBtnAdd.Enabled = false;
            }
        }

        /// <summary>
        /// Reads the element's non-reserved attributes into the catalog and returns false without
        /// changes when the element is missing or its type belongs to the other mode. Each
        /// attribute name is looked up in every category, ignoring case, and only the first child
        /// category containing it is used. Anything not accepted by a built-in setting becomes a
        /// custom text setting carrying the raw value.
        /// </summary>
        private bool LoadDataFromXml(XmlElement setting)
        {
            if (setting == null || setting.GetAttribute("type") != xmlType)
            {
                return false;
            }

            foreach (XmlAttribute attribute in setting.Attributes)
            {
                if (!ReservedKeywords.Contains(attribute.Name, StringComparer.OrdinalIgnoreCase))
                {
                    string settingName = attribute.Name;
                    string settingValue = attribute.Value;
                    bool isUpdated = false;
                    bool isHidden = false;

                    foreach (var rootKeyValuePair in agentConfigurationData)
                    {
                        foreach (var childKeyValuePair in rootKeyValuePair.Value)
                        {
                            if (childKeyValuePair.Value != null && childKeyValuePair.Value.TryGetValue(settingName, out var entry))
                            {
                                if (entry.SetValue(settingValue, true))
                                {
                                    isUpdated = true;
                                    // Found in user template
                                    AddConfiguredSetting(childKeyValuePair.Value.Keys.FirstOrDefault(k => string.Equals(k, settingName, StringComparison.OrdinalIgnoreCase)), entry);
                                    break;
                                }
                                else
                                {
                                    // Hide it so it will not be part of Unconfigured list OR No change for combobox, so no need to write it again
                                    entry.Hidden = true;
                                    isHidden = true;
                                }
                                break;
                            }
                        }

                        if (isUpdated || isHidden)
                        {
                            break;
                        }
                    }

                    // Covers both an unknown name and a value rejected by a built-in setting; in
                    // the rejected case the custom copy is hidden too, and RemoveFromFile_Click
                    // later unhides the built-in entry when this copy is removed.
                    if (!isUpdated)
                    {
                        SettingData newSetting = new SettingData(settingName, ControlType.TextBox, settingValue);
                        if (isHidden)
                        {
                            newSetting.Hidden = true;
                        }
                        agentConfigurationData["Additional Settings"]["Custom"][settingName] = newSetting;
                        AddConfiguredSetting(settingName, newSetting);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Switches the grid between the read-only level-0 summary and the editable child view,
        /// updates currentRoot and currentChildNode, and rebuilds the rows. The summary node is
        /// level 0 as well, so it takes the first branch with currentRoot set to its own text.
        /// </summary>
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Node.Level == 0)
                {
                    currentRoot = e.Node.Text;
                    currentChildNode = string.Empty;
                    dataGridView.ContextMenuStrip = null;
                    dataGridView.RowHeadersVisible = false;
                    dataGridView.ReadOnly = true;
                    dataGridView.StateCommon.DataCell.Border.DrawBorders = PaletteDrawBorders.None;
                    dataGridView.DefaultCellStyle.SelectionBackColor = dataGridView.DefaultCellStyle.BackColor;
                    dataGridView.TabStop = false;
                    flowLayoutButtonPanel.Visible = false;
                }
                else
                {
                    currentRoot = e.Node.Parent.Text;
                    currentChildNode = e.Node.Text;
                    dataGridView.RowHeadersVisible = true;
                    dataGridView.ReadOnly = false;
                    dataGridView.StateCommon.DataCell.Border.DrawBorders = PaletteDrawBorders.Inherit;
                    dataGridView.DefaultCellStyle.SelectionBackColor = defaultDataGridSelectionColor;
                    dataGridView.TabStop = true;
                    flowLayoutButtonPanel.Visible = true;
                    btnAdd.Enabled = CanEnableAddButton();
                }

                PopulateDataGrid(e.Node);
                ApplyReadOnlyButtonState();
            }
        }

        /// <summary>
        /// Visible settings of the selected child category that are not yet configured; null when
        /// no child category is selected. Example: visible keys A, B, C with A configured yields B
        /// and C.
        /// </summary>
        private Dictionary<string, SettingData> GetUnconfiguredSettingsForCurrentNode()
        {
            if (!String.IsNullOrEmpty(currentRoot) && !String.IsNullOrEmpty(currentChildNode))
            {
                return GetSettingsForCurrentNode().Where(kvp => !configuredSettings.ContainsKey(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            }
            return null;
        }

        /// <summary>
        /// Visible, non-hidden settings of the selected child category as a new dictionary; the
        /// tree nodes are built from the same catalog keys, so the lookups match existing entries.
        /// </summary>
        private Dictionary<string, SettingData> GetSettingsForCurrentNode()
        {
            if (!String.IsNullOrEmpty(currentRoot) && !String.IsNullOrEmpty(currentChildNode))
            {
            return new Dictionary<string, SettingData>(agentConfigurationData[currentRoot][currentChildNode]).Where(kvp => !kvp.Value.Hidden).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            }
            return null;
        }

        /// <summary>
        /// Heading rows have the heading text in the setting column, an empty value and a bold
        /// font; they carry no Tag, so the edit handlers never treat them as settings.
        /// </summary>
        private DataGridViewRow CreateHeadingRow(string heading)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(dataGridView, heading, string.Empty);
            row.DefaultCellStyle.Font = new Font(dataGridView.DefaultCellStyle.Font, FontStyle.Bold);

            return row;
        }

        /// <summary>
        /// Rebuilds the grid for the selected node. The summary node lists every configured setting
        /// under bold root and child headings; a root node lists its configured settings under
        /// child headings; a child node lists its own without headings. Indents follow the view:
        /// summary uses root headings unindented, child headings with 2 spaces and setting names
        /// with 6; a root node uses child headings unindented and names with 4.
        /// </summary>
        private void PopulateDataGrid(TreeNode selectedNode)
        {
            dataGridView.Rows.Clear();
            bool showAll = selectedNode.Text == AllConfiguredSettings;
            bool isRootLevel = selectedNode.Level == 0;
            string headingIndent = (isRootLevel && showAll) ? new string(' ', 6) : isRootLevel ? new string (' ', 4) : string.Empty;
            string settingIndent = new string(' ', showAll ? 2 : 0);
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            List<KeyValuePair<int, SettingData>> deferInit = new List<KeyValuePair<int, SettingData>>();

            // Loop through root and child
            foreach (var rootCategory in agentConfigurationData.Where(kvp => showAll || kvp.Key == currentRoot))
            {
                bool isRootCategoryAdded = false;
                // Loop through child and setting
                foreach (var child in rootCategory.Value.Where(sub => showAll || isRootLevel || sub.Key == currentChildNode))
                {
                    bool isChildCategoryAdded = false;
                    // A setting appears only if configured; outside the summary,
                    // ShouldPopulateSetting also drops hidden entries, while custom settings are
                    // shown whenever they are still in the Custom branch.
                    var relevantSettings = child.Value.Keys.Where(setting => configuredSettings.ContainsKey(setting) && (showAll || ShouldPopulateSetting(setting, isRootLevel))).ToList();

                    if (relevantSettings.Count > 0)
                    {
                        if (showAll && !isRootCategoryAdded)
                        {
                            rows.Add(CreateHeadingRow(rootCategory.Key));
                            isRootCategoryAdded = true;
                        }

                        if (isRootLevel && !isChildCategoryAdded)
                        {
                            rows.Add(CreateHeadingRow(settingIndent + child.Key));
                            isChildCategoryAdded = true;
                        }

                        foreach (var setting in relevantSettings)
                        {
                            SettingData settingEntry = child.Value[setting];
                            string value = settingEntry.GetValue();
                            value = (value == AgentConfigurationConstants.RemoveFromRegistry.Value) ? AgentConfigurationConstants.RemoveFromRegistry.Key : value;
                            DataGridViewRow row = new DataGridViewRow();
                            row.CreateCells(dataGridView, headingIndent + settingEntry.DisplayName, value);
                            // The setting key, not the display name, goes into the Tag;
                            // CellValidating reads it back as the previous name of a custom
                            // setting.
                            row.Cells[SettingColumnIndex].Tag = setting;
                            row.Cells[SettingColumnIndex].ReadOnly = !IsAdditionalSettings();
                            rows.Add(row);
                            // Settings marked for registry removal keep a plain, read-only italic
                            // value cell and have their flag set, so the toggle and Remove menu
                            // reflect the mark after a reload.
                            if (value == AgentConfigurationConstants.RemoveFromRegistry.Key)
                            {
                                row.Cells[ValueColumnIndex].Style.Font = new Font(dataGridView.DefaultCellStyle.Font, FontStyle.Italic);
                                row.Cells[ValueColumnIndex].ReadOnly = true;
                                settingEntry.RemoveFromRegistry = true;
                            }
                            else if (!isRootLevel)
                            {
                                // Value editors need the row to be in the grid, so their creation
                                // waits until after AddRange; the list index equals the grid index
                                // because the grid was cleared first. Root and summary views keep
                                // plain text cells.
                                deferInit.Add(new KeyValuePair<int, SettingData>(rows.Count - 1, settingEntry));
                            }
                        }
                    }
                }
            }

            if (rows.Count > 0)
            {
                dataGridView.Rows.AddRange(rows.ToArray());
                foreach (var kvp in deferInit)
                {
                    InitializeValueCell(kvp.Value, kvp.Key);
                }

                if (!isRootLevel)
                {
                    // Selecting the first row lets SelectionChanged enable Remove for it right
                    // away.
                    dataGridView.Rows[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// Decides visibility of a configured setting outside the summary view: custom settings by
        /// presence in the Custom branch, and built-in settings by being present and not hidden in
        /// the current root (any child at root level) or the current child category.
        /// </summary>
        private bool ShouldPopulateSetting(string settingName, bool isRootLevel)
        {
            SettingData setting;

            if (IsAdditionalSettings())
            {
                return agentConfigurationData["Additional Settings"]["Custom"].ContainsKey(settingName);
            }
            else if (isRootLevel)
            {
                return agentConfigurationData.TryGetValue(currentRoot, out var grandchildren) && grandchildren.Values.Any(grandchild => grandchild.TryGetValue(settingName, out setting) && !setting.Hidden);
            }
            else
            {
                return agentConfigurationData.TryGetValue(currentRoot, out var grandchildren) && grandchildren.TryGetValue(currentChildNode, out var settings) && settings.TryGetValue(settingName, out var settingEntry) && !settingEntry.Hidden;
            }
        }

        /// <summary>
        /// Adds or overwrites the entry under the given key; the map ignores case, so a differently
        /// cased key replaces the same setting.
        /// </summary>
        private void AddConfiguredSetting(string key, SettingData value)
        {
            configuredSettings[key] = value;
        }

        /// <summary>
        /// Public lookup for callers outside the dialog. The mode is chosen by comparing with the
        /// dialog title text, and the search uses the static source catalog rather than any
        /// dialog's working copy. Names not found are reported as custom settings with the name as
        /// display name.
        /// </summary>
        public static void GetAgentConfigurationCategoryDetails(string settingName, string xmltype, out string rootCategory, out string childCategory, out string displayName)
        {
            var dict = xmltype == "NoAD Mode Configuration" ? AgentConfigurationSettingDetails.NoAD.NoADData : AgentConfigurationSettingDetails.Computer.CompEnvData;
            if (!GetAgentConfigurationCategoryDetails(settingName, dict, out rootCategory, out childCategory, out displayName))
            {
                rootCategory = "Additional Settings";
                childCategory = "Custom";
                displayName = settingName;
            }
        }

        private static bool GetAgentConfigurationCategoryDetails(string settingName, Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>> dict, out string rootCategory, out string childCategory, out string displayName)
        {
            rootCategory = childCategory = displayName = string.Empty;
            // Flattens every root and child pair and takes the first with a case-insensitive key
            // match; a child without a match yields a default pair whose Key is null, which the
            // filter discards. When a name exists in several children, dictionary enumeration
            // order decides which one is reported.
            var matchedEntry = dict.SelectMany(
                root => root.Value,
                (root, child) => new
                {
                    RootKey = root.Key,
                    ChildKey = child.Key,
                    MatchedEntry = child.Value.FirstOrDefault(k => string.Equals(k.Key, settingName, StringComparison.OrdinalIgnoreCase))
                }).FirstOrDefault(x => x.MatchedEntry.Key != null); // Only keep entries with a matching setting
            if (matchedEntry != null)
            {
                rootCategory = matchedEntry.RootKey;
                childCategory = matchedEntry.ChildKey;
                displayName = matchedEntry.MatchedEntry.Value.DisplayName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a stored value into the text shown for it. Custom settings return the value
        /// unchanged. For a built-in combo setting the value is used as a key into PresetValues, so
        /// a stored key K with preset text T is shown as T; values with no preset, and settings not
        /// found, also come back unchanged.
        /// </summary>
        public static string GetAgentConfigurationSettingDisplayValue(string xmltype, string rootCategory, string childCategory, string settingName, string actualValue)
        {
            // For Additional Settings (which is a free form text string) return actual value
            if (rootCategory == "Additional Settings")
            {
                return actualValue;
            }

            string displayValue = actualValue;
            if (!string.IsNullOrEmpty(rootCategory) && !string.IsNullOrEmpty(childCategory) && !string.IsNullOrEmpty(settingName))
            {
                var setting = ((xmltype == "NoAD Mode Configuration" ? AgentConfigurationSettingDetails.NoAD.NoADData[rootCategory][childCategory] : AgentConfigurationSettingDetails.Computer.CompEnvData[rootCategory][childCategory]).FirstOrDefault(k => string.Equals(k.Key, settingName, StringComparison.OrdinalIgnoreCase)));

                if (!string.IsNullOrEmpty(setting.Key) && setting.Value.GetControlType() == ControlType.ComboBox)
                {
                    setting.Value.PresetValues.TryGetValue(actualValue, out string tempDisplayValue);
                    if (tempDisplayValue != null)
                    {
                        displayValue = tempDisplayValue;
                    }
                }
            }

            return displayValue;
        }

        /// <summary>
        /// Fills the tree once the dialog is shown: the summary node first, then each root category
        /// with its child categories in catalog order. The tree is fully expanded and collapse or
        /// expand requests are cancelled, so with plus and minus signs hidden every category stays
        /// visible.
        /// </summary>
        protected override void DialogShown()
        {
            treeView.Nodes.Add(AllConfiguredSettings);
            foreach (var rootkeyValuePair in agentConfigurationData)
            {
                TreeNode root = new TreeNode(rootkeyValuePair.Key);

                foreach (var childkeyValuePair in rootkeyValuePair.Value)
                {
                    TreeNode child = new TreeNode(childkeyValuePair.Key);
                    root.Nodes.Add(child);
                }

                treeView.Nodes.Add(root);
            }

            treeView.ExpandAll();
            treeView.AfterSelect += TreeView_AfterSelect;
            treeView.BeforeCollapse += (s, e) => e.Cancel = true;
            treeView.BeforeExpand += (s, e) => e.Cancel = true;
            ApplyReadOnlyButtonState();
        }

        /// <summary>
        /// Starts each load with an empty configured map, then reads the element. If the tree is
        /// already filled, it shows the summary node: assigning a first selection raises
        /// AfterSelect, and when a node is already selected the handler is called directly for the
        /// summary node so the grid reflects the freshly loaded data.
        /// </summary>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            configuredSettings = new Dictionary<string, SettingData>(StringComparer.OrdinalIgnoreCase);
            bool returnCode = LoadDataFromXml(setting);
            if (treeView.Nodes.Count > 0)
            {
                if (treeView.SelectedNode == null)
                {
                    treeView.SelectedNode = treeView.Nodes[0];
                }
                else
                {
                    TreeView_AfterSelect(treeView, new TreeViewEventArgs(treeView.Nodes[0]));
                }
            }
            return returnCode;
        }

        /// <summary>
        /// Validates the configured settings and, only when all checks pass, rewrites the element's
        /// setting attributes from them; a false return leaves the element as it was. Custom
        /// settings and hidden entries are exempt from the empty-value check, and the first empty
        /// built-in value stops the save.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Check if any configured setting has empty value & remove it from configured Settings as we dont want empty value in administrative template
            List<String> emptyValueSettings = new List<string>(configuredSettings.Where(k => string.IsNullOrEmpty(k.Value.GetValue()) && !k.Value.Hidden && !agentConfigurationData["Additional Settings"]["Custom"].ContainsKey(k.Key)).Select(k => k.Key));

            foreach (string unsetEntry in emptyValueSettings)
            {
                if (!CollectUnsetValue(unsetEntry))
                {
                    return false;
                }
            }

            // Recomputed after the optional IfMemberOf removal, since removing the only configured
            // setting can leave the map empty.
            bool lone = configuredSettings.Count == 0;
            // If NoAD, there should be atleast IfMemberOf and another setting
            if (isNOAD)
            {
                string target = "IfMemberOf";
                GetAgentConfigurationCategoryDetails(target, agentConfigurationData, out string rootCategory, out string childCategory, out string displayName);
                bool isMemberOfConfigured = configuredSettings.ContainsKey(target);

                // The main NoAD file must not carry IfMemberOf, so the user is asked whether to
                // drop it, with No as the default; any other NoAD file needs IfMemberOf plus at
                // least one more setting. Example: {IfMemberOf, X} passes, {IfMemberOf} alone gets
                // the "Only ... is configured" message, and {X} alone gets the "Please configure"
                // message.
                if (string.Equals(fileName, "noad", StringComparison.OrdinalIgnoreCase)) // Save in noad.xml
                {
                    if (isMemberOfConfigured && MessageBox.Show(string.Format("Setting '{0}' is not applicable for the main 'NoAD.xml' configuration file.\r\n\r\nDo you want to remove it?", displayName), "Invalid settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        configuredSettings.Remove(target);  // Removed IfMemberOf, only if user confirmed
                        RemoveFromConfiguredSettings(target);
                        // Reselecting the summary node refreshes the grid after the removal.
                        treeView.SelectedNode = treeView.Nodes[0];
                        lone = configuredSettings.Count == 0;
                    }
                }
                else
                {
                    if (lone)
                    {
                        MessageBox.Show(string.Format("Please configure '{0}' ({1} - {2}) and at least one other setting.", displayName, rootCategory, childCategory), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    if (!isMemberOfConfigured)
                    {
                        MessageBox.Show(string.Format("Please configure '{0}' ({1} - {2}.)", displayName, rootCategory, childCategory), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    // IfMemberOf is configured, but only that setting is configured
                    if (isMemberOfConfigured && configuredSettings.Count == 1)
                    {
                        MessageBox.Show(string.Format("Only '{0}' is configured. Please configure at least one other setting.", displayName), "Invalid Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                 }
            }

            if (lone)
            {
                MessageBox.Show("Please configure at least one setting.", "Invalid Settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Initialize the UEM attributes...
            RemoveAllAttributes();

            // Converts each value to its stored form: the registry-removal marker's Key becomes
            // its Value, and a preset display text becomes its preset key. Text that matches no
            // preset is written unchanged, which covers free text and values already in key form.
            foreach (var configuredSetting in configuredSettings)
            {
                string configValue = configuredSetting.Value.GetValue();
                if (configValue == AgentConfigurationConstants.RemoveFromRegistry.Key)
                {
                    configValue = AgentConfigurationConstants.RemoveFromRegistry.Value;
                }
                else if (configuredSetting.Value.PresetValues.Count > 0)
                {
                    string newConfigValue = configuredSetting.Value.PresetValues.FirstOrDefault(p => p.Value == configValue).Key;
                    configValue = (newConfigValue == null) ? configValue : newConfigValue;
                }

                SetAttribute(configuredSetting.Key, configValue);
            }

            return true;
        }

        /// <summary>
        /// Resets the entry's value and clears its registry and hidden flags before dropping it, so
        /// the same catalog entry starts clean if it is added again.
        /// </summary>
        private void RemoveFromConfiguredSettings(string setting)
        {
            if (configuredSettings.ContainsKey(setting))
            {
                SettingData settingData = configuredSettings[setting];
                settingData.ResetValue();
                settingData.RemoveFromRegistry = settingData.Hidden = false;
                configuredSettings.Remove(setting);
            }
        }

        /// <summary>
        /// Reserved attributes such as type and name stay on the element; everything else is
        /// gathered into a list first because removing attributes while enumerating the live
        /// collection would change it.
        /// </summary>
        private void RemoveAllAttributes()
        {
            List<XmlAttribute> attributesToRemove = setting.Attributes
                .Cast<XmlAttribute>()
                .Where(attr => !ReservedKeywords.Contains(attr.Name, StringComparer.OrdinalIgnoreCase))
                .ToList();

            foreach (XmlAttribute attr in attributesToRemove)
            {
                setting.RemoveAttribute(attr.Name);
            }
        }

        /// <summary>
        /// Finds the tree node for the setting's category and selects it, which repopulates the
        /// grid through AfterSelect, then looks for the row by display name. An empty value moves
        /// focus to that value cell, reports it and opens the editor, returning false. Settings not
        /// found in the catalog, or with a value present, return true.
        /// </summary>
        private bool CollectUnsetValue(string settingName)
        {
            if (GetAgentConfigurationCategoryDetails(settingName, agentConfigurationData, out string rootCategory, out string childCategory, out string displayName))
            {
                foreach (TreeNode node in treeView.Nodes)
                {
                    if (node.Text == rootCategory)
                    {
                        foreach (TreeNode subNode in node.Nodes)
                        {
                            if (subNode.Text == childCategory)
                            {
                                treeView.SelectedNode = subNode;

                                foreach (DataGridViewRow row in dataGridView.Rows)
                                {
                                    if (row.Cells[SettingColumnIndex].Value?.ToString() == displayName)
                                    {
                                        if (string.IsNullOrEmpty(row.Cells[ValueColumnIndex].Value?.ToString()))
                                        {
                                            dataGridView.CurrentCell = row.Cells[1];
                                            MessageBox.Show(string.Format("'{0}' can not be empty.", displayName), "Invalid settings", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            dataGridView.BeginEdit(true);
                                            return false;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Collects the element's non-reserved attributes as a name-to-value map; unlike the
        /// setting dictionaries, this map uses the default case-sensitive comparer.
        /// </summary>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            // Loop through attributes and add the ones NOT in the reserved list
            foreach (XmlAttribute attribute in setting.Attributes)
            {
                string key = attribute.Name;
                if (!ReservedKeywords.Contains(key, StringComparer.OrdinalIgnoreCase))
                {
                    values[key] = attribute.Value;
                }
            }

            return values;
        }
    }
}
