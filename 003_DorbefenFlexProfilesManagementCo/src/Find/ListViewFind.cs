/*
 * Adds a find box above a ListView and searches every column of its items. Each search starts
 * after the current selection, wraps round, and selects the first matching item. Create takes the
 * top 25 pixels of the list's area for the box and shrinks the list by the same amount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.Find
{
    internal class ListViewFind : BaseFind
    {
        private readonly ListView listView;

        private ListViewFind(ListView listView, KryptonTextBox findBox) : base(findBox)
        {
            this.listView = listView;
        }

        public static ListViewFind Create(ListView listView)
        {
            var findBox = CreateFindBox(listView);
            findBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            findBox.StateCommon.Border.Color1 = Color.FromArgb(130, 135, 144);
            findBox.StateCommon.Border.DrawBorders = PaletteDrawBorders.Top | PaletteDrawBorders.Left | PaletteDrawBorders.Right;
            findBox.Location = listView.Location;
            findBox.Width = listView.Width;
            findBox.Height = 25;

            // hack: listView can't be anchored like the textBox because it breaks the layout
            listView.Height -= 25;
            listView.Top += 25;
            listView.Parent.Controls.Add(findBox);
            return new ListViewFind(listView, findBox);
        }

        protected override bool HasItemsToProcess { get { return listView.Items.Count != 0; } }

        /// <summary>
        /// Any selection is cleared, and the search starts one past the lowest selected index, or
        /// at 0 when nothing is selected. For example, with 5 items and item 4 selected, the start
        /// is (4+1)%5 = 0. Count is non-zero here, because the Next button is enabled only when
        /// HasItemsToProcess is true.
        /// </summary>
        protected override void FindNext(string findWhat)
        {
            var count = listView.Items.Count;
            var startIndex = 0;
            if (listView.SelectedIndices.Count > 0)
            {
                startIndex = count;
                foreach (int selectedIndex in listView.SelectedIndices)
                {
                    startIndex = Math.Min(startIndex, selectedIndex);
                    listView.Items[selectedIndex].Selected = false;
                }
                startIndex = (startIndex + 1) % count;
            }

            int i = startIndex;
            bool isMatch = false;
            do
            {
                var item = listView.Items[i];
                // SubItems includes the item's own text as its first entry, so the first column is
                // searched as well.
                if (item.SubItems != null)
                {
                    foreach (var subItem in item.SubItems)
                    {
                        if (IsMatch(((ListViewItem.ListViewSubItem)subItem).Text, findWhat))
                        {
                            isMatch = true;
                            break;
                        }
                    }
                }
                else isMatch = IsMatch(item.Text, findWhat);

                if (isMatch)
                {
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                    listView.Focus();
                    break;
                }
                // Each item is visited once; the loop ends on reaching the start index again.
                i = (i + 1) % count;
            }
            while (i != startIndex);
            // After a full cycle without a match, the earlier selection stays cleared.
            if (!isMatch) ShowNotFound();
        }
    }
}
