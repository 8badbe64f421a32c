/*
 * Implements a settings dialog that finds the management root folder, loads the configuration file
 * stored there, shows its values as checkboxes and writes them back when the user confirms. The
 * constructor reads the root path from the registry, from configured environments or from a local
 * folder in integration mode. ValidateSelectedPath then loads or creates the Config for that
 * folder and stores it in the shared configuration field. Static helpers build throwaway
 * non-interactive instances so other callers can query folder layout and feature values without
 * showing the form. For interactive use, Configure shows the dialog hidden, and the Shown handler
 * finishes setup. Depending on integration mode and path validity, that handler may accept the
 * dialog or close it automatically.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
	using ConfigFileVersioning;
	using Telemetry;
	using WinFormHelpers;
	using WSOneIntegration;

	using Microsoft.Win32;

	using System.Windows.Forms;

	using ComponentFactory.Krypton.Toolkit;
	using ComponentFactory.Krypton.Navigator;

	using Renvivan.DEM.Changelog;

	public class Settings : KryptonForm, ISettings
	{
		/// <summary>
		/// Used as ChangelogMaxChanges when Group Policy does not set disk logging. The policy
		/// tooltip mentions the limit only when it differs from this value.
		/// </summary>
		private const int DefaultChangelogMaxChanges = 1000;
		/// <summary>
		/// Full path including the hive prefix, which Registry.GetValue/SetValue accept. OpenSubKey
		/// calls strip everything up to the first backslash because they are already rooted at
		/// HKEY_CURRENT_USER.
		/// </summary>
		private const string ManagementKey = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console";

		/// <summary>
		/// Installed on the form only by the interactive constructor. The path-only constructor
		/// never installs it.
		/// </summary>
		private readonly ToolTipWrapper toolTipWrapper = new ToolTipWrapper();
		private readonly Environments.EnvironmentSettings environmentSettings = new Environments.EnvironmentSettings();
		/// <summary>
		/// True while ValidateSelectedPath pushes config values into controls.
		/// UpdateControlVisibility is wired to labelLocation.TextChanged and
		/// cbAppV5.CheckedChanged, and it returns early while this is set.
		/// </summary>
		private bool initializing;
		/// <summary>
		/// Read once per instance. It gates the layout choice in the constructor and three feature
		/// getters.
		/// </summary>
		private readonly bool isEnterpriseEdition = Edition.IsEnterprise;
		/// <summary>
		/// Stays null until ValidateSelectedPath succeeds. The public feature getters fall back to
		/// false, 0 or null while it is null.
		/// </summary>
		private Config configuration;
		/// <summary>
		/// True only for the duration of Configure(). While set, ValidateSelectedPath records in
		/// initialConfigIsValid whether the folder's config file was valid before any reset.
		/// </summary>
		private bool initialConfigIsActive;
		private bool initialConfigIsValid;
		/// <summary>
		/// Null for instances built for other callers. The interactive-only code paths dereference
		/// it without a null check.
		/// </summary>
		private readonly WSOneIntegrationConfig wsoneIntegrationConfig;
		/// <summary>
		/// When true, ValidateSelectedPath stores the loaded configuration and returns before
		/// touching any checkbox, page or tooltip.
		/// </summary>
		private readonly bool onlyValidatePath;
		private bool optedInToCeip;
		/// <summary>
		/// Kept unexpanded (it may contain %VAR% tokens) so that the registry and the location
		/// label keep the portable form. RootPath expands it on every read.
		/// </summary>
		private string rootPath;
		/// <summary>
		/// Tri-state integration flag, where null means the mode was neither configured nor
		/// readable from the registry.
		/// </summary>
		private bool? wsOneUemIntegrationSetting;

		// Used by the Configure Management Console function in the user interface
		public Settings(WSOneIntegrationConfig wsoneIntegrationConfig)
			: this(true, wsoneIntegrationConfig)
		{
		}
		// Used by other products to get information about the current environment
		public static Settings GetSettingsForCurrentEnvironment()
		{
			// The null integration config makes this a validate-only instance. ReadSettings also
			// skips the environment dialogs because interactive is false.
			return new Settings(false, null);
		}

		// Used by other products to get information about the current environment
		public static bool GetRootFoldersForEnvironment(string path, out string generalFolder, out string silosFolder)
		{
			// Both out values stay null on every failure path.
			generalFolder = silosFolder = null;
			// The path-only constructor skips ReadSettings, so no registry or environment state
			// affects the result.
			using (Settings configHandler = new Settings("ThisIsJustAHack..."))
			{
				// Success loads the folder's configuration, creating a default one if needed, and
				// that configuration backs GeneralPath and SilosPath.
				if (configHandler.ValidateSelectedPath(path))
				{
					configHandler.RootPath = path;
					// GeneralPath is the root itself in legacy mode and root\general otherwise.
					// SilosPath may still be null (legacy mode or silos off) while the method
					// returns true.
					generalFolder = configHandler.GeneralPath;
					if (!string.IsNullOrEmpty(generalFolder))
					{
						silosFolder = configHandler.SilosPath;
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns null when the path fails validation or version history is off; otherwise it
		/// returns the configured maximum, which the getter reports as 0 only when no configuration
		/// is loaded.
		/// </summary>
		public static int? GetMaxVersionsForEnvironment(string path)
		{
			using (Settings configHandler = new Settings("ThisIsJustAHack..."))
			{
				if (configHandler.ValidateSelectedPath(path))
				{
					if (configHandler.VersionHistory)
					{
						return configHandler.MaxVersions;
					}
				}
				return null;
			}
		}

		// Some settings are stored in INI files in the root path, which is 
		// part of real settings, so don't make settings (class) static.
		private Settings(bool interactive, WSOneIntegrationConfig wsoneIntegrationConfig = null)
		{
			// Controls must exist before DPI setup and the position tweaks below.
			InitializeComponent();
			DPIHelper.Initialize(this);

			// Deriving the flag from the null argument lets the public factory produce a data-only
			// instance through the same constructor.
			onlyValidatePath = wsoneIntegrationConfig == null;
			this.wsoneIntegrationConfig = wsoneIntegrationConfig;
			if (!isEnterpriseEdition)
			{
				cbFeatureComputerEnvironment.Visible = cbFeatureApplicationMigration.Visible = cbFeatureAgentConfiguration.Visible = false;

				// Vertical gap freed by hiding the three enterprise checkboxes. With the designer
				// positions, Agent Configuration at 75 and User Environment at 22 give 53 pixels,
				// which every lower control moves up by.
				int offsetY = cbFeatureAgentConfiguration.Top - cbFeatureUserEnvironment.Top;
				panelSeparator.Top -= offsetY;
				cbShowConditions.Top -= offsetY;
				cbShowComments.Top -= offsetY;
				// The group box shrinks by the same amount so no empty band remains below the
				// multi-delete row.
				cbFeatureComputerEnvironment.Parent.Height -= offsetY;
				panelSeparator1.Top -= offsetY;
				cbMultiDelete.Top -= offsetY;
				lblMultiDeleteLimit.Top -= offsetY;
				txtMultiDeleteLimit.Top -= offsetY;
			}
			else
			{
				// swap agent configuration with application migration
				Point location = cbFeatureAgentConfiguration.Location;
				// Three-way rotation: Agent Configuration takes Application Migration's slot,
				// Application Migration takes Condition Sets', and Condition Sets takes Agent
				// Configuration's old one.
				cbFeatureAgentConfiguration.Location = cbFeatureApplicationMigration.Location;
				cbFeatureApplicationMigration.Location = cbFeatureConditionSets.Location;
				cbFeatureConditionSets.Location = location;
			}
			// Kept false so validation during construction does not count as the
			// initial-configuration check made by Configure().
			initialConfigIsActive = false;
			// May show environment dialogs and set MustExit or an empty root path, both of which
			// the caller and the Shown handler react to.
			ReadSettings(interactive);
			// Set before validation so the stored path is shown even if the folder turns out
			// invalid.
			AmpersandHelper.Set(labelLocation, UnexpandedRootPath);

			// This causes some values to be populated if the path is valid
			ValidateSelectedPath(UnexpandedRootPath);
			// Done last so tooltips set during validation are included.
			toolTipWrapper.Install(this);
		}

		// Used only to validate a path
		private Settings(string thisIsJustAHack)
		{
			// Path-only instance: no registry read, no tooltips. rootPath stays null, so RootPath
			// returns null until a validation succeeds.
			InitializeComponent();
			DPIHelper.Initialize(this);

			// Forces ValidateSelectedPath to stop before the UI binding, which needs the
			// integration config this constructor leaves null.
			onlyValidatePath = true;
		}

		/// <summary>
		/// Each read builds and disposes a full non-interactive instance, which reads the registry
		/// and validates the stored root path. The value comes from the configuration's
		/// DisableFullGroupBrowseDialog when loaded, else the default.
		/// </summary>
		public static bool DisplayFullGroupBrowseDialog
		{
			get
			{
				using (Settings temp = GetSettingsForCurrentEnvironment())
				{
					// if no configuration is available, use default value
					return temp.configuration == null ? Config.DefaultDisplayFullGroupBrowseDialog : temp.configuration.DisableFullGroupBrowseDialog;
				}
			}
		}

		/// <summary>
		/// Same throwaway-instance lookup as above, falling back to the Config default when the
		/// stored folder did not validate.
		/// </summary>
		public static string GlobalAppV5Path
		{
			get
			{
				using (Settings temp = GetSettingsForCurrentEnvironment())
				{
					return temp.configuration == null ? Config.DefaultGlobalAppV5Path : temp.configuration.GlobalAppV5Path;
				}
			}
		}

		public static string UserAppV5Path
		{
			get
			{
				using (Settings temp = GetSettingsForCurrentEnvironment())
				{
					return temp.configuration == null ? Config.DefaultUserAppV5Path : temp.configuration.UserAppV5Path;
				}
			}
		}

		#region public properties
		/// <summary>
		/// Expansion happens on every read. For example, %SHARE%\cfg becomes the current value of
		/// SHARE followed by \cfg; a null field stays null instead of reaching
		/// ExpandEnvironmentVariables.
		/// </summary>
		public string RootPath
		{
			get
			{
				if (rootPath == null)
				{
					return null;
				}
				return Environment.ExpandEnvironmentVariables(rootPath);
			}
			// Private setter; external code changes the path only through the switch, validation
			// and integration methods.
			private set
			{
				rootPath = value;
			}
		}

		/// <summary>
		/// Raw stored value, used wherever the path is persisted or displayed so variable tokens
		/// survive.
		/// </summary>
		private string UnexpandedRootPath
		{
			get
			{
				return rootPath;
			}
		}

		/// <summary>
		/// Recomputed on each call, so it reflects the current folder state, not the state at load
		/// time.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return IsValidPath(RootPath);
			}
		}

		/// <summary>
		/// Set by ReadSettings when the single configured environment is invalid or the user
		/// cancels environment selection; the caller is expected to check it.
		/// </summary>
		public bool MustExit { get; private set; }

		public Environments.EnvironmentSettings EnvironmentSettings
		{
			get
			{
				return environmentSettings;
			}
		}

		public bool AppV5Support
		{
			get
			{
				// Each getter in this group returns false when no configuration is loaded instead
				// of throwing.
				return ((configuration == null) ? false : configuration.AppV5Support);
			}
		}


		public bool DownloadConfigTemplate
		{
			get
			{
				return ((configuration == null) ? false : configuration.DownloadConfigTemplate);
			}
		}

		public bool ProfileCleanupTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.ProfileCleanupTab);
			}
		}

		public bool PredefinedSettingsTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.PredefinedSettingsTab);
			}
		}

		public bool BackupsTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.BackupsTab);
			}
		}

		public bool DirectFlexTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.DirectFlexTab);
			}
		}

		public bool AdvancedTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.AdvancedTab);
			}
		}

		public bool ConditionsTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.ConditionsTab);
			}
		}

		public bool UserEnvironmentTab
		{
			get
			{
				return ((configuration == null) ? false : configuration.UserEnvironmentTab);
			}
		}

		public bool UserEnvironmentFeature
		{
			get
			{
				return ((configuration == null) ? false : configuration.UserEnvironmentFeature);
			}
		}

		public bool ComputerEnvironmentFeature
		{
			get
			{
				// Computer Environment, Application Migration and Agent Configuration also require
				// the enterprise edition. A true value in the file reads as false on other
				// editions.
				return ((configuration == null) ? false : (isEnterpriseEdition && configuration.ComputerEnvironmentFeature));
			}
		}

		public bool ConditionSetsFeature
		{
			get
			{
				return ((configuration == null) ? false : configuration.ConditionSetsFeature);
			}
		}

		public bool ApplicationMigrationFeature
		{
			get
			{
				return ((configuration == null) ? false : (isEnterpriseEdition && configuration.ApplicationMigrationFeature));
			}
		}

		public bool AgentConfigurationFeature
		{
			get
			{
				return ((configuration == null) ? false : (isEnterpriseEdition && configuration.AgentConfigurationFeature));
			}
		}

		public bool ShowConditions
		{
			get
			{
				return ((configuration == null) ? false : configuration.ShowConditions);
			}
		}

		public bool ShowComments
		{
			get
			{
				return ((configuration == null) ? false : configuration.ShowComments);
			}
		}

		public bool MultiDelete
		{
			get
			{
				return ((configuration == null) ? false : configuration.MultiDelete);
			}
		}

		public int MultiDeleteLimit
		{
			get
			{
				// 0 signals that no configuration is loaded; the numeric control itself never goes
				// below Config.MultiDeleteLimitMin.
				return configuration == null ? 0 : configuration.MultiDeleteLimit;
			}
		}

		public bool SiloSupport
		{
			get
			{
				return ((configuration == null) ? false : configuration.SiloSupport);
			}
		}

		public string GeneralPath
		{
			get
			{
				if (configuration == null)
				{
					return null;
				}
				else
				{
					// Legacy folders keep everything at the root, while the newer layout uses a
					// general subfolder.
					return configuration.LegacyMode ? RootPath : System.IO.Path.Combine(RootPath, "general");
				}
			}
		}

		// SilosPath is only available if both
		// - Silo support is enabled
		// - No legacy mode
		public string SilosPath
		{
			get
			{
				// Null in legacy mode, with silo support off, or without a configuration. The
				// silos folder is never combined with the root in those cases.
				if ((configuration == null) || (configuration.LegacyMode) || !configuration.SiloSupport)
				{
					return null;
				}
				else
				{
					return Path.Combine(RootPath, "silos");
				}
			}
		}

		public string AppV5Path
		{
			get
			{
				return (configuration == null) ? null : configuration.AppV5Path;
			}
		}

		/// <summary>
		/// Holds the environment key or description. When a single environment comes from policy it
		/// is not assigned here.
		/// </summary>
		public string SelectedEnvironment { get; internal set; }

		public bool EnvironmentsFromPolicy
		{
			get
			{
				return environmentSettings.FromPolicy;
			}
		}

		public int EnvironmentCount
		{
			get
			{
				// 0 when no environment settings exist, rather than touching a missing collection.
				return environmentSettings.HasSettings ? environmentSettings.Settings.Count : 0;
			}
		}

		/// <summary>
		/// These three are filled by ValidateSelectedPath on the interactive non-legacy path and
		/// updated by SaveSettings; instances built for other callers leave them at their defaults.
		/// </summary>
		public bool ChangelogToDisk { get; private set; }
		public int ChangelogMaxChanges { get; private set; }
		public bool ChangelogToEventLog { get; private set; }

		public bool VersionHistory
		{
			get
			{
				return (configuration == null) ? false : configuration.VersionHistory;
			}
		}

		public int MaxVersions
		{
			get
			{
				return (configuration == null) ? 0 : configuration.MaxVersions;
			}
		}

		/// <summary>
		/// A null (undetermined) setting counts as disabled.
		/// </summary>
		public bool WsOneUemIntegrationEnabled => wsOneUemIntegrationSetting.HasValue && wsOneUemIntegrationSetting.Value;

		#endregion public properties

		#region private methods

		// Checks that the path is valid
		private bool IsValidPath(string path)
		{
			// Unexpand before calling for correct validation result
			return Directory.Exists(Environment.ExpandEnvironmentVariables(path)) && (path.StartsWith(@"\\") || path.StartsWith("%") || WsOneUemIntegrationEnabled);
		}

		// Switch to different environment, return true if switch was performed (Configure Management Console)
		// Note that this method must never be called from other products - they will end in UI loop
		public bool SwitchEnvironment()
		{
			// Does nothing without configured environments. The loop re-shows the selection after
			// an invalid choice and exits on cancel.
			if (environmentSettings.HasSettings)
			{
				while (true)
				{
					using (Environments.SettingsSelection settingsSelection =
						new Environments.SettingsSelection(environmentSettings, RootPath))
					{
						// Choosing the environment that is already active counts as no switch, so
						// the method returns false without revalidating.
						if (settingsSelection.ShowDialog() == DialogResult.OK && SelectedEnvironment != settingsSelection.Description)
						{
							// Unlike the selection loop in ReadSettings, this loads the folder's
							// configuration too, so the form is fully rebound before the switch is
							// saved.
							if (ValidateSelectedPath(settingsSelection.Path))
							{
								RootPath = settingsSelection.Path;
								SelectedEnvironment = settingsSelection.Description;
								SaveRootPath();
								return true;
							}
							else
							{
								ShowEnvironmentErrorMessage(settingsSelection.Description, settingsSelection.Path, "Please select another environment.");
							}
						}
						else
						{
							break;
						}
					}
				}
			}
			return false;
		}

		// Read settings
		private void ReadSettings(bool interactive)
		{
			// Starting from an empty string means any failure below leaves an empty path, which
			// Settings_Shown treats as a fresh installation.
			RootPath = string.Empty;

			try
			{
				// The integration mode is checked first. When enabled, the root path is a local
				// folder and the registry RootPath is never read.
				ProcessWSOneIntegrationConfiguration();
				if (WsOneUemIntegrationEnabled)
				{
					ConfigureWSOneIntegration(true);
					return;
				}
				// A null result becomes an empty string so later comparisons with string.Empty
				// work.
				RootPath = Utilities.RegistryValueUpgrader("RootPath") ?? string.Empty;
			}
			catch
			{
				// Any exception in the integration or registry read is swallowed and leaves the
				// path as set so far.
				;   // Ignore
			}

			// Environment handling runs only for interactive instances. Integration mode never
			// reaches here because it returned above.
			if (interactive && environmentSettings.HasSettings)
			{
				// General settings from policy overrides everything else
				var settings = environmentSettings.Settings;
				// Single environment: used without asking. The foreach only extracts the one
				// entry, and its return ends the loop.
				if (settings.Count == 1)
				{
					foreach (KeyValuePair<string, string> setting in settings)
					{
						RootPath = setting.Value;
						SaveRootPath();

						if (!environmentSettings.FromPolicy)
						{
							SelectedEnvironment = setting.Key;
						}
						// The path is saved even when invalid. The user is told and the console is
						// marked to exit.
						if (!IsValidPath(RootPath))
						{
							ShowEnvironmentErrorMessage(SelectedEnvironment, RootPath, "Renvivan DEM Management Console will now exit.");
							MustExit = true;
						}
						return;
					}
				}
				else if (!string.IsNullOrEmpty(environmentSettings.Default))
				{
					// Default environment: a valid path ends here, while an invalid one falls
					// through to the selection loop after the message.
					RootPath = settings[environmentSettings.Default];
					SaveRootPath();
					SelectedEnvironment = environmentSettings.Default;
					if (IsValidPath(RootPath))
					{
						return;
					}
					else
					{
						ShowEnvironmentErrorMessage(SelectedEnvironment, RootPath, "Please select another environment.");
					}
				}
				// Repeats until a valid choice or cancel. Cancel clears the path and sets MustExit
				// so the caller can exit.
				while (true)
				{
					using (Environments.SettingsSelection settingsSelection =
						new Environments.SettingsSelection(environmentSettings, RootPath))
					{
						if (settingsSelection.ShowDialog() == DialogResult.OK)
						{
							// Only folder existence and the path form are checked here. The
							// constructor loads the configuration afterwards through
							// ValidateSelectedPath.
							if (IsValidPath(settingsSelection.Path))
							{
								RootPath = settingsSelection.Path;
								SelectedEnvironment = settingsSelection.Description;
								SaveRootPath();
								break;
							}
							else
							{
								ShowEnvironmentErrorMessage(settingsSelection.Description, settingsSelection.Path, "Please select another environment.");
							}
						}
						else
						{
							RootPath = string.Empty;
							MustExit = true;
							break;
						}
					}
				}
			}
		}

		private void ShowEnvironmentErrorMessage(string environment, string path, string additionalText)
		{
			string message;
			// For policy-defined environments the path is left out of the message.
			if (environmentSettings.FromPolicy)
			{
				message = $"Environment '{environment}' is configured incorrectly.\r\n\r\n{additionalText}";
			}
			else
			{
				message = $"Environment '{environment}' (with path '{path}') is configured incorrectly.\r\n\r\n{additionalText}";
			}
			MessageBox.Show(message, "Invalid Environment Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		// Save root path
		private bool SaveRootPath()
		{
			try
			{ 
				// Writes the unexpanded form. Any exception, such as missing registry rights,
				// yields false so SaveSettings can warn.
				Registry.SetValue(ManagementKey, "RootPath", UnexpandedRootPath, RegistryValueKind.String);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns a string because the Config setters take text. For example, an empty field with
		/// fallback 1 yields "1", while a shown value of 25 yields "25".
		/// </summary>
		private static string GetNumericValueOrFallback(KryptonNumericUpDown control, int fallbackValue)
		{
			// The "value" is empty if the "value" is outside of the range of permitted values (from when it was entered using the keyboard).
			// If the value is empty, return the fallback value
			return string.IsNullOrEmpty(control.NumericUpDown.Text)
				? fallbackValue.ToString()
				: control.Value.ToString();
		}

		// Sets the value of a KryptonNumericUpDown to the specified int value,
		// or ensures the text area has been refreshed if the value is unchanged
		private static void SetNumericValueOrRefreshText(KryptonNumericUpDown control, int value)
		{
			// Setting an unchanged Value would not redraw text that was blanked by out-of-range
			// typing, so the text is written directly.
			if (control.Value == (decimal)value)
			{
				// Makes sure that specified default value is both set and visible
				control.NumericUpDown.Text = value.ToString();
				return;
			}
			// Assigning a different value updates both the value and the displayed text.
			control.Value = (decimal)value;
		}

		// Save settings to registry
		private void SaveSettings()
		{
			// The root path is not persisted in integration mode because it points at a locally
			// generated folder.
			if (!WsOneUemIntegrationEnabled && !SaveRootPath())
			{
				MessageBox.Show("The settings could not be saved. Please check the registry permissions.",
								"Error saving settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Without a loaded configuration nothing else is saved, including the integration
			// checkbox change.
			if (configuration != null)
			{
				// Tag holds the checkbox state captured at load time, set under the same
				// not-policy condition. Only an actual change is written, to the Pending value,
				// which ApplyPendingWsOneUemIntegrationChange applies on the next launch.
				if (!wsoneIntegrationConfig.IsEnforcedThroughPolicy && ((bool)cbWsOneUem.Tag != cbWsOneUem.Checked))
				{
					WriteWsOneUemIntegrationConfigurationValue(@"Workspace ONE UEM Integration Pending", cbWsOneUem.Checked);
					MessageBox.Show(
						"The changed 'Workspace ONE UEM Integration' setting will take effect the next time the Management Console is launched.",
						"Renvivan Dynamic Environment Manager",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				// Version history and changelog exist only in the newer folder layout, so legacy
				// configurations keep their stored values.
				if (!configuration.LegacyMode) // Legacy mode is always silo support false, 1.6 mode is never legacy
				{
					configuration.VersionHistory = cbVersionHistory.Checked;
					// Use the fallback value if the field is empty.
					configuration.SetMaxVersions(GetNumericValueOrFallback(txtMaxVersions, Config.VersionHistoryCountMin));

					// Changelog settings
					ChangelogPolicySettings changelogPolicySettings = new ChangelogPolicySettings();
					// Values defined by Group Policy are not written to the file, so the disabled
					// checkbox has no effect there.
					if (!changelogPolicySettings.LogToDisk.HasValue)
					{
						ChangelogToDisk = configuration.ChangelogDisk = cbChangelogDisk.Checked;
					}
					if (!changelogPolicySettings.LogToEventLog.HasValue)
					{
						// The event-log toggle itself is logged before the new value replaces the
						// old one.
						if (ChangelogToEventLog != cbChangelogEventlog.Checked)
						{
							Changelog.LogConfigurationChange(cbChangelogEventlog.Checked, RootPath);
						}
						ChangelogToEventLog = configuration.ChangelogEventLog = cbChangelogEventlog.Checked;
					}
				}

				configuration.AppV5Support = cbAppV5.Checked;
				configuration.SiloSupport = cbSilo.Checked;
				configuration.AdvancedTab = cbAdvanced.Checked;
				configuration.DirectFlexTab = cbDirectFlex.Checked;
				configuration.BackupsTab = cbBackups.Checked;
				configuration.PredefinedSettingsTab = cbPredefinedSettings.Checked;
				configuration.ProfileCleanupTab = cbProfileCleanup.Checked;
				configuration.UserEnvironmentTab = cbUserEnvironment.Checked;
				configuration.ConditionsTab = cbConditions.Checked;
				configuration.DownloadConfigTemplate = cbDownloadConfigTemplate.Checked;
				configuration.UserEnvironmentFeature = cbFeatureUserEnvironment.Checked;
				configuration.ComputerEnvironmentFeature = cbFeatureComputerEnvironment.Checked;
				configuration.ConditionSetsFeature = cbFeatureConditionSets.Checked;
				configuration.ApplicationMigrationFeature = cbFeatureApplicationMigration.Checked;
				configuration.AgentConfigurationFeature = cbFeatureAgentConfiguration.Checked;
				configuration.ShowConditions = cbShowConditions.Checked;
				configuration.ShowComments = cbShowComments.Checked;
				configuration.MultiDelete = cbMultiDelete.Checked;
				// Falls back to the minimum limit when the field was left blank.
				configuration.SetMultiDeleteLimit(GetNumericValueOrFallback(txtMultiDeleteLimit, Config.MultiDeleteLimitMin));
				configuration.AppV5Path = textAppV5path.Text;
				// Written once after every property is set.
				configuration.Save();

				// Enabling silo support here creates the silos folder immediately, since SilosPath
				// is non-null only in this same case.
				if (!configuration.LegacyMode && configuration.SiloSupport)
				{
					// Silo support is not available in legacy mode
					Utilities.CreateFolderIfNecessary(SilosPath);
				}
			}
		}

		/// <summary>
		/// Shared by all five OK buttons, and also called directly by Settings_Shown to accept the
		/// dialog automatically.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// These are stored in the files located in selected folder
			SaveSettings();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnChange_Click(object sender, EventArgs e)
		{
			// The browser starts at the unexpanded path; its result may be swapped for the parent
			// folder below.
			using (ShareBrowser shareBrowser = new ShareBrowser())
			{
				shareBrowser.Path = UnexpandedRootPath;
				if (shareBrowser.ShowDialog() == DialogResult.OK)
				{
					// The result is ignored. On failure the previously loaded configuration and
					// path stay in effect.
					ValidateSelectedPath(GetPathOrParentPath(shareBrowser.Path));
				}
			}
		}

		/// <summary>
		/// For input \\srv\share\general\ the path is trimmed to \\srv\share\general, and the leaf
		/// "general" points to the parent \\srv\share. A legacy config there returns the parent
		/// silently. A non-legacy config returns it with a notice when the general folder exists
		/// and either silos exists or silo support is off. Anything else returns the trimmed input.
		/// </summary>
		public static string GetPathOrParentPath(string path)
		{
			// If the path ends in \general or \silos and there is a
			// configuration file in the parent folder, use the parent folder instead.
			path = path.TrimEnd('\\').Trim();
			string leafFolder = Path.GetFileName(path);
			if ((string.Compare(leafFolder, "general", true) == 0) || (string.Compare(leafFolder, "silos", true) == 0))
			{
				string parent = Path.GetDirectoryName(path);
				// The config is read from the expanded parent, but the unexpanded parent is
				// returned so variable tokens survive.
				string expandedParent = Environment.ExpandEnvironmentVariables(parent);
				Config configuration = new Config(expandedParent);
				if (configuration.IsValid)
				{
					if (configuration.LegacyMode)
					{
						return parent;
					}
					else if (configuration.LegacyMode ||
						(Directory.Exists(System.IO.Path.Combine(expandedParent, "general")) &&
						(Directory.Exists(System.IO.Path.Combine(expandedParent, "silos")) || !(configuration.SiloSupport))))
					{
						MessageBox.Show(string.Format("Found a valid configuration file in the parent folder of the selected folder.\n\nUsing parent folder ('{0}') instead.", parent),
							"Using parent folder", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return parent;
					}
				}
			}
			return path;
		}

		// Checks the selected path and enables/disables the OK button
		private bool ValidateSelectedPath(string unexpandedPath)
		{
			// The expanded form is used for file access, while the unexpanded argument is what
			// gets stored.
			string path = Environment.ExpandEnvironmentVariables(unexpandedPath);
			try
			{
				// This validation only checks for the most recent apps on the share.
				// In legacy mode, there may exist 1.5 settings as well, so decide
				// based on either 1.6 valid configuration file or an INI file.
				if (IsValidPath(path))
				{
					// Loads the config file from the folder.
					Config configuration = new Config(path);
					if (initialConfigIsActive)
					{
						// Captured before the reset below, so Settings_Shown can tell a
						// pre-existing valid config from a freshly created one.
						initialConfigIsValid = configuration.IsValid;
					}
					// An invalid or missing file is replaced by defaults and saved. Any *.ini file
					// marks the folder as legacy. A failed save returns false before any state
					// changes.
					if (!configuration.IsValid)
					{
						configuration.Reset();
						configuration.LegacyMode = ContainsIniFile(path, true);
						if (!configuration.Save())
						{
							return false;
						}
					}
					// The newer layout needs the general folder, and the silos folder when silo
					// support is on; these are created if missing.
					if (!configuration.LegacyMode)
					{
						Utilities.CreateFolderIfNecessary(Path.Combine(path, "general"));
						if (configuration.SiloSupport)
						{
							Utilities.CreateFolderIfNecessary(Path.Combine(path, "silos"));
						}
					}

					try
					{
						// Suppresses UpdateControlVisibility while the label and checkboxes
						// change; the finally block restores it on every exit.
						initializing = true;

						ShowLegacyInformation(configuration.LegacyMode, path);

						// The path and configuration are committed only after loading and saving
						// succeeded.
						RootPath = unexpandedPath;
						AmpersandHelper.Set(labelLocation, UnexpandedRootPath);
						this.configuration = configuration;
						// Validate-only instances stop here. The finally block still clears
						// initializing.
						if (onlyValidatePath)
						{
							return true;
						}
						cbAppV5.Checked = this.configuration.AppV5Support;
						cbSilo.Checked = this.configuration.SiloSupport;
						cbAdvanced.Checked = this.configuration.AdvancedTab;
						cbDirectFlex.Checked = this.configuration.DirectFlexTab;
						cbBackups.Checked = this.configuration.BackupsTab;
						cbPredefinedSettings.Checked = this.configuration.PredefinedSettingsTab;
						cbProfileCleanup.Checked = this.configuration.ProfileCleanupTab;
						cbUserEnvironment.Checked = this.configuration.UserEnvironmentTab;
						cbConditions.Checked = this.configuration.ConditionsTab;
						cbDownloadConfigTemplate.Checked = this.configuration.DownloadConfigTemplate;
						cbFeatureApplicationMigration.Checked = this.configuration.ApplicationMigrationFeature;
						cbFeatureAgentConfiguration.Checked = this.configuration.AgentConfigurationFeature;
						cbFeatureConditionSets.Checked = this.configuration.ConditionSetsFeature;
						cbFeatureComputerEnvironment.Checked = this.configuration.ComputerEnvironmentFeature;
						cbFeatureUserEnvironment.Checked = this.configuration.UserEnvironmentFeature;
						cbShowConditions.Checked = this.configuration.ShowConditions;
						cbShowComments.Checked = this.configuration.ShowComments;
						cbMultiDelete.Checked = this.configuration.MultiDelete;
						// Uses the helper so the text is visible even when the stored value equals
						// the control's current value.
						SetNumericValueOrRefreshText(txtMultiDeleteLimit, this.configuration.MultiDeleteLimit);
						txtMultiDeleteLimit.Enabled = cbMultiDelete.Checked;
						textAppV5path.Text = this.configuration.AppV5Path;

						// Populate navigation pages based on settings
						navigator.Pages.Clear();
						// Pages are rebuilt on each validation. Version History appears only in
						// non-legacy mode and Integration only when not policy-enforced; CEIP is
						// always added last.
						navigator.Pages.Add(pageLocation);
						navigator.Pages.Add(pageAppV);
						if (!configuration.LegacyMode)
						{
							// 1.6 general folder
							navigator.Pages.Add(pageVersionHistory);

							// Changelog settings
							ChangelogPolicySettings changelogPolicySettings = new ChangelogPolicySettings();
							// The assignment inside the condition enables the checkbox exactly
							// when policy does not define disk logging, and the branch follows
							// that same value.
							if (cbChangelogDisk.Enabled = (!changelogPolicySettings.LogToDisk.HasValue))
							{
								// Config File: Log changes to disk (policy config is preferred)
								cbChangelogDisk.Checked = ChangelogToDisk = configuration.ChangelogDisk;
								ChangelogMaxChanges = DefaultChangelogMaxChanges;

								toolTipWrapper.Clear(cbChangelogDisk);
							}
							else
							{
								// Policy Config: Log changes to disk
								cbChangelogDisk.Checked = ChangelogToDisk = changelogPolicySettings.LogToDisk.Value;
								ChangelogMaxChanges = changelogPolicySettings.MaxDiskChanges;

								string toolTipMsg = "This setting is configured through Group Policy";
								// A policy limit of 500 appends ", with the maximum number of
								// changes per configuration file set to 500"; the default of 1000
								// adds nothing.
								if (ChangelogToDisk && (ChangelogMaxChanges != DefaultChangelogMaxChanges))
								{
									toolTipMsg += $", with the maximum number of changes per configuration file set to {ChangelogMaxChanges}";
								}
								toolTipWrapper.Set(cbChangelogDisk, toolTipMsg);
							}
							if (cbChangelogEventlog.Enabled = (!changelogPolicySettings.LogToEventLog.HasValue))
							{
								// Configuration File: Log changes to event log (policy config is preferred)
								cbChangelogEventlog.Checked = ChangelogToEventLog = configuration.ChangelogEventLog;

								toolTipWrapper.Clear(cbChangelogEventlog);
							}
							else
							{
								// GPO Config: Log changes to event log
								cbChangelogEventlog.Checked = ChangelogToEventLog = changelogPolicySettings.LogToEventLog.Value;

								toolTipWrapper.Set(cbChangelogEventlog, "This setting is configured through Group Policy");
							}

							// Set before the version-history branch so the field shows the stored
							// value even when that branch disables it.
							SetNumericValueOrRefreshText(txtMaxVersions, configuration.MaxVersions);
							
							// Policy-enforced disk logging forces version history off, and the
							// deletion button is disabled with an explanatory tooltip.
							if (changelogPolicySettings.LogToDisk == true)
							{
								// Versioning has to be set to 0 if changelog to disk is enabled
								cbVersionHistory.Enabled = btnDeleteVersionHistory.Enabled = false;
								// Uncheck the checkbox
								cbVersionHistory.Checked = false;
								toolTipWrapper.Set(cbVersionHistory, "This feature is not available because 'Changelog: Log changes to disk' is enabled through Group Policy.");
								toolTipWrapper.Set(btnDeleteVersionHistory, "This feature is not available because 'Changelog: Log changes to disk' is enabled through Group Policy.");
							}
							else 
							{
								// Versioning setting from config file
								cbVersionHistory.Checked = configuration.VersionHistory; 
								// Attached after the initial Checked assignment so loading a
								// stored value does not trigger the confirmation prompt.
								cbVersionHistory.CheckedChanged += (_, __) => HandleConfigFileVersionHistoryChange();
								HandleChangelogAndVersionHistoryDependencies();
							}
						}
						// Only reached on interactive instances, where the integration config is
						// non-null.
						if (!wsoneIntegrationConfig.IsEnforcedThroughPolicy)
						{
							navigator.Pages.Add(pageIntegration);
							if (wsOneUemIntegrationSetting.HasValue)
							{
								cbWsOneUem.Checked = wsOneUemIntegrationSetting.Value;
								// Ephemeral mode locks the checkbox because the command-line value
								// wins over the UI.
								if (wsoneIntegrationConfig.IsModeEphemeral)
								{
									// Cannot change, command-line argument overrides UI
									cbWsOneUem.Enabled = false;
									toolTipWrapper.Set(cbWsOneUem, @"Controlled by command-line argument.");
								}
							}
							else
							{
								cbWsOneUem.Checked = false;
							}
							// Snapshot compared by SaveSettings to detect a user change.
							cbWsOneUem.Tag = cbWsOneUem.Checked;
						}
						// Reads the share id from GeneralPath, which needs the configuration
						// assigned above.
						UpdateCeipControl();
						navigator.Pages.Add(pageCeip);
					}
					finally
					{
						initializing = false;
					}

					// Runs after initializing is cleared, so the OK buttons and dependent controls
					// reflect the new configuration.
					UpdateControlVisibility(null, null);

					return true;
				}
			}
			catch (Exception ex)
			{
				// Any failure during loading, folder creation or binding is reported and the
				// method returns false.
				MessageBox.Show(string.Format("Error validating settings for folder '{0}'.\n\n(Error: '{1}'.)", path, ex.Message),
							"Error validating settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		// Multi-delete "Delete Limit"
		private void CbMultiDelete_CheckedChanged(object sender, EventArgs e)
		{
			// Keeps the limit field usable only while multi-select delete is on.
			txtMultiDeleteLimit.Enabled = cbMultiDelete.Checked;
		}

		// Shows the panel for legacy mode
		private void ShowLegacyInformation(bool show, string path)
		{
			// The legacy panel shows only for legacy configurations.
			groupLegacyMode.Visible = show;
			if (show)
			{
				bool hasIniFile = ContainsIniFile(path, true);
				// Upgrade stays disabled while old *.ini files remain in the folder tree.
				btnLegacyUpgrade.Enabled = !hasIniFile;
			}
		}

		// Detect 1.5 legacy mode - any *.ini file is the definite indicator
		private static bool ContainsIniFile(string path, bool firstLevel)
		{
			// Checks a folder and its subfolders recursively, ignoring Explorer desktop.ini files.
			// At the top level the general and silos folders are skipped, so root\a\b\x.ini
			// returns true but root\general\x.ini does not.
			DirectoryInfo di = new DirectoryInfo(path);
			// Check for .ini files in root folder
			foreach (FileInfo fi in di.GetFiles("*.ini"))
			{
				if (!Utilities.IsFileExplorerDesktopIniFile(fi))
				{
					return true;
				}
			}
			// Then check subfolders
			string[] subDirs = Directory.GetDirectories(path);
			foreach (string subDir in subDirs)
			{
				// Only the root's own general and silos folders are skipped. Deeper folders with
				// those names are still scanned, because recursion passes false.
				if (firstLevel)
				{
					string leafFolder = Path.GetFileName(subDir);
					// Skip new 1.6 share root folder (general/silos)
					if ((string.Compare(leafFolder, "general", true) == 0) ||
						(string.Compare(leafFolder, "silos", true) == 0))
					{
						continue;
					}
				}
				if (ContainsIniFile(subDir, false))
				{
					return true;
				}
			}
			return false;
		}

		// Updates the control visibility based on the selected file share
		private void UpdateControlVisibility(object sender, EventArgs e)
		{
			// No-op while controls are being populated, so intermediate states are not acted on.
			if (!initializing)
			{
				// Only the OK buttons on the first two pages follow IsValid; the other pages' OK
				// buttons are left as they are.
				btnOK.Enabled = btnOK2.Enabled = IsValid;

				if (configuration == null)
				{
					// Without a configuration, silo and AppV5 support are cleared and silo support
					// is locked.
					cbSilo.Checked = cbSilo.Enabled = cbAppV5.Checked = false;
				}
				else
				{
					cbSilo.Enabled = !configuration.LegacyMode;
				}
				if (cbSilo.Enabled)
				{
					toolTipWrapper.Clear(cbSilo);
				}
				else
				{
					toolTipWrapper.Set(cbSilo, "Silo support is not available in legacy mode");
				}

				// The AppV5 path field and browse button work only while AppV5 support is checked.
				textAppV5path.Enabled = btnBrowseAppV5path.Enabled = cbAppV5.Checked;
			}
		}

		/// <summary>
		/// Runs once the form is displayed, still transparent when opened via Configure. It
		/// re-reads the integration mode, then handles an empty root path as a fresh install and
		/// resolves an invalid one. It may accept or close the dialog before revealing it.
		/// </summary>
		private void Settings_Shown(object sender, EventArgs e)
		{
			bool integrationContinuation = false;
			bool useWSOne = ProcessWSOneIntegrationConfiguration();
			if (UnexpandedRootPath == string.Empty)
			{
				if (useWSOne)
				{
					integrationContinuation = WsOneUemIntegrationEnabled;
					// Persistent or policy-enforced modes set up the local folder now. A failure
					// closes the form.
					if ((wsoneIntegrationConfig.IsEnforcedThroughPolicy || !wsoneIntegrationConfig.IsModeEphemeral) && !ConfigureWSOneIntegration(integrationContinuation))
					{
						Close();
						return;
					}
				}
				else
				{
					// RootPath not configured (fresh installation)
					var result = MessageBox.Show(
						"Do you want to activate Workspace ONE UEM integration?\r\n\r\nYou can change this later in the Management Console settings.", 
						"Renvivan Dynamic Environment Manager", 
						MessageBoxButtons.YesNoCancel, 
						MessageBoxIcon.Question, 
						MessageBoxDefaultButton.Button3);
					// Yes enables integration and No records it as disabled; both continue, while
					// Cancel closes the form.
					integrationContinuation = result == DialogResult.Yes;
					if (result == DialogResult.Cancel || !ConfigureWSOneIntegration(integrationContinuation))
					{
						Close();
						return;
					}
				}

			}

			// An invalid stored path in integration mode gets one retry with a fresh local folder.
			// Otherwise the user is sent to the folder browser.
			if (!ValidateSelectedPath(UnexpandedRootPath))
			{
				if (WsOneUemIntegrationEnabled)
				{
					if (ConfigureWSOneIntegration(true) && ValidateSelectedPath(UnexpandedRootPath))
					{
						btnOK_Click(null, null);
						return;
					}
					Close();
					return;
				}
				else
				{
					btnChange_Click(null, null);
					// During Configure, a folder still invalid after browsing closes the form.
					if (initialConfigIsActive && !ValidateSelectedPath(UnexpandedRootPath))
					{
						Close();
						return;
					}
					// Auto-accepts when the last validation during Configure found an
					// already-valid config file, so no page needs review.
					if (initialConfigIsActive && initialConfigIsValid)
					{
						btnOK_Click(null, null);
						return;
					}
				}
			}
			else if (integrationContinuation)
			{
				// Auto-accepts after the integration prompt, since the valid local folder needs no
				// further input.
				btnOK_Click(null, null);
				return;
			}


			// Only reached when the form stays open, so the layout is adjusted and then revealed
			// by restoring opacity.
			HandleLocationControls();
			navigator.SelectedPage = pageLocation;
			Opacity = 1;
		}

		/// <summary>
		/// In integration mode the Location group is hidden and the two groups below shift up by
		/// its height plus the gap. The Visible check keeps a second call from shifting them again.
		/// </summary>
		private void HandleLocationControls()
		{
			if (WsOneUemIntegrationEnabled && groupBoxLocation.Visible)
			{
				var heightDiff = (groupBoxPersonalizationFeatures.Top - groupBoxLocation.Top);
				groupBoxPersonalizationFeatures.Top -= heightDiff;
				groupBoxAdditionalFeatures.Top -= heightDiff;
				groupBoxLocation.Visible = false;
				return;
			}

			// With configured environments the path can only change through environment selection.
			if (environmentSettings.HasSettings)
			{
				btnChange.Enabled = false;
				toolTipWrapper.Set(btnChange, "Changing the path is not possible when environments are configured");
			}
			else
			{
				toolTipWrapper.Clear(btnChange);
			}
		}

		// Upgrade legacy mode to non-legacy mode
		private void btnLegacyUpgrade_Click(object sender, EventArgs e)
		{
			// The flag is changed on the loaded configuration and saved immediately, not on OK.
			configuration.LegacyMode = false;
			if (configuration.Save())
			{
				ShowLegacyInformation(false, null);
				UpdateControlVisibility(null, null);
			}
		}

		// Needed to give an action to the added KryptonPage
		private void navigator_Selected(object sender, KryptonPageEventArgs e)
		{
			// if control collection has control, put focus to the first one
			System.Windows.Forms.Control.ControlCollection controlCollection = e.Item.Controls;
			// Focuses the first child control of the selected page, if it has one.
			if (controlCollection.Count > 0)
				controlCollection[0].Focus();
		}

		/// <summary>
		/// The flag is set only for the modal session, and the finally block clears it even if
		/// ShowDialog throws. Returns true only when the dialog ends with OK.
		/// </summary>
		public bool Configure()
		{
			try
			{
				initialConfigIsActive = true;
				// The configuration form might be displayed before it is really finished loading,
				// hide it initially.
				Opacity = 0;
				// Opacity 0 keeps the form invisible until Settings_Shown decides whether to
				// close, auto-accept or reveal it.
				return ShowDialog() == DialogResult.OK;
			}
			finally
			{
				initialConfigIsActive = false;
			}
		}

		// Sets the folder path for App-V packages
		private void btnBrowseAppV5path_Click(object sender, EventArgs e)
		{
			// The browse result replaces the text. Its behaviour on cancel is up to
			// Utilities.BrowseForFolder.
			textAppV5path.Text = Utilities.BrowseForFolder(textAppV5path.Text, "Please select the location of the App-V package (.APPV) files");
		}
		#endregion private methods

		#region workspace one integration
		/// <summary>
		/// A policy or explicit mode value wins. Otherwise the registry DWORD decides, where 1
		/// means enabled. A missing value makes the int cast throw, which is swallowed and leaves
		/// the setting unchanged. Returns whether a mode is now known.
		/// </summary>
		private bool ProcessWSOneIntegrationConfiguration()
		{
			if (wsoneIntegrationConfig == null)
			{
				return false;
			}

			if (wsoneIntegrationConfig.IsEnforcedThroughPolicy || wsoneIntegrationConfig.IsModeDefined)
			{
				wsOneUemIntegrationSetting = wsoneIntegrationConfig.IntegrationMode;
			}
			else
			{
				try
				{
					object setting = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console", "Workspace ONE UEM Integration", null);
					wsOneUemIntegrationSetting = (int)setting == 1;
				}
				catch
				{
				}
			}

			return wsOneUemIntegrationSetting.HasValue;
		}

		/// <summary>
		/// Records the choice and persists it unless the mode is ephemeral. Enabling also creates a
		/// local config folder and points RootPath at it. Disabling returns true without touching
		/// the path.
		/// </summary>
		private bool ConfigureWSOneIntegration(bool integrationEnabled)
		{
			if (wsoneIntegrationConfig == null)
			{
				return false;
			}

			wsOneUemIntegrationSetting = integrationEnabled;

			if (!wsoneIntegrationConfig.IsModeEphemeral)
			{
				SaveWSOneIntegrationConfiguration();
			}

			if (integrationEnabled)
			{
				string generalPath = CreateDemConfigFolder();
				if (generalPath == null)
				{
					MessageBox.Show("Unable to create local folder for DEM Config Profile." + Environment.NewLine + Environment.NewLine + @"Management Console will now exit.",
						@"Renvivan Dynamic Environment Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				RootPath = generalPath;
			}

			return true;
		}

		/// <summary>
		/// Creates the folder under the user's temporary directory. Callers treat a null result as
		/// failure.
		/// </summary>
		private static string CreateDemConfigFolder()
		{
			return FolderManagement.CreateDemConfigFolder(Path.GetTempPath());
		}

		/// <summary>
		/// Keeps the old RootPath when creation fails.
		/// </summary>
		public bool RecreateDemConfigFolder()
		{
			string generalPath = CreateDemConfigFolder();
			if (generalPath != null)
			{
				RootPath = generalPath;
			}

			return generalPath != null;
		}

		// Used to refresh config settings so the latest values can be applied
		// without needing to re-validate the root path (for example, after
		// adding a new data share to Workspace ONE)
		public bool ReReadConfiguration()
		{
			// Revalidates the current path, rebinding every control and page from the file.
			return ValidateSelectedPath(UnexpandedRootPath);
		}

		private void SaveWSOneIntegrationConfiguration()
		{
			// An undetermined mode is never written.
			if (wsOneUemIntegrationSetting.HasValue)
			{
				WriteWsOneUemIntegrationConfigurationValue("Workspace ONE UEM Integration", wsOneUemIntegrationSetting.Value);
			}
		}

		public static void WriteWsOneUemIntegrationConfigurationValue(string valueName, bool integrationEnabled)
		{
			try
			{
				// Stored as DWORD 1 or 0, matching the reader in
				// ProcessWSOneIntegrationConfiguration; write errors are ignored.
				Registry.SetValue(ManagementKey, valueName, integrationEnabled ? 1 : 0, RegistryValueKind.DWord);
			}
			catch
			{
				// Ignore
			}
		}

		/// <summary>
		/// Without a Pending value, the cast throws and nothing changes. Otherwise the pending
		/// state becomes the active one, enabling also drops the stored RootPath, and the Pending
		/// value is deleted so the change applies once.
		/// </summary>
		public static void ApplyPendingWsOneUemIntegrationChange()
		{
			try
			{

				bool pendingIntegrationChange = (int)Registry.GetValue(ManagementKey, "Workspace ONE UEM Integration Pending", null) == 1;
				WriteWsOneUemIntegrationConfigurationValue("Workspace ONE UEM Integration", pendingIntegrationChange);
				if (pendingIntegrationChange)
				{
					RemoveRootPathConfigurationValue();
				}

				// The hive prefix is cut off because OpenSubKey is already relative to
				// HKEY_CURRENT_USER.
				using (RegistryKey demSettings = Registry.CurrentUser.OpenSubKey(ManagementKey.Substring(ManagementKey.IndexOf('\\') + 1), true))
				{
					demSettings.DeleteValue("Workspace ONE UEM Integration Pending");
				}
			}
			catch
			{
				;   // Ignore
			}
		}

		public static void RemoveRootPathConfigurationValue()
		{
			try
			{
				// Any failure, including a missing key or value, is ignored.
				using (RegistryKey demSettings = Registry.CurrentUser.OpenSubKey(ManagementKey.Substring(ManagementKey.IndexOf('\\') + 1), true))
				{
					demSettings.DeleteValue("RootPath");
				}
			}
			catch
			{
				;   // Ignore
			}
		}

		#endregion workspace one integration

		#region CEIP
		private void btnModifyCeip_Click(object sender, EventArgs e)
		{
			// The label and flag are refreshed only if the prompt reports an accepted change.
			if (CeipOptIn.PromptForParticipation(GeneralPath))
			{
				// hasChanged holds the participation state from before the prompt; a different
				// refreshed state triggers the notice.
				bool hasChanged = optedInToCeip;
				if (UpdateCeipControl() != hasChanged)
				{
					MessageBox.Show("The changed 'Renvivan CEIP participation' setting will fully take effect the next time the Management Console is launched.",
						"Renvivan Dynamic Environment Manager",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

		}

		private bool UpdateCeipControl()
		{
			// Participation means a non-empty share id exists for the general folder.
			optedInToCeip = !string.IsNullOrEmpty(CeipOptIn.GetConfigShareId(GeneralPath, true));
			// Produces either "Participating in ..." or "Not participating in ..." by swapping
			// only the first letters.
			labelCeipParticipation.Text = $"{(optedInToCeip ? "P" : "Not p")}articipating in Renvivan CEIP";
			return optedInToCeip;
		}
		#endregion CEIP

		// Called when the version history is changed
		private void HandleConfigFileVersionHistoryChange()
		{
			// Declining the prompt unchecks the box, which raises CheckedChanged again. That
			// nested pass sees the box unchecked, skips the prompt and applies the dependencies,
			// and the outer pass then applies them once more.
			if (cbVersionHistory.Checked && cbChangelogDisk.Checked)
			{
				if (MessageBox.Show(
						"Enabling version history will disable the 'Log changes to disk' option.",
						"Disable 'Log changes to disk'?",
						MessageBoxButtons.OKCancel) != DialogResult.OK)
				{
					cbVersionHistory.Checked = false;	// User won't disable the 'Log changes to disk' option 
				}
			}
			HandleChangelogAndVersionHistoryDependencies();
		}

		// Handles the dependency between changelog and version history
		private void HandleChangelogAndVersionHistoryDependencies()
		{
			// Note that if it is set through Group Policy (ChangelogPolicySettings.LogToDisk == false), the UI and the config file handle it itself.
			if (!new ChangelogPolicySettings().LogToDisk.HasValue)
			{
				// Version history and disk logging are mutually exclusive when the file decides.
				// Checking history clears and locks disk logging.
				if (cbVersionHistory.Checked)
				{
					// Versioning
					cbChangelogDisk.Checked = cbChangelogDisk.Enabled = false;
					toolTipWrapper.Set(cbChangelogDisk, "This feature is not available when version history is enabled");
				}
				else
				{
					// No versioning
					cbChangelogDisk.Enabled = true;
					toolTipWrapper.Clear(cbChangelogDisk);
				}
			}
			// History can be deleted only while it is off, and the version count is editable only
			// while it is on.
			btnDeleteVersionHistory.Enabled = !cbVersionHistory.Checked;
			txtMaxVersions.Enabled = cbVersionHistory.Checked;
		}

		// Called when the user wants to delete all versions
		private void btnDeleteVersionHistory_Click(object sender, EventArgs e)
		{
			try
			{
				// Default button is No. The stored unexpanded path is passed on, and deletion
				// errors are shown, not thrown.
				if (MessageBox.Show("Are you sure you want to delete all the version history?", "Delete Version History",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					// Call version control with path. Works even if there are no files inside.
					FileVersionDeleter.DeleteAllVersioningHistory(rootPath);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error deleting version history.\r\n\r\n{0}", ex.Message), "Error deleting", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region designer
		/// <summary>
		/// Releases designer components before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. It creates every control, sets the numeric ranges from Config limits
		/// and wires handlers. All OK buttons call btnOK_Click, and cancel buttons close through
		/// DialogResult.Cancel. The label text change and AppV5 checkbox call
		/// UpdateControlVisibility. Navigator pages added here are later cleared and rebuilt by
		/// ValidateSelectedPath.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			kryptonManager = new KryptonManager(components);
			kryptonPanel = new KryptonPanel();
			navigator = new KryptonNavigator();
			pageLocation = new KryptonPage();
			kryptonPanel2 = new KryptonPanel();
			btnOK3 = new KryptonButton();
			btnCancel3 = new KryptonButton();
			groupBoxAdditionalFeatures = new WinFormHelpers.KryptonGroupBox();
			cbFeatureApplicationMigration = new KryptonCheckBox();
			cbFeatureAgentConfiguration = new KryptonCheckBox();
			cbFeatureConditionSets = new KryptonCheckBox();
			cbFeatureUserEnvironment = new KryptonCheckBox();
			panelSeparator = new KryptonPanel();
			cbShowConditions = new KryptonCheckBox();
			cbShowComments = new KryptonCheckBox();
			groupBoxPersonalizationFeatures = new WinFormHelpers.KryptonGroupBox();
			cbSilo = new KryptonCheckBox();
			cbUserEnvironment = new KryptonCheckBox();
			cbConditions = new KryptonCheckBox();
			cbDirectFlex = new KryptonCheckBox();
			cbAdvanced = new KryptonCheckBox();
			cbBackups = new KryptonCheckBox();
			cbPredefinedSettings = new KryptonCheckBox();
			cbDownloadConfigTemplate = new KryptonCheckBox();
			cbProfileCleanup = new KryptonCheckBox();
			btnOK = new KryptonButton();
			btnCancel = new KryptonButton();
			groupLegacyMode = new WinFormHelpers.KryptonGroupBox();
			labelLegacyManual = new KryptonLabel();
			kryptonLabel1 = new KryptonLabel();
			btnLegacyUpgrade = new KryptonButton();
			groupBoxLocation = new WinFormHelpers.KryptonGroupBox();
			labelLocation = new KryptonLabel();
			btnChange = new KryptonButton();
			pageAppV = new KryptonPage();
			kryptonPanel1 = new KryptonPanel();
			kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
			kryptonLabel11 = new KryptonLabel();
			btnBrowseAppV5path = new KryptonButton();
			textAppV5path = new KryptonTextBox();
			cbAppV5 = new KryptonCheckBox();
			kryptonLabel15 = new KryptonLabel();
			btnOK2 = new KryptonButton();
			btnCancel2 = new KryptonButton();
			pageVersionHistory = new KryptonPage();
			groupBoxVersionHistory = new WinFormHelpers.KryptonGroupBox();
			cbVersionHistory = new KryptonCheckBox();
			txtMaxVersions = new KryptonNumericUpDown();
			kryptonLabel2 = new KryptonLabel();
			btnDeleteVersionHistory = new KryptonButton();
			groupBoxChangelog = new WinFormHelpers.KryptonGroupBox();
			panelChangelog = new KryptonPanel();
			cbChangelogDisk = new KryptonCheckBox();
			cbChangelogEventlog = new KryptonCheckBox();
			cbFeatureComputerEnvironment = new KryptonCheckBox();
			pageIntegration = new KryptonPage();
			panelIntegration = new KryptonPanel();
			btnOK4 = new KryptonButton();
			btnCancel4 = new KryptonButton();
			groupBoxWsOneUem = new WinFormHelpers.KryptonGroupBox();
			cbWsOneUem = new KryptonCheckBox();
			pageCeip = new KryptonPage();
			panelCeip = new KryptonPanel();
			btnOK5 = new KryptonButton();
			btnCancel5 = new KryptonButton();
			groupBoxCeip = new WinFormHelpers.KryptonGroupBox();
			labelCeipParticipation = new KryptonLabel();
			btnModifyCeip = new KryptonButton();
			panelSeparator1 = new KryptonPanel();
			cbMultiDelete = new KryptonCheckBox();
			lblMultiDeleteLimit = new KryptonLabel();
			txtMultiDeleteLimit = new KryptonNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(kryptonPanel)).BeginInit();
			kryptonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(navigator)).BeginInit();
			navigator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pageLocation)).BeginInit();
			pageLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(kryptonPanel2)).BeginInit();
			kryptonPanel2.SuspendLayout();
			groupBoxAdditionalFeatures.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelSeparator)).BeginInit();
			groupBoxPersonalizationFeatures.SuspendLayout();
			groupLegacyMode.SuspendLayout();
			groupBoxLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pageAppV)).BeginInit();
			pageAppV.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(kryptonPanel1)).BeginInit();
			kryptonPanel1.SuspendLayout();
			kryptonGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pageVersionHistory)).BeginInit();
			pageVersionHistory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelChangelog)).BeginInit();
			panelChangelog.SuspendLayout();
			groupBoxChangelog.SuspendLayout();
			groupBoxVersionHistory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pageIntegration)).BeginInit();
			pageIntegration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelIntegration)).BeginInit();
			panelIntegration.SuspendLayout();
			groupBoxWsOneUem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pageCeip)).BeginInit();
			pageCeip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(panelCeip)).BeginInit();
			panelCeip.SuspendLayout();
			groupBoxCeip.SuspendLayout();
			SuspendLayout();
			// 
			// kryptonPanel
			// 
			kryptonPanel.Controls.Add(navigator);
			kryptonPanel.Dock = DockStyle.Fill;
			kryptonPanel.Location = new Point(0, 0);
			kryptonPanel.Name = "kryptonPanel";
			kryptonPanel.PaletteMode = PaletteMode.Global;
			kryptonPanel.PanelBackStyle = (PaletteBackStyle)52;
			kryptonPanel.Size = new Size(468, 476);
			kryptonPanel.TabIndex = 0;
			// 
			// navigator
			// 
			navigator.Bar.TabStyle = TabStyle.OneNote;
			navigator.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
			navigator.Button.CloseButton.Edge = PaletteRelativeEdgeAlign.Inherit;
			navigator.Button.CloseButton.ExtraText = "";
			navigator.Button.CloseButton.Image = null;
			navigator.Button.CloseButton.Orientation = PaletteButtonOrientation.Inherit;
			navigator.Button.CloseButton.Text = "";
			navigator.Button.CloseButton.UniqueName = "E9A7228E85AA460FE9A7228E85AA460F";
			navigator.Button.CloseButtonAction = CloseButtonAction.None;
			navigator.Button.CloseButtonDisplay = ButtonDisplay.Hide;
			navigator.Button.ContextButton.Edge = PaletteRelativeEdgeAlign.Inherit;
			navigator.Button.ContextButton.ExtraText = "";
			navigator.Button.ContextButton.Image = null;
			navigator.Button.ContextButton.Orientation = PaletteButtonOrientation.Inherit;
			navigator.Button.ContextButton.Text = "";
			navigator.Button.ContextButton.UniqueName = "33207DF46CCC40A333207DF46CCC40A3";
			navigator.Button.NextButton.Edge = PaletteRelativeEdgeAlign.Inherit;
			navigator.Button.NextButton.ExtraText = "";
			navigator.Button.NextButton.Image = null;
			navigator.Button.NextButton.Orientation = PaletteButtonOrientation.Inherit;
			navigator.Button.NextButton.Text = "";
			navigator.Button.NextButton.UniqueName = "846A7E4FD6B741C5846A7E4FD6B741C5";
			navigator.Button.PreviousButton.Edge = PaletteRelativeEdgeAlign.Inherit;
			navigator.Button.PreviousButton.ExtraText = "";
			navigator.Button.PreviousButton.Image = null;
			navigator.Button.PreviousButton.Orientation = PaletteButtonOrientation.Inherit;
			navigator.Button.PreviousButton.Text = "";
			navigator.Button.PreviousButton.UniqueName = "2FFC1953750A4C3C2FFC1953750A4C3C";
			navigator.Dock = DockStyle.Fill;
			navigator.Header.HeaderValuesPrimary.Description = "";
			navigator.Header.HeaderValuesPrimary.Heading = "(Empty)";
			navigator.Header.HeaderValuesPrimary.Image = null;
			navigator.Header.HeaderValuesSecondary.Description = "";
			navigator.Header.HeaderValuesSecondary.Heading = " ";
			navigator.Header.HeaderValuesSecondary.Image = null;
			navigator.Location = new Point(0, 0);
			navigator.Name = "navigator";
			navigator.Pages.AddRange(new KryptonPage[] { pageLocation, pageAppV, pageVersionHistory, pageIntegration, pageCeip });
			navigator.PaletteMode = PaletteMode.Global;
			navigator.SelectedIndex = 0;
			navigator.Size = new Size(468, 476);
			navigator.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			navigator.StateCommon.Tab.Back.Color2 = Color.FromArgb(214, 228, 245);
			navigator.TabIndex = 5;
			navigator.Text = "kryptonNavigator1";
			navigator.Selected += navigator_Selected;
			// 
			// pageLocation
			// 
			pageLocation.Controls.Add(kryptonPanel2);
			pageLocation.LastVisibleSet = true;
			pageLocation.MinimumSize = new Size(50, 50);
			pageLocation.Name = "pageLocation";
			pageLocation.Size = new Size(466, 449);
			pageLocation.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			pageLocation.Text = "General";
			pageLocation.ToolTipTitle = "Page ToolTip";
			pageLocation.UniqueName = "20CE909071BC46A520CE909071BC46A5";
			// 
			// kryptonPanel2
			// 
			kryptonPanel2.Controls.Add(groupBoxAdditionalFeatures);
			kryptonPanel2.Controls.Add(groupBoxPersonalizationFeatures);
			kryptonPanel2.Controls.Add(btnOK);
			kryptonPanel2.Controls.Add(btnCancel);
			kryptonPanel2.Controls.Add(groupLegacyMode);
			kryptonPanel2.Controls.Add(groupBoxLocation);
			kryptonPanel2.Dock = DockStyle.Fill;
			kryptonPanel2.Location = new Point(0, 0);
			kryptonPanel2.Name = "kryptonPanel2";
			kryptonPanel2.PaletteMode = PaletteMode.Global;
			kryptonPanel2.PanelBackStyle = (PaletteBackStyle)52;
			kryptonPanel2.Size = new Size(466, 449);
			kryptonPanel2.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			kryptonPanel2.TabIndex = 0;
			// 
			// pageVersionHistory
			// 
			pageVersionHistory.Controls.Add(panelChangelog);
			pageVersionHistory.LastVisibleSet = true;
			pageVersionHistory.MinimumSize = new Size(50, 50);
			pageVersionHistory.Name = "pageVersionHistory";
			pageVersionHistory.Size = new Size(466, 448);
			pageVersionHistory.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			pageVersionHistory.Text = "Version History";
			pageVersionHistory.ToolTipTitle = "Page ToolTip";
			pageVersionHistory.UniqueName = "D8B1A9DA7C074AE0D8B1A9DA7C074AE0";
			// 
			// panelChangelog
			// 
			panelChangelog.Controls.Add(btnOK3);
			panelChangelog.Controls.Add(btnCancel3);
			panelChangelog.Controls.Add(groupBoxVersionHistory);
			panelChangelog.Controls.Add(groupBoxChangelog);
			panelChangelog.Dock = DockStyle.Fill;
			panelChangelog.Location = new Point(0, 0);
			panelChangelog.Name = "panelChangelog";
			panelChangelog.PaletteMode = PaletteMode.Global;
			panelChangelog.PanelBackStyle = (PaletteBackStyle)52;
			panelChangelog.Size = new Size(466, 448);
			panelChangelog.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			panelChangelog.TabIndex = 1;
			// 
			// groupBoxVersionHistory
			// 
			groupBoxVersionHistory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxVersionHistory.BackColor = Color.Transparent;
			groupBoxVersionHistory.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxVersionHistory.Controls.Add(txtMaxVersions);
			groupBoxVersionHistory.Controls.Add(kryptonLabel2);
			groupBoxVersionHistory.Controls.Add(cbVersionHistory);
			groupBoxVersionHistory.Controls.Add(btnDeleteVersionHistory);
			groupBoxVersionHistory.DarkerColors = true;
			groupBoxVersionHistory.DrawBottomLine = false;
			groupBoxVersionHistory.DrawShadows = false;
			groupBoxVersionHistory.ForceTransparent = true;
			groupBoxVersionHistory.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxVersionHistory.Location = new Point(4, 4);
			groupBoxVersionHistory.Name = "groupBoxVersionHistory";
			groupBoxVersionHistory.PaintDefault = false;
			groupBoxVersionHistory.Size = new Size(459, 82);
			groupBoxVersionHistory.TabIndex = 0;
			groupBoxVersionHistory.TabStop = false;
			groupBoxVersionHistory.Text = "Version History";
			groupBoxVersionHistory.UseAlternateForeColor = false;
			// 
			// cbVersionHistory
			// 
			cbVersionHistory.LabelStyle = LabelStyle.NormalControl;
			cbVersionHistory.Location = new Point(11, 22);
			cbVersionHistory.Name = "cbVersionHistory";
			cbVersionHistory.PaletteMode = PaletteMode.Global;
			cbVersionHistory.Size = new Size(105, 20);
			cbVersionHistory.TabIndex = 0;
			cbVersionHistory.Text = "Version History";
			cbVersionHistory.Values.ExtraText = "";
			cbVersionHistory.Values.Image = null;
			cbVersionHistory.Values.Text = "Version History";
			// 
			// btnDeleteVersionHistory
			// 
			btnDeleteVersionHistory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnDeleteVersionHistory.ButtonStyle = ButtonStyle.Standalone;
			btnDeleteVersionHistory.Location = new Point(301, 17);
			btnDeleteVersionHistory.Name = "btnDeleteVersionHistory";
			btnDeleteVersionHistory.PaletteMode = PaletteMode.Global;
			btnDeleteVersionHistory.Size = new Size(150, 25);
			btnDeleteVersionHistory.TabIndex = 5;
			btnDeleteVersionHistory.Text = "&Delete version history...";
			btnDeleteVersionHistory.Values.ExtraText = "";
			btnDeleteVersionHistory.Values.Image = null;
			btnDeleteVersionHistory.Values.ImageStates.ImageCheckedNormal = null;
			btnDeleteVersionHistory.Values.ImageStates.ImageCheckedPressed = null;
			btnDeleteVersionHistory.Values.ImageStates.ImageCheckedTracking = null;
			btnDeleteVersionHistory.Values.Text = "&Delete version history...";
			btnDeleteVersionHistory.Click += btnDeleteVersionHistory_Click;
			// 
			// txtMaxVersions
			// 
			txtMaxVersions.InputControlStyle = InputControlStyle.Standalone;
			txtMaxVersions.Location = new Point(301, 48);
			txtMaxVersions.Name = "txtMaxVersions";
			txtMaxVersions.PaletteMode = PaletteMode.Global;
			txtMaxVersions.Size = new Size(55, 23);
			txtMaxVersions.TabIndex = 6;
			txtMaxVersions.Minimum = Config.VersionHistoryCountMin;
			txtMaxVersions.Maximum = Config.VersionHistoryCountMax;
			// 
			// kryptonLabel2
			// 
			kryptonLabel2.LabelStyle = LabelStyle.NormalControl;
			kryptonLabel2.Location = new Point(7, 49);
			kryptonLabel2.Name = "kryptonLabel2";
			kryptonLabel2.PaletteMode = PaletteMode.Global;
			kryptonLabel2.Size = new Size(293, 20);
			kryptonLabel2.TabIndex = 7;
			kryptonLabel2.Text = "Maximum number of versions per configuration file:";
			kryptonLabel2.Values.ExtraText = "";
			kryptonLabel2.Values.Image = null;
			kryptonLabel2.Values.Text = "Maximum number of versions per configuration file:";
			// 
			// groupBoxChangelog
			// 
			groupBoxChangelog.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxChangelog.BackColor = Color.Transparent;
			groupBoxChangelog.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxChangelog.Controls.Add(cbChangelogDisk);
			groupBoxChangelog.Controls.Add(cbChangelogEventlog);
			groupBoxChangelog.DarkerColors = true;
			groupBoxChangelog.DrawBottomLine = false;
			groupBoxChangelog.DrawShadows = false;
			groupBoxChangelog.ForceTransparent = true;
			groupBoxChangelog.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxChangelog.Location = new Point(4, 92);
			groupBoxChangelog.Name = "groupBoxChangelog";
			groupBoxChangelog.PaintDefault = false;
			groupBoxChangelog.Size = new Size(459, 77);
			groupBoxChangelog.TabIndex = 0;
			groupBoxChangelog.TabStop = false;
			groupBoxChangelog.Text = "Configuration Changelog";
			groupBoxChangelog.UseAlternateForeColor = false;
			// 
			// cbChangelogDisk
			// 
			cbChangelogDisk.LabelStyle = LabelStyle.NormalControl;
			cbChangelogDisk.Location = new Point(11, 22);
			cbChangelogDisk.Name = "cbChangelogDisk";
			cbChangelogDisk.PaletteMode = PaletteMode.Global;
			cbChangelogDisk.Size = new Size(115, 20);
			cbChangelogDisk.TabIndex = 0;
			cbChangelogDisk.Text = "Log changes to disk";
			cbChangelogDisk.Values.ExtraText = "";
			cbChangelogDisk.Values.Image = null;
			cbChangelogDisk.Values.Text = "Log changes to disk";
			// 
			// cbChangelogEventlog
			// 
			cbChangelogEventlog.LabelStyle = LabelStyle.NormalControl;
			cbChangelogEventlog.Location = new Point(11, 48);
			cbChangelogEventlog.Name = "cbChangelogEventlog";
			cbChangelogEventlog.PaletteMode = PaletteMode.Global;
			cbChangelogEventlog.Size = new Size(115, 20);
			cbChangelogEventlog.TabIndex = 0;
			cbChangelogEventlog.Text = "Log changes to Windows event log";
			cbChangelogEventlog.Values.ExtraText = "";
			cbChangelogEventlog.Values.Image = null;
			cbChangelogEventlog.Values.Text = "Log changes to Windows event log";
			// 
			// btnOK3
			// 
			btnOK3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK3.ButtonStyle = ButtonStyle.Standalone;
			btnOK3.Location = new Point(267, 412);
			btnOK3.Name = "btnOK3";
			btnOK3.PaletteMode = PaletteMode.Global;
			btnOK3.Size = new Size(90, 25);
			btnOK3.TabIndex = 2;
			btnOK3.Text = "&OK";
			btnOK3.Values.ExtraText = "";
			btnOK3.Values.Image = null;
			btnOK3.Values.ImageStates.ImageCheckedNormal = null;
			btnOK3.Values.ImageStates.ImageCheckedPressed = null;
			btnOK3.Values.ImageStates.ImageCheckedTracking = null;
			btnOK3.Values.Text = "&OK";
			btnOK3.Click += btnOK_Click;
			// 
			// btnCancel3
			// 
			btnCancel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel3.ButtonStyle = ButtonStyle.Standalone;
			btnCancel3.DialogResult = DialogResult.Cancel;
			btnCancel3.Location = new Point(365, 412);
			btnCancel3.Name = "btnCancel3";
			btnCancel3.PaletteMode = PaletteMode.Global;
			btnCancel3.Size = new Size(90, 25);
			btnCancel3.TabIndex = 3;
			btnCancel3.Text = "&Cancel";
			btnCancel3.Values.ExtraText = "";
			btnCancel3.Values.Image = null;
			btnCancel3.Values.ImageStates.ImageCheckedNormal = null;
			btnCancel3.Values.ImageStates.ImageCheckedPressed = null;
			btnCancel3.Values.ImageStates.ImageCheckedTracking = null;
			btnCancel3.Values.Text = "&Cancel";
			// 
			// groupBoxAdditionalFeatures
			// 
			groupBoxAdditionalFeatures.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxAdditionalFeatures.BackColor = Color.Transparent;
			groupBoxAdditionalFeatures.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxAdditionalFeatures.Controls.Add(lblMultiDeleteLimit);
			groupBoxAdditionalFeatures.Controls.Add(txtMultiDeleteLimit);
			groupBoxAdditionalFeatures.Controls.Add(panelSeparator1);
			groupBoxAdditionalFeatures.Controls.Add(cbMultiDelete);
			groupBoxAdditionalFeatures.Controls.Add(cbShowComments);
			groupBoxAdditionalFeatures.Controls.Add(cbShowConditions);
			groupBoxAdditionalFeatures.Controls.Add(panelSeparator);
			groupBoxAdditionalFeatures.Controls.Add(cbFeatureComputerEnvironment);
			groupBoxAdditionalFeatures.Controls.Add(cbFeatureApplicationMigration);
			groupBoxAdditionalFeatures.Controls.Add(cbFeatureAgentConfiguration);
			groupBoxAdditionalFeatures.Controls.Add(cbFeatureConditionSets);
			groupBoxAdditionalFeatures.Controls.Add(cbFeatureUserEnvironment);
			groupBoxAdditionalFeatures.DarkerColors = true;
			groupBoxAdditionalFeatures.DrawBottomLine = false;
			groupBoxAdditionalFeatures.DrawShadows = false;
			groupBoxAdditionalFeatures.ForceTransparent = true;
			groupBoxAdditionalFeatures.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxAdditionalFeatures.Location = new Point(4, 224);
			groupBoxAdditionalFeatures.Name = "groupBoxAdditionalFeatures";
			groupBoxAdditionalFeatures.PaintDefault = false;
			groupBoxAdditionalFeatures.Size = new Size(459, 176);
			groupBoxAdditionalFeatures.TabIndex = 2;
			groupBoxAdditionalFeatures.TabStop = false;
			groupBoxAdditionalFeatures.Text = "Additional Features";
			groupBoxAdditionalFeatures.UseAlternateForeColor = false;
			// 
			// cbFeatureApplicationMigration
			// 
			cbFeatureApplicationMigration.LabelStyle = LabelStyle.NormalControl;
			cbFeatureApplicationMigration.Location = new Point(221, 48);
			cbFeatureApplicationMigration.Name = "cbFeatureApplicationMigration";
			cbFeatureApplicationMigration.PaletteMode = PaletteMode.Global;
			cbFeatureApplicationMigration.Size = new Size(142, 20);
			cbFeatureApplicationMigration.TabIndex = 3;
			cbFeatureApplicationMigration.Text = "Application Migration";
			cbFeatureApplicationMigration.Values.ExtraText = "";
			cbFeatureApplicationMigration.Values.Image = null;
			cbFeatureApplicationMigration.Values.Text = "Application Migration";
			// 
			// cbFeatureAgentConfiguration
			// 
			cbFeatureAgentConfiguration.LabelStyle = LabelStyle.NormalControl;
			cbFeatureAgentConfiguration.Location = new Point(10, 75);
			cbFeatureAgentConfiguration.Name = "cbFeatureAgentConfiguration";
			cbFeatureAgentConfiguration.PaletteMode = PaletteMode.Global;
			cbFeatureAgentConfiguration.Size = new Size(142, 20);
			cbFeatureAgentConfiguration.TabIndex = 4;
			cbFeatureAgentConfiguration.Text = "Agent Configuration";
			cbFeatureAgentConfiguration.Values.ExtraText = "";
			cbFeatureAgentConfiguration.Values.Image = null;
			cbFeatureAgentConfiguration.Values.Text = "Agent Configuration";
			// 
			// cbFeatureConditionSets
			// 
			cbFeatureConditionSets.LabelStyle = LabelStyle.NormalControl;
			cbFeatureConditionSets.Location = new Point(221, 22);
			cbFeatureConditionSets.Name = "cbFeatureConditionSets";
			cbFeatureConditionSets.PaletteMode = PaletteMode.Global;
			cbFeatureConditionSets.Size = new Size(103, 20);
			cbFeatureConditionSets.TabIndex = 2;
			cbFeatureConditionSets.Text = "Condition Sets";
			cbFeatureConditionSets.Values.ExtraText = "";
			cbFeatureConditionSets.Values.Image = null;
			cbFeatureConditionSets.Values.Text = "Condition Sets";
			// 
			// cbFeatureComputerEnvironment
			// 
			cbFeatureComputerEnvironment.LabelStyle = LabelStyle.NormalControl;
			cbFeatureComputerEnvironment.Location = new Point(10, 48);
			cbFeatureComputerEnvironment.Name = "cbFeatureComputerEnvironment";
			cbFeatureComputerEnvironment.PaletteMode = PaletteMode.Global;
			cbFeatureComputerEnvironment.Size = new Size(151, 20);
			cbFeatureComputerEnvironment.TabIndex = 1;
			cbFeatureComputerEnvironment.Text = "Computer Environment";
			cbFeatureComputerEnvironment.Values.ExtraText = "";
			cbFeatureComputerEnvironment.Values.Image = null;
			cbFeatureComputerEnvironment.Values.Text = "Computer Environment";
			// 
			// cbFeatureUserEnvironment
			// 
			cbFeatureUserEnvironment.LabelStyle = LabelStyle.NormalControl;
			cbFeatureUserEnvironment.Location = new Point(10, 22);
			cbFeatureUserEnvironment.Name = "cbFeatureUserEnvironment";
			cbFeatureUserEnvironment.PaletteMode = PaletteMode.Global;
			cbFeatureUserEnvironment.Size = new Size(120, 20);
			cbFeatureUserEnvironment.TabIndex = 0;
			cbFeatureUserEnvironment.Text = "User Environment";
			cbFeatureUserEnvironment.Values.ExtraText = "";
			cbFeatureUserEnvironment.Values.Image = null;
			cbFeatureUserEnvironment.Values.Text = "User Environment";
			// 
			// cbShowConditions
			// 
			cbShowConditions.LabelStyle = LabelStyle.NormalControl;
			cbShowConditions.Location = new Point(10, 111);
			cbShowConditions.Name = "cbShowConditions";
			cbShowConditions.PaletteMode = PaletteMode.Global;
			cbShowConditions.Size = new Size(120, 20);
			cbShowConditions.TabIndex = 5;
			cbShowConditions.Text = "Show Conditions";
			cbShowConditions.Values.ExtraText = "";
			cbShowConditions.Values.Image = null;
			cbShowConditions.Values.Text = "Show Conditions";
			// 
			// cbShowComments
			// 
			cbShowComments.LabelStyle = LabelStyle.NormalControl;
			cbShowComments.Location = new Point(221, 111);
			cbShowComments.Name = "cbShowComments";
			cbShowComments.PaletteMode = PaletteMode.Global;
			cbShowComments.Size = new Size(120, 20);
			cbShowComments.TabIndex = 6;
			cbShowComments.Text = "Show Comments";
			cbShowComments.Values.ExtraText = "";
			cbShowComments.Values.Image = null;
			cbShowComments.Values.Text = "Show Comments";
			// 
			// panelSeparator
			// 
			panelSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panelSeparator.Location = new Point(10, 103);
			panelSeparator.Name = "panelSeparator";
			panelSeparator.PaletteMode = PaletteMode.Global;
			panelSeparator.PanelBackStyle = (PaletteBackStyle)52;
			panelSeparator.Size = new Size(439, 1);
			panelSeparator.StateCommon.Color1 = Color.FromArgb(114, 152, 204);
			panelSeparator.TabIndex = 7;
			// 
			// panelSeparator1
			// 
			panelSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panelSeparator1.Location = new Point(10, 137);
			panelSeparator1.Name = "panelSeparator1";
			panelSeparator1.PaletteMode = PaletteMode.Global;
			panelSeparator1.PanelBackStyle = (PaletteBackStyle)52;
			panelSeparator1.Size = new Size(439, 1);
			panelSeparator1.StateCommon.Color1 = Color.FromArgb(114, 152, 204);
			panelSeparator1.TabIndex = 7;
			// 
			// cbMultiDelete
			// 
			cbMultiDelete.LabelStyle = LabelStyle.NormalControl;
			cbMultiDelete.Location = new Point(10, 147);
			cbMultiDelete.Name = "cbMultiDelete";
			cbMultiDelete.PaletteMode = PaletteMode.Global;
			cbMultiDelete.Size = new Size(120, 20);
			cbMultiDelete.TabIndex = 8;
			cbMultiDelete.Text = "Multi-select Delete";
			cbMultiDelete.Values.ExtraText = "";
			cbMultiDelete.Values.Image = null;
			cbMultiDelete.Values.Text = "Multi-select Delete";
			cbMultiDelete.CheckedChanged += CbMultiDelete_CheckedChanged;
			// 
			// lblMultiDeleteLimit
			// 
			lblMultiDeleteLimit.LabelStyle = LabelStyle.NormalControl;
			lblMultiDeleteLimit.Location = new Point(219, 147);
			lblMultiDeleteLimit.Name = "lblMultiDeleteLimit";
			lblMultiDeleteLimit.PaletteMode = PaletteMode.Global;
			lblMultiDeleteLimit.Size = new Size(140, 20);
			lblMultiDeleteLimit.TabIndex = 9;
			lblMultiDeleteLimit.Text = "Delete Limit:";
			lblMultiDeleteLimit.Values.ExtraText = "";
			lblMultiDeleteLimit.Values.Image = null;
			lblMultiDeleteLimit.Values.Text = "Delete Limit:";
			// 
			// txtMultiDeleteLimit
			// 
			txtMultiDeleteLimit.InputControlStyle = InputControlStyle.Standalone;
			txtMultiDeleteLimit.Location = new Point(300, 145);
			txtMultiDeleteLimit.Name = "txtMultiDeleteLimit";
			txtMultiDeleteLimit.PaletteMode = PaletteMode.Global;
			txtMultiDeleteLimit.Size = new Size(50, 20);
			txtMultiDeleteLimit.TabIndex = 10;
			txtMultiDeleteLimit.Value = 50;
			txtMultiDeleteLimit.Minimum = Config.MultiDeleteLimitMin;
			txtMultiDeleteLimit.Maximum = Config.MultiDeleteLimitMax;
			// 
			// groupBoxPersonalizationFeatures
			// 
			groupBoxPersonalizationFeatures.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxPersonalizationFeatures.BackColor = Color.Transparent;
			groupBoxPersonalizationFeatures.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxPersonalizationFeatures.Controls.Add(cbSilo);
			groupBoxPersonalizationFeatures.Controls.Add(cbUserEnvironment);
			groupBoxPersonalizationFeatures.Controls.Add(cbConditions);
			groupBoxPersonalizationFeatures.Controls.Add(cbDirectFlex);
			groupBoxPersonalizationFeatures.Controls.Add(cbAdvanced);
			groupBoxPersonalizationFeatures.Controls.Add(cbBackups);
			groupBoxPersonalizationFeatures.Controls.Add(cbPredefinedSettings);
			groupBoxPersonalizationFeatures.Controls.Add(cbProfileCleanup);
			groupBoxPersonalizationFeatures.Controls.Add(cbDownloadConfigTemplate);
			groupBoxPersonalizationFeatures.DarkerColors = true;
			groupBoxPersonalizationFeatures.DrawBottomLine = false;
			groupBoxPersonalizationFeatures.DrawShadows = false;
			groupBoxPersonalizationFeatures.ForceTransparent = true;
			groupBoxPersonalizationFeatures.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxPersonalizationFeatures.Location = new Point(4, 63);
			groupBoxPersonalizationFeatures.Name = "groupBoxPersonalizationFeatures";
			groupBoxPersonalizationFeatures.PaintDefault = false;
			groupBoxPersonalizationFeatures.Size = new Size(459, 155);
			groupBoxPersonalizationFeatures.TabIndex = 1;
			groupBoxPersonalizationFeatures.TabStop = false;
			groupBoxPersonalizationFeatures.Text = "Personalization Features";
			groupBoxPersonalizationFeatures.UseAlternateForeColor = false;
			// 
			// cbSilo
			// 
			cbSilo.LabelStyle = LabelStyle.NormalControl;
			cbSilo.Location = new Point(221, 100);
			cbSilo.Name = "cbSilo";
			cbSilo.PaletteMode = PaletteMode.Global;
			cbSilo.Size = new Size(89, 20);
			cbSilo.TabIndex = 8;
			cbSilo.Text = "Silo support";
			cbSilo.Values.ExtraText = "";
			cbSilo.Values.Image = null;
			cbSilo.Values.Text = "Silo support";
			// 
			// cbUserEnvironment
			// 
			cbUserEnvironment.LabelStyle = LabelStyle.NormalControl;
			cbUserEnvironment.Location = new Point(221, 74);
			cbUserEnvironment.Name = "cbUserEnvironment";
			cbUserEnvironment.PaletteMode = PaletteMode.Global;
			cbUserEnvironment.Size = new Size(120, 20);
			cbUserEnvironment.TabIndex = 7;
			cbUserEnvironment.Text = "User Environment";
			cbUserEnvironment.Values.ExtraText = "";
			cbUserEnvironment.Values.Image = null;
			cbUserEnvironment.Values.Text = "User Environment";
			// 
			// cbConditions
			// 
			cbConditions.LabelStyle = LabelStyle.NormalControl;
			cbConditions.Location = new Point(221, 48);
			cbConditions.Name = "cbConditions";
			cbConditions.PaletteMode = PaletteMode.Global;
			cbConditions.Size = new Size(82, 20);
			cbConditions.TabIndex = 6;
			cbConditions.Text = "Conditions";
			cbConditions.Values.ExtraText = "";
			cbConditions.Values.Image = null;
			cbConditions.Values.Text = "Conditions";
			// 
			// cbDirectFlex
			// 
			cbDirectFlex.LabelStyle = LabelStyle.NormalControl;
			cbDirectFlex.Location = new Point(10, 126);
			cbDirectFlex.Name = "cbDirectFlex";
			cbDirectFlex.PaletteMode = PaletteMode.Global;
			cbDirectFlex.Size = new Size(77, 20);
			cbDirectFlex.TabIndex = 4;
			cbDirectFlex.Text = "DirectFlex";
			cbDirectFlex.Values.ExtraText = "";
			cbDirectFlex.Values.Image = null;
			cbDirectFlex.Values.Text = "DirectFlex";
			// 
			// cbAdvanced
			// 
			cbAdvanced.LabelStyle = LabelStyle.NormalControl;
			cbAdvanced.Location = new Point(221, 22);
			cbAdvanced.Name = "cbAdvanced";
			cbAdvanced.PaletteMode = PaletteMode.Global;
			cbAdvanced.Size = new Size(77, 20);
			cbAdvanced.TabIndex = 5;
			cbAdvanced.Text = "Advanced";
			cbAdvanced.Values.ExtraText = "";
			cbAdvanced.Values.Image = null;
			cbAdvanced.Values.Text = "Advanced";
			// 
			// cbBackups
			// 
			cbBackups.LabelStyle = LabelStyle.NormalControl;
			cbBackups.Location = new Point(10, 100);
			cbBackups.Name = "cbBackups";
			cbBackups.PaletteMode = PaletteMode.Global;
			cbBackups.Size = new Size(68, 20);
			cbBackups.TabIndex = 3;
			cbBackups.Text = "Backups";
			cbBackups.Values.ExtraText = "";
			cbBackups.Values.Image = null;
			cbBackups.Values.Text = "Backups";
			// 
			// cbPredefinedSettings
			// 
			cbPredefinedSettings.LabelStyle = LabelStyle.NormalControl;
			cbPredefinedSettings.Location = new Point(10, 74);
			cbPredefinedSettings.Name = "cbPredefinedSettings";
			cbPredefinedSettings.PaletteMode = PaletteMode.Global;
			cbPredefinedSettings.Size = new Size(130, 20);
			cbPredefinedSettings.TabIndex = 2;
			cbPredefinedSettings.Text = "Predefined Settings";
			cbPredefinedSettings.Values.ExtraText = "";
			cbPredefinedSettings.Values.Image = null;
			cbPredefinedSettings.Values.Text = "Predefined Settings";
			// 
			// cbProfileCleanup
			// 
			cbProfileCleanup.LabelStyle = LabelStyle.NormalControl;
			cbProfileCleanup.Location = new Point(10, 48);
			cbProfileCleanup.Name = "cbProfileCleanup";
			cbProfileCleanup.PaletteMode = PaletteMode.Global;
			cbProfileCleanup.Size = new Size(106, 20);
			cbProfileCleanup.TabIndex = 1;
			cbProfileCleanup.Text = "Profile Cleanup";
			cbProfileCleanup.Values.ExtraText = "";
			cbProfileCleanup.Values.Image = null;
			cbProfileCleanup.Values.Text = "Profile Cleanup";
			// 
			// cbDownloadConfigTemplate
			// 
			cbDownloadConfigTemplate.LabelStyle = LabelStyle.NormalControl;
			cbDownloadConfigTemplate.Location = new Point(10, 22);
			cbDownloadConfigTemplate.Name = "cbDownloadConfigTemplate";
			cbDownloadConfigTemplate.PaletteMode = PaletteMode.Global;
			cbDownloadConfigTemplate.Size = new Size(198, 20);
			cbDownloadConfigTemplate.TabIndex = 0;
			cbDownloadConfigTemplate.Text = "Download Config Template";
			cbDownloadConfigTemplate.Values.ExtraText = "";
			cbDownloadConfigTemplate.Values.Image = null;
			cbDownloadConfigTemplate.Values.Text = "Download Config Template";
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.ButtonStyle = ButtonStyle.Standalone;
			btnOK.Location = new Point(267, 413);
			btnOK.Name = "btnOK";
			btnOK.PaletteMode = PaletteMode.Global;
			btnOK.Size = new Size(90, 25);
			btnOK.TabIndex = 4;
			btnOK.Text = "&OK";
			btnOK.Values.ExtraText = "";
			btnOK.Values.Image = null;
			btnOK.Values.ImageStates.ImageCheckedNormal = null;
			btnOK.Values.ImageStates.ImageCheckedPressed = null;
			btnOK.Values.ImageStates.ImageCheckedTracking = null;
			btnOK.Values.Text = "&OK";
			btnOK.Click += btnOK_Click;
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.ButtonStyle = ButtonStyle.Standalone;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(365, 413);
			btnCancel.Name = "btnCancel";
			btnCancel.PaletteMode = PaletteMode.Global;
			btnCancel.Size = new Size(90, 25);
			btnCancel.TabIndex = 5;
			btnCancel.Text = "&Cancel";
			btnCancel.Values.ExtraText = "";
			btnCancel.Values.Image = null;
			btnCancel.Values.ImageStates.ImageCheckedNormal = null;
			btnCancel.Values.ImageStates.ImageCheckedPressed = null;
			btnCancel.Values.ImageStates.ImageCheckedTracking = null;
			btnCancel.Values.Text = "&Cancel";
			// 
			// groupLegacyMode
			// 
			groupLegacyMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupLegacyMode.BackColor = Color.Transparent;
			groupLegacyMode.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupLegacyMode.Controls.Add(labelLegacyManual);
			groupLegacyMode.Controls.Add(kryptonLabel1);
			groupLegacyMode.Controls.Add(btnLegacyUpgrade);
			groupLegacyMode.DarkerColors = true;
			groupLegacyMode.DrawBottomLine = false;
			groupLegacyMode.DrawShadows = false;
			groupLegacyMode.ForceTransparent = true;
			groupLegacyMode.ForeColor = Color.FromArgb(21, 66, 139);
			groupLegacyMode.Location = new Point(4, 408);
			groupLegacyMode.Name = "groupLegacyMode";
			groupLegacyMode.PaintDefault = false;
			groupLegacyMode.Size = new Size(459, 108);
			groupLegacyMode.TabIndex = 3;
			groupLegacyMode.TabStop = false;
			groupLegacyMode.Text = "Legacy Mode";
			groupLegacyMode.UseAlternateForeColor = false;
			groupLegacyMode.Visible = false;
			// 
			// labelLegacyManual
			// 
			labelLegacyManual.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelLegacyManual.LabelStyle = LabelStyle.NormalControl;
			labelLegacyManual.Location = new Point(6, 43);
			labelLegacyManual.Name = "labelLegacyManual";
			labelLegacyManual.PaletteMode = PaletteMode.Global;
			labelLegacyManual.Size = new Size(354, 20);
			labelLegacyManual.TabIndex = 3;
			labelLegacyManual.Text = "To make all features available, please refer to the Administrator's Guide.";
			labelLegacyManual.Values.ExtraText = "";
			labelLegacyManual.Values.Image = null;
			labelLegacyManual.Values.Text = "To make all features available, please refer to the Administrator's Guide.";
			// 
			// kryptonLabel1
			// 
			kryptonLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
			kryptonLabel1.Location = new Point(6, 17);
			kryptonLabel1.Name = "kryptonLabel1";
			kryptonLabel1.PaletteMode = PaletteMode.Global;
			kryptonLabel1.Size = new Size(337, 20);
			kryptonLabel1.TabIndex = 2;
			kryptonLabel1.Text = "The Management Console is running in legacy mode.";
			kryptonLabel1.Values.ExtraText = "";
			kryptonLabel1.Values.Image = null;
			kryptonLabel1.Values.Text = "The Management Console is running in legacy mode.";
			// 
			// btnLegacyUpgrade
			// 
			btnLegacyUpgrade.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnLegacyUpgrade.ButtonStyle = ButtonStyle.Standalone;
			btnLegacyUpgrade.Location = new Point(361, 70);
			btnLegacyUpgrade.Name = "btnLegacyUpgrade";
			btnLegacyUpgrade.PaletteMode = PaletteMode.Global;
			btnLegacyUpgrade.Size = new Size(90, 25);
			btnLegacyUpgrade.TabIndex = 0;
			btnLegacyUpgrade.Text = "&Upgrade";
			btnLegacyUpgrade.Values.ExtraText = "";
			btnLegacyUpgrade.Values.Image = null;
			btnLegacyUpgrade.Values.ImageStates.ImageCheckedNormal = null;
			btnLegacyUpgrade.Values.ImageStates.ImageCheckedPressed = null;
			btnLegacyUpgrade.Values.ImageStates.ImageCheckedTracking = null;
			btnLegacyUpgrade.Values.Text = "&Upgrade";
			btnLegacyUpgrade.Click += btnLegacyUpgrade_Click;
			// 
			// groupBoxLocation
			// 
			groupBoxLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxLocation.BackColor = Color.Transparent;
			groupBoxLocation.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxLocation.Controls.Add(labelLocation);
			groupBoxLocation.Controls.Add(btnChange);
			groupBoxLocation.DarkerColors = true;
			groupBoxLocation.DrawBottomLine = false;
			groupBoxLocation.DrawShadows = false;
			groupBoxLocation.ForceTransparent = true;
			groupBoxLocation.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxLocation.Location = new Point(4, 4);
			groupBoxLocation.Name = "groupBoxLocation";
			groupBoxLocation.PaintDefault = false;
			groupBoxLocation.Size = new Size(459, 53);
			groupBoxLocation.TabIndex = 0;
			groupBoxLocation.TabStop = false;
			groupBoxLocation.Text = "Location";
			groupBoxLocation.UseAlternateForeColor = false;
			// 
			// labelLocation
			// 
			labelLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelLocation.AutoSize = false;
			labelLocation.LabelStyle = LabelStyle.NormalControl;
			labelLocation.Location = new Point(6, 17);
			labelLocation.Name = "labelLocation";
			labelLocation.PaletteMode = PaletteMode.Global;
			labelLocation.Size = new Size(347, 25);
			labelLocation.TabIndex = 2;
			labelLocation.Text = "...";
			labelLocation.Values.ExtraText = "";
			labelLocation.Values.Image = null;
			labelLocation.Values.Text = "...";
			labelLocation.TextChanged += UpdateControlVisibility;
			// 
			// btnChange
			// 
			btnChange.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnChange.ButtonStyle = ButtonStyle.Standalone;
			btnChange.Location = new Point(361, 17);
			btnChange.Name = "btnChange";
			btnChange.PaletteMode = PaletteMode.Global;
			btnChange.Size = new Size(90, 25);
			btnChange.TabIndex = 0;
			btnChange.Text = "C&hange...";
			btnChange.Values.ExtraText = "";
			btnChange.Values.Image = null;
			btnChange.Values.ImageStates.ImageCheckedNormal = null;
			btnChange.Values.ImageStates.ImageCheckedPressed = null;
			btnChange.Values.ImageStates.ImageCheckedTracking = null;
			btnChange.Values.Text = "C&hange...";
			btnChange.Click += btnChange_Click;
			// 
			// pageAppV
			// 
			pageAppV.Controls.Add(kryptonPanel1);
			pageAppV.LastVisibleSet = true;
			pageAppV.MinimumSize = new Size(50, 50);
			pageAppV.Name = "pageAppV";
			pageAppV.Size = new Size(466, 449);
			pageAppV.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			pageAppV.Text = "App-V";
			pageAppV.ToolTipTitle = "Page ToolTip";
			pageAppV.UniqueName = "EF3B5DB002CB43F1EF3B5DB002CB43F1";
			// 
			// kryptonPanel1
			// 
			kryptonPanel1.Controls.Add(kryptonGroupBox2);
			kryptonPanel1.Controls.Add(btnOK2);
			kryptonPanel1.Controls.Add(btnCancel2);
			kryptonPanel1.Dock = DockStyle.Fill;
			kryptonPanel1.Location = new Point(0, 0);
			kryptonPanel1.Name = "kryptonPanel1";
			kryptonPanel1.PaletteMode = PaletteMode.Global;
			kryptonPanel1.PanelBackStyle = (PaletteBackStyle)52;
			kryptonPanel1.Size = new Size(466, 449);
			kryptonPanel1.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			kryptonPanel1.TabIndex = 0;
			// 
			// kryptonGroupBox2
			// 
			kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			kryptonGroupBox2.BackColor = Color.Transparent;
			kryptonGroupBox2.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			kryptonGroupBox2.Controls.Add(kryptonLabel11);
			kryptonGroupBox2.Controls.Add(btnBrowseAppV5path);
			kryptonGroupBox2.Controls.Add(textAppV5path);
			kryptonGroupBox2.Controls.Add(cbAppV5);
			kryptonGroupBox2.Controls.Add(kryptonLabel15);
			kryptonGroupBox2.DarkerColors = true;
			kryptonGroupBox2.DrawBottomLine = false;
			kryptonGroupBox2.DrawShadows = false;
			kryptonGroupBox2.ForceTransparent = true;
			kryptonGroupBox2.ForeColor = Color.FromArgb(21, 66, 139);
			kryptonGroupBox2.Location = new Point(4, 4);
			kryptonGroupBox2.Name = "kryptonGroupBox2";
			kryptonGroupBox2.PaintDefault = false;
			kryptonGroupBox2.Size = new Size(459, 110);
			kryptonGroupBox2.TabIndex = 1;
			kryptonGroupBox2.TabStop = false;
			kryptonGroupBox2.Text = "App-V 5.x Support";
			kryptonGroupBox2.UseAlternateForeColor = false;
			// 
			// kryptonLabel11
			// 
			kryptonLabel11.LabelStyle = LabelStyle.NormalControl;
			kryptonLabel11.Location = new Point(7, 48);
			kryptonLabel11.Name = "kryptonLabel11";
			kryptonLabel11.PaletteMode = PaletteMode.Global;
			kryptonLabel11.Size = new Size(307, 20);
			kryptonLabel11.TabIndex = 8;
			kryptonLabel11.Text = "Enter the location of your App-V package (.APPV) files.";
			kryptonLabel11.Values.ExtraText = "";
			kryptonLabel11.Values.Image = null;
			kryptonLabel11.Values.Text = "Enter the location of your App-V package (.APPV) files.";
			// 
			// btnBrowseAppV5path
			// 
			btnBrowseAppV5path.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnBrowseAppV5path.ButtonStyle = ButtonStyle.Standalone;
			btnBrowseAppV5path.Location = new Point(363, 69);
			btnBrowseAppV5path.Name = "btnBrowseAppV5path";
			btnBrowseAppV5path.PaletteMode = PaletteMode.Global;
			btnBrowseAppV5path.Size = new Size(90, 25);
			btnBrowseAppV5path.TabIndex = 2;
			btnBrowseAppV5path.Text = "Bro&wse...";
			btnBrowseAppV5path.Values.ExtraText = "";
			btnBrowseAppV5path.Values.Image = null;
			btnBrowseAppV5path.Values.ImageStates.ImageCheckedNormal = null;
			btnBrowseAppV5path.Values.ImageStates.ImageCheckedPressed = null;
			btnBrowseAppV5path.Values.ImageStates.ImageCheckedTracking = null;
			btnBrowseAppV5path.Values.Text = "Bro&wse...";
			btnBrowseAppV5path.Click += btnBrowseAppV5path_Click;
			// 
			// textAppV5path
			// 
			textAppV5path.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textAppV5path.InputControlStyle = InputControlStyle.Standalone;
			textAppV5path.Location = new Point(134, 71);
			textAppV5path.Name = "textAppV5path";
			textAppV5path.PaletteMode = PaletteMode.Global;
			textAppV5path.Size = new Size(218, 20);
			textAppV5path.TabIndex = 1;
			// 
			// cbAppV5
			// 
			cbAppV5.LabelStyle = LabelStyle.NormalControl;
			cbAppV5.Location = new Point(11, 22);
			cbAppV5.Name = "cbAppV5";
			cbAppV5.PaletteMode = PaletteMode.Global;
			cbAppV5.Size = new Size(124, 20);
			cbAppV5.TabIndex = 0;
			cbAppV5.Text = "App-V 5.x support";
			cbAppV5.Values.ExtraText = "";
			cbAppV5.Values.Image = null;
			cbAppV5.Values.Text = "App-V 5.x support";
			cbAppV5.CheckedChanged += UpdateControlVisibility;
			// 
			// kryptonLabel15
			// 
			kryptonLabel15.LabelStyle = LabelStyle.NormalControl;
			kryptonLabel15.Location = new Point(7, 71);
			kryptonLabel15.Name = "kryptonLabel15";
			kryptonLabel15.PaletteMode = PaletteMode.Global;
			kryptonLabel15.Size = new Size(98, 20);
			kryptonLabel15.TabIndex = 2;
			kryptonLabel15.Text = ".APPV files path:";
			kryptonLabel15.Values.ExtraText = "";
			kryptonLabel15.Values.Image = null;
			kryptonLabel15.Values.Text = ".APPV files path:";
			// 
			// btnOK2
			// 
			btnOK2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK2.ButtonStyle = ButtonStyle.Standalone;
			btnOK2.Location = new Point(267, 413);
			btnOK2.Name = "btnOK2";
			btnOK2.PaletteMode = PaletteMode.Global;
			btnOK2.Size = new Size(90, 25);
			btnOK2.TabIndex = 2;
			btnOK2.Text = "&OK";
			btnOK2.Values.ExtraText = "";
			btnOK2.Values.Image = null;
			btnOK2.Values.ImageStates.ImageCheckedNormal = null;
			btnOK2.Values.ImageStates.ImageCheckedPressed = null;
			btnOK2.Values.ImageStates.ImageCheckedTracking = null;
			btnOK2.Values.Text = "&OK";
			btnOK2.Click += btnOK_Click;
			// 
			// btnCancel2
			// 
			btnCancel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel2.ButtonStyle = ButtonStyle.Standalone;
			btnCancel2.DialogResult = DialogResult.Cancel;
			btnCancel2.Location = new Point(365, 413);
			btnCancel2.Name = "btnCancel2";
			btnCancel2.PaletteMode = PaletteMode.Global;
			btnCancel2.Size = new Size(90, 25);
			btnCancel2.TabIndex = 3;
			btnCancel2.Text = "&Cancel";
			btnCancel2.Values.ExtraText = "";
			btnCancel2.Values.Image = null;
			btnCancel2.Values.ImageStates.ImageCheckedNormal = null;
			btnCancel2.Values.ImageStates.ImageCheckedPressed = null;
			btnCancel2.Values.ImageStates.ImageCheckedTracking = null;
			btnCancel2.Values.Text = "&Cancel";
			// 
			// pageIntegration
			// 
			pageIntegration.Controls.Add(panelIntegration);
			pageIntegration.LastVisibleSet = true;
			pageIntegration.MinimumSize = new Size(50, 50);
			pageIntegration.Name = "pageIntegration";
			pageIntegration.Size = new Size(466, 448);
			pageIntegration.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			pageIntegration.Text = "Integration";
			pageIntegration.ToolTipTitle = "Page ToolTip";
			pageIntegration.UniqueName = "8B1430004F054AA48B1430004F054AA4";
			// 
			// panelIntegration
			// 
			panelIntegration.Controls.Add(btnOK4);
			panelIntegration.Controls.Add(btnCancel4);
			panelIntegration.Controls.Add(groupBoxWsOneUem);
			panelIntegration.Dock = DockStyle.Fill;
			panelIntegration.Location = new Point(0, 0);
			panelIntegration.Name = "panelIntegration";
			panelIntegration.PaletteMode = PaletteMode.Global;
			panelIntegration.PanelBackStyle = (PaletteBackStyle)52;
			panelIntegration.Size = new Size(466, 448);
			panelIntegration.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			panelIntegration.TabIndex = 2;
			// 
			// btnOK4
			// 
			btnOK4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK4.ButtonStyle = ButtonStyle.Standalone;
			btnOK4.Location = new Point(267, 412);
			btnOK4.Name = "btnOK4";
			btnOK4.PaletteMode = PaletteMode.Global;
			btnOK4.Size = new Size(90, 25);
			btnOK4.TabIndex = 2;
			btnOK4.Text = "&OK";
			btnOK4.Values.ExtraText = "";
			btnOK4.Values.Image = null;
			btnOK4.Values.ImageStates.ImageCheckedNormal = null;
			btnOK4.Values.ImageStates.ImageCheckedPressed = null;
			btnOK4.Values.ImageStates.ImageCheckedTracking = null;
			btnOK4.Values.Text = "&OK";
			btnOK4.Click += btnOK_Click;
			// 
			// btnCancel4
			// 
			btnCancel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel4.ButtonStyle = ButtonStyle.Standalone;
			btnCancel4.DialogResult = DialogResult.Cancel;
			btnCancel4.Location = new Point(365, 412);
			btnCancel4.Name = "btnCancel4";
			btnCancel4.PaletteMode = PaletteMode.Global;
			btnCancel4.Size = new Size(90, 25);
			btnCancel4.TabIndex = 3;
			btnCancel4.Text = "&Cancel";
			btnCancel4.Values.ExtraText = "";
			btnCancel4.Values.Image = null;
			btnCancel4.Values.ImageStates.ImageCheckedNormal = null;
			btnCancel4.Values.ImageStates.ImageCheckedPressed = null;
			btnCancel4.Values.ImageStates.ImageCheckedTracking = null;
			btnCancel4.Values.Text = "&Cancel";
			// 
			// groupBoxWsOneUem
			// 
			groupBoxWsOneUem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxWsOneUem.BackColor = Color.Transparent;
			groupBoxWsOneUem.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxWsOneUem.Controls.Add(cbWsOneUem);
			groupBoxWsOneUem.DarkerColors = true;
			groupBoxWsOneUem.DrawBottomLine = false;
			groupBoxWsOneUem.DrawShadows = false;
			groupBoxWsOneUem.ForceTransparent = true;
			groupBoxWsOneUem.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxWsOneUem.Location = new Point(4, 4);
			groupBoxWsOneUem.Name = "groupBoxWsOneUem";
			groupBoxWsOneUem.PaintDefault = false;
			groupBoxWsOneUem.Size = new Size(459, 51);
			groupBoxWsOneUem.TabIndex = 0;
			groupBoxWsOneUem.TabStop = false;
			groupBoxWsOneUem.Text = "Workspace ONE UEM";
			groupBoxWsOneUem.UseAlternateForeColor = false;
			// 
			// cbWsOneUem
			// 
			cbWsOneUem.LabelStyle = LabelStyle.NormalControl;
			cbWsOneUem.Location = new Point(11, 22);
			cbWsOneUem.Name = "cbWsOneUem";
			cbWsOneUem.PaletteMode = PaletteMode.Global;
			cbWsOneUem.Size = new Size(205, 20);
			cbWsOneUem.TabIndex = 0;
			cbWsOneUem.Text = "Workspace ONE UEM Integration";
			cbWsOneUem.Values.ExtraText = "";
			cbWsOneUem.Values.Image = null;
			cbWsOneUem.Values.Text = "Workspace ONE UEM Integration";
			// 
			// pageCeip
			// 
			pageCeip.Controls.Add(panelCeip);
			pageCeip.LastVisibleSet = true;
			pageCeip.MinimumSize = new Size(50, 50);
			pageCeip.Name = "pageCeip";
			pageCeip.Size = new Size(466, 448);
			pageCeip.StateCommon.Metrics.PageButtonSpecPadding = new Padding(-1);
			pageCeip.Text = "Renvivan CEIP";
			pageCeip.ToolTipTitle = "Page ToolTip";
			pageCeip.UniqueName = "381DC5BBC24B4F24381DC5BBC24B4F24";
			// 
			// panelCeip
			// 
			panelCeip.Controls.Add(labelCeipParticipation);
			panelCeip.Controls.Add(btnOK5);
			panelCeip.Controls.Add(btnCancel5);
			panelCeip.Controls.Add(groupBoxCeip);
			panelCeip.Dock = DockStyle.Fill;
			panelCeip.Location = new Point(0, 0);
			panelCeip.Name = "panelCeip";
			panelCeip.PaletteMode = PaletteMode.Global;
			panelCeip.PanelBackStyle = (PaletteBackStyle)52;
			panelCeip.Size = new Size(466, 448);
			panelCeip.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			panelCeip.TabIndex = 3;
			// 
			// btnOK5
			// 
			btnOK5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK5.ButtonStyle = ButtonStyle.Standalone;
			btnOK5.Location = new Point(267, 412);
			btnOK5.Name = "btnOK5";
			btnOK5.PaletteMode = PaletteMode.Global;
			btnOK5.Size = new Size(90, 25);
			btnOK5.TabIndex = 2;
			btnOK5.Text = "&OK";
			btnOK5.Values.ExtraText = "";
			btnOK5.Values.Image = null;
			btnOK5.Values.ImageStates.ImageCheckedNormal = null;
			btnOK5.Values.ImageStates.ImageCheckedPressed = null;
			btnOK5.Values.ImageStates.ImageCheckedTracking = null;
			btnOK5.Values.Text = "&OK";
			btnOK5.Click += btnOK_Click;
			// 
			// btnCancel5
			// 
			btnCancel5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel5.ButtonStyle = ButtonStyle.Standalone;
			btnCancel5.DialogResult = DialogResult.Cancel;
			btnCancel5.Location = new Point(365, 412);
			btnCancel5.Name = "btnCancel5";
			btnCancel5.PaletteMode = PaletteMode.Global;
			btnCancel5.Size = new Size(90, 25);
			btnCancel5.TabIndex = 3;
			btnCancel5.Text = "&Cancel";
			btnCancel5.Values.ExtraText = "";
			btnCancel5.Values.Image = null;
			btnCancel5.Values.ImageStates.ImageCheckedNormal = null;
			btnCancel5.Values.ImageStates.ImageCheckedPressed = null;
			btnCancel5.Values.ImageStates.ImageCheckedTracking = null;
			btnCancel5.Values.Text = "&Cancel";
			// 
			// groupBoxCeip
			// 
			groupBoxCeip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxCeip.BackColor = Color.Transparent;
			groupBoxCeip.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			groupBoxCeip.Controls.Add(btnModifyCeip);
			groupBoxCeip.DarkerColors = true;
			groupBoxCeip.DrawBottomLine = false;
			groupBoxCeip.DrawShadows = false;
			groupBoxCeip.ForceTransparent = true;
			groupBoxCeip.ForeColor = Color.FromArgb(21, 66, 139);
			groupBoxCeip.Location = new Point(4, 4);
			groupBoxCeip.Name = "groupBoxCeip";
			groupBoxCeip.PaintDefault = false;
			groupBoxCeip.Size = new Size(459, 51);
			groupBoxCeip.TabIndex = 0;
			groupBoxCeip.TabStop = false;
			groupBoxCeip.Text = "Renvivan Customer Experience Improvement Program";
			groupBoxCeip.UseAlternateForeColor = false;
			// 
			// labelCeipParticipation
			// 
			labelCeipParticipation.LabelStyle = LabelStyle.NormalControl;
			labelCeipParticipation.Location = new Point(11, 25);
			labelCeipParticipation.Name = "labelCeipParticipation";
			labelCeipParticipation.PaletteMode = PaletteMode.Global;
			labelCeipParticipation.Size = new Size(168, 20);
			labelCeipParticipation.TabIndex = 4;
			labelCeipParticipation.Text = "Participating in Renvivan CEIP";
			labelCeipParticipation.Values.ExtraText = "";
			labelCeipParticipation.Values.Image = null;
			labelCeipParticipation.Values.Text = "Participating in Renvivan CEIP";
			// 
			// btnModifyCeip
			// 
			btnModifyCeip.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnModifyCeip.ButtonStyle = ButtonStyle.Standalone;
			btnModifyCeip.Location = new Point(363, 17);
			btnModifyCeip.Name = "btnModifyCeip";
			btnModifyCeip.PaletteMode = PaletteMode.Global;
			btnModifyCeip.Size = new Size(90, 25);
			btnModifyCeip.TabIndex = 5;
			btnModifyCeip.Text = "&Modify...";
			btnModifyCeip.Values.ExtraText = "";
			btnModifyCeip.Values.Image = null;
			btnModifyCeip.Values.ImageStates.ImageCheckedNormal = null;
			btnModifyCeip.Values.ImageStates.ImageCheckedPressed = null;
			btnModifyCeip.Values.ImageStates.ImageCheckedTracking = null;
			btnModifyCeip.Values.Text = "&Modify...";
			btnModifyCeip.Click += btnModifyCeip_Click;
			// 
			// Settings
			// 
			AcceptButton = btnOK;
			AllowFormChrome = false;
			AutoScaleDimensions = new SizeF(6F, 13F);
			CancelButton = btnCancel;
			ClientSize = new Size(468, 620);
			Controls.Add(kryptonPanel);
			MaximizeBox = false;
			MaximumSize = new Size(1600, 620);
			MinimizeBox = false;
			MinimumSize = new Size(484, 620);
			Name = "Settings";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Settings";
			Shown += Settings_Shown;
			((System.ComponentModel.ISupportInitialize)(kryptonPanel)).EndInit();
			kryptonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(navigator)).EndInit();
			navigator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pageLocation)).EndInit();
			pageLocation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(kryptonPanel2)).EndInit();
			kryptonPanel2.ResumeLayout(false);
			groupBoxAdditionalFeatures.ResumeLayout(false);
			groupBoxAdditionalFeatures.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(panelSeparator)).EndInit();
			groupBoxPersonalizationFeatures.ResumeLayout(false);
			groupBoxPersonalizationFeatures.PerformLayout();
			groupLegacyMode.ResumeLayout(false);
			groupLegacyMode.PerformLayout();
			groupBoxLocation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pageAppV)).EndInit();
			pageAppV.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(kryptonPanel1)).EndInit();
			kryptonPanel1.ResumeLayout(false);
			kryptonGroupBox2.ResumeLayout(false);
			kryptonGroupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pageVersionHistory)).EndInit();
			pageVersionHistory.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(panelChangelog)).EndInit();
			panelChangelog.ResumeLayout(false);
			groupBoxChangelog.ResumeLayout(false);
			groupBoxChangelog.PerformLayout();
			groupBoxVersionHistory.ResumeLayout(false);
			groupBoxVersionHistory.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pageIntegration)).EndInit();
			pageIntegration.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(panelIntegration)).EndInit();
			panelIntegration.ResumeLayout(false);
			groupBoxWsOneUem.ResumeLayout(false);
			groupBoxWsOneUem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pageCeip)).EndInit();
			pageCeip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(panelCeip)).EndInit();
			panelCeip.ResumeLayout(false);
			panelCeip.PerformLayout();
			groupBoxCeip.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Container owning designer components, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private KryptonManager kryptonManager;
		private KryptonPanel kryptonPanel;
		private KryptonButton btnCancel;
		/// <summary>
		/// Primary OK button, the form's AcceptButton, enabled or disabled by
		/// UpdateControlVisibility.
		/// </summary>
		private KryptonButton btnOK;
		private KryptonNavigator navigator;
		private KryptonPage pageLocation;
		private KryptonPage pageAppV;
		private KryptonPanel kryptonPanel2;
		private KryptonButton btnChange;
		/// <summary>
		/// Hidden with the groups below shifted up by HandleLocationControls in integration mode.
		/// </summary>
		private WinFormHelpers.KryptonGroupBox groupBoxLocation;
		/// <summary>
		/// Its TextChanged event triggers UpdateControlVisibility whenever the shown path changes.
		/// </summary>
		private KryptonLabel labelLocation;
		private WinFormHelpers.KryptonGroupBox groupLegacyMode;
		private KryptonLabel kryptonLabel1;
		private KryptonButton btnLegacyUpgrade;
		private KryptonLabel labelLegacyManual;
		private KryptonPanel kryptonPanel1;
		private KryptonButton btnOK2;
		private KryptonButton btnCancel2;
		private WinFormHelpers.KryptonGroupBox groupBoxPersonalizationFeatures;
		private KryptonCheckBox cbPredefinedSettings;
		private KryptonCheckBox cbDownloadConfigTemplate;
		private KryptonCheckBox cbProfileCleanup;
		private KryptonCheckBox cbAdvanced;
		private KryptonCheckBox cbBackups;
		private KryptonCheckBox cbDirectFlex;
		/// <summary>
		/// Disabled in legacy mode, and cleared and locked when no configuration is loaded.
		/// </summary>
		private KryptonCheckBox cbSilo;
		private KryptonCheckBox cbUserEnvironment;
		private KryptonCheckBox cbConditions;
		private WinFormHelpers.KryptonGroupBox groupBoxAdditionalFeatures;
		private KryptonCheckBox cbFeatureApplicationMigration;
		private KryptonCheckBox cbFeatureAgentConfiguration;
		private KryptonCheckBox cbFeatureConditionSets;
		private KryptonCheckBox cbFeatureUserEnvironment;
		private KryptonCheckBox cbFeatureComputerEnvironment;
		private KryptonCheckBox cbShowConditions;
		private KryptonCheckBox cbShowComments;
		private KryptonPanel panelSeparator;
		private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
		private KryptonLabel kryptonLabel11;
		private KryptonButton btnBrowseAppV5path;
		private KryptonTextBox textAppV5path;
		private KryptonCheckBox cbAppV5;
		private KryptonLabel kryptonLabel15;
		private KryptonPage pageVersionHistory;
		private WinFormHelpers.KryptonGroupBox groupBoxVersionHistory;
		/// <summary>
		/// Gets its CheckedChanged handler in ValidateSelectedPath only when Group Policy does not
		/// force disk logging.
		/// </summary>
		private KryptonCheckBox cbVersionHistory;
		private KryptonButton btnDeleteVersionHistory;
		/// <summary>
		/// Range comes from Config.VersionHistoryCountMin to VersionHistoryCountMax. A blank field
		/// falls back to the minimum on save.
		/// </summary>
		private KryptonNumericUpDown txtMaxVersions;
		private KryptonLabel kryptonLabel2;
		private WinFormHelpers.KryptonGroupBox groupBoxChangelog;
		private KryptonPanel panelChangelog;
		private KryptonCheckBox cbChangelogDisk;
		private KryptonCheckBox cbChangelogEventlog;
		private KryptonButton btnOK3;
		private KryptonButton btnCancel3;
		private KryptonPage pageIntegration;
		private KryptonPanel panelIntegration;
		private KryptonButton btnOK4;
		private KryptonButton btnCancel4;
		private WinFormHelpers.KryptonGroupBox groupBoxWsOneUem;
		/// <summary>
		/// Its Tag carries the loaded state used to detect changes on save.
		/// </summary>
		private KryptonCheckBox cbWsOneUem;
		private KryptonPage pageCeip;
		private KryptonPanel panelCeip;
		private KryptonLabel labelCeipParticipation;
		private KryptonButton btnOK5;
		private KryptonButton btnCancel5;
		private WinFormHelpers.KryptonGroupBox groupBoxCeip;
		private KryptonButton btnModifyCeip;
		private KryptonPanel panelSeparator1;
		private KryptonCheckBox cbMultiDelete;
		private KryptonLabel lblMultiDeleteLimit;
		/// <summary>
		/// Range comes from Config.MultiDeleteLimitMin to MultiDeleteLimitMax. The designer value
		/// of 50 is replaced by the configured limit on validation.
		/// </summary>
		private KryptonNumericUpDown txtMultiDeleteLimit;
		#endregion designer
	}
}
