/*
 * Runs a modal wizard that creates a new INI config file, and a second mode that edits which
 * binary settings an existing file references. Each step is one of three overlapping panels, and
 * the `NextStep` setter is the single way to move: it resets the buttons, pushes the step onto
 * `wizardPath` and swaps panel visibility. The panels' VisibleChanged handlers then fill lists,
 * restore cached selections and decide whether Next is enabled. Previous pops the stack. On the
 * last step `CreateIniFile` builds the full path, writes the file, optionally records a version,
 * logs the change and closes with OK. In edit mode the Next button is rewired to
 * `btnNext_ClickInEditMode`, which returns the chosen settings through `SelectedSettingsForEdit`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard
{
    public partial class IniCreationWizardForm : KryptonForm
    {
        /// <summary>
        /// Derived from the checked radio button in `IniTypeChanged`; it picks the branch taken
        /// when leaving the first step and inside `CreateIniFile`.
        /// </summary>
        private CreationMode creationMode;
        /// <summary>
        /// Step count shown in the header: 3 for the template and common-settings paths, 2 for the
        /// empty path.
        /// </summary>
        private int totalSteps;
        /// <summary>
        /// Caches the binary-list selection when its panel hides, so going back and forward
        /// restores it; cleared when the creation type changes.
        /// </summary>
        private List<string> selectedSettings;
        public string FileName { get; private set; }
        /// <summary>
        /// Folder the new file goes into when the typed name is not rooted; replaced when the user
        /// browses to another folder.
        /// </summary>
        private string initialIniDirectory;
        private readonly SortedDictionary<string, string> definedBinarySettings;
        private readonly Settings settings;
        private readonly ImageList imageList;
        /// <summary>
        /// Set only by the edit constructor; it makes the binary panel show
        /// `SelectedSettingsForEdit` and narrows the template list.
        /// </summary>
        private bool isEditDialog;
        /// <summary>
        /// Middle path segment of the first edited setting, kept so the edit-mode confirmation can
        /// name the template.
        /// </summary>
        private string selectedTopLevelTemplate;
        private readonly Manager binarySettingsManager;
        /// <summary>
        /// Steps visited so far, with the current one on top; its count is the step number shown in
        /// the header.
        /// </summary>
        private Stack<WizardStep> wizardPath = new Stack<WizardStep>();

        public List<string> SelectedSettingsForEdit { get; private set; }
        /// <summary>
        /// Set to false only when the empty-file path is taken.
        /// </summary>
        public bool IsTemplateUsed = true;

        /// <summary>
        /// Shared by both public constructors; DPI adjustment runs after `InitializeComponent` so
        /// it sees the designer-built controls.
        /// </summary>
        private IniCreationWizardForm(SortedDictionary<string, string> definedBinarySettings)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);
            this.definedBinarySettings = definedBinarySettings;
        }

        /// <summary>
        /// Create a new INI wizard
        /// </summary>
        public IniCreationWizardForm(
            SortedDictionary<string, string> definedBinarySettings,
            string initialIniDirectory, Manager binarySettingsManager, Settings settings,
            ImageList imageList)
            : this(definedBinarySettings)
        {
            // Setting this puts ChooseType at the bottom of the path stack, so Previous can never
            // pop the stack empty in create mode.
            NextStep = WizardStep.ChooseType;
            this.initialIniDirectory = initialIniDirectory;
            this.binarySettingsManager = binarySettingsManager;
            this.settings = settings;
            this.imageList = imageList;

            // Next follows the binary list: enabled while something is selected, disabled when the
            // selection becomes empty.
            binarySettingsList.SelectionChanged +=
                delegate(object _, SettingsEventArgs e) { EnableNextButton(e.SettingSelected); };
        }

        /// <summary>
        /// Modify existing INI - we already know if it's app settings or common setting
        /// </summary>
        public IniCreationWizardForm(SortedDictionary<string, string> definedBinarySettings,
                                     List<string> selectedSettingsForEdit)
            : this(definedBinarySettings)
        {
            // An empty list is rejected with the same exception as null, because the template
            // check and `FillBinarySettingsList` read its first element.
            if (selectedSettingsForEdit == null || selectedSettingsForEdit.Count == 0)
            {
                throw new ArgumentNullException("selectedSettingsForEdit");
            }

            SelectedSettingsForEdit = selectedSettingsForEdit;

            // A list that holds an application template opens on the template step; anything else
            // opens on the common-settings step.
            if (Utilities.ContainsApplicationTemplate(selectedSettingsForEdit))
            {
                NextStep = WizardStep.SelectApplicationTemplate;
                txtWizardCaption.Text = "Modify Application Template";
            }
            else
            {
                NextStep = WizardStep.SelectCommonSettings;
                txtWizardCaption.Text = "Modify Windows Common Settings";
            }

            btnPrevious.Visible = false;
            btnNext.Text = "&OK";
            // Swapping the handler makes OK return the selection and close, instead of advancing
            // through the create flow.
            btnNext.Click -= btnNext_Click;
            btnNext.Click += btnNext_ClickInEditMode;
            // Re-enabled after the `NextStep` setter disabled it; this constructor attaches no
            // SelectionChanged handler, so OK stays enabled whatever the selection.
            btnNext.Enabled = true;
            txtWizardStep.Visible = false;
            isEditDialog = true;
        }

        /// <summary>
        /// Called only upon selection of a different creation type.
        /// </summary>
        private void ResetSubsequentPanelSettings()
        {
            // The cached selection and metadata belong to the previous creation type, so they are
            // dropped rather than carried into the new path.
            selectedSettings = null;
            tbIniFile.Text = string.Empty;
            tbTitle.Text = string.Empty;
            tbDescription.Text = string.Empty;
        }

        /// <summary>
        /// Updates the wizard step header text
        /// </summary>
        private void UpdateWizardStepCaption()
        {
            int step = wizardPath.Count;

            // Example: on the common-settings path, reaching metadata leaves three entries on the
            // stack, giving "Step 3 of 3"; the first step always reads just "Step 1".
            txtWizardStep.Text = (step == 1) ? "Step 1" :
                string.Format("Step {0} of {1}", step, totalSteps);
        }

        /// <summary>
        /// Sets up the app for the next wizard step
        /// </summary>
        private WizardStep NextStep
        {
            set
            {
                // Button state is reset before the panel changes, so the VisibleChanged handlers
                // that run afterwards can set the final Next text and enabled state.
                btnNext.Text = "&Next";
                EnableNextButton(false);
                EnablePreviousButton(value != WizardStep.ChooseType);

                ShowPanelForStep(value);
                UpdateWizardStepCaption();
            }
        }

        /// <summary>
        /// Shows the UI panel depending on the passed-in wizard step
        /// </summary>
        /// <param name="step"></param>
        private void ShowPanelForStep(WizardStep step)
        {
            // Pushed before visibility changes so the VisibleChanged handlers can Peek and see the
            // step being entered.
            wizardPath.Push(step);

            panelChooseType.Visible = (step == WizardStep.ChooseType);
            panelBinarySettings.Visible =
                (step == WizardStep.SelectCommonSettings
                || step == WizardStep.SelectApplicationTemplate);
            panelMetadata.Visible = (step == WizardStep.SpecifyMetadata);
        }

        private void EnablePreviousButton(bool enabled)
        {
            btnPrevious.Enabled = enabled;
        }

        private void EnableNextButton(bool enabled)
        {
            btnNext.Enabled = enabled;
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // wizard's NextStep automatically pushes
            // a new entry onto the stack, so we should pop twice, and use that new top.
            wizardPath.Pop();
            // Example: with [ChooseType, SelectCommonSettings] on the stack, the first Pop drops
            // the current step, the second takes ChooseType, and the setter pushes it back,
            // leaving one entry.
            NextStep = wizardPath.Pop();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The top of the stack is the step being left.
            switch (wizardPath.Peek())
            {
                case WizardStep.ChooseType:
                    // NotSpecified has no case here; Next stays disabled until a type is chosen,
                    // so it is not reached from the button.
                    switch (creationMode)
                    {
                        case CreationMode.Empty:
                            NextStep = WizardStep.SpecifyMetadata;
                            IsTemplateUsed = false;
                            break;
                        case CreationMode.CommonSettings:
                            NextStep = WizardStep.SelectCommonSettings;
                            break;
                        case CreationMode.ApplicationTemplate:
                            NextStep = WizardStep.SelectApplicationTemplate;
                            break;
                    }
                    break;
                case WizardStep.SelectCommonSettings:
                    NextStep = WizardStep.SpecifyMetadata;
                    break;
                case WizardStep.SelectApplicationTemplate:
                    NextStep = WizardStep.SpecifyMetadata;
                    break;
                case WizardStep.SpecifyMetadata:
                    // Metadata is the last step on every path, so Next here means Finish.
                    CreateIniFile();
                    break;
            }
        }

        private void CreateIniFile()
        {
            FileName = GetFullIniName();
            // If the user declines to overwrite, the method returns and the wizard stays open on
            // the metadata step.
            if (File.Exists(FileName) && (DialogResult.Yes != MessageBox.Show(
                        string.Format("'{0}' already exists.\nDo you want to replace it?", FileName),
                        "File already exists", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2)))
            {
                return;
            }

            List<string> binarySettingsUsedInIni = new List<string>();
            // Every defined binary setting key is passed to the new file, not only the ones the
            // user selected.
            foreach (string s in definedBinarySettings.Keys)
            {
                binarySettingsUsedInIni.Add(s);
            }

            // A version creator is built only when version history is on; its version is recorded
            // after the save.
            var creator = settings.VersionHistory
                              ? new FileVersionCreator(
                                    settings.RootPath, FileName, settings.MaxVersions, true)
                              : null;

            var ini = new IniFile(FileName, binarySettingsUsedInIni, new string[] { })
            {
                Title = tbTitle.Text,
                Description = tbDescription.Text
            };

            bool createdOk = false;

            // Only the two binary-settings paths serialize a selection; an empty file is saved
            // with just its title and description.
            switch (creationMode)
            {
                case CreationMode.Empty:
                    createdOk = true;
                    break;

                case CreationMode.CommonSettings:
                case CreationMode.ApplicationTemplate:
                    createdOk = CreateIniWithBinarySettings(ini);
                    break;
            }

            if (createdOk)
            {
                ini.Save();

                if (creator != null)
                {
                    creator.CreateVersion(string.Empty, false);
                }

                Changelog.LogChange(FileName, Changelog.ChangeEvent.Created);
                // OK is set only after a successful save, so the caller can read `FileName` when
                // the dialog returns OK.
                DialogResult = DialogResult.OK;
            }

            Close();
        }

        private void btnNext_ClickInEditMode(object sender, EventArgs e)
        {
            // Set the property the settings the user selected it
            SelectedSettingsForEdit = binarySettingsList.SelectedSettings;
            // With nothing left selected, the user must confirm; answering No, the default button,
            // leaves the dialog open.
            if (SelectedSettingsForEdit.Count == 0)
            {
                if (wizardPath.Peek() == WizardStep.SelectApplicationTemplate)
                {
                    if (MessageBox.Show(
                            string.Format(
                                @"You have deselected all {0} templates. Do you really want to remove the reference to {" +
                                "0}?", selectedTopLevelTemplate),
                            "Remove reference to Application Template?",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        // Don't close the dialog
                        return;
                    }
                }
                else if (MessageBox.Show(
                             "You have deselected all Windows Common Settings. Are you sure?",
                             "Remove all Windows Common Settings references?",
                             MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                             MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    // Don't close the dialog
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void panelChooseType_VisibleChanged(object sender, EventArgs e)
        {
            if (panelChooseType.Visible)
            {
                // Null arguments make `IniTypeChanged` recompute the mode from whichever radio
                // button is checked, so Next matches the current choice on return to this step.
                IniTypeChanged(null, null);
            }
        }

        private void IniTypeChanged(object sender, EventArgs e)
        {
            // A null sender first resets the mode to NotSpecified, so the mode stays unspecified
            // unless one of the buttons below is checked.
            KryptonRadioButton button = sender as KryptonRadioButton;
            if (button == null)
            {
                // no ini type selected yet
                creationMode = CreationMode.NotSpecified;
            }
            else if (!button.Checked)
            {
                // Changing type raises CheckedChanged twice: the unchecked button clears
                // later-step input here, and the newly checked one then sets the mode.
                ResetSubsequentPanelSettings();
                // on selection, not deselection
                return;
            }

            if (rbAppTemplate.Checked)
            {
                creationMode = CreationMode.ApplicationTemplate;
                totalSteps = 3;
            }
            else if (rbCommonSetting.Checked)
            {
                creationMode = CreationMode.CommonSettings;
                totalSteps = 3;
            }
            else if (rbCreateEmpty.Checked)
            {
                creationMode = CreationMode.Empty;
                totalSteps = 2;
            }

            // Next becomes usable once any type is chosen.
            EnableNextButton(creationMode != CreationMode.NotSpecified);
        }

        private void panelBinarySettings_VisibleChanged(object sender, EventArgs e)
        {
            if (panelBinarySettings.Visible)
            {
                // Prepare binary settings list for the type of panel

                if (wizardPath.Peek() == WizardStep.SelectCommonSettings)
                {
                    // More than one edited setting gives the plural caption and the CommonSettings
                    // list type; otherwise the singular caption and the ApplicationTemplates type
                    // are used.
                    if (SelectedSettingsForEdit != null
                        && SelectedSettingsForEdit.Count > 1)
                    {
                        binarySettingsCaption.Text =
                            "Which Windows Common Settings would you like to include?";
                        binarySettingsList.SettingsType = SettingsType.CommonSettings;
                    }
                    else
                    {
                        binarySettingsCaption.Text =
                            "Which Windows Common Setting would you like to include?";
                        binarySettingsList.SettingsType = SettingsType.ApplicationTemplates;
                    }
                    FillBinarySettingsList(@"Common\", false);
                }
                else // adding or editing template(s)
                {
                    binarySettingsCaption.Text =
                        "Which Application Template would you like to include?";
                    binarySettingsList.SettingsType = SettingsType.ApplicationTemplates;
                    // Send over whether we're in edit mode to see if there are
                    // multiple templates and if so, hide the ones that don't belong in this
                    // section
                    FillBinarySettingsList(@"Templates\", isEditDialog);
                }
                // Restores either the settings being edited or the selection cached when this
                // panel was last hidden.
                binarySettingsList.SelectedSettings = isEditDialog ? 
                    SelectedSettingsForEdit : selectedSettings;
            }
            else // hiding
            {
                // Captured on hide so the selection survives a trip to another step and can be
                // restored later.
                selectedSettings = binarySettingsList.SelectedSettings;
            }
        }

        private void FillBinarySettingsList(string settingsPrefix, bool hideOtherItems)
        {
            SortedDictionary<string, string> shortenedBinarySettings = new SortedDictionary<string, string>();

            // Only in edit mode: the template name is taken from the second segment of the first
            // edited key, so that key needs at least two backslash-separated parts.
            if (hideOtherItems)
            {
                // Only 1 item in list if it's not common setting so assume selected settings 
                // only have top level template
                string[] parts = SelectedSettingsForEdit[0].Split('\\');
                selectedTopLevelTemplate = parts[1];
            }

            foreach (string binarySetting in definedBinarySettings.Keys)
            {
                if (!binarySetting.StartsWith(settingsPrefix))
                    continue;

                // Display keys map back to the full setting key, for example "Templates\foo\x"
                // with value "Bar" is shown as "foo\Bar".
                string[] parts = binarySetting.Split('\\');

                // There are 3 sections of a template 
                // templates\foo\settings.json
                // We need to add the foo part back to list
                if (parts.Length == 3)
                {
                    // Only add it to list if we don't need to 
                    // hide the other items or if hide other items and this item
                    // is what we want to standout in the list
                    if (!hideOtherItems || selectedTopLevelTemplate == parts[1])
                    {
                        // SortedDictionary.Add throws ArgumentException if two settings produce
                        // the same display text.
                        shortenedBinarySettings.Add(
                            string.Format(@"{0}\{1}", parts[1], definedBinarySettings[binarySetting]),
                            binarySetting);
                    }
                }
                else if (!hideOtherItems)
                {
                    // if we're only loading common settings, we only get back
                    // an unenumerated long list of
                    // settings, so bypass the grouping
                    shortenedBinarySettings.Add(definedBinarySettings[binarySetting], binarySetting);
                }
            }

            // Replaces the list contents each time the panel is shown.
            binarySettingsList.Settings = shortenedBinarySettings;
        }

        private bool CreateIniWithBinarySettings(IniFile iniFile)
        {
            // The current selection in the list is serialized into the file's binary settings;
            // this path always reports success.
            iniFile.BinarySettings =
                binarySettingsManager.SerializeBinarySettings(binarySettingsList.SelectedSettings, null);
            return true;
        }

        private string GetRelativeLocation(out bool fromSilo)
        {
            fromSilo = false;
            // The silo root is checked first and only when silo support is on; both checks ignore
            // case.
            if (settings.SiloSupport &&
                initialIniDirectory.StartsWith(settings.SilosPath, StringComparison.InvariantCultureIgnoreCase))
            {
                fromSilo = true;
                return initialIniDirectory.Substring(settings.SilosPath.Length);
            }
            if (initialIniDirectory.StartsWith(settings.GeneralPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return initialIniDirectory.Substring(settings.GeneralPath.Length);
            }
            // A folder outside both roots yields an empty relative path and is treated as not from
            // a silo.
            return string.Empty;
        }

        private string GetRelativeLocation()
        {
            bool fromSilo;
            string location = GetRelativeLocation(out fromSilo);
            // Prefixes the root name, so "<general root>\Apps" is shown as "[General]\Apps".
            return (fromSilo ? "[Silos]" : "[General]") + location;
        }

        private void panelMetadata_VisibleChanged(object sender, EventArgs e)
        {
            if (panelMetadata.Visible)
            {
                labelLocation.Text = GetRelativeLocation();

                btnNext.Text = "&Finish";
                // Focus moves to the name box so the user can type a file name right away.
                tbIniFile.Focus();
                // Null arguments re-run the name check, because the `NextStep` setter has just
                // disabled Next.
                IniFileNameChanged(null, null);
            }
        }

        private static bool IsPathRooted(string path)
        {
            bool rootedPath = false;

            try
            {
                // Path.IsPathRooted is true for "\foo", which has a root but no drive; the check
                // below treats such paths as not rooted, while "\\server" paths stay rooted.
                rootedPath = Path.IsPathRooted(path);

                // We don't want to allow ini file creation at root of drive
                if (rootedPath && path.StartsWith(@"\") && !path.StartsWith(@"\\"))
                {
                    rootedPath = false;
                }
            }
            catch
            {
            }

            return rootedPath;
        }

        private string GetFullIniName()
        {
            string fileName = tbIniFile.Text.Trim();
            if (!IsPathRooted(fileName))
            {
                // Relative names resolve against the current target folder.
                fileName = Path.Combine(initialIniDirectory, fileName);
            }
            // GetFullPath also resolves ".." segments and can throw on an invalid path; the name
            // check catches that.
            fileName = Path.GetFullPath(fileName);
            // The extension check ignores case, so "a.INI" stays as it is and "a" becomes "a.ini"
            // (the tree lists "*.ini", which matches case-sensitively where file names are).
            if (!fileName.EndsWith(".INI", StringComparison.InvariantCultureIgnoreCase))
            {
                fileName += ".ini";
            }
            return fileName;
        }

        private void IniFileNameChanged(object sender, EventArgs e)
        {
            bool enableNext = false;

            try
            {
                string fileName = GetFullIniName();
                // Next requires a non-empty name, a resulting path that is not an existing folder,
                // and a parent folder that already exists; this method never creates folders.
                if (tbIniFile.Text != string.Empty && !Directory.Exists(fileName) &&
                    Directory.Exists(Path.GetDirectoryName(fileName)))
                {
                    enableNext = true;
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, so an exception still leaves the button in the computed
                // state.
                EnableNextButton(enableNext);
            }
        }

        private void BrowseForIniFileClicked(object sender, EventArgs e)
        {
            bool dirFromSilo;
            // Leading backslashes are trimmed because the browse dialog takes a path relative to
            // the chosen root.
            string initialPath = GetRelativeLocation(out dirFromSilo).TrimStart(new[] { '\\' });
            using (
                FlexConfigFileBrowseDialog f =
                    new FlexConfigFileBrowseDialog(
                        "Select location", settings.GeneralPath, settings.SilosPath, imageList)
                    {
                        IsExport = true,
                        InitialPath = initialPath,
                        FromSilo = dirFromSilo
                    })
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Only an OK result changes the target folder; cancelling keeps the previous
                    // one.
                    initialIniDirectory = f.AbsoluteConfigFileFolder;
                    // Re-runs the metadata refresh so the location label and the Next state
                    // reflect the new folder.
                    panelMetadata_VisibleChanged(null, null);
                }
            }
        }
    }
}
