/*
 * A dialog that edits the profile archive path, an optional backup path, an optional log file path
 * and an optional label of one Triple, and writes them back only on a successful OK. The
 * constructor wires the handlers and gives each path box a Tag holding its default sub-path. Shown
 * copies the triple's values in, fills the label list and computes the button state. Each edit
 * marks the form dirty and calls UpdateControlState, which enables OK only when IsValidPath
 * accepts the paths. On OK the texts are trimmed and checked against every other entry in
 * Triple.Triples before being stored, and FormClosing asks for confirmation while dirty.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    public partial class HelpdeskSupportDetailsDialog : KryptonForm
    {
        /// <summary>
        /// IsValidPath requires this token in every accepted path. The context menu and Ctrl+U
        /// insert it at the caret.
        /// </summary>
        private const string UserFolderPlaceHolder = "[UserFolder]";

        /// <summary>
        /// The entry being edited. It is only written to in btnOK_Click, after ValidateSettings
        /// passes.
        /// </summary>
        private readonly Triple triple;
        /// <summary>
        /// Set by every text or checkbox change. It is cleared at the end of Shown and just before
        /// Close in btnOK_Click, so that loading values and confirming do not trigger the discard
        /// prompt.
        /// </summary>
        private bool dirty;

        public HelpdeskSupportDetailsDialog(Triple triple)
        {
            this.triple = triple;

            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);

            // The designer attaches the shared buttonSpec to this box. Clearing it here means the
            // button appears only where HandleToolTipAndButtonSpec adds it.
            txtProfileArchive.ButtonSpecs.Clear();

            // This runs both CheckedChanged handlers while the Tags are still null, so
            // SetToCombinedPath fills nothing in. Shown unchecks a box again when the triple has
            // no value for it.
            cbLogFile.Checked = cbProfileArchiveBackup.Checked = true;

            comboLabel.TextChanged += (object _, EventArgs __) => UpdateControlState();

            txtProfileArchive.TextChanged += txtPathTextBox_TextChanged;
            txtProfileArchive.KeyDown += HandleCtrlU;
            // The Tags are the suffixes that SetToCombinedPath appends to the archive root and
            // that the tooltip example shows.
            txtProfileArchive.Tag = "Archives";
            txtProfileArchiveBackup.TextChanged += txtPathTextBox_TextChanged;
            txtProfileArchiveBackup.KeyDown += HandleCtrlU;
            txtProfileArchiveBackup.Tag = "Backups";
            txtLogFile.TextChanged += txtPathTextBox_TextChanged;
            txtLogFile.KeyDown += HandleCtrlU;
            txtLogFile.Tag = @"Logs\FlexEngine.log";
        }

        /// <summary>
        /// Must be set before the dialog is shown, because HandleLabels reads it from Shown.
        /// </summary>
        public bool UsingLabels { private get; set; }

        /// <summary>
        /// Acts only while the sender holds the button spec, that is while it has focus and lacks
        /// the placeholder. The text is inserted into the box stored in buttonSpec.Tag.
        /// </summary>
        private void HandleCtrlU(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.U)
            {
                if (sender is KryptonTextBox textBox && textBox.ButtonSpecs.Count == 1)
                {
                    InsertUserFolderPlaceHolder(sender, EventArgs.Empty);
                }
            }
        }

        private void btnProfileArchive_Click(object sender, EventArgs e)
        {
            txtProfileArchive.Text = Utilities.BrowseForFolder(txtProfileArchive.Text, "Select profile archive path");
        }

        private void btnProfileArchiveBackup_Click(object sender, EventArgs e)
        {
            txtProfileArchiveBackup.Text = Utilities.BrowseForFolder(txtProfileArchiveBackup.Text, "Select profile archive backup path");
        }

        private void btnLogFile_Click(object sender, EventArgs e)
        {
            Utilities.BrowseFile(txtLogFile, "Select log file path", "Log files (*.log)|*.log|All Files (*.*)|*.*");
        }

        /// <summary>
        /// Enables the box and its browse button to match the checkbox. Checking it can prefill an
        /// empty box from the archive path.
        /// </summary>
        private void cbProfileArchiveBackup_CheckedChanged(object sender, EventArgs e)
        {
            dirty = true;
            txtProfileArchiveBackup.Enabled = btnProfileArchiveBackup.Enabled = cbProfileArchiveBackup.Checked;
            if (cbProfileArchiveBackup.Checked)
            {
                SetToCombinedPath(txtProfileArchiveBackup);
            }
            UpdateControlState();
        }

        private void cbLogFile_CheckedChanged(object sender, EventArgs e)
        {
            dirty = true;
            txtLogFile.Enabled = btnLogFile.Enabled = cbLogFile.Checked;
            if (cbLogFile.Checked)
            {
                SetToCombinedPath(txtLogFile);
            }
            UpdateControlState();
        }

        /// <summary>
        /// This acts only when the box is empty and the archive path is valid. Example: archive
        /// \\srv\share\[UserFolder]\Archives with Tag "Backups": the last segment matches
        /// "Archives" ignoring case, so the parent \\srv\share\[UserFolder] is used, giving
        /// \\srv\share\[UserFolder]\Backups. The box always gets focus.
        /// </summary>
        private void SetToCombinedPath(KryptonTextBox textBox)
        {
            if (string.Empty == textBox.Text && textBox.Tag != null && textBox.Tag is string tag)
            {
                string profileArchivePath = txtProfileArchive.Text;
                if (IsValidPath(profileArchivePath))
                {
                    if (0 == string.Compare(Path.GetFileName(profileArchivePath), "Archives", true))
                    {
                        profileArchivePath = Path.GetDirectoryName(profileArchivePath);
                    }

                    textBox.Text = Path.Combine(profileArchivePath, tag);
                }
            }
            textBox.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trimming first makes validation and storage see the same text. These assignments
            // fire TextChanged and set dirty again, which is why dirty is cleared before Close.
            txtProfileArchive.Text = txtProfileArchive.Text.Trim();
            txtProfileArchiveBackup.Text = txtProfileArchiveBackup.Text.Trim();
            txtLogFile.Text = txtLogFile.Text.Trim();
            comboLabel.Text = comboLabel.Text.Trim();

            if (ValidateSettings())
            {
                if (triple.ProfileArchivePath == null)
                {
                    triple.ProfileArchivePath = new AttributedPath();
                }
                triple.ProfileArchivePath.Path = txtProfileArchive.Text;
                // The label is stored only when the label controls are shown. Otherwise it is
                // stored as an empty string.
                triple.ProfileArchivePath.Label = comboLabel.Visible ? comboLabel.Text : string.Empty;

                if (triple.ProfileArchiveBackupPath == null)
                {
                    triple.ProfileArchiveBackupPath = new AttributedPath();
                }
                // An unchecked optional path is stored as an empty string, which Shown later reads
                // as "unchecked".
                triple.ProfileArchiveBackupPath.Path = cbProfileArchiveBackup.Checked ? txtProfileArchiveBackup.Text : string.Empty;

                if (triple.LogFilePath == null)
                {
                    triple.LogFilePath = new AttributedPath();
                }
                triple.LogFilePath.Path = cbLogFile.Checked ? txtLogFile.Text : string.Empty;

                // Setting this before Close makes it the result returned to the caller.
                DialogResult = DialogResult.OK;

                dirty = false;

                Close();
            }
        }

        /// <summary>
        /// Closing comes from the button's DialogResult of Cancel. The unsaved-changes prompt is
        /// handled in FormClosing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void txtPathTextBox_TextChanged(object sender, EventArgs e)
        {
            dirty = true;

            HandleToolTipAndButtonSpec(sender);
            UpdateControlState();
        }

        private void txtPathTextBox_Enter(object sender, EventArgs e)
        {
            HandleToolTipAndButtonSpec(sender);
        }

        /// <summary>
        /// Removes the spec from this box, then adds the shared spec back with a 20-second example
        /// tooltip only while the text lacks the placeholder. The spec's Tag records the target box
        /// for InsertUserFolderPlaceHolder.
        /// </summary>
        private void HandleToolTipAndButtonSpec(object sender)
        {
            if (sender is KryptonTextBox textBox)
            {
                HideButtonSpec(textBox);
                if (!textBox.Text.Contains(UserFolderPlaceHolder) && textBox.Tag != null && textBox.Tag is string tag)
                {
                    toolTip.Show($@"For example: \\server\share\{UserFolderPlaceHolder}\{tag}",
                        textBox, 10, textBox.Height + 3, 20000);

                    buttonSpec.Tag = textBox;
                    textBox.ButtonSpecs.Add(buttonSpec);
                }
                else
                {
                    toolTip.Hide(textBox);
                }
            }
        }

        /// <summary>
        /// The path must contain a backslash and the placeholder, and must meet one of two
        /// patterns. It either starts with a drive such as "C:\" or an environment variable such as
        /// "%HOMESHARE%\", or it contains "\\server\share" anywhere. For example,
        /// "%HOMESHARE%\[UserFolder]" passes, while "C:\Profiles" fails for lacking the
        /// placeholder.
        /// </summary>
        private static bool IsValidPath(string path)
        {
            return path.Contains(@"\") && path.Contains(UserFolderPlaceHolder) && 
                (
                    Regex.IsMatch(path, @"^([a-z]:|%[^%]+%)\\", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(path, @"\\\\[^\\]+\\[^\\]+", RegexOptions.IgnoreCase)
                );
        }

        /// <summary>
        /// OK needs a valid archive path, a valid path in each enabled optional box, and non-blank
        /// label text when the label controls are visible.
        /// </summary>
        private void UpdateControlState()
        {
            bool profileArchiveValid = IsValidPath(txtProfileArchive.Text);
            btnOK.Enabled = profileArchiveValid &&
                (!txtProfileArchiveBackup.Enabled || IsValidPath(txtProfileArchiveBackup.Text)) &&
                (!txtLogFile.Enabled || IsValidPath(txtLogFile.Text)) &&
                (!comboLabel.Visible || !string.IsNullOrEmpty(comboLabel.Text.Trim()));

            // An optional checkbox stays usable if it is checked, the archive path is valid, or
            // its box already has text. Otherwise it is greyed out.
            cbProfileArchiveBackup.Enabled = cbProfileArchiveBackup.Checked || profileArchiveValid || !string.IsNullOrEmpty(txtProfileArchiveBackup.Text);
            cbLogFile.Enabled = cbLogFile.Checked || profileArchiveValid || !string.IsNullOrEmpty(txtLogFile.Text);
        }

        private static void HideButtonSpec(KryptonTextBox textBox)
        {
            if (textBox != null)
            {
                textBox.ButtonSpecs.Clear();
            }
        }

        private void HelpdeskSupportDetailsDialog_Shown(object sender, EventArgs e)
        {
            if (triple.ProfileArchivePath != null)
            {
                txtProfileArchive.Text = triple.ProfileArchivePath.Path;
            }
            // Unchecking runs cbProfileArchiveBackup_CheckedChanged, which disables the box.
            if (triple.ProfileArchiveBackupPath != null && !string.IsNullOrEmpty(triple.ProfileArchiveBackupPath.Path))
            {
                txtProfileArchiveBackup.Text = triple.ProfileArchiveBackupPath.Path;
            }
            else
            {
                // no values, disable checkbox
                cbProfileArchiveBackup.Checked = false;
            }
            if (triple.LogFilePath != null && !string.IsNullOrEmpty(triple.LogFilePath.Path))
            {
                txtLogFile.Text = triple.LogFilePath.Path;
            }
            else
            {
                // no values, disable checkbox
                cbLogFile.Checked = false;
            }

            // Labels go before UpdateControlState because combo visibility affects whether OK is
            // enabled. Dirty is reset last, because the assignments above set it.
            HandleLabels();

            UpdateControlState();

            dirty = false;
        }

        private void HandleLabels()
        {
            lblLabel.Visible = comboLabel.Visible = UsingLabels;
            if (UsingLabels)
            {
                // Collects the distinct non-empty labels of all triples into the sorted combo and
                // selects this triple's own label.
                foreach (string id in Triple.Triples.Keys)
                {
                    Triple t = Triple.Triples[id];

                    if (t.ProfileArchivePath != null)
                    {
                        string label = t.ProfileArchivePath.Label;
                        if (!string.IsNullOrEmpty(label))
                        {
                            if (!comboLabel.Items.Contains(label))
                            {
                                comboLabel.Items.Add(label);
                            }

                            if (id == triple.ID)
                            {
                                comboLabel.Text = label;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the selection, or inserts at the caret, in whichever box last received the
        /// button spec. Both the menu item and Ctrl+U reach this method.
        /// </summary>
        private void InsertUserFolderPlaceHolder(object sender, EventArgs e)
        {
            if (buttonSpec.Tag is KryptonTextBox textBox)
            {
                textBox.SelectedText = UserFolderPlaceHolder;
            }
        }

        private void txtPathTextBox_Leave(object sender, EventArgs e)
        {
            HideButtonSpec(sender as KryptonTextBox);
            HideToolTip();
        }

        private void HelpdeskSupportDetailsDialog_Move(object sender, EventArgs e)
        {
            // The tooltip is placed relative to a text box, so it is hidden whenever the form
            // moves.
            HideToolTip();
        }

        private void HideToolTip()
        {
            // Hacky way of forcing it to disappear.
            toolTip.Show(string.Empty, this);
            toolTip.Hide(this);
        }

        /// <summary>
        /// Checks each other triple in turn using case-sensitive equality. The first clash shows an
        /// error, focuses the clashing box and returns false. Optional boxes that are disabled are
        /// skipped.
        /// </summary>
        private bool ValidateSettings()
        {
            foreach (string id in Triple.Triples.Keys)
            {
                // Do not check actual triple
                if (id == triple.ID)
                {
                    continue;
                }

                Triple t = Triple.Triples[id];
                if (t.ProfileArchivePath.Path == txtProfileArchive.Text)
                {
                    MessageBox.Show($@"Profile archive path '{txtProfileArchive.Text}' is already configured.",
                        "Profile archive path is already configured",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtProfileArchive.Focus();
                    return false;
                }
                if (txtProfileArchiveBackup.Enabled && t.ProfileArchiveBackupPath != null && t.ProfileArchiveBackupPath.Path == txtProfileArchiveBackup.Text)
                {
                    MessageBox.Show($@"Profile archive backup path '{txtProfileArchiveBackup.Text}' is already configured.",
                        "Profile archive backup path is already configured",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtProfileArchiveBackup.Focus();
                    return false;
                }
                if (txtLogFile.Enabled && t.LogFilePath != null && t.LogFilePath.Path == txtLogFile.Text)
                {
                    MessageBox.Show($@"Log file path '{txtLogFile.Text}' is already configured.",
                        "Log file path is already configured",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtLogFile.Focus();
                    return false;
                }
            }

            return true;
        }

        private void HelpdeskSupportDetailsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dirty)
            {
                // The default button is No. Any answer other than Yes cancels the close.
                if (MessageBox.Show("If you cancel this dialog, the changes you made will not be saved." + Environment.NewLine + Environment.NewLine + "Are you sure you want to cancel?",
                    "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
