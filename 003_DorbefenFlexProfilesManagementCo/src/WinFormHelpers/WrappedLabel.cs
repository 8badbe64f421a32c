using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// A text that wraps to the width of the panel, with an optional button beside it; the panel
    /// grows to the height of the text.
    /// </summary>
    public class WrappedLabel : Panel
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, UseMnemonic = false };
        private int bottomPadding;

        public WrappedLabel()
        {
            Button = new KryptonButton { Dock = DockStyle.Right, AutoSize = true, Visible = false };
            Controls.Add(label);
            Controls.Add(Button);
            Resize += (sender, e) => FitHeight();
        }

        public KryptonButton Button { get; private set; }

        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; FitHeight(); }
        }

        /// <summary>
        /// The button shows only while it has a text.
        /// </summary>
        public string ButtonText
        {
            get { return Button.Text; }
            set { Button.Text = value; Button.Visible = !string.IsNullOrEmpty(value); FitHeight(); }
        }

        public bool ButtonEnabled
        {
            get { return Button.Enabled; }
            set { Button.Enabled = value; }
        }

        public int BottomPadding
        {
            get { return bottomPadding; }
            set { bottomPadding = value; FitHeight(); }
        }

        private void FitHeight()
        {
            int width = ClientSize.Width - (Button.Visible ? Button.Width : 0);
            if (width > 0)
            {
                Size text = TextRenderer.MeasureText(label.Text, label.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
                Height = System.Math.Max(text.Height, Button.Visible ? Button.Height : 0) + bottomPadding;
            }
        }
    }
}
