/*
 * Builds a fixed-size modal prompt whose three buttons carry their own DialogResult, so ShowDialog
 * returns the answer without any click handlers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Asks whether to save the config file (true) or the project (false): Yes, No or Cancel.
    /// </summary>
    public class SaveChangesForm : Form
    {
        /// <summary>
        /// The flag only picks the label text; the buttons and their results are the same for both
        /// cases.
        /// </summary>
        public SaveChangesForm(bool configFile)
        {
            Text = "Save Changes";
            ClientSize = new Size(400, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label
            {
                Text = configFile ? "The Flex config file has unsaved changes. Do you want to save it?"
                                  : "The project of the current session has not been saved. Do you want to save it?",
                Location = new Point(12, 12),
                Size = new Size(376, 40)
            });
            // Clicking a button with a DialogResult closes the modal form and hands that value
            // back from ShowDialog; the ampersands make Alt+Y and Alt+N access keys.
            Button yes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes, Location = new Point(151, 65) };
            Button no = new Button { Text = "&No", DialogResult = DialogResult.No, Location = new Point(232, 65) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 65) };
            Controls.AddRange(new Control[] { yes, no, cancel });
            // Enter answers Yes, and Escape answers Cancel.
            AcceptButton = yes;
            CancelButton = cancel;
        }
    }
}
