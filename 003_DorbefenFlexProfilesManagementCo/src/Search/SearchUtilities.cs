/*
 * Turns tree nodes and multi-value strings into plain text, one item per line, using
 * StringBuilder.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    internal static class SearchUtilities
    {
        public static string DumpTreeNodesToText(TreeNodeCollection nodes)
        {
            StringBuilder builder = new StringBuilder();
            DumpTreeNodesToText(nodes, builder, 0);
            return builder.ToString();
        }

        /// <summary>
        /// Writes nodes depth first, each node before its children, with three spaces per level.
        /// For example, a grandchild of a root node gets six spaces.
        /// </summary>
        private static void DumpTreeNodesToText(TreeNodeCollection nodes, StringBuilder builder, int indentLevel)
        {
            var indentation = new string(' ', indentLevel * 3);

            foreach (TreeNode node in nodes)
            {
                builder.Append(indentation);
                builder.AppendLine(node.Text);

                if (node.Nodes != null)
                {
                    DumpTreeNodesToText(node.Nodes, builder, indentLevel + 1);
                }
            }

        }
        /// <summary>
        /// Empty segments are dropped, so "a||b|" gives the lines "a" and "b". When a converter is
        /// given, it maps each part before it is written. A null input throws on Split.
        /// </summary>
        public static string MultipleValuesToText(string concatenatedValues, Func<string, string> converter = null)
        {
            StringBuilder builder = new StringBuilder();
            
            // Split value by pipe (|) delimiter.
            string[] parts = concatenatedValues.Split(
                new[] { "|" },
                StringSplitOptions.RemoveEmptyEntries);

            foreach (string part in parts) 
            {
                if (converter != null)
                    builder.AppendLine(converter(part));
                else
                    builder.AppendLine(part);
            }

            return builder.ToString();
        }
        
        /// <summary>
        /// The values are written without splitting or conversion. Null entries become blank lines,
        /// and a null list throws.
        /// </summary>
        public static string MultipleValuesToText(IList<string> values)
        {
            StringBuilder builder = new StringBuilder();

            foreach (string part in values)
            {
                    builder.AppendLine(part);
            }

            return builder.ToString();
        }
    }
}
