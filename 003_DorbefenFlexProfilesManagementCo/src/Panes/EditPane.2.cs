/*
 * Drives the editing pane for one config file. For a new file name, Load reads the file into an
 * IniFile, checks and optionally upgrades its binary settings, fills the two IniEditor controls
 * and pushes each group of values to the main form. The property setters and editor events then
 * write changes back and raise the dirty flag. The flag is kept in isDirty but is reported only
 * while the navigator is visible, and each assignment through IsDirty updates the form's save
 * command. Save copies editor lines, binary settings, conditions and UEM settings into the IniFile
 * before persisting it, while ribbon commands act on whichever editor was last activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Renvivan.DEM.Changelog;
using Dorbefen.FlexProfiles.AdmX.UI;

namespace Dorbefen.FlexProfiles.ManagementConsole.Panes
{
  internal class EditPane : BasePane
  {
    #region Fields ========================================================================

    private readonly KryptonContextMenu menuFolderToken;
    /// <summary>
    /// Shared with the form; SetupSectionMenu rebuilds entries 1 and 3 of this menu each time the
    /// section button becomes enabled.
    /// </summary>
    private readonly KryptonContextMenu menuSection;
    private readonly ImageList validationImageList;

    private KryptonRibbonGroupButton btnSection;
    private KryptonRibbonGroupButton btnFolderToken;
    private KryptonRibbonGroupButton btnBrowseLocalProfile;
    private KryptonRibbonGroupButton btnBrowseOtherProfile;

    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusLabel;

    private ConditionsControl conditionsControl;

    private KryptonNavigator navigatorEditPane;
    private IniEditor iniEditorImportExport;
    private IniEditor iniEditorProfileCleanup;
    /// <summary>
    /// Target of the section and folder-token ribbon commands; null means both buttons are
    /// disabled. Set by ActivateIniEditor and cleared by DeactivateIniEditor.
    /// </summary>
    private IniEditor activeIniEditor;
    private KryptonPanel panelEditor;

    private WrappedLabel wrappedLabelBinarySettings;
    private WrappedLabel wrappedLabelImportExportDescription;

    /// <summary>
    /// Lazily filled by GetDefinedCommonSettings from the keys of form.DefinedBinarySettings and
    /// never rebuilt afterwards.
    /// </summary>
    private List<string> definedCommonSettings;

    /// <summary>
    /// The loaded file; null makes the next Load reread from disk even for the same name, and most
    /// property setters ignore writes while it is null.
    /// </summary>
    private IniFile iniFile;
    private ConditionsConfig conditionsConfig;
    private FileBasedUemControl fileBasedUemControl;

    /// <summary>
    /// Raw flag; read it through IsDirty, which also requires the pane to be visible.
    /// </summary>
    private bool isDirty;
    /// <summary>
    /// Set by ValidateBinarySettings when the user accepts an upgrade; Load uses it as the starting
    /// dirty state so the upgraded content is offered for saving.
    /// </summary>
    private bool binarySettingsHaveBeenUpgraded;

    /// <summary>
    /// One instance is shared by both editors; SetProfileInfo closes the current one before
    /// replacing it.
    /// </summary>
    private ProfileInfo profileInfo;

    #endregion

    #region Properties ====================================================================

    /// <summary>
    /// True after the user declined a binary settings upgrade; it turns the panel button into
    /// "Upgrade" and lets UpgradeBinarySettings ask again.
    /// </summary>
    public bool MustUpgradeBinarySettings { get; private set; }

    #endregion

    #region Events ========================================================================

    /// <summary>
    /// Initialized with an empty delegate so the pane can raise the event without checking for
    /// subscribers.
    /// </summary>
    public event EventHandler ImportExportContentChanged = delegate { };

    public event EventHandler ProfileCleanupContentChanged = delegate { };

    #endregion

    #region Construction and Destruction ==================================================

    /// <summary>
    /// Control lookup must come first, because SetProfileInfo(null) writes to statusLabel and both
    /// editors, and the Visible setter refreshes the ribbon buttons. With no button given,
    /// SetProfileInfo leaves both editors on a NullProfileInfo.
    /// </summary>
    public EditPane(MainForm form) : base(form)
    {
      menuFolderToken = form.FolderTokenMenu;
      menuSection = form.SectionMenu;
      validationImageList = form.ValidationImageList;

      FindControls();
      FindRibbonButtons();

      SetupEditorEvents();

      conditionsControl.ConditionsChanged += (_, __) => { IsDirty = true; };
      fileBasedUemControl.SettingsChanged += (_, __) => { IsDirty = true; };

      SetProfileInfo(null);

      // Hides the navigator, disables the section and folder-token buttons (no editor is active
      // yet) and clears the dirty state.
      Visible = false;

      // Only the InUse and NoPrivileges states disable other-profile browsing here; every other
      // status leaves the button as it is.
      switch (HiveHelper.Status)
      {
        case HiveHelper.HiveStatus.InUse:

          DisableProfileLoading("This function has been deactivated because a profile is already loaded (maybe in another session?).");
          break;

        case HiveHelper.HiveStatus.NoPrivileges:

          DisableProfileLoading("This function has been deactivated because you don't have sufficient privileges.\r\nOnly administrators can load another user's profile.");
          break;
      }
    }

    #endregion

    #region Controls and Editors ==========================================================

    private void FindControls()
    {
      // Controls are located by their designer names, so these strings must match the names on the
      // form.
      FindChildControl("navigatorEditPane", out navigatorEditPane);
      FindChildControl("panelEditor", out panelEditor);
      FindChildControl("editorImportExport", out iniEditorImportExport);
      FindChildControl("editorProfileCleanup", out iniEditorProfileCleanup);

      iniEditorImportExport.DropdownImageList = form.EditorDropdownImageList;
      iniEditorProfileCleanup.DropdownImageList = form.EditorDropdownImageList;

      FindChildControl("wrappedLabelBinarySettings", out wrappedLabelBinarySettings);
      FindChildControl("wrappedLabelImportExportDescription", out wrappedLabelImportExportDescription);
      FindChildControl("statusStrip", out statusStrip);
      FindChildControl("conditions", out conditionsControl);
      FindChildControl("fileBasedUemControl", out fileBasedUemControl);

      // Created in code and added to the strip; it must exist before the constructor calls
      // SetProfileInfo, which writes its text.
      statusLabel = new ToolStripStatusLabel();
      statusStrip.Items.Add(statusLabel);
    }

    private void FindRibbonButtons()
    {
      FindChildControl("kryptonRibbon", out KryptonRibbon kryptonRibbon);

      btnSection = Utilities.FindRibbonButton(kryptonRibbon, "btnSection");
      btnFolderToken = Utilities.FindRibbonButton(kryptonRibbon, "btnFolderToken");
      btnBrowseLocalProfile = Utilities.FindRibbonButton(kryptonRibbon, "btnBrowseLocalProfile");
      btnBrowseOtherProfile = Utilities.FindRibbonButton(kryptonRibbon, "btnBrowseOtherProfile");
    }

    private void SetupEditorEvents()
    {
      // Re-raises each editor's text change as a pane-level event; the sender passed on is the
      // editor, not the pane.
      iniEditorImportExport.TextChanged += (sender, e) => { ImportExportContentChanged(sender, e); };
      iniEditorProfileCleanup.TextChanged += (sender, e) => { ProfileCleanupContentChanged(sender, e); };

      // Adds the dirty tracking and button refresh handlers on top of the forwarding above.
      SetupEditorEvents(iniEditorImportExport);
      SetupEditorEvents(iniEditorProfileCleanup);
    }

    /// <summary>
    /// Picks the profile used for browsing from the clicked button and its Checked state. A checked
    /// local button gives a LocalProfileInfo, and a checked, enabled other button opens the
    /// selection dialog. Every other case, including a null button, an unchecked button or a
    /// cancelled dialog, ends with a NullProfileInfo. The result is always assigned to both
    /// editors.
    /// </summary>
    public void SetProfileInfo(KryptonRibbonGroupButton profileBrowseButton)
    {
      if (profileInfo != null)
      {
        // If closing fails, other-profile browsing is switched off, but the old reference is still
        // dropped and replaced below.
        if (!profileInfo.Close())
        {
          MessageBox.Show("Error unloading loaded profile. Disabling other profile browsing.");
          DisableProfileLoading("This function has been deactivated because it was not possible to unload a previously loaded profile.");
        }

        profileInfo = null;
      }

      // Unchecking the local button leaves profileInfo null here, so the fallback below supplies a
      // NullProfileInfo.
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
        // The local button is unchecked even if the dialog is later cancelled, which leaves both
        // buttons unchecked.
        btnBrowseLocalProfile.Checked = false;

        // The button may have been disabled a few lines earlier in this same call when closing the
        // previous profile failed.
        if (btnBrowseOtherProfile.Enabled)
        {
          using (ProfileSelectionForm profileSelectionForm = new ProfileSelectionForm())
          {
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

      if (profileInfo == null)
      {
        profileInfo = new NullProfileInfo();
        statusLabel.Text = "    No profile selected for profile browsing.";
      }

      iniEditorImportExport.ProfileInfo = profileInfo;
      iniEditorProfileCleanup.ProfileInfo = profileInfo;
    }

    /// <summary>
    /// Only the other-profile button is disabled; local browsing stays available, and the tooltip
    /// carries the reason.
    /// </summary>
    private void DisableProfileLoading(string explanation)
    {
      btnBrowseOtherProfile.Enabled = false;
      btnBrowseOtherProfile.ToolTipBody = explanation;
    }

    private void SetupEditorEvents(IniEditor iniEditor)
    {
      iniEditor.TextChanged += IniEditorTextChanged;
      iniEditor.SelectionChanged += IniEditorSelectionChanged;
    }

    private List<string> GetDefinedCommonSettings()
    {
      if (definedCommonSettings == null)
      {
        definedCommonSettings = new List<string>();

        foreach (string key in form.DefinedBinarySettings.Keys)
        {
          definedCommonSettings.Add(key);
        }
      }

      return definedCommonSettings;
    }

    #endregion

    #region Initialization ================================================================

    /// <summary>
    /// Returns whether the pane ends up visible. A file name equal to the loaded one, ignoring
    /// case, only refreshes buttons, visibility and version history without rereading. A new name
    /// builds a fresh IniFile and hides the pane if its binary settings are rejected. An
    /// IOException also hides the pane and makes the method return false.
    /// </summary>
    public bool Load(string iniFileName)
    {
      try
      {
        if (iniFile != null && String.Compare(iniFile.FileName, iniFileName, true) == 0)
        {
          // same file already loaded, refresh configuration

          SetIniEditorButtons();

          Visible = true;
          form.HandleVersionHistory();

          // The getter already includes Visible, which was set to true just above, so the stored
          // flag survives the reassignment.
          IsDirty = IsDirty; // enable / disable Save command

          return Visible;
        }

        iniFile = new IniFile(iniFileName, GetDefinedCommonSettings());

        // Besides validating, this may show upgrade prompts and sets ConfiguredBinarySettings,
        // which the panel and summary code read later.
        if (!ValidateBinarySettings())
        {
          Visible = false;
          HideTitleBar();
          return false;
        }

        navigatorEditPane.Visible = true;

        // Any tooltip left on the conditions control is hidden before the control is tied to the
        // new file's conditions.
        conditionsControl.HideToolTip();
        conditionsConfig = new ConditionsConfig(iniFile, conditionsControl);

        SetIniEditorContent();

        SetTitleAndDescription();

        // Returns true when the file asks for predefined settings that are not available; the
        // result is handled only after the dirty state is set below.
        bool predefinedSettingsMissing = form.SetPredefinedSettingsDetails(iniFile.FileName, iniFile.PredefinedSettings, iniFile.OldSchoolPredefFlag);
        form.SetBackupDetails(iniFile.BackupCount, iniFile.HideFromSelfSupport);
        form.SetDirectFlexDetails(iniFile.DirectFlexEnabled, iniFile.OnlyExportAtLogoff, iniFile.DirectFlexPaths, iniFile.AppV5PackageGuid, iniFile.ThinApp);
        form.SetAdvancedDetails(iniFile.IsOsSpecific, iniFile.MaxFileSize, iniFile.MaxFileAge, iniFile.IsUserEnvAlwaysSupported, conditionsConfig);
        // Runs after both the DirectFlex details and the advanced details, which carry
        // conditionsConfig, have reached the form.
        form.HandleDirectFlexConditionsDependency();
        form.SetFileBasedUEMDetails(iniFile.UemSettings, iniFile.FileName);
        form.SetInformationDetails(iniFile.FileName, iniFile.Title ?? String.Empty, iniFile.Description ?? String.Empty);
        form.HandleAssignments(iniFile.FileName);
        form.HandleVersionHistory();

        SetBinarySettingsPanel();
        SetIniEditorButtons();

        Visible = true;
        // The file starts dirty only if its binary settings were upgraded during validation.
        IsDirty = binarySettingsHaveBeenUpgraded;

        if (predefinedSettingsMissing)
        {
          // Clearing the flag and marking the pane dirty means a save writes the corrected value.
          // This must follow the assignment above or it would be overwritten.
          iniFile.OldSchoolPredefFlag = 0;
          IsDirty = true;

          MessageBox.Show(
            "This config file is configured for predefined settings, but no predefined settings are available.\n\nPlease save the file to fix this configuration mismatch.",
            "No predefined settings",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);
        }
      }
      catch (IOException)
      {
        // file may be open in another process
        Visible = false;
        HideTitleBar();
      }

      return Visible;
    }

    /// <summary>
    /// Write-only switch: true clears iniFile so the next Load treats even the same file name as
    /// new and rereads it; false does nothing.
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

    public bool HasImportExportContent()
    {
      // True when the editor has a line that is not blank, a section header or a comment, or when
      // any binary setting is referenced.
      return !HasNoContent(iniEditorImportExport) || ConfiguredBinarySettings.Count > 0;
    }

    public bool HasCommonSettings()
    {
      // Judges the whole list by its first entry, as SetBinarySettingsPanel does.
      return ConfiguredBinarySettings.Count > 0 && ConfiguredBinarySettings[0].StartsWith(@"Common\");
    }

    public bool HasProfileCleanupContent()
    {
      return !HasNoContent(iniEditorProfileCleanup);
    }

    /// <summary>
    /// Builds the summary sentences for the loaded file; iniFile and conditionsConfig must already
    /// be set by Load. convertProfileCleanup starts true and is cleared once import/export, profile
    /// cleanup or predefined content is found. While it stays true, the conditions, DirectFlex, OS
    /// and file-limit sentences are left out.
    /// </summary>
    public List<string> CollectSummaryInformation()
    {
      var summaryInformation = new List<string>();

      bool noContent = HasNoContent(iniEditorImportExport);
      bool hasApplicationTemplates = ConfiguredBinarySettings.Count > 0;
      bool convertProfileCleanup = true;
      string message;

      if (iniFile.Disabled)
      {
        summaryInformation.Add("This config file is inactive.");
      }

      if (!noContent || hasApplicationTemplates)
      {
        string applicationTemplates = string.Empty;

        if (hasApplicationTemplates)
        {
          // For example, two templates give "2 Application Templates" and one common entry gives
          // "1 Windows Common Setting".
          applicationTemplates = String.Format("{0} {1}{2}",
            ConfiguredBinarySettings.Count,
            ConfiguredBinarySettings[0].StartsWith(@"Common\") ? "Windows Common Setting" : "Application Template",
            ConfiguredBinarySettings.Count != 1 ? "s" : string.Empty);
        }

        // With an empty editor and two templates this reads "This config file has no Import /
        // Export content but is referencing 2 Application Templates."
        message = String.Format("This config file has {0}Import / Export content{1}.",
          noContent ? "no " : string.Empty,
          hasApplicationTemplates ? String.Format(" {0} is referencing {1}", noContent ? "but" : "and", applicationTemplates) : string.Empty);

        summaryInformation.Add(message);
        convertProfileCleanup = false;
      }

      noContent = HasNoContent(iniEditorProfileCleanup);

      if (!noContent)
      {
        summaryInformation.Add("This config file has Profile Cleanup content.");
        convertProfileCleanup = false;
      }

      if (!String.IsNullOrEmpty(iniFile.PredefinedSettings))
      {
        try
        {
          // With XmlResolver set to null, no external resources are resolved while the inline XML
          // is parsed.
          var predefinedDocument = new System.Xml.XmlDocument { XmlResolver = null };
          predefinedDocument.LoadXml(iniFile.PredefinedSettings);
          // Only /predefined/setting nodes are counted; a parse error is swallowed by the catch
          // below, so malformed XML simply adds no sentence.
          var predefinedSettingNodes = predefinedDocument.SelectNodes("/predefined/setting");

          int predefinedSettingCount = predefinedSettingNodes.Count;

          if (predefinedSettingCount > 0)
          {
            if (predefinedSettingCount == 1)
            {
              message = "Predefined settings are available for this config file.";
            }
            else
            {
              message = String.Format("{0} predefined settings are available for this config file.", predefinedSettingCount);
            }

            summaryInformation.Add(message);
            convertProfileCleanup = false;
          }
        }
        catch
        {
        }
      }
      else if (File.Exists(Path.ChangeExtension(iniFile.FileName, ".zip")))
      {
        // Without inline predefined XML, a .zip with the same base name beside the file counts as
        // predefined settings. Flag values 1 and 2 select the "always" wordings, and any other
        // value selects the conditional one.
        message = "Predefined settings are available for this config file. They will be applied ";

        if (iniFile.OldSchoolPredefFlag == 1)
        {
          message += "always, and user profile archive will not be created.";
        }
        else if (iniFile.OldSchoolPredefFlag == 2)
        {
          message += "always, and user profile archive will also be created.";
        }
        else
        {
          message += "if user profile archive does not exist.";
        }

        summaryInformation.Add(message);
        convertProfileCleanup = false;
      }

      // Null means no backup setting, so no sentence. 0 gives "No backups will be created", 1
      // gives "1 backup will be created" and 3 gives "3 backups will be created".
      if (iniFile.BackupCount != null)
      {
        message = "{0} backup{1} will be created";
        message = String.Format(message, iniFile.BackupCount > 0 ? iniFile.BackupCount.ToString() : "No", iniFile.BackupCount == 1 ? String.Empty : "s");
        summaryInformation.Add(message);
      }

      if (iniFile.HideFromSelfSupport)
      {
        message = "This config file is not available for self-support.";
        summaryInformation.Add(message);
      }

      if (fileBasedUemControl.HasSettings)
      {
        message = "User Environment settings are configured for this config file.";
        summaryInformation.Add(message);
      }

      if (!convertProfileCleanup)
      {
        if (conditionsControl.HasConditions)
        {
          message = "Conditions are configured for this config file.";
          summaryInformation.Add(message);
        }

        // Reported only when neither DirectFlex nor the conditions' logon/logoff processing
        // applies.
        if (!iniFile.DirectFlexEnabled && !conditionsConfig.ProcessAtLogonAndLogoff)
        {
          message = "This config file will not be processed during logon and logoff.";
          summaryInformation.Add(message);
        }

        if (iniFile.DirectFlexEnabled)
        {
          message = "DirectFlex is active for this config file";

          var directFlexTechnologies = new List<string>();

          if (!String.IsNullOrEmpty(iniFile.AppV5PackageGuid))
          {
            directFlexTechnologies.Add("App-V 5.x");
          }

          if (iniFile.ThinApp)
          {
            directFlexTechnologies.Add("ThinApp 5.2");
          }

          // Two technologies are joined with "and"; a single one stands alone in the "with ...
          // support" phrase.
          if (directFlexTechnologies.Count > 0)
          {
            String format;

            if (directFlexTechnologies.Count == 3)
            {
              format = "{0}, {1}, and {2}";
            }
            else if (directFlexTechnologies.Count == 2)
            {
              format = "{0} and {1}";
            }
            else
            {
              format = "{0}";
            }

            message += ", with " + String.Format(format, directFlexTechnologies.ToArray()) + " support";
          }

          if (iniFile.OnlyExportAtLogoff != null)
          {
            // A null value adds nothing. True and false pick the logoff wording and the
            // last-executable wording respectively.
            message += String.Format(" – export is configured to take place {0}", iniFile.OnlyExportAtLogoff.Value ? "at logoff" : "when last executable exits");
          }

          message += ".";

          summaryInformation.Add(message);
        }

        if (iniFile.IsOsSpecific)
        {
          summaryInformation.Add("Settings are OS-specific.");
        }

        // Both limits positive give one combined sentence; otherwise each positive limit gets its
        // own sentence, and zero or negative values add none.
        if (iniFile.MaxFileSize > 0 && iniFile.MaxFileAge > 0)
        {
          summaryInformation.Add("Files larger than " + iniFile.MaxFileSize + " kilobytes or older than " + iniFile.MaxFileAge + " days will not be exported.");
        }
        else
        {
          if (iniFile.MaxFileSize > 0)
          {
            summaryInformation.Add("Files larger than " + iniFile.MaxFileSize + " kilobytes will not be exported.");
          }

          if (iniFile.MaxFileAge > 0)
          {
            summaryInformation.Add("Files older than " + iniFile.MaxFileAge + " days will not be exported.");
          }
        }
      }

      return summaryInformation;
    }

    /// <summary>
    /// Blank lines, section headers and comments do not count as content, and lines are trimmed
    /// first. For example, "[IncludeFiles]", "  # note" and "" together count as empty, while a
    /// line "  x" does not.
    /// </summary>
    private static bool HasNoContent(IniEditor iniEditor)
    {
      foreach (string line in iniEditor.Lines)
      {
        var content = line.Trim();

        if (content.Length > 0 && content[0] != '[' && content[0] != '#')
        {
          // not considered empty
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Resets both upgrade flags, then handles three cases. Old-format common settings with no
    /// binary settings text lead to an upgrade prompt. Binary settings text that needs an upgrade
    /// leads to a different prompt, and otherwise the list is simply read. No text at all gives an
    /// empty list. Only ArgumentOutOfRangeException is caught: its ParamName is shown and false is
    /// returned, while other exceptions propagate.
    /// </summary>
    private bool ValidateBinarySettings()
    {
      try
      {
        MustUpgradeBinarySettings = false;
        binarySettingsHaveBeenUpgraded = false;
        var expandedSettingsText = iniFile.BinarySettings;

        var oldSkoolCommonSettings = iniFile.OldSkoolCommonSettings;

        if (oldSkoolCommonSettings.Count > 0 && string.IsNullOrEmpty(expandedSettingsText))
        {
          string message = String.Format("File '{0}' contains Windows Common Settings from Dorbefen Flex Profiles 6.1.\n\nWould you like to upgrade these settings to the new format?", Path.GetFileName(iniFile.FileName));

          if (MessageBox.Show(message, "Upgrade Windows Common Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            // Accepting converts the old list into the new serialized form in iniFile, and the
            // configured list is then parsed back from that text.
            iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(oldSkoolCommonSettings, null);
            ConfiguredBinarySettings = Manager.DeserializeBinarySettings(iniFile.BinarySettings);
            binarySettingsHaveBeenUpgraded = true;
          }
          else
          {
            // Declining keeps the old-format list in use and remembers the pending upgrade.
            ConfiguredBinarySettings = oldSkoolCommonSettings;
            MustUpgradeBinarySettings = true;
          }
        }
        else if (!string.IsNullOrEmpty(expandedSettingsText))
        {
          if (form.BinarySettingsManager.NeedUpgrade(expandedSettingsText))
          {
            string message = String.Format("File '{0}' contains outdated definitions for Windows Common Settings or Application Templates.\n\nWould you like to upgrade these settings?", Path.GetFileName(iniFile.FileName));

            if (MessageBox.Show(message, "Upgrade Binary Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
              // Accepting rewrites iniFile.BinarySettings only; the configured list below is still
              // parsed from the text read at the start.
              iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(Manager.DeserializeBinarySettings(expandedSettingsText), null);
              binarySettingsHaveBeenUpgraded = true;
            }
            else
            {
              MustUpgradeBinarySettings = true;
            }
          }

          ConfiguredBinarySettings = Manager.DeserializeBinarySettings(expandedSettingsText);
        }
        else
        {
          ConfiguredBinarySettings = new List<string>();
        }
      }
      catch (ArgumentOutOfRangeException ex)
      {
        MessageBox.Show(ex.ParamName, "Invalid binary settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }

    public void UpgradeBinarySettings()
    {
      // Acts only when an upgrade was declined earlier. ValidateBinarySettings resets the flag and
      // prompts again, so the final check passes only if the user now accepts. Then the panel is
      // rebuilt and the pane marked dirty.
      if (MustUpgradeBinarySettings && ValidateBinarySettings() && !MustUpgradeBinarySettings)
      {
        SetBinarySettingsPanel();
        IsDirty = true;
      }
    }

    private void SetIniEditorContent()
    {
      iniEditorImportExport.Lines = iniFile.ImportExportSettings;
      iniEditorProfileCleanup.Lines = iniFile.ProfileCleanupSettings;
    }

    /// <summary>
    /// Matches exact labels; the label comes from the middle segment of a three-part template id.
    /// </summary>
    private bool IsUnsupportedOfficeVersion(string label)
    {
      return label == "Microsoft Office 2003" || label == "Microsoft Office 2007" || label == "Microsoft Office 2010";
    }

    /// <summary>
    /// Raises ImportExportContentChanged first, since HasImportExportContent depends on
    /// ConfiguredBinarySettings. The panel is hidden when the list is empty. Otherwise the kind is
    /// decided by whether the first id starts with "Common", and one sentence naming every entry is
    /// built.
    /// </summary>
    public void SetBinarySettingsPanel()
    {
      ImportExportContentChanged(this, new EventArgs());

      if (ConfiguredBinarySettings.Count == 0)
      {
        wrappedLabelBinarySettings.Visible = false;
        wrappedLabelImportExportDescription.BottomPadding = 5;
      }
      else
      {
        wrappedLabelBinarySettings.ButtonEnabled = true;

        var descriptions = new List<string>();
        bool? isCommonSetting = null;
        string version = null;

        foreach (string binarySetting in ConfiguredBinarySettings)
        {
          // Ids are backslash-separated, for example "Common\Name", "Group\Name" or
          // "Group\Version\Name".
          var id = binarySetting.Split('\\');

          if (isCommonSetting == null)
          {
            isCommonSetting = id[0] == "Common";
          }

          if (isCommonSetting == true)
          {
            string description;

            if (form.DefinedBinarySettings.ContainsKey(binarySetting))
            {
              // The definition text is split on '-'. For "A - B - AppData redirected" the parts
              // are "A ", " B " and " AppData redirected", so the result is "A B (AppData
              // redirected)".
              string[] commonSettingDescription = form.DefinedBinarySettings[binarySetting].Split('-');
              description = commonSettingDescription[0].Trim();

              if (commonSettingDescription.Length == 3)
              {
                description = description + " " + commonSettingDescription[1].Trim();
              }

              if (commonSettingDescription[commonSettingDescription.Length - 1] == " AppData redirected")
              {
                description += " (AppData redirected)";
              }
            }
            else
            {
              // A common key without a definition shows its second segment, with one key mapped to
              // fixed text.
              description = id[1];

              if (description == "ie6pwd")
              {
                description = "Internet Explorer 6 - AutoComplete passwords";
              }
            }

            descriptions.Add(description);
          }
          else if (id.Length == 3)
          {
            // Each three-part id overwrites version, so the last such entry in the list decides
            // it.
            version = id[1];
            descriptions.Add(id[2]);
          }
          else
          {
            descriptions.Add(id[1]);
          }
        }

        // Sorting means the sentence below lists names alphabetically, whatever their order in the
        // settings.
        descriptions.Sort();
        // "Edit" is the default. A single common setting or templates without a version get
        // "Remove", an unsupported version disables the button, and a pending upgrade overrides
        // the text with "Upgrade".
        wrappedLabelBinarySettings.ButtonText = "Edit";
        string description2;

        if (isCommonSetting == true)
        {
          if (ConfiguredBinarySettings.Count == 1)
          {
            wrappedLabelBinarySettings.ButtonText = "Remove";
          }

          description2 = "Windows Common Setting";
        }
        else
        {
          if (version == null)
          {
            wrappedLabelBinarySettings.ButtonText = "Remove";
          }
          else if (IsUnsupportedOfficeVersion(version))
          {
            // Office 2003, Office 2007 or Office 2010 - no longer supported
            wrappedLabelBinarySettings.ButtonEnabled = false;
          }

          description2 = "Application Template";
        }

        // For version V and names "B", "A" and "C" this builds "This config file references the V
        // Application Templates 'A', 'B', and 'C'."; with two names it is "'A' and 'B'".
        var stringBuilder = new StringBuilder("This config file references ");

        if (version != null)
        {
          stringBuilder.AppendFormat("the {0} ", version);
        }

        stringBuilder.Append(description2);

        if (descriptions.Count > 1)
        {
          stringBuilder.Append("s");
        }

        stringBuilder.Append(" ");
        stringBuilder.AppendFormat("'{0}'", descriptions[0]);

        if (descriptions.Count > 1)
        {
          if (descriptions.Count > 2)
          {
            stringBuilder.Append(",");

            for (int i = 1; i < descriptions.Count - 1; i++)
            {
              stringBuilder.AppendFormat(" '{0}',", descriptions[i]);
            }
          }

          stringBuilder.Append(" and ");
          stringBuilder.AppendFormat("'{0}'", descriptions[descriptions.Count - 1]);
        }

        if (IsUnsupportedOfficeVersion(version))
        {
          stringBuilder.AppendFormat(", which {0} no longer supported", descriptions.Count == 1 ? "is" : "are");
        }

        stringBuilder.Append(".");

        wrappedLabelBinarySettings.Visible = true;
        wrappedLabelBinarySettings.LabelText = stringBuilder.ToString();
        wrappedLabelImportExportDescription.BottomPadding = 0;

        if (MustUpgradeBinarySettings)
        {
          wrappedLabelBinarySettings.ButtonText = "Upgrade";
        }

        wrappedLabelBinarySettings.PerformLayout();
      }

      // Always laid out again because its bottom padding may have changed in either branch.
      wrappedLabelImportExportDescription.PerformLayout();
    }

    /// <summary>
    /// Backed by the navigator's visibility. Setting it refreshes the ribbon buttons; true also
    /// shows the title bar, while false clears the dirty state and so disables saving.
    /// </summary>
    public bool Visible
    {
      get
      {
        return navigatorEditPane.Visible;
      }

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

    /// <summary>
    /// The getter reports false while the pane is hidden, whatever isDirty holds. The setter
    /// forwards the value to the form's save command even when it is unchanged.
    /// </summary>
    public bool IsDirty
    {
      get
      {
        return Visible && isDirty;
      }

      set
      {
        isDirty = value;

        form.SetSaveCommandState(isDirty);
      }
    }

    /// <summary>
    /// Null while the pane is hidden or no file is loaded.
    /// </summary>
    public string FileName
    {
      get
      {
        return Visible && iniFile != null ? iniFile.FileName : null;
      }
    }

    /// <summary>
    /// Like the setters that follow, this ignores writes while no file is loaded and marks the pane
    /// dirty only when the value actually changes.
    /// </summary>
    public bool IsOsSpecific
    {
      set
      {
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

    /// <summary>
    /// Nullable comparison, so switching between null and 0 counts as a change.
    /// </summary>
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

    /// <summary>
    /// Lists are not compared, so any assignment with a file loaded marks the pane dirty.
    /// </summary>
    public List<string> DirectFlexPaths
    {
      set
      {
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

    public bool HandleDirtyEditPaneWithReload()
    {
      return HandleDirtyEditPaneInternal(true);
    }

    /// <summary>
    /// Returns true only when the user cancels, telling the caller to abort what it was about to
    /// do; it returns false when nothing was dirty or the changes were saved or discarded. Cancel
    /// is the dialog's default button.
    /// </summary>
    public bool HandleDirtyEditPaneInternal(bool reload)
    {
      if (IsDirty)
      {
        form.EnsurePersonalizationTabIsVisible();

        DialogResult result = MessageBox.Show(String.Format("The contents of file '{0}' have changed. Do you want to save your changes?", Path.GetFileName(iniFile.FileName)),
          "Do you want to save your changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

        switch (result)
        {
          case DialogResult.Yes:
            FileVersionCreator versionCreator = null;

            // When version history is enabled, the version creator is constructed before Save and
            // asked to create its version only after Save returns.
            if (MainForm.Settings.VersionHistory)
            {
              versionCreator = new FileVersionCreator(MainForm.Settings.RootPath, iniFile.FileName, MainForm.Settings.MaxVersions, true);
            }

            Save();

            if (versionCreator != null)
            {
              versionCreator.CreateVersion("", false);
            }

            form.HandleVersionHistory();
            return false;

          case DialogResult.No:
            // Discarding clears the dirty state; with reload, in-memory edits are also dropped by
            // rereading the file from disk.
            IsDirty = false;

            if (reload)
            {
              // force reload of same file
              var fileName = iniFile.FileName;
              // The name was captured above, because clearing iniFile here would lose it.
              ForceIniReload = true;
              Load(fileName);
            }

            return false;

          default:
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The tree item gets the title, or the file name without extension if no title is set. For
    /// "Word.ini" with no title, description "Docs" and the file disabled, the tree shows "Word"
    /// and the title bar "Word - Docs (INACTIVE)".
    /// </summary>
    private void SetTitleAndDescription()
    {
      string title;

      if (String.IsNullOrEmpty(iniFile.Title))
      {
        title = Path.GetFileNameWithoutExtension(Path.GetFileName(iniFile.FileName));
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
    /// Writes straight into iniFile, so a file must be loaded; the change is kept only once saved.
    /// </summary>
    public void UpdateTitleAndDescription(string title, string description)
    {
      iniFile.Title = title;
      iniFile.Description = description;

      SetTitleAndDescription();
      IsDirty = true;
    }

    /// <summary>
    /// Filled by ValidateBinarySettings and read without null checks by many members, so Load must
    /// have validated a file first.
    /// </summary>
    public List<string> ConfiguredBinarySettings { get; set; }

    /// <summary>
    /// A list made of exactly one "3rdParty\" entry keeps its serialized text as read. Any other
    /// list is serialized again with the random factor taken from the current text. UEM settings
    /// are copied only when the control reports them valid. The dirty flag reflects whether
    /// iniFile.Save succeeded, and a changelog entry is written in either case.
    /// </summary>
    public void Save()
    {
      if (ConfiguredBinarySettings.Count != 1 || !ConfiguredBinarySettings[0].StartsWith(@"3rdParty\")) // we shouldn't modify 3rd party content
      {
        var currentRandomFactor = Reader.GetRandomFactor(iniFile.BinarySettings);
        iniFile.BinarySettings = form.BinarySettingsManager.SerializeBinarySettings(ConfiguredBinarySettings, currentRandomFactor);
      }

      iniFile.ImportExportSettings = iniEditorImportExport.Lines;
      iniFile.ProfileCleanupSettings = iniEditorProfileCleanup.Lines;

      conditionsConfig.Save(conditionsControl);

      // Save FileBasedUem settings
      if (fileBasedUemControl.IsValid)
      {
        iniFile.UemSettings = fileBasedUemControl.GetSettings();
      }

      form.SaveComments(iniFile.FileName);

      IsDirty = !iniFile.Save();

      // Write changelog entry
      Changelog.LogChange(iniFile.FileName, Changelog.ChangeEvent.Updated);
    }

    #endregion

    #region Editor Handling ===============================================================

    private void IniEditorTextChanged(object sender, EventArgs e)
    {
      SetIniEditorButtons();
      IsDirty = true;
    }

    private void IniEditorSelectionChanged(object sender, EventArgs e)
    {
      SetIniEditorButtons();
    }

    /// <summary>
    /// With no active editor both buttons are disabled. Otherwise each button follows the editor's
    /// own capability, and the section menu is rebuilt whenever that button is enabled.
    /// </summary>
    private void SetIniEditorButtons()
    {
      if (activeIniEditor == null)
      {
        btnSection.Enabled = btnFolderToken.Enabled = false;
        return;
      }

      btnSection.Enabled = activeIniEditor.CanInsertSection;

      if (btnSection.Enabled)
      {
        SetupSectionMenu();
      }

      btnFolderToken.Enabled = activeIniEditor.CanInsertFolderToken;
    }

    /// <summary>
    /// Entries 1 and 3 of the section menu hold the registry and folder submenus. Import/export
    /// offers include and exclude sections, while profile cleanup offers only delete sections.
    /// </summary>
    private void SetupSectionMenu()
    {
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

    private void SetupMenuItems(KryptonContextMenuItemBase menu, params string[] items)
    {
      // The entry must be a KryptonContextMenuItems, or the cast throws; its previous items are
      // discarded.
      KryptonContextMenuItemCollection menuItems = ((KryptonContextMenuItems)menu).Items;
      menuItems.Clear();

      foreach (string item in items)
      {
        // An empty string marks a separator; every other name becomes an item whose click calls
        // InsertSection.
        if (item == string.Empty)
        {
          menuItems.Add(new KryptonContextMenuSeparator());
        }
        else
        {
          menuItems.Add(new KryptonContextMenuItem(item, InsertSection));
        }
      }
    }

    public void ActivateIniEditor(IniEditor iniEditor)
    {
      if (iniEditor != null)
      {
        activeIniEditor = iniEditor;
        SetIniEditorButtons();
      }
    }

    /// <summary>
    /// Clears the active editor regardless of which non-null editor is passed.
    /// </summary>
    public void DeactivateIniEditor(IniEditor iniEditor)
    {
      if (iniEditor != null)
      {
        // make all buttons (section, folder token etc.) ineffective for our editor
        activeIniEditor = null;
        SetIniEditorButtons();
      }
    }

    private void InsertSection(object sender, EventArgs e)
    {
      if (activeIniEditor != null)
      {
        // The section name is the clicked menu item's text, which SetupMenuItems set to the
        // section name.
        string sectionName = Utilities.GetMenuItemText(sender);

        if (sectionName != null)
        {
          activeIniEditor.InsertSection(sectionName);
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
    /// Feeds the template definitions first (flagged true) and then the editor lines (flagged
    /// false) into the converter. Windows Common Settings are skipped, judged by the first entry. A
    /// missing definition or a failed step returns early and leaves the profile cleanup editor
    /// unchanged; otherwise its content is replaced entirely.
    /// </summary>
    public void ConvertImportExportToProfileCleanup()
    {
      var profileCleanupConverter = new ProfileCleanupConverter();

      if (ConfiguredBinarySettings.Count > 0 && !ConfiguredBinarySettings[0].StartsWith(@"Common\")) // skip Windows Common Settings
      {
        foreach (string binarySetting in ConfiguredBinarySettings)
        {
          var settingsSource = form.BinarySettingsManager.GetDefinitionSource(binarySetting);

          if (settingsSource == null || !profileCleanupConverter.AddImportExportContent(settingsSource, true))
          {
            return;
          }
        }
      }

      if (!profileCleanupConverter.AddImportExportContent(iniEditorImportExport.Lines, false))
      {
        return;
      }

      iniEditorProfileCleanup.Lines = profileCleanupConverter.GetProfileCleanupContent().ToArray();
    }

    /// <summary>
    /// Merges the definition lines of every configured binary setting, grouping lines under their
    /// section headers so that sections with the same name across definitions combine in first-seen
    /// order. Sections are then ordered by the fixed list below and each section's lines are
    /// sorted. The block is appended to the import/export editor, and the method returns true only
    /// if something was appended.
    /// </summary>
    public bool ExpandBinarySettings(string binarySettingsText)
    {
      if (ConfiguredBinarySettings.Count > 0)
      {
        var lists = new Dictionary<string, List<string>>();
        var sectionNames = new List<string>();
        string section = null;

        foreach (string binarySetting in ConfiguredBinarySettings)
        {
          var settingsSource = form.BinarySettingsManager.GetDefinitionSource(binarySetting);

          if (settingsSource != null)
          {
            foreach (string line in settingsSource)
            {
              if (line.StartsWith("[") && line.EndsWith("]"))
              {
                section = line.Trim('[', ']');

                if (!lists.ContainsKey(section))
                {
                  sectionNames.Add(section);
                  lists[section] = new List<string>();
                }
              }
              else if (section != null)
              {
                (lists[section]).Add(line);
              }
            }
          }
        }

        var sectionOrder = new[]
        {
          "IncludeRegistryTrees", "IncludeIndividualRegistryKeys", "IncludeIndividualRegistryValues",
          "ExcludeRegistryTrees", "ExcludeIndividualRegistryKeys", "ExcludeIndividualRegistryValues",
          "IncludeFolderTrees", "IncludeIndividualFolders", "IncludeFiles", "IncludeFilesRecursively",
          "ExcludeFolderTrees", "ExcludeIndividualFolders", "ExcludeFiles"
        };

        // Names missing from sectionOrder get index -1 and therefore sort ahead of every known
        // section.
        sectionNames.Sort((s1, s2) => Array.IndexOf(sectionOrder, s1).CompareTo(Array.IndexOf(sectionOrder, s2)));
        var expandedSettings = new List<string>();

        foreach (string name in sectionNames)
        {
          var contents = lists[name];

          if (contents.Count > 0)
          {
            contents.Sort();

            // A blank line separates consecutive sections; sections with no lines are left out.
            if (expandedSettings.Count > 0)
            {
              expandedSettings.Add(string.Empty);
            }

            expandedSettings.Add(String.Format("[{0}]", name));
            expandedSettings.AddRange(contents);
          }
        }

        // enlarge import / export content with expanded contents
        if (expandedSettings.Count > 0)
        {
          var lines = new List<string>(iniEditorImportExport.Lines);

          // A lone empty line is dropped so the appended block starts at the top.
          if (lines.Count == 1 && string.IsNullOrEmpty(lines[0]))
          {
            lines.RemoveAt(0);
          }

          // Makes sure a blank line separates existing content from the appended block.
          if (lines.Count > 0 && !string.IsNullOrEmpty(lines[lines.Count - 1]))
          {
            lines.Add(string.Empty);
          }

          lines.Add("#");
          // Reuses the panel sentence: "This config file references the V Application Template
          // 'A'." becomes "# Expanded settings for the V Application Template 'A':".
          lines.Add(String.Format("# {0}:", binarySettingsText.Replace("This config file references", "Expanded settings for").TrimEnd('.')));
          lines.Add("#");
          lines.AddRange(expandedSettings);
          lines.Add(string.Empty);

          iniEditorImportExport.Lines = lines.ToArray();

          return true;
        }
      }

      return false;
    }

    public void DisableProfileBrowsingButtons()
    {
      // Hides the status label and disables both browsing buttons in one chained assignment.
      statusLabel.Visible = btnBrowseLocalProfile.Enabled = btnBrowseOtherProfile.Enabled = false;
    }

    public void EnableProfileBrowsingButtons()
    {
      statusLabel.Visible = btnBrowseLocalProfile.Enabled = true;
      // The other-profile button comes back only when the hive status is OK, so a disable made for
      // another hive status stays in effect.
      btnBrowseOtherProfile.Enabled = HiveHelper.Status == HiveHelper.HiveStatus.OK;
    }

    public void RefreshChangelog(string iniFileName)
    {
      // Re-renders only when the given name matches the loaded file, ignoring case.
      if (iniFile != null && String.Compare(iniFile.FileName, iniFileName, true) == 0)
      {
        form.RenderVersionHistory(); // refresh changelog in edit pane
      }
    }

    #endregion
  }
}
