/*
 * A list control shows one category node's child categories and policies in a two-column details
 * view, and turns user actions into events for the hosting form. ShowCategory fills the rows and
 * records the node and settings storage. RefreshCategory later rereads each policy's state from
 * that same storage, so ShowCategory must be called first. Rows are told apart by Tag: null means
 * a child category and a Policy means a policy. The double-click handler reads that Tag to decide
 * which event to raise, and Enter, Edit Policy, Next and Previous all go through the same handler.
 */
namespace Dorbefen.FlexProfiles.AdmX.Controls {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Dorbefen.FlexProfiles.AdmX.Model;
    using Dorbefen.FlexProfiles.AdmX.Data;
    using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
    using System.Drawing;
    using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;

    public class PoliciesList : UserControl {
        private Tree _tree;
        private IGpoSettings _storage;
        /// <summary>
        /// Category currently shown; null until ShowCategory runs, which makes RefreshCategory do
        /// nothing.
        /// </summary>
        private TreeNode _node;
        /// <summary>
        /// Shared by the constructor, ShowCategory and column clicks, so every Sort call uses the
        /// column and direction last chosen here.
        /// </summary>
        private PoliciesListSorter _sorter;

        private IContainer components;
        private ListView _list;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ImageList _imgList;
        private ContextMenuStrip _contextMenuRightMouseClick;
        private ToolStripMenuItem _debugToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem _editPolicyToolStripMenuItem;

        public PoliciesList() {
            this.InitializeComponent();
            DPIHelper.Initialize(this);
            // This has to come after InitializeComponent, because _list does not exist before that
            // call.
            this._sorter = new PoliciesListSorter();
            this._sorter.Order = SortOrder.Ascending;
            this._list.ListViewItemSorter = this._sorter;
        }

        /// <summary>
        /// Rebuilds every row from scratch, child categories first and then policies, and sorts
        /// once at the end. Storage lookups use the parent category's Name and the policy's Name,
        /// while the row text shows the display NameString.
        /// </summary>
        public void ShowCategory(Tree tree, IGpoSettings storage, TreeNode node, bool tree_is_filtered) {
            this._tree = tree;
            this._storage = storage;
            this._node = node;

            this._list.Items.Clear();
            if (node != null) {
                foreach (TreeNode child in node.Children) {
                    string str = child.Category.NameString;

                    ListViewItem new_item = new ListViewItem();
                    new_item.Text = str;
                    // The empty sub-item fills the State column, so category rows have the same
                    // two cells as policy rows.
                    new_item.SubItems.Add("");
                    // Indices match the image list built in InitializeComponent: 0 is setting.png,
                    // 1 is folder.png and 2 is folder_filtered.png.
                    new_item.ImageIndex = (tree_is_filtered ? 2 : 1);      // folder icons
                    // A null Tag marks a category row; the double-click, Previous/Next enabling
                    // and RefreshCategory logic all rely on this.
                    new_item.Tag = null;

                    this._list.Items.Add(new_item);
                }

                foreach (Policy policy in node.Policies) {
                    IGpoSetting setting = storage.Find(node.Category.Name,policy.Name);

                    // Setting name + Image 
                    string str = policy.NameString;

                    ListViewItem new_item = new ListViewItem();
                    new_item.Text = str;
                    new_item.ImageIndex = 0;       // setting icon
                    new_item.Tag = policy;

                    this._list.Items.Add(new_item);

                    // Setting state
                    if (setting == null) {
                        // SubItems[0] is the row text itself, so this added entry becomes
                        // SubItems[1], the State column.
                        new_item.SubItems.Add("Not Configured");
                    } else {
                        switch (setting.Status) {
                            case Data.PolicyState.Enabled:
                                new_item.SubItems.Add("Enabled");
                                break;
                            case Data.PolicyState.Disabled:
                                new_item.SubItems.Add("Disabled");
                                break;
                            default:
                                new_item.SubItems.Add("Not Configured");
                                break;
                        }
                    }

                    // HKLM or HKCU?
                    IgnoreReasons reasons = IgnoreReasons.Unknown;
                    // A policy that fails either check keeps its row but turns red. Its state
                    // text, already added above, is overwritten with "Not Supported".
                    if (!Policy.IsPolicySupported(policy, ref reasons) || !Policy.AnyKeyInGpoLocation(policy)) {
                        new_item.ForeColor = Color.Red;
                        new_item.SubItems[1].Text = "Not Supported";
                    }
                }
            }

            this._list.Sort();
        }

