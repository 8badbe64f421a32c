// Stand-in for the Krypton toolkit, written from its callers in this project: commands, content values and button specs.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteButtonSpecStyle { Generic, Close, Context, Next, Previous, ArrowUp, ArrowDown }
    public enum ButtonCheckState { NotCheckButton, Unchecked, Checked }
    public enum ButtonEnabled { Container, True, False }

    /// <summary>An action shared by buttons and menu items: each one bound to it shows its Text/Enabled/Checked and runs Execute.</summary>
    public class KryptonCommand : Component
    {
        string text = "", extraText = "", textLine1 = "", textLine2 = "";
        bool enabled = true, isChecked;
        Image imageSmall, imageLarge;

        public event EventHandler Execute;
        public event PropertyChangedEventHandler PropertyChanged;

        public KryptonCommand() { }
        public KryptonCommand(IContainer container) { container.Add(this); }

        public string Text { get { return text; } set { Set(ref text, value, "Text"); } }
        public string ExtraText { get { return extraText; } set { Set(ref extraText, value, "ExtraText"); } }
        public string TextLine1 { get { return textLine1; } set { Set(ref textLine1, value, "TextLine1"); } }
        public string TextLine2 { get { return textLine2; } set { Set(ref textLine2, value, "TextLine2"); } }
        public bool Enabled { get { return enabled; } set { Set(ref enabled, value, "Enabled"); } }
        public bool Checked { get { return isChecked; } set { Set(ref isChecked, value, "Checked"); } }
        public Image ImageSmall { get { return imageSmall; } set { Set(ref imageSmall, value, "ImageSmall"); } }
        public Image ImageLarge { get { return imageLarge; } set { Set(ref imageLarge, value, "ImageLarge"); } }
        public Color ImageTransparentColor { get; set; }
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
        public Image ImageNormal { get; set; }
        public Image ImageDisabled { get; set; }
        public Image ImagePressed { get; set; }
        public Image ImageTracking { get; set; }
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
        public Color ImageTransparentColor { get; set; }
    }

    /// <summary>A small button a control shows at its edge; it raises Click, runs its command and opens its menu.</summary>
    public abstract class ButtonSpec : Component
    {
        static readonly ToolTip tips = new ToolTip();
        readonly CommandLink link;
        string text = "", toolTipTitle, toolTipBody;
        bool visible = true;
        ButtonEnabled enabled = ButtonEnabled.Container;
        ButtonCheckState isChecked = ButtonCheckState.NotCheckButton;
        PaletteButtonSpecStyle type;
        Image image;
        bool savedEnabled = true;
        internal readonly Button Button = new Button { Dock = DockStyle.Right, Width = 24, FlatStyle = FlatStyle.Flat, TabStop = false, Cursor = Cursors.Default };
        internal Action<ButtonSpec> Clicked;

        public event EventHandler Click;
        public event PropertyChangedEventHandler ButtonSpecPropertyChanged;

        protected ButtonSpec()
        {
            link = new CommandLink(Apply);
            Button.FlatAppearance.BorderSize = 0;
            Button.Click += (s, e) => PerformClick();
            Update();
        }

        public string Text { get { return text; } set { text = value ?? ""; Changed("Text"); } }
        public string ExtraText { get; set; }
        public string UniqueName { get; set; }
        public string ToolTipTitle { get { return toolTipTitle; } set { toolTipTitle = value; Changed("ToolTipTitle"); } }
        public string ToolTipBody { get { return toolTipBody; } set { toolTipBody = value; Changed("ToolTipBody"); } }
        public object Tag { get; set; }
        public Image Image { get { return image; } set { image = value; Changed("Image"); } }
        public bool Visible { get { return visible; } set { visible = value; Changed("Visible"); } }
        public ButtonEnabled Enabled { get { return enabled; } set { enabled = value; Changed("Enabled"); } }
        public ButtonCheckState Checked { get { return isChecked; } set { isChecked = value; Changed("Checked"); } }
        public PaletteButtonSpecStyle Type { get { return type; } set { type = value; Changed("Type"); } }
        public PaletteRelativeEdgeAlign Edge { get; set; }
        public PaletteButtonStyle Style { get; set; }
        public PaletteButtonOrientation Orientation { get; set; }
        public bool AllowInheritText { get; set; }
        public bool AllowInheritExtraText { get; set; }
        public bool AllowInheritToolTipTitle { get; set; }
        public KryptonContextMenu KryptonContextMenu { get; set; }

        public KryptonCommand KryptonCommand { get { return link.Command; } set { if (link.Command == null) savedEnabled = enabled != ButtonEnabled.False; link.Command = value; } }

        public void PerformClick()
        {
            if (!Button.Enabled) return;
            if (isChecked != ButtonCheckState.NotCheckButton)
                Checked = isChecked == ButtonCheckState.Checked ? ButtonCheckState.Unchecked : ButtonCheckState.Checked;
            Click?.Invoke(this, EventArgs.Empty);
            link.Execute();
            Clicked?.Invoke(this);
            if (KryptonContextMenu != null) KryptonContextMenu.Show(this, Button.PointToScreen(new Point(0, Button.Height)));
        }

        void Apply(KryptonCommand command)
        {
            if (command == null) enabled = savedEnabled ? ButtonEnabled.Container : ButtonEnabled.False;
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
            Button.Text = shown;
            Button.Image = image;
            Button.Width = Math.Max(22, TextRenderer.MeasureText(shown ?? "", Button.Font).Width + (image != null ? image.Width : 0) + 10);
            Button.Enabled = command != null ? command.Enabled : enabled != ButtonEnabled.False;
            Button.Visible = visible;
            Button.FlatAppearance.BorderSize = isChecked == ButtonCheckState.Checked ? 1 : 0;
            string tip = string.IsNullOrEmpty(toolTipTitle) ? toolTipBody : string.IsNullOrEmpty(toolTipBody) ? toolTipTitle : toolTipTitle + "\n" + toolTipBody;
            tips.SetToolTip(Button, tip ?? "");
        }

        static string Glyph(PaletteButtonSpecStyle type)
        {
            switch (type)
            {
                case PaletteButtonSpecStyle.Close: return "x";
                case PaletteButtonSpecStyle.Context: return "v";
                case PaletteButtonSpecStyle.Next: return ">";
                case PaletteButtonSpecStyle.Previous: return "<";
                case PaletteButtonSpecStyle.ArrowUp: return "^";
                case PaletteButtonSpecStyle.ArrowDown: return "v";
                default: return "";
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

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Clicked = clicked; host.Controls.Add(item.Button); }
        protected override void SetItem(int index, T item) { host.Controls.Remove(this[index].Button); base.SetItem(index, item); item.Clicked = clicked; host.Controls.Add(item.Button); }
        protected override void RemoveItem(int index) { host.Controls.Remove(this[index].Button); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (T spec in this) host.Controls.Remove(spec.Button); base.ClearItems(); }
    }
}
