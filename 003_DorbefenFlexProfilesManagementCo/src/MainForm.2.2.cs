/*
 * Builds the main console window and runs its startup. The constructor shows a splash screen,
 * creates the panes, tree helpers, lockdown state and an idle telemetry timer. The Shown handler
 * then does the real startup in a fixed order: screenshot mode, lockdown and integration checks,
 * loading settings, environment-dependent menu visibility, tree and tab setup, binary settings,
 * lockdown filtering of tabs, assignments, and finally licensing and telemetry. Each failed check
 * goes through Exit, which closes the form and returns false. The closing handler can cancel on
 * unsaved edits; otherwise it saves preferences, stops telemetry and removes integration-mode
 * folders.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.Find;
using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Telemetry;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration;
using Newtonsoft.Json;

// Initialization code for the Management Console.

namespace Dorbefen.FlexProfiles.ManagementConsole
{
	public partial class MainForm : KryptonForm
	{
		private bool displayTemplateDownloadDeprecationMessage = true;
		private bool evaluateImportExportContentForProfileCleanup = true;
		/// <summary>
		/// Its LockedDown, HideExport and HideImport flags are set during startup by HandleLockdown
		/// and by the single-policy-environment check.
		/// </summary>
		private readonly TreeViewMenu treeViewMenu = new TreeViewMenu();
		private ContextMenuStrip anyEnvContextMenu = new ContextMenuStrip();

		public MainForm()
		{
			// The splash is shown before InitializeComponent so it is visible while the form is
			// built; it is disposed in the Shown handler once screenshot mode has been ruled out.
			this.splashScreen = new SplashScreen();
			this.splashScreen.Show();
			this.InitializeComponent();
			DPIHelper.Assert(this);
			this.commandCreateFlexConfig.Enabled = false;
			this.iniTree = new IniTree(this.treeViewIni);
			this.editPane = new EditPane(this);
			this.infoPane = new InfoPane(this);
			// Edit pane changes to import/export and profile cleanup content are routed to
			// handlers on this form.
			this.editPane.ImportExportContentChanged += this.ImportExportContentChanged;
			this.editPane.ProfileCleanupContentChanged += this.ProfileCleanupContentChanged;
			this.listDirectFlexExecutables.ListBox.DoubleClick += this.btnDirectFlexEdit_Click;
			this.toolTipWrapper = new ToolTipWrapper(this);
			this.lockDown = new LockDown();
			this.treeViewFind = TreeViewFind.Create(this.treeViewIni, this.pagePersonalization);
			this.treeViewIni.Select();
			telemetryManager = new TelemetryManager();
			// The interval is 604,800,000 milliseconds, which is seven days. The timer stays
			// disabled here and is only enabled in the Shown handler when a config share id
			// exists; AutoReset makes it fire repeatedly.
			timerForTelemetry = new System.Timers.Timer(604800000);
			timerForTelemetry.Elapsed += this.OnTimedEvent;
			timerForTelemetry.AutoReset = true;
		}

		internal KryptonContextMenu SectionMenu
		{
			get { return this.menuSection; }
		}

		internal ImageList ValidationImageList
		{
			get { return this.validationImageList; }
		}

		internal KryptonContextMenu FolderTokenMenu
		{
			get { return this.menuFolderToken; }
		}

		private void LoadBinarySettings()
		{
			// The definitions file is looked up next to the executing assembly, not in the working
			// directory.
			var binaryFileLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			binaryFileLocation = Path.Combine(binaryFileLocation, "FlexBinarySettings.bin");
			try
			{
				this.BinarySettingsManager = new BinarySettings.Manager(binaryFileLocation);
			}
			catch (Exception)
			{
				MessageBox.Show(
					"Error reading the binary setting definitions ('FlexBinarySettings.bin').",
					"Error reading settings",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				// Any exception from the settings manager, whatever its cause, leads to this
				// message and a close request.
				this.Close();
			}
		}

		private void InsertFolderToken(object sender, EventArgs e)
		{
			this.editPane.InsertFolderToken(Utilities.GetMenuItemText(sender));
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			// The result is discarded here; the bool overload exists so each early exit can be
			// written as a single return of Exit.
			this.MainForm_Shown();
		}

		private bool MainForm_Shown()
		{
			// Screenshot mode returns before the splash is disposed, because the splash itself is
			// one of the captured windows.
			if (this.OnlySaveScreenshots())
			{
				return this.Exit();
			}

			this.splashScreen.Dispose();

			// The UI stays hidden from here until ShowUI at the end, so an early exit closes the
			// form without ever revealing the ribbon.
			this.HideUI();

			// All environment configuration entries start hidden; the branches below show again
			// only those that apply.
			this.ribbonGroupConfigure.Visible = this.groupConfigure.Visible = this.menuItemConfigureEnvironments.Visible = this.menuHeadingEnvironments.Visible = this.menuItemSwitchEnvironment.Visible = false;

			this.SetUpMenuOptionsForIntegration(false);

			if (this.lockDown.IsLockedDown && this.lockDown.NothingAllowed)
			{
				return this.Exit("Management Console lockdown policy is enabled, but no 'Allow' access is configured.\r\n\r\nManagement Console will now exit.");
			}

			// The integration config is built from the lockdown flag, whether environments come
			// from policy, the command-line arguments and a registry policy key.
			wsoneIntegrationConfig = new WSOneIntegrationConfig(this.lockDown.IsLockedDown, new Environments.EnvironmentSettings().FromPolicy, Environment.GetCommandLineArgs(), "Software\\Policies\\Dorbefen\\Flex Profiles\\Management Console\\Workspace ONE UEM Integration");
			if (!wsoneIntegrationConfig.IsValid)
			{
				return this.Exit(String.Format("Invalid configuration for Workspace ONE UEM integration:\r\n\r\n{0}\r\n\r\nManagement Console will now exit.", wsoneIntegrationConfig.ErrorMessage));
			}

			// Any pending integration change is applied before the Settings object is constructed.
			Settings.ApplyPendingWsOneUemIntegrationChange();

			settings = new Settings(wsoneIntegrationConfig);
			// Without lockdown, invalid settings get one Configure attempt and startup exits if it
			// returns false; under lockdown no such attempt is made.
			if (settings.MustExit || (!this.lockDown.IsLockedDown && !settings.IsValid && !settings.Configure()))
			{
				return this.Exit();
			}

			if (this.lockDown.IsLockedDown && !settings.EnvironmentsFromPolicy)
			{
				return this.Exit("If Management Console lockdown policy is enabled, environments must also be configured via policy.\r\n\r\nManagement Console will now exit.");
			}

			// Three cases: integration mode, no selected environment, or a selected environment.
			if (IntegrationMode)
			{
				settings.EnvironmentSettings.ClearForIntegrationMode();
				SetUpMenuOptionsForIntegration(true);
				this.ribbonGroupConfigure.Visible = this.groupConfigure.Visible = true;
				this.SetTitleBarForIntegrationMode();
			}
			else if (string.IsNullOrEmpty(settings.SelectedEnvironment))
			{
				// Probably running in evaluation mode with no configured environments either
				// via the registry or on the file system.
				// Disable menu entry used to switch environments.
				if (!settings.EnvironmentsFromPolicy)
				{
					this.ribbonGroupConfigure.Visible = this.groupConfigure.Visible = this.menuItemConfigureEnvironments.Visible = this.menuHeadingEnvironments.Visible = this.menuItemSwitchEnvironment.Visible = true;
					this.commandSwitchEnvironment.Enabled = false;
				}

				this.SetTitleBar();
			}
			else
			{
				if (settings.EnvironmentsFromPolicy)
				{
					// With policy environments the configure group stays hidden; switching is
					// shown only for more than one environment, so 2 environments show it and 1
					// hides it.
					this.menuItemSwitchEnvironment.Visible = this.menuHeadingEnvironments.Visible = settings.EnvironmentCount > 1;
				}
				else
				{
					this.ribbonGroupConfigure.Visible = this.groupConfigure.Visible = this.menuItemConfigureEnvironments.Visible = this.menuHeadingEnvironments.Visible = this.menuItemSwitchEnvironment.Visible = true;
					// With locally configured environments the configure entries are shown, but
					// switching is enabled only when there are at least two.
					this.commandSwitchEnvironment.Enabled = settings.EnvironmentCount > 1;
				}

				this.SetTitleBarForEnvironment();
			}

			this.SetupTabs();
			this.InitializeIniTree();
			this.InitializePersonalizationTabs();

			// For a general path of C:\Config\General this gives C:\Config\General\FlexRepository;
			// it is set before the environment trees are initialized.
			FlexRepositoryFolder = Path.Combine(settings.GeneralPath, @"FlexRepository");
			this.InitializeUserEnvTree();
			this.InitializeComputerEnvTree();
			this.InitializeRibbonTabs();
			this.InitializeAgentConfigurationTree();
			this.SetupRibbonTabs();

			this.LoadBinarySettings();

			// HandleLockdown returns false when no ribbon tab is left visible. With several
			// environments the user is warned and must switch; a failed switch or refresh exits.
			// HandleLockdown is not run again after a successful switch.
			if (this.lockDown.IsLockedDown && !this.HandleLockdown())
			{
				if (settings.EnvironmentCount > 1)
				{
					MessageBox.Show(
						"Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features in this environment.\r\n\r\nPlease select another environment.",
						"Renvivan Dynamic Environment Manager",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					if (!settings.SwitchEnvironment() || !this.RefreshAfterConfigChange())
					{
						return this.Exit();
					}

					this.SetTitleBarForEnvironment();
				}
				else
				{
					return this.Exit("Due to the combination of global Management Console configuration and lockdown policy settings, you have no access to any features.\r\n\r\nManagement Console will now exit.");
				}
			}

			// A single policy environment hides the ribbon import button, and the tree menu hides
			// import unless silo support is on; otherwise import is enabled only with at least two
			// environments.
			if (settings.EnvironmentsFromPolicy && settings.EnvironmentCount == 1)
			{
				this.ribbonGroupButtonImport.Visible = false;

				// Here, we only need to disable siloing in the treeview menu.
				this.treeViewMenu.HideImport = !settings.SiloSupport;
			}
			else
			{
				this.commandImport.Enabled = settings.EnvironmentCount > 1;
			}

			// Assignment errors are shown, but startup still continues.
			ParseAssignments(settings.GeneralPath);

			this.ShowUI();

			// The start time is recorded once the UI is visible and is passed to every telemetry
			// send.
			sessionStartTime = DateTime.UtcNow;
			var productId = string.Empty;
			// Opening an integration profile skips the license dialog and the opt-in lookup, so
			// productId stays empty and telemetry never starts.
			if (IntegrationMode && !string.IsNullOrEmpty(wsoneIntegrationConfig.DemConfigProfile))
			{
				this.OpenDemConfigProfile(wsoneIntegrationConfig.DemConfigProfile);
			} 
			else
			{
				LicenseDialog.ShowIfRequired(settings.GeneralPath, this.lockDown.IsLockedDown);
				productId = CeipOptIn.GetConfigShareId(settings.GeneralPath, this.lockDown.IsLockedDown);
			}

			// A non-empty id triggers an immediate send with the last argument false, then the
			// weekly timer sends with it true.
			if (!string.IsNullOrEmpty(productId))
			{
				isCeipEnabledForPreviousConfigShare = true;
				telemetryManager.Process(settings, productId, sessionStartTime, false);
				timerForTelemetry.Enabled = true;
			}

			return true;
		}

		private bool Exit()
		{
			// Returning false lets every caller write return this.Exit().
			this.Close();
			return false;
		}

		private bool Exit(string errorMessage)
		{
			MessageBox.Show(
				errorMessage,
				"Renvivan Dynamic Environment Manager",
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);

			return this.Exit();
		}

		private void HideUI()
		{
			this.kryptonRibbon.MinimizedMode = true;
			this.hideEverything.Visible = true;
			this.statusStrip.Visible = false;
		}

		private void ShowUI()
		{
			this.kryptonRibbon.MinimizedMode = false;
			this.hideEverything.Visible = false;
			this.statusStrip.Visible = true;
		}

		private bool HandleLockdown()
		{
			// Lockdown always hides the configure group and every support tool entry.
			this.ribbonGroupConfigure.Visible = this.groupConfigure.Visible = this.menuItemSupportTool.Visible = this.menuHeadingSupportTool.Visible = this.commandSupportTool.Enabled = false;

			if (!this.lockDown.AllowPersonalization)
			{
				this.ribbonTabPersonalization.Hide();
			}
			else
			{
				// When personalization is allowed, the tree menu switches to locked-down mode with
				// export and import following the policy.
				this.treeViewMenu.LockedDown = true;
				this.treeViewMenu.HideExport = !this.lockDown.AllowExport;
				this.treeViewMenu.HideImport = !this.lockDown.AllowImport;
			}

			if (!this.lockDown.AllowUserEnvAny)
			{
				this.ribbonTabUserEnvironment.Hide();
			}

			// Outside the enterprise edition the user environment tab is hidden unless at least
			// one of the edition's allowed folders passes IsAllowed; Array.Find returns null when
			// none match, which IsNullOrEmpty catches.
			if (!Edition.IsEnterprise && string.IsNullOrEmpty(Array.Find(Edition.AllowedUserEnvFolders, (folder) => { return this.lockDown.IsAllowed(false, folder); })))
			{
				this.ribbonTabUserEnvironment.Hide();
			}

			if (!this.lockDown.AllowComputerEnvAny)
			{
				this.ribbonTabComputerEnvironment.Hide();
			}

			if (!this.lockDown.AllowConditionSets)
			{
				this.ribbonTabConditionSets.Hide();
			}

			if (!this.lockDown.AllowApplicationMigration)
			{
				this.ribbonTabApplicationMigration.Hide();
			}

			if (!this.lockDown.AllowAgentConfiguration)
			{
				this.ribbonTabAgentConfiguration.Hide();
			}

			this.ribbonGroupButtonImport.Visible = this.lockDown.AllowImport;
			this.ribbonGroupButtonExport.Visible = this.lockDown.AllowExport;

			// The first visible tab in this order is selected; if personalization is hidden but
			// user environment is visible, the latter is selected. All six hidden yields false.
			foreach (var ribbonTab in new[] { this.ribbonTabPersonalization, this.ribbonTabUserEnvironment, this.ribbonTabComputerEnvironment, this.ribbonTabConditionSets, this.ribbonTabApplicationMigration, this.ribbonTabAgentConfiguration })
			{
				if (ribbonTab.Visible)
				{
					this.kryptonRibbon.SelectedTab = ribbonTab;
					return true;
				}
			}

			return false;
		}

		private string GetTitleBarText()
		{
			if (Edition.IsEnterprise)
			{
				return "Renvivan Dynamic Environment Manager - Management Console";
			}
			else
			{
				return "Renvivan Dynamic Environment Manager Standard - Management Console";
			}
		}

		private void SetTitleBar()
		{
			this.Text = this.GetTitleBarText();
		}

		private void SetTitleBarForEnvironment()
		{
			// With environment Test the title reads 'Test' Environment - followed by the edition
			// title, and the whole string passes through AmpersandHelper.Convert.
			this.Text = AmpersandHelper.Convert(String.Format("'{0}' Environment - {1}", settings.SelectedEnvironment, this.GetTitleBarText()));
		}

		private void SetTitleBarForIntegrationMode(string demConfigProfileName = null)
		{
			var title = $"{this.GetTitleBarText()} - Workspace ONE UEM Integration";
			if (!string.IsNullOrEmpty(demConfigProfileName))
			{
				title = $"{title}: '{Path.GetFileName(demConfigProfileName)}'";
			}
			this.Text = title;
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Each check may cancel the close, and a later check runs only when the earlier one
			// did not cancel.
			e.Cancel = this.editPane.HandleDirtyEditPane();

			if (!e.Cancel)
			{
				e.Cancel = this.CheckForUnsavedChanges();
			}

			if (!e.Cancel)
			{
				WindowSettings.Save(this, "Form Preferences");

				if (this.directFlexValidation != null && !this.directFlexValidation.IsClosed)
				{
					this.directFlexValidation.SaveWindowSettings();
				}

				Preferences.Save(Preferences.GroupByTag, this.commandGroupByTag.Checked);			
				// Settings can be null when an early startup exit closed the form before they were
				// created.
				if (settings != null && !string.IsNullOrEmpty(CeipOptIn.GetConfigShareId(settings.GeneralPath, this.lockDown.IsLockedDown)))
				{ 
					telemetryManager.ProcessOnExit();
					timerForTelemetry.Enabled = false;
					timerForTelemetry.Dispose();
				}

				if (IntegrationMode)
				{
					// In integration mode the config folder under the root path is always removed,
					// while the root path registry value is removed only when the mode is not
					// ephemeral.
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
			// This restores what the closing handler saved under the same key.
			WindowSettings.Load(this, "Form Preferences", false);

			this.commandGroupByTag.Checked = Preferences.Load(Preferences.GroupByTag);
		}

		public void ActivateDirectFlexTab(string fileName, string exeName)
		{
			// Selection happens only when the DirectFlex tab is enabled, the edit pane is not left
			// dirty and the file can be selected in the tree.
			if (settings.DirectFlexTab && !this.editPane.HandleDirtyEditPane() && this.SelectIniTreeFile(fileName))
			{
				this.SelectForValidation(exeName);
			}
		}

		private static void ParseAssignments(string generalFolder)
		{
			AssignedItems = Assignments.AssignedItems.Collect(generalFolder);

			if (AssignedItems.HasErrors)
			{
				AssignedItems.ShowErrorInfo();
			}
		}

		private bool OnlySaveScreenshots()
		{
			// An unset or empty variable means normal startup.
			var folder = Environment.GetEnvironmentVariable("DEM-QE-ScreenshotPath");
			if (string.IsNullOrEmpty(folder))
			{
				return false;
			}

			SaveScreenshot(this.splashScreen, Path.Combine(folder, "Management Console splash screen.png"));

			using (var aboutBox = new AboutBox())
			{
				aboutBox.Show();
				// DoEvents lets the about box paint before it is captured.
				Application.DoEvents();

				SaveScreenshot(aboutBox, Path.Combine(folder, "Management Console about box.png"));
			}

			return true;
		}

		private static void SaveScreenshot(Form form, string fileName)
		{
			// Any failure while capturing or saving is swallowed, so screenshot mode still returns
			// true.
			try
			{
				using (var formBitmap = new Bitmap(form.Width, form.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					form.DrawToBitmap(formBitmap, new Rectangle(Point.Empty, form.Size));

					// The window is drawn with its frame, then cropped to the client area; a
					// window at (100,100) with its client area at (108,131) gives an offset of
					// (8,31).
					var clientLocation = form.PointToScreen(Point.Empty) - new Size(form.Bounds.Location);
					var clientRectangle = new Rectangle(clientLocation, form.ClientSize);

					using (var screenshotBitmap = formBitmap.Clone(clientRectangle, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
					{
						screenshotBitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// On each timer tick, sends telemetry if a config share id is available.
		/// </summary>
		private void OnTimedEvent(Object source, ElapsedEventArgs e)
		{
			// The id is read again on every tick, so an opt-out stops sending while the timer
			// keeps running.
			var productId = CeipOptIn.GetConfigShareId(settings.GeneralPath, this.lockDown.IsLockedDown);
			if (!string.IsNullOrEmpty(productId))
			{
				telemetryManager.Process(settings, productId, sessionStartTime, true);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components created by the designer are released only on explicit disposal, not
			// during finalization.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
