using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    /// <summary>
    /// Writes conditions as text for the UEM lists and the version comparers: one line per
    /// condition or group as the conditions tree shows them, each nesting level indented by four
    /// spaces.
    /// </summary>
    internal static class ConditionsRenderer
    {
        /// <summary>
        /// A missing element gives an empty string; an empty one gives the tree's "No conditions
        /// are configured". The warning lines the tree adds above conditions it can not edit are
        /// left out.
        /// </summary>
        public static string Render(XmlElement conditions)
        {
            if (conditions == null)
                return string.Empty;

            using (var treeView = new TreeView())
            {
                new ConditionsTree(treeView, conditions);
                var text = new StringBuilder();
                Render(text, treeView.Nodes, 0);
                return text.ToString();
            }
        }

        private static void Render(StringBuilder text, TreeNodeCollection nodes, int level)
        {
            foreach (TreeNode node in nodes)
            {
                if (string.IsNullOrEmpty(node.Text) || node.BackColor == Color.Red)
                    continue;

                text.Append(' ', level * 4).AppendLine(node.Text);
                Render(text, node.Nodes, level + 1);
            }
        }
    }
}
