/*
 * Searches a TreeView in which nodes whose Tag is a string path are searchable entries and all
 * other nodes are groups. FindNext hands the selected node, or the first root, to NodeFinder.
 * NodeFinder walks forward in depth-first order from there, expanding groups on the way and
 * wrapping to the first root. FindNext then selects the first matching entry. A match is tested
 * against the node text and against the file name in its Tag.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    internal class TreeViewSearcher : BaseSearcher
    {
        private readonly TreeView treeView;
        protected override bool HasItemsToSearch
        {
            get
            {
                // Requires at least one root. Returns true when the first root has children, or
                // when exactly two roots exist and the second has children.
                return treeView.Nodes[0].FirstNode != null ||
                       treeView.Nodes.Count == 2 && treeView.Nodes[1].FirstNode != null;
            }
        }


        private TreeViewSearcher(TreeView treeView, KryptonTextBox searchBox) : base(searchBox)
        {
            this.treeView = treeView;
        }

        public static TreeViewSearcher Create(TreeView treeView, KryptonPage pagePersonalization)
        {
            KryptonTextBox searchBox = CreateSearchBox(treeView);
            searchBox.Dock = DockStyle.Top;
            pagePersonalization.Controls.Add(searchBox);

            return new TreeViewSearcher(treeView, searchBox);
        }


        protected override void FindNext(string searchString)
        {
            TreeNode result = NodeFinder.Find(treeView.SelectedNode ?? treeView.Nodes[0], searchString);

            if (result != null)
            {
                treeView.SelectedNode = result;
                result.EnsureVisible();
                treeView.Select();        
                return;
            }

            ShowNotFound();
        }


        private class NodeFinder
        {
            private TreeNode Result { get; set; }
            private readonly string searchString;
            private readonly List<TreeNode> visitedNodes = new List<TreeNode>();
            /// <summary>
            /// Set when the start node itself matches, so the walk skips it once and moves on to
            /// the next match instead of returning it again.
            /// </summary>
            private bool skipNode;

            
            public static TreeNode Find(TreeNode startNode, string searchString)
            {
                NodeFinder finder = new NodeFinder(startNode, searchString);
                return finder.Result;
            }


            private NodeFinder(TreeNode startNode, string searchString)
            {
                this.searchString = searchString;
                skipNode = IsMatch(startNode);
                Result = Find(startNode);
            }


            private TreeNode Find(TreeNode node)
            {
                string settingFilePath = node.Tag as string;

                if (settingFilePath != null)
                {
                    // Entries are scanned sibling by sibling; after the last sibling, control
                    // falls through to the climb below.
                    while (true)
                    {
                        if (skipNode)
                        {
                            skipNode = false;
                        }
                        else
                        {
                            if (IsMatch(node))
                                return node;
                        }

                        if (node.NextNode == null)
                            break;

                        node = node.NextNode;

                        if (IsMatch(node))
                            return node;
                    }
                }
                else
                {
                    // Each group is entered only once; reaching one again means the walk has
                    // wrapped all the way round, so the search ends with no match.
                    if (visitedNodes.Contains(node))
                        return null;

                    visitedNodes.Add(node);
                    node.Expand();

                    if (node.FirstNode != null)
                        return Find(node.FirstNode);

                    if (node.NextNode != null)
                        return Find(node.NextNode);
                }

                // Climbs to the nearest ancestor that has a next sibling and continues there; past
                // the top root, it wraps to the first root.
                do
                {
                    if (node.Parent == null)
                        return Find(node.TreeView.Nodes[0]);

                    node = node.Parent;
                } while (node.NextNode == null);

                return Find(node.NextNode);
            }


            private bool IsMatch(TreeNode node)
            {
                string settingFilePath = node.Tag as string;

                if (settingFilePath != null)
                {
                    var text = node.Text;

                    // Removes a fixed-length suffix from the text of nodes that IniTree marks as
                    // disabled before matching.
                    if (IniTree.IsMarkedAsDisabled(node))
                        text = text.Substring(0, text.Length - 11);

                    if (BaseSearcher.IsMatch(text, searchString))
                        return true;

                    return BaseSearcher.IsMatch(Path.GetFileNameWithoutExtension(settingFilePath), searchString);
                }

                return false;
            }
        }
    }
}
