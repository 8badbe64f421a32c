/*
 * Shows a hierarchy of categories in a WinForms TreeView and gives each node a three-state check
 * mark, using its image index as the state: 0 unchecked, 1 checked, 2 partly checked. DisplayTree
 * rebuilds the nodes from the model and tags each one with its model node, and the selection,
 * lookup and collection members later read those tags back. A check or uncheck changes the node's
 * subtree first and then recomputes every ancestor from its siblings, so the subtree step must
 * come before UpdateNodeParents. GetExpandedNodes and ExpandNodes save and restore expansion by
 * node text, for example across a DisplayTree rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Dorbefen.FlexProfiles.AdmX.Model;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public class GpoCategoryTree : UserControl
    {
        /// <summary>
        /// Maps a category Name to a flag. A true entry marks the category as configured, and
        /// IsConfigured then blocks unchecking it. A null map or a missing key counts as not
        /// configured.
        /// </summary>
        private Dictionary<string, bool> _checkedCategories;
        /// <summary>
        /// Container that owns the image list, so Dispose releases both together.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.TreeView _tree;
        private ImageList _imgList;

        /// <summary>
        /// Creates a new <see cref="GpoCategoryTree"/>.
        /// </summary>
        public GpoCategoryTree()
        {
            InitializeComponent();
            ManagementConsole.WinFormHelpers.DPIHelper.Initialize(this);
        }

        /// <summary>
        /// Returns the texts of expanded nodes in depth-first order. It only descends into nodes
        /// that are expanded, so an expanded child under a collapsed parent is left out. Because
        /// only text is stored, two nodes with the same name can't be told apart.
        /// </summary>
        public List<String> GetExpandedNodes()
        {
            List<String> expandedNodes = new List<String>();
            foreach (TreeNode item in _tree.Nodes)
            {
                if (item.IsExpanded)
                {                    
                    expandedNodes.Add(item.Text);
                    expandedNodes.AddRange(GetExpandedChildNodes(item));
                }
            }
            return expandedNodes;
        }

        List<String> GetExpandedChildNodes(TreeNode node)
        {
            List<String> expandedNodes = new List<String>();
            foreach (TreeNode item in node.Nodes)
            {
                if (item.IsExpanded)
                {
                    expandedNodes.Add(item.Text);
                    expandedNodes.AddRange(GetExpandedChildNodes(item));
                }
            }
            return expandedNodes;
        }

        /// <summary>
        /// Displays a tree of <see cref="model.Category"/>s.
        /// </summary>
        /// <param name="tree">The tree to display.</param>
        public void DisplayTree(Tree tree, bool filtered)
        {
            // Old nodes are cleared first, so calling this twice rebuilds the tree and does not
            // duplicate nodes. Check states and expansion are lost, which is why callers can save
            // the expanded names and reapply them afterwards.
            _tree.Nodes.Clear();            
            foreach (Dorbefen.FlexProfiles.AdmX.Model.TreeNode node in tree.User.Children)
            {
                // A filtered display starts every node at image 1, the checked state, and an
                // unfiltered one starts at 0, unchecked.
                int imgNumber = filtered ? 1 : 0;
                TreeNode item = _tree.Nodes.Add(node.Category.NameString, node.Category.NameString, imgNumber, imgNumber);
                item.Tag = node;
                // Categories whose model path begins with "/Orphaned", in any letter case, are
                // drawn in brown so they stand out.
                if (node.Path.StartsWith("/Orphaned", StringComparison.OrdinalIgnoreCase))
                {
                    item.ForeColor = Color.Brown;
                }
                foreach (Dorbefen.FlexProfiles.AdmX.Model.TreeNode child in node.Children)
                    DisplayTree(child, item,filtered);
            }
            // Sorting runs once, after all levels are added, and orders every level by node text.
            _tree.Sort();
        }

        /// <summary>
        /// Selects the child of the currently selected node whose category has the given name.
        /// </summary>
        public void SelectCategory(String categoryName)
        {
            TreeNode selected_node = _tree.SelectedNode;
            if (selected_node == null)
                return;
            // Only direct children of the current selection are searched, with a case-insensitive
            // match on NameString. If nothing is selected or nothing matches, the selection stays
            // as it is.
            foreach (TreeNode item in selected_node.Nodes)
            {
                var node = (Dorbefen.FlexProfiles.AdmX.Model.TreeNode)item.Tag;
                if (node != null && node.Category.NameString.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    _tree.SelectedNode = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Triggers if selected category in the tree was changed.
        /// </summary>
        public event EventHandler CategoryAfterSelect;

        /// <summary>
        /// Triggers if the check state of a category in the tree was changed.
        /// </summary>
        public event EventHandler CategoryAfterCheck;

        private void _tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (CategoryAfterSelect != null)
                CategoryAfterSelect(sender, e);
        }

        /// <summary>
        /// Gets the currently selected <see cref="Category"/>.
        /// </summary>
        public Dorbefen.FlexProfiles.AdmX.Model.TreeNode SelectedCategory
        {
            get
            {
                TreeNode selected_node = _tree.SelectedNode;
                if (selected_node == null)
                    return null;
                if (selected_node.Tag == null)
                    return null;
                return (Dorbefen.FlexProfiles.AdmX.Model.TreeNode)selected_node.Tag;
            }
        }
        public List<string> CheckedCategories
        {
            get
            {
                var result = new List<string>();

                // A node counts when its image is 1 or 2, so partly checked parents are reported
                // along with fully checked ones. Names come out in pre-order, and each appears
                // once.
                foreach (TreeNode node in _tree.Nodes)
                {
                    CollectCheckedCategoriesRecursively(node, result);
                }

                return result;
            }
        }

        private void CollectCheckedCategoriesRecursively(TreeNode node, List<string> result)
        {
            Dorbefen.FlexProfiles.AdmX.Model.TreeNode tag = (Dorbefen.FlexProfiles.AdmX.Model.TreeNode)node.Tag;
            if (tag != null)
            {
                // Image 0 adds nothing. Any index other than 1 or 2 is also skipped, because the
                // switch has no default case.
                switch (node.ImageIndex)
                {
                    case 0:
                        break;
                    case 1:
                    case 2:
                        if (!result.Contains(tag.Category.Name))
                        {
                            result.Add(tag.Category.Name);
                        }
                        break;
                }
            }
            // Children are visited even when this node has no tag.
            foreach (TreeNode child in node.Nodes)
            {
                CollectCheckedCategoriesRecursively(child, result);
            }
        }

        private void DisplayTree(Dorbefen.FlexProfiles.AdmX.Model.TreeNode node, TreeNode item, bool filtered)
        {
            int imgNumber = filtered ? 1 : 0;  
                
            TreeNode child_item = item.Nodes.Add(node.Category.NameString, node.Category.NameString, imgNumber, imgNumber);
            child_item.Tag = node;
            if (node.Path.StartsWith("/Orphaned", StringComparison.OrdinalIgnoreCase))
            {
                child_item.ForeColor = Color.Brown;
            }
            foreach (Dorbefen.FlexProfiles.AdmX.Model.TreeNode child in node.Children)
                DisplayTree(child, child_item, filtered);
        }

        private void _tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a left click on the node's image changes its state. A click on the text does
            // nothing here.
            if (e.Button != MouseButtons.Left)
                return;

            var hit = _tree.HitTest(e.Location);
            if (hit == null || hit.Location != TreeViewHitTestLocations.Image)
                return;

            // Unchecked nodes, and nodes with an image index outside 0 to 2, become checked.
            // Checked and partly checked nodes are offered for unchecking, which may be refused
            // for configured categories.
            switch (e.Node.ImageIndex)
            {
                case 0:
                    CheckNode(e.Node);
                    break;
                case 1:
                    TryToUncheckNode(e.Node);
                    break;
                case 2:
                    TryToUncheckNode(e.Node);
                    break;
                default:
                    CheckNode(e.Node);
                    break;
            }

            if (CategoryAfterCheck != null)
            {
                // The event is raised with a null sender and null arguments, so handlers must read
                // the new state from CheckedCategories.
                CategoryAfterCheck(null, null);
            }


        }
        private void CheckNodeRecursive(TreeNode node)
        {
            // Both image indexes are set, so the node looks the same whether it is selected or
            // not.
            node.SelectedImageIndex = node.ImageIndex = 1;

            foreach (TreeNode child in node.Nodes)
                CheckNodeRecursive(child);
        }

        /// <summary>
        /// Rebuilds the parent's state from all of its children, then repeats for each ancestor up
        /// to the root. Examples: children [1,1] give 1; [1,2] gives 2, because a partly checked
        /// child keeps the parent partial; [0,1] gives 2; [0,0] gives 0. Any other child index
        /// throws.
        /// </summary>
        private void UpdateNodeParents(TreeNode node)
        {
            TreeNode parent = node.Parent;

            if (parent == null)
                return;
            
            int numCheckedCategories = 0;
            int numCheckedSettings = 0;
            int numUnchecked = 0;

            foreach (TreeNode sibling in parent.Nodes)
            {
                switch (sibling.ImageIndex)
                {
                    case 0:
                        ++numUnchecked;
                        break;
                    case 1:
                        ++numCheckedCategories;
                        break;
                    case 2:
                        ++numCheckedSettings;
                        break;
                    default:
                        throw new Exception("unexpected image index");
                }
            }

            if (numUnchecked == 0)
            {
                if (numCheckedSettings != 0)
                    parent.SelectedImageIndex = parent.ImageIndex = 2;
                else
                    parent.SelectedImageIndex = parent.ImageIndex = 1;

            }
            else if (numCheckedSettings != 0 || numCheckedCategories != 0)
                parent.SelectedImageIndex = parent.ImageIndex = 2;
            else
                parent.SelectedImageIndex = parent.ImageIndex = 0;

            UpdateNodeParents(parent);
        }

        private void CheckNode(TreeNode node)
        {
            CheckNodeRecursive(node);

            UpdateNodeParents(node);
        }

        /// <summary>
        /// Works bottom-up, so each node is judged after all of its children. If any child stays
        /// checked, the node becomes partly checked (2) and reports failure upward. A configured
        /// category keeps its current image and also reports failure, so every ancestor becomes 2.
        /// Example: a parent with children A (not configured) and B (configured and checked) leaves
        /// A at 0, B at 1 and the parent at 2.
        /// </summary>
        private bool TryToUncheckNodeRecursive(TreeNode node)
        {
            bool canBeUnchecked = true;
            foreach (TreeNode child in node.Nodes)
            {
                if (!TryToUncheckNodeRecursive(child))
                    canBeUnchecked = false;
            }

            if (!canBeUnchecked)
            {
                node.SelectedImageIndex = node.ImageIndex = 2;
                return false;
            }

            var tag = (Dorbefen.FlexProfiles.AdmX.Model.TreeNode)node.Tag;
            if (tag != null)
            {
                if (IsConfigured(tag))
                    return false;
            }

            // Only reached when no descendant blocked and this category is not configured.
            node.SelectedImageIndex = node.ImageIndex = 0;
            return true;
        }

        private bool IsConfigured(Dorbefen.FlexProfiles.AdmX.Model.TreeNode tag)
        {
            if (_checkedCategories == null)
                return false;

            if (!_checkedCategories.ContainsKey(tag.Category.Name))
                return false;

            return _checkedCategories[tag.Category.Name];
        }

        /// <summary>
        /// The return value is not needed here, because UpdateNodeParents recomputes the ancestors
        /// from the images the recursion left behind.
        /// </summary>
        private void TryToUncheckNode(TreeNode node)
        {
            TryToUncheckNodeRecursive(node);

            UpdateNodeParents(node);
        }

        private void _tree_DoubleClick(object sender, EventArgs e)
        {
            Point point = _tree.PointToClient(Cursor.Position);
            TreeViewHitTestInfo hit = _tree.HitTest(point);
        }
        public void ExpandNodes(List<string> expandedNodes)
        {
            foreach (TreeNode item in _tree.Nodes)
            {
                ExpandNode(expandedNodes, item);                
            }
        }

        /// <summary>
        /// Expands a node only when its text is in the list, and descends only through nodes it
        /// expanded. This matches the way GetExpandedNodes records them, so restoring the same list
        /// reopens the same paths.
        /// </summary>
        private void ExpandNode(List<string> expandedNodes, TreeNode node)
        {
            if (expandedNodes.Contains(node.Text))
                node.Expand();
            else
                return;
            foreach (TreeNode item in node.Nodes)
            {
                ExpandNode(expandedNodes, item);
            }
            
        }
        /// <summary>
        /// Searches the whole tree for an exact, case-sensitive match on Category.Name, not the
        /// display NameString, and selects the first node found in depth-first order. An empty name
        /// returns false at once, and false also means no node matched.
        /// </summary>
        public bool MakeSelected(String categoryName)
        {
            if (categoryName.Length == 0)
                return false;

            TreeNode res = null;
            foreach (TreeNode item in _tree.Nodes)
            {
                var node = item.Tag as Dorbefen.FlexProfiles.AdmX.Model.TreeNode;
                if (node != null && node.Category.Name == categoryName)
                {
                    res = item;
                    break;
                }
                res = FindNodeRecursive(item, categoryName);
                if (res != null)
                    break;
            }
            if (res != null)
            {
                _tree.SelectedNode = res;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks this node first and then each subtree in order, so the shallowest match on the
        /// leftmost branch wins.
        /// </summary>
        private TreeNode FindNodeRecursive(TreeNode node, String categoryName)
        {
            Dorbefen.FlexProfiles.AdmX.Model.TreeNode category = node.Tag as Dorbefen.FlexProfiles.AdmX.Model.TreeNode;
            if (category != null && category.Category.Name == categoryName)
                return node;

            foreach (TreeNode childNode in node.Nodes)
            {
                TreeNode res = FindNodeRecursive(childNode, categoryName);
                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed components are released when disposing is true. The base class
            // always gets its call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tri-state logic only depends on image positions 0, 1 and 2. The list itself is
        /// loaded from the control's resource stream.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GpoCategoryTree));
            this._tree = new System.Windows.Forms.TreeView();
            this._imgList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _tree
            // 
            this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tree.HideSelection = false;
            this._tree.ImageIndex = 0;
            this._tree.ImageList = this._imgList;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.Margin = new System.Windows.Forms.Padding(2);
            this._tree.Name = "_tree";
            this._tree.SelectedImageIndex = 0;
            this._tree.Size = new System.Drawing.Size(307, 423);
            this._tree.TabIndex = 0;
            this._tree.DoubleClick += new System.EventHandler(this._tree_DoubleClick);
            this._tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tree_AfterSelect);
            // 
            // _imgList
            // 
            this._imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imgList.ImageStream")));
            this._imgList.TransparentColor = System.Drawing.Color.Transparent;
            this._imgList.Images.SetKeyName(0, "folder.png");
            this._imgList.Images.SetKeyName(1, "folder_filtered.png");
            this._imgList.Images.SetKeyName(2, "computer.png");
            this._imgList.Images.SetKeyName(3, "user.png");
            this._imgList.Images.SetKeyName(4, "folder.png");
            // 
            // GpoCategoryTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._tree);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GpoCategoryTree";
            this.Size = new System.Drawing.Size(307, 423);
            this.ResumeLayout(false);
        }

    }
}
