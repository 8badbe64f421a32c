// Stand-in for the Krypton toolkit, written from its callers in this project: each control is the plain WinForms control beneath it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Gives each Krypton control the behaviour of the WinForms control it derives from or hosts.
    /// Look settings such as PaletteMode, the style enums and StateCommon are plain properties that
    /// nothing here reads. Each Values object is handed delegates over the control's own Text and
    /// Image. KryptonButton takes its text and Enabled through its link to a KryptonCommand, and
    /// Apply puts back the button's own text and saved Enabled when given no command.
    /// KryptonTextBox, KryptonHeaderGroup and KryptonSplitContainer host inner plain controls and
    /// pass text, keys, focus and child controls to them.
    /// </summary>
    public class KryptonForm : Form
    {
        /// <summary>
        /// Only stored. Krypton draws its own caption and border when this is true, while this form
        /// always keeps the system frame.
        /// </summary>
        public bool AllowFormChrome { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public PaletteMode PaletteMode { get; set; }
        public PaletteBackStyle PanelBackStyle { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonButton : Button
    {
        readonly CommandLink link;
        string ownText = "";
        bool savedEnabled = true;

        public KryptonButton()
        {
            link = new CommandLink(Apply);
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
        }

        public ContentValues Values { get; private set; }
        public ButtonStyle ButtonStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { ownText = value; if (link.Command == null) base.Text = value; }
        }

        public KryptonCommand KryptonCommand
        {
            get { return link.Command; }
            set { if (link.Command == null) savedEnabled = Enabled; link.Command = value; }
        }

        void Apply(KryptonCommand command)
        {
            base.Text = command != null ? command.Text : ownText;
            Enabled = command != null ? command.Enabled : savedEnabled;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            link.Execute();
        }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            AutoSize = true;
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
        }

        public ContentValues Values { get; private set; }
        public LabelStyle LabelStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
        public PaletteValues StateNormal { get; } = new PaletteValues();

        /// <summary>The control that its mnemonic focuses.</summary>
        public Control Target { get; set; }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (Target == null || !UseMnemonic || !IsMnemonic(charCode, Text) || !Target.CanSelect) return base.ProcessMnemonic(charCode);
            Target.Select();
            return true;
        }
    }

    /// <summary>A plain TextBox filling the control, with its button specs at the right edge; text, keys and focus pass through.</summary>
    public class KryptonTextBox : Control
    {
        public class TextBoxButtonSpecCollection : ButtonSpecCollection<ButtonSpecAny>
        {
            internal TextBoxButtonSpecCollection(Control host) : base(host) { }
        }

        readonly TextBox box = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };

        public KryptonTextBox()
        {
            Size = new Size(100, 20);
            Padding = new Padding(2);
            BackColor = SystemColors.Window;
            Controls.Add(box);
            ButtonSpecs = new TextBoxButtonSpecCollection(this);
            box.TextChanged += (s, e) => OnTextChanged(e);
            box.KeyDown += (s, e) => OnKeyDown(e);
            box.KeyUp += (s, e) => OnKeyUp(e);
            box.KeyPress += (s, e) => OnKeyPress(e);
            box.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
        }

        public TextBox TextBox { get { return box; } }
        public TextBoxButtonSpecCollection ButtonSpecs { get; private set; }
        public bool AllowButtonSpecToolTips { get; set; }
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();

        public override string Text { get { return box.Text; } set { box.Text = value; } }
        public HorizontalAlignment TextAlign { get { return box.TextAlign; } set { box.TextAlign = value; } }
        public bool Multiline { get { return box.Multiline; } set { box.Multiline = value; } }
        public char PasswordChar { get { return box.PasswordChar; } set { box.PasswordChar = value; } }
        public bool AcceptsReturn { get { return box.AcceptsReturn; } set { box.AcceptsReturn = value; } }
        public bool AcceptsTab { get { return box.AcceptsTab; } set { box.AcceptsTab = value; } }
        public ScrollBars ScrollBars { get { return box.ScrollBars; } set { box.ScrollBars = value; } }
        public int SelectionStart { get { return box.SelectionStart; } set { box.SelectionStart = value; } }
        public int SelectionLength { get { return box.SelectionLength; } set { box.SelectionLength = value; } }
        public string SelectedText { get { return box.SelectedText; } set { box.SelectedText = value; } }
        public void SelectAll() { box.SelectAll(); }
        public void Clear() { box.Clear(); }
        public new bool Focus() { return box.Focus(); }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            box.Focus();
        }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox()
        {
            AutoSize = true;
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
        }

        public ContentValues Values { get; private set; }
        public LabelStyle LabelStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
    }

    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton()
        {
            AutoSize = true;
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
        }

        public ContentValues Values { get; private set; }
        public LabelStyle LabelStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
    }

    public class KryptonComboBox : ComboBox
    {
        public PaletteBackStyle DropBackStyle { get; set; }
        public ButtonStyle DropButtonStyle { get; set; }
        public ButtonStyle ItemStyle { get; set; }
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
    }

    /// <summary>A list entry: the list shows its ShortText.</summary>
    public class KryptonListItem : Component
    {
        public KryptonListItem() { }
        public KryptonListItem(string shortText) { ShortText = shortText; }
        /// <summary>
        /// The long text is dropped here, while Krypton keeps it in LongText.
        /// </summary>
        public KryptonListItem(string shortText, string longText) { ShortText = shortText; }

        public string ShortText { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public override string ToString() { return ShortText ?? ""; }
    }

    public class KryptonListBox : ListBox
    {
        /// <summary>
        /// Gives this list itself, unlike Krypton, whose KryptonListBox hosts a separate inner
        /// ListBox.
        /// </summary>
        public ListBox ListBox { get { return this; } }
        public ButtonStyle ItemStyle { get; set; }
        public PaletteBackStyle BackStyle { get; set; }
        public new PaletteBorderStyle BorderStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
    }

    public class KryptonNumericUpDown : NumericUpDown
    {
        /// <summary>
        /// Gives this control itself, unlike Krypton, whose KryptonNumericUpDown hosts a separate
        /// inner NumericUpDown.
        /// </summary>
        public NumericUpDown NumericUpDown { get { return this; } }
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
    }

    /// <summary>A heading line: Values.Heading is its text.</summary>
    public class KryptonHeader : Label
    {
        public class HeaderButtonSpecCollection : ButtonSpecCollection<ButtonSpecAny>
        {
            internal HeaderButtonSpecCollection(Control host) : base(host) { }
        }

        public KryptonHeader()
        {
            ButtonSpecs = new HeaderButtonSpecCollection(this);
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
            Font = new Font(Font, FontStyle.Bold);
            TextAlign = ContentAlignment.MiddleLeft;
            ImageAlign = ContentAlignment.MiddleLeft;
        }

        public ContentValues Values { get; private set; }
        public HeaderButtonSpecCollection ButtonSpecs { get; private set; }
    }

    /// <summary>A heading line (with its button specs) above a Panel that takes the child controls; Collapsed leaves only the heading.</summary>
    public class KryptonHeaderGroup : Control, ISupportInitialize
    {
        public class HeaderGroupButtonSpecCollection : ButtonSpecCollection<ButtonSpecHeaderGroup>
        {
            internal HeaderGroupButtonSpecCollection(Control host, Action<ButtonSpec> clicked) : base(host, clicked) { }
        }

        readonly Label primary = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        readonly Label secondary = new Label { Dock = DockStyle.Bottom, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
        bool collapsed, secondaryVisible = true;
        int expandedHeight;

        public KryptonHeaderGroup()
        {
            primary.Font = new Font(primary.Font, FontStyle.Bold);
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
            Controls.Add(primary);
            Controls.Add(secondary);
            ButtonSpecs = new HeaderGroupButtonSpecCollection(primary, ArrowClicked);
            ValuesPrimary = new ContentValues(() => primary.Text, v => primary.Text = v, i => primary.Image = i);
            ValuesSecondary = new ContentValues(() => secondary.Text, v => secondary.Text = v, i => secondary.Image = i);
        }

        public KryptonPanel Panel { get; private set; }
        public HeaderGroupButtonSpecCollection ButtonSpecs { get; private set; }
        public ContentValues ValuesPrimary { get; private set; }
        public ContentValues ValuesSecondary { get; private set; }
        public bool HeaderVisibleSecondary { get { return secondaryVisible; } set { secondaryVisible = value; secondary.Visible = value && !collapsed; } }
        public HeaderStyle HeaderStylePrimary { get; set; }
        public HeaderStyle HeaderStyleSecondary { get; set; }
        public HeaderGroupCollapsedTarget CollapseTarget { get; set; }
        public PaletteBackStyle GroupBackStyle { get; set; }
        public PaletteBorderStyle GroupBorderStyle { get; set; }
        public AutoSizeMode AutoSizeMode { get; set; }
        public bool AllowButtonSpecToolTips { get; set; }
        public ToolTipValues ToolTipManager { get; } = new ToolTipValues();
        public PaletteMode PaletteMode { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Collapsed leaves only the primary heading.</summary>
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (collapsed == value) return;
                collapsed = value;
                if (value) expandedHeight = Height;
                Panel.Visible = !value;
                secondary.Visible = !value && secondaryVisible;
                Height = value ? primary.Height : expandedHeight;
            }
        }

        /// <summary>An arrow button on the heading collapses or expands the group and turns its arrow.</summary>
        void ArrowClicked(ButtonSpec spec)
        {
            if (spec.Type != PaletteButtonSpecStyle.ArrowUp && spec.Type != PaletteButtonSpecStyle.ArrowDown) return;
            spec.Type = collapsed ? PaletteButtonSpecStyle.ArrowUp : PaletteButtonSpecStyle.ArrowDown;
            Collapsed = !collapsed;
        }
    }

    public class ToolTipValues
    {
        public int ShowInterval { get; set; }
    }

    public class KryptonSplitterPanel : KryptonPanel { }

    /// <summary>A SplitContainer; each Panel1/Panel2 fills the plain splitter panel beneath it.</summary>
    public class KryptonSplitContainer : SplitContainer, ISupportInitialize
    {
        public KryptonSplitContainer()
        {
            Panel1 = new KryptonSplitterPanel { Dock = DockStyle.Fill };
            Panel2 = new KryptonSplitterPanel { Dock = DockStyle.Fill };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }

        public new KryptonSplitterPanel Panel1 { get; private set; }
        public new KryptonSplitterPanel Panel2 { get; private set; }
        public PaletteBackStyle ContainerBackStyle { get; set; }
        public SeparatorStyle SeparatorStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A button that opens its KryptonContextMenu below itself; without Splitter a click is only the drop-down.</summary>
    public class KryptonDropButton : KryptonButton
    {
        public event EventHandler DropDown;

        public KryptonContextMenu KryptonContextMenu { get; set; }
        public bool Splitter { get; set; } = true;

        protected override void OnClick(EventArgs e)
        {
            if (Splitter) base.OnClick(e);
            else DropDown?.Invoke(this, e);
            // The menu opens on every click, even with Splitter on. Krypton, with a splitter,
            // opens it only from the drop-down part and raises Click alone for the main part.
            if (KryptonContextMenu != null) KryptonContextMenu.Show(this, PointToScreen(new Point(0, Height)));
        }
    }

    /// <summary>A button that stays pressed while Checked.</summary>
    public class KryptonCheckButton : CheckBox
    {
        public KryptonCheckButton()
        {
            Appearance = Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            Values = new ContentValues(() => Text, v => Text = v, i => Image = i);
        }

        public ContentValues Values { get; private set; }
        public ButtonStyle ButtonStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
    }

    public class KryptonDataGridView : DataGridView
    {
        public GridStyleValues GridStyles { get; } = new GridStyleValues();
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();
    }

    public class KryptonDataGridViewTextBoxCell : DataGridViewTextBoxCell { }
}
