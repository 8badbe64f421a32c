using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// A rich text box that is filled piece by piece with RTF fragments.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteValues StateCommon { get; } = new PaletteValues();

        /// <summary>
        /// Makes a text safe to place in an RTF fragment.
        /// </summary>
        public static string Escape(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}')
                    result.Append('\\').Append(c);
                else if (c > 127)
                    result.AppendFormat("\\u{0}?", (short)c);
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Appends an RTF fragment, such as @"\b bold\b0", at the end.
        /// </summary>
        public void Add(string rtf)
        {
            Select(TextLength, 0);
            SelectedRtf = @"{\rtf1\ansi " + rtf + "}";
        }

        public void AddNewLine()
        {
            Select(TextLength, 0);
            SelectedText = "\n";
        }

        /// <summary>
        /// Shows the selection as a link.
        /// </summary>
        public void SetCharFormatToLink()
        {
            SelectionColor = Color.Blue;
            SelectionFont = new Font(SelectionFont ?? Font, FontStyle.Underline);
        }
    }
}
