/*
 * Searches a ListView's items and places a search box directly above the list. FindNext resumes
 * after the lowest selected index and clears the old selection. It then scans each item at most
 * once, wrapping around, and selects and scrolls to the first item whose text contains the search
 * string.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    internal class ListViewSearcher : BaseSearcher
    {
        private readonly ListView listView;
        protected override bool HasItemsToSearch => listView.Items.Count > 0;

        private ListViewSearcher(ListView listView, KryptonTextBox searchBox) : base(searchBox)
        {
            this.listView = listView;
        }

        public static ListViewSearcher Create(ListView listView)
        {
            KryptonTextBox searchBox = CreateSearchBox(listView);
            searchBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            searchBox.StateCommon.Border.Color1 = Color.FromArgb(130, 135, 144);
            searchBox.StateCommon.Border.DrawBorders = PaletteDrawBorders.Left | PaletteDrawBorders.Top | PaletteDrawBorders.Right;

            searchBox.Location = listView.Location;
            searchBox.Width = listView.Width;
            searchBox.Height = 25;

            // The list is shortened and moved down by the box's 25-pixel height, so the two share
            // the list's original bounds without overlapping.
            listView.Height -= 25;
            listView.Top += 25;

            // Requires the list to already have a parent control.
            listView.Parent.Controls.Add(searchBox);

            return new ListViewSearcher(listView, searchBox);
        }


        protected override void FindNext(string searchString)
        {
            int itemsCount = listView.Items.Count;
            int firstItem = 0;

            if (listView.SelectedIndices.Count > 0)
            {
                firstItem = itemsCount;

                foreach (int i in listView.SelectedIndices)
                {
                    firstItem = Math.Min(firstItem, i);
                    listView.Items[i].Selected = false;
                }

                // Starts one past the lowest selected index, wrapping: with 5 items and {1, 3}
                // selected the scan starts at 2, and with {4} selected it starts at 0.
                firstItem = ++firstItem % itemsCount;
            }

            var currentItem = firstItem;
            var matchFound = false;

            do
            {
                var item = listView.Items[currentItem];

                if (item.SubItems != null)
                {
                    // In WinForms the first subitem holds the item's own text, so the item label
                    // is checked along with its columns.
                    foreach (var subitem in item.SubItems)
                    {
                        if (!IsMatch(((ListViewItem.ListViewSubItem) subitem).Text, searchString))
                            continue;

                        matchFound = true;
                        break;
                    }
                }
                else
                {
                    matchFound = IsMatch(item.Text, searchString);
                }    

                if (matchFound)
                {
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                    listView.Focus();

                    break;
                }

                // The loop stops once the index wraps back to firstItem, so each item is tested
                // once; with no match the earlier selection stays cleared.
                currentItem = (++currentItem % itemsCount);
            } while (currentItem != firstItem);

            if (!matchFound)
                ShowNotFound();
        }
    }
}
