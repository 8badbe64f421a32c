/*
 * Edits one "folderRedirection" UEM setting: a remote path plus nine profile folders, each shown
 * as a checkbox, a path label and an Edit button. Each folder keeps a pair of fields, a subfolder
 * string and an option number. Option 1 means the default name under the remote path, 2 a custom
 * subfolder under it, 3 a path used on its own, and -1 or 0 no redirection. Checking a box
 * (HandleCheck) or confirming the sub-folder dialog (HandleEdit, SetSubFolderDetails) updates that
 * pair and the label text. LoadUemTypeSpecificAttributes fills the pairs from the setting's
 * attributes, SaveUemTypeSpecificAttributes validates and writes them back, and the static search
 * helpers turn the same attributes into display text keyed by caption.
 */
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    class FolderRedirectionDialog : UemSettingsDialog
    {
        /// <summary>
        /// Assigned to xmlType in the constructor, marking which setting type this dialog reads and
        /// writes.
        /// </summary>
        public const string XmlType = "folderRedirection";

        readonly KryptonCheckBox cbDocuments;
        readonly KryptonCheckBox cbDownloads;
        readonly KryptonCheckBox cbMusic;
        readonly KryptonCheckBox cbPictures;
        readonly KryptonCheckBox cbVideos;
        readonly KryptonCheckBox cbDesktop;
        readonly KryptonCheckBox cbAppData;
        readonly KryptonCheckBox cbProgramsMenu;
        readonly KryptonCheckBox cbFavorites;
        readonly KryptonTextBox textUnc;
        readonly KryptonLabel label;
        readonly KryptonLabel labelWarning;
        readonly KryptonLabel labelWarningSpace;
        readonly KryptonButton btnEditDocuments;
        readonly KryptonButton btnEditDownloads;
        readonly KryptonButton btnEditMusic;
        readonly KryptonButton btnEditPictures;
        readonly KryptonButton btnEditVideos;
        readonly KryptonButton btnEditDesktop;
        readonly KryptonButton btnEditFavorites;
        readonly KryptonButton btnEditProgramsMenu;
        readonly KryptonButton btnEditAppData;
        readonly KryptonButton btnRemotePath;

        /// <summary>
        /// Per-folder subfolder text as stored in the "&lt;key&gt;Folder" attribute; used by
        /// options 2 and 3 and passed to the sub-folder dialog.
        /// </summary>
        string DocumentsFolder;
        string DownloadsFolder;
        string MusicFolder;
        string VideosFolder;
        string PicturesFolder;
        string DesktopFolder;
        string AppDataFolder;
        string ProgramsMenuFolder;
        string FavoritesFolder;

        /// <summary>
        /// Per-folder option: 1 is the default name under the remote path, 2 a custom subfolder
        /// under it, 3 a standalone path; -1 after unchecking, 0 after loading an unredirected or
        /// invalid entry. Save turns anything outside 1..3 on a checked row into 1.
        /// </summary>
        int DocumentsOption;
        int DownloadsOption;
        int MusicOption;
        int VideosOption;
        int PicturesOption;
        int DesktopOption;
        int AppDataOption;
        int ProgramsMenuOption;
        int FavoritesOption;

        /// <summary>
        /// Each label shows the resolved location of its folder; their position and size are fixed
        /// by AdjustPathLabels.
        /// </summary>
        readonly KryptonLabel labelDocuments;
        readonly KryptonLabel labelDownloads;
        readonly KryptonLabel labelMusic;
        readonly KryptonLabel labelPictures;
        readonly KryptonLabel labelVideos;
        readonly KryptonLabel labelDesktop;
        readonly KryptonLabel labelAppData;
        readonly KryptonLabel labelProgramsMenu;
        readonly KryptonLabel labelFavorites;

        /// <summary>
        /// Captions for checkboxes and search fields; most also serve as attribute keys, but
        /// Programs Menu and Roaming AppData are stored under the keys "ProgramsMenu" and
        /// "AppData".
        /// </summary>
        const string SearchFieldRemotePath = "Remote path";
        const string SearchFieldDocuments = "Documents";
        const string SearchFieldDownloads = "Downloads";
        const string SearchFieldMusic = "Music";
        const string SearchFieldPictures = "Pictures";
        const string SearchFieldVideos = "Videos";
        const string SearchFieldDesktop = "Desktop";
        const string SearchFieldFavorites = "Favorites";
        const string SearchFieldProgramsMenu = "Programs Menu";
        const string SearchFieldRoamingAppData = "Roaming AppData";

        /// <summary>
        /// Identifies a folder row so the shared check and edit handlers can pick that row's fields
        /// and controls.
        /// </summary>
        enum Folder
        {
            DocumentsFolder,
            DownloadsFolder,
            MusicFolder,
            VideosFolder,
            PicturesFolder,
            DesktopFolder,
            AppDataFolder,
            ProgramsMenuFolder,
            FavoritesFolder,
        }

        /// <summary>
        /// Chains to the main constructor with isFileBased set to false.
        /// </summary>
        internal FolderRedirectionDialog(string folder)
               : this(folder, false)
        {
        }

        internal FolderRedirectionDialog(string folder, bool isFileBased)
            : base(folder)
        {
            IsFileBased = isFileBased;
            Text = "Folder Redirection";
            xmlType = XmlType;

            // Remote path browsable text box
            textUnc = AddBrowsableTextBox("textUnc", "Remote path:", delegate (object sender, EventArgs _)
            {
                UemSettingsDialog.BrowseFolder(sender, "Please select a path.");
            });
            // Typing in the path reruns HandleControlState, which recomputes from the checkboxes
            // whether the path box and its browse button are enabled.
            textUnc.TextChanged += HandleControlState;

            // Folder redirection options
            label = AddLabel("labelRedirect", "Folders to redirect:");
            // Rows are created top to bottom in call order, so moving a call moves its row; these
            // first five are the folders checked by default when a setting is added.
            CreateRedirectionControls(SearchFieldDocuments, Folder.DocumentsFolder, out cbDocuments, out labelDocuments, out btnEditDocuments);
            CreateRedirectionControls(SearchFieldDownloads, Folder.DownloadsFolder, out cbDownloads, out labelDownloads, out btnEditDownloads);
            CreateRedirectionControls(SearchFieldMusic, Folder.MusicFolder, out cbMusic, out labelMusic, out btnEditMusic);
            CreateRedirectionControls(SearchFieldPictures, Folder.PicturesFolder, out cbPictures, out labelPictures, out btnEditPictures);
            CreateRedirectionControls(SearchFieldVideos, Folder.VideosFolder, out cbVideos, out labelVideos, out btnEditVideos);

            // Warning label
            labelWarningSpace = AddLabel("labelRedirectWarning1", "  ");
            // The blank label and the negative Top offsets pull the warning up toward the rows
            // above it.
            labelWarningSpace.Top -= 3;
            labelWarning = AddLabel("labelRedirectWarning", "WARNING: Redirecting the following highly active profile folders might degrade \nfilesystem and/or network performance.");
            labelWarning.Top -= 12;
            labelWarning.AutoSize = true;
            // With AutoSize on, a maximum width of 450 and a height of 0 make the text wrap at 450
            // pixels with no height limit.
            labelWarning.MaximumSize = new System.Drawing.Size(450, 0);

            // These four rows sit below the warning, which refers to them.
            CreateRedirectionControls(SearchFieldDesktop, Folder.DesktopFolder, out cbDesktop, out labelDesktop, out btnEditDesktop);
            CreateRedirectionControls(SearchFieldFavorites, Folder.FavoritesFolder, out cbFavorites, out labelFavorites, out btnEditFavorites);
            CreateRedirectionControls(SearchFieldProgramsMenu, Folder.ProgramsMenuFolder, out cbProgramsMenu, out labelProgramsMenu, out btnEditProgramsMenu);
            CreateRedirectionControls(SearchFieldRoamingAppData, Folder.AppDataFolder, out cbAppData, out labelAppData, out btnEditAppData);
            // Lines up all nine path labels in one column and sizes them to end just before the
            // AppData Edit button's left edge.
            AdjustPathLabels(btnEditAppData, labelAppData, labelDesktop, labelDocuments, labelDownloads, labelFavorites, labelMusic, labelPictures, labelProgramsMenu, labelVideos);

            // Looked up by name once all controls exist; HandleControlState reads it, so it is
            // null before this line, and FindControl also yields null if zero or several controls
            // share the name.
            btnRemotePath = this.FindControl<KryptonButton>("buttontextUnc");
        }

        /// <summary>
        /// Builds one folder row of checkbox, path label and Edit button; the captured folder value
        /// routes the row's events to HandleCheck and HandleEdit.
        /// </summary>
        void CreateRedirectionControls(string description, Folder folder, out KryptonCheckBox checkBox, out KryptonLabel label, out KryptonButton button)
        {
            // For example "Programs Menu" becomes "ProgramsMenu", giving the names
            // "cbProgramsMenu" and "labelProgramsMenu".
            string name = description.Replace(" ", string.Empty);
            checkBox = AddCheckbox("cb" + name, description + ":");
            // Attached before HandleControlState, so on each change the row's option and label
            // update before the remote-path controls are enabled or disabled.
            checkBox.CheckedChanged += delegate (object _, EventArgs __)
            {
                HandleCheck(folder);
            };
            checkBox.CheckedChanged += HandleControlState;

            // Not auto-sized and anchored left and right so it stretches with the dialog; long
            // paths are cut at a word with an ellipsis instead of wrapping.
            label = AddLabel("label" + name, "", checkBox);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label.AutoSize = false;
            label.StateNormal.ShortText.Trim = PaletteTextTrim.EllipsisWord;

            // Given the same "cb" + name as the checkbox, placed relative to the path label, then
            // set to 65 pixels wide and moved 55 pixels right.
            button = AddButton("cb" + name, "Edit", label);
            button.Width = 65;
            button.Height -= 1;
            button.Left += 55;
            // Only HandleCheck enables it, when the row's box becomes checked, including boxes
            // checked in code during load.
            button.Enabled = false; // disabled by default
            button.Click += delegate (object _, EventArgs __)
            {
                HandleEdit(folder);
            };
        }

        /// <summary>
        /// Moves every label to the largest Left among them and sets each width to stop 10 pixels
        /// short of the button. Example: button Left 420 and labels at 140 and 155 give every label
        /// Left 155 and width 420 - 155 - 10 = 255.
        /// </summary>
        private void AdjustPathLabels(KryptonButton editButton, params KryptonLabel[] labels)
        {
            var padding = editButton.Left;
            var maxLeft = 0;
            
            foreach (var label in labels)
            {
                maxLeft = Math.Max(maxLeft, label.Left);
            }

            foreach (var label in labels)
            {
                var control = (Control)label;
                control.Left = maxLeft;
                control.Size = new System.Drawing.Size(padding - maxLeft - 10, 20);
            }
        }

        /// <summary>
        /// Enables the remote path box and its browse button only while at least one of the nine
        /// folder boxes is checked, and disables both otherwise.
        /// </summary>
        private void HandleControlState(object sender, EventArgs e)
        {
            if (cbDocuments.Checked ||
                cbDownloads.Checked ||
                cbMusic.Checked ||
                cbPictures.Checked ||
                cbVideos.Checked ||
                cbDesktop.Checked ||
                cbProgramsMenu.Checked ||
                cbFavorites.Checked ||
                cbAppData.Checked)
            {
                btnRemotePath.Enabled = textUnc.Enabled = true;
            }
            else
            {
                btnRemotePath.Enabled = textUnc.Enabled = false;
            }
        }

        /// <summary>
        /// When disposing, releases each control field held by this class, then lets the base class
        /// finish its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(cbDocuments);
                Dispose(cbDownloads);
                Dispose(cbMusic);
                Dispose(cbPictures);
                Dispose(cbVideos);
                Dispose(cbDesktop);
                Dispose(cbAppData);
                Dispose(textUnc);
                Dispose(label);
                Dispose(labelWarning);
                Dispose(labelWarningSpace);
                Dispose(cbProgramsMenu);
                Dispose(cbFavorites);
                Dispose(btnEditDocuments);
                Dispose(btnEditDownloads);
                Dispose(btnEditMusic);
                Dispose(btnEditPictures);
                Dispose(btnEditVideos);
                Dispose(btnEditDesktop);
                Dispose(btnEditFavorites);
                Dispose(btnEditProgramsMenu);
                Dispose(btnEditAppData);
                Dispose(labelDocuments);
                Dispose(labelDownloads);
                Dispose(labelMusic);
                Dispose(labelPictures);
                Dispose(labelVideos);
                Dispose(labelDesktop);
                Dispose(labelAppData);
                Dispose(labelProgramsMenu);
                Dispose(labelFavorites);
            }

            base.Dispose(disposing);
        }

        // ----------------------------------------
        // Saving and loading
        // ----------------------------------------

        private string LoadUemTypeSpecificAttributesHelper(out string FolderName, string Folder, out int nOption, KryptonCheckBox cb, KryptonButton btn)
        {
            // Reads one folder: the subfolder from key + "Folder" and the option from the
            // attribute named by the key itself. It sets the box and returns the label text. The
            // out parameters are the same fields HandleCheck writes, so the order of the steps
            // below matters.
            FolderName = setting.GetAttribute(Folder + "Folder");
            string attrib = setting.GetAttribute(Folder).Trim();
            // If the folder is not redirected, this attribute is empty
            if (attrib.Length == 1)
            {
                // Checking fires HandleCheck, which enables Edit and writes option 1 into the
                // field nOption refers to. The parse below then replaces that value with the
                // stored one, and the caller overwrites the label HandleCheck set with this
                // method's return value.
                cb.Checked = true;
                // A non-digit character leaves nOption at 0, which the range check below treats as
                // not redirected.
                int.TryParse(attrib, out nOption);

                // Unchecking fires HandleCheck again, which sets the option to -1, clears the
                // label and disables Edit. None of the branches below then match, so control falls
                // to the final block.
                if (nOption < 1 || nOption > 3)
                {
                    cb.Checked = false;
                    btn.Enabled = false;
                }

                // Option 1 ignores the Folder attribute and uses the key, giving for example
                // "[Remote path]\Documents"; options 2 and 3 pass the Folder attribute through
                // Convert().
                if (nOption == 1)
                {
                    return @"[Remote path]\" + Folder;
                }
                if (nOption == 2)
                {
                    return @"[Remote path]\" + FolderName.Convert();
                }
                if (nOption == 3)
                {
                    return FolderName.Convert();
                }
            }
            else
            {
                // A value longer than one character, such as "12", is handled the same as an empty
                // one.
                cb.Checked = false;
                btn.Enabled = false;
            }
            {
                // Reached for unredirected or out-of-range entries; option 0 and an empty label
                // mark the row as not redirected for the rest of the dialog.
                nOption = 0;
                return "";
            }
        }

        /// <summary>
        /// For a new setting only the default checkboxes are applied. For an existing one, the
        /// remote path and all nine folders are read from the setting's attributes. Returns true in
        /// both cases.
        /// </summary>
        protected override bool LoadUemTypeSpecificAttributes()
        {
            if (UemAction == UemActionType.Add)
            {
                // Each assignment fires HandleCheck, so these five rows get option 1, an enabled
                // Edit button and the default label.
                cbDocuments.Checked = cbDownloads.Checked = cbMusic.Checked = cbVideos.Checked = cbPictures.Checked = true;
            }
            else
            {
                // Remote Path
                textUnc.Text = setting.GetAttribute("path");

                // Documents Redirection
                labelDocuments.Text = LoadUemTypeSpecificAttributesHelper(out DocumentsFolder,
                                                                          SearchFieldDocuments,
                                                                          out DocumentsOption,
                                                                          cbDocuments,
                                                                          btnEditDocuments);

                labelDownloads.Text = LoadUemTypeSpecificAttributesHelper(out DownloadsFolder,
                                                                          SearchFieldDownloads,
                                                                          out DownloadsOption,
                                                                          cbDownloads,
                                                                          btnEditDownloads);
                labelMusic.Text = LoadUemTypeSpecificAttributesHelper(out MusicFolder,
                                                                      SearchFieldMusic,
                                                                      out MusicOption,
                                                                      cbMusic,
                                                                      btnEditMusic);
                labelVideos.Text = LoadUemTypeSpecificAttributesHelper(out VideosFolder,
                                                                       SearchFieldVideos,
                                                                       out VideosOption,
                                                                       cbVideos,
                                                                       btnEditVideos);
                labelPictures.Text = LoadUemTypeSpecificAttributesHelper(out PicturesFolder,
                                                                         SearchFieldPictures,
                                                                         out PicturesOption,
                                                                         cbPictures,
                                                                         btnEditPictures);
                labelDesktop.Text = LoadUemTypeSpecificAttributesHelper(out DesktopFolder,
                                                                        SearchFieldDesktop,
                                                                        out DesktopOption,
                                                                        cbDesktop,
                                                                        btnEditDesktop);
                // Programs Menu and AppData are read under keys without the space or the "Roaming"
                // prefix, the same keys that save and search use.
                labelProgramsMenu.Text = LoadUemTypeSpecificAttributesHelper(out ProgramsMenuFolder,
                                                                        "ProgramsMenu",
                                                                        out ProgramsMenuOption,
                                                                        cbProgramsMenu,
                                                                        btnEditProgramsMenu);
                labelFavorites.Text = LoadUemTypeSpecificAttributesHelper(out FavoritesFolder,
                                                                     SearchFieldFavorites,
                                                                     out FavoritesOption,
                                                                     cbFavorites,
                                                                     btnEditFavorites);
                labelAppData.Text = LoadUemTypeSpecificAttributesHelper(out AppDataFolder,
                                                                     "AppData",
                                                                     out AppDataOption,
                                                                     cbAppData,
                                                                     btnEditAppData);

                // A non-empty Appdatapath overrides the AppData attribute read just above: the row
                // is shown checked with option 3 and that path. On save, the value goes into
                // AppData and AppDataFolder, and Appdatapath is blanked.
                string AppdataOldStylePath = setting.GetAttribute("Appdatapath");
                if (AppdataOldStylePath.Length > 0)
                {
                    // Application settings separated is used, but old Appdatapath element is still used
                    // => Show it as Active
                    cbAppData.Checked = true;
                    // If the box was unchecked, the line above fired HandleCheck, which set option
                    // 1 and the default label; these assignments replace both.
                    AppDataFolder = AppdataOldStylePath;
                    AppDataOption = 3;
                    labelAppData.Text = AppdataOldStylePath.Convert();
                }
            }
            return true;
        }

        /// <summary>
        /// Writes one folder's two attributes. A checked row always gets an option from 1 to 3;
        /// out-of-range values such as -1 or 0 become 1. "&lt;key&gt;Folder" is kept only for
        /// options 2 and 3 with a non-empty subfolder and is blanked otherwise. An unchecked row
        /// has both attributes blanked.
        /// </summary>
        private void SaveUemTypeSpecificAttributesHelper(bool Checked, int Option, string Folder, string FolderName)
        {
            if (Checked)
            {
                if (Option < 1 || Option > 3)
                {
                    Option = 1;
                }
                SetAttribute(Folder, Option.ToString());
                if (!string.IsNullOrEmpty(FolderName) && Option != 1)
                {
                    SetAttribute(Folder + "Folder", FolderName);
                }
                else
                {
                    SetAttribute(Folder + "Folder", string.Empty);
                }
            }
            else
            {
                SetAttribute(Folder, string.Empty);
                SetAttribute(Folder + "Folder", string.Empty);
            }
        }

        /// <summary>
        /// Validates before writing anything. The remote path is required and checked when any
        /// checked row has an option other than 3, including out-of-range options that later become
        /// 1. If every checked row uses option 3, the path is cleared. If nothing is checked, the
        /// save fails with a message. Example: only Desktop checked with option 3 needs no path,
        /// and "path" is saved empty.
        /// </summary>
        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Check at least one folder to redirect
            if (cbDocuments.Checked && DocumentsOption != 3 ||
                cbDownloads.Checked && DownloadsOption != 3 ||
                cbMusic.Checked && MusicOption != 3 ||
                cbPictures.Checked && PicturesOption != 3 ||
                cbVideos.Checked && VideosOption != 3 ||
                cbDesktop.Checked && DesktopOption != 3 ||
                cbProgramsMenu.Checked && ProgramsMenuOption != 3 ||
                cbFavorites.Checked && FavoritesOption != 3 ||
                cbAppData.Checked && AppDataOption != 3)
            {
                // Remote path
                if (validator.IsEmpty(textUnc, SearchFieldRemotePath))
                {
                    return false;
                }
                if (validator.IsInvalidPath(textUnc, SearchFieldRemotePath))
                {
                    return false;
                }
                SetAttribute("path", textUnc.Text);
            }
            else
            {
                if (!cbDocuments.Checked &&
                    !cbDownloads.Checked &&
                    !cbMusic.Checked &&
                    !cbPictures.Checked &&
                    !cbVideos.Checked &&
                    !cbDesktop.Checked &&
                    !cbProgramsMenu.Checked &&
                    !cbFavorites.Checked &&
                    !cbAppData.Checked)
                {
                    validator.ShowErrorMessage("Please select at least one folder to redirect.");
                    return false;
                }

                // With only standalone paths in use, any remote path typed into the box is
                // discarded on save.
                SetAttribute("path", string.Empty);
            }

            // All nine rows are written, checked or not, so unchecked rows clear attributes kept
            // from earlier saves.
            SaveUemTypeSpecificAttributesHelper(cbDocuments.Checked, DocumentsOption, SearchFieldDocuments, DocumentsFolder);
            SaveUemTypeSpecificAttributesHelper(cbDownloads.Checked, DownloadsOption, SearchFieldDownloads, DownloadsFolder);
            SaveUemTypeSpecificAttributesHelper(cbMusic.Checked, MusicOption, SearchFieldMusic, MusicFolder);
            SaveUemTypeSpecificAttributesHelper(cbVideos.Checked, VideosOption, SearchFieldVideos, VideosFolder);
            SaveUemTypeSpecificAttributesHelper(cbPictures.Checked, PicturesOption, SearchFieldPictures, PicturesFolder);
            SaveUemTypeSpecificAttributesHelper(cbDesktop.Checked, DesktopOption, SearchFieldDesktop, DesktopFolder);
            SaveUemTypeSpecificAttributesHelper(cbProgramsMenu.Checked, ProgramsMenuOption, "ProgramsMenu", ProgramsMenuFolder);
            SaveUemTypeSpecificAttributesHelper(cbFavorites.Checked, FavoritesOption, SearchFieldFavorites, FavoritesFolder);
            SaveUemTypeSpecificAttributesHelper(cbAppData.Checked, AppDataOption, "AppData", AppDataFolder);
            // Always blanked, because load moves a non-empty Appdatapath into the AppData row,
            // which the line above has just written.
            SetAttribute("Appdatapath", string.Empty);
            return true;
        }

        /// <summary>
        /// Searches this dialog's controls recursively by name. It returns the match cast to T only
        /// when exactly one control has that name; no match, several matches or a control of
        /// another type give null.
        /// </summary>
        private T FindControl<T>(string name) where T : Control
        {
            T controlToFind = null;
            var controlsFound = this.Controls.Find(name, true);
            if (controlsFound.Length == 1)
                controlToFind = controlsFound[0] as T;
            return controlToFind;
        }

        // ----------------------------------------
        // Event handlers
        // ----------------------------------------

        /// <summary>
        /// Common logic to handle enabling/disabling of edit controls(buttons)
        /// </summary>
        private bool HandleCheckhelper(bool Checked, string Folder, out int Option, out string Text)
        {
            // Checking gives option 1 and the label "[Remote path]\" plus the key after Convert(),
            // and returns true so the caller enables Edit. Unchecking gives option -1, an empty
            // label and a disabled Edit button. A subfolder chosen earlier stays in the folder
            // field but is ignored once the option is back to 1.
            Text = "";
            if (Checked)
            {
                Option = 1;
                Text = @"[Remote path]\" + Folder.Convert();
                return true;
            }
            else
            {
                Option = -1;
                return false;
            }
        }

        /// <summary>
        /// Runs on every CheckedChanged of a row's box, including changes made in code during load,
        /// and resets that row's option, label and Edit button through HandleCheckhelper.
        /// </summary>
        void HandleCheck(Folder selectedFolder)
        {
            string Text = "";
            switch (selectedFolder)
            {
                case Folder.DocumentsFolder:
                    btnEditDocuments.Enabled = HandleCheckhelper(cbDocuments.Checked, SearchFieldDocuments, out DocumentsOption, out Text);
                    labelDocuments.Text = Text;
                    break;
                case Folder.DownloadsFolder:
                    btnEditDownloads.Enabled = HandleCheckhelper(cbDownloads.Checked, SearchFieldDownloads, out DownloadsOption, out Text);
                    labelDownloads.Text = Text;
                    break;
                case Folder.MusicFolder:
                    btnEditMusic.Enabled = HandleCheckhelper(cbMusic.Checked, SearchFieldMusic, out MusicOption, out Text);
                    labelMusic.Text = Text;
                    break;
                case Folder.VideosFolder:
                    btnEditVideos.Enabled = HandleCheckhelper(cbVideos.Checked, SearchFieldVideos, out VideosOption, out Text);
                    labelVideos.Text = Text;
                    break;
                case Folder.PicturesFolder:
                    btnEditPictures.Enabled = HandleCheckhelper(cbPictures.Checked, SearchFieldPictures, out PicturesOption, out Text);
                    labelPictures.Text = Text;
                    break;
                case Folder.DesktopFolder:
                    btnEditDesktop.Enabled = HandleCheckhelper(cbDesktop.Checked, SearchFieldDesktop, out DesktopOption, out Text);
                    labelDesktop.Text = Text;
                    break;
                case Folder.AppDataFolder:
                    btnEditAppData.Enabled = HandleCheckhelper(cbAppData.Checked, "AppData", out AppDataOption, out Text);
                    labelAppData.Text = Text;
                    break;
                case Folder.ProgramsMenuFolder:
                    btnEditProgramsMenu.Enabled = HandleCheckhelper(cbProgramsMenu.Checked, "ProgramsMenu", out ProgramsMenuOption, out Text);
                    labelProgramsMenu.Text = Text;
                    break;
                case Folder.FavoritesFolder:
                    btnEditFavorites.Enabled = HandleCheckhelper(cbFavorites.Checked, SearchFieldFavorites, out FavoritesOption, out Text);
                    labelFavorites.Text = Text;
                    break;
            }
        }

        /// <summary>
        /// Opens the sub-folder dialog preloaded with the row's current option, its subfolder and
        /// its attribute key as the default name. Only on OK are the choices stored and the setting
        /// marked changed, so Cancel leaves the row as it was.
        /// </summary>
        void HandleEdit(Folder selectedFolder)
        {
            string Field = "";
            string SubFolder = "";
            int Option = -1;
            switch (selectedFolder)
            {
                case Folder.DocumentsFolder:
                    Field = SearchFieldDocuments;
                    SubFolder = DocumentsFolder;
                    Option = DocumentsOption;
                    break;
                case Folder.DownloadsFolder:
                    Field = SearchFieldDownloads;
                    SubFolder = DownloadsFolder;
                    Option = DownloadsOption;
                    break;
                case Folder.MusicFolder:
                    Field = SearchFieldMusic;
                    SubFolder = MusicFolder;
                    Option = MusicOption;
                    break;
                case Folder.VideosFolder:
                    Field = SearchFieldVideos;
                    SubFolder = VideosFolder;
                    Option = VideosOption;
                    break;
                case Folder.PicturesFolder:
                    Field = SearchFieldPictures;
                    SubFolder = PicturesFolder;
                    Option = PicturesOption;
                    break;
                case Folder.FavoritesFolder:
                    Field = SearchFieldFavorites;
                    SubFolder = FavoritesFolder;
                    Option = FavoritesOption;
                    break;
                case Folder.ProgramsMenuFolder:
                    Field = "ProgramsMenu";
                    SubFolder = ProgramsMenuFolder;
                    Option = ProgramsMenuOption;
                    break;
                case Folder.DesktopFolder:
                    Field = SearchFieldDesktop;
                    SubFolder = DesktopFolder;
                    Option = DesktopOption;
                    break;
                case Folder.AppDataFolder:
                    Field = "AppData";
                    SubFolder = AppDataFolder;
                    Option = AppDataOption;
                    break;                    
            }
            // The using block disposes the dialog after SetSubFolderDetails has read its values.
            using (var dialog = new SubFolderDialog { Selection = Option, SubFolder = SubFolder, DefaultSubFolder = Field})
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SetSubFolderDetails(dialog, selectedFolder);
                    MarkDirty();
                }
            }
        }

        /// <summary>
        /// Copies the dialog's subfolder and selection into the row's fields through ref and
        /// returns the label text. For Music, selection 2 with subfolder X gives "[Remote path]\"
        /// plus Convert() of X, while selection 1 gives "[Remote path]\Music" with no Convert(). A
        /// selection outside 1..3 is still stored but yields an empty label.
        /// </summary>
        string SetSubFolderDetailsHelper(ref string Folder, SubFolderDialog dialog, string DefaultFolder, ref int Option)
        {
            Folder = dialog.SubFolder;
            Option = dialog.Selection;
            if (Option == 1)
            {
                return @"[Remote path]\" + DefaultFolder;
            }
            else if (Option == 2)
            {
                return @"[Remote path]\" + Folder.Convert();
            }
            else if (Option == 3)
            {
                return Folder.Convert();
            }
            return "";
        }

        /// <summary>
        /// Routes the dialog result to the selected row's fields and label; the row's checkbox and
        /// Edit button are left as they are.
        /// </summary>
        private void SetSubFolderDetails(SubFolderDialog dialog, Folder selectedFolder)
        {
            switch (selectedFolder)
            {
                case Folder.DocumentsFolder:
                    labelDocuments.Text = SetSubFolderDetailsHelper( ref DocumentsFolder, dialog, SearchFieldDocuments, ref DocumentsOption);
                    break;
                case Folder.DownloadsFolder:
                    labelDownloads.Text = SetSubFolderDetailsHelper(ref DownloadsFolder, dialog, SearchFieldDownloads, ref DownloadsOption);
                    break;
                case Folder.MusicFolder:
                    labelMusic.Text = SetSubFolderDetailsHelper(ref MusicFolder, dialog, SearchFieldMusic, ref MusicOption);
                    break;
                case Folder.VideosFolder:
                    labelVideos.Text = SetSubFolderDetailsHelper(ref VideosFolder, dialog, SearchFieldVideos, ref VideosOption);
                    break;
                case Folder.PicturesFolder:
                    labelPictures.Text = SetSubFolderDetailsHelper(ref PicturesFolder, dialog, SearchFieldPictures, ref PicturesOption);
                    break;
                case Folder.DesktopFolder:
                    labelDesktop.Text = SetSubFolderDetailsHelper(ref DesktopFolder, dialog, SearchFieldDesktop, ref DesktopOption);
                    break;
                case Folder.AppDataFolder:
                    labelAppData.Text = SetSubFolderDetailsHelper(ref AppDataFolder, dialog, "AppData", ref AppDataOption);
                    break;
                case Folder.ProgramsMenuFolder:
                    labelProgramsMenu.Text = SetSubFolderDetailsHelper(ref ProgramsMenuFolder, dialog, "ProgramsMenu", ref ProgramsMenuOption);
                    break;
                case Folder.FavoritesFolder:
                    labelFavorites.Text = SetSubFolderDetailsHelper(ref FavoritesFolder, dialog, SearchFieldFavorites, ref FavoritesOption);
                    break;
            }
        }

        // ----------------------------------------
        // Search mechanics
        // ----------------------------------------

        private static IList<string> GetSearchFields()
        {
            // Captions offered as search fields, with the remote path first; Programs Menu and
            // Roaming AppData appear with their spaced captions rather than their attribute keys.
            return new[] {
                SearchFieldRemotePath,
                SearchFieldDocuments,
                SearchFieldDownloads,
                SearchFieldMusic,
                SearchFieldPictures,
                SearchFieldVideos,
                SearchFieldDesktop,
                SearchFieldFavorites,
                SearchFieldProgramsMenu,
                SearchFieldRoamingAppData,
            };
        }

        /// <summary>
        /// Builds caption-to-text pairs straight from a setting element, with no dialog open. The
        /// remote path is always included, even when empty, and a folder is added only when its
        /// trimmed attribute is "1", "2" or "3".
        /// </summary>
        private static Dictionary<string, string> GetSearchValues(XmlElement setting) {
            var searchValues = new Dictionary<string, string>()
            {
                { SearchFieldRemotePath, setting.GetAttribute("path") }
            };

            foreach (var field in new[] { SearchFieldDocuments, SearchFieldDownloads, SearchFieldMusic, SearchFieldPictures, SearchFieldVideos, SearchFieldDesktop, SearchFieldFavorites, "ProgramsMenu", "AppData" })
            {
                string location;
                // XmlElement.GetAttribute returns an empty string for a missing attribute, which
                // falls to default and skips the folder.
                switch (setting.GetAttribute(field).Trim())
                {
                    case "1":
                        location = @"[Remote path]\" + field;
                        break;
                    case "2":
                        // Unlike the dialog labels, options 2 and 3 here use the Folder attribute
                        // as stored, without Convert().
                        location = @"[Remote path]\" + setting.GetAttribute(field + "Folder");
                        break;
                    case "3":
                        location = setting.GetAttribute(field + "Folder");
                        break;
                    default:
                        continue;
                }

                var actualField = field;

                // Maps the two keys that differ from their captions, so "ProgramsMenu" is stored
                // under "Programs Menu" and "AppData" under "Roaming AppData".
                if (actualField == "ProgramsMenu")
                {
                    actualField = SearchFieldProgramsMenu;
                }
                else if (actualField == "AppData")
                {
                    actualField = SearchFieldRoamingAppData;
                }

                searchValues[actualField] = location;
            }

            return searchValues;
        }
    }

}
