/*
 * Runs the main console window's startup, lockdown gating, title bar and shutdown, and sends
 * periodic telemetry. The constructor builds the panes and helpers and a seven-day telemetry
 * timer, but leaves the timer off. MainForm_Shown then runs a fixed sequence: it dismisses the
 * splash screen, hides the UI, validates the lockdown and Workspace ONE configuration, and loads
 * settings. It then decides which environment controls appear, initializes trees and ribbon tabs,
 * applies lockdown, parses assignments, shows the UI and starts telemetry. Each failed check goes
 * through Exit, which closes the form. FormClosing saves preferences, flushes telemetry and cleans
 * up integration folders, but only when no unsaved edit cancels the close.
 */
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Assignments;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Environments;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.Telemetry;
using System.Timers;
using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
using Dorbefen.FlexProfiles.ManagementConsole.Find;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class MainForm : KryptonForm
    {
        private bool evaluateImportExportContentForProfileCleanup = true;
        /// <summary>
        /// Readonly and shared for the form's lifetime; HandleLockdown and MainForm_Shown set its
        /// LockedDown, HideExport, ForceFolderExportOnly and HideImport flags.
        /// </summary>
        private readonly TreeViewMenu treeViewMenu = new TreeViewMenu();
        private ContextMenuStrip anyEnvContextMenu = new ContextMenuStrip();

        public MainForm()
        {
            // Shown before InitializeComponent so it stays visible during construction;
            // MainForm_Shown disposes it, except in screenshot mode where it is captured instead.
            this.splashScreen = new SplashScreen();
            this.splashScreen.Show();
            InitializeComponent();
            DPIHelper.Assert(this);

            commandCreateFlexConfig.Enabled = false;
            this.iniTree = new IniTree(treeViewIni);
            this.editPane = new EditPane(this);
            this.infoPane = new InfoPane(this);
            this.editPane.ImportExportContentChanged += this.ImportExportContentChanged;
            this.editPane.ProfileCleanupContentChanged += this.ProfileCleanupContentChanged;
            // Double-clicking a DirectFlex executable reuses the edit button's handler, so both
            // paths behave the same.
            this.listDirectFlexExecutables.ListBox.DoubleClick += this.btnDirectFlexEdit_Click;
            this.toolTipWrapper = new ToolTipWrapper(this);
            lockDown = new LockDown();
            // The find helper is bound to the INI tree and the personalization page.
            this.treeViewFind = TreeViewFind.Create(this.treeViewIni, this.pagePersonalization);
            this.treeViewIni.Select();

            //Initialize the timer for telemetry
            telemetryManager = new Telemetry.TelemetryManager();
            // 604,800,000 ms = 7 × 24 × 60 × 60 × 1000. The timer is only enabled in
            // MainForm_Shown when a config share id exists. With no SynchronizingObject, Elapsed
            // fires on a thread-pool thread, not the UI thread.
            timerForTelemetry = new System.Timers.Timer(604_800_000); //Every 7 days
            timerForTelemetry.Elapsed += OnTimedEvent;
            timerForTelemetry.AutoReset = true;
        }

        internal KryptonContextMenu SectionMenu
        {
            get { return menuSection; }
        }

        internal ImageList ValidationImageList
        {
            get { return validationImageList; }
        }

        internal KryptonContextMenu FolderTokenMenu
        {
            get { return menuFolderToken; }
        }

        /// <summary>
        /// Looks for FlexBinarySettings.bin beside the executing assembly. Any exception shows an
        /// error and requests Close, but the caller gets no result, so MainForm_Shown carries on
        /// with its remaining steps.
        /// </summary>
        private void LoadBinarySettings()
        {
            var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            path = System.IO.Path.Combine(path, "FlexBinarySettings.bin");
            try
            {
                this.BinarySettingsManager = new Manager(path);
            }
            catch (Exception)
            {
                MessageBox.Show("Error reading the binary setting definitions ('FlexBinarySettings.bin').", "Error reading settings",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        private void InsertFolderToken(object sender, EventArgs e)
        {
            // The clicked menu item's text is the token inserted into the edit pane.
            editPane.InsertFolderToken(Utilities.GetMenuItemText(sender));
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The bool result is discarded here; it exists so every early exit in the worker can
            // be written as return Exit(...).
            MainForm_Shown();
        }

        private bool MainForm_Shown()
        {
            // When screenshot mode is active the form closes before any settings, lockdown or
            // integration checks run.
            if (OnlySaveScreenshots())
            {
                return Exit();
            }

            this.splashScreen.Dispose();
            // The ribbon stays minimized and an overlay covers the form until ShowUI, so
            // half-initialized controls are not shown.
            HideUI();

            // All environment-configuration controls start hidden; the branches below turn on only
            // the ones that apply.
            groupConfigure.Visible = ribbonGroupConfigure.Visible = menuItemConfigureEnvironments.Visible = menuHeadingEnvironments.Visible
                = menuItemSwitchEnvironment.Visible = false;

            SetUpMenuOptionsForIntegration(false);
            
            if (this.lockDown.IsLockedDown && this.lockDown.NothingAllowed)
            {
                return Exit("Management Console lockdown policy is enabled, but no 'Allow' access is configured.\r\n\r\nManagement Console will now exit.");
            }

            // Built from the lockdown state, whether environments come from policy, the
            // command-line arguments and the integration policy registry key.
            wsoneIntegrationConfig = new WSOneIntegrationConfig(lockDown.IsLockedDown, new EnvironmentSettings().FromPolicy,
                Environment.GetCommandLineArgs(), "Software\\Policies\\Dorbefen\\Flex Profiles\\Management Console\\Workspace ONE UEM Integration");

            if (!wsoneIntegrationConfig.IsValid)
            {
                return Exit($"Invalid configuration for Workspace ONE UEM integration:\r\n\r\n{wsoneIntegrationConfig.ErrorMessage}\r\n\r\nManagement Console will now exit.");
            }

            // Called before the new Settings instance is constructed.
            Settings.ApplyPendingWsOneUemIntegrationChange();
            settings = new Settings(wsoneIntegrationConfig);
            // Because of short-circuiting, the interactive Configure prompt only runs when not
            // locked down and settings are invalid. Under lockdown, invalid settings do not exit
            // here; only MustExit does.
            if (settings.MustExit || (!this.lockDown.IsLockedDown && !settings.IsValid && !settings.Configure()))
            {
                return Exit();
            }

            if (this.lockDown.IsLockedDown && !settings.EnvironmentsFromPolicy)
            {
                return Exit("If Management Console lockdown policy is enabled, environments must also be configured via policy.\r\n\r\nManagement Console will now exit.");
            }

            // Three cases: integration mode, no environment selected, or a selected environment.
            // Only the last two choose between the plain and environment title bars.
            if (IntegrationMode)
            {
                settings.EnvironmentSettings.ClearForIntegrationMode();
                SetUpMenuOptionsForIntegration(true);
                ribbonGroupConfigure.Visible = groupConfigure.Visible = true;
                SetTitleBarForIntegrationMode();
            }
            else if (string.IsNullOrEmpty(settings.SelectedEnvironment))
            {
                // With policy-defined environments the configure controls stay hidden. Otherwise
                // they appear, but switching is disabled because nothing is selected.
                if (!settings.EnvironmentsFromPolicy)
                {
                    ribbonGroupConfigure.Visible = groupConfigure.Visible = menuItemConfigureEnvironments.Visible =
                        menuHeadingEnvironments.Visible = menuItemSwitchEnvironment.Visible = true;
                    this.commandSwitchEnvironment.Enabled = false;
                }
                SetTitleBar();
                
            }
            else
            {
                if (settings.EnvironmentsFromPolicy)
                {
                    // The switch menu appears only when policy defines several environments. For
                    // example, a count of 3 shows it and a count of 1 hides it.
                    menuItemSwitchEnvironment.Visible = menuHeadingEnvironments.Visible = settings.EnvironmentCount > 1;
                }
                else
                {
                    ribbonGroupConfigure.Visible = groupConfigure.Visible = menuItemConfigureEnvironments.Visible =
                        menuHeadingEnvironments.Visible = menuItemSwitchEnvironment.Visible = true;
                    // Under the non-policy branch the switch command is visible but disabled when
                    // only one environment exists.
                    this.commandSwitchEnvironment.Enabled = settings.EnvironmentCount > 1;
                }
                SetTitleBarForEnvironment();                
            }

            SetupTabs();
            InitializeIniTree();
            InitializePersonalizationTabs();

            // Derived from settings.GeneralPath and assigned between the personalization and
            // user-environment tree initializations, keeping that order.
            FlexRepositoryFolder = System.IO.Path.Combine(settings.GeneralPath, "FlexRepository");

            InitializeUserEnvTree();
            InitializeComputerEnvTree();

            InitializeRibbonTabs();
            InitializeAgentConfigurationTree();
            SetupRibbonTabs();
            LoadBinarySettings();

            // HandleLockdown returns false when every ribbon tab ended up hidden. With several
            // environments the user is told to pick another; a cancelled switch or a failed
            // refresh exits. With one environment there is nothing to switch to, so the console
            // exits.
            if (this.lockDown.IsLockedDown && !HandleLockdown())
            {
                if (settings.EnvironmentCount > 1)
                {
                    MessageBox.Show("Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features in this environment.\r\n\r\n" +
                        "Please select another environment.", "Renvivan Dynamic Environment Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (!settings.SwitchEnvironment() || !RefreshAfterConfigChange()) { return Exit(); }
                    SetTitleBarForEnvironment();
                }
                else
                {
                    return Exit("Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features.\r\n\r\n" +
                        "Management Console will now exit.");
                }
            }

            // A single policy environment leaves nothing to import from, so the ribbon import
            // button is hidden. The tree import stays available only with silo support and Import
            // edit rights.
            if (settings.EnvironmentsFromPolicy && settings.EnvironmentCount == 1)
            {
                ribbonGroupButtonImport.Visible = false;
                this.treeViewMenu.HideImport = !settings.SiloSupport || !lockDown.CanEdit(LockDown.AccessScope.Import);
            }
            else
            {
                commandImport.Enabled = CanImportFromAnotherEnvironment();
            }

            // Assignment errors are reported but do not stop startup.
            ParseAssignments(settings.GeneralPath);

            ShowUI();

            // Capture the session start time
            MainForm.sessionStartTime = DateTime.UtcNow;
            // Stays empty when integration mode opens a DEM config profile, which skips the
            // license dialog and keeps telemetry off for the session.
            string configShareId = string.Empty;


            // Show License Dialog if required
            if (IntegrationMode && !string.IsNullOrEmpty(wsoneIntegrationConfig.DemConfigProfile))
            {
                OpenDemConfigProfile(wsoneIntegrationConfig.DemConfigProfile);
            }
            else
            {
                LicenseDialog.ShowIfRequired(settings.GeneralPath, lockDown.IsLockedDown);
                configShareId = CeipOptIn.GetConfigShareId(settings.GeneralPath, lockDown.IsLockedDown);
            }


            // Send telemetry data on process start
            if (!string.IsNullOrEmpty(configShareId))
            {
                isCeipEnabledForPreviousConfigShare = true;
                // The final argument is false here; the timer handler passes true.
                telemetryManager.Process(settings, configShareId, sessionStartTime, lockDown.PolicyStateForTelemetry, false);
                // The weekly timer starts only once startup has sent its first report.
                timerForTelemetry.Enabled = true;
            }


            return true;
        }

        /// <summary>
        /// Applies lockdown policy to the ribbon, menus and tree context menu, then selects the
        /// first visible tab. It returns false when no tab remains visible. The configure group and
        /// support tool are always hidden under lockdown.
        /// </summary>
        bool HandleLockdown()
        {
            ribbonGroupConfigure.Visible = groupConfigure.Visible = menuItemSupportTool.Visible = menuHeadingSupportTool.Visible
                = commandSupportTool.Enabled = false;

            if (!this.lockDown.AllowPersonalization)
            {
                ribbonTabPersonalization.Hide();
            }
            else
            {
                // With personalization allowed, the tree menu's import and export entries follow
                // the lockdown permissions instead of being hidden wholesale.
                this.treeViewMenu.LockedDown = true;
                this.treeViewMenu.HideExport = !CanShowExportAction();
                this.treeViewMenu.ForceFolderExportOnly = ShouldForceFolderOnlyExport();
                this.treeViewMenu.HideImport = !this.lockDown.AllowImport;

                if (IsPersonalizationReadOnly)
                {
                    btnDownload.Enabled = false;
                }
            }

            if (!this.lockDown.AllowUserEnvAny)
            {
                ribbonTabUserEnvironment.Hide();
            }

            // In non-Enterprise editions Array.Find returns null when none of the allowed
            // user-environment folders is permitted, and IsNullOrEmpty treats that as "none". The
            // tab is then hidden even if AllowUserEnvAny passed.
            if (!Edition.IsEnterprise && string.IsNullOrEmpty(Array.Find(Edition.AllowedUserEnvFolders, (string folder) => this.lockDown.IsAllowed(false, folder))))
            {
                ribbonTabUserEnvironment.Hide();
            }

            if (!this.lockDown.AllowComputerEnvAny)
            {
                ribbonTabComputerEnvironment.Hide();
            }

            if (!this.lockDown.AllowConditionSets)
            {
                ribbonTabConditionSets.Hide();
            }

            if (!this.lockDown.AllowApplicationMigration)
            {
                ribbonTabApplicationMigration.Hide();
            }

            if (!this.lockDown.AllowAgentConfiguration)
            {
                ribbonTabAgentConfiguration.Hide();
            }

            // Import and export in RIBBON are affected only by 'lockDown.AllowImport' and 'lockDown.AllowExport'
            ribbonGroupButtonImport.Visible = this.lockDown.AllowImport;
            ribbonGroupButtonExport.Visible = CanShowExportAction();
            
            // Tabs are checked in this fixed order, so Personalization wins whenever it is
            // visible.
            foreach (var tab in new[] { ribbonTabPersonalization, ribbonTabUserEnvironment, ribbonTabComputerEnvironment,
                ribbonTabConditionSets, ribbonTabApplicationMigration, ribbonTabAgentConfiguration })
            {
                if (tab.Visible)
                {
                    kryptonRibbon.SelectedTab = tab;
                    return true;
                }
            }

            return false;
        }

        private string GetTitleBarText()
        {
            // Only the edition decides which product title is used.
            return Edition.IsEnterprise ? "Renvivan Dynamic Environment Manager - Management Console" :
                "Renvivan Dynamic Environment Manager Standard - Management Console";
        }

        private void SetTitleBar()
        {
            this.Text = GetTitleBarText();
        }
        private void SetTitleBarForEnvironment()
        {
            // For an environment named Prod, the text before conversion is "'Prod' Environment - "
            // followed by the GetTitleBarText result.
            this.Text = AmpersandHelper.Convert($"'{settings.SelectedEnvironment}' Environment - {GetTitleBarText()}");
        }

        private void SetTitleBarForIntegrationMode(string demConfigProfileName = null)
        {
            string common = string.Format("{0} - Workspace ONE UEM Integration", GetTitleBarText());
            string text = string.IsNullOrEmpty(demConfigProfileName) ?
                common : string.Format("{0}: '{1}'", common, System.IO.Path.GetFileName(demConfigProfileName));
            this.Text = text;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The dirty edit pane is checked first and unsaved changes second. Either one can
            // cancel the close, and a cancelled close saves nothing.
            e.Cancel = this.editPane.HandleDirtyEditPane();
            if (!e.Cancel)
            {
                e.Cancel = CheckForUnsavedChanges();
            }

            if (!e.Cancel)
            {
                WindowSettings.Save(this, "Form Preferences");

                if (directFlexValidation != null && !directFlexValidation.IsClosed)
                {
                    directFlexValidation.SaveWindowSettings();
                }

                Preferences.Save(Preferences.GroupByTag, commandGroupByTag.Checked);

                // Save Telemetry Settings on formclose Event
                if (settings != null && !string.IsNullOrEmpty(CeipOptIn.GetConfigShareId(settings.GeneralPath, lockDown.IsLockedDown)))
                {
                    telemetryManager.ProcessOnExit();
                    timerForTelemetry.Enabled = false; // Stop the timer
                    timerForTelemetry.Dispose();
                }

                if (IntegrationMode)
                {
                    // Integration mode deletes its DEM config folder on close. The root path
                    // setting is removed too unless the mode is ephemeral.
                    FolderManagement.RemoveDemConfigFolder(settings.RootPath);

                    if (!wsoneIntegrationConfig.IsModeEphemeral)
                    {
                        Settings.RemoveRootPathConfigurationValue();
                    }
                }
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Restores the same "Form Preferences" entry and group-by-tag preference that
            // FormClosing saves.
            WindowSettings.Load(this, "Form Preferences", false);

            this.commandGroupByTag.Checked = Preferences.Load(Preferences.GroupByTag);
        }

        public void ActivateDirectFlexTab(string fileName, string exeName)
        {
            // Each guard silently aborts: the DirectFlex tab is disabled, the dirty edit pane was
            // not resolved, or the file is not in the INI tree.
            if (!settings.DirectFlexTab) return;
            if (editPane.HandleDirtyEditPane()) return;
            if (!this.SelectIniTreeFile(fileName)) return;
            this.SelectForValidation(exeName);
        }

        #region Cleanup

        private static void ParseAssignments(string generalFolder)
        {
            // The result is stored in a static member, so it is shared across MainForm code.
            MainForm.AssignedItems = AssignedItems.Collect(generalFolder);
            if (MainForm.AssignedItems.HasErrors)
            {
                MainForm.AssignedItems.ShowErrorInfo();
            }
        }

        /// <summary>
        /// Undone by ShowUI; MainForm_Shown calls the two as a bracketing pair around
        /// initialization.
        /// </summary>
        private void HideUI()
        {
            kryptonRibbon.MinimizedMode = true;
            hideEverything.Visible = true;
            statusStrip.Visible = false;
        }

        private void ShowUI()
        {
            kryptonRibbon.MinimizedMode = false;
            hideEverything.Visible = false;
            statusStrip.Visible = true;
        }

        private bool Exit()
        {
            // Close raises FormClosing, so the closing logic also runs on these early exits.
            // Returning false lets bool methods write return Exit().
            Close();
            return false;
        }

        private bool Exit(string errorMessage)
        {
            // Shows the message modally before closing, so the user sees why the console is
            // exiting.
            MessageBox.Show(errorMessage, "Renvivan Dynamic Environment Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Exit();
        }

        #endregion

        #region Screenshots

        private bool OnlySaveScreenshots()
        {
            // A non-empty value enables screenshot mode and names the output folder.
            var val = Environment.GetEnvironmentVariable("DEM-QE-ScreenshotPath");
            if (string.IsNullOrEmpty(val))
            {
                return false;
            }

            SaveScreenshot(this.splashScreen, Path.Combine(val, "Management Console splash screen.png"));
            using (var aboutBox = new AboutBox())
            {
                aboutBox.Show();
                // DoEvents lets the about box paint before it is captured; the using block
                // disposes it afterwards.
                Application.DoEvents();
                SaveScreenshot(aboutBox, Path.Combine(val, "Management Console about box.png"));
            }

            // True makes MainForm_Shown exit right after the captures.
            return true;
        }

        private static void SaveScreenshot(Form form, string fileName)
        {
            try
            {
                // Renders the whole window, frame included, and then crops to the client area. The
                // offset is the client origin on screen minus the window origin. For example, a
                // window at (100,100) with its client area at (108,131) gives a crop starting at
                // (8,31).
                using (var bmp = new Bitmap(form.Width, form.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    form.DrawToBitmap(bmp, new Rectangle(Point.Empty, form.Size));
                    var loc = form.PointToScreen(Point.Empty) - new Size(form.Bounds.Location);
                    var rect = new Rectangle(loc, form.ClientSize);
                    using (var bitmap = bmp.Clone(rect, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                    {
                        bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
            catch { }
        }


        #endregion

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here before the base class
            // cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Drives the disabled download button in HandleLockdown and the read-only banner.
        /// </summary>
        public bool IsPersonalizationReadOnly => !lockDown.CanEdit(LockDown.AccessScope.Personalization);

        public bool CanEditSettingType(bool isComputerEnvSettings, string type)
        {
            return lockDown.CanEdit(isComputerEnvSettings, type);
        }

        internal bool CanEditScope(LockDown.AccessScope scope)
        {
            return lockDown.CanEdit(scope);
        }

        internal bool CanImportFromAnotherEnvironment()
        {
            // Both conditions must hold. For example, Import rights with only one environment give
            // false.
            return lockDown.CanEdit(LockDown.AccessScope.Import) && settings.EnvironmentCount > 1;
        }

        internal bool CanShowExportAction()
        {
            return lockDown.AllowExport;
        }

        internal bool ShouldForceFolderOnlyExport()
        {
            // True when export is visible but the Export scope is not editable. For example,
            // AllowExport true with CanEdit(Export) false forces folder-only export.
            return CanShowExportAction() && !CanEditScope(LockDown.AccessScope.Export);
        }

        private void PersonalizationReadOnlyBlinkTimer_Tick(object sender, EventArgs e)
        {
            // Each tick flips the icon's visibility, producing the blink.
            this.personalizationReadOnlyBlinkVisible = !this.personalizationReadOnlyBlinkVisible;
            this.personalizationReadOnlyBannerIcon.Visible = this.personalizationReadOnlyBlinkVisible;
        }

        internal void UpdatePersonalizationReadOnlyBanner()
        {
            // The banner needs all three conditions: personalization is read-only, the title bar
            // panel is visible, and the personalization page is selected.
            var showBanner = IsPersonalizationReadOnly && this.panelTitleBar.Visible && this.navigatorMain.SelectedPage == this.pagePersonalization;
            // Resets the blink phase so the icon starts visible whenever the banner applies.
            this.personalizationReadOnlyBannerIcon.Visible = this.personalizationReadOnlyBlinkVisible = showBanner;
            if (showBanner)
            {
                // The timer starts only on the hidden-to-shown transition, so repeated calls do
                // not restart it.
                if (!this.personalizationReadOnlyBanner.Visible)
                {
                    this.personalizationReadOnlyBanner.Show();
                    this.personalizationReadOnlyBlinkTimer.Start();
                }
            }
            else
            {
                this.personalizationReadOnlyBlinkTimer.Stop();
                this.personalizationReadOnlyBanner.Hide();
            }
        }

        /// <summary>
        /// Static and false until a Settings instance exists, so it is safe to evaluate during
        /// early startup and closing.
        /// </summary>
        public static bool IntegrationMode => settings != null && settings.WsOneUemIntegrationEnabled ;

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // The opt-in is checked again on every tick, so a share id that is gone by then stops
            // further reports while the timer keeps running.
            var configShareId = CeipOptIn.GetConfigShareId(settings.GeneralPath, lockDown.IsLockedDown);
            if (!string.IsNullOrEmpty(configShareId))
            {
                telemetryManager.Process(settings, configShareId, sessionStartTime,
                    lockDown.PolicyStateForTelemetry, true);
            }
        }
    }
}
