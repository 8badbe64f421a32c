using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Assignments
{
    //JMP Version 5/6:
    //<item name="HTML5Cache" type="generic"/>
    //<item name="Outlook" type="application"/>
    //<item name="Files\Appdata\Roaming\Microsoft\Signatures" type="folder"/>
    //<item name="Registry\HKCU\Software\Microsoft\Office\16.0\Outlook\Profiles\Outlook" type="registry-key"/>
    //Astro Version 5 : 
    //<item name="HTML5Cache"/>
    //<item name="Outlook\Appdata\Local\Microsoft\Signatures"/>
    //<item name="Outlook\CustomRegValue"/>
    //<item name="Outlook"/>
    public class Assignment
    {
        TreeNodeCollection conditions;
        
        public string Name { get; private set; }
        public string Type { get; private set; }
        public List<string> Items { get; private set; }
        public bool HasItems { get { return Items != null && Items.Count > 0; } }

        private readonly XmlDocument xml = new XmlDocument { XmlResolver = null };

        public Assignment(string assignment)
        {
            Name = Path.GetFileNameWithoutExtension(assignment);
            Items = new List<string>();

            // An unreadable file or an invalid document throws, and the collector records it as an
            // error for this assignment.
            xml.Load(assignment);

            ProcessRootElement();
            ProcessConditions();
            ProcessItems();
        }

        void ProcessRootElement()
        {
            var root = xml.DocumentElement;
            if (root.Name != "assignment") throw new XmlException("Invalid root element");

            Type = root.GetAttribute("type");
            // Only the two formats shown in the examples above are accepted.
            if (Type != "JMP" && Type != "Astro") throw new XmlException("Invalid assignment type");
        }

        void ProcessConditions()
        {
            var conditionNodes = xml.SelectSingleNode("/assignment/conditions") as XmlElement;
            if (conditionNodes != null)
            {
                // The tree view is only needed to build the nodes; the node collection is kept
                // after it is disposed.
                using (var treeView = new TreeView())
                {
                    var tree = new ConditionsTree(treeView, conditionNodes);
                    conditions = treeView.Nodes;
                    GC.KeepAlive(tree);
                }
            }
        }

        void ProcessItems()
        {
            var items = xml.SelectNodes( "/assignment/items/item");
            if (items.Count == 0)
                return;

            foreach (XmlNode node in items)
            {
                var itemNode = node as XmlElement;
                if (itemNode == null) throw new XmlException("Invalid <item> element");

                // Process name attribute
                if (!itemNode.HasAttribute("name"))
                    throw new XmlException("<item> element is missing the 'name' attribute");

                string nameAttribute = itemNode.GetAttribute("name");
                if (string.IsNullOrEmpty(nameAttribute))
                    throw new XmlException("<item> element has an empty 'name' attribute");

                // A "*" item clears all items and stops processing, so this assignment applies to
                // no single item.
                if (nameAttribute == "*")
                {
                    Items.Clear();
                    return;
                }
                // Names that differ only in case are added once.
                if(null == Items.Find(s => string.Compare(s, nameAttribute, true) == 0))
                    Items.Add(nameAttribute);
            }
        }

        /// <summary>
        /// Write the whole assignment's information to the output window
        /// </summary>
        /// <param name="rtb"></param>
        public void RenderOutput(RichTextBoxEx rtb)
        {
            if(rtb.Text.Length > 0) rtb.AddNewLine();
            //Write the assignment name in bold
            rtb.Add(string.Format(@"\b {0}\b0 ", RichTextBoxEx.Escape(Name)));
            rtb.AddNewLine();

            // If we do not have any conditions, we are done.
            if (conditions == null)
                return;

            // If there are only conditions about "user" and "user group" members or
            // some "AND "/"OR "/"NOT " modifiers written all conditions 
            // into one single list for improved readability
            if (!RenderCommonOutput(rtb, conditions))
            {
                // otherwise write conditions in certain nesting levels
                RenderOutput(rtb, conditions, 1);
            }
        }

        //Write the conditions (recursive function)
        void RenderOutput(RichTextBoxEx rtb, TreeNodeCollection nodes, int nestLevel)
        {
            // Each nesting level indents by five more spaces.
            string indentation = new string(' ', nestLevel * 5);
            foreach (TreeNode node in nodes)
            {
                if (ShouldSkipNode(node))
                    continue;

                //Use indentation for nicer looking output
                rtb.Add(string.Format(@"{0}{1}", indentation, RichTextBoxEx.Escape(node.Text)));
                rtb.AddNewLine();
                RenderOutput(rtb, node.Nodes, nestLevel + 1);
            }
        }

        // OutputNode-Functions for render consisting only of "user", 
        // "Pool" and "user group" members and/or "AND"/"OR"/"NOT" as blockquote
        /// <summary>
        /// Renders a list of rules that only check for users, desktops and user group memberships
        /// </summary>
        /// <param name="rtb">The output window</param>
        /// <param name="nodes">All conditions of the assignment</param>
        /// <returns>true if only conditions were found, false otherwise</returns>
        static bool RenderCommonOutput(RichTextBoxEx rtb, TreeNodeCollection nodes)
        {
            var pools = new List<string>();
            var groups = new List<string>();
            var users = new List<string>();
            
            foreach (TreeNode node in nodes)
            {
                // Note that there are no logical depth of this assignment since
                // there are only nodes of "user", "Pool" and "user group" included. 
                if (ShouldSkipNode(node))
                    continue;

                // There is mostly just one single list
                if (ConditionsGroupRegex.IsMatch(node.Text))
                {
                    // A group node is flattened into its children here, but only one level deep.
                    foreach (TreeNode child in node.Nodes)
                        if (!ParseCondition(child, pools, groups, users))
                            return false;
                }
                else if (!ParseCondition(node, pools, groups, users))
                    return false;
            }

            RenderItemList(rtb, "User Group", groups);
            RenderItemList(rtb, "User", users);
            RenderItemList(rtb, "Desktop", pools);
                    
            return true;
        }

        static bool ParseCondition(TreeNode node, List<string> pools, List<string> groups, List<string> users)
        {
            // A node whose text does not match a known user, group or pool condition makes the
            // whole flat rendering fall back to the nested form.
            var matches = ConditionsRegex.Matches(node.Text);

            if (matches.Count == 0) return false;

            foreach (Match match in matches)
            {
                string conditionType  = match.Groups["type"].Value;
                string conditionValue = match.Groups["value"].Value;

                switch (conditionType)
                {
                    case "group":   groups.Add(conditionValue); break;
                    case "user":    users.Add(conditionValue); break;
                    case "Pool":    pools.Add(conditionValue); break;
                    default: return false;
                }
            }

            return true;
        }

        static void RenderItemList(RichTextBoxEx rtb, string label, List<string> items)
        {
            if (items.Count == 0)
                return;

            //Sort the items and remove duplicates
            items.Sort(StringComparer.InvariantCultureIgnoreCase);
            // After the case-insensitive sort, duplicates sit next to each other, so removing the
            // earlier of an equal pair removes all duplicates.
            for (int i = 0; i < items.Count - 1; )
            {
                if (string.Compare(items[i], items[i + 1], true) == 0)
                {
                    items.RemoveAt(i);
                }
                else ++i;
            }

            // Use the plural label if more than one item is shown
            if(items.Count > 1) label += "s";

            // A tiny font line adds a small gap, then the size is set to the list font.
            rtb.Add(@"\fs2\line\fs18");
            rtb.Add(string.Format(@"     \i {0}\i0 :", RichTextBoxEx.Escape(label)));
            rtb.AddNewLine();
            foreach (string item in items)
            {
                rtb.Add(string.Format(@"          {0}", RichTextBoxEx.Escape(item)));
                rtb.AddNewLine();
            }
        }
        
        static bool ShouldSkipNode(TreeNode node)
        {
            // Empty nodes and nodes drawn with a red background are left out of both renderings.
            return string.IsNullOrEmpty(node.Text) || node.BackColor == Color.Red;
        }

        /// <summary>Regular expression that matches a group of conditions</summary>
        static Regex ConditionsGroupRegex = new Regex(@"^(AND |OR )?(NOT )?The following group$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Regular expression that parses group membership, desktop pool and user name conditions</summary>
        static Regex ConditionsRegex = new Regex(@"^(AND |OR )?(NOT )?(User is a member of (?<type>group)|Horizon client property '(?<type>Pool) name' is equal to|Environment variable '(?<type>user)name' is equal to) '(?<value>.+)'$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
    }
}
