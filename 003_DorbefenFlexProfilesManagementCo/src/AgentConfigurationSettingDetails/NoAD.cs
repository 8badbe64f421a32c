/*
 * Builds a fixed three-level catalogue of agent configuration settings: category name, then group
 * name, then setting key mapped to a SettingData. Each SettingData comes from SettingData.Define,
 * which receives a label, a ControlType and, where given, trailing value or choice strings. The
 * private leaf dictionaries are built first. The category maps (BasicSettings, AdvancedSettings,
 * SyncToolBasicSettings, SyncToolAdvancedSettings, AdditionalSettingsRoot) hold references to
 * those leaves, and the public NoADData joins the five maps. All of it is filled by static field
 * initializers when the class is first used, in the order the fields are written, so each leaf
 * must be declared above the map that uses it. The class has no methods; it only holds this data
 * for other code to read.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
    /// <summary>
    /// NoAD is static and has no methods, so all of its state is its field initializers, which run
    /// once, the first time any member is touched. A collection initializer calls Dictionary.Add
    /// for each entry, so a duplicate key anywhere throws ArgumentException during that run. That
    /// surfaces as a TypeInitializationException and leaves the whole class unusable, so every key
    /// must be unique within its own dictionary.
    /// </summary>
    public static class NoAD
    {
        /// <summary>
        /// Each entry maps a setting key to SettingData.Define(label, control, values...). For
        /// ComboBox entries the trailing strings are the choices, each written as a number, a dash
        /// and a word, such as "0-Inactive". For TextBox and NumberBox entries a single trailing
        /// string, where present, is the text passed in. Here that text is a path, and each "\\" in
        /// the source is an escaped single backslash at run time.
        /// </summary>
        static readonly Dictionary<string, SettingData> ProfileArchives = new Dictionary<string, SettingData> {
            { "ProfileArchivePath", SettingData.Define("Profile archive path",                                              ControlType.TextBox,
                "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Archives")},
            { "HideProfileArchiveFolder", SettingData.Define("Hide profile archive folder",                                 ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "CompressArchives", SettingData.Define("Compress profile archives",                                           ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "RestoreLastModified", SettingData.Define("Restore file modification dates",                                  ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Same shape as ProfileArchives. NumberBox values such as the "10" for BackupCount are
        /// passed as strings, not integers, so any code that needs them as numbers has to parse
        /// them.
        /// </summary>
        static readonly Dictionary<string, SettingData> ProfileBackup = new Dictionary<string, SettingData> {
            { "BackupPath", SettingData.Define("Profile archive backup path",                                               ControlType.TextBox,
                "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Backups")},
            { "HideBackupFolder", SettingData.Define("Hide backup folder",                                                  ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "BackupCount", SettingData.Define("Backup count",                                                             ControlType.NumberBox,
                "10")},
            { "BackupDaily", SettingData.Define("Backup daily",                                                             ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// LogLevel offers five choices, numbered 0 to 4 from DEBUG up to FATAL. The SyncTool log
        /// level further down stops at 3, so the two lists are not interchangeable.
        /// MaximumLogFileSize passes "512" with a kB unit in its label, which is half of 1024 kB.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineLogging = new Dictionary<string, SettingData> {
            { "LogFileName", SettingData.Define("Log filename",                                                             ControlType.TextBox,
                "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Logs\\FlexEngine.log")},
            { "LogLevel", SettingData.Define("Log level",                                                                   ControlType.ComboBox,
                "0-DEBUG", "1-INFO", "2-WARN", "3-ERROR", "4-FATAL")},
            { "MaximumLogFileSize", SettingData.Define("Maximum log file size (in kB)",                                     ControlType.NumberBox,
                "512")},
            { "LogProfileArchiveFolderSize", SettingData.Define("Log total size of profile archive and profile archive backup folders",  ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Every entry here is a 0/1 ComboBox except the two size thresholds, which are NumberBox
        /// entries passing "0". Their labels give the unit as kB, so a value of 2048 would read as
        /// 2 × 1024 kB. EventLogIncludeBackupFolder is tied to those thresholds only by its label;
        /// this dictionary holds no link between entries.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineEventLogging = new Dictionary<string, SettingData> {
            { "EventLog", SettingData.Define("Log to Windows event log",                                                    ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "AppBlockingEventLog", SettingData.Define("Log application blocking actions",                                 ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "EventLogAsync", SettingData.Define("Log asynchronous user environment actions",                              ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "EventLogDirectFlexRefresh", SettingData.Define("Log DirectFlex refresh",                                     ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "PrivilegeElevationEventLog", SettingData.Define("Log privilege elevation actions",                           ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DeElevationEventLog", SettingData.Define("Log de-elevation actions",                                         ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "EventLogUEMRefresh", SettingData.Define("Log user environment refresh",                                      ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "EventLogMaxFileSize", SettingData.Define("Log warning if a profile archive's file size exceeds (in kB)",    ControlType.NumberBox,
                "0")},
            { "EventLogMaxFolderSize", SettingData.Define("Log warning if profile archive folder size exceeds (in kB)",     ControlType.NumberBox,
                "0")},
            { "EventLogIncludeBackupFolder", SettingData.Define("Also take backup folder size into account",                ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// The choice numbers are not contiguous: both action lists jump to 1000, so the number
        /// before the dash cannot serve as an index into the list. For example,
        /// ArchivePathMissingAction has "1000-Logoff" at position 2. The config action has two
        /// choices and the archive action has three. The two Message entries pass no trailing
        /// string, so Define gets only a label and a control kind.
        /// </summary>
        static readonly Dictionary<string, SettingData> PathsMissingAtLogon = new Dictionary<string, SettingData>
        {
            { "ConfigPathMissingAction", SettingData.Define("Action to take if config path is unavailable",                 ControlType.ComboBox,
                "0-Skip Import", "1000-LogOff")},
            { "ConfigPathMissingMessage", SettingData.Define("Message to display if config path is unavailable",           ControlType.TextBox)},
            { "ConfigPathMissingMessageTimeout", SettingData.Define("Timeout to dismiss config path message (in seconds)",  ControlType.NumberBox,
                "10")},
            { "ArchivePathMissingAction", SettingData.Define("Action to take if profile archive path is unavailable",      ControlType.ComboBox,
                "0-Skip Import", "1-Apply User Environment Settings", "1000-Logoff")},
            { "ArchivePathMissingMessage", SettingData.Define("Message to display if profile archive path is unavailable", ControlType.TextBox)},
            { "ArchivePathMissingMessageTimeout", SettingData.Define("Timeout to dismiss profile archive path message (in seconds)",
                                                                                                                            ControlType.NumberBox,
                "10")},
        };
        /// <summary>
        /// Three independent 0/1 switches. Nothing in this class links them, so any dependency
        /// between them lies with the code that reads the values.
        /// </summary>
        static readonly Dictionary<string, SettingData> SelfSupport = new Dictionary<string, SettingData>
        {
            { "SelfSupportDisallowed", SettingData.Define("Prevent access to Self-Support Tool",                            ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "AllowMultiSelect", SettingData.Define("Allow resetting multiple profile archives",                           ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ManageAutoStartShortcuts", SettingData.Define("Allow user-managed auto-start shortcuts",                     ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };

        /// <summary>
        /// Category map for the basic agent settings, mapping group names to the leaf dictionaries
        /// above. It stores references, not copies, so a change made to ProfileArchives later is
        /// also seen through BasicSettings and NoADData. Static initializers run top to bottom, so
        /// each referenced field must already be assigned. A leaf moved below this line would still
        /// compile but would be stored here as null.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, SettingData>> BasicSettings = new Dictionary<string, Dictionary<string, SettingData>> {
            { "Profile Archives", ProfileArchives },
            { "Profile Archive Backups", ProfileBackup },
            { "Logging", FlexEngineLogging },
            { "Event Log", FlexEngineEventLogging },
            { "Paths Unavailable at Logon", PathsMissingAtLogon },
            { "Self-Support Tool", SelfSupport },
        };
        /// <summary>
        /// Miscellaneous agent switches. AdvancedSettings lists this group last even though it is
        /// declared first. SpecialDriveMappingLogic offers "2-Active" rather than "1-Active", and
        /// UseUCPDWorkaround lists "1-Active" before "0-Inactive". Define receives both the numbers
        /// and the order exactly as written, so keep both when editing. The long labels are wrapped
        /// across source lines only; each is still one string argument.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingGeneral = new Dictionary<string, SettingData>
        {
            { "AllowAdmxOverride", SettingData.Define("ADMX-based settings override existing user registry policy configuration", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "AllowAdmxInSession", SettingData.Define("Allow ADMX, application blocking, Horizon Smart Policies and privilege elevation during a session",
                                                                                                                               ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "CertificateSupport", SettingData.Define("Certificate support for mandatory profiles", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ApplicationBlockingSupportDFSPath", SettingData.Define("DFS namespace for application blocking support", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "GlobalExcludesConfigFile", SettingData.Define("Global excludes config file", ControlType.TextBox)},
            { "RunOnceIsComputerAgnostic", SettingData.Define("Ignore computer name for run-once flag files", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "LicenseLocation", SettingData.Define("License location", ControlType.TextBox)},
            { "MaximumHorizonLogFileSize", SettingData.Define("Maximum file size of secondary log file on Horizon (in kB)",
                                                                                                                ControlType.NumberBox,
                "512")},
            { "OverrideHideDrives", SettingData.Define("Override previously hidden drive letters", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "EnvVarPrefix", SettingData.Define("Prefix for environment variables", ControlType.TextBox)},
            { "ProcessEnvVarBeforeFolderRedirection", SettingData.Define("Process environment variable settings before folder redirection",
                                                                                                                                ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "SpecialDriveMappingLogic", SettingData.Define("Special drive mapping logic", ControlType.ComboBox,
                "0-Inactive", "2-Active")},
            { "EnableRegParser", SettingData.Define("Use built-in registry parser", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UseUCPDWorkaround", SettingData.Define("Use workaround for default applications and FTAs", ControlType.ComboBox,
                "1-Active", "0-Inactive")},
            { "ValidateRegFile", SettingData.Define("Validate .REG file in case of import failure ", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Switches for how a NoAD configuration file applies. DisableForGroupMembers and
        /// IfMemberOf are free-text TextBox entries with no passed value, so nothing here checks
        /// what a group entry looks like. DisableForAdmin lists "1-Active" first, the reverse of
        /// the usual order in this class.
        /// </summary>
        static readonly Dictionary<string, SettingData> NoadConfig = new Dictionary<string, SettingData>
        {
            { "DisableForAdmin", SettingData.Define("Disable for administrator", ControlType.ComboBox,
                "1-Active", "0-Inactive")},
            { "DisableForGroupMembers", SettingData.Define("Disable if member of group", ControlType.TextBox)},
            { "MultipleConfig", SettingData.Define("Support settings from multiple NoAD configuration files", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "IfMemberOf", SettingData.Define("Apply settings from this NoAD config file if member of group", ControlType.TextBox)},
        };
        /// <summary>
        /// Both entries list "1-Active" before "0-Inactive", the reverse of most ComboBox entries
        /// in this class. That order is what Define receives.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingMultiSession = new Dictionary<string, SettingData>
        {
            { "MultiSession", SettingData.Define("Perform single import and export", ControlType.ComboBox,
                "1-Active", "0-Inactive")},
            { "HorizonSmartPoliciesMultiSession", SettingData.Define("Apply Horizon Smart Policies in every session", ControlType.ComboBox,
                "1-Active", "0-Inactive")},
        };
        /// <summary>
        /// PrinterMappingTimeoutAction numbers its choices from 1, with no 0, so a value of 0 has
        /// no matching label in this list. Read with the units in their labels, the passed values
        /// are a 15-second timeout, 20 retries each for mapping and unmapping, 5 spooler retries,
        /// and a 1000 ms (one-second) spooler delay.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingPrintermapping = new Dictionary<string, SettingData>
        {
            { "PrinterMappingTimeout", SettingData.Define("Printer mapping timeout (in seconds)", ControlType.NumberBox,
                "15")},
            { "PrinterMappingTimeoutAction", SettingData.Define("Printer mapping timeout action", ControlType.ComboBox,
                "1-Continue in background",
                "2-Continue in background at reduced priority",
                "3-Terminate")},
            { "MapPrinterRetryCount", SettingData.Define("Number of retries when mapping", ControlType.NumberBox,
                "20")},
            { "UnmapPrinterRetryCount", SettingData.Define("Number of retries when unmapping", ControlType.NumberBox,
                "20")},
            { "SpoolerRetryCount", SettingData.Define("Number of retries for spooler-related mapping failures", ControlType.NumberBox,
                "5")},
            { "SpoolerRetryWait", SettingData.Define("Delay between spooler-related retries (in ms)", ControlType.NumberBox,
                "1000")},
        };
        /// <summary>
        /// Each label begins "Disable ...", while the choices run "1-Inactive" then "0-Active". So
        /// the number is the reverse of the word: 0 pairs with the disabling being active. Keep
        /// each number with its word when editing, since swapping one would invert what the label
        /// reports.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingFolderRedirection = new Dictionary<string, SettingData>
        {
            { "FolderRedirectionUndo", SettingData.Define("Disable undo at logoff", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "FolderRedirectionLocalization", SettingData.Define("Disable folder name localization", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
        };
        /// <summary>
        /// The two group-membership entries are TextBox entries with no passed value. ExportOnly
        /// and SkipExportForFailedImport are separate 0/1 switches, and nothing in this dictionary
        /// stops both from being on.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDisableImportExport = new Dictionary<string, SettingData>
        {
            { "DisableImportExportForGroupsOfUsers", SettingData.Define("Disable import and export if user is a member of", ControlType.TextBox)},
            { "DisableImportExportForGroupsOfDevices", SettingData.Define("Disable import and export if device is a member of", ControlType.TextBox)},
            { "ExportOnly", SettingData.Define("Only perform path-based export", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "SkipExportForFailedImport", SettingData.Define("Skip export if import failed", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// This group appears in AdvancedSettings as "Agent Features". Every entry except
        /// DisablePersonalization uses the inverted "1-Inactive", "0-Active" pair under a "Disable
        /// ..." label. DisablePersonalization uses "0-Inactive", "1-Active" like most of the class,
        /// so check which pattern an entry uses before copying it. Key casing varies between
        /// UEMAction... and UemAction..., and Dictionary's default comparer is case-sensitive, so
        /// lookups must use exactly the casing written here.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDisableDEM = new Dictionary<string, SettingData>
        {
            { "UEMActionDriveMappingDuringLogon", SettingData.Define("Disable drive mappings during logon", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionFileTypeAssociationDuringLogon", SettingData.Define("Disable file type associations during logon", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionPrinterMappingDuringLogon", SettingData.Define("Disable printer mappings during logon", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionShortCutDuringLogon", SettingData.Define("Disable shortcuts during logon", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "DisablePersonalization", SettingData.Define("Disable personalization", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UemActionAdmx", SettingData.Define("Disable ADMX-based settings", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UemActionAppVolumes", SettingData.Define("Disable App Volumes settings", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionApplicationBlocking", SettingData.Define("Disable application blocking", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UemActionHideDrive", SettingData.Define("Disable drive hiding", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionDriveMapping", SettingData.Define("Disable drive mappings", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionEnvVar", SettingData.Define("Disable environment variables", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionFileTypeAssociation", SettingData.Define("Disable file type associations", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionFolderRedirection", SettingData.Define("Disable folder redirection", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionHorizonPolicy", SettingData.Define("Disable Horizon Smart Policies", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionPrinterMapping", SettingData.Define("Disable printer mappings", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionPrivilegeElevation", SettingData.Define("Disable privilege elevation", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionImport", SettingData.Define("Disable settings import", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionShortcut", SettingData.Define("Disable shortcuts", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UEMActionTask", SettingData.Define("Disable tasks", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UemActionTriggeredTask", SettingData.Define("Disable triggered tasks", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "UemActionMigrate", SettingData.Define("Disable application migration", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
        };
        /// <summary>
        /// The label "Disable for administrator" also appears in NoadConfig. Labels may repeat
        /// freely; only keys must be unique within a dictionary. The two Skip... group entries are
        /// TextBox entries with no passed value, and the admin entry is a plain 0/1 ComboBox.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingRemoveLocalProfile = new Dictionary<string, SettingData>
        {
            { "RemoveLocalProfileAtLogoff", SettingData.Define("Remove local profile at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "SkipRemoveLocalProfileAtLogoffForGroupsOfUsers", SettingData.Define("Skip if user is a member of", ControlType.TextBox)},
            { "SkipRemoveLocalProfileAtLogoffForGroupsOfDevices", SettingData.Define("Skip if device is a member of", ControlType.TextBox)},
            { "SkipRemoveLocalProfileAtLogoffForAdminGroup", SettingData.Define("Disable for administrator", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Counter entries 1 to 9 each pass a Windows performance counter path. In source each "\\"
        /// is an escaped single backslash, so PerformanceCounter1 holds \Processor(_Total)\%
        /// Processor Time at run time. PerformanceCounter10 and PerformanceLogFilename pass no
        /// value. Read with their labels' units, the two limits are 1000 ms (one second) and 2000
        /// ms (two seconds).
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDiagnostics = new Dictionary<string, SettingData>
        {
            { "PerformanceLogFilename", SettingData.Define("Performance log filename", ControlType.TextBox)},
            { "PerformanceCounter1", SettingData.Define("Performance Counter 1", ControlType.TextBox,
                "\\Processor(_Total)\\% Processor Time")},
            { "PerformanceCounter2", SettingData.Define("Performance Counter 2", ControlType.TextBox,
                "\\System\\Context Switches/sec")},
            { "PerformanceCounter3", SettingData.Define("Performance Counter 3", ControlType.TextBox,
                "\\System\\Processor Queue Length")},
            { "PerformanceCounter4", SettingData.Define("Performance Counter 4", ControlType.TextBox,
                "\\PhysicalDisk(_Total)\\Avg. Disk Queue Length")},
            { "PerformanceCounter5", SettingData.Define("Performance Counter 5", ControlType.TextBox,
                "\\PhysicalDisk(_Total)\\Disk Reads/sec")},
            { "PerformanceCounter6", SettingData.Define("Performance Counter 6", ControlType.TextBox,
                "\\PhysicalDisk(_Total)\\Disk Writes/sec")},
            { "PerformanceCounter7", SettingData.Define("Performance Counter 7", ControlType.TextBox,
                "\\PhysicalDisk(_Total)\\Avg. Disk sec/Transfer")},
            { "PerformanceCounter8", SettingData.Define("Performance Counter 8", ControlType.TextBox,
                "\\Memory\\% Committed Bytes In Use")},
            { "PerformanceCounter9", SettingData.Define("Performance Counter 9", ControlType.TextBox,
                "\\Memory\\Page Faults/sec")},
            { "PerformanceCounter10", SettingData.Define("Performance Counter 10", ControlType.TextBox)},
            { "LogProcessStatsAtLogonAndLogoff", SettingData.Define("Log process stats at logon and logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "LogProcessStatsForRegistryImport", SettingData.Define("Log process stats for registry import", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "CpuConsumptionLimit", SettingData.Define("CPU consumption limit (in ms)", ControlType.NumberBox,
                "1000")},
            { "CallTimeLimit", SettingData.Define("Log slow calls (in ms)", ControlType.NumberBox,
                "2000")},
            { "AdmxLogging", SettingData.Define("Verbose logging", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Commands run on the user side. The same four labels appear in the AsSystem group below,
        /// and only the keys tell the two groups apart, so a lookup by label alone would be
        /// ambiguous.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingCustomCommandAsUser = new Dictionary<string, SettingData>
        {
            { "PreExecutionCommand", SettingData.Define("Command to run before path-based import", ControlType.TextBox)},
            { "PostLogonCommand", SettingData.Define("Command to run after path-based import", ControlType.TextBox)},
            { "PreLogoffCommand", SettingData.Define("Command to run before path-based export", ControlType.TextBox)},
            { "PostLogoffCommand", SettingData.Define("Command to run after path-based export", ControlType.TextBox)},
            { "ExpandCustomCommands", SettingData.Define("Expand environment variables", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Keys mirror the user group above with an AsSystem suffix, with one exception. The first
        /// entry here is PreLogonCommandAsSystem, while the user group has PreExecutionCommand, so
        /// adding or stripping the suffix does not map those two keys onto each other.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingCustomCommandAsSystem = new Dictionary<string, SettingData>
        {
            { "PreLogonCommandAsSystem", SettingData.Define("Command to run before path-based import", ControlType.TextBox)},
            { "PostLogonCommandAsSystem", SettingData.Define("Command to run after path-based import", ControlType.TextBox)},
            { "PreLogoffCommandAsSystem", SettingData.Define("Command to run before path-based export", ControlType.TextBox)},
            { "PostLogoffCommandAsSystem", SettingData.Define("Command to run after path-based export", ControlType.TextBox)},
            { "ExpandCustomCommandsAsSystem", SettingData.Define("Expand environment variables", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// PendingExportsTimeout passes "120", which is two minutes given the seconds unit in its
        /// label. DelegatePendingExports is a separate 0/1 switch, and nothing here ties the two
        /// together.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDelegatePendingExports = new Dictionary<string, SettingData>
        {
            { "DelegatePendingExports", SettingData.Define("Delegate pending exports", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "PendingExportsTimeout", SettingData.Define("Timeout for delegated export (in seconds)", ControlType.NumberBox,
                "120")},
        };
        /// <summary>
        /// DisableDirectFlex has three choices rather than a 0/1 pair. The compatibility-fix
        /// entries mix both ComboBox patterns: DirectFlexRenewHook and DirectFlexHookLoadLibrary
        /// list "1-Inactive" first, while the other two list "0-Inactive" first. The notification
        /// delay passes "15", which is 15 seconds by its label.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDirectFlex = new Dictionary<string, SettingData>
        {
            { "OnlyExportAtLogoff", SettingData.Define("Only export at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DirectFlexNotification", SettingData.Define("Show DirectFlex notification", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DirectFlexNotificationDelay", SettingData.Define("DirectFlex notification delay (in seconds)", ControlType.NumberBox,
                "15")},
            { "DirectFlexHideExitNotification", SettingData.Define("Hide DirectFlex exit notification", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DirectFlexRenewHook", SettingData.Define("Compatibility fix for BeyondTrust and Avecto", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "DirectFlexHookLoadLibrary", SettingData.Define("Compatibility fix for Renvivan Horizon PCoIP smart card redirection", ControlType.ComboBox,
                "1-Inactive", "0-Active")},
            { "DirectFlexFollowJMPHook", SettingData.Define("Compatibility fix for Sophos Endpoint Protection", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DirectFlexExportFallback", SettingData.Define("Compatibility fix for Symantec Endpoint Protection", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DisableDirectFlex", SettingData.Define("Disable DirectFlex", ControlType.ComboBox,
                "0-Inactive", "1-Disable DirectFlex", "2-Disable DirectFlex and process DirectFlex config files during logon and logoff")},
        };
        /// <summary>
        /// Two free-text entries with no passed values. Nothing in this class checks whether either
        /// is set or how they relate.
        /// </summary>
        static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingSilo = new Dictionary<string, SettingData>
        {
            { "SiloIniFilePath", SettingData.Define("Silo-specific config path", ControlType.TextBox)},
            { "SiloSuffix", SettingData.Define("Silo-specific suffix", ControlType.TextBox)},
        };
        /// <summary>
        /// Category map for the advanced agent settings. Group names are keys of this map only, so
        /// "Miscellaneous" can appear here and again in SyncToolAdvancedSettings without clashing.
        /// The order written here differs from the declaration order above. The entries are added
        /// in the order written, and no group is referenced twice.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, SettingData>> AdvancedSettings = new Dictionary<string, Dictionary<string, SettingData>> {
            { "NoAD Mode Configuration", NoadConfig },
            { "Agent Features", FlexEngineAdvancedSettingDisableDEM },
            { "Custom Commands", FlexEngineAdvancedSettingCustomCommandAsUser },
            { "Custom Commands as SYSTEM", FlexEngineAdvancedSettingCustomCommandAsSystem },
            { "Delegate Pending Exports", FlexEngineAdvancedSettingDelegatePendingExports },
            { "Diagnostics", FlexEngineAdvancedSettingDiagnostics },
            { "DirectFlex", FlexEngineAdvancedSettingDirectFlex },
            { "Folder Redirection", FlexEngineAdvancedSettingFolderRedirection },
            { "Import/Export", FlexEngineAdvancedSettingDisableImportExport },
            { "Multiple Concurrent Sessions", FlexEngineAdvancedSettingMultiSession },
            { "Printer Mapping", FlexEngineAdvancedSettingPrintermapping },
            { "Remove Local Profile at Logoff", FlexEngineAdvancedSettingRemoveLocalProfile },
            { "Silo Support", FlexEngineAdvancedSettingSilo },
            { "Miscellaneous", FlexEngineAdvancedSettingGeneral },
        };
        /// <summary>
        /// SyncBackups numbers its three choices 0 to 2 by when syncing happens, not as on/off.
        /// LocalSyncPath passes a path starting with %LOCALAPPDATA%. That is a Windows
        /// environment-variable reference, kept in the string literally with its percent signs.
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolGeneral = new Dictionary<string, SettingData>
        {
            { "SyncTool", SettingData.Define("SyncTool", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "LocalSyncPath", SettingData.Define("Local sync path", ControlType.TextBox,
                "%LOCALAPPDATA%\\Renvivan DEM")},
            { "SyncBackups", SettingData.Define("Synchronize profile archive backups", ControlType.ComboBox,
                "0-Only at logoff", "1-During session and at logoff", "2-Only during session")},
            { "SyncFlexEngineLog", SettingData.Define("Sync local FlexEngine log file to network at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Every value is a string of seconds, going by the labels. Each sync interval is 3600 s,
        /// or one hour, and each retry interval is 300 s, or five minutes, so a retry interval is
        /// one twelfth of a sync interval.
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolSynchronizationIntervals = new Dictionary<string, SettingData>
        {
            { "ConfigSyncInterval", SettingData.Define("Flex Config sync interval (in seconds)", ControlType.NumberBox,
                "3600")},
            { "RepositorySyncInterval", SettingData.Define("FlexRepository sync interval (in seconds)", ControlType.NumberBox,
                "3600")},
            { "ProfileArchiveSyncInterval", SettingData.Define("Profile archives sync interval (in seconds)", ControlType.NumberBox,
                "3600")},
            { "ConfigRetryInterval", SettingData.Define("Flex Config retry interval (in seconds)", ControlType.NumberBox,
                "300")},
            { "RepositoryRetryInterval", SettingData.Define("FlexRepository retry interval (in seconds)", ControlType.NumberBox,
                "300")},
            { "ProfileArchiveRetryInterval", SettingData.Define("Profile archives retry interval (in seconds)", ControlType.NumberBox,
                "300")},
        };
        /// <summary>
        /// SyncToolLogLevel stops at "3-ERROR", one choice shorter than the agent LogLevel list.
        /// The three size entries pass "0". Only the labels link the status-log maximum to its
        /// truncation size, and nothing here checks that the truncation size is smaller than the
        /// maximum. SyncToolResidentMaxLogLines passes "500".
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolLogging = new Dictionary<string, SettingData>
        {
            { "SyncToolLog", SettingData.Define("Create SyncTool log file", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "SyncToolLogLevel", SettingData.Define("Log level", ControlType.ComboBox,
                "0-DEBUG", "1-INFO", "2-WARN", "3-ERROR")},
            { "SyncToolLogMaxSize", SettingData.Define("Maximum log file size (in kB)", ControlType.NumberBox,
                "0")},
            { "SyncToolStatusLog", SettingData.Define("Create central sync status log file", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "SyncToolStatusLogMaxSize", SettingData.Define("Maximum sync status log file size (in kB)", ControlType.NumberBox,
                "0")},
            { "SyncToolStatusLogLeaveSize", SettingData.Define("Truncate sync status log file to this size (in kB)", ControlType.NumberBox,
                "0")},
            { "SyncToolResidentMaxLogLines", SettingData.Define("Maximum number of log entries in UI", ControlType.NumberBox,
                "500")},
        };
        /// <summary>
        /// Category map for the SyncTool's basic groups. The group name "Logging" also appears in
        /// BasicSettings. The two are separate dictionaries, so the names do not collide, and
        /// callers tell them apart by the category key they go through.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, SettingData>> SyncToolBasicSettings = new Dictionary<string, Dictionary<string, SettingData>> {
            { "General", SyncToolGeneral },
            { "Logging", SyncToolLogging },
            { "Synchronization Intervals", SyncToolSynchronizationIntervals },
        };
        /// <summary>
        /// Four independent 0/1 switches, exposed as "Miscellaneous" in SyncToolAdvancedSettings.
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolMiscAdvanced = new Dictionary<string, SettingData>
        {
            { "DoNotSynchronizeIcons", SettingData.Define("Do not synchronize icons", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "DoNotUseLaptopConflictResolution", SettingData.Define("Do not use laptop conflict resolution", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "HideSyncButton", SettingData.Define("Hide 'Sync' button in resident mode UI", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "WatchLocalProfileArchiveChanges", SettingData.Define("Watch local profile archive changes", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Every entry is a "0-Inactive", "1-Active" pair, and every key ends in AfterSync. The
        /// group is the first entry in SyncToolAdvancedSettings.
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolFlexEngineRefresh = new Dictionary<string, SettingData>
        {
            { "DirectFlexRefreshAfterSync", SettingData.Define("Refresh DirectFlex configuration", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshAdmXAfterSync", SettingData.Define("Refresh ADMX-based settings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshApplicationBlockingAfterSync", SettingData.Define("Refresh application blocking settings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshDriveMappingAfterSync", SettingData.Define("Refresh drive mappings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshEnvVarAfterSync", SettingData.Define("Refresh environment variables", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshFtaAfterSync", SettingData.Define("Refresh file type associations", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshHorizonAfterSync", SettingData.Define("Refresh Horizon Smart Policies settings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshPrinterMappingAfterSync", SettingData.Define("Refresh printer mappings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshPrivilegeElevationAfterSync", SettingData.Define("Refresh privilege elevation settings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshShortcutAfterSync", SettingData.Define("Refresh shortcuts", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "UEMRefreshTriggeredTaskAfterSync", SettingData.Define("Refresh triggered task settings", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Network thresholds and force-sync switches. MaximumLatency passes "1" with a ms unit,
        /// while PingTimeout passes "5" seconds, which is 5000 ms. PingCache is 60 s, or one
        /// minute. The force-sync keys come in sets of four for each of logon, session and logoff.
        /// Their casing varies, such as ForceRepositorySyncAtLogoff next to ForceSyncAtLogOff, and
        /// keys are matched case-sensitively.
        /// </summary>
        static readonly Dictionary<string, SettingData> SyncToolNetworkDetection = new Dictionary<string, SettingData>
        {
            { "MinimumBandWidth", SettingData.Define("Minimum bandwidth (in kB/s)", ControlType.NumberBox,
                "32")},
            { "MaximumLatency", SettingData.Define("Maximum latency (in ms)", ControlType.NumberBox,
                "1")},
            { "PingSize", SettingData.Define("Ping size (in bytes)", ControlType.NumberBox,
                "2048")},
            { "PingCount", SettingData.Define("Number of pings", ControlType.NumberBox,
                "3")},
            { "PingTimeout", SettingData.Define("Ping timeout (in seconds)", ControlType.NumberBox,
                "5")},
            { "PingCache", SettingData.Define("Ping cache (in seconds)", ControlType.NumberBox,
                "60")},
            { "DFSNamespaceSupport", SettingData.Define("DFS namespace support", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "PreferIPv6", SettingData.Define("Prefer IPv6 when resolving host names", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceSyncAtLogOn", SettingData.Define("Force sync at logon", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceConfigSyncAtLogOn", SettingData.Define("Force sync of Flex Config at logon", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceRepositorySyncAtLogOn", SettingData.Define("Force sync of FlexRepository at logon", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceProfileArchiveSyncAtLogOn", SettingData.Define("Force sync of profile archives at logon", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceSyncDuringSession", SettingData.Define("Force sync during session", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceConfigSyncDuringSession", SettingData.Define("Force sync of Flex Config during session", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceRepositorySyncDuringSession", SettingData.Define("Force sync of FlexRepository during session", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceProfileArchiveSyncDuringSession", SettingData.Define("Force sync of profile archives during session", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceSyncAtLogOff", SettingData.Define("Force sync at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceConfigSyncAtLogOff", SettingData.Define("Force sync of Flex Config at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceRepositorySyncAtLogoff", SettingData.Define("Force sync of FlexRepository at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
            { "ForceProfileArchiveSyncAtLogOff", SettingData.Define("Force sync of profile archives at logoff", ControlType.ComboBox,
                "0-Inactive", "1-Active")},
        };
        /// <summary>
        /// Category map for the SyncTool's advanced groups. Its "Miscellaneous" entry points to
        /// SyncToolMiscAdvanced, not to the agent group of the same name in AdvancedSettings.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, SettingData>> SyncToolAdvancedSettings = new Dictionary<string, Dictionary<string, SettingData>> {
            { "Trigger FlexEngine refresh", SyncToolFlexEngineRefresh },
            { "Network Detection", SyncToolNetworkDetection },
            { "Miscellaneous", SyncToolMiscAdvanced },
        };

        /// <summary>
        /// Starts empty, and nothing in this class fills it. It is private, so other code reaches
        /// it only as NoADData["Additional Settings"]["Custom"]. That is the same instance, so
        /// entries added there are visible to every other reader of NoADData.
        /// </summary>
        static readonly Dictionary<string, SettingData> AdditionalSettings = new Dictionary<string, SettingData>();
        /// <summary>
        /// Wraps AdditionalSettings in a one-group map so that the "Additional Settings" category
        /// has the same three-level shape as the other categories.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, SettingData>> AdditionalSettingsRoot = new Dictionary<string, Dictionary<string, SettingData>>
        {
            { "Custom", AdditionalSettings }
        };

        /// <summary>
        /// The only public member and the root of the catalogue: category, then group, then setting
        /// key. The field is readonly, but the dictionaries are not, so callers can add, remove or
        /// replace entries at any level. Each level holds shared instances, so such changes are
        /// seen everywhere in the process. A read like NoADData["Basic
        /// Settings"]["Logging"]["LogLevel"] throws KeyNotFoundException if any key is misspelt or
        /// differs in case; TryGetValue avoids that.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>> NoADData
            = new Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>>
        {
            { "Basic Settings", BasicSettings },
            { "Advanced Settings", AdvancedSettings },
            { "SyncTool Basic Settings", SyncToolBasicSettings },
            { "SyncTool Advanced Settings", SyncToolAdvancedSettings },
            { "Additional Settings", AdditionalSettingsRoot },
        };
    }
}
