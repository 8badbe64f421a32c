/*
 * Shows a <conditions> element as an editable tree and, for config files, lets the user pick the
 * actions for a match and a non-match. Loading builds a ConditionsTree over the TreeView; the
 * buttons and menu entries change the tree, raise ConditionsChanged and rerun UpdateButtons;
 * GetConditions turns the tree nodes back into a new element. The two actions are held as ints in
 * whenMatched and otherwise and mirrored in two combos whose entries follow offeredActions.
 * fillingCombos keeps selections made by code from counting as user changes. IsDirty joins the
 * control's own flag with the tree's, unless SkipDirtyChecking was called after the last load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    /// <summary>
    /// Shows a &lt;conditions&gt; element as a tree and lets the user add, edit, negate, combine
    /// with AND/OR, group, move and remove its conditions. For config files it also shows the
    /// actions taken when the conditions match and when they do not.
    /// </summary>
    public class ConditionsControl : UserControl
    {
        /// <summary>
        /// The "t" and "f" values of the conditions: bit 1 runs the import, bit 2 the export.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Neither bit is set, so neither the import nor the export runs.
            /// </summary>
            Stop = 0,
            ImportOnly = 1,
            ExportOnly = 2,
            /// <summary>
            /// Both bits set (1 | 2), so the import and the export both run.
            /// </summary>
            RunMapping = 3
        }

        public class AddConditionEventArgs : EventArgs
        {
            /// <summary>Handed to editors that take extra data, such as a path to start from.</summary>
            public string ExtraData { get; set; }
        }

        /// <summary>
        /// A combo's SelectedIndex is a position in this array, while ActionTexts is indexed by the
        /// Action value. For example, ExportOnly (2) sits at position 2 here and is shown as
        /// ActionTexts[2], "Export only".
        /// </summary>
        private static readonly Action[] AllActions = { Action.RunMapping, Action.ImportOnly, Action.ExportOnly, Action.Stop };
        // DirectFlex imports when the application starts and exports when it ends, so it runs
        // either both or neither.
        private static readonly Action[] DirectFlexActions = { Action.RunMapping, Action.Stop };
        /// <summary>
        /// Indexed by the numeric Action value, so the order must stay Stop, ImportOnly,
        /// ExportOnly, RunMapping.
        /// </summary>
        private static readonly string[] ActionTexts = { "Skip import and export", "Import only", "Export only", "Import and export" };

        /// <summary>
        /// Set by LoadConditions; the constructor calls SetConditions(null), so a tree exists from
        /// then on.
        /// </summary>
        private ConditionsTree tree;
        private bool forComputerSetting;
        private bool isReadOnly;
        private bool isDirty;
        private bool skipDirtyChecking;
        /// <summary>
        /// True while code changes a combo's items or selection, so
        /// comboAction_SelectedIndexChanged ignores those changes.
        /// </summary>
        private bool fillingCombos;
        /// <summary>
        /// Kept as an int and cast to Action; a value not in offeredActions selects nothing in its
        /// combo.
        /// </summary>
        private int whenMatched;
        private int otherwise;
        /// <summary>
        /// Maps a combo position back to an Action, and sets which actions the combos list.
        /// </summary>
        private Action[] offeredActions = AllActions;

        public event EventHandler ConditionsChanged;
        public event EventHandler<AddConditionEventArgs> BeforeAddCondition;

        public ConditionsControl()
        {
            InitializeComponent();

            // The condition set entry stays first; the conditions follow it in alphabetical order.
            ConditionsHelper.PopulateMenuItems(menuItems.Items);
            // Only entries tagged with a string, such as the condition set entry tagged "ref", get
            // a handler; that handler passes the tag to AddCondition as the condition type.
            foreach (KryptonContextMenuItemBase item in menuItems.Items)
            {
                if (item is KryptonContextMenuItem menuItem && menuItem.Tag is string)
                    menuItem.Click += (_, __) => AddCondition((string)menuItem.Tag);
            }
            // Group is added after the loop and has no Tag, so it keeps its own handler,
            // menuGroup_Click.
            menuItems.Items.Add(new KryptonContextMenuSeparator());
            menuItems.Items.Add(menuGroup);

            // The combos are filled first so they have entries; SetConditions(null) then gives the
            // control an empty tree before any handler can run.
            FillCombos();
            SetConditions(null);
        }

        public bool IsDirty
        {
            // While skipping is on, neither this control's flag nor the tree's changes are
            // reported.
            get { return !skipDirtyChecking && (isDirty || (tree != null && tree.IsDirty)); }
        }

        public bool HasConditions
        {
            get { return tree != null && tree.HasConditions; }
        }

        public bool HasUnknownContent
        {
            get { return tree != null && tree.HasUnknownContent; }
        }

        /// <summary>
        /// A disabled control keeps the conditions it was given; its tree then reports none.
        /// </summary>
        public bool IsEnabled
        {
            get { return Enabled; }
        }

        [DefaultValue(false)]
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                UpdateButtons();
            }
        }

        [DefaultValue(0)]
        public int WhenMatched
        {
            get { return whenMatched; }
            set
            {
                // SelectAction sets fillingCombos, so a value set through this property does not
                // mark the control dirty.
                whenMatched = value;
                SelectAction(comboWhenMatched, value);
            }
        }

        [DefaultValue(0)]
        public int Otherwise
        {
            get { return otherwise; }
            set
            {
                otherwise = value;
                SelectAction(comboOtherwise, value);
            }
        }

        /// <summary>
        /// Shows the conditions without the actions, as settings and condition sets use them.
        /// </summary>
        public void SetConditions(XmlElement conditions)
        {
            panelActions.Visible = false;
            LoadConditions(conditions);
        }

        /// <summary>
        /// Shows the conditions with the actions taken when they match and when they do not.
        /// </summary>
        public void SetConditions(XmlElement conditions, int whenMatched, int otherwise)
        {
            // The actions are set before loading; LoadConditions then clears isDirty, so a fresh
            // load never counts as changed.
            WhenMatched = whenMatched;
            Otherwise = otherwise;
            panelActions.Visible = true;
            LoadConditions(conditions);
        }

        /// <summary>
        /// Shows other conditions in place of the current ones; they count as a change.
        /// </summary>
        public void ReplaceConditions(XmlElement conditions)
        {
            LoadConditions(conditions);
            // Set after the load, because LoadConditions clears isDirty.
            isDirty = true;
        }

        /// <summary>
        /// Returns the conditions as a new &lt;conditions&gt; element (empty groups are dropped), or
        /// null after telling the user why they could not be written.
        /// </summary>
        public XmlElement GetConditions()
        {
            try
            {
                // Without conditions an empty <conditions /> element is returned.
                string xml = "<conditions />";
                if (HasConditions)
                {
                    // Runs on the live tree before Serialize reads treeView.Nodes.
                    tree.RemoveEmptyGroups();
                    xml = ConditionsSerializer.Serialize(treeView.Nodes);
                }

                // A null resolver keeps the parser from loading any external resource.
                var document = new XmlDocument { XmlResolver = null };
                document.LoadXml(xml);
                // The element belongs to a new document, so a caller must import it before placing
                // it in another document.
                return document.DocumentElement;
            }
            catch (XmlException ex)
            {
                // Only XmlException is caught here; any other exception reaches the caller.
                MessageBox.Show(string.Format("Error saving conditions: {0}", ex.Message), "Error saving conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Stops IsDirty reporting changes until other conditions are set, so closing after a
        /// save asks nothing.
        /// </summary>
        public void SkipDirtyChecking()
        {
            // Cleared again by the next LoadConditions.
            skipDirtyChecking = true;
        }

        /// <summary>
        /// Computer settings are processed without a user: conditions on the user or the session
        /// can not be added.
        /// </summary>
        public void OnlyExposeComputerConditions()
        {
            // Also passed to ConditionFactory whenever a condition is added or edited.
            forComputerSetting = true;
            foreach (KryptonContextMenuItemBase item in menuItems.Items)
                ConditionsHelper.DisableIfNotSupportedForComputerSetting(item as KryptonContextMenuItem);
        }

        /// <summary>
        /// A condition set can not refer to another condition set.
        /// </summary>
        public void HideAddConditionSet()
        {
            menuConditionSet.Visible = false;
        }

        public void HideToolTip()
        {
            toolTip.Hide(comboWhenMatched);
        }

        /// <summary>
        /// With DirectFlex only "Import and export" and "Skip" can be chosen; an action that is no
        /// longer offered is replaced, and a tool tip asks the user to check the new one.
        /// </summary>
        public void ConfigureMatchedOtherwiseCombos(bool directFlex)
        {
            // Example: with DirectFlex, whenMatched ImportOnly (1) is not in DirectFlexActions, so
            // it becomes RunMapping, and otherwise ExportOnly (2) becomes Stop.
            offeredActions = directFlex ? DirectFlexActions : AllActions;
            bool changed = false;
            if (Array.IndexOf(offeredActions, (Action)whenMatched) < 0)
            {
                whenMatched = (int)Action.RunMapping;
                changed = true;
            }
            if (Array.IndexOf(offeredActions, (Action)otherwise) < 0)
            {
                otherwise = (int)Action.Stop;
                changed = true;
            }
            // Refilled after both fields are corrected, so SelectAction finds each value among the
            // new entries.
            FillCombos();

            if (changed)
            {
                isDirty = true;
                OnConditionsChanged();
                // The tip is shown only when the actions panel is visible and the combo already
                // has a window handle.
                if (panelActions.Visible && comboWhenMatched.IsHandleCreated)
                {
                    toolTip.Show("Import only and export only are not available with DirectFlex. Please check the actions.",
                        comboWhenMatched, 0, comboWhenMatched.Height, 10000);
                }
            }
        }

        private void LoadConditions(XmlElement conditions)
        {
            // BeginUpdate and EndUpdate stop the view from repainting while the old nodes are
            // cleared and the new ones are built.
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            treeView.Enabled = true;
            // The old tree object is dropped; the new one fills treeView from the element.
            tree = new ConditionsTree(treeView, conditions);
            treeView.EndUpdate();

            // Dirty checking is re-enabled here, which ends any SkipDirtyChecking.
            isDirty = false;
            skipDirtyChecking = false;
            UpdateButtons();
        }

        private void FillCombos()
        {
            // Items.Clear resets the selection, which would otherwise fire the handler and
            // overwrite the stored actions.
            fillingCombos = true;
            foreach (var combo in new[] { comboWhenMatched, comboOtherwise })
            {
                combo.Items.Clear();
                foreach (var action in offeredActions)
                    combo.Items.Add(ActionTexts[(int)action]);
            }
            SelectAction(comboWhenMatched, whenMatched);
            SelectAction(comboOtherwise, otherwise);
            fillingCombos = false;
        }

        private void SelectAction(ComboBox combo, int action)
        {
            // The old flag is restored, so a call from FillCombos leaves it true until FillCombos
            // itself clears it.
            bool filling = fillingCombos;
            fillingCombos = true;
            // Array.IndexOf gives -1 for an action not offered, which clears the selection.
            combo.SelectedIndex = Array.IndexOf(offeredActions, (Action)action);
            fillingCombos = filling;
        }

        private void comboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo = (ComboBox)sender;
            // A negative index means the selection was cleared; that is not a choice by the user.
            if (fillingCombos || combo.SelectedIndex < 0)
                return;

            // Example: with DirectFlex, position 1 is Stop, so the stored action becomes 0.
            int action = (int)offeredActions[combo.SelectedIndex];
            if (combo == comboWhenMatched)
                whenMatched = action;
            else
                otherwise = action;
            isDirty = true;
            OnConditionsChanged();
        }

        private void AddCondition(string conditionType)
        {
            var args = new AddConditionEventArgs();
            // Subscribers may set ExtraData before the editor opens, such as a path to start from.
            BeforeAddCondition?.Invoke(this, args);

            // A null result adds nothing and raises no event.
            NodeInfo nodeInfo = ConditionFactory.AddCondition(conditionType, args.ExtraData, forComputerSetting);
            if (nodeInfo != null)
            {
                tree.AddNode(nodeInfo, false);
                OnConditionsChanged();
            }
        }

        private void menuGroup_Click(object sender, EventArgs e)
        {
            // Conditions added while the group is selected go into it.
            tree.AddNode(new NodeInfo { IsGroup = true }, false);
            OnConditionsChanged();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            TreeNode node = treeView.SelectedNode;
            var nodeInfo = node?.Tag as NodeInfo;
            // Groups have no editor; only leaf conditions open one.
            if (nodeInfo != null && !nodeInfo.IsGroup && ConditionFactory.EditCondition(nodeInfo, forComputerSetting))
            {
                tree.UpdateText(node);
                OnConditionsChanged();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Any selected node can be removed, groups included.
            if (treeView.SelectedNode?.Tag is NodeInfo)
            {
                tree.RemoveNode(treeView.SelectedNode);
                OnConditionsChanged();
            }
        }

        private void btnAndOr_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode?.Tag is NodeInfo nodeInfo)
            {
                // The flag is flipped and the node's text redrawn to show the new combinator.
                nodeInfo.IsOr = !nodeInfo.IsOr;
                tree.UpdateText(treeView.SelectedNode);
                OnConditionsChanged();
            }
        }

        private void btnNot_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode?.Tag is NodeInfo nodeInfo)
            {
                nodeInfo.IsNot = !nodeInfo.IsNot;
                tree.UpdateText(treeView.SelectedNode);
                OnConditionsChanged();
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // The event is raised only when the tree reports that the node moved.
            if (tree.MoveSelectedNodeUp())
                OnConditionsChanged();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            if (tree.MoveSelectedNodeDown())
                OnConditionsChanged();
        }

        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Checking the button keeps double-clicks on groups, or in read-only mode, from
            // opening an editor.
            if (btnEdit.Enabled)
                btnEdit_Click(sender, e);
        }

        private void OnConditionsChanged()
        {
            // The buttons are updated before listeners hear of the change.
            UpdateButtons();
            ConditionsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The tree itself stays enabled when read-only, so the conditions can still be looked at.
        /// </summary>
        private void UpdateButtons()
        {
            TreeNode node = treeView.SelectedNode;
            var nodeInfo = node?.Tag as NodeInfo;
            // Content the tree does not understand makes the whole tree uneditable, though it
            // stays viewable.
            bool editable = !isReadOnly && tree != null && !tree.HasUnknownContent;

            btnAdd.Enabled = editable;
            btnEdit.Enabled = editable && nodeInfo != null && !nodeInfo.IsGroup;
            btnRemove.Enabled = btnNot.Enabled = editable && nodeInfo != null;
            // Both buttons need a previous sibling, so the first node of a level can neither move
            // up nor toggle AND/OR.
            btnAndOr.Enabled = btnUp.Enabled = editable && nodeInfo != null && node.PrevNode != null;
            btnDown.Enabled = editable && nodeInfo != null && node.NextNode != null;
            // The combos depend only on read-only mode, not on unknown tree content.
            comboWhenMatched.Enabled = comboOtherwise.Enabled = !isReadOnly;
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns toolTip, which Dispose releases with it.
        /// </summary>
        private IContainer components;
        private KryptonPanel panelActions;
        private KryptonLabel labelWhenMatched;
        private KryptonComboBox comboWhenMatched;
        private KryptonLabel labelOtherwise;
        private KryptonComboBox comboOtherwise;
        private TreeView treeView;
        private KryptonPanel panelButtons;
        private KryptonDropButton btnAdd;
        private KryptonContextMenu menuAdd;
        private KryptonContextMenuItems menuItems;
        private KryptonContextMenuItem menuConditionSet;
        private KryptonContextMenuItem menuGroup;
        private KryptonButton btnEdit;
        private KryptonButton btnRemove;
        private KryptonButton btnAndOr;
        private KryptonButton btnNot;
        private KryptonButton btnUp;
        private KryptonButton btnDown;
        private ToolTip toolTip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Group is not added to menuItems here; the constructor appends it after the generated
        /// condition entries. AfterSelect reruns UpdateButtons so the buttons follow the selected
        /// node.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelActions = new KryptonPanel();
            this.labelWhenMatched = new KryptonLabel();
            this.comboWhenMatched = new KryptonComboBox();
            this.labelOtherwise = new KryptonLabel();
            this.comboOtherwise = new KryptonComboBox();
            this.treeView = new TreeView();
            this.panelButtons = new KryptonPanel();
            this.btnAdd = new KryptonDropButton();
            this.menuAdd = new KryptonContextMenu();
            this.menuItems = new KryptonContextMenuItems();
            this.menuConditionSet = new KryptonContextMenuItem();
            this.menuGroup = new KryptonContextMenuItem();
            this.btnEdit = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.btnAndOr = new KryptonButton();
            this.btnNot = new KryptonButton();
            this.btnUp = new KryptonButton();
            this.btnDown = new KryptonButton();
            this.toolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.panelActions)).BeginInit();
            this.panelActions.SuspendLayout();
            ((ISupportInitialize)(this.panelButtons)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.labelWhenMatched);
            this.panelActions.Controls.Add(this.comboWhenMatched);
            this.panelActions.Controls.Add(this.labelOtherwise);
            this.panelActions.Controls.Add(this.comboOtherwise);
            this.panelActions.Dock = DockStyle.Top;
            this.panelActions.Name = "panelActions";
            this.panelActions.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.panelActions.Size = new Size(450, 58);
            this.panelActions.TabIndex = 0;
            // 
            // labelWhenMatched
            // 
            this.labelWhenMatched.Location = new Point(0, 4);
            this.labelWhenMatched.Name = "labelWhenMatched";
            this.labelWhenMatched.Text = "When conditions match:";
            // 
            // comboWhenMatched
            // 
            this.comboWhenMatched.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboWhenMatched.Location = new Point(150, 1);
            this.comboWhenMatched.Name = "comboWhenMatched";
            this.comboWhenMatched.Size = new Size(200, 21);
            this.comboWhenMatched.TabIndex = 1;
            this.comboWhenMatched.SelectedIndexChanged += new EventHandler(this.comboAction_SelectedIndexChanged);
            // 
            // labelOtherwise
            // 
            this.labelOtherwise.Location = new Point(0, 31);
            this.labelOtherwise.Name = "labelOtherwise";
            this.labelOtherwise.Text = "Otherwise:";
            // 
            // comboOtherwise
            // 
            this.comboOtherwise.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboOtherwise.Location = new Point(150, 28);
            this.comboOtherwise.Name = "comboOtherwise";
            this.comboOtherwise.Size = new Size(200, 21);
            this.comboOtherwise.TabIndex = 3;
            this.comboOtherwise.SelectedIndexChanged += new EventHandler(this.comboAction_SelectedIndexChanged);
            // 
            // treeView
            // 
            this.treeView.Dock = DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += (_, __) => this.UpdateButtons();
            this.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Controls.Add(this.btnEdit);
            this.panelButtons.Controls.Add(this.btnRemove);
            this.panelButtons.Controls.Add(this.btnAndOr);
            this.panelButtons.Controls.Add(this.btnNot);
            this.panelButtons.Controls.Add(this.btnUp);
            this.panelButtons.Controls.Add(this.btnDown);
            this.panelButtons.Dock = DockStyle.Right;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.panelButtons.Size = new Size(96, 250);
            this.panelButtons.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.KryptonContextMenu = this.menuAdd;
            this.btnAdd.Location = new Point(6, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(90, 25);
            this.btnAdd.Splitter = false;
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add";
            // 
            // menuAdd
            // 
            this.menuAdd.Items.AddRange(new KryptonContextMenuItemBase[] { this.menuItems });
            // 
            // menuItems
            // 
            this.menuItems.Items.AddRange(new KryptonContextMenuItemBase[] { this.menuConditionSet });
            // 
            // menuConditionSet
            // 
            this.menuConditionSet.Tag = "ref";
            this.menuConditionSet.Text = "Condition Set";
            // 
            // menuGroup
            // 
            this.menuGroup.Text = "Group";
            this.menuGroup.Click += new EventHandler(this.menuGroup_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new Point(6, 31);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(90, 25);
            this.btnEdit.TabIndex = 1;
            this.btnEdit.Text = "&Edit...";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(6, 62);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(90, 25);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnAndOr
            // 
            this.btnAndOr.Location = new Point(6, 104);
            this.btnAndOr.Name = "btnAndOr";
            this.btnAndOr.Size = new Size(90, 25);
            this.btnAndOr.TabIndex = 3;
            this.btnAndOr.Text = "AND / O&R";
            this.btnAndOr.Click += new EventHandler(this.btnAndOr_Click);
            // 
            // btnNot
            // 
            this.btnNot.Location = new Point(6, 135);
            this.btnNot.Name = "btnNot";
            this.btnNot.Size = new Size(90, 25);
            this.btnNot.TabIndex = 4;
            this.btnNot.Text = "&NOT";
            this.btnNot.Click += new EventHandler(this.btnNot_Click);
            // 
            // btnUp
            // 
            this.btnUp.Location = new Point(6, 177);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(90, 25);
            this.btnUp.TabIndex = 5;
            this.btnUp.Text = "Move &Up";
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new Point(6, 208);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(90, 25);
            this.btnDown.TabIndex = 6;
            this.btnDown.Text = "Move &Down";
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // ConditionsControl
            // 
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelActions);
            this.Name = "ConditionsControl";
            this.Size = new Size(450, 250);
            ((ISupportInitialize)(this.panelActions)).EndInit();
            this.panelActions.ResumeLayout(false);
            this.panelActions.PerformLayout();
            ((ISupportInitialize)(this.panelButtons)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
