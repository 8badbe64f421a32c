/*
 * Owns a TreeView that shows and edits a condition list. The constructor fills it through
 * ConditionsParser and decides whether it can be edited. The other members keep labels and the
 * dirty flag in step as nodes are added, removed or moved. A node's label depends on whether it
 * has a previous sibling, so every reorder refreshes the labels of neighbouring nodes. With
 * nothing configured, or content that cannot be reproduced, the tree holds message nodes without
 * NodeInfo and is disabled; HasConditions is then false and the next AddNode clears it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    internal class ConditionsTree
    {
        private readonly TreeView treeView;
        /// <summary>
        /// Top-level collection of the view; GetSiblings returns it for root nodes.
        /// </summary>
        private readonly TreeNodeCollection nodes;

        public ConditionsTree(TreeView treeView, XmlElement conditions)
        {
            this.treeView = treeView;
            nodes = treeView.Nodes;

            var parser = new ConditionsParser();
            // A null element leads to the empty placeholder below.
            if (conditions != null)
            {
                parser.Process(nodes, conditions);
                UpdateTextRecursively(nodes);
                treeView.ExpandAll();
            }

            if (nodes.Count == 0)
            {
                treeView.Nodes.Add("No conditions are configured");
                treeView.Enabled = false;
            }
            else if (parser.HasUnknownContent || !ValidateParseResult(conditions))
            {
                // Getting here means an element had no describer, or the round trip through
                // ConditionsSerializer did not reproduce the original children.
                // ValidateParseResult only runs when no unknown content was found. Three message
                // lines are inserted above the conditions, and the first two are coloured.
                var single = nodes.Count == 1;

                nodes.Insert(0, string.Empty);
                nodes.Insert(0, "created using the Contoso DEM Management Console.");
                nodes.Insert(0, string.Format("The condition{0} can not be edited, as {1} not", single ? string.Empty : "s", single ? "it was" : "they were"));

                nodes[0].BackColor = nodes[1].BackColor = Color.Red;
                nodes[0].ForeColor = nodes[1].ForeColor = Color.White;

                treeView.Enabled = false;
                HasUnknownContent = true;
            }
            else
            {
                // only if not after constructor is called:
                // select and make sure the first node is visible; 
                // required since we delay population
                treeView.SelectedNode = treeView.Nodes[0];
                treeView.SelectedNode.EnsureVisible();

                // required to avoid dirtying up everything after the constructor is run
                // the first time you select an item
                treeView.SelectedNode = null;
            }

            // UpdateText marks the tree dirty for every labelled node, including during the
            // initial fill, so the flag is cleared last to leave a freshly loaded tree clean.
            this.IsDirty = false;
        }
        public bool IsDirty { get; private set; }

        public bool HasUnknownContent { get; private set; }

        /// <summary>
        /// False for an empty tree and for the disabled placeholder or read-only state, where the
        /// nodes are messages rather than conditions.
        /// </summary>
        public bool HasConditions
        {
            get { return nodes.Count > 0 && treeView.Enabled; }
        }

        /// <summary>
        /// Places the node at the end of the top level when addAtBottom is set or nothing is
        /// selected. Otherwise it goes into a selected group as its last child, or just after a
        /// selected leaf among its siblings. If the selected node has no NodeInfo, the node is not
        /// inserted.
        /// </summary>
        public void AddNode(NodeInfo nodeInfo, bool addAtBottom)
        {
            // Clears the placeholder or the read-only content, including any uneditable
            // conditions, before the first real node goes in.
            if (!HasConditions)
            {
                nodes.Clear();
                treeView.Enabled = true;
            }

            var node = new TreeNode
            {
                Tag = nodeInfo
            };

            var sel = treeView.SelectedNode;
            if (addAtBottom || sel == null)
            {
                nodes.Add(node);
            }
            else
            {
                // nodeInfo is reused for the selected node's data; the new node already holds the
                // caller's NodeInfo in its Tag.
                nodeInfo = sel.Tag as NodeInfo;
                if (nodeInfo != null)
                {
                    if (nodeInfo.IsGroup)
                    {
                        sel.Nodes.Add(node);
                    }
                    else
                    {
                        var siblings = GetSiblings(sel);
                        siblings.Insert(sel.Index + 1, node);
                    }
                }
            }

            treeView.SelectedNode = node;
            node.EnsureVisible();
            UpdateText(node);
            treeView.Focus();
        }

        private TreeNodeCollection GetSiblings(TreeNode node)
        {
            return node.Parent != null ? node.Parent.Nodes : nodes;
        }

        private void UpdateTextRecursively(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                UpdateText(node);
                if (node.Nodes.Count > 0)
                    UpdateTextRecursively(node.Nodes);
            }
        }

        public void UpdateText(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
                UpdateText(node);
        }

        /// <summary>
        /// Builds the label from the connector (only when there is a previous sibling), then NOT,
        /// then the group wording or the leaf's text with raw XML as fallback. Example: a second
        /// sibling with IsOr, IsNot and text "X" reads "OR NOT X"; a first group node reads "The
        /// following group".
        /// </summary>
        public void UpdateText(TreeNode node)
        {
            if (node == null)
                return;

            var info = node.Tag as NodeInfo;
            if (info == null)
                return;

            var text = string.Empty;
            if (node.PrevNode != null)
                text = info.IsOr ? "OR" : "AND";

            if (info.IsNot)
            {
                if (!string.IsNullOrEmpty(text))
                    text += " ";

                text += "NOT";
            }

            if (info.IsGroup)
            {
                if (string.IsNullOrEmpty(text))
                {
                    text = "The following group";
                }
                else
                {
                    text += " the following group";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(text))
                    text += " ";

                text = text + (info.Text ?? info.Xml.OuterXml);
            }

            node.Text = text;

            this.IsDirty = true;
        }

        public void RemoveNode(TreeNode node)
        {
            // Siblings are captured before Remove, since the node has no parent afterwards. They
            // are relabelled because the new first node loses its connector.
            var siblings = GetSiblings(node);
            node.Remove();

            // Only the top level is checked, so emptying a group leaves the empty group in place.
            if (nodes.Count == 0)
            {
                treeView.Nodes.Add("No conditions are configured");
                treeView.Enabled = false;
            }
            else
            {
                UpdateText(siblings);
            }

            this.IsDirty = true;
        }

        public bool MoveSelectedNodeUp()
        {
            var node = treeView.SelectedNode;
            if (node == null || node.PrevNode == null)
                return false;

            var siblings = GetSiblings(node);
            // Removing the node does not shift the previous sibling, so inserting at its index
            // puts the node in front of it. Both swapped nodes are relabelled because their
            // PrevNode changed.
            var index = node.Index - 1;
            node.Remove();
            siblings.Insert(index, node);

            UpdateText(node);
            UpdateText(node.NextNode);

            treeView.SelectedNode = node;
            treeView.Focus();

            return true;
        }

        public bool MoveSelectedNodeDown()
        {
            var node = treeView.SelectedNode;
            if (node == null || node.NextNode == null)
                return false;

            var siblings = GetSiblings(node);
            // After Remove, the next sibling moves down to the node's old index, so Index + 1
            // lands just after it.
            var index = node.Index + 1;
            node.Remove();
            siblings.Insert(index, node);

            UpdateText(node);
            UpdateText(node.PrevNode);

            treeView.SelectedNode = node;
            treeView.Focus();

            return true;
        }

        public void RemoveEmptyGroups()
        {
            RemoveEmptyGroups(nodes);
        }

        /// <summary>
        /// Children are cleaned first, so a group holding only empty groups becomes empty and is
        /// removed in the same pass. The backward loop keeps indexes valid while removing.
        /// </summary>
        private void RemoveEmptyGroups(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
                if (node.Nodes.Count != 0)
                    RemoveEmptyGroups(node.Nodes);

            for (var i = nodes.Count - 1; i >= 0; i--)
                if (((NodeInfo)nodes[i].Tag).IsGroup && nodes[i].Nodes.Count == 0)
                    nodes.RemoveAt(i);
        }

        /// <summary>
        /// Checks if the processed conditions can be saved and match the original XML file
        /// </summary>
        private bool ValidateParseResult(XmlElement originalConditions)
        {
            // Serializes the current tree, reparses it and compares each child of the original and
            // rebuilt elements by exact OuterXml. A null element, a different child count, any
            // mismatch or any exception means the tree cannot be saved back unchanged.
            if (originalConditions == null)
                return false;

            try
            {
                // A null XmlResolver keeps LoadXml from resolving external resources.
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.LoadXml(ConditionsSerializer.Serialize(nodes));
                var conditions = xmlDoc.DocumentElement;

                if (originalConditions.ChildNodes.Count != conditions.ChildNodes.Count)
                    return false;

                for (var i = 0; i < originalConditions.ChildNodes.Count; ++i)
                    if (originalConditions.ChildNodes[i].OuterXml != conditions.ChildNodes[i].OuterXml)
                        return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Data behind each tree node. IsOr is the connector to the previous sibling and is ignored for
    /// a first node. Leaves keep their source element in Xml and a description in Text. Groups use
    /// neither; their XML is built into the TreeNode's Name during serialization.
    /// </summary>
    public class NodeInfo
    {
        public bool IsNot { get; set; }
        public bool IsOr { get; set; }
        public bool IsGroup { get; set; }
        public string Text { get; set; }
        public XmlElement Xml { get; set; }
    }
}
