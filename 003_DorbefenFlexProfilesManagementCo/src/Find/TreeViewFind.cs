/*
 * Adds a find box docked at the top of a page and searches a TreeView. File nodes carry a path
 * string in Tag; folder nodes do not. A NodeFinder walks depth-first from the selected node, or
 * from the first root. It expands folders so their children load, and wraps to the first root when
 * it runs off the end. It returns the next file node whose display text or file name contains the
 * search text, or null.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.Find
{
    internal class TreeViewFind : BaseFind
    {
        private readonly TreeView treeView;

        private TreeViewFind(TreeView treeView, KryptonTextBox findBox) : base(findBox)
        {
            this.treeView = treeView;
        }

        public static TreeViewFind Create(TreeView treeView, KryptonPage pagePersonalization)
        {
            var findBox = CreateFindBox(treeView);
            findBox.Dock = DockStyle.Top;
            pagePersonalization.Controls.Add(findBox);
            return new TreeViewFind(treeView, findBox);
        }

        /// <summary>
        /// True when the first root has children, or when there are exactly two roots and the
        /// second one has children.
        /// </summary>
        protected override bool HasItemsToProcess { get { return treeView.Nodes[0].FirstNode != null || (treeView.Nodes.Count == 2 && treeView.Nodes[1].FirstNode != null); } }

        protected override void FindNext(string findWhat)
        {
            var result = NodeFinder.Find(treeView.SelectedNode ?? treeView.Nodes[0], findWhat);
            if (result != null)
            {
                treeView.SelectedNode = result;
                result.EnsureVisible();
                treeView.Select();
            }
            else ShowNotFound();
        }

        /// <summary>
        /// Holds the state of one search; the constructor runs it, and Find returns its result.
        /// </summary>
        private class NodeFinder
        {
            private readonly string findWhat;

            /// <summary>
            /// Set when the start node matches, so the first file node visited is passed over once
            /// instead of finding itself again.
            /// </summary>
            private bool skipNode;

            public static TreeNode Find(TreeNode startNode, string findWhat)
            {
                var finder = new NodeFinder(startNode, findWhat);
                return finder.Result;
            }

            private TreeNode Result { get; set; }

            /// <summary>
            /// Each folder is entered at most once per search. Reaching a visited folder again
            /// returns null, which ends a full wrap without a match.
            /// </summary>
            private readonly List<TreeNode> visitedNodes = new List<TreeNode>();

            private NodeFinder(TreeNode startNode, string findWhat)
            {
                this.findWhat = findWhat;
                // if a node is selected and it's a match it should be skipped so it doesn't find itself
                skipNode = IsMatch(startNode);
                Result = Find(startNode);
            }

            private TreeNode Find(TreeNode node)
            {
                // A file node is tested, unless it is being skipped, and then each of its
                // following siblings.
                if (node.Tag is string) // files
                {
                    if (skipNode) skipNode = false;
                    else if (IsMatch(node)) return node;
                    while (node.NextNode != null)
                    {
                        node = node.NextNode;
                        if (IsMatch(node)) return node;
                    }
                }
                else // folders
                {
                    if (visitedNodes.Contains(node)) return null;
                    visitedNodes.Add(node);
                    node.Expand(); // to make sure the subnodes are loaded
                    // Descend into the first child if there is one; otherwise move to the next
                    // sibling folder.
                    if (node.FirstNode != null) return Find(node.FirstNode);
                    if (node.NextNode != null) return Find(node.NextNode);
                }
                // Climb ancestors until one has a next sibling, and continue from that sibling. A
                // node with no parent restarts the walk at the first root.
                do
                {
                    if (node.Parent == null) return Find(node.TreeView.Nodes[0]);
                    node = node.Parent;
                }
                while (node.NextNode == null);
                return Find(node.NextNode);
            }

            private bool IsMatch(TreeNode node)
            {
                // file node
                var path = node.Tag as string;
                if (path != null)
                {
                    var text = node.Text;
                    // For nodes IniTree reports as disabled, the last 11 characters of the text
                    // are dropped before matching.
                    if (IniTree.IsMarkedAsDisabled(node))
                        text = text.Substring(0, text.Length - 11);

                    if (ListViewFind.IsMatch(text, findWhat)) return true;
                    // Also matches the file name from the path, so "C:\p\Mail.ini" is found by
                    // "mail" even when the node's text differs. Folder nodes never match.
                    if (ListViewFind.IsMatch(Path.GetFileNameWithoutExtension(path), findWhat)) return true;
                }
                return false;
            }
        }
    }
}
