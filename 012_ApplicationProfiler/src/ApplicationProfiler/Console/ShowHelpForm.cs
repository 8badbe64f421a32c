/*
 * Shows the command-line usage in a dialog that opens centred on the screen, with a read-only
 * monospaced text box filling the window above an OK button. The Usage text is a public constant,
 * so other code can reuse the same wording. The dialog closes from the OK button, from Enter
 * through AcceptButton, or from the window's own close box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Lists the command-line switches that Arguments.Parse reads.
    /// </summary>
    public class ShowHelpForm : Form
    {
        /// <summary>
        /// Lines end with \r\n because a multiline Windows TextBox breaks lines only on CR LF. The
        /// aligned columns rely on the monospaced font set in the constructor.
        /// </summary>
        public const string Usage =
            "ApplicationProfiler.exe [switches]\r\n\r\n" +
            "  /? or /Help                 show this help\r\n" +
            "  /Reset                      restore the default settings and exit\r\n" +
            "  /LoadProject <file>         open a .flexproj project\r\n\r\n" +
            "Unattended profiling (needs /FlexConfig and one of /ExePath or /SelectEXE):\r\n" +
            "  /ExePath <exe>              the application to analyze\r\n" +
            "  /SelectEXE                  pick the application in a dialog\r\n" +
            "  /StartInPath <folder>       its start folder\r\n" +
            "  /FlexConfig <file.ini>      the Flex config file to write\r\n" +
            "  /ShowResult <n>             0: exit when done (default); other: show the result\r\n" +
            "  /PreDef <n>                 also write the predefined settings (.zip)\r\n" +
            "  /SaveProject <file>         also save the project (.flexproj)\r\n" +
            "  /AutoCloseTimeout <s>       close the application after s seconds\r\n" +
            "  /AutoCloseRetry <s>         keep asking it to close for s seconds, then end it\r\n" +
            "  /Parameters <args...>       the application's parameters (the rest of the line)";

        public ShowHelpForm()
        {
            Text = "Application Profiler - Command Line";
            ClientSize = new Size(620, 360);
            StartPosition = FormStartPosition.CenterScreen;
            TextBox text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F), Text = Usage };
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // Setting DialogResult on the button already closes the form when it is shown with
            // ShowDialog. The Click handler also closes it when it is shown modeless with Show.
            ok.Click += (s, e) => Close();
            // Docking lays out controls from the last added to the first. The bottom-docked button
            // therefore takes its strip first, and the Fill text box takes what remains.
            Controls.Add(text);
            Controls.Add(ok);
            AcceptButton = ok;
            // Focus starts on OK, so Enter or Space closes the dialog at once instead of placing a
            // caret in the text.
            ActiveControl = ok;
        }
    }
}
