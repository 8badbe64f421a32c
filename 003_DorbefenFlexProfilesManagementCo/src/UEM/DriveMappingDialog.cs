/*
 * Edits a drive mapping as a remote path plus a drive letter picked from A: to Z:, with run once,
 * undo and async options shown. Loading fills the path and selects the stored letter. Saving trims
 * trailing backslashes, checks that the path is present, is a UNC or WebDAV path and is a valid
 * path name, requires a letter, and only then writes remote and drive.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one drive mapping setting stored as an XML element of type "driveMapping" with the
    /// attributes remote and drive.
    /// </summary>
    internal class DriveMappingDialog : UemSettingsDialog
    {
        private const string FieldRemotePath = "Remote path";
        private const string FieldDriveLetter = "Drive letter";

        private readonly KryptonTextBox textUnc;
        private readonly KryptonComboBox comboDrive;

        /// <summary>
        /// Without the flag the dialog is not file-based.
        /// </summary>
        internal DriveMappingDialog(string folder) : this(folder, false)
        {
        }

        internal DriveMappingDialog(string folder, bool isFileBased) : base(folder)
        {
            IsFileBased = isFileBased;
            Text = "Drive Mapping";
            xmlType = "driveMapping";

            textUnc = AddBrowsableTextBox("Unc", "Remote path:", (sender, _) => BrowseFolder(sender, "Please select a folder."));

            comboDrive = AddComboBox("Drive", "Drive letter:");
            comboDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items are "A:" to "Z:", 26 entries, matching the drive attribute format that load
            // looks up by exact text.
            for (char letter = 'A'; letter <= 'Z'; letter++)
            {
                comboDrive.Items.Add(letter + ":");
            }

            ShowRunOnce();
            ShowUndo();
            ShowAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textUnc);
                Dispose(comboDrive);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            textUnc.Text = setting.GetAttribute("remote");
            // An unknown or missing letter leaves no selection, which save then refuses.
            comboDrive.SelectedIndex = comboDrive.Items.IndexOf(setting.GetAttribute("drive"));
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Trimmed before validation, so "\\server\share\" is stored as "\\server\share", and
            // text made only of backslashes becomes empty and fails the first check.
            textUnc.Text = textUnc.Text.TrimEnd('\\');

            if (validator.IsEmpty(textUnc, FieldRemotePath)) return false;
            // Checks run in this order and the first failure stops the save with nothing written.
            if (validator.IsNoUncAndNoWebDevPath(textUnc, FieldRemotePath)) return false;
            if (validator.IsInvalidPathName(textUnc, FieldRemotePath, true)) return false;
            if (validator.IsEmpty(comboDrive, FieldDriveLetter)) return false;

            SetAttribute("remote", textUnc.Text);
            // Text of the selected item, such as "H:".
            SetAttribute("drive", comboDrive.Text);
            return true;
        }
    }
}
