/*
 * Edits a setting whose data lives in a settings archive stored beside its XML file, either as
 * registry content built from a .REG file or as files and folders. The constructor flags pick the
 * XML type and window title, and decide which controls exist: registry mode gets a drop button
 * with two menu items, files-and-folders mode uses the edit button as its create button, and user
 * settings that are neither file based nor computer settings get a before/after phase combo. The
 * ProfileArchive is created on demand by EnsureExpanded on the first edit, create or duplicate.
 * Any change made through it sets zipOnClose, which makes saving rebuild the archive and makes
 * renaming delete the old archive instead of moving it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.Search;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class RegistryFilesFoldersDialog : UemSettingsDialog
    {
        private readonly KryptonLabel labelSettings;
        private readonly KryptonDropButton buttonCreate;
        private readonly KryptonButton buttonEdit;
        private readonly KryptonContextMenu contextMenu;
        private readonly KryptonContextMenuItems contextMenuItems;
        private readonly KryptonContextMenuItem itemEmptyReg;
        private readonly KryptonContextMenuItem itemImportReg;
        private readonly KryptonComboBox comboPhase;
        private readonly KryptonLabel labelPhase;

        public const string XmlTypeFilesAndFolders = "file";
        public const string XmlTypeRegistry = "reg";

        private const string SearchFieldApplySettings = "Apply settings";

        /// <summary>
        /// These three flags are fixed at construction, and isPathBasedUserSetting decides whether
        /// comboPhase exists, so every use of comboPhase is guarded by it.
        /// </summary>
        private readonly bool isFilesAndFolders;
        private readonly bool isComputer;
        private readonly bool isPathBasedUserSetting;
        /// <summary>
        /// Stays null until EnsureExpanded creates it.
        /// </summary>
        private ProfileArchive profileArchive;
        /// <summary>
        /// Set after any change made through the archive; saving then writes a new archive file
        /// instead of keeping the existing one.
        /// </summary>
        private bool zipOnClose;

        protected override bool IsComputerSetting()
        {
            return this.isComputer;
        }

        internal RegistryFilesFoldersDialog(string folder, bool isFilesAndFolders = false, bool isFileBased = false, bool isComputerSetting = false) : base(folder)
        {
            this.IsFileBased = isFileBased;
            this.isFilesAndFolders = isFilesAndFolders;
            this.isComputer = isComputerSetting;
            // isComputer must already be assigned here because IsComputerSetting reads it.
            this.isPathBasedUserSetting = !this.IsFileBased && !this.IsComputerSetting();

            if (isFilesAndFolders)
            {
                this.Text = "Files and Folders";
                this.xmlType = XmlTypeFilesAndFolders;
            } 
            else
            {
                this.Text = "Registry Settings";
                this.xmlType = XmlTypeRegistry;
            }

            this.labelSettings = this.AddLabel("labelSettings", "No registry settings are configured.");
            this.buttonEdit = this.AddRightAlignedButton("buttonEdit", "&Edit...");
            this.buttonEdit.Enabled = false;
            // The archive is expanded on the first click, and the state changes only when Edit
            // reports success.
            this.buttonEdit.Click += (object _, EventArgs __) =>
            {
                if (this.EnsureExpanded() && this.profileArchive.Edit())
                {
                    this.SetButtonState();
                    this.zipOnClose = true;
                    this.MarkDirty();
                }
            };

            // Files and folders have no separate create button, so the edit button starts enabled
            // as a create button and buttonCreate stays null.
            if (isFilesAndFolders)
            {
                this.labelSettings.Text = "No files and folders are configured.";
                this.buttonEdit.Text = "C&reate...";
                this.buttonEdit.Enabled = true;
            }
            else
            {
                this.contextMenu = new KryptonContextMenu();
                this.contextMenuItems = new KryptonContextMenuItems();
                this.itemEmptyReg = new KryptonContextMenuItem("&Use empty .REG file...");
                this.itemEmptyReg.Click += this.ItemClicked;
                this.itemImportReg = new KryptonContextMenuItem("&Import .REG file...");
                this.itemImportReg.Click += this.ItemClicked;
                this.contextMenu.Items.Add(this.contextMenuItems);
                this.contextMenuItems.Items.Add(this.itemEmptyReg);
                this.contextMenuItems.Items.Add(this.itemImportReg);
                this.buttonCreate = this.AddDropButton("buttonCreate", "C&reate", this.buttonEdit);
                this.buttonCreate.KryptonContextMenu = this.contextMenu;
            }

            if (!FlexZip.CanZip)
            {
                this.buttonEdit.Enabled = false;
                this.buttonEdit.Tag = "This function depends on FlexEngine functionality that is not available.\r\nPlease repair your installation.";
                this.SetToolTip(this.buttonEdit);
                // buttonCreate exists only in registry mode.
                if (this.buttonCreate != null)
                {
                    this.buttonCreate.Enabled = false;
                    this.buttonCreate.Tag = "This function depends on FlexEngine functionality that is not available.\r\nPlease repair your installation.";
                    this.SetToolTip(this.buttonCreate);
                }
            }

            if (this.isPathBasedUserSetting)
            {
                this.comboPhase = this.AddComboBox("comboPhase", "Apply settings:");
                this.comboPhase.Items.Add("Before");
                this.comboPhase.Items.Add("After");
                this.labelPhase = this.AddLabel("labelPhase", "profile archive import", this.comboPhase);
            }

            if (!isComputer)
            {
                this.ShowRunOnce();
            }
        }

        /// <summary>
        /// In registry mode buttonEdit is enabled only by SetButtonState, so an enabled edit button
        /// means settings are already configured. Declining the overwrite returns before the
        /// archive is expanded.
        /// </summary>
        private void ItemClicked(object sender, EventArgs e)
        {
            if (this.buttonEdit.Enabled && MessageBox.Show("Registry settings are already configured. Do you want to overwrite these settings?", "Overwrite settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (this.EnsureExpanded())
            {
                if (sender == this.itemEmptyReg)
                {
                    // The empty .REG file is put into the archive before the editor opens, so the
                    // buttons change even if Edit returns false, but zipOnClose and the dirty mark
                    // follow only a successful edit.
                    this.profileArchive.UpdateRegFile(null, null);
                    this.SetButtonState();
                    if (this.profileArchive.Edit())
                    {
                        this.zipOnClose = true;
                        this.MarkDirty();
                    }
                }
                else
                {
                    OpenFileDialog fileDialog = new OpenFileDialog()
                    {
                        Title = "Select .REG file",
                        Filter = "Registration Files (*.reg)|*.reg|All Files (*.*)|*.*"
                    };
                    using (fileDialog)
                    {
                        if (fileDialog.ShowDialog() == DialogResult.OK)
                        {
                            this.profileArchive.UpdateRegFile(fileDialog.FileName, null);
                            this.SetButtonState();
                            this.zipOnClose = true;
                            this.MarkDirty();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Once profileArchive exists this returns true without expanding again. The mode combines
        /// the content kind with ComputerEnvironmentSettings only for computer files and folders; a
        /// computer registry setting uses Registry alone. A new setting has no FileName yet and
        /// gets a null archive path; an existing one points at its archive in folderName.
        /// </summary>
        private bool EnsureExpanded()
        {
            if (this.profileArchive != null)
            {
                return true;
            }
            ProfileArchive.Mode archiveMode = this.isFilesAndFolders ? ProfileArchive.Mode.FilesAndFolders : ProfileArchive.Mode.Registry;
            if (this.isComputer && this.isFilesAndFolders)
            {
                archiveMode |= ProfileArchive.Mode.ComputerEnvironmentSettings;
            }

            if (string.IsNullOrEmpty(this.FileName))
            {
                this.profileArchive = new ProfileArchive(this, archiveMode, null);
            }
            else
            {
                this.profileArchive = new ProfileArchive(this, archiveMode, System.IO.Path.Combine(folderName, BuildArchiveName(this.FileName)));
            }
            return this.profileArchive.Expand();
        }

        protected override void Dispose(bool disposing)
        {
            // Depending on the mode, buttonCreate, the context menu items, profileArchive,
            // comboPhase and labelPhase can still be null here.
            if (disposing)
            {
                Dispose(this.labelSettings);
                Dispose(this.buttonCreate);
                Dispose(this.buttonEdit);
                Dispose(this.contextMenu);
                Dispose(this.contextMenuItems);
                Dispose(this.itemEmptyReg);
                Dispose(this.itemImportReg);
                Dispose(this.profileArchive);
                Dispose(this.comboPhase);
                Dispose(this.labelPhase);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In files-and-folders mode the create button is renamed back to Edit. In registry mode
        /// Edit is enabled only when zipping is available, and Create becomes Update.
        /// </summary>
        private void SetButtonState()
        {
            if (this.isFilesAndFolders)
            {
                this.buttonEdit.Text = "&Edit...";
                this.labelSettings.Text = "Files and folders are configured.";
            }
            else
            {
                this.buttonEdit.Enabled = FlexZip.CanZip;
                this.buttonCreate.Text = "&Update";
                this.labelSettings.Text = "Registry settings are configured.";
            }
        }

        /// <summary>
        /// For an existing file, the archive name derived from FileName must match the "archive"
        /// attribute, ignoring case, and that archive must exist in folderName; either failure
        /// shows an error and stops loading.
        /// </summary>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            if (!string.IsNullOrEmpty(this.FileName))
            {
                string archiveName = BuildArchiveName(this.FileName);
                if (string.Compare(archiveName, setting.GetAttribute("archive"), ignoreCase: true) != 0)
                {
                    MessageBox.Show($"Error loading User Environment settings file '{this.FileName}':\r\n\r\nInvalid archive attribute (expected '{archiveName}').", "Error loading User Environment settings file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                if (!System.IO.File.Exists(System.IO.Path.Combine(folderName, archiveName)))
                {
                    MessageBox.Show($"Error loading User Environment settings file '{this.FileName}':\r\n\r\nCorresponding settings archive '{archiveName}' not found.", "Error loading User Environment settings file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // If expanding fails or zipping is unavailable, zipOnClose stays false and the
                // duplicate is saved without a rebuilt archive.
                if (this.UemAction == UemActionType.Duplicate)
                {
                    // expand it to build a correct archive (with new name) when saved
                    this.zipOnClose = FlexZip.CanZip && EnsureExpanded();
                }
                this.SetButtonState();
            }

            if (isPathBasedUserSetting)
            {
                // Only "pre" selects Before; any other value, including a missing attribute,
                // selects After.
                if (setting.GetAttribute("phase") == "pre")
                {
                    this.comboPhase.SelectedIndex = 0;
                }
                else
                {
                    this.comboPhase.SelectedIndex = 1;
                }
            }
            return true;
        }

        /// <summary>
        /// The name passed in is turned into its archive name. An unchanged existing setting keeps
        /// its archive file, and only the attributes are written again.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            fileName = BuildArchiveName(fileName);
            if (this.zipOnClose)
            {
                // temporary files may have changed - recreate archive
                if (!this.profileArchive.Save(System.IO.Path.Combine(folderName, fileName)))
                {
                    return false;
                }
            }
            else if (string.IsNullOrEmpty(this.FileName))
            {
                // A new setting with nothing configured cannot be saved; the result is the
                // negation of what ShowErrorMessage returns.
                return !validator.ShowErrorMessage("No {0} are configured.", new[] { this.isFilesAndFolders ? "files and folders" : "registry settings" });
            }

            SetAttribute("archive", fileName);

            if (this.isPathBasedUserSetting)
            {
                // Before is written as "pre" and After as an empty value, which loading reads back
                // as After.
                SetAttribute("phase", this.comboPhase.SelectedIndex == 0 ? "pre" : string.Empty);
            }
            return true;
        }

        /// <summary>
        /// The old archive name is built from the old setting name. Errors are shown to the user
        /// and not rethrown, so the rename of the setting itself is not undone.
        /// </summary>
        protected override void HandleRename(string oldName, string newName)
        {
            try
            {
                string oldArchiveName = System.IO.Path.Combine(folderName, BuildArchiveName(oldName));
                if (this.zipOnClose)
                {
                    // archive was recreated, old one can be deleted
                    System.IO.File.Delete(oldArchiveName);
                }
                else
                {
                    // simply rename existing archive
                    System.IO.File.Move(oldArchiveName, System.IO.Path.Combine(folderName, BuildArchiveName(newName)));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error {(this.zipOnClose ? "deleting" : "renaming")} old settings archive:\r\n\r\n{ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Computer settings have no search fields or values of their own.
        /// </summary>
        private static IList<string> GetSearchFieldsForComputer()
        {
            var fields = new string[] { };
            return fields;
        }

        private static Dictionary<string, string> GetSearchValuesForComputer(XmlElement setting)
        {
            Dictionary<string, string> values = new Dictionary<string, string>()
            {
            };
            return values;
        }

        private static IList<string> GetSearchFields()
        {
            var fields = SearchMediator.ExtendSearchFields(new[] { SearchFieldApplySettings }, true, false, false);
            return fields;
        }

        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            // "pre" becomes "Before profile archive import"; anything else becomes "After profile
            // archive import".
            Dictionary<string, string> values = new Dictionary<string, string>()
            {
                { SearchFieldApplySettings, $"{(setting.GetAttribute("phase") == "pre" ? "Before" : "After")} profile archive import" }
            };
            SearchMediator.ExtendSearchValues(setting, values, true, null, false);
            return values;
        }
    }
}
