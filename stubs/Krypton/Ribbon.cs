// Stand-in for the Krypton ribbon, written from its callers in this project: tabs of groups of plain buttons, an application menu and quick-access buttons.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Ribbon
{
    public enum GroupButtonType { Push, Check, DropDown }
    public enum GroupItemSize { Small, Large }
    /// <summary>
    /// Krypton can also put the quick-access bar below the ribbon; this stub has only Above and
    /// Hidden, and Above places the buttons beside the File button.
    /// </summary>
    public enum QATLocation { Above, Hidden }
    public enum RibbonItemAlignment { Center }

    /// <summary>A list that tells its owner when an entry comes or goes.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        readonly Action<int, T> added;
        readonly Action<T> removed;

        internal RibbonCollection(Action<int, T> added, Action<T> removed) { this.added = added; this.removed = removed; }

        public void AddRange(T[] items) { foreach (T item in items) Add(item); }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); added(index, item); }
        protected override void SetItem(int index, T item) { removed(this[index]); base.SetItem(index, item); added(index, item); }
        protected override void RemoveItem(int index) { T item = this[index]; base.RemoveItem(index); removed(item); }
        protected override void ClearItems() { var items = new T[Count]; CopyTo(items, 0); base.ClearItems(); foreach (T item in items) removed(item); }
    }

    internal static class RibbonLayout
    {
        internal static readonly ToolTip Tips = new ToolTip();

        internal static FlowLayoutPanel Flow(FlowDirection direction)
        {
            return new FlowLayoutPanel { FlowDirection = direction, WrapContents = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(1), Padding = new Padding(0) };
        }

        internal static void Place(Control.ControlCollection controls, int index, Control child)
        {
            controls.Add(child);
            controls.SetChildIndex(child, Math.Min(index, controls.Count - 1));
        }

        internal static string Lines(string line1, string line2)
        {
            return string.IsNullOrEmpty(line2) ? line1 ?? "" : (line1 ?? "") + " " + line2;
        }

        internal static void Tip(Control control, string title, string body)
        {
            string text = string.IsNullOrEmpty(title) ? body : string.IsNullOrEmpty(body) ? title : title + "\n" + body;
            Tips.SetToolTip(control, text ?? "");
        }
    }

    /// <summary>The ribbon: the application button and quick-access buttons on top, the tabs below.</summary>
    public class KryptonRibbon : Control, ISupportInitialize
    {
        readonly FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28, WrapContents = false, Padding = new Padding(1) };
        readonly Button appButton = new Button { Text = "File", AutoSize = true, Margin = new Padding(1) };
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly ContextMenuStrip appMenu = new ContextMenuStrip();
        bool minimized;
        QATLocation qatLocation;
        Form keyForm;

        public event EventHandler SelectedTabChanged;
        public event CancelEventHandler AppButtonMenuOpening;

        public KryptonRibbon()
        {
            Dock = DockStyle.Top;
            Height = 150;
            RibbonAppButton = new RibbonAppButtonValues(appButton);
            RibbonStrings = new RibbonStringValues();
            RibbonTabs = new RibbonCollection<KryptonRibbonTab>((i, t) => { t.Ribbon = this; SyncTabs(); }, t => { t.Ribbon = null; SyncTabs(); });
            QATButtons = new RibbonCollection<KryptonRibbonQATButton>((i, b) => { b.Ribbon = this; RibbonLayout.Place(top.Controls, i + 1, b.Button); b.Button.Visible = b.Visible && qatLocation != QATLocation.Hidden; }, b => { b.Ribbon = null; top.Controls.Remove(b.Button); });
            top.Controls.Add(appButton);
            Controls.Add(tabs);
            Controls.Add(top);
            appButton.Click += (s, e) => ShowAppMenu();
            tabs.SelectedIndexChanged += (s, e) => { SelectedTab?.ShowGroups(); SelectedTabChanged?.Invoke(this, EventArgs.Empty); };
        }

        public RibbonCollection<KryptonRibbonTab> RibbonTabs { get; private set; }
        public RibbonCollection<KryptonRibbonQATButton> QATButtons { get; private set; }
        public RibbonAppButtonValues RibbonAppButton { get; private set; }
        public RibbonStringValues RibbonStrings { get; private set; }
        public PaletteMode PaletteMode { get; set; }

        public QATLocation QATLocation
        {
            get { return qatLocation; }
            set { qatLocation = value; foreach (var b in QATButtons) b.Button.Visible = b.Visible && value != QATLocation.Hidden; }
        }

        public KryptonRibbonTab SelectedTab
        {
            get
            {
                foreach (var tab in RibbonTabs)
                    if (tab.Page == tabs.SelectedTab) return tab;
                return null;
            }
            set { if (value != null && tabs.TabPages.Contains(value.Page)) tabs.SelectedTab = value.Page; }
        }

        /// <summary>Minimized: only the tab headers show, not the groups.</summary>
        public bool MinimizedMode
        {
            get { return minimized; }
            // Minimizing only shrinks the ribbon to its tab headers; clicking a tab does not pop
            // its groups up as Krypton's minimized ribbon does.
            set { minimized = value; Height = value ? top.Height + tabs.ItemSize.Height + 6 : 150; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Makes the tab pages the visible tabs, in the order of RibbonTabs.</summary>
        internal void SyncTabs()
        {
            for (int i = tabs.TabPages.Count - 1; i >= 0; i--)
            {
                TabPage page = tabs.TabPages[i];
                bool keep = false;
                foreach (var tab in RibbonTabs) keep |= tab.Page == page && tab.Visible;
                if (!keep) tabs.TabPages.RemoveAt(i);
            }
            int at = 0;
            foreach (var tab in RibbonTabs)
            {
                if (!tab.Visible) continue;
                if (at >= tabs.TabPages.Count || tabs.TabPages[at] != tab.Page)
                {
                    if (tabs.TabPages.Contains(tab.Page)) tabs.TabPages.Remove(tab.Page);
                    tabs.TabPages.Insert(at, tab.Page);
                }
                at++;
            }
            SelectedTab?.ShowGroups();
        }

        /// <summary>
        /// The application menu is a plain context menu with the menu items, then a separator, a
        /// bold heading and the recent documents, instead of Krypton's panel with the recent
        /// documents beside the items; ExtraText and AppButtonMinRecentSize are not used.
        /// </summary>
        void ShowAppMenu()
        {
            var args = new CancelEventArgs();
            AppButtonMenuOpening?.Invoke(this, args);
            if (args.Cancel) return;
            appMenu.Items.Clear();
            RibbonAppButton.AppButtonMenuItems.AddTo(appMenu.Items);
            if (RibbonAppButton.AppButtonRecentDocs.Count > 0)
            {
                appMenu.Items.Add(new ToolStripSeparator());
                var heading = new ToolStripLabel(RibbonStrings.RecentDocuments);
                heading.Font = new Font(heading.Font, FontStyle.Bold);
                appMenu.Items.Add(heading);
                foreach (var doc in RibbonAppButton.AppButtonRecentDocs)
                {
                    KryptonRibbonRecentDoc recent = doc;
                    appMenu.Items.Add(new ToolStripMenuItem(recent.Text, null, (s, e) => recent.PerformClick()) { Tag = recent });
                }
            }
            if (appMenu.Items.Count > 0) appMenu.Show(appButton, new Point(0, appButton.Height));
        }

        /// <summary>Shortcut keys of the ribbon's buttons work anywhere in its form.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (keyForm != null) keyForm.KeyDown -= FormKeyDown;
            keyForm = FindForm();
            if (keyForm == null) return;
            keyForm.KeyPreview = true;
            keyForm.KeyDown += FormKeyDown;
        }

        /// <summary>
        /// Only group buttons are searched, so ShortcutKeys set on quick-access buttons, check
        /// boxes and number boxes never fire here.
        /// </summary>
        void FormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.None) return;
            foreach (var tab in RibbonTabs)
                foreach (var group in tab.Groups)
                    foreach (var container in group.Items)
                        foreach (var button in container.Buttons())
                            if (button.ShortcutKeys == e.KeyData && button.Visible && button.Enabled && group.Visible && tab.Visible)
                            {
                                button.PerformClick();
                                e.Handled = true;
                                return;
                            }
        }
    }

    public class RibbonAppButtonValues
    {
        readonly Button button;
        Image image;

        internal RibbonAppButtonValues(Button button)
        {
            this.button = button;
            AppButtonMenuItems = new KryptonContextMenuItemCollection();
            AppButtonRecentDocs = new RibbonCollection<KryptonRibbonRecentDoc>((i, d) => { }, d => { });
        }

        public KryptonContextMenuItemCollection AppButtonMenuItems { get; private set; }
        public RibbonCollection<KryptonRibbonRecentDoc> AppButtonRecentDocs { get; private set; }
        public Size AppButtonMinRecentSize { get; set; }

        public Image AppButtonImage
        {
            get { return image; }
            set { image = value; button.Image = value == null ? null : new Bitmap(value, new Size(16, 16)); button.TextImageRelation = TextImageRelation.ImageBeforeText; }
        }
    }

    public class RibbonStringValues
    {
        public string RecentDocuments { get; set; } = "Recent Documents";
    }

    /// <summary>One ribbon tab: a tab page showing its groups side by side.</summary>
    public class KryptonRibbonTab : Component
    {
        readonly FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        bool visible = true;
        internal readonly TabPage Page = new TabPage();
        internal KryptonRibbon Ribbon;

        public KryptonRibbonTab()
        {
            Page.Controls.Add(flow);
            Groups = new RibbonCollection<KryptonRibbonGroup>((i, g) => RibbonLayout.Place(flow.Controls, i, g.Box), g => flow.Controls.Remove(g.Box));
        }

        public RibbonCollection<KryptonRibbonGroup> Groups { get; private set; }
        public string Text { get { return Page.Text; } set { Page.Text = value; } }
        public string KeyTip { get; set; }
        public object Tag { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (Ribbon != null) Ribbon.SyncTabs(); }
        }

        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }

        /// <summary>A group may sit in several tabs: the selected tab takes its groups back.</summary>
        internal void ShowGroups()
        {
            for (int i = 0; i < Groups.Count; i++) RibbonLayout.Place(flow.Controls, i, Groups[i].Box);
        }
    }

    /// <summary>A group: its containers in a row above its caption.</summary>
    public class KryptonRibbonGroup : Component
    {
        readonly FlowLayoutPanel items = RibbonLayout.Flow(FlowDirection.LeftToRight);
        readonly Label caption = new Label { AutoSize = true, Anchor = AnchorStyles.None, ForeColor = SystemColors.GrayText };
        bool visible = true;
        internal readonly FlowLayoutPanel Box = RibbonLayout.Flow(FlowDirection.TopDown);

        public KryptonRibbonGroup()
        {
            Box.BorderStyle = BorderStyle.FixedSingle;
            Box.Margin = new Padding(2);
            Box.Controls.Add(items);
            Box.Controls.Add(caption);
            Items = new RibbonCollection<KryptonRibbonGroupContainer>((i, c) => RibbonLayout.Place(items.Controls, i, c.Control), c => items.Controls.Remove(c.Control));
        }

        public RibbonCollection<KryptonRibbonGroupContainer> Items { get; private set; }
        public string TextLine1 { get { return caption.Text; } set { caption.Text = value; } }
        /// <summary>
        /// Image, AllowCollapsed and DialogBoxLauncher are only stored: a group here never
        /// collapses to its image and draws no dialog box launcher, both of which Krypton does.
        /// </summary>
        public Image Image { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Box.Visible = value; } }
        public bool AllowCollapsed { get; set; }
        public bool DialogBoxLauncher { get; set; }
        public string KeyTipGroup { get; set; }
        public string KeyTipDialogLauncher { get; set; }
        public int MinimumWidth { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>Anything placed in a ribbon group; Control is what shows it.</summary>
    public abstract class KryptonRibbonGroupItem : Component
    {
        bool visible = true;
        internal abstract Control Control { get; }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Control.Visible = value; } }
        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }
        internal virtual void SetLarge(bool large) { }
        internal virtual IEnumerable<KryptonRibbonGroupButton> Buttons() { yield break; }
    }

    /// <summary>A holder of items inside a group.</summary>
    public abstract class KryptonRibbonGroupContainer : KryptonRibbonGroupItem
    {
        readonly FlowLayoutPanel flow;

        internal KryptonRibbonGroupContainer(FlowDirection direction, bool large)
        {
            flow = RibbonLayout.Flow(direction);
            Items = new RibbonCollection<KryptonRibbonGroupItem>((i, item) => { item.SetLarge(large); RibbonLayout.Place(flow.Controls, i, item.Control); }, item => flow.Controls.Remove(item.Control));
        }

        internal override Control Control { get { return flow; } }
        public RibbonCollection<KryptonRibbonGroupItem> Items { get; private set; }

        internal override IEnumerable<KryptonRibbonGroupButton> Buttons()
        {
            foreach (var item in Items)
                foreach (var button in item.Buttons()) yield return button;
        }
    }

    /// <summary>Up to three items side by side, with large images.</summary>
    public class KryptonRibbonGroupTriple : KryptonRibbonGroupContainer
    {
        public KryptonRibbonGroupTriple() : base(FlowDirection.LeftToRight, true) { }
        /// <summary>
        /// MinimumSize and ItemAlignment are only stored; the items keep their large layout
        /// whatever they are set to.
        /// </summary>
        public GroupItemSize MinimumSize { get; set; }
        public RibbonItemAlignment ItemAlignment { get; set; }
    }

    /// <summary>Items in lines, one under another, with small images.</summary>
    public class KryptonRibbonGroupLines : KryptonRibbonGroupContainer
    {
        public KryptonRibbonGroupLines() : base(FlowDirection.TopDown, false) { }
        /// <summary>
        /// MaximumSize is only stored; lines always show small images beside their text.
        /// </summary>
        public GroupItemSize MaximumSize { get; set; }
    }

    /// <summary>A ribbon button: a plain Button that raises Click, runs its command, flips when a Check button, opens its menu when a DropDown.</summary>
    public class KryptonRibbonGroupButton : KryptonRibbonGroupItem
    {
        readonly Button button = new Button { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(1), FlatStyle = FlatStyle.Flat };
        readonly CommandLink link;
        string line1 = "", line2 = "", tipTitle, tipBody;
        Image small, large;
        bool enabled = true, isChecked, big;
        GroupButtonType type;

        public event EventHandler Click;

        public KryptonRibbonGroupButton()
        {
            link = new CommandLink(c => Update());
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => PerformClick();
            Update();
        }

        internal override Control Control { get { return button; } }
        internal override void SetLarge(bool large) { big = large; Update(); }
        internal override IEnumerable<KryptonRibbonGroupButton> Buttons() { yield return this; }

        public string TextLine1 { get { return line1; } set { line1 = value ?? ""; Update(); } }
        public string TextLine2 { get { return line2; } set { line2 = value ?? ""; Update(); } }
        public Image ImageSmall { get { return small; } set { small = value; Update(); } }
        public Image ImageLarge { get { return large; } set { large = value; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; Update(); } }
        public GroupButtonType ButtonType { get { return type; } set { type = value; Update(); } }
        public KryptonContextMenu KryptonContextMenu { get; set; }
        public KryptonCommand KryptonCommand { get { return link.Command; } set { link.Command = value; } }
        public string ToolTipTitle { get { return tipTitle; } set { tipTitle = value; RibbonLayout.Tip(button, tipTitle, tipBody); } }
        public string ToolTipBody { get { return tipBody; } set { tipBody = value; RibbonLayout.Tip(button, tipTitle, tipBody); } }
        /// <summary>
        /// KeyTip is only stored: pressing Alt shows no key tips here, unlike Krypton's ribbon.
        /// </summary>
        public string KeyTip { get; set; }
        public Keys ShortcutKeys { get; set; }

        public void PerformClick()
        {
            if (!button.Enabled) return;
            if (type == GroupButtonType.Check)
            {
                if (link.Command != null) link.Command.Checked = !link.Command.Checked;
                else Checked = !Checked;
            }
            if (type == GroupButtonType.DropDown && KryptonContextMenu != null)
            {
                KryptonContextMenu.Show(this, button.PointToScreen(new Point(0, button.Height)));
                return;
            }
            Click?.Invoke(this, EventArgs.Empty);
            link.Execute();
        }

        void Update()
        {
            KryptonCommand command = link == null ? null : link.Command;
            string text1 = command != null && !string.IsNullOrEmpty(command.TextLine1) ? command.TextLine1 : command != null && !string.IsNullOrEmpty(command.Text) ? command.Text : line1;
            string text2 = command != null && !string.IsNullOrEmpty(command.TextLine2) ? command.TextLine2 : line2;
            Image image = big ? (command != null && command.ImageLarge != null ? command.ImageLarge : large) : (command != null && command.ImageSmall != null ? command.ImageSmall : small);
            button.Text = (big ? (string.IsNullOrEmpty(text2) ? text1 : text1 + "\n" + text2) : RibbonLayout.Lines(text1, text2)) + (type == GroupButtonType.DropDown ? " \u25BE" : "");
            button.Image = image;
            button.TextImageRelation = big ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            button.Enabled = command != null ? command.Enabled : enabled;
            bool pressed = type == GroupButtonType.Check && (command != null ? command.Checked : isChecked);
            button.FlatAppearance.BorderSize = pressed ? 1 : 0;
            button.BackColor = pressed ? SystemColors.ControlLight : SystemColors.Control;
        }
    }

    /// <summary>A ribbon check box: a plain CheckBox.</summary>
    public class KryptonRibbonGroupCheckBox : KryptonRibbonGroupItem
    {
        readonly CheckBox box = new CheckBox { AutoSize = true, Margin = new Padding(2) };
        string tipTitle, tipBody;

        public event EventHandler Click;
        public event EventHandler CheckedChanged;

        public KryptonRibbonGroupCheckBox()
        {
            box.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            box.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        internal override Control Control { get { return box; } }
        public string TextLine1 { get { return box.Text; } set { box.Text = value; } }
        public bool Checked { get { return box.Checked; } set { box.Checked = value; } }
        public string ToolTipTitle { get { return tipTitle; } set { tipTitle = value; RibbonLayout.Tip(box, tipTitle, tipBody); } }
        public string ToolTipBody { get { return tipBody; } set { tipBody = value; RibbonLayout.Tip(box, tipTitle, tipBody); } }
        public string KeyTip { get; set; }
        public Keys ShortcutKeys { get; set; }
    }

    /// <summary>A ribbon number box: a plain NumericUpDown.</summary>
    public class KryptonRibbonGroupNumericUpDown : KryptonRibbonGroupItem
    {
        readonly NumericUpDown box = new NumericUpDown { Width = 60, Margin = new Padding(2) };

        public event EventHandler ValueChanged;

        public KryptonRibbonGroupNumericUpDown() { box.ValueChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty); }

        internal override Control Control { get { return box; } }
        public decimal Minimum { get { return box.Minimum; } set { box.Minimum = value; } }
        public decimal Maximum { get { return box.Maximum; } set { box.Maximum = value; } }
        public decimal Value { get { return box.Value; } set { box.Value = value; } }
        public bool Enabled { get { return box.Enabled; } set { box.Enabled = value; } }
        public Size MinimumSize { get { return box.MinimumSize; } set { box.MinimumSize = value; if (value.Width > 0) box.Width = value.Width; } }
        public Size MaximumSize { get { return box.MaximumSize; } set { box.MaximumSize = value; } }
        public string KeyTip { get; set; }
        public Keys ShortcutKeys { get; set; }
    }

    /// <summary>A ribbon label: a plain Label.</summary>
    public class KryptonRibbonGroupLabel : KryptonRibbonGroupItem
    {
        readonly Label label = new Label { AutoSize = true, Margin = new Padding(2) };
        internal override Control Control { get { return label; } }
        public string TextLine1 { get { return label.Text; } set { label.Text = value; } }
    }

    /// <summary>An entry in the application menu's recent list; clicking it raises Click.</summary>
    public class KryptonRibbonRecentDoc : Component
    {
        public event EventHandler Click;
        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public object Tag { get; set; }
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A quick-access button on the ribbon's top line: raises Click and runs its command.</summary>
    public class KryptonRibbonQATButton : Component
    {
        readonly CommandLink link;
        Image image;
        string text = "";
        bool visible = true;
        internal readonly Button Button = new Button { Size = new Size(24, 24), Margin = new Padding(1), FlatStyle = FlatStyle.Flat };
        internal KryptonRibbon Ribbon;

        public event EventHandler Click;

        public KryptonRibbonQATButton()
        {
            link = new CommandLink(c => Update());
            Button.FlatAppearance.BorderSize = 0;
            Button.Click += (s, e) => { if (!Button.Enabled) return; Click?.Invoke(this, EventArgs.Empty); link.Execute(); };
        }

        public Image Image { get { return image; } set { image = value; Update(); } }
        public string Text { get { return text; } set { text = value ?? ""; Update(); } }
        public bool Visible { get { return visible; } set { visible = value; Button.Visible = value && (Ribbon == null || Ribbon.QATLocation != QATLocation.Hidden); } }
        public Keys ShortcutKeys { get; set; }
        public object Tag { get; set; }
        public KryptonCommand KryptonCommand { get { return link.Command; } set { link.Command = value; } }

        void Update()
        {
            KryptonCommand command = link == null ? null : link.Command;
            Image shown = command != null && command.ImageSmall != null ? command.ImageSmall : image;
            Button.Image = shown;
            Button.Text = shown == null ? (command != null ? command.Text : text) : "";
            if (shown == null) Button.Width = Math.Max(24, TextRenderer.MeasureText(Button.Text, Button.Font).Width + 10);
            Button.Enabled = command == null || command.Enabled;
            RibbonLayout.Tip(Button, text, null);
        }
    }
}
