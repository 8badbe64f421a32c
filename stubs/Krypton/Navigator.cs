// Stand-in for the Krypton navigator, written from its callers in this project: a TabControl whose pages are its visible KryptonPages.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public enum ButtonDisplayLogic { None }
    public enum CloseButtonAction { None }
    public enum ButtonDisplay { Hide }

    /// <summary>The navigator's own buttons (close, context, next, previous): settings kept, no buttons drawn.</summary>
    public class NavigatorButtonValues
    {
        public ButtonDisplayLogic ButtonDisplayLogic { get; set; }
        public CloseButtonAction CloseButtonAction { get; set; }
        public ButtonDisplay CloseButtonDisplay { get; set; }
        public ButtonSpecAny CloseButton { get; } = new ButtonSpecAny();
        public ButtonSpecAny ContextButton { get; } = new ButtonSpecAny();
        public ButtonSpecAny NextButton { get; } = new ButtonSpecAny();
        public ButtonSpecAny PreviousButton { get; } = new ButtonSpecAny();
    }

    public class NavigatorBarValues
    {
        public TabStyle TabStyle { get; set; }
    }

    public class NavigatorHeaderValues
    {
        public ContentValues HeaderValuesPrimary { get; } = new ContentValues();
        public ContentValues HeaderValuesSecondary { get; } = new ContentValues();
    }

    public class KryptonPageEventArgs : EventArgs
    {
        /// <summary>
        /// The index argument is dropped, so these args carry no Index, unlike Krypton's, which
        /// report the page's position.
        /// </summary>
        public KryptonPageEventArgs(KryptonPage page, int index) { Item = page; }
        public KryptonPage Item { get; private set; }
    }

    /// <summary>A tab page; while not Visible its tab is left out of the navigator.</summary>
    public class KryptonPage : TabPage, ISupportInitialize
    {
        bool visible = true;
        internal KryptonNavigator Navigator;

        public new bool Visible
        {
            get { return visible; }
            set { visible = value; if (Navigator != null) Navigator.SyncTabs(); }
        }

        public string UniqueName { get; set; }
        public string ToolTipTitle { get; set; }
        public bool LastVisibleSet { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonPageCollection : Collection<KryptonPage>
    {
        readonly KryptonNavigator owner;

        internal KryptonPageCollection(KryptonNavigator owner) { this.owner = owner; }

        public void AddRange(KryptonPage[] pages) { foreach (var page in pages) Add(page); }

        protected override void InsertItem(int index, KryptonPage item) { base.InsertItem(index, item); item.Navigator = owner; owner.SyncTabs(); }
        protected override void SetItem(int index, KryptonPage item) { this[index].Navigator = null; base.SetItem(index, item); item.Navigator = owner; owner.SyncTabs(); }
        protected override void RemoveItem(int index) { this[index].Navigator = null; base.RemoveItem(index); owner.SyncTabs(); }
        protected override void ClearItems() { foreach (var page in this) page.Navigator = null; base.ClearItems(); owner.SyncTabs(); }
    }

    /// <summary>Shows its visible pages as tabs and raises Selected when one is chosen.</summary>
    public class KryptonNavigator : TabControl, ISupportInitialize
    {
        public new event EventHandler<KryptonPageEventArgs> Selected;

        public KryptonNavigator() { Pages = new KryptonPageCollection(this); }

        public KryptonPageCollection Pages { get; private set; }

        public KryptonPage SelectedPage
        {
            get { return SelectedTab as KryptonPage; }
            set { if (value != null && TabPages.Contains(value)) SelectedTab = value; }
        }

        public NavigatorButtonValues Button { get; } = new NavigatorButtonValues();
        public NavigatorBarValues Bar { get; } = new NavigatorBarValues();
        public NavigatorHeaderValues Header { get; } = new NavigatorHeaderValues();
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Makes the tabs the visible pages, in the order of Pages.</summary>
        internal void SyncTabs()
        {
            SuspendLayout();
            for (int i = TabPages.Count - 1; i >= 0; i--)
            {
                var page = TabPages[i] as KryptonPage;
                if (page == null || !Pages.Contains(page) || !page.Visible) TabPages.RemoveAt(i);
            }
            int at = 0;
            foreach (var page in Pages)
            {
                if (!page.Visible) continue;
                if (at >= TabPages.Count || TabPages[at] != page)
                {
                    if (TabPages.Contains(page)) TabPages.Remove(page);
                    TabPages.Insert(at, page);
                }
                at++;
            }
            ResumeLayout();
        }

        protected override void OnSelected(TabControlEventArgs e)
        {
            base.OnSelected(e);
            var page = e.TabPage as KryptonPage;
            if (page == null) return;
            Selected?.Invoke(this, new KryptonPageEventArgs(page, Pages.IndexOf(page)));
        }
    }
}
