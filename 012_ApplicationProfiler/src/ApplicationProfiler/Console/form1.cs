/*
 * Hosts the main profiler window: it turns the analysed application held in the shared Depot
 * document into a Flex config file shown in the INI editor, and lets the user tweak generation
 * options, edit the text and export it. Ribbon and menu handlers follow one pattern: if the user
 * has hand-edited the text, they ask before regenerating, then copy the control state into
 * _generationOptions and often into the persisted ProfilingSettings, then call GenerateIni to
 * rebuild the editor text from the document. Saving goes through the FileName property, which
 * remembers the last target and shows it in the status strip, and through CreateFlexDeliverables,
 * which hands the editor lines and metadata to an export dialog. Starting a new session raises
 * AnalysisStarted, sets _forcedClose and closes the form, so FormClosing skips its save prompts. A
 * normal close asks about unsaved config text and an unsaved project, stores the window geometry
 * and raises EndApplication.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Ribbon;
using ApplicationProfiler.Model;
using ComponentFactory.Krypton.Toolkit;
using ApplicationProfiler.Rules;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing;

using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace ApplicationProfiler.Console
{
  public partial class Form1 : KryptonForm
  {
    /// <summary>
    /// Raised by _startAnalysis_Click after the chosen application is stored in the document and
    /// before the form closes itself.
    /// </summary>
    public delegate void OnAnalysisStarted();
    public event OnAnalysisStarted AnalysisStarted;

    /// <summary>
    /// Raised at the end of a normal (not forced) close, after the save prompts and after the
    /// window geometry is stored in settings.
    /// </summary>
    public delegate void OnEndApplication();
    public event OnEndApplication EndApplication;

    /// <summary>
    /// Shared holder of the current profiling Document; load-project replaces its Document, and
    /// new-session writes its RootApplication.
    /// </summary>
    private Depot _depot = null;
    /// <summary>
    /// Persisted preferences; many handlers write their control's state straight back into this
    /// object.
    /// </summary>
    private ProfilingSettings _settings = null;
    private Arguments _arguments = null;
    /// <summary>
    /// Which stage the profiler is at when the form opens; the constructor and Form1_Shown only act
    /// on the two after-analysis steps.
    /// </summary>
    private Step _step;

    /// <summary>
    /// Controls the options used in ini file generation. 
    /// </summary>
    private Options _generationOptions = null;
    private OpenFileDialogAdapter _openFileDialog = new OpenFileDialogAdapter();
    private SaveFileDialogAdapter _saveFileDialog = new SaveFileDialogAdapter();
    /// <summary>
    /// Metadata lines produced together with the INI text by GenerateIni and passed alongside the
    /// editor lines to the export dialog.
    /// </summary>
    private List<string> _syntaxMetaData = new List<string>();

    /// <summary>
    /// When true, FormClosing returns at once with no prompts; set before a self-initiated close
    /// and at the end of a normal close.
    /// </summary>
    bool _forcedClose = false;
    /// <summary>
    /// Guards _numRegistryLevel_ValueChanged so that code-driven changes to the spinner do not
    /// trigger a prompt or regeneration.
    /// </summary>
    bool _settingRegistryUpDown = false;
    /// <summary>
    /// Same guard as the registry flag, for the file-level spinner and _numFileLevel_ValueChanged.
    /// </summary>
    bool _settingFileUpDown = false;

    public Form1(Depot depot, ProfilingSettings settings, Arguments arguments, Step step)
    {
      _depot = depot;
      _settings = settings;
      _arguments = arguments;
      _step = step;

      // DPIHelper.Configure runs before the controls are created and DPIHelper.Initialize after,
      // so the call order around InitializeComponent must be kept.
      DPIHelper.Configure(this);

      InitializeComponent();

      DPIHelper.Initialize(this);

      // Restores the window layout that FormClosing stored through WindowSizeInfo.Save.
      WindowSizeInfo.Load(this, _settings.Geometry);

      // Connect the application menu items with click handlers.
      _mnuStartAnalysis.Click += new System.EventHandler(this._startAnalysis_Click);
      _mnuSave.Click += new System.EventHandler(this._saveINI_Click);
      _mnuSaveWithZip.Click += new System.EventHandler(this._saveWithZip_Click);
      _mnuSaveZipOnly.Click += new System.EventHandler(this._saveZipOnly_Click);
      _mnuExit.Click += new System.EventHandler(this._exit_Click);
      _mnuAbout.Click += new System.EventHandler(this._about_Click);
      _mnuLoadProject.Click += new System.EventHandler(this._mnuLoadProject_Click);
      _mnuSaveProject.Click += new System.EventHandler(this._mnuSaveProject_Click);

      // construct default(and current) options
      // note: we always maintain the current options
      // in _generationOptions.
      _generationOptions = Utility.ConstructFrom(_settings);

      // update the visual elements
      _chkBrowseLocalProfile.Checked = _settings.BrowseLocalProfile;
      _chkSaveIcon.Checked = _settings.SaveIcon;
      _chkWarnZipEnabled.Checked = _settings.EnablePredefinedSettingsSizeWarnLimit;
      _chkWarnIfProjectNotSaved1.Checked = _settings.WarnIfProjectNotSaved;

      // Both guards are raised before the spinner values are set below and lowered only at the end
      // of setup, so ValueChanged does nothing during construction.
      _settingRegistryUpDown = true;
      _settingFileUpDown = true;

      // The registry spinner shows OptimizationLevel minus 2 and the file spinner shows it minus
      // 1; with the spinner range 1 to 10, a registry level of 3 shows as 1 and a file level of 2
      // shows as 1.
      _numRegistryLevel.Value = _generationOptions.Registry.OptimizationLevel - 2;
      _numFileLevel.Value = _generationOptions.FileSystem.OptimizationLevel - 1;

      // Start off without panel 2 (lower panel).
      _splitMain.Panel2Collapsed = true;

      // these are enabled/disabled by checking the number of lines available.
      this._mnuSave.Enabled = false;
      // Save actions start disabled; _syntaxINI_TextChanged enables them once the editor holds
      // text.
      this._mnuSaveWithZip.Enabled = false;
      this._btnSaveINI.Enabled = false;

      _syntaxINI.DropdownImageList = this.EditorDropdownImageList;

      // Local profile browsing gives the editor a LocalProfileInfo; otherwise a NullProfileInfo is
      // used, so ProfileInfo is never left null.
      if (_settings.BrowseLocalProfile)
      {
        _syntaxINI.ProfileInfo = new LocalProfileInfo();
      }
      else
      {
        _syntaxINI.ProfileInfo = new NullProfileInfo();
      };
      _syntaxINI.TextChanged += _syntaxINI_TextChanged;

      // Index 1 of the save drop-down is the item container that follows the heading; its three
      // entries are wired in order to INI only, INI with predefined settings, and predefined
      // settings only.
      var p = _mnuSavePopUp.Items[1] as KryptonContextMenuItems;
      var col = p.Items;
      for (int i = 0; i < col.Count; i++)
      {
        var item = col[i] as KryptonContextMenuItem;
        if (0 == i)
        {
          item.Click += _saveINI_Click;
        }
        if (1 == i)
        {
          item.Click += _saveWithZip_Click;
        }
        if (2 == i)
        {
          item.Click += _saveZipOnly_Click;
        }
      }
      SetupSectionMenu();
      UpdateUi();

      // Reset after setup so the form opens as unedited and saved, with nothing to prompt about
      // yet.
      _syntaxINI.ModifedByUser = false;
      _syntaxINI.Saved = true;

      _settingRegistryUpDown = false;
      _settingFileUpDown = false;

      FileName = "";

      // After a finished analysis, the config text is generated immediately; errors are shown in a
      // message box and do not stop the form from opening.
      if (step == Step.AfterAnalysisFinished || step == Step.AfterSemiAutomatedAnalysisFinished)
      {
        try
        {
          GenerateIni();
          UpdateUi();

          // For a semi-automated run, the config path given on the command line becomes the
          // current save target, and the argument is cleared so it is used only once.
          if (step == Step.AfterSemiAutomatedAnalysisFinished)
          {
            if (_arguments.FlexConfig.Length > 0)
            {
              FileName = _arguments.FlexConfig;
            }
            _syntaxINI.Saved = true;
            _arguments.FlexConfig = "";
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Enables the three save actions only when the editor has some text: no lines, or a single
    /// empty line, disables them; any second line enables them. The predefined-settings-only item
    /// is not changed here.
    /// </summary>
    private void _syntaxINI_TextChanged(object sender, EventArgs e)
    {
      if (_syntaxINI.Lines.Length == 0)
      {
        this._mnuSave.Enabled = false;
        this._mnuSaveWithZip.Enabled = false;
        this._btnSaveINI.Enabled = false;
      }
      else if (_syntaxINI.Lines.Length == 1)
      {
        if (_syntaxINI.Lines[0].Length > 0)
        {
          this._mnuSave.Enabled = true;
          this._mnuSaveWithZip.Enabled = true;
          this._btnSaveINI.Enabled = true;
        }
        else
        {
          this._mnuSave.Enabled = false;
          this._mnuSaveWithZip.Enabled = false;
          this._btnSaveINI.Enabled = false;
        }
      }
      else
      {
        this._mnuSaveWithZip.Enabled = true;
        this._mnuSave.Enabled = true;
        this._btnSaveINI.Enabled = true;
      }
    }

    /// <summary>
    /// Always asks for a project path (no remembered name), then writes the depot document there;
    /// any exception is shown in a message box instead of being thrown.
    /// </summary>
    private void _mnuSaveProject_Click(object sender, EventArgs e)
    {
      try
      {
        _saveFileDialog.Filter = "Flex Project Files (*.flexproj)|*.flexproj";
        _saveFileDialog.FileName = "";
        if (_saveFileDialog.ShowDialog() != DialogResult.OK)
          return;
        _depot.Document.Save(_saveFileDialog.FileName);
      }
      catch (Exception ex)
      {
        MessageBox.Show(@"Cannot save project file, error: " + ex.Message);
      }

    }

    /// <summary>
    /// Before loading, the user is offered a chance to save an unsaved project (only when the
    /// warning setting is on) and then unsaved config text; Cancel on either prompt aborts the
    /// load.
    /// </summary>
    private void _mnuLoadProject_Click(object sender, EventArgs e)
    {
      if (_settings.WarnIfProjectNotSaved && _depot.Document.Dirty)
      {
        using (SaveChangesForm form = new SaveChangesForm(false))
        {
          switch (form.ShowDialog(this))
          {
            case DialogResult.Cancel:
              return;
            case DialogResult.Yes:
              _mnuSaveProject_Click(new object(), new EventArgs());
              break;
          }
        }

      }

      if (!_syntaxINI.Saved)
      {
        using (SaveChangesForm form = new SaveChangesForm(true))
        {
          switch (form.ShowDialog(this))
          {
            case DialogResult.Cancel:
              return;
            case DialogResult.Yes:
              _saveINI_Click(new object(), new EventArgs());
              break;
          }

        }

      }

      try
      {
        _openFileDialog.Filter = "Flex Project Files (*.flexproj)|*.flexproj";
        _openFileDialog.FileName = "";
        if (_openFileDialog.ShowDialog() != DialogResult.OK)
          return;
        // The loaded document is marked clean, replaces the depot's document, and clears the
        // remembered save name so the next config save asks for a path.
        Document doc = Document.Load(_openFileDialog.FileName);
        doc.Dirty = false;
        _depot.Document = doc;

        FileName = "";
      }
      catch (Exception)
      {
        MessageBox.Show(@"Cannot load project file");
      }
      // Runs after both a successful load and a caught load error, so the editor is always rebuilt
      // from whatever document the depot then holds.
      GenerateIni();
    }


    /// <summary>
    /// Setups the section menu.
    /// </summary>
    private void SetupSectionMenu()
    {
      // Fills the item containers at index 1 and 3 of the section menu, which follow the two
      // headings; an empty string in the list becomes a separator.
      SetupMenuItems(_menuSection.Items[1], 
        "IncludeRegistryTrees", 
        "IncludeIndividualRegistryKeys", 
        "IncludeIndividualRegistryValues",
        string.Empty,
        "ExcludeRegistryTrees",
        "ExcludeIndividualRegistryKeys", 
        "ExcludeIndividualRegistryValues");

      SetupMenuItems(_menuSection.Items[3], 
        "IncludeFolderTrees", 
        "IncludeIndividualFolders", 
        "IncludeFiles",
        "IncludeFilesRecursively",
        string.Empty,
        "ExcludeFolderTrees",
        "ExcludeIndividualFolders", 
        "ExcludeFiles");
    }

    /// <summary>
    /// Inserts the folder token, based on the value of the control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void InsertFolderToken(object sender, EventArgs e)
    {
      // Each folder-token menu item inserts its own displayed text, for example "AppData", into
      // the editor.
      KryptonContextMenuItem item = sender as KryptonContextMenuItem;
      if (null != item)
      {
          _syntaxINI.InsertFolderToken(item.Text);
      }
    }

    /// <summary>
    /// Setups the menu items.
    /// </summary>
    /// <param name="menu">The menu.</param>
    /// <param name="items">The items.</param>
    private void SetupMenuItems(KryptonContextMenuItemBase menu, params string[] items)
    {
      // Assumes menu is a KryptonContextMenuItems container; its existing entries are cleared
      // first, so repeated setup does not duplicate items.
      KryptonContextMenuItemCollection coll = (menu as KryptonContextMenuItems).Items;
      coll.Clear();

      foreach (string s in items)
      {
        if (s == string.Empty)
          coll.Add(new KryptonContextMenuSeparator());
        else
          coll.Add(new KryptonContextMenuItem(s, InsertSection));
      }
    }

    /// <summary>
    /// Inserts the section.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void InsertSection(object sender, EventArgs e)
    {
      // The section menu item's text is the section name passed to the editor.
      KryptonContextMenuItem item = sender as KryptonContextMenuItem;
      if (null != item)
      {
          _syntaxINI.InsertSection(item.Text);
      }
    }


    /// <summary>
    /// Handles the Click event of the _exit control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _exit_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Handles the Click event of the _about control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _about_Click(object sender, EventArgs e)
    {
      using (AboutBox aboutBox = new AboutBox())
      {
        aboutBox.ShowDialog(this);
      }
    }

    /// <summary>
    /// Shoulds the cancel start.
    /// </summary>
    /// <returns></returns>
    private bool ShouldCancelStart()
    {
      // Returns true, meaning the new session is cancelled, if the user answers anything but Yes
      // to either the unsaved-project prompt (only when that warning is on) or the unsaved-config
      // prompt.
      if (_depot.Document.Dirty && _settings.WarnIfProjectNotSaved)
      {
        if (DialogResult.Yes !=
            KryptonMessageBox.Show(
                this,
                "The project file for the current session has not been saved. Do you want to start a new session?",
                "",
                MessageBoxButtons.YesNo))
        {
          return true;
        }
      }

      if (!_syntaxINI.Saved)
      {
        if (DialogResult.Yes != KryptonMessageBox.Show(
                this,
                "Current Flex Config file contents are not saved and will be lost if a new session is started. Do you want to start a new session?",
                "",
                MessageBoxButtons.YesNo))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Handles the Click event of the _startAnalysis control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _startAnalysis_Click(object sender, EventArgs e)
    {
      // The sender decides the source: a recent-document entry carries its RecentApp in Tag, while
      // the button and menu item open the new-analysis wizard, and cancelling the wizard aborts.
      if (ShouldCancelStart() == true)
      {
        return;
      }

      AnalyzedApplication application = null;

      if (sender is KryptonRibbonRecentDoc)
      {
          application = AnalyzedApplication.ConstructFromRecentApp((RecentApp)((KryptonRibbonRecentDoc)sender).Tag);
      }
      else
      {
          using (NewAnalisysWizard wizard = new NewAnalisysWizard(_settings.RecentApps))
          {
              if (DialogResult.OK != wizard.ShowDialog())
              {
                  return;
              }

              application = wizard.AnalyzedApplication;
          }
      }
      
      _depot.Document.RootApplication = application;

        if (AnalysisStarted != null)
        {
            AnalysisStarted();
        }

      // Set before Close so that FormClosing skips its save prompts and does not raise
      // EndApplication for a new-session close.
      _forcedClose = true;
      Close();
    }

    /// <summary>
    /// Create flex deliverables - given file name and user choices.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="saveType">Type of the save.</param>
    private void CreateFlexDeliverables(string fileName, ExportType saveType)
    {
        // Shows a modal export dialog that receives a copy of the current editor lines, the
        // metadata, the root application, the icon and size-warning settings, and the export type.
        using (RunningExportForm form = new RunningExportForm(fileName, _settings.EnablePredefinedSettingsSizeWarnLimit, saveType, _settings.SaveIcon, _depot.Document.RootApplication, new List<string>(_syntaxINI.Lines), _syntaxMetaData))
        {
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
        }
    }

    /// <summary>
    /// Handles the Click event of _saveINI control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _saveINI_Click(object sender, EventArgs e)
    {
      // With no remembered name, a Save dialog asks for an .ini path, starting in the default save
      // path if one is set; otherwise the remembered name is reused with a .zip extension swapped
      // for .ini, for example "app.zip" becomes "app.ini".
      try
      {
        string saveName = "";
        if (FileName.Length == 0)
        {
          _saveFileDialog.FileName = "";
          _saveFileDialog.Filter = "Flex Config Files (*.ini)|*.ini";
          _saveFileDialog.DefaultExt = "*.ini";
          if (!string.IsNullOrEmpty(_settings.DefaultSavePath))
          {
            _saveFileDialog.InitialDirectory = _settings.DefaultSavePath;
          }

          if (DialogResult.OK != _saveFileDialog.ShowDialog())
            return;
          saveName = _saveFileDialog.FileName;
        }
        else
        {
          saveName = FileName;

          if (saveName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
          {
            saveName = Path.ChangeExtension(saveName, ".ini");
          }
        }

        // Only after the export dialog returns without throwing is the editor marked saved and the
        // save name remembered; a cancelled file dialog leaves everything unchanged.
        CreateFlexDeliverables(saveName, ExportType.Export_Ini_Only);
        _syntaxINI.Saved = true;
        _syntaxINI.ModifedByUser = false;
        FileName = saveName;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Handles the Click event of the _saveZipOnly control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _saveZipOnly_Click(object sender, EventArgs e)
    {
      try
      {
        string saveName = "";
        if (FileName.Length == 0)
        {
          _saveFileDialog.FileName = "";
          _saveFileDialog.Filter = "Flex Archives (*.zip)|*.zip";
          _saveFileDialog.DefaultExt = "*.zip";
          if (!string.IsNullOrEmpty(_settings.DefaultSavePath))
          {
            _saveFileDialog.InitialDirectory = _settings.DefaultSavePath;
          }

          if (DialogResult.OK != _saveFileDialog.ShowDialog())
            return;
          saveName = _saveFileDialog.FileName;
        }
        else
        {
          saveName = FileName;
          // Reuses the remembered name with its extension replaced by .zip, so "app.ini" becomes
          // "app.zip".
          saveName = Path.ChangeExtension(_fileName, ".zip");
        }

        // Remembering the .zip name means a later INI save changes it back to .ini through the
        // EndsWith check in _saveINI_Click.
        CreateFlexDeliverables(saveName, ExportType.Export_Zip_Only);
        _syntaxINI.Saved = true;
        _syntaxINI.ModifedByUser = false;
        FileName = saveName;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Handles the Click event of the _saveWithZip control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void _saveWithZip_Click(object sender, EventArgs e)
    {
      try
      {
        string saveName = "";
        // Same naming rule as _saveINI_Click: dialog for a new .ini name, or the remembered name
        // with .zip turned into .ini.
        if (FileName.Length == 0)
        {
          _saveFileDialog.FileName = "";
          _saveFileDialog.Filter = "Flex Config Files (*.ini)|*.ini";
          _saveFileDialog.DefaultExt = "*.ini";
          if (!string.IsNullOrEmpty(_settings.DefaultSavePath))
          {
            _saveFileDialog.InitialDirectory = _settings.DefaultSavePath;
          }

          if (DialogResult.OK != _saveFileDialog.ShowDialog())
            return;
          saveName = _saveFileDialog.FileName;
        }
        else
        {
          saveName = FileName;

          if (saveName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
          {
            saveName = Path.ChangeExtension(saveName, ".ini");
          }
        }

        CreateFlexDeliverables(saveName, ExportType.Export_Ini_With_Zip);
        _syntaxINI.Saved = true;
        _syntaxINI.ModifedByUser = false;
        FileName = saveName;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Updates the UI, using the current generation options.
    /// </summary>
    private void UpdateUi()
    {
      // Pushes the state of _generationOptions and settings into the ribbon controls; each
      // exclusion or filter button is enabled only when its matching checkbox is on.
      _chkWarnZipEnabled.Checked = _settings.EnablePredefinedSettingsSizeWarnLimit;
      _chkOptimizeFilePaths.Checked = _generationOptions.FileSystem.Optimize;
      _chkOptimizeRegistryPaths.Checked = _generationOptions.Registry.Optimize;
      _chkSupportAppV.Checked = _generationOptions.Registry.EnableAppv;
      _chkUseDeepestPaths.Checked = _generationOptions.Registry.EliminateParentPaths;
      _chkEnableUnsupportedFileAccess1.Checked = _generationOptions.FileSystem.ShowUnSupportedFileAccess;

      _chkEnableRegistryExclusions.Checked = _generationOptions.Registry.Exclude;
      _btnRegistryExclusions.Enabled = _chkEnableRegistryExclusions.Checked;

      _chkEnableFileExclusions.Checked = _generationOptions.FileSystem.Exclude;
      _btnFileExclusions.Enabled = _chkEnableFileExclusions.Checked;

      _chkFileSystemFilterEnable.Checked = _generationOptions.FileSystem.Filter;
      _btnFileFilter.Enabled = _chkFileSystemFilterEnable.Checked;

      _chkWarnIfProjectNotSaved1.Checked = _settings.WarnIfProjectNotSaved;

      // The tooltip explains where to enable exclusions when the button is disabled.
      if (!_btnRegistryExclusions.Enabled)
      {
        _btnRegistryExclusions.ToolTipBody = "To manage exclusions, enable the Registry Exclusions on the Settings tab";
      }
      else
      {
        _btnRegistryExclusions.ToolTipBody = "Exclude specific registry paths from config file.";
      }

      if (!_btnFileExclusions.Enabled)
      {
        _btnFileExclusions.ToolTipBody = "To manage exclusions, enable the File Exclusions on the Settings tab";
      }
      else
      {
        _btnFileExclusions.ToolTipBody = "Exclude specific file paths from config file.";
      }

      if (!_btnFileFilter.Enabled)
      {
        _btnFileFilter.ToolTipBody = "Exclude specific file paths within included paths from config file.";
      }
      else
      {
        _btnFileFilter.ToolTipBody = "Exclude specific file paths within included paths from config file.";
      }

      // Enables the second save drop-down entry, the one that saves with predefined settings.
      var p = _mnuSavePopUp.Items[1] as KryptonContextMenuItems;
      var col = p.Items;
      for (int i = 0; i < col.Count; i++)
      {
        var item = col[i] as KryptonContextMenuItem;

        if (1 == i)
        {
          item.Enabled = true;
        }
      }
    }

    /// <summary>
    /// Generates the ini.
    /// </summary>
    private void GenerateIni()
    {
      // Clear out any previous ini, set to default.
      _syntaxINI.Lines = new List<string>().ToArray();
      // The editor and metadata are cleared first, so if there is no root application or
      // executable path the editor is left empty.
      _syntaxMetaData = new List<string>();
      _syntaxINI.ModifedByUser = false;

      // Only proceed to generation if we have some profiling data.
      if (null == _depot.Document.RootApplication ||
          _depot.Document.RootApplication.PathToExecutable == null)
      { return; }

      Cursor.Current = Cursors.WaitCursor;
      try
      {
          // Process-related options are refreshed from the current document on every generation,
          // since the document can be replaced by a project load or a new analysis.
          if (_depot.Document.ProfilingStatistics.WasAutomated)
          {
              _generationOptions.Process.AdditionalText = "# config file was generated unattended";
          }

          _generationOptions.Process.ProcessExitWarning = _depot.Document.ProfilingStatistics.FinishedAsStr;
          _generationOptions.Process.AnalyzedProcess = _depot.Document.RootApplication.PathToExecutable;
          _generationOptions.Process.AnalyzedProcessPid = _depot.Document.RootApplication.Pid;
          _generationOptions.Process.IsAppV5 = _depot.Document.RootApplication.IsAppV_5;
          _generationOptions.Process.IsSymantecPackage = _depot.Document.RootApplication.IsSymantecPackage;

          _generationOptions.Process.UnattendedRun = _depot.Document.ProfilingStatistics.WasAutomated;

          // The App-V identifier and name are copied only for App-V 5 applications.
          if (_depot.Document.RootApplication.IsAppV_5)
          {
              _generationOptions.Process.AnalyzedProcessIsAppV5_GUID = _depot.Document.RootApplication.AppV_5_GUID;
              _generationOptions.Process.AnalyzedProcessIsAppV5_Name = _depot.Document.RootApplication.AppV_5_Name;
          }

          // ConstructView applies all current options to the document and yields the INI lines and
          // the matching metadata together.
          ApplicationProfiler.Model.View view = _depot.Document.ConstructView(_generationOptions);
          _syntaxINI.Lines = view.FlexConfigFile_Ini.ToArray();
          _syntaxMetaData = view.FlexConfigFile_Meta;
          _syntaxINI.ModifedByUser = false;

          // Warns when the file system auto-exclude filter removed every file system entry.
          if (view.FlexConfigFile.FileSystem.EntriesAutoExcluded)
          {
            KryptonMessageBox.Show(this, "All file system entries were excluded because of Auto Excludes.", "", MessageBoxButtons.OK);
          }
      }
      finally
      {
          // The wait cursor is restored in finally, so it is reset even when generation throws to
          // the caller.
          Cursor.Current = Cursors.Default;
      }
    }

    private void _chkWarnIfProjectNotSaved_CheckedChanged(object sender, EventArgs e)
    {
      _settings.WarnIfProjectNotSaved = _chkWarnIfProjectNotSaved1.Checked;
    }

    /// <summary>
    /// The config-text prompt comes before the project prompt; Cancel on either sets e.Cancel and
    /// stops the close, while Yes runs the matching save handler before continuing.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (true == _forcedClose)
        return;

      if (_syntaxINI.Saved == false)
      {
        using (SaveChangesForm form = new SaveChangesForm(true))
        {
          switch (form.ShowDialog(this))
          {
            case DialogResult.Cancel:
              e.Cancel = true;
              return;
            case DialogResult.Yes:
              _saveINI_Click(new object(), new EventArgs());
              break;
          }
        }
      }

      if (_settings.WarnIfProjectNotSaved && _depot.Document.Dirty)
      {
        using (SaveChangesForm form = new SaveChangesForm(false))
        {
          switch (form.ShowDialog(this))
          {
            case DialogResult.Cancel:
              e.Cancel = true;
              return;
            case DialogResult.Yes:
              _mnuSaveProject_Click(new object(), new EventArgs());
              break;
          }
        }
      }

      // Geometry is saved and _forcedClose set only once the user has not cancelled, so a second
      // closing pass skips the prompts.
      _settings.Geometry = WindowSizeInfo.Save(this);
      _forcedClose = true;

      if (EndApplication != null)
      {
          EndApplication();
      }
    }

    public System.Windows.Forms.ImageList EditorDropdownImageList
    {
      get
      {
        return this.editorDropdownImageList;
      }
    }

    /// <summary>
    /// Switches the editor's profile source right away and persists the choice for the next start.
    /// </summary>
    private void _chkBrowseLocalProfile_Click(object sender, EventArgs e)
    {
      if (true == _chkBrowseLocalProfile.Checked)
      {
        _syntaxINI.ProfileInfo = new LocalProfileInfo();
      }
      else
      {
        _syntaxINI.ProfileInfo = new NullProfileInfo();
      }

      _settings.BrowseLocalProfile = _chkBrowseLocalProfile.Checked;
    }

    /// <summary>
    /// Rebuilds the recent list each time the application menu opens, walking RecentApps from its
    /// last entry backwards; with 12 entries, those at index 11 down to 3 are shown, 9 in all.
    /// </summary>
    private void kryptonRibbon_AppButtonMenuOpening(object sender, CancelEventArgs e)
    {
        kryptonRibbon.RibbonAppButton.AppButtonRecentDocs.Clear();
        int count = 0;

        if (_settings.RecentApps.Count > 0)
        {
            for (int i = _settings.RecentApps.Count - 1; i >= 0; i--)
            {
                RecentApp ra = _settings.RecentApps[i];

                if (count >= 9) // up to 9 recent docs shown.
                {
                    break;
                }

                KryptonRibbonRecentDoc doc = new KryptonRibbonRecentDoc();
                doc.Text = ra.FullName;
                doc.ExtraText = ra.CommandLineArguments;
                doc.Tag = ra;
                // Each entry starts a session through the same handler as the Start button, which
                // reads the RecentApp back from Tag.
                doc.Click += _startAnalysis_Click;

                kryptonRibbon.RibbonAppButton.AppButtonRecentDocs.Add(doc);
                ++count;
            }
        }
    }

    /// <summary>
    /// Returns true only for Yes; every option handler asks this only when the editor text was
    /// hand-edited.
    /// </summary>
    private bool UserAgreesToRegenerate()
    {
        return DialogResult.Yes ==
               KryptonMessageBox.Show(
                    this,
                   "Current Flex Config file contents were modified. Do you want to regenerate the settings and lose your changes?",
                   "",
                   MessageBoxButtons.YesNo);

    }

    /// <summary>
    /// The exclusion lists are edited in place by the dialog and stored with Registry.Save before
    /// the regeneration prompt, so declining keeps the new exclusions but leaves the current text.
    /// </summary>
    private void _btnRegistryExclusions_Click(object sender, EventArgs e)
    {
        using (ExcludePathForm form = new ExcludePathForm(_generationOptions.Registry.ExcludedPaths, _generationOptions.Registry.DefaultExclusions))
        {
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }
        }

        _generationOptions.Registry.Save();

        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            return;
        }

        GenerateIni();
    }

    /// <summary>
    /// Same flow as the registry exclusions: edit the lists, save them, then regenerate only if the
    /// text is unedited or the user agrees.
    /// </summary>
    private void _btnFileExclusions_Click(object sender, EventArgs e)
    {
        using (ExcludePathForm form = new ExcludePathForm(_generationOptions.FileSystem.ExcludedPaths, _generationOptions.FileSystem.DefaultExclusions))
        {
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }
        }

        _generationOptions.FileSystem.Save();

        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            return;
        }

        GenerateIni();
    }

    /// <summary>
    /// When the user declines regeneration, the checkbox is reset from the stored option so that
    /// the control and the options stay in step.
    /// </summary>
    private void _chkEnableFileExclusions_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkEnableFileExclusions.Checked = _generationOptions.FileSystem.Exclude;
            return;
        }

        // The option, the persisted setting and the Manage Exclusions button are all updated from
        // the checkbox before regenerating.
        _generationOptions.FileSystem.Exclude = _chkEnableFileExclusions.Checked;
        _settings.EnableFileExclusions = _chkEnableFileExclusions.Checked;
        _btnFileExclusions.Enabled = _chkEnableFileExclusions.Checked;

        if (!_btnFileExclusions.Enabled)
        {
            _btnFileExclusions.ToolTipBody = "To manage exclusions, enable the File Exclusions on the Settings tab";
        }
        else
        {
            _btnFileExclusions.ToolTipBody = "Exclude specific file paths from config file.";
        }

        GenerateIni();
    }

    /// <summary>
    /// Mirrors the file exclusions handler for the registry: revert on decline, otherwise update
    /// option, setting, button state and tooltip, then regenerate.
    /// </summary>
    private void _chkEnableRegistryExclusions_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkEnableRegistryExclusions.Checked = _generationOptions.Registry.Exclude;
            return;
        }

        _generationOptions.Registry.Exclude = _chkEnableRegistryExclusions.Checked;
        _settings.EnableRegistryExclusions = _chkEnableRegistryExclusions.Checked;
        _btnRegistryExclusions.Enabled = _chkEnableRegistryExclusions.Checked;

        if (!_btnRegistryExclusions.Enabled)
        {
            _btnRegistryExclusions.ToolTipBody = "To manage exclusions, enable the Registry Exclusions on the Settings tab";
        }
        else
        {
            _btnRegistryExclusions.ToolTipBody = "Exclude specific registry paths from config file.";
        }

        GenerateIni();
    }

    /// <summary>
    /// Toggles whether only the deepest registry paths are kept; the choice is stored in both the
    /// options and the settings.
    /// </summary>
    private void _chkUseDeepestPaths_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkUseDeepestPaths.Checked = _generationOptions.Registry.EliminateParentPaths;
            return;
        }

        _generationOptions.Registry.EliminateParentPaths = _chkUseDeepestPaths.Checked;
        _settings.DeepestRegistryPath = _chkUseDeepestPaths.Checked;

        GenerateIni();
    }

    /// <summary>
    /// Toggles including HKLM access; stored in both the options and the settings.
    /// </summary>
    private void _chkSupportAppV_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkSupportAppV.Checked = _generationOptions.Registry.EnableAppv;
            return;
        }

        _generationOptions.Registry.EnableAppv = _chkSupportAppV.Checked;
        _settings.SupportAppV = _chkSupportAppV.Checked;

        GenerateIni();
    }

    /// <summary>
    /// The level spinner is enabled only while registry optimisation is on; this handler updates
    /// _generationOptions but not the persisted settings.
    /// </summary>
    private void _chkOptimizeRegistryPaths_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkOptimizeRegistryPaths.Checked = _generationOptions.Registry.Optimize;
            _numRegistryLevel.Enabled = _generationOptions.Registry.Optimize;
            return;
        }

        _generationOptions.Registry.Optimize = _chkOptimizeRegistryPaths.Checked;
        _numRegistryLevel.Enabled = _generationOptions.Registry.Optimize;

        GenerateIni();
    }

    /// <summary>
    /// Same as the registry optimisation handler, for file paths and the file-level spinner.
    /// </summary>
    private void _chkOptimizeFilePaths_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkOptimizeFilePaths.Checked = _generationOptions.FileSystem.Optimize;
            _numFileLevel.Enabled = _generationOptions.FileSystem.Optimize;
            return;
        }

        _generationOptions.FileSystem.Optimize = _chkOptimizeFilePaths.Checked;
        _numFileLevel.Enabled = _generationOptions.FileSystem.Optimize;

        GenerateIni();
    }

    private void _numRegistryLevel_ValueChanged(object sender, EventArgs e)
    {
        // Returns during code-driven spinner changes, such as setup or the revert below, to avoid
        // recursive prompts.
        if (_settingRegistryUpDown == true)
        {
            return;
        }

        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            // The guard is raised while restoring the previous value, because setting Value fires
            // this handler again.
            _settingRegistryUpDown = true;
            _numRegistryLevel.Value = _generationOptions.Registry.OptimizationLevel - 2;
            _settingRegistryUpDown = false;
            return;
        }

        // Stores the spinner value plus 2, so a spinner value of 4 gives registry
        // OptimizationLevel 6.
        _generationOptions.Registry.OptimizationLevel = (int)_numRegistryLevel.Value + 2;

        GenerateIni();
    }

    private void _numFileLevel_ValueChanged(object sender, EventArgs e)
    {
        if (_settingFileUpDown == true)
        {
            return;
        }

        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _settingFileUpDown = true;
            _numFileLevel.Value = _generationOptions.FileSystem.OptimizationLevel - 1;
            _settingFileUpDown = false;
            return;
        }

        // Stores the spinner value plus 1, so a spinner value of 4 gives file OptimizationLevel 5.
        _generationOptions.FileSystem.OptimizationLevel = (int)_numFileLevel.Value + 1;
        GenerateIni();
    }

    /// <summary>
    /// Only the persisted setting changes; it is read when the export dialog is created.
    /// </summary>
    private void _chkSaveIcon_Click(object sender, EventArgs e)
    {
        _settings.SaveIcon = _chkSaveIcon.Checked;
    }

    /// <summary>
    /// The checkbox value is written to the options and the settings in one chained assignment
    /// before regenerating.
    /// </summary>
    private void _chkEnableUnsupportedFileAccess_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkEnableUnsupportedFileAccess1.Checked = _generationOptions.FileSystem.ShowUnSupportedFileAccess;
            return;
        }

        _settings.ShowUnsupportedFileAccess = _generationOptions.FileSystem.ShowUnSupportedFileAccess = _chkEnableUnsupportedFileAccess1.Checked;
        GenerateIni();
    }

    /// <summary>
    /// The setting changes only when the dialog returns OK; the save handlers use it as the
    /// dialog's starting folder.
    /// </summary>
    private void _btnSetDefaultSavePath_Click(object sender, EventArgs e)
    {
      using (PredefinedSaveFolderForm form = new PredefinedSaveFolderForm(_settings.DefaultSavePath))
      {
        if (DialogResult.OK == form.ShowDialog(this))
        {
          _settings.DefaultSavePath = form.DefaultSavePath;
        }
      }
    }

    /// <summary>
    /// The setter also writes "Saved as" plus the name into the first status strip label, or clears
    /// it for an empty name; it expects a non-null string.
    /// </summary>
    public string FileName
    {
      get
      {
        return _fileName;
      }
      set
      {
        _fileName = value;
        if (_fileName.Length > 0)
        {
          _statusStrip.Items[0].Text = "Saved as " + _fileName;
        }
        else
        {
          _statusStrip.Items[0].Text = "";
        }
      }
    }

    private string _fileName = "";

    private void _chkWarnZipEnabled_Click(object sender, EventArgs e)
    {
      _settings.EnablePredefinedSettingsSizeWarnLimit = _chkWarnZipEnabled.Checked;
    }

    /// <summary>
    /// Asks for an existing archive, then expands it and opens it for editing; the save form
    /// appears only when both steps return true, and any exception shows the chosen path.
    /// </summary>
    private void _editZip_Click(object sender, EventArgs e)
    {
        string profileArchivePath = "";

        try
        {
            _openFileDialog.Title = "Select profile archive";
            _openFileDialog.Filter = "Profile Archive Files (*.zip)|*.zip";
            _openFileDialog.FileName = "";

            if (_openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            profileArchivePath = _openFileDialog.FileName;

            if(!File.Exists(profileArchivePath))
            {
                return;
            }

            using (ProfileArchive archive = new ProfileArchive(this, ProfileArchive.Mode.Full, profileArchivePath))
            {
                if (archive.Expand() && archive.Edit())
                {
                    using (ProfileArchiveSaveForm form = new ProfileArchiveSaveForm(archive, profileArchivePath))
                    {
                        form.ShowDialog(this);
                    }
                }
            }
        }
        catch (Exception)
        {
            MessageBox.Show("Cannot edit Predefined Archive file: "+profileArchivePath);
        }
    }

    /// <summary>
    /// Builds the help address from the constant identifier, the current tick count and the product
    /// version, then opens it with Process.Start.
    /// </summary>
    private void _adminGuide_Click(object sender, EventArgs e)
    {
      long ticks = DateTime.Now.Ticks;

      string url = string.Format("https://help.example/DEM{0}UAP?cb={1}&v={2}", CURRENT_UAP_INK_MSG_ID, ticks, Application.ProductVersion);

      Process.Start(url);
    }

    private const string CURRENT_UAP_INK_MSG_ID = "2609";

    /// <summary>
    /// Runs once the window is visible, so the completion dialog opens over the already shown main
    /// form.
    /// </summary>
    private void Form1_Shown(object sender, EventArgs e)
    {
      if (_step == Step.AfterAnalysisFinished || _step == Step.AfterSemiAutomatedAnalysisFinished)
      {
        if (_settings.ShowAnalysisCompleteDialog)
        {
          using (ProfilingCompletedForm form = new ProfilingCompletedForm(_settings))
          {
            form.ShowDialog(this);
          }
        }
      }
    }

    /// <summary>
    /// Same revert-or-apply flow for the auto-exclude filter; its button is enabled only while the
    /// filter is on.
    /// </summary>
    private void _chkFileSystemFilterEnable_Click(object sender, EventArgs e)
    {
        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            _chkFileSystemFilterEnable.Checked = _generationOptions.FileSystem.Filter;
            return;
        }

        _generationOptions.FileSystem.Filter = _chkFileSystemFilterEnable.Checked;
        _settings.EnableFileFilter = _chkFileSystemFilterEnable.Checked;
        _btnFileFilter.Enabled = _chkFileSystemFilterEnable.Checked;

        if (!_btnFileFilter.Enabled)
        {
            _btnFileFilter.ToolTipBody = "Exclude specific file paths within included paths from config file.";
        }
        else
        {
            _btnFileFilter.ToolTipBody = "Exclude specific file paths within included paths from config file.";
        }

        GenerateIni();
    }

    /// <summary>
    /// The folder and file filter lists are edited by the dialog and stored with FileSystem.Save
    /// before the user is asked about regeneration.
    /// </summary>
    private void _btnFileFilter_Click(object sender, EventArgs e)
    {
        using (FilterPathForm form = new FilterPathForm(_generationOptions.FileSystem.FilteredFolders, _generationOptions.FileSystem.FilteredFiles))
        {
            if (DialogResult.OK != form.ShowDialog())
            {
                return;
            }
        }

        _generationOptions.FileSystem.Save();

        if (_syntaxINI.ModifedByUser && !UserAgreesToRegenerate())
        {
            return;
        }

        GenerateIni();
    }
  }

}
