/*
 * Turns a conditions XML element into TreeView nodes, each tagged with a NodeInfo. Nested and, or
 * and not elements are flattened into their parent where possible. Only elements marked g="1" and
 * negations that cannot be folded into one item become group nodes. Every other element becomes a
 * leaf labelled by ConditionsHelper.DescribeCondition. Elements nobody can describe are kept as
 * raw XML and reported through HasUnknownContent.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    /// <summary>
    /// Reads a &lt;conditions&gt; element.
    /// </summary>
    public class ConditionsParser
    {
        public void Process(TreeNodeCollection nodes, XmlElement root)
        {
            Process(nodes, root, false);
        }

        /// <summary>
        /// Set when any element has no describer and never cleared, so it covers every Process call
        /// made on the same instance.
        /// </summary>
        public bool HasUnknownContent { get; private set; }

        /// <summary>
        /// isOr is the connector of the element being read: true when root is an or element, false
        /// for the top-level call, so the conditions root acts as AND. It becomes the IsOr of each
        /// item produced directly from root.
        /// </summary>
        private void Process(TreeNodeCollection nodes, XmlElement root, bool isOr)
        {
            // Only element children count; text, comments and other node kinds are skipped.
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    string name = element.Name;
                    bool isGroup = element.GetAttribute("g") == "1";
                    var currentIsOr = name == "or";
                    if (name == "and" || currentIsOr || name == "not")
                    {
                        // Children are first collected under a scratch node, so an and, or or not
                        // element with no usable children adds nothing.
                        var node2 = new TreeNode();
                        Process(node2.Nodes, element, currentIsOr);
                        if (node2.Nodes.Count > 0)
                        {
                            if (name == "not")
                            {
                                // A plain not around one item that is not already negated folds
                                // into that item, so <not><a/></not> becomes leaf a with IsNot
                                // set. A double negation or a group-marked not stays a negated
                                // group instead.
                                if (!isGroup && node2.Nodes.Count == 1 && !((NodeInfo)node2.Nodes[0].Tag).IsNot)
                                {
                                    node2 = node2.Nodes[0];
                                    var nodeInfo = (NodeInfo)node2.Tag;
                                    nodeInfo.IsNot = true;
                                    nodeInfo.IsOr = isOr;
                                    nodes.Add(node2);
                                }
                                else
                                {
                                    node2.Tag = new NodeInfo() { IsOr = isOr, IsNot = true, IsGroup = true };
                                    nodes.Add(node2);
                                }
                            }
                            else if (isGroup)
                            {
                                node2.Tag = new NodeInfo() { IsOr = isOr, IsGroup = true };
                                nodes.Add(node2);
                            }
                            else
                            {
                                // Flattening: the first child takes the outer connector and the
                                // rest keep the inner one. Example: <or><a/><b/></or> under the
                                // AND root yields a with IsOr false and b with IsOr true, shown as
                                // "a OR b".
                                foreach (TreeNode node3 in node2.Nodes)
                                {
                                    if (node3.PrevNode == null)
                                        ((NodeInfo)node3.Tag).IsOr = isOr;

                                    nodes.Add(node3);
                                }
                            }
                        }
                    }
                    else
                    {
                        string text = ConditionsHelper.DescribeCondition(element);
                        if (text == null)
                        {
                            // Unknown elements stay in the tree as raw XML so nothing is dropped;
                            // ConditionsTree then makes the tree read-only.
                            HasUnknownContent = true;
                            text = element.OuterXml;
                        }

                        nodes.Add(new TreeNode { Tag = new NodeInfo() { IsOr = isOr, Text = text, Xml = element } });
                    }
                }
            }
        }
    }
}
