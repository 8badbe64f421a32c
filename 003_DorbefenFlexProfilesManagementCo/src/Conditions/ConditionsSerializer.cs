/*
 * Writes a tree of NodeInfo-tagged nodes back into a conditions XML string, reversing what
 * ConditionsParser builds. Groups are serialized bottom-up first, and their XML is parked in each
 * group node's Name. Each level is then split into runs of nodes sharing a connector, and a run
 * whose connector differs from the level's outer connector gets its own and or or element.
 * SaveNode emits leaves from their stored element and groups from the parked string, adding not
 * wrappers where flagged.
 */
using System.Text;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    /// <summary>
    /// Writes a &lt;conditions&gt; element.
    /// </summary>
    internal static class ConditionsSerializer
    {
        /// <summary>
        /// The top level is written without a group marker. A bare list inside conditions reads as
        /// AND, so only an all-OR level is wrapped in or.
        /// </summary>
        public static string Serialize(TreeNodeCollection nodes)
        {
            return string.Format("<conditions>{0}</conditions>", Convert(nodes, false));
        }

        /// <summary>Converts the tree representation to XML.</summary>
        /// <param name="nodes">The tree nodes where to start the conversion.</param>
        /// <param name="addParentElement">Indicates if a &quot;or&quot; or &quot;and&quot; XML element should be added around the result.</param>
        private static string Convert(TreeNodeCollection nodes, bool addParentElement)
        {
            // we need to write nested elements outside the current node or we will get an error
            // (we don't do this when saving a node since that messes things up for nested nodes)
            foreach (TreeNode node in nodes)
                if (((NodeInfo)node.Tag).IsGroup)
                    node.Name = Convert(node.Nodes, true);

            var sb = new StringBuilder();
            var count = nodes.Count;
            if (count > 0)
            {
                // A single node needs no connector, so no wrapping element is written even when
                // addParentElement is set.
                if (count == 1)
                {
                    sb.Append(SaveNode(nodes[0]));
                }
                else
                {
                    NodeInfo info;

                    // The first node's IsOr is ignored because it has no predecessor; the level
                    // counts as OR only when every later node is joined by OR.
                    var isOuterOr = true;
                    for (var i = 1; isOuterOr && i < count; i++)
                    {
                        info = (NodeInfo)nodes[i].Tag;
                        isOuterOr &= info.IsOr;
                    }

                    info = (NodeInfo)nodes[1].Tag;
                    var previousIsOr = info.IsOr;
                    var lastSplit = 0;

                    // Each change of connector closes the run collected so far. An OR takes its
                    // left neighbour, so when an AND run gives way to an OR run, the last AND
                    // operand moves into the OR run. Example, connectors (-, and, or, or) for
                    // A,B,C,D: the switch at C writes only A, and the tail becomes <or>B C D</or>.
                    // With (-, or, and, and), the switch writes <or>A B</or> and C D stay bare.
                    for (var i = 2; i < count; i++)
                    {
                        info = (NodeInfo)nodes[i].Tag;
                        if (previousIsOr != info.IsOr)
                        {
                            if (previousIsOr != isOuterOr)
                            {
                                sb.AppendFormat("<{0}>", previousIsOr ? "or" : "and");
                                sb.AppendLine();
                            }

                            var realLast = i;
                            if (!previousIsOr)
                                --realLast;
                            for (var j = lastSplit; j < realLast; j++)
                                sb.Append(SaveNode(nodes[j]));

                            if (previousIsOr != isOuterOr)
                            {
                                sb.AppendFormat("</{0}>", previousIsOr ? "or" : "and");
                                sb.AppendLine();
                            }

                            previousIsOr = info.IsOr;
                            lastSplit = realLast;
                        }
                    }

                    // Writes the final run, wrapped only when its connector differs from the
                    // level's.
                    if (lastSplit < count)
                    {
                        if (previousIsOr != isOuterOr)
                        {
                            sb.AppendFormat("<{0}>", previousIsOr ? "or" : "and");
                            sb.AppendLine();
                        }

                        for (int j = lastSplit; j < count; j++)
                            sb.Append(SaveNode(nodes[j]));

                        if (previousIsOr != isOuterOr)
                        {
                            sb.AppendFormat("</{0}>", previousIsOr ? "or" : "and");
                            sb.AppendLine();
                        }
                    }

                    // A nested level gets its connector element with g='1', so ConditionsParser
                    // rebuilds it as a group instead of flattening it.
                    if (addParentElement)
                    {
                        sb.Insert(0, string.Format("<{0} g='1'>", isOuterOr ? "or" : "and"));
                        sb.AppendFormat("</{0}>", isOuterOr ? "or" : "and");
                    }
                    else if (isOuterOr)
                    {
                        sb.Insert(0, "<or>");
                        sb.Append("</or>");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the XML that represents a node.
        /// </summary>
        private static string SaveNode(TreeNode node)
        {
            var info = (NodeInfo)node.Tag;
            
            // groups are saved in the Name property of the node
            if (info.IsGroup)
            {
                // An empty Name means the group had no children, so it contributes nothing.
                if (node.Name == string.Empty)
                    return string.Empty;

                // A negated AND group becomes one not element carrying the group marker.
                // Substring(5, Length - 9) drops the leading "<and " and the trailing "and>", so
                // "<and g='1'>X</and>" becomes "<not g='1'>X</not>", which the parser reads as a
                // negated group.
                if (info.IsNot)
                {
                    // shorten if possible
                    if (node.Name.StartsWith("<and g") && node.Name.EndsWith("</and>"))
                        return string.Format("<not {0}not>", node.Name.Substring(5, node.Name.Length - 9));
                    return string.Format("<not>{0}</not>", node.Name);
                }

                return node.Name;
            }

            // Leaves are written from their stored element, wrapped in not when negated.
            if (info.IsNot)
                return string.Format("<not>{0}</not>", info.Xml.OuterXml);

            return info.Xml.OuterXml;
        }
    }
}
