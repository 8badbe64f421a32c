/*
 * Runs the import flow for the current environment. GetSourceFolder lets the user pick another
 * environment or a folder on disk, using this form as the picker only when there is more than one
 * choice. SelectFiles then opens a file dialog in that folder. The chosen files and their related
 * files go to ImportExport.CopyItems, and each imported item is logged in the Changelog.
 * ImportFlexConfigFile handles one .ini file and whatever FlexConfigRelatedFileInfo lists for it.
 * ImportFlexRepositoryFiles handles several .xml settings files, each with an optional file of the
 * folder's related extension and an optional .comments file.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ImportExport
{
    /// <summary>
    /// Imports Flex config files or user environment settings from another environment (or a
    /// folder on disk) into a folder of the current one; the counterpart of ExportItem.
    /// </summary>
    public class ImportItem : KryptonForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Only changes the text handed to CopyItems when a Flex config file is imported.
        /// </summary>
        private readonly bool lockdown;
        private KryptonPanel kryptonPanel;
        private KryptonLabel kryptonLabel1;
        private KryptonButton btnCancel;
        private KryptonButton btnOK;
        private KryptonComboBox combo;

        public ImportItem(bool lockdown)
        {
            this.lockdown = lockdown;

            InitializeComponent();
            DPIHelper.Initialize(this);
        }

        /// <summary>
        /// Returns the imported config file's path, or null when nothing was imported.
        /// </summary>
        public string ImportFlexConfigFile(Settings settings, string destinationFolder)
        {
            string sourceFolder = GetSourceFolder(settings, false, "Select source folder for Flex config file import.", null);
            if (sourceFolder == null)
            {
                return null;
            }

            // Multiselect is off, so FileNames holds exactly one entry; the whole expression is
            // null when the dialog is cancelled.
            string file = SelectFiles(sourceFolder, "Select Flex config file to import", "Flex config files (*.ini)|*.ini", false)?[0];
            if (file == null)
            {
                return null;
            }

            // The comparison ignores case, so importing C:\a\x.ini into C:\A is refused.
            if (string.Compare(Path.GetDirectoryName(file), destinationFolder, true) == 0)
            {
                MessageBox.Show("It is not possible to import a Flex config file into its own folder.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            var relatedFiles = new FlexConfigRelatedFileInfo(file).AllRelations;
            relatedFiles.Add(file);
            // The selected file is the key, and its list holds the related files plus the file
            // itself, so all of them are copied as one item.
            var copyFiles = new Dictionary<string, List<string>> { { file, relatedFiles } };
            // In lockdown mode the text is empty; otherwise it is the destination folder in quotes
            // with a leading space. An empty result list means nothing was copied.
            if (ImportExport.CopyItems(true, destinationFolder, copyFiles, lockdown ? string.Empty : string.Format(" '{0}'", destinationFolder), false).Count == 0)
            {
                return null;
            }

            // The returned path is built from the destination folder and the source file name.
            string imported = Path.Combine(destinationFolder, Path.GetFileName(file));
            Changelog.LogChange(imported, Changelog.ChangeEvent.Imported);
            return imported;
        }

        /// <summary>
        /// Imports one or more settings into folder (a folder below the current general path).
        /// Returns true when anything was imported.
        /// </summary>
        public bool ImportFlexRepositoryFiles(Settings settings, string folder, string singularItem)
        {
            // A folder outside the current general path imports nothing.
            if (!folder.StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // The same folder below the source environment's general folder, e.g. FlexRepository\Drive
            string relationPath = folder.Substring(settings.GeneralPath.Length + 1);
            string sourceFolder = GetSourceFolder(settings, true, string.Format("Select source folder for {0} import.", singularItem), relationPath);
            if (sourceFolder == null)
            {
                return false;
            }

            string[] files = SelectFiles(sourceFolder, string.Format("Select {0}(s) to import", singularItem), "User environment settings (*.xml)|*.xml", true);
            if (files == null)
            {
                return false;
            }

            string relatedExtension = ImportExport.GetRelatedFileExtension(folder);
            var copyFiles = new Dictionary<string, List<string>>();
            foreach (string file in files)
            {
                var items = new List<string> { file };
                // Strips the extension: ...\Drive\Map.xml becomes ...\Drive\Map, and then Map plus
                // the related extension and Map.comments are checked.
                string withoutExtension = Path.ChangeExtension(file, null);
                if (relatedExtension != null && File.Exists(withoutExtension + relatedExtension))
                {
                    items.Add(withoutExtension + relatedExtension);
                }
                if (File.Exists(withoutExtension + ".comments"))
                {
                    items.Add(withoutExtension + ".comments");
                }
                copyFiles[file] = items;
            }

            List<string> copiedItems = ImportExport.CopyItems(false, folder, copyFiles, string.Empty, false);
            // Each copied name is combined with the destination folder before it is logged.
            foreach (string copiedItem in copiedItems)
            {
                Changelog.LogChange(Path.Combine(folder, copiedItem), Changelog.ChangeEvent.Imported);
            }

            return copiedItems.Count > 0;
        }

        /// <summary>
        /// Lets the user pick the source: another environment (its general folder, plus
        /// relationPath when given) or a folder on disk. Null when cancelled.
        /// </summary>
        private string GetSourceFolder(Settings settings, bool isUem, string description, string relationPath)
        {
            var environments = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in settings.EnvironmentSettings.Settings)
            {
                // Skips the active environment, except for Flex config imports with silo support,
                // where it may also serve as a source.
                if (pair.Key != settings.SelectedEnvironment || (!isUem && settings.SiloSupport))
                {
                    // The display text goes through AmpersandHelper.Convert; the error message
                    // below reverts it.
                    environments.Add(AmpersandHelper.Convert(string.Format("'{0}' environment", pair.Key)), pair.Value);
                }
            }

            // With silo support, a Flex config import that has no environments still offers the
            // current root path.
            if (environments.Count == 0 && !isUem && settings.SiloSupport)
            {
                environments.Add("Current environment", settings.RootPath);
            }
            // The empty path value marks the disk choice, which the check below turns into a
            // folder browser.
            environments.Add("Folder on disk", string.Empty);

            string root = string.Empty;
            // With only the disk choice left, root stays empty and the picker form is not shown.
            if (environments.Count > 1)
            {
                combo.DataSource = new BindingSource(environments, null);
                combo.DisplayMember = "Key";
                combo.ValueMember = "Value";

                if (ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                // The combo's value is the chosen environment's root path.
                root = combo.SelectedValue as string;
            }

            if (root == string.Empty)
            {
                using (var dialog = new FolderBrowserDialog { ShowNewFolderButton = false, Description = description })
                {
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
                }
            }

            // Resolves the general folder of the chosen root; if that fails the import is
            // abandoned.
            if (!Settings.GetRootFoldersForEnvironment(root, out string general, out _))
            {
                MessageBox.Show(string.Format("Error determining file system structure for {0}.\r\n\r\nImport aborted.", AmpersandHelper.Revert(combo.Text)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Settings imports look in the same subfolder below the source's general folder.
            return relationPath == null ? general : Path.Combine(general, relationPath);
        }

        private static string[] SelectFiles(string folder, string title, string filter, bool multiselect)
        {
            using (var dialog = new OpenFileDialog { Title = title, Filter = filter, InitialDirectory = folder, Multiselect = multiselect, CheckFileExists = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : null;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The Next button closes the picker with OK so that GetSourceFolder can read the combo
            // selection.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.combo = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.combo);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.DockSideList;
            this.kryptonPanel.Size = new System.Drawing.Size(387, 101);
            this.kryptonPanel.TabIndex = 2;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(7, 12);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(112, 20);
            this.kryptonLabel1.TabIndex = 4;
            this.kryptonLabel1.Values.Text = "Import source:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(189, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Values.Text = "&Next";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // combo
            // 
            this.combo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.combo.Location = new System.Drawing.Point(12, 35);
            this.combo.Name = "combo";
            this.combo.Size = new System.Drawing.Size(363, 21);
            this.combo.TabIndex = 0;
            // 
            // ImportItem
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(387, 101);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 139);
            this.Name = "ImportItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Import Source";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
