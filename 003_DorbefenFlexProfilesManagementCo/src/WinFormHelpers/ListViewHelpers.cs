/*
 * Sorting and selection-stepping helpers for ListView items. Sort sets the list's sort order and
 * returns a case-insensitive column comparer. The next and previous helpers share Select, which
 * moves the selection, focus and scroll position to a neighbouring index.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public static class ListViewHelpers
    {
        /// <summary>
        /// Sorts by the text of a column, ignoring case.
        /// </summary>
        public static IComparer Sort(ListView listView, int column, bool ascending)
        {
            listView.Sorting = ascending ? SortOrder.Ascending : SortOrder.Descending;
            // direction flips the sign of every comparison, so descending returns -1 times the
            // ascending result.
            return new ColumnComparer(column, ascending ? 1 : -1);
        }

        public static bool IsFirstItem(ListViewItem item)
        {
            return item.Index == 0;
        }

        public static bool IsLastItem(ListViewItem item)
        {
            // The item must belong to a list, since item.ListView supplies the count.
            return item.Index == item.ListView.Items.Count - 1;
        }

        public static bool SelectNextItem(ListViewItem item)
        {
            return Select(item, item.Index + 1);
        }

        public static bool SelectPreviousItem(ListViewItem item)
        {
            return Select(item, item.Index - 1);
        }

        private static bool Select(ListViewItem item, int index)
        {
            ListView listView = item.ListView;
            // Out of range returns false and leaves the selection as it is; for example,
            // SelectNextItem on the last of five items asks for index 5.
            if (index < 0 || index >= listView.Items.Count)
            {
                return false;
            }
            // Clearing first leaves exactly one item selected, even in a multi-select list.
            listView.SelectedItems.Clear();
            ListViewItem selected = listView.Items[index];
            selected.Selected = selected.Focused = true;
            selected.EnsureVisible();
            return true;
        }

        private class ColumnComparer : IComparer
        {
            private readonly int column;
            private readonly int direction;

            public ColumnComparer(int column, int direction)
            {
                this.column = column;
                this.direction = direction;
            }

            public int Compare(object x, object y)
            {
                return direction * string.Compare(Text(x), Text(y), StringComparison.CurrentCultureIgnoreCase);
            }

            private string Text(object item)
            {
                var subItems = ((ListViewItem)item).SubItems;
                // An item with fewer sub items than the column compares as empty text, so it sorts
                // first ascending and last descending.
                return column < subItems.Count ? subItems[column].Text : string.Empty;
            }
        }
    }
}