        /// <summary>
        /// Reads the same storage and category recorded by ShowCategory and rewrites only the State
        /// text of policy rows. Row colour, icons and order stay as they are, and no re-sort
        /// happens.
        /// </summary>
        public void RefreshCategory() {
            if (this._node != null) {
                foreach (ListViewItem item in this._list.Items) {
                    if (item.Tag != null) {
                        Policy policy = (Policy)item.Tag;
                        IGpoSetting setting = this._storage.Find(this._node.Category.Name, policy.Name);

                        // Setting state
                        if (setting == null) {
                            item.SubItems[1].Text = "Not Configured";
                        }
                        else {
                            switch (setting.Status) {
                                case Data.PolicyState.Enabled:
                                    item.SubItems[1].Text = "Enabled";
                                    break;
                                case Data.PolicyState.Disabled:
                                    item.SubItems[1].Text = "Disabled";
                                    break;
                                default:
                                    item.SubItems[1].Text = "Not Configured";
                                    break;
                            }
                        }


                    }
                }
            }
        }

        public delegate void ViewCategoryHandler(object sender, string name);
        public delegate void ViewPolicyHandler(object sender, string name, bool enablePrevious, bool enableNext);
        public event ViewCategoryHandler ViewCategory;
        public event ViewPolicyHandler ViewPolicy;

        class Selection {
            public ListViewItem Previous;
            public ListViewItem Selected;
            public ListViewItem Next;
        }

        /// <summary>
        /// Reports the selected row and its neighbours in the current display order, that is, after
        /// sorting. If zero or several rows are selected, all three fields stay null. For example,
        /// with 3 rows and row 2 selected, Previous is row 1 and Next is null because 2 &gt;= 3 -
        /// 1.
        /// </summary>
        private Selection CurrentSelection {
            get {
                Selection result = new Selection();

                if (this._list.SelectedItems.Count != 1) {
                    return result;
                }
                ListViewItem selected = this._list.SelectedItems[0];
                result.Selected = selected;

                if (selected.Index == 0) {
                    result.Previous = null;
                } else {
                    result.Previous = this._list.Items[selected.Index - 1];
                }

                if (selected.Index >= (this._list.Items.Count - 1)) {
                    result.Next = null;
                }
                else {
                    result.Next = this._list.Items[selected.Index + 1];
                }

                return result;
            }
        }

        /// <summary>
        /// Neighbours count as navigable only when they are policy rows, so the flags sent with
        /// ViewPolicy are false next to a category row or at either end of the list. Both events
        /// pass the row's display text, not the policy's Name.
        /// </summary>
        private void _list_DoubleClick(object sender, EventArgs e) {
            Selection selection = this.CurrentSelection;
            if (selection.Selected == null) {
                return;
            }

            bool previous_enabled = selection.Previous != null;
            if (previous_enabled && selection.Previous.Tag == null) {
                previous_enabled = false;
            }

            bool next_enabled = selection.Next != null;
            if (next_enabled && selection.Next.Tag == null) {
                next_enabled = false;
            }

            if (selection.Selected.Tag == null) {
                if (this.ViewCategory != null) {
                    this.ViewCategory(this,selection.Selected.Text);
                }
            } else {
                if (this.ViewPolicy != null) {
                    this.ViewPolicy(this,selection.Selected.Text, previous_enabled, next_enabled);
                }
            }
        }

        /// <summary>
        /// Moves the selection one row down and reuses the double-click path to raise the event for
        /// the new row. With MultiSelect off, selecting the neighbour leaves only that row
        /// selected, so CurrentSelection finds exactly one. No Tag check is made here, so landing
        /// on a category row raises ViewCategory.
        /// </summary>
        public void Next() {
            Selection selection = this.CurrentSelection;
            if (selection.Next == null) {
                return;
            }

            selection.Next.Selected = true;
            selection.Next.Focused = true;
            selection.Next.EnsureVisible();

            this._list_DoubleClick(null,null);
        }

        /// <summary>
        /// Mirrors Next, moving one row up.
        /// </summary>
        public void Previous() {
            Selection selection = this.CurrentSelection;
            if (selection.Previous == null) {
                return;
            }

            selection.Previous.Selected = true;
            selection.Previous.Focused = true;
            selection.Previous.EnsureVisible();

            this._list_DoubleClick(null,null);
        }

        /// <summary>
        /// Clicking the same column toggles the direction; clicking another column starts it
        /// ascending.
        /// </summary>
        private void _list_ColumnClick(object sender, ColumnClickEventArgs e) {
            if (e.Column == this._sorter.SortColumn) {
                // Reverse the current sort direction for this column.
                if (this._sorter.Order == SortOrder.Ascending) {
                    this._sorter.Order = SortOrder.Descending;
                } else {
                    this._sorter.Order = SortOrder.Ascending;
                }
            } else {
                // Set the column number that is to be sorted, default the sort order to ascending.
                this._sorter.SortColumn = e.Column;
                this._sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this._list.Sort();
            // Scrolls back to the top after sorting; the guard keeps an empty list from being
            // asked to show index 0.
            if (this._list.Items.Count > 0) {
                this._list.EnsureVisible(0);
            }
        }

        private void _list_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter behaves like a double-click on the selected row.
            if (e.KeyChar == '\r') {
                this._list_DoubleClick(sender,e);
            }
        }

