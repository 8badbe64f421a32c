using System.Drawing;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Edits the folder that the save dialogs start in.
    /// </summary>
    public class PredefinedSaveFolderForm : Form
    {
        private readonly TextBox _path;

        public PredefinedSaveFolderForm(string defaultSavePath)
        {
            Text = "Default Save Folder";
            ClientSize = new Size(460, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            _path = new TextBox { Text = defaultSavePath, Location = new Point(12, 12), Size = new Size(355, 20) };
            Button browse = new Button { Text = "&Browse...", Location = new Point(373, 10) };
            browse.Click += (s, e) =>
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = _path.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        _path.Text = dialog.SelectedPath;
                }
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(292, 45) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(373, 45) };
            Controls.AddRange(new Control[] { _path, browse, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string DefaultSavePath
        {
            get { return _path.Text.Trim(); }
        }
    }
}
