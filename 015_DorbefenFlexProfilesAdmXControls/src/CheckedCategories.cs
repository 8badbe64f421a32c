/*
 * Holds the category selection that the tree edits, as a plain list of entries, each with a
 * category name, an AdmX label and a configured flag stored in the field named Checked. Name
 * lookups scan the list in order and ignore case. Add does not check for duplicates, so callers
 * guard with ContainsKey.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public class CheckedCategory
    {
        public string CategoryName;
        public string AdmX;
        /// <summary>
        /// Set from the isConfigured argument; being in the list already counts as checked.
        /// </summary>
        public bool Checked;
    }

    public class CheckedCategories : List<CheckedCategory>
    {
        public void Add(string admxFile, string categoryName, bool isConfigured)
        {
            CheckedCategory c = new CheckedCategory();
            c.AdmX = admxFile;
            c.CategoryName = categoryName;
            c.Checked = isConfigured;

            Add(c);
        }

        /// <summary>
        /// Removes only the first entry whose name matches, and does nothing when no entry matches.
        /// </summary>
        public void Remove(string categoryName)
        {
            CheckedCategory n = FindByName(categoryName);
            if (n != null)
            {
                Remove(n);
            }
        }

        public bool ContainsKey(string categoryName)
        {
            if (FindByName(categoryName) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for an entry that exists and has its flag set.
        /// </summary>
        public bool IsConfigured(string categoryName)
        {
            CheckedCategory n = FindByName(categoryName);
            return (n != null && n.Checked == true) ? true : false;
        }

        private CheckedCategory FindByName(string categoryName)
        {
            foreach(CheckedCategory n in this)
            {
                if (n.CategoryName.Equals(categoryName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }

            return null;
        }
    }
}
