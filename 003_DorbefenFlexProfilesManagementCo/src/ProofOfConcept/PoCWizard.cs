/*
 * Installs a bundled set of default configuration items into the folder passed to the constructor,
 * from a modal dialog. The first OK click starts a BackgroundWorker. Its DoWork reads the embedded
 * ZIP, writes and unpacks it in a new random temp folder, and removes the Office items the user
 * did not select and any repository folders the edition does not allow. It then stops if any file
 * would land on an existing one, and otherwise copies the tree. Status text reaches the label
 * through ReportProgress. On completion, OK is re-enabled to close the dialog, or the dialog
 * cancels if there is no result. Dispose removes the temp folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Changelog = Renvivan.DEM.Changelog.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProofOfConcept
{
    public class PoCWizard : KryptonForm
    {
        /// <summary>
        /// Serves as the manifest resource name, which GetManifestResourceStream(Type, string)
        /// scopes by this type's namespace, and as the name of the ZIP written into the temp
        /// folder.
        /// </summary>
        private const string FileName = "PoC.zip";
        /// <summary>
        /// Top-level folder inside the ZIP; its contents, not the folder itself, are copied into
        /// generalFolder.
        /// </summary>
        private const string RootFolder = "UserProfile";
        private readonly string generalFolder;
        /// <summary>
        /// Stays null until CreateTempFolder succeeds; DeleteTempFolder checks for that null.
        /// </summary>
        private string tempFolder;

        public PoCWizard(string generalFolder)
        {
            this.generalFolder = generalFolder;
            InitializeComponent();
            DPIHelper.Initialize(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // There are two use cases for the OK button:
            // 1. Clicking OK from the explanation before the task has been started.
            // 2. Clicking OK after the task has been completed successfully.

            if (btnCancel.Visible)
            {
                // Task not started yet. Start it now.
                backgroundWorker.WorkerReportsProgress = true;
                // The handlers are attached here, not in InitializeComponent. This branch runs
                // only while Cancel is visible, and the next line hides it, so they are attached
                // once.
                backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
                backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
                backgroundWorker.DoWork += backgroundWorker_DoWork;
                // Hiding Cancel is also how a later OK click is recognised as the close case.
                // Disabling OK blocks clicks until RunWorkerCompleted enables it again.
                cb2016.Visible = btnCancel.Visible = btnOK.Enabled = false;
                btnOK.Left = btnCancel.Left;
                // The checkbox is hidden, so the dialog gets a fixed height of 137. Setting
                // MaximumSize to that height stops vertical resizing.
                MinimumSize = new Size(MinimumSize.Width, 137);
                MaximumSize = new Size(MaximumSize.Width, MinimumSize.Height);
                Height = MinimumSize.Height;
                labelHeader.Text = "Installing Easy Start default configuration items...";
                labelStatusUpdate.Text = string.Empty;
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null Result tells RunWorkerCompleted that the run failed. It stays null if the
            // resource is missing or empty, if extraction returns false, or if an exception is
            // caught below.
            e.Result = null;

            try
            {
                // Ensure the ZIP is actually present. If not, maybe the build was done incorrectly.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), FileName))
                {
                    if ((stream != null) && (stream.Length > 0))
                        if (ExtractPoC(stream))
                            e.Result = "success!";
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed after the message, so the worker ends normally with a
                // null Result and the dialog cancels.
                MessageBox.Show(string.Format("Error creating Easy Start settings:\n\n{0}", ex.Message),
                    "Error creating Easy Start settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Both failure and a missing resource end here, and the dialog closes with
            // DialogResult.Cancel.
            if (e.Result == null)
            {
                // Something went wrong
                Cancel();
                return;
            }

            // Success
            labelHeader.Text = "The Easy Start default configuration items have been installed successfully.";
            labelStatusUpdate.Text = "You can now explore these items in the 'Personalization', 'User Environment', and 'Condition Sets' ribbon tabs.";
            btnOK.Enabled = true;
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Check for a result message
            string status = e.UserState as string;

            if (status != null)
                labelStatusUpdate.Text = status;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        private void Cancel()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Pruning happens in the temp copy before the conflict check, so only files that would
        /// really be installed are checked. Nothing is copied into generalFolder until that check
        /// passes.
        /// </summary>
        private bool ExtractPoC(Stream stream)
        {
            Progress("Creating temp folder");

            // The && short-circuits, so ExtractZip runs only once tempFolder has been set.
            if (CreateTempFolder() && ExtractZip(stream))
            {
                DeleteOfficeFiles();
                DeleteEnterpriseOnlyFiles();

                var POFolder = Path.Combine(tempFolder, RootFolder);

                if (NoConflicts(POFolder, generalFolder))
                {
                    Progress("Installing files");
                    CopyFolder(POFolder, generalFolder);
                    return true;
                }
            }

            return false;
        }

        private bool ExtractZip(Stream stream)
        {
            Progress("Writing ZIP");
            string zipPath = Path.Combine(tempFolder, FileName);
            // Reads the whole resource into memory with a buffer sized from stream.Length, then
            // writes it to disk.
            var bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            using (var f = File.Create(zipPath, bytes.Length))
                f.Write(bytes, 0, bytes.Length);

            Progress("Extracting ZIP");
            // Path.GetTempFileName creates a new empty file and passes its path as the third
            // argument.
            if (PredefinedSettings.FlexZip.UnZip(tempFolder, zipPath, Path.GetTempFileName()))
            {
                // The ZIP is deleted only on success. Otherwise it stays in the temp folder until
                // Dispose removes it.
                File.Delete(zipPath);
                return true;
            }

            return false;
        }

        private void DeleteOfficeFiles()
        {
            Progress("Skipping non-selected Microsoft Office files");
            // The year comes from the checkbox name. "cb2016".Substring(2) gives "2016", which
            // targets the folder "UserProfile\Microsoft Office 2016" and
            // "UserProfile\FlexRepository\ConditionSet\Microsoft Office 2016.xml".
            DeleteOfficePersonalization(cb2016);
            DeleteOfficeConditionSet(cb2016);
        }

        private void DeleteOfficePersonalization(KryptonCheckBox checkBox)
        {
            // Deletion happens only when the box is unchecked. Errors are ignored, so a missing
            // item does not fail the install.
            if (!checkBox.Checked)
            {
                try
                {
                    Directory.Delete(
                        Path.Combine(Path.Combine(tempFolder, RootFolder),
                            string.Format("Microsoft Office {0}", checkBox.Name.Substring(2))), true);
                }
                catch
                {
                }
            }
        }

        private void DeleteOfficeConditionSet(KryptonCheckBox checkBox)
        {
            if (!checkBox.Checked)
            {
                try
                {
                    File.Delete(Path.Combine(Path.Combine(tempFolder, RootFolder),
                        string.Format("FlexRepository\\ConditionSet\\Microsoft Office {0}.xml", checkBox.Name.Substring(2))));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recursively deletes each FlexRepository subfolder whose name
        /// Edition.IsAllowedFlexRepositoryFolder rejects. Unlike the Office deletions, errors here,
        /// including a missing FlexRepository folder, reach DoWork's catch.
        /// </summary>
        private void DeleteEnterpriseOnlyFiles()
        {
            var poPath = Path.Combine(Path.Combine(tempFolder, RootFolder), "FlexRepository");
            foreach (var folder in Directory.GetDirectories(poPath))
            {
                if (!Edition.IsAllowedFlexRepositoryFolder(Path.GetFileName(folder)))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Only the first conflict found is reported, and it stops the install.
        /// </summary>
        private bool NoConflicts(string source, string dest)
        {
            Progress("Checking for conflicts");

            string conflictingFilePath = FindExistingFile(source, dest);

            if (conflictingFilePath != null)
            {
                MessageBox.Show(string.Format("File '{0}' already exists. Aborting.", conflictingFilePath),
                    "File exists",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the tree depth first, checking files before subfolders, and returns the first
        /// destination file that already exists. Existing folders with the same name do not count,
        /// so they get merged. If dest is missing, nothing below it can clash and null comes back
        /// at once. For example, temp\UserProfile\FlexRepository\a.xml conflicts when
        /// generalFolder\FlexRepository\a.xml exists.
        /// </summary>
        private string FindExistingFile(string source, string dest)
        {
            Progress(string.Format("Checking for conflicts in folder '{0}'", dest));
            if (!Directory.Exists(dest))
                return null;

            foreach (var sourceFile in Directory.GetFiles(source))
            {
                string file = Path.GetFileName(sourceFile);

                file = Path.Combine(dest, file);
                if (File.Exists(file))
                    return file;
            }

            foreach (var sourceFolder in Directory.GetDirectories(source))
            {
                string nextSource = Path.GetFileName(sourceFolder);
                var existingFile = FindExistingFile(sourceFolder, Path.Combine(dest, nextSource));
                if (existingFile != null)
                    return existingFile;
            }

            return null;
        }

        /// <summary>
        /// Copies the tree recursively and creates missing folders. Overwrite is set to true, but
        /// the earlier conflict check means no existing file is expected.
        /// </summary>
        private void CopyFolder(string source, string destination)
        {
            if (!Directory.Exists(destination))
            {
                Progress(string.Format("Creating folder '{0}'", destination));
                Directory.CreateDirectory(destination);
            }

            foreach (var sourceFile in Directory.GetFiles(source))
            {
                string file = Path.GetFileName(sourceFile);
                var destFile = Path.Combine(destination, file);

                Progress(string.Format("Installing file '{0}'", destFile));
                File.Copy(sourceFile, destFile, true);

                // The comparison ignores case, so ".XML" and ".Ini" are logged too. Other
                // extensions are copied without a changelog entry.
                if (string.Compare(Path.GetExtension(destFile), ".ini", true) == 0
                ||  string.Compare(Path.GetExtension(destFile), ".xml", true) == 0)
                {
                    Changelog.LogChange(destFile, Changelog.ChangeEvent.Installed);
                }
            }

            foreach (var sourceFolder in Directory.GetDirectories(source))
            {
                string folder = Path.GetFileName(sourceFolder);
                var destFolder = Path.Combine(destination, folder);

                CopyFolder(sourceFolder, destFolder);
            }
        }

        /// <summary>
        /// Tries up to 10 random names. A name is skipped if the folder exists, or if it holds
        /// entries after CreateDirectory, which does not fail on an existing folder. When all tries
        /// are used up, the exception is caught, shown, and false is returned.
        /// </summary>
        private bool CreateTempFolder()
        {
            try
            {
                for (int retriesLeft = 10; retriesLeft > 0; retriesLeft--)
                {
                    var candidateFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (Directory.Exists(candidateFolder))
                        continue;

                    var dirInfo = Directory.CreateDirectory(candidateFolder);
                    if (dirInfo.GetFileSystemInfos().Length > 0)
                        continue;

                    tempFolder = candidateFolder;
                    return true;
                }

                throw new DirectoryNotFoundException("All candidate temp folders already exist");
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error creating temporary folder:\n\n{0}", ex.Message),
                    "Error creating temporary folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// The percentage is always 0; only the message is read by
        /// backgroundWorker_ProgressChanged. ReportProgress needs WorkerReportsProgress, which
        /// btnOK_Click sets before RunWorkerAsync.
        /// </summary>
        private void Progress(string message)
        {
            backgroundWorker.ReportProgress(0, message);
        }

        /// <summary>
        /// The temp folder is removed only on an explicit Dispose, not on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                DeleteTempFolder();
            }

            base.Dispose(disposing);
        }

        private void DeleteTempFolder()
        {
            // We want to ensure exceptions are handled here so as not to obscure
            // anything more important than deleting a temp folder :)
            if (tempFolder != null)
            {
                // Makes up to 5 attempts, ignoring every error. If all of them fail, the folder is
                // left in place.
                for (int retriesLeft = 5; retriesLeft > 0; retriesLeft--)
                {
                    try
                    {
                        Directory.Delete(tempFolder, true);
                        return;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
        }

        private KryptonPanel panel;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private KryptonLabel labelStatusUpdate;
        private KryptonLabel labelHeader;
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// DeleteOfficeFiles builds paths from this control's Name, so renaming it changes which
        /// Office items are removed.
        /// </summary>
        private KryptonCheckBox cb2016;
        private IContainer components;

        /// <summary>
        /// These are designer-style layout values. The initial height limits of 187 are replaced by
        /// 137 once the task starts.
        /// </summary>
        private void InitializeComponent()
        {
            panel = new KryptonPanel();
            labelStatusUpdate = new KryptonLabel();
            cb2016 = new KryptonCheckBox();
            labelHeader = new KryptonLabel();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            backgroundWorker = new BackgroundWorker();
            ((ISupportInitialize)panel).BeginInit();
            panel.SuspendLayout();
            SuspendLayout();
            panel.Controls.Add(labelStatusUpdate);
            panel.Controls.Add(cb2016);
            panel.Controls.Add(labelHeader);
            panel.Controls.Add(btnOK);
            panel.Controls.Add(btnCancel);
            panel.Dock = DockStyle.Fill;
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Name = "panel";
            panel.PaletteMode = PaletteMode.Global;
            panel.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            panel.Size = new System.Drawing.Size(654, 148);
            panel.TabIndex = 1;
            labelStatusUpdate.LabelStyle = LabelStyle.NormalControl;
            labelStatusUpdate.Location = new System.Drawing.Point(13, 36);
            labelStatusUpdate.Name = "labelStatusUpdate";
            labelStatusUpdate.PaletteMode = PaletteMode.Global;
            labelStatusUpdate.Size = new System.Drawing.Size(640, 20);
            labelStatusUpdate.TabIndex = 0;
            labelStatusUpdate.TabStop = false;
            labelStatusUpdate.Text = "You can use these items as is, delete some of them, or just use this as a starting point for your own implementation.";
            labelStatusUpdate.Values.ExtraText = "";
            labelStatusUpdate.Values.Image = null;
            labelStatusUpdate.Values.Text = "You can use these items as is, delete some of them, or just use this as a starting point for your own implementation.";
            cb2016.LabelStyle = LabelStyle.NormalControl;
            cb2016.Location = new System.Drawing.Point(17, 68);
            cb2016.Name = "cb2016";
            cb2016.PaletteMode = PaletteMode.Global;
            cb2016.Size = new System.Drawing.Size(536, 20);
            cb2016.TabIndex = 4;
            cb2016.Text = "In addition to the default items, install configuration items for Microsoft Office 2016/2019/365";
            cb2016.Values.ExtraText = "";
            cb2016.Values.Image = null;
            cb2016.Values.Text = "In addition to the default items, install configuration items for Microsoft Office 2016/2019/365";
            labelHeader.LabelStyle = LabelStyle.NormalControl;
            labelHeader.Location = new System.Drawing.Point(13, 13);
            labelHeader.Name = "labelHeader";
            labelHeader.PaletteMode = PaletteMode.Global;
            labelHeader.Size = new System.Drawing.Size(571, 20);
            labelHeader.TabIndex = 0;
            labelHeader.TabStop = false;
            labelHeader.Text = "Easy Start installs a default set of configuration items, so you can quickly get a feel for the functionality.";
            labelHeader.Values.ExtraText = "";
            labelHeader.Values.Image = null;
            labelHeader.Values.Text = "Easy Start installs a default set of configuration items, so you can quickly get a feel for the functionality.";
            btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Location = new System.Drawing.Point(456, 111);
            btnOK.Name = "btnOK";
            btnOK.PaletteMode = PaletteMode.Global;
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 5;
            btnOK.Text = "&OK";
            btnOK.Values.ExtraText = "";
            btnOK.Values.Image = null;
            btnOK.Values.ImageStates.ImageCheckedNormal = null;
            btnOK.Values.ImageStates.ImageCheckedPressed = null;
            btnOK.Values.ImageStates.ImageCheckedTracking = null;
            btnOK.Values.Text = "&OK";
            btnOK.Click += btnOK_Click;
            btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(552, 111);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = PaletteMode.Global;
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "&Cancel";
            btnCancel.Values.ExtraText = "";
            btnCancel.Values.Image = null;
            btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            btnCancel.Values.Text = "&Cancel";
            btnCancel.Click += btnCancel_Click;
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(654, 148);
            ControlBox = false;
            Controls.Add(panel);
            MaximumSize = new System.Drawing.Size(2406, 187);
            MinimumSize = new System.Drawing.Size(670, 187);
            Name = "PoCWizard";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Easy Start";
            ((ISupportInitialize)panel).EndInit();
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