        private void _contextMenuRightMouseClick_Opening(object sender, CancelEventArgs e)
        {
            _editPolicyToolStripMenuItem.Font = new Font(_editPolicyToolStripMenuItem.Font, _editPolicyToolStripMenuItem.Font.Style | FontStyle.Bold);
            // Both menu items are enabled only when exactly one row is selected.
            if (_list.SelectedItems.Count > 0 && _list.SelectedItems.Count == 1)
            {
                _editPolicyToolStripMenuItem.Enabled = true;
                _debugToolStripMenuItem.Enabled = true;
            }
            else
            {
                _debugToolStripMenuItem.Enabled = false;
                _editPolicyToolStripMenuItem.Enabled = false;

            }
        }


        public delegate void DebugPolicyHandler(object sender, string policyDisplayName);
        public event DebugPolicyHandler DebugPolicy;
        /// <summary>
        /// Raises DebugPolicy with the selected row's display text; a category row is passed the
        /// same way.
        /// </summary>
        private void _debugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Selection selection = this.CurrentSelection;
            if (selection.Selected == null)
            {
                return;
            }
            if (this.DebugPolicy != null)
            {
                this.DebugPolicy(this, selection.Selected.Text);
            }
        }

        /// <summary>
        /// Same path as double-click, so it opens a category or a policy depending on the row's
        /// Tag.
        /// </summary>
        private void _editPolicyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._list_DoubleClick(sender, e);
        }

        protected override void Dispose(bool disposing) {
            // components owns the context menu and the image list created in InitializeComponent.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 0, "Setting", shows each item's Text and column 1, "State", shows SubItems[1].
        /// The image list key order here fixes the icon indices used in ShowCategory.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PoliciesList));
            this._list = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this._contextMenuRightMouseClick = new ContextMenuStrip(this.components);
            this._debugToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this._editPolicyToolStripMenuItem = new ToolStripMenuItem();
            this._imgList = new ImageList(this.components);
            this._contextMenuRightMouseClick.SuspendLayout();
            this.SuspendLayout();
            // 
            // _list
            // 
            this._list.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2});
            this._list.Dock = DockStyle.Fill;
            this._list.FullRowSelect = true;
            this._list.HideSelection = false;
            this._list.Location = new Point(0, 0);
            this._list.Margin = new Padding(2);
            this._list.MultiSelect = false;
            this._list.Name = "_list";
            this._list.Size = new Size(449, 244);
            this._list.SmallImageList = this._imgList;
            this._list.Sorting = SortOrder.Ascending;
            this._list.TabIndex = 0;
            this._list.UseCompatibleStateImageBehavior = false;
            this._list.View = View.Details;
            this._list.DoubleClick += new EventHandler(this._list_DoubleClick);
            this._list.ColumnClick += new ColumnClickEventHandler(this._list_ColumnClick);
            this._list.KeyPress += new KeyPressEventHandler(this._list_KeyPress);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Setting";
            this.columnHeader1.Width = 361;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "State";
            this.columnHeader2.Width = 96;
            // 
            // _contextMenuRightMouseClick
            // 
            this._contextMenuRightMouseClick.Items.AddRange(new ToolStripItem[] {
                this._debugToolStripMenuItem,
                this.toolStripMenuItem1,
                this._editPolicyToolStripMenuItem});
            this._contextMenuRightMouseClick.Name = "_contextMenuRightMouseClick";
            this._contextMenuRightMouseClick.Size = new Size(145, 54);
            this._contextMenuRightMouseClick.Opening += new CancelEventHandler(this._contextMenuRightMouseClick_Opening);
            // 
            // _debugToolStripMenuItem
            // 
            this._debugToolStripMenuItem.Name = "_debugToolStripMenuItem";
            this._debugToolStripMenuItem.Size = new Size(144, 22);
            this._debugToolStripMenuItem.Text = "Debug Policy";
            this._debugToolStripMenuItem.Click += new EventHandler(this._debugToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(141, 6);
            // 
            // _editPolicyToolStripMenuItem
            // 
            this._editPolicyToolStripMenuItem.Name = "_editPolicyToolStripMenuItem";
            this._editPolicyToolStripMenuItem.Size = new Size(144, 22);
            this._editPolicyToolStripMenuItem.Text = "Edit Policy";
            this._editPolicyToolStripMenuItem.Click += new EventHandler(this._editPolicyToolStripMenuItem_Click);
            // 
            // _imgList
            // 
            this._imgList.ImageStream = (ImageListStreamer)resources.GetObject("_imgList.ImageStream");
            this._imgList.TransparentColor = Color.Transparent;
            this._imgList.Images.SetKeyName(0, "setting.png");
            this._imgList.Images.SetKeyName(1, "folder.png");
            this._imgList.Images.SetKeyName(2, "folder_filtered.png");
            // 
            // PoliciesList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this._list);
            this.Margin = new Padding(2);
            this.Name = "PoliciesList";
            this.Size = new Size(449, 244);
            this._contextMenuRightMouseClick.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
