/*
 * Shows ADMX categories as a tree beneath fixed User Configuration, Policies and Administrative
 * Templates nodes, puts a checkbox image on each node, and lets the user tick categories into a
 * shared CheckedCategories list. Display copies the model tree into view nodes whose Tag holds the
 * model node. Two passes then run over the whole view: Sync sets each category's image and color
 * from the list, and Adjust rolls child states up into parent images. Clicking a node's image adds
 * or removes categories in that list, reruns both passes and raises CategoryChecked, while
 * selecting a node raises CategorySelected. The Load handler must run before Display, because
 * Display uses the fixed nodes that Load creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public class CategoryTreeEx : UserControl, ICategoryTreeEx
    {
        /// <summary>
        /// Fixed nodes built in the Load handler. Their Tag stays null, which is how the other
        /// methods tell them apart from category nodes.
        /// </summary>
        System.Windows.Forms.TreeNode _nodeUser;
        System.Windows.Forms.TreeNode _nodePolicies;
        System.Windows.Forms.TreeNode _nodeTemplates;

        /// <summary>
        /// The caller's list, kept by reference and changed in place by clicks. It is null until
        /// Display runs, and the helper treats null as nothing checked or configured.
        /// </summary>
        CheckedCategories _categories = null;

        private IContainer components = null;
        private TreeView _treeView;

        public CategoryTreeEx()
        {
            InitializeComponent();

            DPIHelper.Initialize(this);

            // Image positions 0, 1 and 2 are the unchecked, checked and mixed boxes, and every
            // ImageIndex written in this class indexes that list.
            _treeView.ImageList = CheckedImageList.Create();
        }

        private void CategoryTreeEx_Load(object sender, EventArgs e)
        {
            _nodeUser = _treeView.Nodes.Add("User Configuration");
            _nodePolicies = _nodeUser.Nodes.Add("Policies");
            _nodeTemplates = _nodePolicies.Nodes.Add("Administrative Templates");

            // Only these two nodes get an explicit unchecked image here; category nodes get theirs
            // from the sync pass.
            foreach(var node in new System.Windows.Forms.TreeNode[] { _nodeUser, _nodeTemplates })
            {
                node.ImageIndex = 0;
                node.SelectedImageIndex = 0;
            }

            _treeView.ExpandAll();
        }

        /// <summary>
        /// Rebuilds the category part of the view from tree.User and keeps categories as the live
        /// list. Sync must run before Adjust, because Adjust reads the images that Sync writes.
        /// Sort runs after insertion so that siblings are ordered by text.
        /// </summary>
        public void Display(Tree tree, CheckedCategories categories)
        {
            // Clear templates categories from a previous admx.
            _nodeTemplates.Nodes.Clear();

            _categories = categories;
            foreach(TreeNode node in tree.User.Children)
            {
                InsertNode(_nodeTemplates, node);
            }

            Sync_TreeView_CheckState(_nodeUser);
            Adjust_TreeView_CheckState(_nodeUser);

            _nodeTemplates.Expand();
            _treeView.Sort();
        }

        /// <summary>
        /// Returns the same object that was passed to Display, including every change made by
        /// clicks since then.
        /// </summary>
        public CheckedCategories CheckedCategories
        {
            get { return _categories; }
        }

        public event EventHandler CategorySelected;
        protected virtual void OnCategorySelected(CategorySelectedEventArgs e)
        {
            CategorySelected?.Invoke(this, e);
        }

        private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Whether the selected category itself is configured. Fixed nodes have no Tag, so for
            // them this stays false.
            bool isConfigured = false;
            {
                TreeNode node = (TreeNode)e.Node.Tag;
                if (node != null)
                {
                    isConfigured = CheckedCategoriesHelper.IsCategoryConfigured(_categories, node.Category.Name);
                }
            }

            // Depth-first search over the selected node and all its descendants that stops at the
            // first configured category. The node itself is included, so a configured node also
            // sets this flag.
            bool hasConfiguredChildren = false;
            {
                Stack<System.Windows.Forms.TreeNode> st = new Stack<System.Windows.Forms.TreeNode>();

                st.Push(e.Node);
                while(st.Count > 0)
                {
                    System.Windows.Forms.TreeNode viewNode = st.Pop();
                    TreeNode node = (TreeNode)viewNode.Tag;

                    if (node != null &&
                        CheckedCategoriesHelper.IsCategoryConfigured(_categories, node.Category.Name))
                    {
                        hasConfiguredChildren = true;
                        break;
                    }

                    foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
                    {
                        st.Push(child);
                    }
                }
            }

            OnCategorySelected(new CategorySelectedEventArgs(e, isConfigured, hasConfiguredChildren));
        }

        public event EventHandler CategoryChecked;
        protected virtual void OnCategoryChecked(CategoryCheckedEventArgs e)
        {
            CategoryChecked?.Invoke(this, e);
        }

        /// <summary>
        /// Adds the model node as a view child, keyed and labeled by its NameString, and stores the
        /// model node in Tag for later lookups. The recursion makes the view mirror the whole model
        /// subtree.
        /// </summary>
        private void InsertNode(System.Windows.Forms.TreeNode viewNode, TreeNode dataNode)
        {
            System.Windows.Forms.TreeNode childNode = viewNode.Nodes.Add(dataNode.Category.NameString, dataNode.Category.NameString);
            childNode.Tag = dataNode;

            foreach(TreeNode child in dataNode.Children)
            {
                InsertNode(childNode, child);
            }
        }

        /// <summary>
        /// Post-order walk that sets each category node's image from list membership: listed means
        /// checked and unlisted means unchecked, so this pass never produces mixed. The cast relies
        /// on CheckedType values lining up with the image list order. Configured categories turn
        /// red, and all other nodes keep their current color. Fixed nodes are only walked through.
        /// </summary>
        private void Sync_TreeView_CheckState(System.Windows.Forms.TreeNode viewNode)
        {
            if (viewNode == null)
            {
                return;
            }

            foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
            {
                Sync_TreeView_CheckState(child);
            }

            TreeNode node = (TreeNode)viewNode.Tag;
            if (node != null)
            {
                CheckedType status = CheckedCategoriesHelper.IsCategoryChecked(_categories, node.Category.Name);
                bool isConfigured = CheckedCategoriesHelper.IsCategoryConfigured(_categories, node.Category.Name);

                viewNode.ImageIndex = (int)status;
                viewNode.SelectedImageIndex = (int)status;
                viewNode.ForeColor = isConfigured ? Color.Red : viewNode.ForeColor;
            }
        }

        /// <summary>
        /// Post-order roll-up that runs after Sync, so a parent counts its children's final images,
        /// mixed ones included. It changes only checked categories and the three fixed nodes, and
        /// only when they have at least one child. Unchecked categories and leaves keep the image
        /// Sync gave them.
        /// </summary>
        private void Adjust_TreeView_CheckState(System.Windows.Forms.TreeNode viewNode)
        {
            if (viewNode == null)
            {
                return;
            }

            foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
            {
                Adjust_TreeView_CheckState(child);
            }

            bool updatable = false;
            {
                TreeNode node = (TreeNode)viewNode.Tag;
                if (node != null)
                {
                    if (CheckedCategoriesHelper.IsCategoryChecked(_categories, node.Category.Name) == CheckedType.Checked)
                    {
                        updatable = true;
                    }
                }
                else if (viewNode == _nodePolicies || viewNode == _nodeTemplates || viewNode == _nodeUser)
                {
                    updatable = true;
                }
                if (updatable && viewNode.Nodes.Count == 0)
                {
                    updatable = false;
                }
            }

            if (!updatable)
            {
                return;
            }

            int newChecks = 0;
            int newPartials = 0;
            int newUnchecks = 0;

            // Mixed children count as neither checked nor unchecked, so they send the parent into
            // the final mixed branch.
            foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
            {
                switch((CheckedType)child.ImageIndex)
                {
                    case CheckedType.Unchecked:
                        { newUnchecks++; break; }

                    case CheckedType.Checked:
                        { newChecks++; break; }

                    case CheckedType.Partial:
                        { newPartials++; break; }
                }
            }

            // A checked category whose children are all checked keeps its checked image from Sync,
            // so only fixed nodes are written here.
            if (newChecks == viewNode.Nodes.Count)
            {
                if (viewNode == _nodePolicies || viewNode == _nodeUser || viewNode == _nodeTemplates)
                {
                    viewNode.ImageIndex = 1;
                }
            }
            else if (newUnchecks == viewNode.Nodes.Count)
            {
                // A checked category whose children are all unchecked shows mixed, because the
                // category is listed but nothing beneath it is.
                if (viewNode == _nodePolicies || viewNode == _nodeUser || viewNode == _nodeTemplates)
                {
                    viewNode.ImageIndex = 0;
                }
                else
                {
                    viewNode.ImageIndex = 2;
                }
            }
            else
            {
                if (viewNode == _nodePolicies || viewNode == _nodeUser || viewNode == _nodeTemplates)
                {
                    viewNode.ImageIndex = 2;
                }
                else
                {
                    // Example: a checked category with one checked and one unchecked child counts
                    // 1 and 1 out of 2, reaches this branch, and its image changes from 1 to 2.
                    if (viewNode.ImageIndex == 1)
                    {
                        viewNode.ImageIndex = 2;
                    }
                }
            }

            // Copies the image to the selected state so that selecting the node does not change
            // its icon.
            viewNode.SelectedImageIndex = viewNode.ImageIndex;
        }

        /// <summary>
        /// Toggles the clicked node only when the left button hits its image, so clicking the text
        /// only selects the node.
        /// </summary>
        private void _treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            TreeViewHitTestInfo info = _treeView.HitTest(e.Location);
            if (info == null || info.Location != TreeViewHitTestLocations.Image)
            {
                return;
            }

            // Sets the direction. A category not in the list gets checked, and a listed one,
            // whether shown checked or mixed, gets unchecked. A fixed node has no Tag and goes by
            // its image: unchecked or mixed means check, checked means uncheck.
            bool isChecked = false; // false -> true
            {
                TreeNode node = (TreeNode)e.Node.Tag;
                if (node != null)
                {
                    if (CheckedCategoriesHelper.IsCategoryChecked(_categories, node.Category.Name) == CheckedType.Unchecked)
                    {
                        isChecked = true;
                    }
                }
                else
                {
                    if (e.Node.ImageIndex == (int)CheckedType.Unchecked)
                    {
                        isChecked = true;
                    }
                    if (e.Node.ImageIndex == 2)
                    {
                        isChecked = true;
                    }
                }
            }

            if (isChecked)
            {
                // Checking adds the whole subtree and every category ancestor, so a parent is
                // listed whenever any of its descendants is. Unchecking only removes entries
                // downward.
                CheckNode(e.Node);
                CheckNodeParent(e.Node);
            }
            else
            {
                UnCheckNode(e.Node);
            }

            // Resyncs the whole view, because the list may have changed at several levels; the
            // event then reports the new list size.
            Sync_TreeView_CheckState(_nodeUser);
            Adjust_TreeView_CheckState(_nodeUser);

            OnCategoryChecked(new CategoryCheckedEventArgs(_categories.Count));
        }

        // CheckNodeParent
        private void CheckNodeParent(System.Windows.Forms.TreeNode viewNode)
        {
            // Walks up to the root and adds each missing category ancestor with its configured
            // flag set to false, skipping fixed nodes. The ContainsKey guard keeps names unique
            // regardless of case. An ancestor without an AdmX stores its category name in the AdmX
            // field as well.
            for(System.Windows.Forms.TreeNode parent = viewNode.Parent; parent != null; parent = parent.Parent)
            {
                TreeNode node = (TreeNode)parent.Tag;
                if (node != null)
                {
                    if (node.AdmX != null)
                    {
                        if (_categories.ContainsKey(node.Category.Name) == false)
                        {
                            _categories.Add(node.AdmX.FileName, node.Category.Name, false);
                        }
                    }
                    else
                    {
                        if (_categories.ContainsKey(node.Category.Name) == false)
                        {
                            _categories.Add(node.Category.Name, node.Category.Name, false);
                        }
                    }
                }
            }
        }

        // CheckNode
        private void CheckNode(System.Windows.Forms.TreeNode viewNode)
        {
            // Adds this category if it is missing, then recurses into every descendant, using the
            // same file-name-or-category-name rule as CheckNodeParent. Entries already in the
            // list, configured or not, are left as they are.
            TreeNode node = (TreeNode)viewNode.Tag;
            if (node != null)
            {
                if (node.AdmX != null)
                {
                    if (_categories.ContainsKey(node.Category.Name) == false)
                    {
                        _categories.Add(node.AdmX.FileName, node.Category.Name, false);
                    }
                }
                else
                {
                    if (_categories.ContainsKey(node.Category.Name) == false)
                    {
                        _categories.Add(node.Category.Name, node.Category.Name, false);
                    }
                }
            }

            foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
            {
                CheckNode(child);
            }
        }

        // UnCheckNode
        private bool UnCheckNode(System.Windows.Forms.TreeNode viewNode)
        {
            // Post-order walk that returns true only when this node and its whole subtree end up
            // off the list. A configured category is kept and returns false, and that false stops
            // every ancestor from being removed. Example: parent A has children B (configured) and
            // C; C is removed, B stays, so A stays listed. Fixed nodes pass their children's
            // result through.
            bool removable = true;

            foreach(System.Windows.Forms.TreeNode child in viewNode.Nodes)
            {
                if (UnCheckNode(child) == false)
                {
                    removable = false;
                }
            }

            if (removable)
            {
                TreeNode node = (TreeNode)viewNode.Tag;
                if (node != null)
                {
                    if (_categories.IsConfigured(node.Category.Name) == false)
                    {
                        _categories.Remove(node.Category.Name);
                    }
                    else
                    {
                        removable = false;
                    }
                }
            }

            return removable;
        }

        public List<System.Windows.Forms.TreeNode> SearchNodes(string text)
        {
            // Searches from the roots, so the fixed nodes can match too.
            return SearchNodesRecursive(_treeView.Nodes, text);
        }

        /// <summary>
        /// Pre-order depth-first collection of nodes whose text contains text, ignoring case by
        /// lowering both strings. An empty string matches every node.
        /// </summary>
        public List<System.Windows.Forms.TreeNode> SearchNodesRecursive(TreeNodeCollection collection, string text)
        {
            List<System.Windows.Forms.TreeNode> searchResults = new List<System.Windows.Forms.TreeNode>();

            foreach(System.Windows.Forms.TreeNode node in collection)
            {
                if (node.Text.ToLower().Contains(text.ToLower()))
                {
                    searchResults.Add(node);
                }

                if (node.Nodes.Count > 0)
                {
                    searchResults.AddRange(SearchNodesRecursive(node.Nodes, text));
                }
            }

            return searchResults;
        }

        public void HightLightNode(System.Windows.Forms.TreeNode treeNode)
        {
            // Setting SelectedNode raises AfterSelect, so this call also fires CategorySelected.
            _treeView.SelectedNode = treeNode;
            return;
        }

        /// <summary>
        /// Draws node text in owner-draw mode. The selected node gets the system highlight and a
        /// focus rectangle whether or not the tree has focus. Other nodes are drawn on the window
        /// color in their own color, which is how configured categories appear red, or in the
        /// tree's color when the node has none.
        /// </summary>
        private void _treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Color fontColor;
            if (e.Node == ((TreeView)sender).SelectedNode)
            {
                fontColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds, fontColor, SystemColors.Highlight);
            }
            else
            {
                fontColor = e.Node.ForeColor == Color.Empty ? ((TreeView)sender).ForeColor : e.Node.ForeColor;
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
            }

            TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? e.Node.TreeView.Font, e.Bounds, fontColor, TextFormatFlags.Default);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree view, wires the draw, select and click handlers, and hooks Load, where
        /// the fixed nodes are created.
        /// </summary>
        private void InitializeComponent()
        {
            _treeView = new TreeView();
            SuspendLayout();

            _treeView.Dock = DockStyle.Fill;
            _treeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            _treeView.Location = new Point(0, 0);
            _treeView.Name = "_treeView";
            _treeView.Size = new Size(355, 404);
            _treeView.TabIndex = 0;
            _treeView.DrawNode += new DrawTreeNodeEventHandler(_treeView_DrawNode);
            _treeView.AfterSelect += new TreeViewEventHandler(_treeView_AfterSelect);
            _treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(_treeView_NodeMouseClick);

            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(_treeView);
            Name = "CategoryTreeEx";
            Size = new Size(355, 404);
            Load += new EventHandler(CategoryTreeEx_Load);
            ResumeLayout(false);
        }
    }
}
