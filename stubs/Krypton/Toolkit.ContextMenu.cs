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
        readonly ContextMenuStrip strip = new ContextMenuStrip();

        public event CancelEventHandler Opening;

        public KryptonContextMenu()
        {
            Items = new KryptonContextMenuCollection();
            strip.Opening += (s, e) =>
            {
                var args = new CancelEventArgs();
                Opening?.Invoke(this, args);
                strip.Items.Clear();
                if (!args.Cancel) Items.AddTo(strip.Items);
                e.Cancel = args.Cancel || strip.Items.Count == 0;
            };
        }

        public KryptonContextMenuCollection Items { get; private set; }
        /// <summary>
        /// PaletteMode is only stored in this stub, while Krypton uses it to choose the palette
        /// that draws the menu.
        /// </summary>
        public PaletteMode PaletteMode { get; set; }
        public object Tag { get; set; }

        internal void Show(object caller, Point screenPt) { strip.Show(screenPt); }

        public void Close(ToolStripDropDownCloseReason reason) { strip.Close(reason); }
    }

    /// <summary>A block of items shown together.</summary>
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItems() { Items = new KryptonContextMenuItemCollection(); }

        public KryptonContextMenuItemCollection Items { get; private set; }
        public bool ImageColumn { get; set; }
        internal override void AddTo(ToolStripItemCollection target) { Items.AddTo(target); }
    }

    /// <summary>A menu entry: clicking it raises Click and runs its command, whose Text/Enabled/Checked it shows.</summary>
    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        readonly CommandLink link = new CommandLink(c => { });

        public event EventHandler Click;

        public KryptonContextMenuItem() { }
        public KryptonContextMenuItem(string text) { Text = text; }
        public KryptonContextMenuItem(string text, EventHandler clickHandler) : this(text) { if (clickHandler != null) Click += clickHandler; }

        public string Text { get; set; } = "";
        public Image Image { get; set; }
        /// <summary>
        /// ImageTransparentColor is ignored in this stub, unlike Krypton, which draws that colour
        /// of the image as transparent.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public Keys ShortcutKeys { get; set; }
        public KryptonCommand KryptonCommand { get { return link.Command; } set { link.Command = value; } }

        internal override void AddTo(ToolStripItemCollection target)
        {
            KryptonCommand command = link.Command;
            var item = new ToolStripMenuItem(command != null && !string.IsNullOrEmpty(command.Text) ? command.Text : Text)
            {
                Image = command != null && command.ImageSmall != null ? command.ImageSmall : Image,
                Enabled = command != null ? command.Enabled : Enabled,
                Checked = command != null ? command.Checked : Checked,
                ShortcutKeys = ShortcutKeys,
                Tag = this
            };
            item.Click += (s, e) => PerformClick();
            target.Add(item);
        }

        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            link.Execute();
        }
    }

    public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
    {
        internal override void AddTo(ToolStripItemCollection target) { target.Add(new ToolStripSeparator()); }
    }

    /// <summary>A bold heading line in a menu.</summary>
    public class KryptonContextMenuHeading : KryptonContextMenuItemBase
    {
        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public Color ImageTransparentColor { get; set; }

        /// <summary>
        /// This stub ignores ExtraText and ImageTransparentColor and shows only Text in bold.
        /// Krypton also shows ExtraText and draws the heading with its palette.
        /// </summary>
        internal override void AddTo(ToolStripItemCollection target)
        {
            var label = new ToolStripLabel(Text);
            label.Font = new Font(label.Font, FontStyle.Bold);
            target.Add(label);
        }
    }

    /// <summary>A check box line in a menu: clicking it flips Checked, then raises Click.</summary>
    public class KryptonContextMenuCheckBox : KryptonContextMenuItemBase
    {
        public event EventHandler Click;

        public string Text { get; set; } = "";
        public string ExtraText { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool Checked { get; set; }

        internal override void AddTo(ToolStripItemCollection target)
        {
            var item = new ToolStripMenuItem(Text) { Checked = Checked, Tag = this };
            item.Click += (s, e) =>
            {
                Checked = !Checked;
                Click?.Invoke(this, EventArgs.Empty);
            };
            target.Add(item);
        }
    }

    /// <summary>A button line in a menu that stays pressed while Checked.</summary>
    public class KryptonContextMenuCheckButton : KryptonContextMenuCheckBox { }
}
