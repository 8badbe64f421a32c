/*
 * Loads one config file into an IniFile, checks and may upgrade the binary settings it references,
 * and fills the import/export and profile cleanup editors, the conditions control and the UEM
 * control. It also pushes the file's other values into the main form's detail panels. Write-only
 * properties copy values edited on the form back into the loaded IniFile and raise the dirty flag,
 * which drives the form's save command. Save writes everything back and logs the change. Visible
 * follows the navigator and gates IsDirty and FileName, so hiding the pane drops the dirty state.
 * Ribbon section and folder-token buttons follow whichever editor is active, and both editors
 * share one ProfileInfo for profile browsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Renvivan.DEM.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole.Panes
{
    /// <summary>
    /// Works with controls fetched by name through FindChildControl instead of creating them; the
    /// status label is the only control it builds itself.
    /// </summary>
    internal class EditPane : BasePane
    {
        /// <summary>
        /// Borrowed from the main form; in menuSection, the entries at index 1 and 3 get their
        /// submenus rebuilt by SetupSectionMenu each time the section button is enabled.
        /// </summary>
        private readonly KryptonContextMenu menuFolderToken, menuSection;
        private readonly ImageList validationImageList;

        private KryptonRibbonGroupButton btnSection, btnFolderToken, btnBrowseLocalProfile, btnBrowseOtherProfile;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;

        private ConditionsControl conditionsControl;
        private KryptonNavigator navigatorEditPane;
        /// <summary>
        /// activeIniEditor is null while neither editor is active, and in that state
        /// SetIniEditorButtons disables both the section and the folder-token buttons.
        /// </summary>
        private IniEditor iniEditorImportExport, iniEditorProfileCleanup, activeIniEditor;
        private KryptonPanel panelEditor;
        private WrappedLabel wrappedLabelBinarySettings, wrappedLabelImportExportDescription;

        /// <summary>
        /// Filled lazily by GetDefinedCommonSettings and never rebuilt afterwards.
        /// </summary>
        private List<string> definedCommonSettings;
        private IniFile iniFile;
        private ConditionsConfig conditionsConfig;
        private FileBasedUemControl fileBasedUemControl;
        /// <summary>
        /// Raw flag behind IsDirty; the property reports it only while the pane is visible.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Set by ValidateBinarySettings when the user accepts an upgrade, and Load uses it as the
        /// initial dirty state so that the upgraded content still has to be saved.
        /// </summary>
        private bool binarySettingsHaveBeenUpgraded;

        /// <summary>
        /// After the constructor's SetProfileInfo(null) this is never left null, because
        /// SetProfileInfo falls back to a NullProfileInfo.
        /// </summary>
        private ProfileInfo profileInfo;

        /// <summary>
        /// The order matters: SetProfileInfo writes to statusLabel and reads the browse buttons, so
        /// FindControls and FindRibbonButtons must run first, and DisableProfileLoading also needs
        /// btnBrowseOtherProfile.
        /// </summary>
        public EditPane(MainForm form)
            : base(form)
        {
            // Local references
            menuFolderToken = form.FolderTokenMenu;
            menuSection = form.SectionMenu;
            validationImageList = form.ValidationImageList;

            // Setup controls
            FindControls();
            FindRibbonButtons();
            SetupEditorEvents();
            // Any change in the conditions or UEM controls marks the file dirty; the setter also
            // refreshes the form's save command.
            conditionsControl.ConditionsChanged += delegate { IsDirty = true; };
            fileBasedUemControl.SettingsChanged += delegate { IsDirty = true; };
            // With a null button neither branch in SetProfileInfo matches, so this installs a
            // NullProfileInfo and the "No profile selected" status text.
            SetProfileInfo(null);

            // Hide edit pane until it is in use
            Visible = false;

            // Check for profile loading
            if (HiveHelper.Status == HiveHelper.HiveStatus.InUse)
            {
                // Only these two hive states disable browsing of another user's profile; the
                // explanation goes into the button's tooltip, and any other state leaves the
                // button enabled.
                DisableProfileLoading("This function has been deactivated because a profile is already loaded (maybe in another session?).");
            }
            else if (HiveHelper.Status == HiveHelper.HiveStatus.NoPrivileges)
            {
                DisableProfileLoading("This function has been deactivated because you don't have sufficient privileges.\r\nOnly administrators can load another user's profile.");
            }
        }

        #region Public Properties and Events

        /// <summary>
        /// True when the file holds old-format or outdated binary settings that were not upgraded,
        /// either because the user declined or because personalization is read-only;
        /// SetBinarySettingsPanel then labels the button "Upgrade".
        /// </summary>
        public bool MustUpgradeBinarySettings { get; private set; }

        #endregion

        #region Public Events
        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check
        /// even when nobody subscribes.
        /// </summary>
        public event EventHandler ImportExportContentChanged = delegate { };
        public event EventHandler ProfileCleanupContentChanged = delegate { };
        #endregion

        #region GUI preparation

        private void FindControls()
        {
            FindChildControl("navigatorEditPane", out navigatorEditPane);
            FindChildControl("panelEditor", out panelEditor);
            FindChildControl("editorImportExport", out iniEditorImportExport);
            FindChildControl("editorProfileCleanup", out iniEditorProfileCleanup);
            // Both editors share the form's dropdown image list.
            iniEditorImportExport.DropdownImageList = form.EditorDropdownImageList;
            iniEditorProfileCleanup.DropdownImageList = form.EditorDropdownImageList;
            FindChildControl("wrappedLabelBinarySettings", out wrappedLabelBinarySettings);
            FindChildControl("wrappedLabelImportExportDescription", out wrappedLabelImportExportDescription);
            FindChildControl("statusStrip", out statusStrip);
            FindChildControl("conditions", out conditionsControl);
            FindChildControl("fileBasedUemControl", out fileBasedUemControl);

            // The label is created here because SetProfileInfo and the profile browsing methods
            // write to it or toggle its visibility.
            statusLabel = new ToolStripStatusLabel();
            statusStrip.Items.Add(statusLabel);
        }

        private void FindRibbonButtons()
        {
            KryptonRibbon ribbon;
            FindChildControl("kryptonRibbon", out ribbon);
            btnSection = Utilities.FindRibbonButton(ribbon, "btnSection");
            btnFolderToken = Utilities.FindRibbonButton(ribbon, "btnFolderToken");
            btnBrowseLocalProfile = Utilities.FindRibbonButton(ribbon, "btnBrowseLocalProfile");
            btnBrowseOtherProfile = Utilities.FindRibbonButton(ribbon, "btnBrowseOtherProfile");
        }

        /// <summary>
        /// Each editor's TextChanged is wired twice: once to raise the pane's matching content
        /// event, and once through the overload to IniEditorTextChanged. A single edit therefore
        /// both notifies subscribers and marks the pane dirty.
        /// </summary>
        private void SetupEditorEvents()
        {
            iniEditorImportExport.TextChanged += delegate(object sender, EventArgs e)
            {
                ImportExportContentChanged(sender, e);
            };
            iniEditorProfileCleanup.TextChanged += delegate(object sender, EventArgs e)
            {
                ProfileCleanupContentChanged(sender, e);
            };
            SetupEditorEvents(iniEditorImportExport);
            SetupEditorEvents(iniEditorProfileCleanup);
        }

        /// <summary>
        /// Any profile that is already open is closed first. If closing fails, browsing of other
        /// profiles is disabled, and the reference is dropped either way. A new profile is then
        /// chosen from the button that was clicked and its checked state, the two buttons are kept
        /// mutually exclusive, and both editors receive the same resulting ProfileInfo.
        /// </summary>
        public void SetProfileInfo(KryptonRibbonGroupButton profileBrowseButton)
        {
            if (profileInfo != null)
            {
                if (!profileInfo.Close())
                {
                    MessageBox.Show("Error unloading loaded profile. Disabling other profile browsing.");
                    DisableProfileLoading("This function has been deactivated because it was not possible to unload a previously loaded profile.");
                }
                profileInfo = null;
            }
            // When the local button was clicked while checked, a LocalProfileInfo is installed.
            // Clicking it into the unchecked state leaves profileInfo null, so the fallback below
            // applies.
            if (profileBrowseButton == btnBrowseLocalProfile)
            {
                if (btnBrowseLocalProfile.Checked)
                {
                    btnBrowseOtherProfile.Checked = false;
                    profileInfo = new LocalProfileInfo();
                    statusLabel.Text = "    Using local profile for profile browsing.";
                }
            }
            else if (profileBrowseButton == btnBrowseOtherProfile && btnBrowseOtherProfile.Checked)
            {
                btnBrowseLocalProfile.Checked = false;
                // A disabled button opens no dialog, so profileInfo stays null and the no-profile
                // fallback below applies.
                if (btnBrowseOtherProfile.Enabled)
                {
                    using (ProfileSelectionForm profileSelectionForm = new ProfileSelectionForm())
                    {
                        // Cancelling the selection unchecks the button again, so the button's
                        // state matches the no-profile fallback.
                        if (profileSelectionForm.ShowDialog() == DialogResult.OK)
                        {
                            profileInfo = profileSelectionForm.ProfileInfo;
                            statusLabel.Text = String.Format("    Using profile '{0}' for profile browsing.", profileSelectionForm.UserProfile);
                        }
                        else
                        {
                            btnBrowseOtherProfile.Checked = false;
                        }
                    }
                }
            }

            // Reached whenever no profile was picked, including the constructor's null call.
            if (profileInfo == null)
            {
                profileInfo = new NullProfileInfo();
                statusLabel.Text = "    No profile selected for profile browsing.";
            }
            iniEditorImportExport.ProfileInfo = profileInfo;
            iniEditorProfileCleanup.ProfileInfo = profileInfo;
        }

        /// <summary>
        /// Only the other-profile button is affected; the local profile button stays usable.
        /// </summary>
        private void DisableProfileLoading(string explanation)
        {
            btnBrowseOtherProfile.Enabled = false;
            btnBrowseOtherProfile.ToolTipBody = explanation;
        }

        #endregion

        #region GUI actions

        /// <summary>
        /// Both editors report text and selection changes here so that the ribbon buttons stay in
        /// step and edits mark the pane dirty.
        /// </summary>
        private void SetupEditorEvents(IniEditor iniEditor)
        {
            iniEditor.TextChanged += new EventHandler(IniEditorTextChanged);
            iniEditor.SelectionChanged += new EventHandler(IniEditorSelectionChanged);
        }

        /// <summary>
        /// Copies the keys of form.DefinedBinarySettings once and returns the same cached list on
        /// every later call.
        /// </summary>
        private List<string> GetDefinedCommonSettings()
        {
            if (definedCommonSettings == null)
            {
                definedCommonSettings = new List<string>();
                foreach (string st in form.DefinedBinarySettings.Keys)
                {
                    definedCommonSettings.Add(st);
                }
            }
            return definedCommonSettings;
        }

        /// <summary>
        /// Returns whether the pane ended up visible. If the file with the same name (compared
        /// case-insensitively) is already loaded, nothing is read again and the pane is only shown
        /// and refreshed. Otherwise the file is parsed, its binary settings are validated, and
        /// every form panel is filled from it. An IOException hides the pane and returns false;
        /// other exceptions are not caught here.
        /// </summary>
        public bool Load(string iniFileName)
        {
            try
            {
                if (iniFile != null && string.Compare(iniFile.FileName, iniFileName, true) == 0)
                {
                    SetIniEditorButtons();
                    Visible = true;
                    form.HandleVersionHistory();
                    // The getter returns Visible && isDirty, and Visible was just set to true, so
                    // this re-stores isDirty unchanged and mainly calls form.SetSaveCommandState
                    // again with the current value.
                    IsDirty = IsDirty;      // recalculate if file is dirty
                    return Visible;
                }

                iniFile = new IniFile(iniFileName, GetDefinedCommonSettings());

                // A false result means the settings are broken or could not be parsed; the pane is
                // hidden and the title bar cleared before the editors are touched.
                if (!ValidateBinarySettings())
                {
                    Visible = false;
                    HideTitleBar();
                    return false;
                }

                // show navigator now that everything is ready
                navigatorEditPane.Visible = true;

                // hide the check condition tool tip if it is displayed
                conditionsControl.HideToolTip();
                // A new ConditionsConfig is built for every loaded file; Save and
                // CollectSummaryInformation rely on it matching the current iniFile.
                conditionsConfig = new ConditionsConfig(iniFile, conditionsControl);
                conditionsControl.IsReadOnly = form.IsPersonalizationReadOnly;

                SetIniEditorContent();
                SetTitleAndDescription();
                // The returned flag is handled after the pane becomes visible, where it triggers
                // the predefined settings mismatch warning below.
                bool setSchoolDefPredef = form.SetPredefinedSettingsDetails(iniFile.FileName, iniFile.PredefinedSettings, iniFile.OldSchoolPredefFlag);
                form.SetBackupDetails(iniFile.BackupCount, iniFile.HideFromSelfSupport);
                form.SetDirectFlexDetails(iniFile.DirectFlexEnabled, iniFile.OnlyExportAtLogoff, iniFile.DirectFlexPaths, iniFile.AppV5PackageGuid, iniFile.ThinApp);
                form.SetAdvancedDetails(iniFile.IsOsSpecific, iniFile.MaxFileSize, iniFile.MaxFileAge, iniFile.IsUserEnvAlwaysSupported, conditionsConfig);
                // Called only after SetDirectFlexDetails and SetAdvancedDetails have received this
                // file's values.
                form.HandleDirectFlexConditionsDependency();
                form.SetFileBasedUEMDetails(iniFile.UemSettings, iniFile.FileName);
                form.SetInformationDetails(iniFile.FileName, iniFile.Title ?? string.Empty, iniFile.Description ?? string.Empty);
                form.HandleAssignments(iniFile.FileName);
                form.HandleVersionHistory();

                // ValidateBinarySettings has already set ConfiguredBinarySettings, and this method
                // reads it.
                SetBinarySettingsPanel();
                SetIniEditorButtons();
                Visible = true;
                // This comes after Visible = true, because the Visible setter clears the dirty
                // flag only when hiding. A file whose binary settings were upgraded opens dirty;
                // any other file opens clean.
                IsDirty = binarySettingsHaveBeenUpgraded;
                if (setSchoolDefPredef)
                {
                    // Clearing the flag in memory and marking the file dirty means the next Save
                    // writes the corrected value.
                    iniFile.OldSchoolPredefFlag = 0;
                    IsDirty = true;
                    MessageBox.Show("This config file is configured for predefined settings, but no predefined settings are available.\n\nPlease save the file to fix this configuration mismatch.",
                        "No predefined settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (System.IO.IOException)
            {
                // Hiding also clears the dirty flag through the Visible setter.
                Visible = false;
                HideTitleBar();
            }
            return Visible;
        }

        /// <summary>
        /// Write-only. Setting true discards the cached IniFile so that the next Load parses the
        /// file again even when its name is the same; setting false does nothing.
        /// </summary>
        public bool ForceIniReload
        {
            set
            {
                if (value)
                {
                    iniFile = null;
                }
            }
        }

        /// <summary>
        /// True when the import/export editor has at least one real entry line, or when any binary
        /// setting is referenced.
        /// </summary>
        public bool HasImportExportContent()
        {
            return !HasNoContent(iniEditorImportExport) || ConfiguredBinarySettings.Count > 0;
        }

        /// <summary>
        /// Only the first entry is checked, because the list is treated as all one kind, decided by
        /// its first key.
        /// </summary>
        public bool HasCommonSettings()
        {
            return ConfiguredBinarySettings.Count > 0 && ConfiguredBinarySettings[0].StartsWith("Common\\");
        }

        public bool HasProfileCleanupContent()
        {
            return !HasNoContent(iniEditorProfileCleanup);
        }

        /// <summary>
        /// Builds the human-readable summary sentences. configContent starts true and turns false
        /// as soon as import/export, profile cleanup or predefined content is found. Only then are
        /// the conditions, processing, DirectFlex, OS-specific and file limit sentences added. The
        /// backup, self-support and UEM sentences do not depend on it. It requires a loaded iniFile
        /// and conditionsConfig.
        /// </summary>
        public List<string> CollectSummaryInformation()
        {
            List<string> ssg = new List<string>();

            bool noImportExportContent = HasNoContent(iniEditorImportExport);
            bool hasBinarySettings = ConfiguredBinarySettings.Count > 0;
            bool configContent = true;

            if (iniFile.Disabled)
            {
                ssg.Add("This config file is inactive.");
            }

            if (!noImportExportContent || hasBinarySettings)
            {
                string target = string.Empty;
                if (hasBinarySettings)
                {
                    // Example: 3 keys whose first one starts with "Common\" give "3 Windows Common
                    // Settings", while a single application key gives "1 Application Template".
                    target = string.Format("{0} {1}{2}", ConfiguredBinarySettings.Count,
                        ConfiguredBinarySettings[0].StartsWith("Common\\") ? "Windows Common Setting" : "Application Template",
                        ConfiguredBinarySettings.Count != 1 ? "s" : string.Empty);
                }
                // Example: an editor with no entry lines plus 2 common keys gives "This config
                // file has no Import / Export content but is referencing 2 Windows Common
                // Settings."
                ssg.Add(string.Format("This config file has {0}Import / Export content{1}.",
                    noImportExportContent ? "no " : string.Empty,
                    hasBinarySettings ? string.Format(" {0} is referencing {1}",
                    noImportExportContent ? "but" : "and", target) : string.Empty));
                configContent = false;
            }

            // The same variable is reused for the profile cleanup editor.
            noImportExportContent = HasNoContent(iniEditorProfileCleanup);
            if (!noImportExportContent)
            {
                ssg.Add("This config file has Profile Cleanup content.");
                configContent = false;
            }

            int count;
            if (!String.IsNullOrEmpty(iniFile.PredefinedSettings))
            {
                try
                {
                    // The predefined settings are stored as XML, and each /predefined/setting node
                    // counts once. Setting XmlResolver to null stops external references from
                    // being resolved. Parse errors are swallowed, so malformed XML, like a zero
                    // count, adds no sentence.
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument { XmlResolver = null };
                    doc.LoadXml(iniFile.PredefinedSettings);
                    count = doc.SelectNodes("/predefined/setting").Count;
                    if (count > 0)
                    {
                        string tempStr;
                        if (count == 1)
                        {
                            tempStr = "Predefined settings are available for this config file.";
                        }
                        else
                        {
                            tempStr = String.Format("{0} predefined settings are available for this config file.", count);
                        }
                        ssg.Add(tempStr);
                        configContent = false;
                    }
                }
                catch { }
            }
            else if (System.IO.File.Exists(System.IO.Path.ChangeExtension(iniFile.FileName, ".zip")))
            {
                // Used only when no predefined XML is stored but a .zip with the same base name
                // sits next to the config file. A flag of 1 or 2 means the settings are always
                // applied; any other value means they are applied only when no archive exists.
                string tempStr = "Predefined settings are available for this config file. They will be applied ";
                if (iniFile.OldSchoolPredefFlag == 1)
                {
                    tempStr += "always, and user profile archive will not be created.";
                }
                else if (iniFile.OldSchoolPredefFlag == 2)
                {
                    tempStr += "always, and user profile archive will also be created.";
                }
                else
                {
                    tempStr += "if user profile archive does not exist.";
                }
                ssg.Add(tempStr);
                configContent = false;
            }

            // Null adds nothing. Zero or a negative value gives "No backups", 1 gives "1 backup",
            // and 3 gives "3 backups".
            if (iniFile.BackupCount != null)
            {
                ssg.Add(string.Format("{0} backup{1} will be created", iniFile.BackupCount > 0 ? iniFile.BackupCount.ToString() : "No",
                    iniFile.BackupCount == 1 ? string.Empty : "s"));
            }
            if (iniFile.HideFromSelfSupport)
            {
                string tempStr = "This config file is not available for self-support.";
                ssg.Add(tempStr);
            }

            if (fileBasedUemControl.HasSettings)
            {
                string tempStr = "User Environment settings are configured for this config file.";
                ssg.Add(tempStr);
            }

            // The remaining sentences appear only when the file has some content of its own.
            if (!configContent)
            {
                if (conditionsControl.HasConditions)
                {
                    string tempStr = "Conditions are configured for this config file.";
                    ssg.Add(tempStr);
                }
                // Shown when the file is processed neither by DirectFlex nor at logon and logoff.
                if (!iniFile.DirectFlexEnabled && !conditionsConfig.ProcessAtLogonAndLogoff)
                {
                    string tempStr = "This config file will not be processed during logon and logoff.";
                    ssg.Add(tempStr);
                }
                if (iniFile.DirectFlexEnabled)
                {
                    string tempStr = "DirectFlex is active for this config file";
                    List<string> directFlexTypes = new List<string>();
                    if (!String.IsNullOrEmpty(iniFile.AppV5PackageGuid))
                        directFlexTypes.Add("App-V 5.x");
                    if (iniFile.ThinApp)
                        directFlexTypes.Add("ThinApp 5.2");
                    // Builds the support list. Example: two entries joined by the two-entry format
                    // give ", with X and Y support".
                    if (directFlexTypes.Count > 0)
                    {
                        string format;
                        if (directFlexTypes.Count == 3)
                        {
                            format = "{0}, {1}, and {2}";
                        }
                        else if (directFlexTypes.Count == 2)
                        {
                            format = "{0} and {1}";
                        }
                        else
                        {
                            format = "{0}";
                        }
                        tempStr += ", with " + string.Format(format, directFlexTypes.ToArray()) + " support";
                    }
                    // A tri-state value: null leaves the clause out, true means "at logoff", and
                    // false means "when last executable exits".
                    if (iniFile.OnlyExportAtLogoff != null)
                    {
                        tempStr += string.Format(" – export is configured to take place {0}", iniFile.OnlyExportAtLogoff == true ? "at logoff" : "when last executable exits");
                    }
                    tempStr += ".";
                    ssg.Add(tempStr);
                }
                if (iniFile.IsOsSpecific)
                {
                    string tempStr = "Settings are OS-specific.";
                    ssg.Add(tempStr);
                }
                // Only positive limits are mentioned. Example: 500 and 30 give one combined
                // sentence, "Files larger than 500 kilobytes or older than 30 days will not be
                // exported."; a single positive limit gets its own sentence.
                if (iniFile.MaxFileSize > 0 && iniFile.MaxFileAge > 0)
                {
                    ssg.Add(string.Format("Files larger than {0} kilobytes or older than {1} days will not be exported.", iniFile.MaxFileSize, iniFile.MaxFileAge));
                }
                else
                {
                    if (iniFile.MaxFileSize > 0)
                    {
                        ssg.Add(string.Format("Files larger than {0} kilobytes will not be exported.", iniFile.MaxFileSize));
                    }
                    if (iniFile.MaxFileAge > 0)
                    {
                        ssg.Add(string.Format("Files older than {0} days will not be exported.", iniFile.MaxFileAge));
                    }
                }
            }

            return ssg;
        }

        /// <summary>
        /// A line counts as content only if, after trimming, it is not empty and does not start
        /// with '[' (a section header) or '#' (a comment). An editor that holds only headers and
        /// comments therefore has no content.
        /// </summary>
        private static bool HasNoContent(IniEditor iniEditor)
        {
            foreach (string line in iniEditor.Lines)
            {
                string lineTrimmed = line.Trim();
                if (lineTrimmed.Length > 0 && lineTrimmed[0] != '[' && lineTrimmed[0] != '#')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resets both upgrade flags, then classifies the file's binary settings and sets
        /// ConfiguredBinarySettings. In read-only personalization it never prompts and never
        /// changes iniFile; it only records that an upgrade is pending. A Broken status or an
        /// ArgumentOutOfRangeException returns false and leaves ConfiguredBinarySettings as it was.
        /// </summary>
        private bool ValidateBinarySettings()
        {
            var personalizationReadOnly = form.IsPersonalizationReadOnly;
            try
            {
                MustUpgradeBinarySettings = false;
                binarySettingsHaveBeenUpgraded = false;

                // The original serialized string is captured here because the outdated branch
                // reserializes from it after iniFile.BinarySettings may have been replaced.
                string binarySettings = iniFile.BinarySettings;
                List<string> oldSkoolCommonSettings = iniFile.OldSkoolCommonSettings;

                // Without a BinarySettingsManager a null predicate is passed to
                // GetOutdatedSettingsStatus.
                Func<string, bool> needUpgrade = form.BinarySettingsManager == null ? (Func<string, bool>)null : form.BinarySettingsManager.NeedUpgrade;
                OutdatedSettingsStatus settingsStatus = BinarySettings.Utilities.GetOutdatedSettingsStatus(iniFile, needUpgrade);
                if (settingsStatus == OutdatedSettingsStatus.Broken)
                {
                    return false;
                }

                if (settingsStatus == OutdatedSettingsStatus.OldSkool)
                {
                    if (!personalizationReadOnly)
                    {
                        if (MessageBox.Show(String.Format("File '{0}' contains Windows Common Settings from Dorbefen Flex Profiles 6.1.\n\nWould you like to upgrade these settings to the new format?",
                            System.IO.Path.GetFileName(iniFile.FileName)),
                            "Upgrade Windows Common Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The old-format list is written out in the new format, and the
                            // in-memory list is then read back from that new string, so both match
                            // what Save will write.
                            iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(oldSkoolCommonSettings, null);
                            ConfiguredBinarySettings = Manager.DeserializeBinarySettings(iniFile.BinarySettings);
                            binarySettingsHaveBeenUpgraded = true;
                        }
                        else
                        {
                            // If the user declines, the old-format keys are kept in memory
                            // unchanged and the upgrade stays pending, so SetBinarySettingsPanel
                            // offers "Upgrade".
                            ConfiguredBinarySettings = oldSkoolCommonSettings;
                            MustUpgradeBinarySettings = true;
                        }
                    }
                    else
                    {
                        ConfiguredBinarySettings = oldSkoolCommonSettings;
                        MustUpgradeBinarySettings = true;
                    }
                }
                else if (settingsStatus == OutdatedSettingsStatus.BinaryOutdated || settingsStatus == OutdatedSettingsStatus.BinaryUpToDate)
                {
                    if (settingsStatus == OutdatedSettingsStatus.BinaryOutdated)
                    {
                        if (!personalizationReadOnly)
                        {
                            if (MessageBox.Show(String.Format("File '{0}' contains outdated definitions for Windows Common Settings or Application Templates.\n\nWould you like to upgrade these settings?",
                                System.IO.Path.GetFileName(iniFile.FileName)),
                                "Upgrade Binary Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // A random factor of null is passed here, whereas Save reuses the
                                // factor already stored in the file.
                                iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(Manager.DeserializeBinarySettings(binarySettings), null);
                                binarySettingsHaveBeenUpgraded = true;
                            }
                            else
                            {
                                MustUpgradeBinarySettings = true;
                            }
                        }
                        else
                        {
                            MustUpgradeBinarySettings = true;
                        }
                    }
                    // Runs for both binary states and reads iniFile.BinarySettings, which holds
                    // the upgraded string if the user accepted and the original otherwise.
                    ConfiguredBinarySettings = Manager.DeserializeBinarySettings(iniFile.BinarySettings);
                }
                else // New
                {
                    // Status New: no binary settings are referenced.
                    ConfiguredBinarySettings = new List<string>();
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // The exception's parameter name is the only text shown in the error box.
                MessageBox.Show(ex.ParamName, "Invalid binary settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;           
        }

        public void UpgradeBinarySettings()
        {
            // Does anything only while an upgrade is pending. ValidateBinarySettings resets the
            // flag and asks again, and a refusal sets it back to true, so the final check passes
            // only when the upgrade was actually accepted. The panel is then rebuilt and the file
            // marked dirty.
            if (MustUpgradeBinarySettings && ValidateBinarySettings() && !MustUpgradeBinarySettings)
            {
                SetBinarySettingsPanel();
                IsDirty = true;
            }
        }

        private void SetIniEditorContent()
        {
            // Setting the editor lines raises TextChanged, which marks the pane dirty; Load later
            // overwrites the flag after this call.
            iniEditorImportExport.Lines = iniFile.ImportExportSettings;
            iniEditorProfileCleanup.Lines = iniFile.ProfileCleanupSettings;
        }

        /// <summary>
        /// Exact, case-sensitive match against three fixed labels; null matches none of them.
        /// </summary>
        private bool IsUnsupportedOfficeVersion(string label)
        {
            return label == "Microsoft Office 2003" || label == "Microsoft Office 2007" || label == "Microsoft Office 2010";
        }

        /// <summary>
        /// Raises ImportExportContentChanged first, then either hides the binary settings label
        /// (when the list is empty) or writes a sentence describing the references. Whether the
        /// list holds common settings is decided once, from the first key's first backslash
        /// segment. The button reads Edit, Remove, Upgrade or is disabled, depending on the kind of
        /// setting, the count and whether an upgrade is pending.
        /// </summary>
        public void SetBinarySettingsPanel()
        {
            // fire event to call method in MainForm
            ImportExportContentChanged(this, new EventArgs());
            if (ConfiguredBinarySettings.Count == 0)
            {
                // No <WRAPPED Label> control 
                wrappedLabelBinarySettings.Visible = false;

                // Change bottom border spacing
                wrappedLabelImportExportDescription.BottomPadding = 5;
            }
            else
            {
                wrappedLabelBinarySettings.ButtonEnabled = true;

                List<string> settings = new List<string>();
                bool? isCommonSettings = null;
                string applicationName = null;
                foreach (string settingKey in ConfiguredBinarySettings)
                {
                    string[] settingKeys = settingKey.Split(new char[] { '\\' });
                    if (isCommonSettings == null)
                    {
                        isCommonSettings = settingKeys[0] == "Common";
                    }
                    if (isCommonSettings ?? false)
                    {
                        string definitionLabel;
                        if (form.DefinedBinarySettings.ContainsKey(settingKey))
                        {
                            // The definition text is split on '-'. Example: "Foo - Bar - AppData
                            // redirected" splits into "Foo ", " Bar " and " AppData redirected",
                            // which gives the label "Foo Bar (AppData redirected)". The last part
                            // is compared untrimmed, with its leading space.
                            string[] splittedValues = form.DefinedBinarySettings[settingKey].Split(new char[] { '-' });
                            definitionLabel = splittedValues[0].Trim();
                            if (splittedValues.Length == 3)
                            {
                                definitionLabel += " " + splittedValues[1].Trim();
                            }
                            if (splittedValues[splittedValues.Length - 1] == " AppData redirected")
                            {
                                definitionLabel += " (AppData redirected)";
                            }
                        }
                        else
                        {
                            // A key that is not defined falls back to its second segment, with one
                            // name given a fixed readable label.
                            definitionLabel = settingKeys[1];
                            if (definitionLabel == "ie6pwd")
                            {
                                definitionLabel = "Internet Explorer 6 - AutoComplete passwords";
                            }
                        }
                        settings.Add(definitionLabel);
                    }
                    else
                    {
                        // Three segments are read as kind, application and setting name; any other
                        // length uses the second segment as the setting name and records no
                        // application.
                        if (settingKeys.Length == 3)
                        {
                            applicationName = settingKeys[1];
                            settings.Add(settingKeys[2]);
                        }
                        else
                        {
                            settings.Add(settingKeys[1]);
                        }
                    }
                }
                // Sorting happens before the sentence is built, so the order of names in the label
                // is alphabetical, not the stored order.
                settings.Sort();
                wrappedLabelBinarySettings.ButtonText = "Edit";
                string assignedType;
                if (isCommonSettings ?? false)
                {
                    if (ConfiguredBinarySettings.Count == 1)
                    {
                        // A single common setting can be removed outright instead of edited.
                        wrappedLabelBinarySettings.ButtonText = "Remove";
                    }
                    assignedType = "Windows Common Setting";
                }
                else
                {
                    if (applicationName == null)
                    {
                        wrappedLabelBinarySettings.ButtonText = "Remove";
                    }
                    else if (IsUnsupportedOfficeVersion(applicationName))
                    {
                        // For the listed application labels the button stays visible but disabled,
                        // and the sentence gets a "no longer supported" suffix.
                        wrappedLabelBinarySettings.ButtonEnabled = false;
                    }
                    assignedType = "Application Template";
                }
                StringBuilder sb = new StringBuilder(String.Format("This config file references "));
                if (applicationName != null)
                {
                    sb.AppendFormat("the {0} ", applicationName);
                }
                sb.Append(assignedType);
                if (settings.Count > 1)
                {
                    sb.Append("s");
                }
                sb.Append(" ");

                // Example: sorted names One, Three, Two for application App give "This config file
                // references the App Application Templates 'One', 'Three', and 'Two'."; two names
                // give "'A' and 'B'".
                sb.AppendFormat("'{0}'", settings[0]);
                if (settings.Count > 1)
                {
                    if (settings.Count > 2)
                    {
                        sb.Append(",");
                        for (int i = 1; i < settings.Count - 1; i++)
                        {
                            sb.AppendFormat(" '{0}',", settings[i]);
                        }
                    }
                    sb.Append(" and ");
                    sb.AppendFormat("'{0}'", settings[settings.Count - 1]);
                }
                if (IsUnsupportedOfficeVersion(applicationName))
                {
                    sb.AppendFormat(", which {0} no longer supported", settings.Count == 1 ? "is" : "are");
                }
                sb.Append(".");

                //<WRAPPED Label> control 
                wrappedLabelBinarySettings.Visible = true;
                wrappedLabelBinarySettings.LabelText = sb.ToString();

                // Change bottom border spacing
                wrappedLabelImportExportDescription.BottomPadding = 0;

                if (MustUpgradeBinarySettings)
                {
                    // A pending upgrade overrides Edit or Remove, whatever the kind or count.
                    wrappedLabelBinarySettings.ButtonText = "Upgrade";
                }
                // reset layout
                wrappedLabelBinarySettings.PerformLayout();
            }
            // reset layout
            wrappedLabelImportExportDescription.PerformLayout();
        }

        /// <summary>
        /// Backed by the navigator's visibility. The setter always refreshes the editor buttons;
        /// showing displays the title bar, and hiding clears the dirty flag, so unsaved changes are
        /// no longer reported once the pane is hidden.
        /// </summary>
        public bool Visible
        {
            get { return navigatorEditPane.Visible; }
            set
            {
                navigatorEditPane.Visible = value;
                SetIniEditorButtons();
                if (value)
                {
                    ShowTitleBar();
                }
                else
                {
                    IsDirty = false;
                }
            }
        }

        public bool IsDirty
        {
            // Reports false while the pane is hidden, even when the raw flag is set.
            get { return Visible && isDirty; }
            set
            {
                isDirty = value;
                // The save command gets the raw value that was just assigned, not the
                // visibility-gated getter.
                form.SetSaveCommandState(isDirty);
            }
        }

        public string FileName
        {
            get
            {
                // Null when the pane is hidden or no file is loaded.
                if (Visible && iniFile != null)
                {
                    return iniFile.FileName;
                }
                return null;
            }
        }

        public bool IsOsSpecific
        {
            set
            {
                // Like the similar setters below, this writes only when a file is loaded and the
                // value actually differs, so pushing back an unchanged value leaves the pane
                // clean.
                if (iniFile != null && iniFile.IsOsSpecific != value)
                {
                    iniFile.IsOsSpecific = value;
                    IsDirty = true;
                }
            }
        }

        public bool IsUserEnvAlwaysSupported
        {
            set
            {
                if (iniFile != null && iniFile.IsUserEnvAlwaysSupported != value)
                {
                    iniFile.IsUserEnvAlwaysSupported = value;
                    IsDirty = true;
                }
            }
        }

        public string PredefinedSettings
        {
            set
            {
                if (iniFile != null && iniFile.PredefinedSettings != value)
                {
                    iniFile.PredefinedSettings = value;
                    IsDirty = true;
                }
            }
        }

        public int? BackupCount
        {
            set
            {
                if (iniFile != null && iniFile.BackupCount != value)
                {
                    iniFile.BackupCount = value;
                    IsDirty = true;
                }
            }
        }

        public int MaxFileSize
        {
            set
            {
                if (iniFile != null && iniFile.MaxFileSize != value)
                {
                    iniFile.MaxFileSize = value;
                    IsDirty = true;
                }
            }
        }

        public int MaxFileAge
        {
            set
            {
                if (iniFile != null && iniFile.MaxFileAge != value)
                {
                    iniFile.MaxFileAge = value;
                    IsDirty = true;
                }
            }
        }

        public bool DirectFlexEnabled
        {
            set
            {
                if (iniFile != null && iniFile.DirectFlexEnabled != value)
                {
                    iniFile.DirectFlexEnabled = value;
                    IsDirty = true;
                }
            }
        }

        public List<string> DirectFlexPaths
        {
            set
            {
                // Unlike the other setters there is no equality check, so any assignment while a
                // file is loaded marks the pane dirty.
                if (iniFile != null)
                {
                    iniFile.DirectFlexPaths = value;
                    IsDirty = true;
                }
            }
        }

        public bool? OnlyExportAtLogoff
        {
            set
            {
                // Nullable comparison: changing between null and false counts as a change.
                if (iniFile != null && iniFile.OnlyExportAtLogoff != value)
                {
                    iniFile.OnlyExportAtLogoff = value;
                    IsDirty = true;
                }
            }
        }

        public string AppV5PackageGuid
        {
            set
            {
                if (iniFile != null && iniFile.AppV5PackageGuid != value)
                {
                    iniFile.AppV5PackageGuid = value;
                    IsDirty = true;
                }
            }
        }

        public bool ThinApp
        {
            set
            {
                if (iniFile != null && iniFile.ThinApp != value)
                {
                    iniFile.ThinApp = value;
                    IsDirty = true;
                }
            }
        }

        public bool HideFromSelfSupport
        {
            set
            {
                if (iniFile != null && iniFile.HideFromSelfSupport != value)
                {
                    iniFile.HideFromSelfSupport = value;
                    IsDirty = true;
                }
            }
        }

        public bool HandleDirtyEditPane()
        {
            return HandleDirtyEditPaneInternal(false);
        }

        public bool HandleDirtyEditPaneWithReload ()
        {
            return HandleDirtyEditPaneInternal(true);
        }

        /// <summary>
        /// Returns true only when the user cancels or saving fails, and false when nothing unsaved
        /// is left. In read-only personalization, changes are discarded without a prompt. Otherwise
        /// the user is asked Yes/No/Cancel, with Cancel as the default button. The reload variant
        /// re-reads the file after discarding changes.
        /// </summary>
        public bool HandleDirtyEditPaneInternal(bool reload)
        {
            if (form.IsPersonalizationReadOnly)
            {
                if (IsDirty)
                {
                    IsDirty = false;
                    if (reload)
                    {
                        ForceIniReload = true;
                        Load(iniFile.FileName);
                    }
                }
                return false;
            }
            
            if (IsDirty)
            {
                form.EnsurePersonalizationTabIsVisible();
                DialogResult dialogResult = MessageBox.Show(String.Format("The contents of file '{0}' have changed. Do you want to save your changes?",
                    System.IO.Path.GetFileName(iniFile.FileName)), "Do you want to save your changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

                switch (dialogResult)
                {
                    case DialogResult.Yes:
                        // The version creator is built before Save runs, and CreateVersion is
                        // called only after a successful save.
                        FileVersionCreator fvc = null;
                        if (MainForm.Settings.VersionHistory)
                        {
                            fvc = new FileVersionCreator(MainForm.Settings.RootPath, iniFile.FileName, MainForm.Settings.MaxVersions, true);
                        }
                        if (Save())
                        {
                            if (fvc != null)
                            {
                                fvc.CreateVersion(string.Empty, false);
                            }
                            form.HandleVersionHistory();
                            return false;
                        }
                        return true;

                    case DialogResult.No:
                        IsDirty = false;
                        if (reload)
                        {
                            // The name is read before ForceIniReload clears iniFile, since Load
                            // needs it as its argument.
                            string iniFileName = iniFile.FileName;
                            ForceIniReload = true;
                            Load(iniFileName);
                        }
                        return false;

                    default:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no stored title, the file name without extension is used. The tree item gets the
        /// bare title, while the title bar also gets the description and an inactive marker.
        /// Example: Foo.ini with no title, description "Bar", and disabled gives "Foo - Bar
        /// (INACTIVE)".
        /// </summary>
        private void SetTitleAndDescription()
        {
            string title;
            if (String.IsNullOrEmpty(iniFile.Title))
            {
                title = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(iniFile.FileName));
                form.ChangeIniTreeItemTitle(title);
            }
            else
            {
                title = iniFile.Title;
                form.ChangeIniTreeItemTitle(title);
            }

            if (!String.IsNullOrEmpty(iniFile.Description))
            {
                title = String.Format("{0} - {1}", title, iniFile.Description);
            }

            if (iniFile.Disabled)
            {
                title = String.Format("{0} (INACTIVE)", title);
            }

            SetTitleBarText(title);
        }

        /// <summary>
        /// Rebuilds the title bar and tree title from the new values and marks the file dirty
        /// without comparing them to the old ones.
        /// </summary>
        public void UpdateTitleAndDescription(string title, string description)
        {
            iniFile.Title = title;
            iniFile.Description = description;
            SetTitleAndDescription();
            IsDirty = true;
        }

        /// <summary>
        /// Backslash-separated keys, treated as one kind according to the first key. Set by
        /// ValidateBinarySettings and null until it first succeeds.
        /// </summary>
        public List<string> ConfiguredBinarySettings { get; set; }

        public bool Save()
        {
            // The stored string is reserialized from the list, reusing its existing random factor,
            // unless exactly one key starting with "3rdParty\" is configured; in that case the
            // stored string is kept as it is.
            if (ConfiguredBinarySettings.Count != 1 || !ConfiguredBinarySettings[0].StartsWith("3rdParty\\"))
            {
                uint? randomFactor = Reader.GetRandomFactor(iniFile.BinarySettings);
                iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(ConfiguredBinarySettings, randomFactor);
            }
            iniFile.ImportExportSettings = iniEditorImportExport.Lines;
            iniFile.ProfileCleanupSettings = iniEditorProfileCleanup.Lines;
            conditionsConfig.Save(conditionsControl);
            // UEM settings are copied only when the control reports them valid; otherwise the file
            // keeps its previous UEM settings.
            if (fileBasedUemControl.IsValid)
            {
                iniFile.UemSettings = fileBasedUemControl.GetSettings();
            }
            form.SaveComments(iniFile.FileName);
            bool status = iniFile.Save();
            // Dirty clears only on a successful save, and only then is an Updated changelog entry
            // written.
            IsDirty = !status;
            if (status)
            {
                Changelog.LogChange(iniFile.FileName, Changelog.ChangeEvent.Updated);
            }
            return status;
        }
        #endregion

        #region GUI events
        /// <summary>
        /// Any text edit in either editor marks the file dirty and refreshes the insert buttons.
        /// </summary>
        private void IniEditorTextChanged(object sender, EventArgs e)
        {
            SetIniEditorButtons();
            IsDirty = true;
        }

        private void IniEditorSelectionChanged(object sender, EventArgs e)
        {
            SetIniEditorButtons();
        }
        #endregion

        #region Menu, Ribbon, and toolbar handling
        private void SetIniEditorButtons()
        {
            if (activeIniEditor == null)
            {
                btnSection.Enabled = btnFolderToken.Enabled = false;
            }
            else
            {
                // The section menu is rebuilt only when the section button is enabled, so its
                // submenus always match the active editor.
                btnSection.Enabled = activeIniEditor.CanInsertSection;
                if (btnSection.Enabled)
                {
                    SetupSectionMenu();
                }
                btnFolderToken.Enabled = activeIniEditor.CanInsertFolderToken;
            }
        }

        private void SetupSectionMenu()
        {
            // Import/export gets include and exclude sections; profile cleanup gets only delete
            // sections. Index 1 takes the registry entries and index 3 the folder and file
            // entries.
            if (activeIniEditor == iniEditorImportExport)
            {
                SetupMenuItems(menuSection.Items[1], "IncludeRegistryTrees", "IncludeIndividualRegistryKeys", "IncludeIndividualRegistryValues",
                    string.Empty, "ExcludeRegistryTrees", "ExcludeIndividualRegistryKeys", "ExcludeIndividualRegistryValues");
                SetupMenuItems(menuSection.Items[3], "IncludeFolderTrees", "IncludeIndividualFolders", "IncludeFiles", "IncludeFilesRecursively",
                    string.Empty, "ExcludeFolderTrees", "ExcludeIndividualFolders", "ExcludeFiles");
            }
            else
            {
                SetupMenuItems(menuSection.Items[1], "DeleteRegistryTrees", "DeleteRegistryValues");
                SetupMenuItems(menuSection.Items[3], "DeleteFolderTrees", "DeleteFiles", "DeleteFilesRecursively");
            }
        }

        /// <summary>
        /// Replaces the submenu's items; an empty string becomes a separator, and every other name
        /// becomes an item that calls InsertSection.
        /// </summary>
        private void SetupMenuItems(KryptonContextMenuItemBase menu, params string[] items)
        {
            KryptonContextMenuItemCollection subMenu = (menu as KryptonContextMenuItems).Items;
            subMenu.Clear();
            foreach (string st in items)
            {
                if (st == string.Empty)
                {
                    subMenu.Add(new KryptonContextMenuSeparator());
                }
                else
                {
                    subMenu.Add(new KryptonContextMenuItem(st, InsertSection));
                }
            }
        }

        /// <summary>
        /// A null editor leaves the current selection unchanged.
        /// </summary>
        public void ActivateIniEditor(IniEditor iniEditor)
        {
            if (iniEditor != null)
            {
                activeIniEditor = iniEditor;
                SetIniEditorButtons();
            }
        }

        /// <summary>
        /// Clears the active editor whichever non-null editor is passed.
        /// </summary>
        public void DeactivateIniEditor(IniEditor iniEditor)
        {
            if (iniEditor != null)
            {
                activeIniEditor = null;
                SetIniEditorButtons();
            }
        }

        private void InsertSection(object sender, EventArgs e)
        {
            if (activeIniEditor != null)
            {
                // The clicked item's text is the section name that gets inserted.
                string section = Utilities.GetMenuItemText(sender);
                if (section != null)
                {
                    activeIniEditor.InsertSection(section);
                }
            }
        }

        public void InsertFolderToken(string folderToken)
        {
            if (activeIniEditor != null && folderToken != null)
            {
                activeIniEditor.InsertFolderToken(folderToken);
            }
        }

        /// <summary>
        /// Replaces the profile cleanup editor's content with a conversion of the import/export
        /// content. Application template definitions are added first with the flag true, and common
        /// setting references are skipped. A missing definition or any failed add returns early and
        /// leaves the cleanup editor untouched.
        /// </summary>
        public void ConvertImportExportToProfileCleanup()
        {
            ProfileCleanupConverter converter = new ProfileCleanupConverter();
            if (ConfiguredBinarySettings.Count > 0 && !ConfiguredBinarySettings[0].StartsWith("Common\\"))
            {
                foreach (string binarySetting in ConfiguredBinarySettings)
                {
                    IList<string> definitionSource = form.BinarySettingsManager.GetDefinitionSource(binarySetting);
                    if (definitionSource == null || !converter.AddImportExportContent(definitionSource, true))
                    {
                        return;
                    }
                }
            }
            if (!converter.AddImportExportContent(iniEditorImportExport.Lines, false))
            {
                return;
            }
            iniEditorProfileCleanup.Lines = converter.GetProfileCleanupContent().ToArray();
        }

        /// <summary>
        /// Merges the definition sources of every referenced binary setting into sections, then
        /// appends them to the import/export editor under a comment header. Returns false and
        /// changes nothing when no setting is configured or no section gains any lines.
        /// </summary>
        public bool ExpandBinarySettings(string binarySettingsText)
        {
            if (ConfiguredBinarySettings.Count > 0)
            {
                Dictionary<string, List<string>> expanded = new Dictionary<string, List<string>>();
                List<string> sections = new List<string>();
                string currentSection = null;
                foreach (string binarySetting in ConfiguredBinarySettings)
                {
                    IList<string> definitionSource = form.BinarySettingsManager.GetDefinitionSource(binarySetting);
                    if (definitionSource != null)
                    {
                        foreach (string sectionLine in definitionSource)
                        {
                            // currentSection is not reset between definitions; lines that come
                            // before the first header of the first definition are dropped.
                            if (sectionLine.StartsWith("[") && sectionLine.EndsWith("]"))
                            {
                                currentSection = sectionLine.Trim(new char[] { '[', ']' });
                                if (!expanded.ContainsKey(currentSection))
                                {
                                    sections.Add(currentSection);
                                    expanded[currentSection] = new List<string>();
                                }
                                continue;
                            }
                            if (currentSection != null)
                            {
                                expanded[currentSection].Add(sectionLine);
                            }
                        }
                    }
                }
                string[] SectionOrder = new string[] { "IncludeRegistryTrees", "IncludeIndividualRegistryKeys", "IncludeIndividualRegistryValues",
                    "ExcludeRegistryTrees", "ExcludeIndividualRegistryKeys", "ExcludeIndividualRegistryValues", "IncludeFolderTrees", "IncludeIndividualFolders",
                    "IncludeFiles", "IncludeFilesRecursively", "ExcludeFolderTrees", "ExcludeIndividualFolders", "ExcludeFiles" };
                // Sections are ordered by their position in SectionOrder; a section missing from
                // the list gets index -1 and sorts ahead of all listed ones.
                sections.Sort(delegate(string s1, string s2)
                {
                    return Array.IndexOf(SectionOrder, s1).CompareTo(Array.IndexOf(SectionOrder, s2));
                });
                List<string> configContent = new List<string>();
                foreach (string section in sections)
                {
                    List<string> content = expanded[section];
                    if (content.Count > 0)
                    {
                        content.Sort();
                        // Sections are separated by one blank line, and sections with no lines are
                        // skipped entirely.
                        if (configContent.Count > 0)
                        {
                            configContent.Add(string.Empty);
                        }
                        configContent.Add(string.Format("[{0}]", section));
                        configContent.AddRange(content);
                    }
                }
                if (configContent.Count > 0)
                {
                    List<string> importExportContent = new List<string>(iniEditorImportExport.Lines);
                    // A single empty line counts as an empty editor, so the block starts at the
                    // top without a leading blank line.
                    if (importExportContent.Count == 1 && string.IsNullOrEmpty(importExportContent[0]))
                    {
                        importExportContent.RemoveAt(0);
                    }
                    if (importExportContent.Count > 0 && !string.IsNullOrEmpty(importExportContent[importExportContent.Count - 1]))
                    {
                        importExportContent.Add(string.Empty);
                    }
                    importExportContent.Add("#");
                    // Example: "This config file references the App Application Template 'One'."
                    // becomes "# Expanded settings for the App Application Template 'One':".
                    importExportContent.Add(string.Format("# {0}:", binarySettingsText.Replace("This config file references", "Expanded settings for").TrimEnd(new char[] { '.' })));
                    importExportContent.Add("#");
                    importExportContent.AddRange(configContent);
                    importExportContent.Add(string.Empty);
                    iniEditorImportExport.Lines = importExportContent.ToArray();
                    return true;
                }
            }
            return false;
        }

        public void DisableProfileBrowsingButtons()
        {
            // Hides the status label and disables both browse buttons together.
            statusLabel.Visible = btnBrowseLocalProfile.Enabled = btnBrowseOtherProfile.Enabled = false;
        }

        public void EnableProfileBrowsingButtons()
        {
            statusLabel.Visible = btnBrowseLocalProfile.Enabled = true;
            // The other-profile button comes back only when the hive status is OK; any disabled
            // state otherwise persists.
            btnBrowseOtherProfile.Enabled = HiveHelper.Status == HiveHelper.HiveStatus.OK;
        }

        public void RefreshChangelog(string iniFileName)
        {
            // Redraws the version history only when the changed file is the one loaded here,
            // compared case-insensitively.
            if (iniFile != null && string.Compare(iniFile.FileName, iniFileName, true) == 0)
            {
                form.RenderVersionHistory();
            }
        }
        #endregion
    }
}
