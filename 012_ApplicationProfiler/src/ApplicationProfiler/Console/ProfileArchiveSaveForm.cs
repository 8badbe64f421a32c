using System.Drawing;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// After an archive was edited: Save packs it back into its file, Cancel drops the changes.
    /// </summary>
    public class ProfileArchiveSaveForm : Form
    {
        public ProfileArchiveSaveForm(ProfileArchive archive, string profileArchivePath)
        {
            Text = "Save Predefined Settings";
            ClientSize = new Size(420, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = "Save the edited predefined settings to " + profileArchivePath + "?", Location = new Point(12, 12), Size = new Size(396, 35) });
            Button save = new Button { Text = "&Save", Location = new Point(252, 55) };
            save.Click += (s, e) =>
            {
                if (archive.Save(profileArchivePath))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 55) };
            Controls.Add(save);
            Controls.Add(cancel);
            AcceptButton = save;
            CancelButton = cancel;
        }
    }
}
