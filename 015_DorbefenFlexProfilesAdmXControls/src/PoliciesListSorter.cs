/*
 * Sorts ListView rows by the case-insensitive text of the sub-item at SortColumn. Order chooses
 * the direction: Descending negates the result, and None, the starting value, reports every pair
 * as equal. Callers set SortColumn and Order before sorting.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    /// <summary>
    /// Compares two ListViewItem rows of the policies list by the text of one sub-item column,
    /// ignoring case, for use as a ListView sorter.
    /// </summary>
    class PoliciesListSorter : IComparer
    {
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private CaseInsensitiveComparer ObjectCompare;

        public PoliciesListSorter()
        {
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(Object x, Object y)
        {
            int CompareResult;
            ListViewItem ListviewX = (ListViewItem)x;
            ListViewItem ListviewY = (ListViewItem)y;

            // Every row needs a sub-item at ColumnToSort; column 0 is the item's own text.
            CompareResult = ObjectCompare.Compare(ListviewX.SubItems[ColumnToSort].Text, ListviewY.SubItems[ColumnToSort].Text);
            if (OrderOfSort == SortOrder.Ascending)
            {
                return CompareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                return (-CompareResult);
            }
            else
            {
                // With SortOrder.None every pair compares as equal, so the comparison gives no
                // order.
                return 0;
            }
        }

        public int SortColumn
        {
            set { ColumnToSort = value; }
            get { return ColumnToSort; }
        }

        public SortOrder Order
        {
            set { OrderOfSort = value; }
            get { return OrderOfSort; }
        }
    }
}
