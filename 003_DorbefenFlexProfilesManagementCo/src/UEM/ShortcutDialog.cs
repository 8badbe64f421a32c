/*
 * Edits one shortcut setting stored as attributes of an XML element: the name, target, arguments,
 * working folder, window mode, comment, icon, destinations and skip flags. The constructor builds
 * the controls, and DialogShown then picks either a combo box or a text box for the programs
 * folder. LoadUemTypeSpecificAttributes fills the controls from the element, and
 * SaveUemTypeSpecificAttributes validates them and writes them back. Choosing a target by browsing
 * or drag and drop goes through HandleTargetSelection, which can import a .lnk file or an .appv
 * package. Static helpers turn a stored element into search field and value pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal class ShortcutDialog : UemSettingsDialog
    {
        private readonly KryptonTextBox textFileName;
        private readonly KryptonTextBox textTarget;
        private readonly KryptonTextBox textArguments;
        private readonly KryptonTextBox textStartIn;

        private readonly KryptonComboBox comboShowCmd;

        private readonly KryptonTextBox textComment;
        private readonly KryptonTextBox textIconPath;
        private readonly KryptonTextBox textIconIndex;

        private readonly KryptonLabel labelDestination;
        private readonly KryptonCheckBox cbDesktop;

        private readonly KryptonCheckBox cbProgramsFolder;
        private readonly KryptonTextBox textProgramsFolder;
        private readonly KryptonComboBox comboProgramsFolder;
        /// <summary>
        /// Points at whichever programs-folder control DialogShown kept visible; it is null until
        /// DialogShown runs, and the load, save and validation code all read it.
        /// </summary>
        private Control controlProgramsFolder;

        private readonly KryptonCheckBox cbUserManagedAutoStart;
        private readonly KryptonCheckBox skipIfExists;
        private readonly KryptonCheckBox cbSkipIfTargetDoesNotExist;

        public const string XmlType = "shortcut";

        /// <summary>
        /// These labels name the fields in validation messages and act as search keys; the three
        /// skip and auto-start labels also serve as checkbox captions and as search values.
        /// </summary>
        private const string SearchFieldShortcutName = "Shortcut name";
        private const string SearchFieldTarget = "Target";
        private const string SearchFieldArguments = "Arguments";
        private const string SearchFieldStartIn = "Start in";
        private const string SearchFieldRun = "Run";
        private const string SearchFieldComment = "Comment";
        private const string SearchFieldIconPath = "Icon path";
        private const string SearchFieldIconIndex = "Icon index";
        private const string SearchFieldDestDesktop = "Destination: Desktop";
        private const string SearchFieldDestPrograms = "Destination: Programs folder";
        private const string SearchFieldUserManagedAutoStart = "User-managed auto-start";
        private const string SearchFieldSkipIfTargetDoesNotExist = "Skip if target does not exist";
        private const string SearchFieldSkipIfExists = "Skip if shortcut already exists";

        internal ShortcutDialog(string folder) : this(folder, false)
        {
        }

        /// <summary>
        /// Adds a 32-bit/64-bit Program Files toggle to the target, start-in and icon path boxes;
        /// the static Get32on64Path and Set32on64Path calls convert between the box state and the
        /// stored path.
        /// </summary>
        private readonly ProgramFiles32on64Helper pf32on64Helper = new ProgramFiles32on64Helper();

        internal ShortcutDialog(string folder, bool isFileBased) : base(folder)
        {
            IsFileBased = isFileBased;
            Text = "Shortcut";
            xmlType = XmlType;

            textFileName = AddTextBox("textFileName", "Shortcut name:");
            textTarget = AddBrowsableTextBox("textTarget", "Target:", (sender, _) =>
            {
                // The old target is read before the browse dialog can replace it, so an .appv
                // selection can compare against it.
                var target = textTarget.Text.Trim();
                if (BrowseFile(sender, "Select the shortcut target", BuildTargetFilter(null)))
                {
                    var target2 = textTarget.Text.Trim();
                    HandleTargetSelection(target2, target);
                }
            });
            textArguments = AddTextBox("textArguments", "Arguments:");
            textStartIn = AddBrowsableTextBox("textStartIn", "Start in:", (sender, _) => BrowseFolder(sender, "Select the 'Start in' path."));

            comboShowCmd = AddComboBox("comboShowCmd", "Run:");
            comboShowCmd.Width = 150;
            comboShowCmd.DataSource = new BindingSource(WindowModes, null);
            comboShowCmd.DisplayMember = "Key";
            comboShowCmd.ValueMember = "Value";

            textComment = AddTextBox("textComment", "Comment:");
            textIconPath = AddBrowsableTextBox("textIconPath", "Icon path:", (sender, _) => BrowseIcon(sender));
            textIconIndex = AddTextBox("textIconIndex", "Icon index:");
            textIconIndex.Width = 50;
            textIconIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // Links the index box to the icon path box through its Tag.
            textIconPath.Tag = textIconIndex;
            // Filters keystrokes so the icon index stays numeric, which the save check also
            // enforces.
            textIconIndex.KeyPress += Utilities.TextBoxNumber_KeyPress;

            labelDestination = AddLabel("labelLocation", "Destination:");
            cbDesktop = AddCheckbox("cbDesktop", "Desktop", labelDestination);
            cbDesktop.Left = textIconIndex.Left;

            cbProgramsFolder = AddCheckbox("cbProgramsFolder", "Programs folder");
            cbProgramsFolder.Left = cbDesktop.Left;
            comboProgramsFolder = AddComboBox("comboProgramsFolder", cbProgramsFolder);
            comboProgramsFolder.DropDownStyle = ComboBoxStyle.DropDown;
            textProgramsFolder = AddTextBox("textProgramsFolder", cbProgramsFolder);

            cbUserManagedAutoStart = AddCheckbox("cbUserManagedAutoStart", SearchFieldUserManagedAutoStart);
            cbSkipIfTargetDoesNotExist = AddCheckbox("cbSkipIfTargetDoesNotExist", SearchFieldSkipIfTargetDoesNotExist);
            skipIfExists = AddCheckbox("cbSkipIfExists", SearchFieldSkipIfExists);

            pf32on64Helper.Install((sender, __) => Handle32on64Change(sender), textTarget, textStartIn, textIconPath);

            ShowRunOnce();
            ShowUndo();
            ShowAsync();

            var layoutPanel = CreatePanel();
            // The group height is read before the controls move and restored afterwards, so moving
            // them into the panel does not change it.
            var groupBoxHeight = GroupHeight;
            MoveAllControlsToPanel(layoutPanel);
            GroupHeight = groupBoxHeight;
            AddPanelToGroupBox(layoutPanel);
            MakeGroupResizable();
        }

        private static string BuildTargetFilter(string defaultFilter)
        {
            return BuildFilter(
                defaultFilter,
                "All Files (*.*)|*.*",
                "Executables (*.exe)|*.exe",
                "Shortcuts (*.lnk)|*.lnk",
                "App-V 5.x Package Files (*.appv)|*.appv");
        }

        private void HandleTargetSelection(string target, string previousTarget)
        {
            // The extension test ignores case, so ".LNK" imports the same way as ".lnk".
            if (string.Compare(Path.GetExtension(target), ".lnk", true) == 0)
            {
                var lnk = new LnkHelper(target);
                textFileName.Text = Path.GetFileNameWithoutExtension(target);
                // Every imported field uses an empty string when the .lnk value is null, which
                // overwrites any earlier text in the box.
                textTarget.Text = lnk.TargetPath ?? String.Empty;
                textArguments.Text = lnk.Arguments ?? String.Empty;
                textStartIn.Text = lnk.WorkingDirectory ?? String.Empty;
                SetShowCmd(lnk.ShowCmd);
                textComment.Text = lnk.Description ?? String.Empty;
                textIconPath.Text = lnk.IconPath ?? String.Empty;
                textIconIndex.Text = lnk.IconIndex ?? String.Empty;
                // For a shortcut flagged IsDarwin the fields are still filled in, but the user is
                // told that only the name, window state and comment apply.
                if (lnk.IsDarwin)
                {
                    MessageBox.Show("This is an advertised shortcut. Only the name, window state and comment can be imported.", "Advertised Shortcut", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if ((string.Compare(Path.GetExtension(target), ".appv", true) == 0) && PredefinedSettings.FlexZip.CanZip)
            {
                if (HandleAppvSelection(previousTarget, textFileName, textTarget, textArguments, textIconPath, textIconIndex, textComment, false))
                {
                    // Once the package handler has filled the shortcut name, copying from the
                    // setting name stops so that a later edit of the setting name cannot overwrite
                    // it.
                    StopNameCopying();
                }
            }
            else
            {
                // A plain target supplies its own icon, for example C:\Tools\app.exe gives icon
                // path C:\Tools\app.exe and index "0".
                textIconPath.Text = target;
                textIconIndex.Text = "0";
            }
        }

        protected override void DialogShown()
        {
            // The combo box is used only when ValueMap has a non-empty "programsMenu" list; with
            // no map, no key or an empty list the free text box is used instead.
            if (ValueMap != null && ValueMap.Count > 0 && ValueMap.ContainsKey("programsMenu") && ValueMap["programsMenu"].Count > 0)
            {
                // Typing in or picking from the folder control checks the Programs folder box, so
                // a filled-in folder is not silently dropped on save.
                comboProgramsFolder.KeyPress += delegate { cbProgramsFolder.Checked = true; };
                comboProgramsFolder.SelectedIndexChanged += delegate { cbProgramsFolder.Checked = true; };
                comboProgramsFolder.Sorted = true;
                comboProgramsFolder.Items.AddRange(ValueMap["programsMenu"].ToArray());
                controlProgramsFolder = comboProgramsFolder;
                textProgramsFolder.Visible = false;
            }
            else
            {
                textProgramsFolder.KeyPress += delegate { cbProgramsFolder.Checked = true; };
                controlProgramsFolder = textProgramsFolder;
                comboProgramsFolder.Visible = false;
            }

            // Checking the box moves the focus to whichever folder control is active; unchecking
            // leaves the focus where it is.
            cbProgramsFolder.Click += (sender, args) =>
            {
                if (cbProgramsFolder.Checked)
                {
                    controlProgramsFolder.Focus();
                }
            };
        }

        protected override string GetExtraDataForNewCondition()
        {
            // Returns the target in the form that Save would store, trimmed, as the extra data for
            // a new condition.
            return ProgramFiles32on64Helper.Get32on64Path(textTarget).Trim();
        }

        private void Handle32on64Change(object sender)
        {
            // Only a toggle on the target box is mirrored, and only when both boxes have a button
            // and the icon path's button is visible; the icon path then copies the target's toggle
            // state, its menu check and its text.
            if ((sender == textTarget) && (textTarget.ButtonSpecs.Count > 0) && (textIconPath.ButtonSpecs.Count > 0) && (textIconPath.ButtonSpecs[0].Visible))
            {
                if (textIconPath.ButtonSpecs[0].Tag is KryptonContextMenuItem item)
                {
                    item.Checked = (textTarget.ButtonSpecs[0].Checked == ButtonCheckState.Checked);
                }
                textIconPath.ButtonSpecs[0].Checked = textTarget.ButtonSpecs[0].Checked;
                textIconPath.Text = textTarget.Text;
            }
            // Any toggle change, mirrored or not, marks the dialog as changed.
            MarkDirty();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(textFileName);
                Dispose(textTarget);
                Dispose(textArguments);
                Dispose(textStartIn);
                Dispose(comboShowCmd);
                Dispose(textComment);
                Dispose(textIconPath);
                Dispose(textIconIndex);
                Dispose(labelDestination);
                Dispose(cbDesktop);
                Dispose(cbProgramsFolder);
                Dispose(textProgramsFolder);
                Dispose(comboProgramsFolder);
                Dispose(cbUserManagedAutoStart);
                Dispose(skipIfExists);
                Dispose(cbSkipIfTargetDoesNotExist);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so absent
            // values simply clear the boxes.
            textFileName.Text = setting.GetAttribute("lnk");
            ProgramFiles32on64Helper.Set32on64Path(textTarget, setting.GetAttribute("path"));
            textArguments.Text = setting.GetAttribute("args");
            ProgramFiles32on64Helper.Set32on64Path(textStartIn, setting.GetAttribute("startIn"));
            SetShowCmd(setting.GetAttribute("showCmd"));
            textComment.Text = setting.GetAttribute("comment");
            ProgramFiles32on64Helper.Set32on64Path(textIconPath, setting.GetAttribute("iconPath"));
            textIconIndex.Text = setting.GetAttribute("iconIndex");
            cbDesktop.Checked = (setting.GetAttribute("desktop") == "1");
            // This needs controlProgramsFolder, so DialogShown must have run before this method.
            controlProgramsFolder.Text = setting.GetAttribute("programsMenu");
            // The box is checked by the attribute's presence, not its value, so programsMenu=""
            // still checks it with an empty folder.
            cbProgramsFolder.Checked = setting.HasAttribute("programsMenu");
            cbUserManagedAutoStart.Checked = setting.GetAttribute("userManagedAutoStart") == "1";
            cbSkipIfTargetDoesNotExist.Checked = setting.GetAttribute("skipIfTargetDoesNotExist") == "1";
            skipIfExists.Checked = setting.GetAttribute("skipIfExists") == "1";

            // Name copying is set up only when FileName is empty, so an existing setting keeps its
            // shortcut name independent of the setting name.
            if (String.IsNullOrEmpty(FileName))
            {
                SetupNameCopying();
            }
            return true;
        }

        protected override void CreateFromDragAndDrop(string fileName)
        {
            textTarget.Text = fileName;
            // A dropped file is treated as a fresh choice with no previous target; a dropped .lnk
            // then replaces the target box with the target stored in the link.
            HandleTargetSelection(textTarget.Text.Trim(), String.Empty);
            // The setting name is then taken from the shortcut name that the selection produced.
            textName.Text = textFileName.Text;
        }

        /// <summary>
        /// Selects the window mode whose stored value equals the given string, e.g. "3" selects
        /// Maximized; an empty or unknown value leaves nothing selected, so the first entry is
        /// chosen.
        /// </summary>
        private void SetShowCmd(string value)
        {
            try
            {
                comboShowCmd.SelectedValue = value;
            }
            catch (Exception)
            {
                // ignore
            }

            if (comboShowCmd.SelectedIndex == -1)
            {
                comboShowCmd.SelectedIndex = 0;
            }
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // The checks run in order, and the first failure stops the save with nothing written,
            // so attributes are never half updated.
            if (validator.IsEmpty(textFileName, SearchFieldShortcutName)) return false;
            if (validator.IsInvalidFileName(textFileName, SearchFieldShortcutName, true)) return false;

            if (validator.IsEmpty(textTarget, SearchFieldTarget)) return false;
            if (validator.IsInvalidPathName(textTarget, SearchFieldTarget, true)) return false;

            // The start-in path is optional and is checked only when it is not blank.
            if (!String.IsNullOrEmpty(textStartIn.Text.Trim()))
            {
                if (validator.IsInvalidPathName(textStartIn, "'Start in'", true)) return false;
            }

            if (!string.IsNullOrEmpty(textIconPath.Text.Trim()))
            {
                if (validator.IsInvalidPathName(textIconPath, SearchFieldIconPath, true)) return false;
                if (validator.IsEmpty(textIconIndex, SearchFieldIconIndex)) return false;
                if (validator.IsNonNumeric(textIconIndex, SearchFieldIconIndex)) return false;
            }
            else
            {
                // Without an icon path the index is cleared, so a leftover index such as "5" is
                // not saved on its own.
                textIconIndex.Text = string.Empty;
            }

            // At least one of the Desktop, Programs folder or auto-start options must be selected.
            if (!cbDesktop.Checked && !cbProgramsFolder.Checked && !cbUserManagedAutoStart.Checked)
                return !validator.ShowErrorMessage("Please select at least one destination for the shortcut (Desktop or Programs folder) or select it for user-managed auto-start.");

            // The Startup folder clash is detected by a trimmed, case-insensitive comparison, so "
            // startup " also matches.
            if (cbUserManagedAutoStart.Checked && cbProgramsFolder.Checked &&
                (string.Compare(controlProgramsFolder.Text.Trim(), "Startup", true) == 0))
                return !validator.ShowErrorMessage(controlProgramsFolder, "Creating a shortcut in the '{0}' folder cannot be combined with selecting it for user-managed auto-start.", controlProgramsFolder.Text.Trim());

            SetAttribute("lnk", textFileName.Text);
            SetAttribute("path", ProgramFiles32on64Helper.Get32on64Path(textTarget));
            SetAttribute("args", textArguments.Text);
            SetAttribute("startIn", ProgramFiles32on64Helper.Get32on64Path(textStartIn));
            // SelectedValue holds the combo's value string, e.g. "7" for Minimized.
            SetAttribute("showCmd", comboShowCmd.SelectedValue as string);
            SetAttribute("comment", textComment.Text);
            SetAttribute("iconPath", ProgramFiles32on64Helper.Get32on64Path(textIconPath));
            SetAttribute("iconIndex", textIconIndex.Text);
            SetAttribute("desktop", cbDesktop.Checked);
            if (cbProgramsFolder.Checked)
            {
                // XmlElement.SetAttribute is called directly here, so the attribute is written
                // even when the folder text is blank, and its presence checks the box again on
                // load.
                setting.SetAttribute("programsMenu", controlProgramsFolder.Text.Trim());
            }
            else
            {
                SetAttribute("programsMenu", string.Empty);
            }
            SetAttribute("userManagedAutoStart", cbUserManagedAutoStart.Checked);
            SetAttribute("skipIfTargetDoesNotExist", cbSkipIfTargetDoesNotExist.Checked);
            SetAttribute("skipIfExists", skipIfExists.Checked);

            return true;
        }

        /// <summary>
        /// Mirrors every edit of the setting name into the shortcut name until the user leaves the
        /// shortcut name box or an .appv import fills it.
        /// </summary>
        private void SetupNameCopying()
        {
            textName.TextChanged += textName_TextChanged;
            textFileName.Leave += textFileName_Leave;
        }

        private void StopNameCopying()
        {
            // Removing the handler a second time does nothing, so the Leave event and an .appv
            // import can both stop copying safely.
            textName.TextChanged -= textName_TextChanged;
        }

        private void textFileName_Leave(object sender, EventArgs e)
        {
            StopNameCopying();
        }

        private void textName_TextChanged(object sender, EventArgs e)
        {
            textFileName.Text = textName.Text;
        }

        private static IList<string> GetSearchFields()
        {
            // The thirteen shortcut fields are handed to the shared search code, which can add
            // more fields to the list.
            return Search.SearchMediator.ExtendSearchFields(new[]
            {
                SearchFieldShortcutName, SearchFieldTarget, SearchFieldArguments,
                SearchFieldStartIn, SearchFieldRun, SearchFieldComment, SearchFieldIconPath,
                SearchFieldIconIndex, SearchFieldDestDesktop, SearchFieldDestPrograms,
                SearchFieldUserManagedAutoStart, SearchFieldSkipIfTargetDoesNotExist, SearchFieldSkipIfExists
            }, true, true, true);
        }

        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            // Plain attributes map straight to fields, and missing ones give empty strings.
            var searchValues = new Dictionary<string, string>
            {
                {SearchFieldShortcutName, setting.GetAttribute("lnk")},
                {SearchFieldTarget, setting.GetAttribute("path")},
                {SearchFieldArguments, setting.GetAttribute("args")},
                {SearchFieldStartIn, setting.GetAttribute("startIn")},
                {SearchFieldComment, setting.GetAttribute("comment")},
                {SearchFieldIconPath, setting.GetAttribute("iconPath")},
                {SearchFieldIconIndex, setting.GetAttribute("iconIndex")}
            };

            var showCmd = setting.GetAttribute("showCmd");
            // The stored showCmd is mapped back to its display text, e.g. "7" gives "Minimized"; a
            // value with no match adds no Run entry.
            foreach (var windowCmd in WindowModes)
            {
                if (windowCmd.Value != showCmd) continue;
                searchValues[SearchFieldRun] = windowCmd.Key;
                break;
            }

            // Flags add an entry only when their attribute is exactly "1"; for the three skip and
            // auto-start flags the field label doubles as the value.
            if (setting.GetAttribute("desktop") == "1")
            {
                searchValues[SearchFieldDestDesktop] = "Desktop";
            }

            // Programs folder is listed whenever the attribute exists, even when its value is
            // empty.
            if (setting.HasAttribute("programsMenu"))
            {
                searchValues[SearchFieldDestPrograms] = setting.GetAttribute("programsMenu");
            }

            if (setting.GetAttribute("userManagedAutoStart") == "1")
            {
                searchValues[SearchFieldUserManagedAutoStart] = SearchFieldUserManagedAutoStart;
            }

            if (setting.GetAttribute("skipIfTargetDoesNotExist") == "1")
            {
                searchValues[SearchFieldSkipIfTargetDoesNotExist] = SearchFieldSkipIfTargetDoesNotExist;
            }

            if (setting.GetAttribute("skipIfExists") == "1")
            {
                searchValues[SearchFieldSkipIfExists] = SearchFieldSkipIfExists;
            }

            Search.SearchMediator.ExtendSearchValues(setting, searchValues, true, XmlType, true);

            return searchValues;
        }

        /// <summary>
        /// Keys are the display text bound as the combo's DisplayMember and values are the strings
        /// stored in showCmd; SetShowCmd and GetSearchValues both match on the value.
        /// </summary>
        private static Dictionary<string, string> WindowModes = new Dictionary<string, string>
            {
                { "Normal window", "1" },
                { "Minimized", "7" },
                { "Maximized", "3" }
            };
    }
}
