/*
 * Combines a search box and a ListView into a filterable list that runs in one of two modes, fixed
 * at construction. In plain mode the list is virtual: items are matched on the Title of the
 * ManagedApplication in each Tag, sorted, and served by index from filteredItems, which
 * SelectedItems also indexes. In checkbox mode the filtered items are added to the list directly
 * and matched on their Text. Checked Tag strings are kept in a set that survives refiltering.
 * Typing refilters the list; Escape clears the search and focuses the list.
 */
namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Forms;

    using Model;

    public partial class SearchListView : UserControl
    {
        readonly bool isCheckBoxesList;

        readonly ImageList iconList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        readonly List<ListViewItem> items = new List<ListViewItem>();
        readonly List<ListViewItem> filteredItems = new List<ListViewItem>();

        /// <summary>
        /// Held true while FilterCheckBoxesItems rebuilds the list, so CheckBoxesList_ItemCheck
        /// ignores check changes made during reloading.
        /// </summary>
        bool isCheckBoxesListLoading = true;

        public bool IsCheckBoxesDirty { get; set; }

        /// <summary>
        /// Tracks checked state by Tag string, so CheckedItems still includes items hidden by the
        /// current filter.
        /// </summary>
        HashSet<string> checkedItems = new HashSet<string>();

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler SelectionChanged = (e, i) => { };

        public event EventHandler ItemCheck = (e, i) => { };

        public SearchListView(bool isCheckBoxesList = false)
        {
            // Must be set before InitializeComponent, which reads it to choose between virtual
            // mode and checkboxes and to wire the matching handlers.
            this.isCheckBoxesList = isCheckBoxesList;

            InitializeComponent();

            this.list.Columns.Add("Items");
        }

        public void SetControlsText(string searchCueText, string noItemsFoundText)
        {
            this.textSearch.Cue = searchCueText;
            this.textSearch.AccessibleName = Utilities.StripKeyboardShortcutHack(searchCueText);
            this.labelNoItemsFound.Text = noItemsFoundText;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi")]
        public bool MultiSelect { get; set; }

        public ImageList IconList { get { return this.iconList; } }

        /// <summary>
        /// Emptying the search text raises TextChanged, which already refilters; plain mode also
        /// reattaches the icon list and refilters explicitly. The checked-tag set is not cleared
        /// here.
        /// </summary>
        public void Clear()
        {
            this.items.Clear();
            this.textSearch.Text = string.Empty;
            if (!this.list.VirtualMode) this.list.Items.Clear();
            this.labelNoItemsFound.Visible = false;

            if (!this.isCheckBoxesList)
            {
                this.list.SmallImageList = this.iconList;
                this.FilterItems();
            }
        }

        /// <summary>
        /// Appends to the existing items rather than replacing them, so call Clear first to load a
        /// new set. It also copies MultiSelect to the inner list, which SelectAll checks.
        /// </summary>
        public void SetItems(IEnumerable<ListViewItem> listItems)
        {
            this.items.AddRange(listItems);
            this.FilterItems();
            this.SetColumnWidth();
            this.list.MultiSelect = this.MultiSelect;
        }

        void SetColumnWidth()
        {
            if (this.filteredItems.Count > 0) this.list.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        public void FocusSearchBox()
        {
            this.textSearch.Focus();
        }

        public void FocusList()
        {
            this.list.Focus();
        }

        public void SelectAll()
        {
            if (this.list.MultiSelect)
            {
                this.filteredItems.ForEach(item => item.Selected = true);
            }
        }

        /// <summary>
        /// Maps each selected list index into filteredItems, so the indices are only valid for the
        /// current filter.
        /// </summary>
        public IList<ListViewItem> SelectedItems
        {
            get
            {
                var selectedItems = new List<ListViewItem>();

                foreach (int selectedIndex in this.list.SelectedIndices)
                {
                    selectedItems.Add(this.filteredItems[selectedIndex]);
                }

                return selectedItems;
            }
        }

        /// <summary>
        /// Empty search text keeps every item; otherwise an item stays when getItemText contains
        /// the text, ignoring case, so "note" keeps "Notepad". The result is always sorted by item
        /// Text, whatever getItemText matched on.
        /// </summary>
        void FilterItems(Func<ListViewItem, string> getItemText)
        {
            this.filteredItems.Clear();

            if (string.IsNullOrEmpty(this.textSearch.Text))
            {
                this.filteredItems.AddRange(this.items);
            }
            else
            {
                this.filteredItems.AddRange(this.items.FindAll(item => getItemText(item).IndexOf(this.textSearch.Text, StringComparison.CurrentCultureIgnoreCase) > -1));
            }

            this.filteredItems.Sort((lvi1, lvi2) => string.Compare(lvi1.Text, lvi2.Text, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Selection is cleared first because the old indices would point at different items once
        /// filteredItems changes. VirtualListSize then limits RetrieveVirtualItem to indices that
        /// exist.
        /// </summary>
        void FilterItems()
        {
            this.list.SelectedIndices.Clear();
            this.FilterItems(item => ((ManagedApplication)item.Tag).Title);
            this.list.VirtualListSize = this.filteredItems.Count;
            this.labelNoItemsFound.Visible = this.filteredItems.Count == 0;
        }

        private void textSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.textSearch.Text = string.Empty;
                this.list.Focus();
            }
        }

        private void textSearch_TextChanged(object sender, EventArgs e)
        {
            if (this.isCheckBoxesList)
            {
                this.FilterCheckBoxesItems();
            }
            else
            {
                this.FilterItems();
            }
        }

        /// <summary>
        /// Leaves e.Item unset for indices outside filteredItems.
        /// </summary>
        private void list_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex >= 0 && e.ItemIndex < this.filteredItems.Count)
            {
                e.Item = this.filteredItems[e.ItemIndex];
            }
        }

        /// <summary>
        /// Turns a selected range into explicit indices: StartIndex 2 and EndIndex 4 select 2, 3
        /// and 4 and drop any earlier selection. Ranges past the end of filteredItems are ignored.
        /// </summary>
        private void list_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            if (this.list.VirtualMode && e.IsSelected && e.EndIndex < this.filteredItems.Count)
            {
                this.list.SelectedIndices.Clear();

                for (var i = e.StartIndex; i <= e.EndIndex; i++)
                {
                    this.list.SelectedIndices.Add(i);
                }

                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void list_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Resets the control through Clear and marks it clean, then records the Tag string of each
        /// pre-checked item before the first filter pass. Items whose Tag is not a string are shown
        /// but never tracked.
        /// </summary>
        public void SetCheckBoxesItems(List<ListViewItem> checkBoxesItems)
        {
            this.Clear();

            this.IsCheckBoxesDirty = false;
            this.items.AddRange(checkBoxesItems);
            foreach (var checkedItem in checkBoxesItems.Where(i => i.Checked))
            {
                if (checkedItem.Tag is string)
                {
                    this.checkedItems.Add(checkedItem.Tag as string);
                }
            }

            this.FilterCheckBoxesItems();
            this.FocusList();
        }

        public List<string> CheckedItems
        {
            get
            {
                // Returns a copy, so callers cannot change the tracked set.
                return new List<string>(this.checkedItems);
            }
        }

        void FilterCheckBoxesItems()
        {
            this.isCheckBoxesListLoading = true;

            this.list.Items.Clear();
            this.FilterItems(item => item.Text);

            this.labelNoItemsFound.Visible = this.filteredItems.Count == 0;
            if (this.filteredItems.Count > 0)
            {
                this.list.Items.AddRange(this.filteredItems.ToArray());
                this.list.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            else
            {
                this.labelNoItemsFound.BringToFront();
            }

            this.isCheckBoxesListLoading = false;
        }

        void CheckBoxesList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // If we are (re)loading the list, just ignore the changes.
            if (this.isCheckBoxesListLoading)
            {
                return;
            }

            // Indexes list.Items directly, which works because checkbox mode never uses virtual
            // mode.
            var itemTag = this.list.Items[e.Index].Tag as string;
            if (itemTag == null)
            {
                return;
            }

            // Any state other than Checked, including Indeterminate, removes the tag.
            if (e.NewValue == CheckState.Checked)
            {
                this.checkedItems.Add(itemTag);
            }
            else
            {
                this.checkedItems.Remove(itemTag);
            }

            this.IsCheckBoxesDirty = true;
            this.ItemCheck(this, EventArgs.Empty);
        }

        void ClearCheckboxesItemsSelection()
        {
            this.list.SelectedItems.Clear();
            this.list.Refresh();
            this.FocusList();
        }
    }
}
