using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Helper class to create the "tree" which is the heirachy of categories which an
    /// set of ADMX and ADML files represents.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Create the tree from the supplied files.
        /// </summary>
        /// <param name="templates">Store and localisation templates</param>
        public static TreeNode CreatePolicyTree(List<Dorbefen.FlexProfiles.AdmX.Templates.ITemplate> templates)
        {
            // Convert to models.
            List<AdmX> admxs = new List<AdmX>();
            foreach (var template in templates)
                admxs.Add(new AdmX(template));

            // The steps must run in this order: the tree is built first, paths are assigned to it,
            // then policies copy those paths from their parent nodes.
            TreeNode root = BuildTree(admxs);

            ResolveHierarchy(root);

            AssignPolicies(root, admxs);

            return root;
        }

        /// <summary>
        /// Create the data tree from the supplied ADMX and ADML files.
        /// </summary>
        /// <param name="templates">Representative object from which the ADMX and
        /// ADML files can be obtained.</param>
        public static Tree CreateTree(List<Dorbefen.FlexProfiles.AdmX.Templates.ITemplate> templates)
        {
            // Convert to models.
            List<AdmX> admxs = new List<AdmX>();
            foreach (var template in templates)
                admxs.Add(new AdmX(template));
            
            TreeNode root = BuildTree(admxs);

            ResolveHierarchy(root);

            AssignPolicies(root, admxs);

            // Returns machine and user trees instead of the combined root that CreatePolicyTree
            // returns.
            return SplitTree(root);
        }

        // Filter takes [category name][policy object] and
        // returns [true=remove] [false=leave].
        private static void RecursivePruneTree(TreeNode node, Model.TreeFilter filter)
        {
            List<TreeNode> childrensChildrenToDelete = new List<TreeNode>();

            // Removals are gathered first and applied afterwards, because the collection cannot
            // change while it is enumerated.
            foreach (TreeNode child in node.Children)
            {
                if (ShouldPrune(child, filter))
                    childrensChildrenToDelete.Add(child);
            }

            while (childrensChildrenToDelete.Count > 0)
            {
                node.Children.Remove(childrensChildrenToDelete[0]);
                childrensChildrenToDelete.RemoveAt(0);
            }

            // Only surviving children are visited, so a removed subtree is never filtered further.
            foreach (var child in node.Children)
                RecursivePruneTree(child, filter);

            // and prune this nodes policies!
            {
                List<Model.Policy> policiesToDelete = new List<Policy>();
                foreach (var policy in node.Policies)
                {
                    // Policies are filtered with the node's category after its children have been
                    // handled.
                    if (filter.ShouldRemove(node.Category, policy))
                        policiesToDelete.Add(policy);
                }
                while (policiesToDelete.Count > 0)
                {
                    node.Policies.Remove(policiesToDelete[0]);
                    policiesToDelete.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Determine if the given node (and its children) should be pruned (removed
        /// from the tree).
        /// </summary>
        // To prune a node, the node itself and all its children must fail,
        // even though wereas the childrens children might be acceptable.
        // I.e we could  have A->B->(C,D) where C or D is acceptable but
        // B itself isn't and A certainly isn't but it the children are
        // acceptable we cannot prune - even though we strictly should
        static bool ShouldPrune(TreeNode node, TreeFilter filter)
        {
            // A node with no children passes this test, so only the filter decides for leaves.
            bool allChildrensChildrenPrunable = true;

            foreach (var child in node.Children)
            {
                if (ShouldPrune(child, filter) == false)
                {
                    allChildrensChildrenPrunable = false;
                    break;
                }
            }

            if (allChildrensChildrenPrunable == false)
                return false;

            // A node is pruned only when every descendant is prunable and the filter rejects the
            // node itself.
            return filter.ShouldRemove(node);
        }

        public static TreeNode PruneTree(TreeNode root, TreeFilter filter)
        {
            // Pruning works on a copy so the caller's tree stays intact.
            var clonedRoot = TreeNode.Clone(root);
            RecursivePruneTree(clonedRoot, filter);

            return clonedRoot;
        }
        
        /// <summary>
        /// Resolve the path and human readable paths in a tree.
        /// </summary>
        private static void ResolveHierarchy(TreeNode root)
        {
            // Start from the "root" used its not an actual object.
            root.Path = "";
            Queue<TreeNode> toResolve = new Queue<TreeNode>();
            toResolve.Enqueue(root);

            while (toResolve.Count > 0)
            {
                TreeNode currentNode = toResolve.Dequeue();
                foreach (var child in currentNode.Children)
                {
                    // Breadth-first order guarantees a parent's path is set before its children
                    // read it.
                    child.Path = currentNode.Path + "/" + child.Category.Name;
                    // The root's PathHumanReadable is never assigned here, so human-readable paths
                    // start from whatever value the root already holds.
                    child.PathHumanReadable = currentNode.PathHumanReadable + "/" + child.Category.NameString;
                    toResolve.Enqueue(child);
                }
            }
        }

        private static TreeNode CreateOrphanedNode()
        {
            
            // Create a fake XmlNode - this is as sort of hack, but Category requires xml
            // to initialize it, there's a few ways of doing that though. Updating it to
            // not use an XmlNode would be a better way though as we don't need it for the
            // fake entry.
            XmlDocument xmlDocument = new XmlDocument();
            XmlNode n1 = xmlDocument.CreateNode(System.Xml.XmlNodeType.Element, "category", "");

            // Attribute: displayName
            XmlAttribute attrib = xmlDocument.CreateAttribute("displayName");
            attrib.Value = "Orphaned Policies";
            n1.Attributes.Append(attrib);
            // Attribute: explainText
            attrib = xmlDocument.CreateAttribute("explainText");
            attrib.Value = "Orphaned Policies - No parent categories can be found";
            n1.Attributes.Append(attrib);
            // Attribute: name
            attrib = xmlDocument.CreateAttribute("name");
            // The name resolves to nothing else and has no namespace prefix, so lookups of
            // "Orphaned" find this node.
            attrib.Value = "Orphaned";
            n1.Attributes.Append(attrib);

            // No namespace resolution or resource lookup is applied, so NameString is set from the
            // raw name below.
            Category category = new Category(xmlDocument, "Orphaned", n1);
            category.LocalizeOrphanedStrings();

            // Category nodes are keyed by their category; this one has no source file.
            return new TreeNode(null, category);
        }

        // SupportedOn can be defined either in the same file (.admx) as the category
        // or a separate file (.adml). In this case, map the name of the supported
        // on string entry to its own autogenerated entry (i.e. it won't be the same
        // as the one over another settings) the localized string.
        private static void AssignPolicies(TreeNode root, List<AdmX> files)
        {
            // Enumerate all supportOn tables by name.
            var supportedOnDefinitions = new Dictionary<SupportedOnTable, AdmL>();
            // Keyed by table instance, so each file's table maps to that file's own resource file.
            foreach (var file in files)
            {
                // Check for supportOnTables but only those accessible
                // globally - ones only accessible locally are always fully resolved
                // (i.e. their lists can be applied with knowledge only of the adml
                // so can be accessed without having to be localized).
                if (file.SupportedOn != null)
                    supportedOnDefinitions[file.SupportedOn] = file.AdmL;
            }

            // Find the "system" category where orphaned policies go
            var orphanage = Model.TreeNode.Find(root, "Orphaned");

            // Assign nested policies to the right tree locations
            foreach (var file in files)
            {
                foreach (var policy in file.Policies)
                {
                    // Find the parent category based on the name.
                    var parentCategory = Model.TreeNode.Find(root, policy.ParentCategory);
                    if (parentCategory != null)
                    {
                        policy.PathToRootCategory = parentCategory.Path;
                        policy.PathToRootCategoryHumanReadable = parentCategory.PathHumanReadable;
                        parentCategory.Policies.Add(policy);
                    }
                    // The supportedOn name and definition can be in a different file. Resolve
                    // those now.
                    if (policy.ExternallyDefinedSupportedOn)
                    {
                        // Runs even for unplaced policies, so their supportedOn text is still
                        // resolved.
                        policy.ResolveExternalSupportedOn(supportedOnDefinitions);
                    }
                }
            }
        }

        private static TreeNode BuildTree(List<Model.AdmX> files)
        {
            // Add all categories
            Model.TreeNode root = new TreeNode(null, null);
            
            // The orphanage is added first so categories with unknown parents have somewhere to
            // go.
            TreeNode orphanage = CreateOrphanedNode();
            root.Children.Add(orphanage);

            foreach (var file in files)
            {
                foreach (Model.Category category in file.Categories.Values)
                {
                    // Windows literally means every single policy definition file to be mixed up into the same namespace,
                    // for some reason. MS then goes so far as to completely screw over one single preference namespace and
                    // recreates themselves, copying the schema with identical names just happening to be in a different
                    // namespace. We can't actually support that cleanly so its dirty hacks time.
                    
                    // To reduce the chances of missing categories I am only using category.Name which the unique key
                    // understood by the policy definition files (e.g. not namespace specific)
                    if (Model.TreeNode.Find(root, category.Name) == null)
                    {
                        Model.TreeNode categoryNode = new Model.TreeNode(file, category);

                        // Semi-stateful recursively check for #new# category
                        // child nodes already in the tree, and move them if and
                        // only if they are in the correct location.
                        {
                            TreeNode previouslyDefinedNode;

                            Queue<TreeNode> nodes = new Queue<TreeNode>();
                            nodes.Enqueue(root);
                            while (nodes.Count > 0)
                            {
                                TreeNode current = nodes.Dequeue();

                                foreach (TreeNode n in current.Children)
                                {
                                    // Check for this node being a named parent partent we need for the new category.
                                    if (!string.IsNullOrEmpty(n.Category.ParentCategory) && n.Category.ParentCategory.Equals(categoryNode.Category.Name, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Its there, bring it over to its new parent
                                        categoryNode.Children.Add(n);
                                        // A moved node is not enqueued, so its own subtree is
                                        // carried along intact.
                                        continue;
                                    }
                                    nodes.Enqueue(n);
                                }

                                // Since we can't Remove in the foreach we iterate again and do
                                // nested foreach - yuck.
                                foreach (var n in categoryNode.Children)
                                    current.Children.Remove(n);
                            }

                            // See whats the category is appropriate for this category - this way we preserve the existing
                            // heirachical positioning of things.
                            previouslyDefinedNode = Model.TreeNode.Find(root, categoryNode.Category.ParentCategory);
                           
                            if (previouslyDefinedNode != null)
                                previouslyDefinedNode.Children.Add(categoryNode);
                            else
                            {
                                // A category with no parent goes to the root; one with an
                                // unresolved parent goes to the orphanage.
                                if (string.IsNullOrEmpty(categoryNode.Category.ParentCategory))
                                    root.Children.Add(categoryNode);
                                else
                                    orphanage.Children.Add(categoryNode);
                            }
                        }
                    }

                }
            }

            return root;
        }
        static Tree SplitTree(TreeNode root)
        {
            TreeNode user = new TreeNode(null, null);
            TreeNode machine = new TreeNode(null, null);

            // Each top-level node is split separately; the original root itself is never copied.
            foreach (TreeNode node in root.Children)
                SplitTreeNode(node, user, machine);

            return new Tree(machine, user);
        }
        static void SplitTreeNode(TreeNode node, TreeNode user, TreeNode machine)
        {
            // If the node has any machine or user policy, clone it and put it into whichever category
            // can use it.
            
            TreeNode machineClone=null;
            TreeNode userClone=null;

            // A null side means the parent was not copied to that side, so none of its descendants
            // are either.
            if (machine != null && TreeNode.ContainsMachinePolicies(node))
            {
                // Copy and strip out whatever is not applicable
                machineClone = TreeNode.CloneShallow(node);
                // The machine copy drops "User" policies, and the user copy below drops "Machine"
                // policies.
                machineClone.StripPolicies("User");
                // Add to the tree
                machine.Children.Add(machineClone);
            }
            if (user != null && TreeNode.ContainsUserPolicies(node))
            {
                // Copy and strip out whatever is not applicable
                userClone = TreeNode.CloneShallow(node);
                userClone.StripPolicies("Machine");
                // Add to the tree
                user.Children.Add(userClone);
            }

            // If neither side has a category item, then no
            // child items are expected so don't even attempt to move
            // the children.
            if (machineClone==null && userClone==null)
                return;

            // Copy the items into each "new" structure.
            foreach (TreeNode child in node.Children)
                SplitTreeNode(child, userClone, machineClone);
        }
    }
}
