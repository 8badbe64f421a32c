// Stand-in for the Krypton toolkit, written from its callers in this project: context menus shown as a plain ContextMenuStrip.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public class KryptonContextMenuCollection : Collection<KryptonContextMenuItemBase>
    {
        public void AddRange(KryptonContextMenuItemBase[] items) { foreach (var item in items) Add(item); }

        internal void AddTo(ToolStripItemCollection target)
        {
            foreach (var item in this)
                if (item.Visible) item.AddTo(target);
        }
    }

    public class KryptonContextMenuItemCollection : KryptonContextMenuCollection { }

    public abstract class KryptonContextMenuItemBase : Component
    {
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        internal abstract void AddTo(ToolStripItemCollection target);
    }

    /// <summary>A menu; its items are laid into a ContextMenuStrip each time it opens.</summary>
    public class KryptonContextMenu : Component
    {
        internal readonly ContextMenuStrip Strip = new ContextMenuStrip();

        public event CancelEventHandler Opening;
        public event EventHandler Closed;

        public KryptonContextMenu()
        {
            Items = new KryptonContextMenuCollection();
            Strip.Opening += (s, e) =>
            {
                var args = new CancelEventArgs();
                Opening?.Invoke(this, args);
                Strip.Items.Clear();
                if (!args.Cancel) Items.AddTo(Strip.Items);
                e.Cancel = args.Cancel || Strip.Items.Count == 0;
            };
            Strip.Closed += (s, e) => Closed?.Invoke(this, EventArgs.Empty);
        }

        public KryptonContextMenu(IContainer container) : this() { container.Add(this); }

        public KryptonContextMenuCollection Items { get; private set; }
        public PaletteMode PaletteMode { get; set; }
        public object Caller { get; private set; }
        public object Tag { get; set; }

        public bool Show(object caller, Point screenPt)
        {
            Caller = caller;
            Strip.Show(screenPt);
            return Strip.Visible;
        }

        public bool Show(Point screenPt) { return Show(null, screenPt); }

        public bool Show(object caller) { return Show(caller, Cursor.Position); }

        public void Close() { Strip.Close(); }
        public void Close(ToolStripDropDownCloseReason reason) { Strip.Close(reason); }
    }

    /// <summary>A block of items shown together.</summary>
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItems() { Items = new KryptonContextMenuItemCollection(); }
        public KryptonContextMenuItems(KryptonContextMenuItemBase[] children) : this() { Items.AddRange(children); }

        public KryptonContextMenuItemCollection Items { get; private set; }
        public bool ImageColumn { get; set; }
        internal override void AddTo(ToolStripItemCollection target) { Items.AddTo(target); }
    }

    /// <summary>A menu entry: clicking it raises Click and runs its command; its own Items make a sub-menu.</summary>
    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        readonly CommandLink link = new CommandLink(c => { });
        bool isChecked;

        public event EventHandler Click;
        public event EventHandler CheckedChanged;

        public KryptonContextMenuItem() { Items = new KryptonContextMenuCollection(); }
        public KryptonContextMenuItem(string text) : this() { Text = text; }
        public KryptonContextMenuItem(string text, EventHandler clickHandler) : this(text) { if (clickHandler != null) Click += clickHandler; }
        public KryptonContextMenuItem(string text, Image image, EventHandler clickHandler) : this(text, clickHandler) { Image = image; }

        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public Image Image { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool Enabled { get; set; } = true;
        public bool CheckOnClick { get; set; }
        public bool AutoClose { get; set; } = true;
        public Keys ShortcutKeys { get; set; }
        public KryptonContextMenuCollection Items { get; private set; }
        public KryptonCommand KryptonCommand { get { return link.Command; } set { link.Command = value; } }

        public bool Checked
        {
            get { return isChecked; }
            set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, EventArgs.Empty); }
        }

        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        public void PerformClick()
        {
            if (CheckOnClick) Checked = !Checked;
            Click?.Invoke(this, EventArgs.Empty);
            link.Execute();
        }

        internal override void AddTo(ToolStripItemCollection target)
        {
            KryptonCommand command = link.Command;
            var item = new ToolStripMenuItem(command != null && !string.IsNullOrEmpty(command.Text) ? command.Text : Text)
            {
                Image = command != null && command.ImageSmall != null ? command.ImageSmall : Image,
                Enabled = command != null ? command.Enabled : Enabled,
                Checked = command != null ? command.Checked : Checked,
                ShortcutKeys = ShortcutKeys,
                ShortcutKeyDisplayString = ExtraText,
                Tag = this
            };
            Items.AddTo(item.DropDownItems);
            if (item.DropDownItems.Count == 0) item.Click += (s, e) => PerformClick();
            target.Add(item);
        }
    }

    public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
    {
        internal override void AddTo(ToolStripItemCollection target) { target.Add(new ToolStripSeparator()); }
    }

    /// <summary>A bold heading line in a menu.</summary>
    public class KryptonContextMenuHeading : KryptonContextMenuItemBase
    {
        public KryptonContextMenuHeading() { }
        public KryptonContextMenuHeading(string text) { Text = text; }

        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public Color ImageTransparentColor { get; set; }

        internal override void AddTo(ToolStripItemCollection target)
        {
            var label = new ToolStripLabel(Text);
            label.Font = new Font(label.Font, FontStyle.Bold);
            target.Add(label);
        }
    }

    /// <summary>A check box line in a menu: clicking it flips Checked.</summary>
    public class KryptonContextMenuCheckBox : KryptonContextMenuItemBase
    {
        bool isChecked;

        public event EventHandler Click;
        public event EventHandler CheckedChanged;

        public KryptonContextMenuCheckBox() { }
        public KryptonContextMenuCheckBox(string text) { Text = text; }

        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool Enabled { get; set; } = true;
        public bool AutoClose { get; set; } = true;

        public bool Checked
        {
            get { return isChecked; }
            set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, EventArgs.Empty); }
        }

        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        public void PerformClick()
        {
            Checked = !Checked;
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal override void AddTo(ToolStripItemCollection target)
        {
            var item = new ToolStripMenuItem(Text) { Checked = Checked, Enabled = Enabled, Tag = this };
            item.Click += (s, e) => PerformClick();
            target.Add(item);
        }
    }

    /// <summary>A button line in a menu that stays pressed while Checked.</summary>
    public class KryptonContextMenuCheckButton : KryptonContextMenuCheckBox { }
}
