using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Properties;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.ImportExport
{
    public class ExportItem : KryptonForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.kryptonLabel1.Values.Text = "Export destination:";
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
            this.combo.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.combo.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
            this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo.DropDownWidth = 260;
            this.combo.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.combo.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Ribbon;
            this.combo.Location = new System.Drawing.Point(12, 35);
            this.combo.Name = "combo";
            this.combo.Size = new System.Drawing.Size(363, 21);
            this.combo.TabIndex = 0;
            // 
            // ExportItem
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(387, 101);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1300, 139);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 139);
            this.Name = "ExportItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Export Destination";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private readonly bool lockdown;
        private readonly bool folderOnly;
        private KryptonPanel kryptonPanel;
        private KryptonLabel kryptonLabel1;
        private KryptonButton btnCancel;
        private KryptonButton btnOK;
        private KryptonComboBox combo;

        public ExportItem(bool lockdown, bool folderOnly = false)
        {
            this.lockdown = lockdown;
            this.folderOnly = folderOnly;

            InitializeComponent();
            DPIHelper.Initialize(this);
        }

        public string FlexConfigFile { get; private set; }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private string GetExportDestinationRoot(Settings settings, bool isUem, out string environmentName)
        {
            // Without the right to edit other environments, only a folder on disk is offered.
            environmentName = null;
            if (folderOnly)
                return string.Empty;

            // Remove the current environment from the list of environments unless the 'Copy current silo
            // settings' option has been enabled
            Dictionary<string, string> environments = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in settings.EnvironmentSettings.Settings)
            {
                if (pair.Key != settings.SelectedEnvironment || (!isUem && settings.SiloSupport))
                {
                    environments.Add(AmpersandHelper.Convert(string.Format("'{0}' environment", pair.Key)), pair.Value);
                }
            }

            environmentName = null;
            if (environments.Count == 0)
            {
                if (isUem || !settings.SiloSupport)
                {
                    return string.Empty;
                }

                environments.Add("Current environment", settings.RootPath);
            }

            // Add option for 'local' destination
            environments.Add("Folder on disk", string.Empty);

            combo.DataSource = new BindingSource(environments, null);
            combo.DisplayMember = "Key";
            combo.ValueMember = "Value";

            if (ShowDialog() == DialogResult.OK)
            {
                environmentName = AmpersandHelper.Revert(combo.Text);
                return combo.SelectedValue as string;
            }

            return null;
        }

        private static string BrowseForDestinationFolder(string destination, string description)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = true, Description = description })
            {
                if (destination != string.Empty)
                {
                    dialog.SelectedPath = destination;
                }
                else
                {
                    dialog.RootFolder = Environment.SpecialFolder.Desktop;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }

                return null;
            }
        }

        private static string FindMatchInDestination(string destination, string environmentName, Settings settings, string filePath, bool isFromSilo, ImageList imageList, ref string destinationForLogging)
        {
            // If we're trying to copy files from a silo source then silo support must be available
            if (isFromSilo && !settings.SiloSupport)
            {
                return destination;
            }

            string general, silo;
            if (!Settings.GetRootFoldersForEnvironment(destination, out general, out silo))
            {
                MessageBox.Show(string.Format("Error determining file system structure for {0}.\r\n\r\nExport aborted.", environmentName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            string relativeFlexConfigFolder;
            if (environmentName == "Current environment")
            {
                // Export to current environment
                environmentName = "current environment";
                relativeFlexConfigFolder = string.Empty;
            }
            else if (destination == settings.RootPath)
            {
                // Copy current silo settings
                relativeFlexConfigFolder = string.Empty;
            }
            else if (isFromSilo)
            {
                // Given that this is an export the filePath must start with SilosPath but just to be safe we'll double check it when calculating relative path
                if (filePath.StartsWith(settings.SilosPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    relativeFlexConfigFolder = filePath.Substring(settings.SilosPath.Length);
                }
                else
                {
                    relativeFlexConfigFolder = string.Empty;
                }

                if (silo == null)
                {
                    // Target destination doesn't support silos
                    relativeFlexConfigFolder = string.Empty;
                    isFromSilo = false;
                }
            }
            else
            {
                // Given that this is an export the filePath must start with GeneralPath but just to be safe we'll double check it when calculating relative path
                if (filePath.StartsWith(Path.GetFullPath(settings.GeneralPath), StringComparison.InvariantCultureIgnoreCase))
                {
                    relativeFlexConfigFolder = filePath.Substring(Path.GetFullPath(settings.GeneralPath).Length);
                }
                else
                {
                    relativeFlexConfigFolder = string.Empty;
                }
            }

            // relativeFlexConfigFolder is a file path relative to root environment folder that starts with the char '\\' - trim that off and
            // we'll be left with the folder that should initially be selected when we show a browse dialog
            relativeFlexConfigFolder = relativeFlexConfigFolder.TrimStart(new[] { '\\' });
            if (!string.IsNullOrEmpty(relativeFlexConfigFolder))
            {
                // relativeFlexConfigFolder is currently a file path relative to the root, so strip the filename to leave the folder
                relativeFlexConfigFolder = Path.GetDirectoryName(relativeFlexConfigFolder);
            }

            using (FlexConfigFileBrowseDialog dialog = new FlexConfigFileBrowseDialog(string.Format("Select destination folder in {0}", environmentName), general, silo, imageList)
            {
                IsExport = true,
                InitialPath = relativeFlexConfigFolder,
                FromSilo = isFromSilo
            })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    destinationForLogging = dialog.ConfigFileFolder;
                    return dialog.AbsoluteConfigFileFolder;
                }

                return null;
            }
        }

        public bool ExportFlexConfigFile(Settings settings, string filePath, bool isFromSilo, ImageList imageList)
        {
            string environmentName;
            string destination;
            string normalizedDestination = destination = GetExportDestinationRoot(settings, false, out environmentName);
            if (destination == null)
            {
                return false;
            }

            int? exportDestinationMaxVersions = null;
            string destinationForLogging = string.Empty;

            if (destination == string.Empty)
            {
                destination = BrowseForDestinationFolder(destination, "Select target folder for Flex config file export.");
                if (destination == null)
                {
                    return false;
                }

                destinationForLogging = destination;
            }
            else
            {
                // Determine max versions setting for destination - we will use this when logging copied items
                exportDestinationMaxVersions = Settings.GetMaxVersionsForEnvironment(destination);

                // The user selected a named exportDestination (e.g. production environment) - determine flexconfig folder to use in that exportDestination
                destination = FindMatchInDestination(destination, environmentName, settings, filePath, isFromSilo, imageList, ref destinationForLogging);
                if (destination == null)
                {
                    return false;
                }
            }

            if (string.Compare(destination, Path.GetDirectoryName(filePath), true) == 0)
            {
                MessageBox.Show("It is not possible to export a Flex config file to its own folder.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            FlexConfigRelatedFileInfo relatedFiles = new FlexConfigRelatedFileInfo(filePath);

            List<string> relatedFileAbsolutePaths = relatedFiles.AllRelations;
            // Add main file to the list of files to copy
            relatedFileAbsolutePaths.Add(filePath);

            Dictionary<string, List<string>> copyFiles = new Dictionary<string, List<string>>();
            copyFiles[filePath] = relatedFileAbsolutePaths;

            if (!lockdown)
            {
                // For display purposes only - show what was specified in the target destination selection dialog/folder
                destinationForLogging = destination;
            }

            if (!string.IsNullOrEmpty(destinationForLogging))
            {
                destinationForLogging = string.Format(" '{0}'", destinationForLogging);
            }

            FlexConfigFile = Path.Combine(destination, Path.GetFileName(filePath));

            return ImportExport.CopyItems(true, destination, copyFiles, destinationForLogging, true, normalizedDestination, exportDestinationMaxVersions).Count > 0;
        }

        public void ExportFlexRepositoryFiles(Settings settings, List<string> uemSettings, string relatedExtension)
        {
            if (uemSettings.Count == 0 || !uemSettings[0].StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // All items should reside within the same folder (this is assured by logic at the UI layer)
            string sourceFolderPath = Path.GetDirectoryName(uemSettings[0]);

            // Determine relative part of source environment path e.g. Production\Settings\File\ABCDEF
            string relationPath = sourceFolderPath.Substring(settings.GeneralPath.Length + 1);

            string environmentName;
            string destination;
            string normalizedDestination = destination = GetExportDestinationRoot(settings, true, out environmentName);
            if (destination == null)
            {
                return;
            }

            int? exportDestinationMaxVersions = null;
            string destinationForLogging;

            if (destination == string.Empty)
            {
                destination = BrowseForDestinationFolder(destination, "Select target folder for user environment setting(s) export.");
                if (destination == null)
                {
                    return;
                }

                destinationForLogging = destination;
            }
            else
            {
                // Determine max versions setting for destination - we will use this when logging copied items
                exportDestinationMaxVersions = Settings.GetMaxVersionsForEnvironment(destination);

                // Ensure the destination folder has a similar structure to the source e.g.
                // if this is a 'File' type item ensure an appropriate 'File' folder exists in the destination environment
                string destinationGeneral;
                string destinationSilo;
                if (Settings.GetRootFoldersForEnvironment(destination, out destinationGeneral, out destinationSilo))
                {
                    destination = Path.Combine(destinationGeneral, relationPath);
                    Utilities.CreateFolderIfNecessary(destination);
                    destinationForLogging = string.Empty;
                }
                else
                {
                    MessageBox.Show(string.Format("Error determining file system structure for {0}.\r\n\r\nExport aborted.", environmentName), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Dictionary<string, List<string>> copyFiles = new Dictionary<string, List<string>>();

            // Add related files for each item
            foreach (string fileWithoutExtension in uemSettings)
            {
                string uemSettingFile = fileWithoutExtension + ".xml";

                List<string> relatedItems = new List<string>();
                relatedItems.Add(uemSettingFile);

                if (relatedExtension != null)
                {
                    // FlexMigrate or FlexAppAttach
                    relatedItems.Add(fileWithoutExtension + relatedExtension);
                }

                string comments = fileWithoutExtension + ".comments";
                if (File.Exists(comments))
                {
                    // Comments
                    relatedItems.Add(comments);
                }

                // Add UEM setting and all related files
                copyFiles[uemSettingFile] = relatedItems;
            }

            List<string> copiedItems = ImportExport.CopyItems(false, destination, copyFiles, destinationForLogging, true, normalizedDestination, exportDestinationMaxVersions);

            // Log exports within source folder
            foreach (string copiedItem in copiedItems)
            {
                Changelog.LogChange(Path.Combine(sourceFolderPath, copiedItem), Changelog.ChangeEvent.Exported);
            }
        }
    }
}
