// Stand-in for the Krypton toolkit, written from its callers in this project: commands, content values and button specs.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteButtonSpecStyle { Context, Close, Next, Previous, ArrowUp, ArrowDown }
    public enum ButtonCheckState { NotCheckButton, Unchecked, Checked }
    public enum ButtonEnabled { True, False }

    /// <summary>An action shared by buttons and menu items: each one bound to it shows its Text/Enabled/Checked and runs Execute.</summary>
    public class KryptonCommand : Component
    {
        string text = "", extraText = "", textLine1 = "", textLine2 = "";
        bool enabled = true, isChecked;
        Image imageSmall, imageLarge;

        public event EventHandler Execute;
        internal event PropertyChangedEventHandler PropertyChanged;

        public string Text { get { return text; } set { Set(ref text, value, "Text"); } }
        public string ExtraText { get { return extraText; } set { Set(ref extraText, value, "ExtraText"); } }
        public string TextLine1 { get { return textLine1; } set { Set(ref textLine1, value, "TextLine1"); } }
        public string TextLine2 { get { return textLine2; } set { Set(ref textLine2, value, "TextLine2"); } }
        public bool Enabled { get { return enabled; } set { Set(ref enabled, value, "Enabled"); } }
        public bool Checked { get { return isChecked; } set { Set(ref isChecked, value, "Checked"); } }
        public Image ImageSmall { get { return imageSmall; } set { Set(ref imageSmall, value, "ImageSmall"); } }
        public Image ImageLarge { get { return imageLarge; } set { Set(ref imageLarge, value, "ImageLarge"); } }
        public object Tag { get; set; }

        public void PerformExecute()
        {
            Execute?.Invoke(this, EventArgs.Empty);
        }

        void Set<T>(ref T field, T value, string name)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>Keeps one element in step with its command; apply(null) puts back the element's own state.</summary>
    internal sealed class CommandLink
    {
        readonly Action<KryptonCommand> apply;
        KryptonCommand command;

        public CommandLink(Action<KryptonCommand> apply) { this.apply = apply; }

        public KryptonCommand Command
        {
            get { return command; }
            set
            {
                if (command != null) command.PropertyChanged -= Changed;
                command = value;
                if (command != null) command.PropertyChanged += Changed;
                apply(command);
            }
        }

        void Changed(object sender, PropertyChangedEventArgs e) { apply(command); }

        public void Execute() { if (command != null) command.PerformExecute(); }
    }

    public class ImageStates
    {
        public Image ImageCheckedNormal { get; set; }
        public Image ImageCheckedPressed { get; set; }
        public Image ImageCheckedTracking { get; set; }
    }

    /// <summary>The Values of a control: Text (and Heading) is the control's text, Image its image.</summary>
    public class ContentValues
    {
        readonly Func<string> getText;
        readonly Action<string> setText;
        readonly Action<Image> setImage;
        Image image;

        string ownText = "";

        internal ContentValues()
        {
            getText = () => ownText;
            setText = v => ownText = v;
            ImageStates = new ImageStates();
        }

        internal ContentValues(Func<string> getText, Action<string> setText, Action<Image> setImage = null)
        {
            this.getText = getText;
            this.setText = setText;
            this.setImage = setImage;
            ImageStates = new ImageStates();
        }

        public string Text { get { return getText(); } set { setText(value); } }
        public string Heading { get { return getText(); } set { setText(value); } }
        public string ExtraText { get; set; }
        public string Description { get; set; }
        public Image Image { get { return image; } set { image = value; setImage?.Invoke(value); } }
        public ImageStates ImageStates { get; private set; }
    }

    /// <summary>A small button a control shows at its edge (a clickable label: Mono draws no text on buttons under 22 pixels high); it raises Click, runs its command and opens its menu.</summary>
    public abstract class ButtonSpec : Component
    {
        static readonly ToolTip tips = new ToolTip();
        readonly CommandLink link;
        string text = "", toolTipBody;
        bool visible = true;
        ButtonEnabled enabled = ButtonEnabled.True;
        ButtonCheckState isChecked = ButtonCheckState.NotCheckButton;
        PaletteButtonSpecStyle type;
        Image image;
        bool savedEnabled = true;
        internal readonly Label View = new Label { Dock = DockStyle.Right, Width = 24, TextAlign = ContentAlignment.MiddleCenter, BackColor = SystemColors.Control, Cursor = Cursors.Hand };
        internal Action<ButtonSpec> Clicked;

        public event EventHandler Click;
        public event PropertyChangedEventHandler ButtonSpecPropertyChanged;

        protected ButtonSpec()
        {
            link = new CommandLink(Apply);
            View.Click += (s, e) => PerformClick();
            Update();
        }

        public string Text { get { return text; } set { text = value ?? ""; Changed("Text"); } }
        public string ExtraText { get; set; }
        public string UniqueName { get; set; }
        public string ToolTipBody { get { return toolTipBody; } set { toolTipBody = value; Changed("ToolTipBody"); } }
        public object Tag { get; set; }
        public Image Image { get { return image; } set { image = value; Changed("Image"); } }
        public bool Visible { get { return visible; } set { visible = value; Changed("Visible"); } }
        public ButtonEnabled Enabled { get { return enabled; } set { enabled = value; Changed("Enabled"); } }
        public ButtonCheckState Checked { get { return isChecked; } set { isChecked = value; Changed("Checked"); } }
        public PaletteButtonSpecStyle Type { get { return type; } set { type = value; Changed("Type"); } }
        /// <summary>
        /// Edge, Style and Orientation are only stored in this stub. Every button docks at the
        /// right edge as a label, while Krypton places the button by Edge and draws it by Style.
        /// </summary>
        public PaletteRelativeEdgeAlign Edge { get; set; }
        public PaletteButtonStyle Style { get; set; }
        public PaletteButtonOrientation Orientation { get; set; }
        public bool AllowInheritText { get; set; }
        public bool AllowInheritExtraText { get; set; }
        public bool AllowInheritToolTipTitle { get; set; }
        public KryptonContextMenu KryptonContextMenu { get; set; }

        public KryptonCommand KryptonCommand { get { return link.Command; } set { if (link.Command == null) savedEnabled = enabled != ButtonEnabled.False; link.Command = value; } }

        internal void PerformClick()
        {
            if (!View.Enabled) return;
            if (isChecked != ButtonCheckState.NotCheckButton)
                Checked = isChecked == ButtonCheckState.Checked ? ButtonCheckState.Unchecked : ButtonCheckState.Checked;
            Click?.Invoke(this, EventArgs.Empty);
            link.Execute();
            Clicked?.Invoke(this);
            if (KryptonContextMenu != null) KryptonContextMenu.Show(this, View.PointToScreen(new Point(0, View.Height)));
        }

        void Apply(KryptonCommand command)
        {
            if (command == null) enabled = savedEnabled ? ButtonEnabled.True : ButtonEnabled.False;
            Update();
        }

        void Changed(string name)
        {
            Update();
            ButtonSpecPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        void Update()
        {
            KryptonCommand command = link == null ? null : link.Command;
            string shown = command != null ? command.Text : text;
            if (string.IsNullOrEmpty(shown) && image == null) shown = Glyph(type);
            View.Text = shown;
            View.Image = image;
            View.ImageAlign = ContentAlignment.MiddleLeft;
            View.TextAlign = image != null ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            View.Width = Math.Max(22, TextRenderer.MeasureText(shown ?? "", View.Font).Width + (image != null ? image.Width : 0) + 10);
            View.Enabled = command != null ? command.Enabled : enabled != ButtonEnabled.False;
            View.Visible = visible;
            View.BorderStyle = isChecked == ButtonCheckState.Checked ? BorderStyle.FixedSingle : BorderStyle.None;
            tips.SetToolTip(View, toolTipBody ?? "");
        }

        /// <summary>
        /// Krypton draws a palette image for the Type. This stub shows a single character instead,
        /// and only when the spec has no text and no image; Context and ArrowDown both fall to "v".
        /// </summary>
        static string Glyph(PaletteButtonSpecStyle type)
        {
            switch (type)
            {
                case PaletteButtonSpecStyle.Close: return "x";
                case PaletteButtonSpecStyle.Next: return ">";
                case PaletteButtonSpecStyle.Previous: return "<";
                case PaletteButtonSpecStyle.ArrowUp: return "^";
                default: return "v";
            }
        }
    }

    public class ButtonSpecAny : ButtonSpec { }

    public class ButtonSpecHeaderGroup : ButtonSpecAny { }

    /// <summary>The button specs of one control; each added spec's button is placed on the host control.</summary>
    public class ButtonSpecCollection<T> : Collection<T> where T : ButtonSpec
    {
        readonly Control host;
        readonly Action<ButtonSpec> clicked;

        internal ButtonSpecCollection(Control host, Action<ButtonSpec> clicked = null) { this.host = host; this.clicked = clicked; }

        public T this[string uniqueName]
        {
            get
            {
                foreach (T spec in this)
                    if (spec.UniqueName == uniqueName) return spec;
                return null;
            }
        }

        public void AddRange(T[] specs) { foreach (T spec in specs) Add(spec); }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Clicked = clicked; host.Controls.Add(item.View); }
        protected override void SetItem(int index, T item) { host.Controls.Remove(this[index].View); base.SetItem(index, item); item.Clicked = clicked; host.Controls.Add(item.View); }
        protected override void RemoveItem(int index) { host.Controls.Remove(this[index].View); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (T spec in this) host.Controls.Remove(spec.View); base.ClearItems(); }
    }
}
