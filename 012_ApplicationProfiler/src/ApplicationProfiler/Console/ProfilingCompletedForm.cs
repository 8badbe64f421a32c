using System.Drawing;
using System.Windows.Forms;
using ApplicationProfiler.Model;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Tells that the analysis is done; "Do not show again" clears ShowAnalysisCompleteDialog.
    /// </summary>
    public class ProfilingCompletedForm : Form
    {
        public ProfilingCompletedForm(ProfilingSettings settings)
        {
            Text = "Analysis Completed";
            ClientSize = new Size(400, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label
            {
                Text = "The analysis is completed. The generated Flex config file is shown in the editor, where you can review and save it.",
                Location = new Point(12, 12),
                Size = new Size(376, 40)
            });
            CheckBox again = new CheckBox { Text = "Do not show this message again", Location = new Point(12, 72), Size = new Size(220, 24) };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(313, 72) };
            Controls.Add(again);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
            FormClosed += (s, e) => settings.ShowAnalysisCompleteDialog = !again.Checked;
        }
    }
}
