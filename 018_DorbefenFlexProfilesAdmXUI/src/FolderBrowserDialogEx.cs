using System;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
    /// <summary>
    /// Folder picker for importing ADMX templates. The template storage folder given to the
    /// constructor cannot be picked, because importing a folder into itself would erase its
    /// templates before they are copied.
    /// </summary>
    class FolderBrowserDialogEx : IDisposable
    {
        private readonly string _excludedFolder;
        private readonly FolderBrowserDialog _dialog = new FolderBrowserDialog();

        public FolderBrowserDialogEx(string excludedFolder)
        {
            _excludedFolder = excludedFolder;
            _dialog.Description = "Select a folder with ADMX templates";
            _dialog.ShowNewFolderButton = false;
        }

        public string SelectedPath
        {
            get { return _dialog.SelectedPath; }
        }

        public DialogResult ShowDialog()
        {
            DialogResult result = _dialog.ShowDialog();
            if (result == DialogResult.OK &&
                Path.GetFullPath(_dialog.SelectedPath).TrimEnd(Path.DirectorySeparatorChar).Equals(
                    Path.GetFullPath(_excludedFolder).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show($"Please select another folder than the ADMX storage folder '{_excludedFolder}'",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return DialogResult.Cancel;
            }
            return result;
        }

        public void Dispose()
        {
            _dialog.Dispose();
        }
    }
}
