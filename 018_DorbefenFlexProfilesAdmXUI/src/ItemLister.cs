/*
 * Orders ListView rows by the text of one chosen column, ignoring case, ascending or descending as
 * set through SortColumn and Order. It also declares a two-method interface for stepping forward
 * and back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    class TemplateBrowserSorter : IComparer
    {
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private CaseInsensitiveComparer ObjectCompare;

        public TemplateBrowserSorter()
        {
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// Both arguments must be ListViewItems with a subitem at SortColumn, or the cast or index
        /// throws. For example, "apple" against "Banana" gives a negative result, which Descending
        /// turns positive.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            int CompareResult;
            ListViewItem ListviewX, ListviewY;
            ListviewX = (ListViewItem)x;
            ListviewY = (ListViewItem)y;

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
                // With SortOrder.None every pair compares equal.
                return 0;
            }
        }

        public int SortColumn
        {
            set            {
                ColumnToSort = value;
            }
            get            {
                return ColumnToSort;
            }
        }
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }
    }

    public interface IEditorParent
    {
        void Next();
        void Previous();
    }
}
