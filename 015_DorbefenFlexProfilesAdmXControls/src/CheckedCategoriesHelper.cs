/*
 * Null-safe queries over a CheckedCategories list for the tree: a missing list or an unlisted name
 * gives false or Unchecked.
 */
namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    class CheckedCategoriesHelper
    {
        public static bool IsCategoryConfigured(CheckedCategories categories, string categoryName)
        {
            if (categories == null)
            {
                return false;
            }

            if (categories.ContainsKey(categoryName) == false)
            {
                return false;
            }

            return categories.IsConfigured(categoryName) ? true : false;
        }

        /// <summary>
        /// Membership alone means Checked. This never returns Partial; the tree derives mixed
        /// states itself.
        /// </summary>
        public static CheckedType IsCategoryChecked(CheckedCategories categories, string categoryName)
        {
            if (categories == null)
            {
                return CheckedType.Unchecked;
            }

            if (categories.ContainsKey(categoryName) == false)
            {
                return CheckedType.Unchecked;
            }

            return CheckedType.Checked;
        }
    }
}
