/*
 * Lets the user pick a path, either by typing it or through a file or folder chooser, and exposes
 * the result as SelectedPath. FilesOnly and FolderOnly hide one of the chooser buttons once the
 * form is shown. Two helper properties turn the current text into a starting file name and folder
 * for the choosers. OK stays disabled while the text box is blank.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
  public partial class GenericFileOrFolderBrowserDialog : KryptonForm
  {
    public string SelectedPath
    {
      get
      {
        return this.txtPath.Text;
      }

      set
      {
        this.txtPath.Text = value;
      }
    }

    public bool FilesOnly { private get; set; }

    public bool FolderOnly { private get; set; }

    private string SelectedFile
    {
      get
      {
        string selectedPath = this.SelectedPath;
        // A path counts as a file only if it has an extension, so "C:\Tools\app.exe" yields
        // "app.exe" and a folder path without a dot yields an empty name.
        if (!string.IsNullOrEmpty(Path.GetExtension(selectedPath)))
          return Path.GetFileName(selectedPath);
        return string.Empty;
      }
    }

    private string SelectedFolder
    {
      get
      {
        string directoryName = this.SelectedPath;
        // An empty box starts the choosers in Program Files. A path with an extension is reduced
        // to its directory, and anything else is taken as the folder itself.
        if (string.IsNullOrEmpty(directoryName))
          return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        if (!string.IsNullOrEmpty(Path.GetExtension(directoryName)))
          directoryName = Path.GetDirectoryName(directoryName);
        return directoryName;
      }
    }

    public GenericFileOrFolderBrowserDialog(string title)
    {
      this.InitializeComponent();
      DPIHelper.Initialize((Form) this);
      this.Text = title;
      this.Shown += (EventHandler) ((_, __) =>
      {
        // FilesOnly wins when both are set, and the file button moves into the hidden folder
        // button's place.
        if (this.FilesOnly)
        {
          this.btnSelectFolder.Visible = false;
          this.btnSelectFile.Left = this.btnSelectFolder.Left;
        }
        else
        {
          if (!this.FolderOnly)
            return;
          this.btnSelectFile.Visible = false;
        }
      });

      this.btnOK.Enabled = false;
    }

    private void btnSelectFile_Click(object sender, EventArgs e)
    {
      // The filter limits the file chooser to .exe files.
      using (OpenFileDialog fileDlg = new OpenFileDialog() { Title = this.Text, FileName = this.SelectedFile, InitialDirectory = this.SelectedFolder, Filter = "Executable Files (*.exe)|*.exe" })
      {
        if (fileDlg.ShowDialog() != DialogResult.OK)
          return;
        this.SelectedPath = fileDlg.FileName;
      }
    }

    private void btnSelectFolder_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog dlg = new FolderBrowserDialog() { Description = this.Text, SelectedPath = this.SelectedFolder, ShowNewFolderButton = false })
      {
        if (dlg.ShowDialog() != DialogResult.OK)
          return;
        this.SelectedPath = dlg.SelectedPath;
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void txtPath_TextChanged(object sender, EventArgs e)
    {
      // Text that is only whitespace keeps OK disabled.
      this.btnOK.Enabled = this.txtPath.Text.Trim().Length > 0;
    }
  }
}
