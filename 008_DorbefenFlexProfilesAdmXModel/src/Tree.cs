/*
 * Builds and filters a tree of policy categories. Each TreeNode holds a category, its child nodes
 * and the policies placed in it, and Tree keeps separate machine and user roots. Clone,
 * CloneShallow and StripPolicies produce trimmed copies. Find, ContainsMachinePolicies and
 * ContainsUserPolicies search recursively, and TreeFilter decides per node and per policy whether
 * an entry drops out. Category names compare case-insensitively in Find but case-sensitively in
 * TreeFilter's category list.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Dorbefen.FlexProfiles.AdmX.Data;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public class TreeNode
    {
        /// <summary>
        /// Tri-state check mark; every new node starts Cleared.
        /// </summary>
        public enum CheckState
        {
            Checked = 0,
            Cleared = 1,
            Partial = 2,
        }

        public AdmX AdmX;
        public Category Category;
        public List<TreeNode> Children;
        public List<Policy> Policies;

        private string _path;
        private string _pathHumanReadable;

        private CheckState _checkState = CheckState.Cleared;

        /// <summary>
        /// Path starts empty, while PathHumanReadable starts null.
        /// </summary>
        public TreeNode(AdmX admX, Category category)
        {
            this.AdmX = admX;
            Children = new List<TreeNode>();
            Policies = new List<Policy>();
            Category = category;
            _path = "";
        }
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        public string PathHumanReadable
        {
            get { return _pathHumanReadable; }
            set { _pathHumanReadable = value; }
        }
        public CheckState Checked
        {
            get { return _checkState; }
            set { _checkState = value; }
        }
        /// <summary>
        /// Rebuilds the subtree node by node but adds the same Policy objects to the new lists. A
        /// change to a policy therefore shows in both trees, while removing one from a list affects
        /// only that tree. Only Path is carried over; PathHumanReadable and Checked take their
        /// defaults.
        /// </summary>
        internal static TreeNode Clone(TreeNode node)
        {
            TreeNode result = new TreeNode(node.AdmX, node.Category);
            result.Path = node.Path;

            foreach (var policy in node.Policies)
            {
                result.Policies.Add(policy);
            }
            foreach (var child in node.Children)
            {
                result.Children.Add(TreeNode.Clone(child));
            }

            return result;
        }
        /// <summary>
        /// Like Clone for one node only: policies are shared and the copy has no children.
        /// </summary>
        internal static TreeNode CloneShallow(TreeNode node)
        {
            TreeNode result = new TreeNode(node.AdmX, node.Category);
            result.Path = node.Path;

            foreach (var policy in node.Policies)
            {
                result.Policies.Add(policy);
            }

            return result;
        }

        /// <summary>
        /// Depth-first, parent before children, case-insensitive on Category.Name; returns the
        /// first match or null. A node without a category is never matched, but its children are
        /// still searched.
        /// </summary>
        public static TreeNode Find(TreeNode node, string categoryName)
        {
            if (node.Category != null)
            {
                if (node.Category.Name.Equals(categoryName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return node;
                }
            }

            foreach (var child in node.Children)
            {
                TreeNode result = Find(child, categoryName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls are removed at compile time unless DEBUG is defined. Builds a line indented with
        /// one tab per offset level, using "/" for a node without a category.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Dump(TreeNode node, int offset)
        {
            string dbgText = "";
            for (int i = 0; i < offset; i++)
            {
                dbgText += "\t";
            }

            if (node.Category == null)
            {
                dbgText += "/";
            }
            else
            {
                dbgText += node.Category.NameString + "                            " + node.Category.Name;
            }

            foreach (var child in node.Children)
            {
            }
        }



        /// <summary>
        /// Any class other than "User" counts, so "Machine" and "Both" both make this true. The
        /// node's own policies are checked before its children.
        /// </summary>
        internal static bool ContainsMachinePolicies(TreeNode node)
        {
            bool foundMachinePolicy = false;
            foreach (var policy in node.Policies)
            {
                if (!policy.Class.Equals("User", System.StringComparison.OrdinalIgnoreCase))
                {
                    foundMachinePolicy = true;
                    break;
                }
            }
            if (foundMachinePolicy)
            {
                return true;
            }

            foreach (var child in node.Children)
            {
                if (ContainsMachinePolicies(child))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// "User" and "Both" count, ignoring case; a "Machine" policy never makes this true.
        /// </summary>
        internal static bool ContainsUserPolicies(TreeNode node)
        {
            bool foundUserPolicy = false;
            foreach (var policy in node.Policies)
            {
                if (policy.Class.Equals("User", System.StringComparison.OrdinalIgnoreCase))
                {
                    foundUserPolicy = true;
                }
                if (policy.Class.Equals("Both", System.StringComparison.OrdinalIgnoreCase))
                {
                    foundUserPolicy = true;
                }
            }
            if (foundUserPolicy)
            {
                return true;
            }

            foreach (var child in node.Children)
            {
                if (ContainsUserPolicies(child))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Removes matching policies from this node only; children keep theirs.
        /// </summary>
        internal void StripPolicies(string policyClassToStrip)
        {
            Policies.RemoveAll(
            (policy) =>
            {
                return policy.Class.Equals(policyClassToStrip, System.StringComparison.OrdinalIgnoreCase);
            });
        }
    }



    /// <summary>
    /// The public settings are read at each ShouldRemove call. FilterText must not be null, because
    /// both checks read its Length.
    /// </summary>
    public class TreeFilter
    {
        /// <summary>
        /// Category names to keep; List.Contains compares them case-sensitively.
        /// </summary>
        public List<string> ListOfCategories;
        // for configured-only folders
        public IGpoSettings Storage;

        public string FilterText;

        public bool SearchInCategoryName = false;
        public bool SearchInPolicyName = true;
        public bool SearchInPolicyOptions = true;
        public bool SearchInHelp = false;

        public bool ShowConfiguredOnly = false;

        /// <summary>
        /// Checks in order. First the category must be listed. Then, with ShowConfiguredOnly and a
        /// Storage, at least one policy must be configured. Then, with filter text, either the
        /// category name matches or some policy survives the per-policy check. An empty FilterText
        /// keeps any node that passed the first two checks. A node without a Category throws
        /// NullReferenceException at the first check.
        /// </summary>
        internal bool ShouldRemove(TreeNode node)
        {
            // find in Categories list
            if (!ListOfCategories.Contains(node.Category.Name))
            {
                return true;
            }

            // filter contains valid nodes/policies?
            if (ShowConfiguredOnly && Storage != null)
            {
                bool containsConfiguredItems = false;
                foreach (var policy in node.Policies)
                {
                    if (Storage.Find(node.Category.Name, policy.Name) != null)
                    {
                        containsConfiguredItems = true;
                        break;
                    }
                }

                if (!containsConfiguredItems)
                {
                    return true;
                }
            }

            // find in raw text
            if (FilterText.Length > 0)
            {
                if (SearchInCategoryName)
                {
                    // find in category text
                    if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(node.Category.NameString, FilterText, System.Globalization.CompareOptions.IgnoreCase) != -1)
                    {
                        return false;   // preserve this node
                    }
                }

                // derivatives from IElement may be mixeed within [1] [2] [3] fields per policy
                bool searchResultFound = false;
                foreach (var policy in node.Policies)
                {
                    // The per-policy check also applies ShowConfiguredOnly, so with both set a
                    // node survives only through a configured policy that matches the text.
                    if (!ShouldRemove(node.Category, policy))
                    {
                        searchResultFound = true;
                    }
                }
                if (!searchResultFound)
                {
                    return true;    // remove this folder:
                }
            }

            return false;
        }
        /// <summary>
        /// Returns false (keep) on the first match in policy name, help text or presentation, in
        /// that order, each searched only if its flag is set. Matching uses the current culture and
        /// ignores case. With a non-empty FilterText and every flag off, every policy is removed.
        /// ShowConfiguredOnly removes nothing while Storage is null.
        /// </summary>
        internal bool ShouldRemove(Category category, Policy policy)
        {
            if (ShowConfiguredOnly)
            {
                if (Storage != null && Storage.Find(category.Name, policy.Name) == null)
                {
                    return true;
                }
            }

            if (FilterText.Length == 0)
            {
                return false;
            }

            if (SearchInPolicyName)
            {
                // find in GPO settings name
                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(policy.NameString, FilterText, System.Globalization.CompareOptions.IgnoreCase) != -1)
                {
                    return false;   // preserve this node
                }
            }

            if (SearchInHelp)
            {
                // find in GPO help text
                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(policy.ExplainText, FilterText, System.Globalization.CompareOptions.IgnoreCase) != -1)
                {
                    return false;   // preserve this node
                }
            }

            if (SearchInPolicyOptions)
            {
                if (policy.Presentation != null)
                {
                    foreach (var presentationElement in policy.Presentation)
                    {
                        // find in options/presentation text
                        if (presentationElement.ContainsSubString(FilterText))
                        {
                            return false;   // preserve this node
                        }
                    }
                }
            }

            return true;
        }
    }
    /// <summary>
    /// Holds the machine and user roots side by side.
    /// </summary>
    public class Tree
    {
        public TreeNode Machine;
        public TreeNode User;

        public Tree(TreeNode machine, TreeNode user)
        {
            Machine = machine;
            User = user;
        }
    }
}
