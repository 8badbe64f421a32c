using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// A path that starts with %ProgramFiles% can point to the 32-bit program files folder on
    /// 64-bit Windows; it is then stored with a leading '*'. Each text box gets a check button,
    /// shown for such paths, that switches between the two.
    /// </summary>
    public class ProgramFiles32on64Helper
    {
        private const string ProgramFiles = "%ProgramFiles%";
        private const string Marker = "*";

        public void Install(EventHandler changed, params KryptonTextBox[] textBoxes)
        {
            foreach (KryptonTextBox textBox in textBoxes)
            {
                var item = new KryptonContextMenuItem("32-bit program files folder on 64-bit Windows");
                var button = new ButtonSpecAny { Text = "x86", Tag = item, Visible = false, Checked = ButtonCheckState.Unchecked };
                KryptonTextBox box = textBox;
                button.Click += (sender, e) =>
                {
                    bool is32on64 = button.Checked != ButtonCheckState.Checked;
                    button.Checked = is32on64 ? ButtonCheckState.Checked : ButtonCheckState.Unchecked;
                    item.Checked = is32on64;
                    changed(box, EventArgs.Empty);
                };
                box.TextChanged += (sender, e) => button.Visible = IsProgramFilesPath(box.Text);
                box.ButtonSpecs.Add(button);
            }
        }

        /// <summary>
        /// The path to store: the text, with the marker when the box's button is checked.
        /// </summary>
        public static string Get32on64Path(KryptonTextBox textBox)
        {
            bool is32on64 = textBox.ButtonSpecs.Count > 0 && textBox.ButtonSpecs[0].Visible && textBox.ButtonSpecs[0].Checked == ButtonCheckState.Checked;
            return (is32on64 ? Marker : string.Empty) + textBox.Text;
        }

        /// <summary>
        /// Shows a stored path: the marker checks the box's button and is not shown.
        /// </summary>
        public static void Set32on64Path(KryptonTextBox textBox, string path)
        {
            bool is32on64 = path.StartsWith(Marker + ProgramFiles, StringComparison.InvariantCultureIgnoreCase);
            textBox.Text = is32on64 ? path.Substring(Marker.Length) : path;
            if (textBox.ButtonSpecs.Count > 0)
            {
                textBox.ButtonSpecs[0].Checked = is32on64 ? ButtonCheckState.Checked : ButtonCheckState.Unchecked;
                if (textBox.ButtonSpecs[0].Tag is KryptonContextMenuItem item)
                {
                    item.Checked = is32on64;
                }
            }
        }

        private static bool IsProgramFilesPath(string path)
        {
            return path.TrimStart().StartsWith(ProgramFiles, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
