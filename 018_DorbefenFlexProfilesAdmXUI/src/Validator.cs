/*
 * Checks AdmX template data against a category tree held from construction. HasExternalReferences
 * searches the tree's User branch breadth-first for a category or policy from another file that
 * names one of this template's categories as its parent. AllPoliciesNotSupported reports whether
 * no policy is both supported and under a GPO registry location, gathering reasons along the way.
 */
using System;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.AdmX.Model;
using System.Collections;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    class Validator
    {
        private Tree _tree;

        public Validator(Tree tree)
        {
            _tree = tree;
        }

        public bool HasExternalReferences(AdmX.Model.AdmX admx)
        {
            foreach (string c in admx.Categories.Keys)
            {
                Category cat = admx.Categories[c];
                if (FoundInTree(cat))
                    return true;
            }
            return false;
        }

        private bool FoundInTree(Category category)
        {
            Queue<TreeNode> q = new Queue<TreeNode>();

            q.Enqueue(_tree.User);
            while (q.Count > 0)
            {
                TreeNode n = q.Dequeue();
                // A match needs a category whose file path differs but whose parent name equals
                // this category's name, ignoring case.
                if (n.Category != null && !n.Category.Debug_AdmX_Path.Equals(category.Debug_AdmX_Path, StringComparison.OrdinalIgnoreCase)
                    && n.Category.ParentCategory != null && n.Category.ParentCategory.Equals(category.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                foreach (Policy pol in n.Policies)
                {
                    // A policy whose path ends with this category's file path counts as local and
                    // is skipped.
                    if (!pol.Debug_AdmX_Path.EndsWith(category.Debug_AdmX_Path, StringComparison.OrdinalIgnoreCase)
                        && pol.ParentCategory.Equals(category.Name, StringComparison.OrdinalIgnoreCase)) 
                    {
                        return true;
                    }
                }

                foreach (TreeNode child in n.Children)
                {
                    q.Enqueue(child);
                }
            }

            return false;
        }

        public bool AllPoliciesNotSupported(AdmX.Model.AdmX admx, List<Model.IgnoreReasons> reasons)
        {
            foreach (Policy pol in admx.Policies)
            {
                Model.IgnoreReasons reason = Model.IgnoreReasons.Unknown;
                bool supported = Policy.IsPolicySupported(pol, ref reason);

                bool correctLocation = Policy.AnyKeyInGpoLocation(pol);
                // A wrong location replaces whatever reason IsPolicySupported gave.
                if (correctLocation == false)
                    reason = Model.IgnoreReasons.UnsupportedRegistryLocation;

                // One usable policy ends the scan, so reasons hold only policies seen before it.
                // An empty Policies list yields true.
                if (supported && correctLocation)
                    return false;

                if (!reasons.Contains(reason))
                    reasons.Add(reason);
            }
            return true;
        }
    }
}
