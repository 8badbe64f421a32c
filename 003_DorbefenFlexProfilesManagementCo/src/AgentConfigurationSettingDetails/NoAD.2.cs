/*
 * Builds a fixed three-level catalogue of agent configuration settings from static dictionaries. A
 * tier name maps to category names, and each category maps setting keys to SettingData entries.
 * Each entry is made by SettingData.Define from a display label, a ControlType and a string array
 * holding either choices or default text. The leaf dictionaries are declared first, the grouping
 * dictionaries then collect them under display names, and the public NoADData field joins the five
 * tiers. Only NoADData is public, so code outside the class reaches every other dictionary through
 * it. All of this is built once, in declaration order, when the NoAD type is first initialized,
 * and every reader shares those instances afterwards.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
    /// <summary>
    /// The class holds only static data and has no methods. Static field initializers run in
    /// textual order, so a grouping dictionary that listed a leaf declared below it would capture
    /// null. Leaves must therefore stay above the groups that reference them. A duplicate key in
    /// any collection initializer makes Dictionary.Add throw ArgumentException during type
    /// initialization. That surfaces as TypeInitializationException on the first access to NoAD.
    /// </summary>
    public static class NoAD
    {
        #region *** Basic Settings ***
        /// <summary>
        /// Lookups use the default ordinal, case-sensitive string comparer, so "ProfileArchivePath"
        /// and "profilearchivepath" are different keys. In the path default, each doubled backslash
        /// is a C# escape for one backslash. %username% stays as literal text because nothing in
        /// this class expands it. Each ComboBox option string pairs a number with a label, as in
        /// "0-Inactive".
        /// </summary>
        private static readonly Dictionary<string, SettingData> ProfileArchives = new Dictionary<string, SettingData>
        {
            { "ProfileArchivePath",
                SettingData.Define("Profile archive path", ControlType.TextBox, new string[] { "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Archives" }) },

            { "HideProfileArchiveFolder",
                SettingData.Define("Hide profile archive folder", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "CompressArchives",
                SettingData.Define("Compress profile archives", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "RestoreLastModified",
                SettingData.Define("Restore file modification dates", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// BackupCount's only array element is the text "10", not an integer. Every value in this
        /// catalogue, NumberBox ones included, is held as a string, so any numeric meaning depends
        /// on how SettingData or its readers treat it. The backup path default follows the archive
        /// path but ends in a Backups folder instead of Archives.
        /// </summary>
        private static readonly Dictionary<string, SettingData> ProfileBackup = new Dictionary<string, SettingData>
        {
            { "BackupPath",
                SettingData.Define("Profile archive backup path", ControlType.TextBox, new string[] { "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Backups" }) },

            { "HideBackupFolder",
                SettingData.Define("Hide backup folder", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "BackupCount",
                SettingData.Define("Backup count", ControlType.NumberBox, new string[] { "10" }) },

            { "BackupDaily",
                SettingData.Define("Backup daily", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// LogLevel lists five options numbered 0 to 4, from DEBUG to FATAL. The SyncTool log level
        /// further down stops at 3-ERROR, so the two option arrays are not interchangeable.
        /// MaximumLogFileSize defaults to the text "512", in kB according to its label.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineLogging = new Dictionary<string, SettingData>
        {
            { "LogFileName",
                SettingData.Define("Log filename", ControlType.TextBox, new string[] { "<YOUR PROFILE ARCHIVES SHARE>\\%username%\\Logs\\FlexEngine.log" }) },

            { "LogLevel",
                SettingData.Define("Log level", ControlType.ComboBox, new string[] { "0-DEBUG", "1-INFO", "2-WARN", "3-ERROR", "4-FATAL" }) },

            { "MaximumLogFileSize",
                SettingData.Define("Maximum log file size (in kB)", ControlType.NumberBox, new string[] { "512" }) },

            { "LogProfileArchiveFolderSize",
                SettingData.Define("Log total size of profile archive and profile archive backup folders", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Ten entries: eight on/off switches and two NumberBox thresholds whose default text is
        /// "0". The labels give both thresholds in kB. EventLogIncludeBackupFolder is worded as a
        /// modifier of the folder-size threshold above it. Nothing in this class links the two, so
        /// any dependency between them is left to the code that reads the values.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineEventLogging = new Dictionary<string, SettingData>
        {
            { "EventLog",
                SettingData.Define("Log to Windows event log", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "AppBlockingEventLog",
                SettingData.Define("Log application blocking actions", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "EventLogAsync",
                SettingData.Define("Log asynchronous user environment actions", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "EventLogDirectFlexRefresh",
                SettingData.Define("Log DirectFlex refresh", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "PrivilegeElevationEventLog",
                SettingData.Define("Log privilege elevation actions", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DeElevationEventLog",
                SettingData.Define("Log de-elevation actions", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "EventLogUEMRefresh",
                SettingData.Define("Log user environment refresh", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "EventLogMaxFileSize",
                SettingData.Define("Log warning if a profile archive's file size exceeds (in kB)", ControlType.NumberBox, new string[] { "0" }) },

            { "EventLogMaxFolderSize",
                SettingData.Define("Log warning if profile archive folder size exceeds (in kB)", ControlType.NumberBox, new string[] { "0" }) },

            { "EventLogIncludeBackupFolder",
                SettingData.Define("Also take backup folder size into account", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Two parallel triples, one for the config path and one for the profile archive path, each
        /// with an action, a message and a timeout. The action lists differ: the config path offers
        /// 0 and 1000, while the archive path adds 1 between them. Option numbers are therefore not
        /// contiguous and cannot be derived from list position; the third archive option carries
        /// 1000, not 2. Both message entries pass an empty array and carry no default text, while
        /// both timeouts default to "10" seconds.
        /// </summary>
        private static readonly Dictionary<string, SettingData> PathsMissingAtLogon = new Dictionary<string, SettingData>
        {
            { "ConfigPathMissingAction",
                SettingData.Define("Action to take if config path is unavailable", ControlType.ComboBox, new string[] { "0-Skip Import", "1000-LogOff" }) },

            { "ConfigPathMissingMessage",
                SettingData.Define("Message to display if config path is unavailable", ControlType.TextBox, new string[] { }) },

            { "ConfigPathMissingMessageTimeout",
                SettingData.Define("Timeout to dismiss config path message (in seconds)", ControlType.NumberBox, new string[] { "10" }) },

            { "ArchivePathMissingAction",
                SettingData.Define("Action to take if profile archive path is unavailable", ControlType.ComboBox, new string[] { "0-Skip Import", "1-Apply User Environment Settings", "1000-Logoff" }) },

            { "ArchivePathMissingMessage",
                SettingData.Define("Message to display if profile archive path is unavailable", ControlType.TextBox, new string[] { }) },

            { "ArchivePathMissingMessageTimeout",
                SettingData.Define("Timeout to dismiss profile archive path message (in seconds)", ControlType.NumberBox, new string[] { "10" }) }
        };

        /// <summary>
        /// Three on/off switches, each offering "0-Inactive" then "1-Active". SelfSupportDisallowed
        /// is phrased as a prohibition, so by its label its Active option prevents access rather
        /// than granting it.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SelfSupport = new Dictionary<string, SettingData>
        {
            { "SelfSupportDisallowed",
                SettingData.Define("Prevent access to Self-Support Tool", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "AllowMultiSelect",
                SettingData.Define("Allow resetting multiple profile archives", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ManageAutoStartShortcuts",
                SettingData.Define("Allow user-managed auto-start shortcuts", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Second level of the basic tier, mapping category display names to the leaf dictionaries
        /// above. It holds references, not copies. NoADData["Basic Settings"]["Logging"] is the
        /// same FlexEngineLogging instance, so a change made through either path is seen by both.
        /// The category name "Logging" also appears in SyncToolBasicSettings; the two do not
        /// collide because each tier has its own dictionary.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, SettingData>> BasicSettings =
            new Dictionary<string, Dictionary<string, SettingData>>()
            {
                { "Profile Archives", ProfileArchives },
                { "Profile Archive Backups", ProfileBackup },
                { "Logging", FlexEngineLogging },
                { "Event Log", FlexEngineEventLogging },
                { "Paths Unavailable at Logon", PathsMissingAtLogon },
                { "Self-Support Tool", SelfSupport }
            };
        #endregion

        #region *** Advanced Settings ***
        /// <summary>
        /// Entered last in AdvancedSettings, under "Miscellaneous", even though it is declared
        /// first. Most switches here use "0-Inactive", "1-Active". SpecialDriveMappingLogic pairs
        /// Active with 2, and UseUCPDWorkaround lists "1-Active" before "0-Inactive". Code that
        /// assumes Active is always 1, or always the second option, would misread these two.
        /// ApplicationBlockingSupportDFSPath is an on/off ComboBox despite the word Path in its
        /// key.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingGeneral = new Dictionary<string, SettingData>
        {
            { "AllowAdmxOverride",
                SettingData.Define("ADMX-based settings override existing user registry policy configuration", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "AllowAdmxInSession",
                SettingData.Define("Allow ADMX, application blocking, Horizon Smart Policies and privilege elevation during a session", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "CertificateSupport",
                SettingData.Define("Certificate support for mandatory profiles", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ApplicationBlockingSupportDFSPath",
                SettingData.Define("DFS namespace for application blocking support", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "GlobalExcludesConfigFile",
                SettingData.Define("Global excludes config file", ControlType.TextBox, new string[] { }) },

            { "RunOnceIsComputerAgnostic",
                SettingData.Define("Ignore computer name for run-once flag files", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "LicenseLocation",
                SettingData.Define("License location", ControlType.TextBox, new string[] { }) },

            { "MaximumHorizonLogFileSize",
                SettingData.Define("Maximum file size of secondary log file on Horizon (in kB)", ControlType.NumberBox, new string[] { "512" }) },

            { "OverrideHideDrives",
                SettingData.Define("Override previously hidden drive letters", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "EnvVarPrefix",
                SettingData.Define("Prefix for environment variables", ControlType.TextBox, new string[] { }) },

            { "ProcessEnvVarBeforeFolderRedirection",
                SettingData.Define("Process environment variable settings before folder redirection", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "SpecialDriveMappingLogic",
                SettingData.Define("Special drive mapping logic", ControlType.ComboBox, new string[] { "0-Inactive", "2-Active" }) },

            { "EnableRegParser",
                SettingData.Define("Use built-in registry parser", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UseUCPDWorkaround",
                SettingData.Define("Use workaround for default applications and FTAs", ControlType.ComboBox, new string[] { "1-Active", "0-Inactive" }) },

            { "ValidateRegFile",
                SettingData.Define("Validate .REG file in case of import failure ", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// DisableForAdmin lists "1-Active" first, unlike MultipleConfig, which lists "0-Inactive"
        /// first. DisableForGroupMembers and IfMemberOf are TextBox entries with no default, so
        /// group names are typed as free text rather than chosen from a list. The label "Disable
        /// for administrator" also appears in FlexEngineAdvancedSettingRemoveLocalProfile under a
        /// different key; entries are told apart by key, not by label.
        /// </summary>
        private static readonly Dictionary<string, SettingData> NoadConfig = new Dictionary<string, SettingData>
        {
            { "DisableForAdmin",
                SettingData.Define("Disable for administrator", ControlType.ComboBox, new string[] { "1-Active", "0-Inactive" }) },

            { "DisableForGroupMembers",
                SettingData.Define("Disable if member of group", ControlType.TextBox, new string[] { }) },

            { "MultipleConfig",
                SettingData.Define("Support settings from multiple NoAD configuration files", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "IfMemberOf",
                SettingData.Define("Apply settings from this NoAD config file if member of group", ControlType.TextBox, new string[] { }) }
        };

        /// <summary>
        /// Both switches list "1-Active" before "0-Inactive", the reverse of the common order. They
        /// are kept as written because the array order is the order passed to SettingData.Define.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingMultiSession = new Dictionary<string, SettingData>
        {
            { "MultiSession",
                SettingData.Define("Perform single import and export", ControlType.ComboBox, new string[] { "1-Active", "0-Inactive" }) },

            { "HorizonSmartPoliciesMultiSession",
                SettingData.Define("Apply Horizon Smart Policies in every session", ControlType.ComboBox, new string[] { "1-Active", "0-Inactive" }) }
        };

        /// <summary>
        /// PrinterMappingTimeoutAction numbers its options 1 to 3 with no 0, so an option's number
        /// is one more than its array index; the first option, at index 0, carries 1. The retry
        /// counts default to "20", "20" and "5". SpoolerRetryWait is in ms according to its label,
        /// so the listed defaults describe five spooler retries spaced 1000 ms, one second, apart.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingPrintermapping = new Dictionary<string, SettingData>
        {
            { "PrinterMappingTimeout",
                SettingData.Define("Printer mapping timeout (in seconds)", ControlType.NumberBox, new string[] { "15" }) },

            { "PrinterMappingTimeoutAction",
                SettingData.Define("Printer mapping timeout action", ControlType.ComboBox, new string[] { "1-Continue in background", "2-Continue in background at reduced priority", "3-Terminate" }) },

            { "MapPrinterRetryCount",
                SettingData.Define("Number of retries when mapping", ControlType.NumberBox, new string[] { "20" }) },

            { "UnmapPrinterRetryCount",
                SettingData.Define("Number of retries when unmapping", ControlType.NumberBox, new string[] { "20" }) },

            { "SpoolerRetryCount",
                SettingData.Define("Number of retries for spooler-related mapping failures", ControlType.NumberBox, new string[] { "5" }) },

            { "SpoolerRetryWait",
                SettingData.Define("Delay between spooler-related retries (in ms)", ControlType.NumberBox, new string[] { "1000" }) }
        };

        /// <summary>
        /// Both labels begin with "Disable", and their options are "1-Inactive", "0-Active". Here 1
        /// is paired with Inactive, the opposite of the "0-Inactive" pattern used in most groups.
        /// Rewriting these as "0-Inactive", "1-Active" for consistency would flip the number stored
        /// for the same visible choice.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingFolderRedirection = new Dictionary<string, SettingData>
        {
            { "FolderRedirectionUndo",
                SettingData.Define("Disable undo at logoff", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "FolderRedirectionLocalization",
                SettingData.Define("Disable folder name localization", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) }
        };

        /// <summary>
        /// The user and device group conditions are separate TextBox keys with no default text.
        /// ExportOnly and SkipExportForFailedImport are ordinary switches that pair 0 with
        /// Inactive. AdvancedSettings shows this group under "Import/Export", a name that differs
        /// from the field name.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDisableImportExport = new Dictionary<string, SettingData>
        {
            { "DisableImportExportForGroupsOfUsers",
                SettingData.Define("Disable import and export if user is a member of", ControlType.TextBox, new string[] { }) },

            { "DisableImportExportForGroupsOfDevices",
                SettingData.Define("Disable import and export if device is a member of", ControlType.TextBox, new string[] { }) },

            { "ExportOnly",
                SettingData.Define("Only perform path-based export", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "SkipExportForFailedImport",
                SettingData.Define("Skip export if import failed", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Twenty-one entries, shown under "Agent Features". Twenty of them use the inverted
        /// "1-Inactive", "0-Active" pairing with a "Disable" label; DisablePersonalization alone
        /// uses "0-Inactive", "1-Active". Keys mix the prefixes "UEMAction" and "UemAction", and
        /// "ShortCut" appears beside "Shortcut". Because keys are compared case-sensitively, a
        /// lookup must use exactly the casing listed, for example UemActionAdmx rather than
        /// UEMActionAdmx.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDisableDEM = new Dictionary<string, SettingData>
        {
            { "UEMActionDriveMappingDuringLogon",
                SettingData.Define("Disable drive mappings during logon", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionFileTypeAssociationDuringLogon",
                SettingData.Define("Disable file type associations during logon", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionPrinterMappingDuringLogon",
                SettingData.Define("Disable printer mappings during logon", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionShortCutDuringLogon",
                SettingData.Define("Disable shortcuts during logon", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "DisablePersonalization",
                SettingData.Define("Disable personalization", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },
                
            { "UemActionAdmx",
                 SettingData.Define("Disable ADMX-based settings", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) },
            
            { "UemActionAppVolumes",
                 SettingData.Define("Disable App Volumes settings", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) },
            
            { "UEMActionApplicationBlocking",
                 SettingData.Define("Disable application blocking", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) },
            
            { "UemActionHideDrive",
                 SettingData.Define("Disable drive hiding", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) },

            { "UEMActionDriveMapping",
                SettingData.Define("Disable drive mappings", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionEnvVar",
                SettingData.Define("Disable environment variables", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionFileTypeAssociation",
                SettingData.Define("Disable file type associations", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionFolderRedirection",
                SettingData.Define("Disable folder redirection", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionHorizonPolicy",
                SettingData.Define("Disable Horizon Smart Policies", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionPrinterMapping",
                SettingData.Define("Disable printer mappings", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionPrivilegeElevation",
                SettingData.Define("Disable privilege elevation", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionImport",
                SettingData.Define("Disable settings import", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionShortcut",
                SettingData.Define("Disable shortcuts", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "UEMActionTask",
                SettingData.Define("Disable tasks", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },
                
            { "UemActionTriggeredTask",
                 SettingData.Define("Disable triggered tasks", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) },
            
            { "UemActionMigrate",
                 SettingData.Define("Disable application migration", ControlType.ComboBox, new string[] {"1-Inactive", "0-Active"}) }
        };

        /// <summary>
        /// The switch RemoveLocalProfileAtLogoff comes first, followed by three exclusions: user
        /// groups and device groups as free text, and an administrator switch. That switch shares
        /// its label with NoadConfig's DisableForAdmin, but its key differs and it lists
        /// "0-Inactive" first.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingRemoveLocalProfile = new Dictionary<string, SettingData>
        {
            { "RemoveLocalProfileAtLogoff",
                SettingData.Define("Remove local profile at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "SkipRemoveLocalProfileAtLogoffForGroupsOfUsers",
                SettingData.Define("Skip if user is a member of", ControlType.TextBox, new string[] { }) },

            { "SkipRemoveLocalProfileAtLogoffForGroupsOfDevices",
                SettingData.Define("Skip if device is a member of", ControlType.TextBox, new string[] { }) },

            { "SkipRemoveLocalProfileAtLogoffForAdminGroup",
                SettingData.Define("Disable for administrator", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// PerformanceCounter1 to PerformanceCounter9 default to Windows performance counter paths
        /// written with escaped backslashes, so the first is stored as \Processor(_Total)\%
        /// Processor Time. PerformanceCounter10 and PerformanceLogFilename pass an empty array and
        /// have no default. The two ms limits default to "1000" and "2000". AdmxLogging is labelled
        /// only "Verbose logging"; its key, not the label, identifies it.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDiagnostics = new Dictionary<string, SettingData>
        {
            { "PerformanceLogFilename",
                SettingData.Define("Performance log filename", ControlType.TextBox, new string[] { }) },

            { "PerformanceCounter1",
                SettingData.Define("Performance Counter 1", ControlType.TextBox, new string[] { "\\Processor(_Total)\\% Processor Time" }) },

            { "PerformanceCounter2",
                SettingData.Define("Performance Counter 2", ControlType.TextBox, new string[] { "\\System\\Context Switches/sec" }) },

            { "PerformanceCounter3",
                SettingData.Define("Performance Counter 3", ControlType.TextBox, new string[] { "\\System\\Processor Queue Length" }) },

            { "PerformanceCounter4",
                SettingData.Define("Performance Counter 4", ControlType.TextBox, new string[] { "\\PhysicalDisk(_Total)\\Avg. Disk Queue Length" }) },

            { "PerformanceCounter5",
                SettingData.Define("Performance Counter 5", ControlType.TextBox, new string[] { "\\PhysicalDisk(_Total)\\Disk Reads/sec" }) },

            { "PerformanceCounter6",
                SettingData.Define("Performance Counter 6", ControlType.TextBox, new string[] { "\\PhysicalDisk(_Total)\\Disk Writes/sec" }) },

            { "PerformanceCounter7",
                SettingData.Define("Performance Counter 7", ControlType.TextBox, new string[] { "\\PhysicalDisk(_Total)\\Avg. Disk sec/Transfer" }) },

            { "PerformanceCounter8",
                SettingData.Define("Performance Counter 8", ControlType.TextBox, new string[] { "\\Memory\\% Committed Bytes In Use" }) },

            { "PerformanceCounter9",
                SettingData.Define("Performance Counter 9", ControlType.TextBox, new string[] { "\\Memory\\Page Faults/sec" }) },

            { "PerformanceCounter10",
                SettingData.Define("Performance Counter 10", ControlType.TextBox, new string[] { }) },

            { "LogProcessStatsAtLogonAndLogoff",
                SettingData.Define("Log process stats at logon and logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "LogProcessStatsForRegistryImport",
                SettingData.Define("Log process stats for registry import", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "CpuConsumptionLimit",
                SettingData.Define("CPU consumption limit (in ms)", ControlType.NumberBox, new string[] { "1000" }) },

            { "CallTimeLimit",
                SettingData.Define("Log slow calls (in ms)", ControlType.NumberBox, new string[] { "2000" }) },

            { "AdmxLogging",
                SettingData.Define("Verbose logging", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Four command TextBoxes with no default text, named for the points before and after
        /// path-based import and export, plus ExpandCustomCommands. The labels repeat exactly in
        /// FlexEngineAdvancedSettingCustomCommandAsSystem, so only the keys keep the two sets
        /// apart. The first key here is PreExecutionCommand, while its SYSTEM counterpart is
        /// PreLogonCommandAsSystem. The SYSTEM keys therefore cannot all be derived from these by
        /// appending a suffix.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingCustomCommandAsUser = new Dictionary<string, SettingData>
        {
            { "PreExecutionCommand",
                SettingData.Define("Command to run before path-based import", ControlType.TextBox, new string[] { }) },

            { "PostLogonCommand",
                SettingData.Define("Command to run after path-based import", ControlType.TextBox, new string[] { }) },

            { "PreLogoffCommand",
                SettingData.Define("Command to run before path-based export", ControlType.TextBox, new string[] { }) },

            { "PostLogoffCommand",
                SettingData.Define("Command to run after path-based export", ControlType.TextBox, new string[] { }) },

            { "ExpandCustomCommands",
                SettingData.Define("Expand environment variables", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Same five labels and control types as the user set, with every key ending in "AsSystem".
        /// AdvancedSettings enters it as "Custom Commands as SYSTEM", next to "Custom Commands".
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingCustomCommandAsSystem = new Dictionary<string, SettingData>
        {
            { "PreLogonCommandAsSystem",
                SettingData.Define("Command to run before path-based import", ControlType.TextBox, new string[] { }) },

            { "PostLogonCommandAsSystem",
                SettingData.Define("Command to run after path-based import", ControlType.TextBox, new string[] { }) },

            { "PreLogoffCommandAsSystem",
                SettingData.Define("Command to run before path-based export", ControlType.TextBox, new string[] { }) },

            { "PostLogoffCommandAsSystem",
                SettingData.Define("Command to run after path-based export", ControlType.TextBox, new string[] { }) },

            { "ExpandCustomCommandsAsSystem",
                SettingData.Define("Expand environment variables", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// PendingExportsTimeout defaults to "120", which at the seconds unit in its label is two
        /// minutes.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDelegatePendingExports = new Dictionary<string, SettingData>
        {
            { "DelegatePendingExports",
                SettingData.Define("Delegate pending exports", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "PendingExportsTimeout",
                SettingData.Define("Timeout for delegated export (in seconds)", ControlType.NumberBox, new string[] { "120" }) }
        };

        /// <summary>
        /// Nine entries. DirectFlexRenewHook and DirectFlexHookLoadLibrary use the inverted
        /// "1-Inactive", "0-Active" pairing, while DirectFlexFollowJMPHook and
        /// DirectFlexExportFallback use "0-Inactive", "1-Active", so the number behind a visible
        /// choice must be read entry by entry. DisableDirectFlex is a three-way choice numbered 0
        /// to 2, not a switch. DirectFlexNotificationDelay defaults to "15" seconds.
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingDirectFlex = new Dictionary<string, SettingData>
        {
            { "OnlyExportAtLogoff",
                SettingData.Define("Only export at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DirectFlexNotification",
                SettingData.Define("Show DirectFlex notification", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DirectFlexNotificationDelay",
                SettingData.Define("DirectFlex notification delay (in seconds)", ControlType.NumberBox, new string[] { "15" }) },

            { "DirectFlexHideExitNotification",
                SettingData.Define("Hide DirectFlex exit notification", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DirectFlexRenewHook",
                SettingData.Define("Compatibility fix for BeyondTrust and Avecto", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "DirectFlexHookLoadLibrary",
                SettingData.Define("Compatibility fix for Renvivan Horizon PCoIP smart card redirection", ControlType.ComboBox, new string[] { "1-Inactive", "0-Active" }) },

            { "DirectFlexFollowJMPHook",
                SettingData.Define("Compatibility fix for Sophos Endpoint Protection", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DirectFlexExportFallback",
                SettingData.Define("Compatibility fix for Symantec Endpoint Protection", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "DisableDirectFlex",
                SettingData.Define("Disable DirectFlex", ControlType.ComboBox, new string[] { "0-Inactive", "1-Disable DirectFlex", "2-Disable DirectFlex and process DirectFlex config files during logon and logoff" }) }
        };

        /// <summary>
        /// Two free-text entries with no default, a config path and a suffix. AdvancedSettings
        /// lists them under "Silo Support".
        /// </summary>
        private static readonly Dictionary<string, SettingData> FlexEngineAdvancedSettingSilo = new Dictionary<string, SettingData>
        {
            { "SiloIniFilePath",
                SettingData.Define("Silo-specific config path", ControlType.TextBox, new string[] { }) },

            { "SiloSuffix",
                SettingData.Define("Silo-specific suffix", ControlType.TextBox, new string[] { }) }
        };

        /// <summary>
        /// Fourteen categories, one for each advanced leaf dictionary declared above. The order
        /// here differs from the declaration order: NoadConfig comes first, and
        /// FlexEngineAdvancedSettingGeneral, declared first, is entered last as "Miscellaneous".
        /// Each entry is a reference, so this tier and NoADData share the leaf instances.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, SettingData>> AdvancedSettings =
            new Dictionary<string, Dictionary<string, SettingData>>()
            {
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
                { "Miscellaneous", FlexEngineAdvancedSettingGeneral }
            };
        #endregion

        #region *** SyncTool Basic Settings ***
        /// <summary>
        /// LocalSyncPath's default begins with %LOCALAPPDATA%, stored as literal text. SyncBackups
        /// is a three-way choice numbered 0 to 2 whose labels describe when syncing happens, not an
        /// on/off switch.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolGeneral = new Dictionary<string, SettingData>
        {
            { "SyncTool",
                SettingData.Define("SyncTool", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "LocalSyncPath",
                SettingData.Define("Local sync path", ControlType.TextBox, new string[] { "%LOCALAPPDATA%\\Renvivan DEM" }) },

            { "SyncBackups",
                SettingData.Define("Synchronize profile archive backups", ControlType.ComboBox, new string[] { "0-Only at logoff", "1-During session and at logoff", "2-Only during session" }) },

            { "SyncFlexEngineLog",
                SettingData.Define("Sync local FlexEngine log file to network at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Sync intervals default to "3600" seconds, one hour, and retry intervals to "300"
        /// seconds, five minutes. Each of the three sync targets has one of each, giving six
        /// NumberBox entries. SyncToolBasicSettings lists this group after "Logging", although it
        /// is declared before SyncToolLogging.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolSynchronizationIntervals = new Dictionary<string, SettingData>
        {
            { "ConfigSyncInterval",
                SettingData.Define("Flex Config sync interval (in seconds)", ControlType.NumberBox, new string[] { "3600" }) },

            { "RepositorySyncInterval",
                SettingData.Define("FlexRepository sync interval (in seconds)", ControlType.NumberBox, new string[] { "3600" }) },

            { "ProfileArchiveSyncInterval",
                SettingData.Define("Profile archives sync interval (in seconds)", ControlType.NumberBox, new string[] { "3600" }) },

            { "ConfigRetryInterval",
                SettingData.Define("Flex Config retry interval (in seconds)", ControlType.NumberBox, new string[] { "300" }) },

            { "RepositoryRetryInterval",
                SettingData.Define("FlexRepository retry interval (in seconds)", ControlType.NumberBox, new string[] { "300" }) },

            { "ProfileArchiveRetryInterval",
                SettingData.Define("Profile archives retry interval (in seconds)", ControlType.NumberBox, new string[] { "300" }) }
        };

        /// <summary>
        /// The log level here runs 0 to 3 and ends at ERROR, one level shorter than the LogLevel
        /// list in FlexEngineLogging. The three size entries default to "0" kB. By its label,
        /// SyncToolStatusLogLeaveSize is the size the status log is cut back to, which ties it to
        /// SyncToolStatusLogMaxSize. SyncToolResidentMaxLogLines defaults to "500" entries.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolLogging = new Dictionary<string, SettingData>
        {
            { "SyncToolLog",
                SettingData.Define("Create SyncTool log file", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "SyncToolLogLevel",
                SettingData.Define("Log level", ControlType.ComboBox, new string[] { "0-DEBUG", "1-INFO", "2-WARN", "3-ERROR" }) },

            { "SyncToolLogMaxSize",
                SettingData.Define("Maximum log file size (in kB)", ControlType.NumberBox, new string[] { "0" }) },

            { "SyncToolStatusLog",
                SettingData.Define("Create central sync status log file", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "SyncToolStatusLogMaxSize",
                SettingData.Define("Maximum sync status log file size (in kB)", ControlType.NumberBox, new string[] { "0" }) },

            { "SyncToolStatusLogLeaveSize",
                SettingData.Define("Truncate sync status log file to this size (in kB)", ControlType.NumberBox, new string[] { "0" }) },

            { "SyncToolResidentMaxLogLines",
                SettingData.Define("Maximum number of log entries in UI", ControlType.NumberBox, new string[] { "500" }) }
        };

        /// <summary>
        /// Three categories. "Logging" is also a category name in BasicSettings, but the lookups
        /// stay distinct because each tier is its own dictionary. NoADData["SyncTool Basic
        /// Settings"]["Logging"] reaches SyncToolLogging, not FlexEngineLogging.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, SettingData>> SyncToolBasicSettings =
            new Dictionary<string, Dictionary<string, SettingData>>()
            {
                { "General", SyncToolGeneral },
                { "Logging", SyncToolLogging },
                { "Synchronization Intervals", SyncToolSynchronizationIntervals }
            };
        #endregion

        #region *** SyncTool Advanced Settings ***
        /// <summary>
        /// Four on/off switches, each "0-Inactive" then "1-Active". SyncToolAdvancedSettings enters
        /// them as "Miscellaneous", the same name FlexEngineAdvancedSettingGeneral has in
        /// AdvancedSettings.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolMiscAdvanced = new Dictionary<string, SettingData>
        {
            { "DoNotSynchronizeIcons",
                SettingData.Define("Do not synchronize icons", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },
            { "DoNotUseLaptopConflictResolution",
                SettingData.Define("Do not use laptop conflict resolution", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },
            { "HideSyncButton",
                SettingData.Define("Hide 'Sync' button in resident mode UI", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },
            { "WatchLocalProfileArchiveChanges",
                SettingData.Define("Watch local profile archive changes", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Eleven switches, each "0-Inactive", "1-Active". Key casing varies, for example
        /// UEMRefreshAdmXAfterSync with a capital X beside DirectFlexRefreshAfterSync. Keys are
        /// matched case-sensitively, so they must be spelled exactly as listed.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolFlexEngineRefresh = new Dictionary<string, SettingData>
        {
            { "DirectFlexRefreshAfterSync",
                SettingData.Define("Refresh DirectFlex configuration", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshAdmXAfterSync",
                SettingData.Define("Refresh ADMX-based settings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshApplicationBlockingAfterSync",
                SettingData.Define("Refresh application blocking settings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshDriveMappingAfterSync",
                SettingData.Define("Refresh drive mappings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshEnvVarAfterSync",
                SettingData.Define("Refresh environment variables", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshFtaAfterSync",
                SettingData.Define("Refresh file type associations", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshHorizonAfterSync",
                SettingData.Define("Refresh Horizon Smart Policies settings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshPrinterMappingAfterSync",
                SettingData.Define("Refresh printer mappings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshPrivilegeElevationAfterSync",
                SettingData.Define("Refresh privilege elevation settings", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "UEMRefreshShortcutAfterSync",
                SettingData.Define("Refresh shortcuts", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },
            
            { "UEMRefreshTriggeredTaskAfterSync",
                SettingData.Define("Refresh triggered task settings", ControlType.ComboBox, new string[] {"0-Inactive", "1-Active"}) }
        };

        /// <summary>
        /// Six NumberBox entries, followed by two standalone switches and a grid of twelve
        /// force-sync switches. The grid has a general switch plus Config, Repository and
        /// ProfileArchive variants at logon, during the session and at logoff. The units come from
        /// the labels: kB/s, ms, bytes and seconds, for example a "2048"-byte ping sent "3" times.
        /// ForceRepositorySyncAtLogoff uses a lowercase o where its neighbours use LogOff, and
        /// lookups must match that casing.
        /// </summary>
        private static readonly Dictionary<string, SettingData> SyncToolNetworkDetection = new Dictionary<string, SettingData>
        {
            { "MinimumBandWidth",
                SettingData.Define("Minimum bandwidth (in kB/s)", ControlType.NumberBox, new string[] { "32" }) },

            { "MaximumLatency",
                SettingData.Define("Maximum latency (in ms)", ControlType.NumberBox, new string[] { "1" }) },

            { "PingSize",
                SettingData.Define("Ping size (in bytes)", ControlType.NumberBox, new string[] { "2048" }) },

            { "PingCount",
                SettingData.Define("Number of pings", ControlType.NumberBox, new string[] { "3" }) },

            { "PingTimeout",
                SettingData.Define("Ping timeout (in seconds)", ControlType.NumberBox, new string[] { "5" }) },

            { "PingCache",
                SettingData.Define("Ping cache (in seconds)", ControlType.NumberBox, new string[] { "60" }) },

            { "DFSNamespaceSupport",
                SettingData.Define("DFS namespace support", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "PreferIPv6",
                SettingData.Define("Prefer IPv6 when resolving host names", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceSyncAtLogOn",
                SettingData.Define("Force sync at logon", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceConfigSyncAtLogOn",
                SettingData.Define("Force sync of Flex Config at logon", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceRepositorySyncAtLogOn",
                SettingData.Define("Force sync of FlexRepository at logon", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceProfileArchiveSyncAtLogOn",
                SettingData.Define("Force sync of profile archives at logon", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceSyncDuringSession",
                SettingData.Define("Force sync during session", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceConfigSyncDuringSession",
                SettingData.Define("Force sync of Flex Config during session", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceRepositorySyncDuringSession",
                SettingData.Define("Force sync of FlexRepository during session", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceProfileArchiveSyncDuringSession",
                SettingData.Define("Force sync of profile archives during session", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceSyncAtLogOff",
                SettingData.Define("Force sync at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceConfigSyncAtLogOff",
                SettingData.Define("Force sync of Flex Config at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceRepositorySyncAtLogoff",
                SettingData.Define("Force sync of FlexRepository at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) },

            { "ForceProfileArchiveSyncAtLogOff",
                SettingData.Define("Force sync of profile archives at logoff", ControlType.ComboBox, new string[] { "0-Inactive", "1-Active" }) }
        };

        /// <summary>
        /// Three categories. The category names are the keys consumers pass to NoADData, so
        /// renaming one changes every lookup that spells it.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, SettingData>> SyncToolAdvancedSettings =
            new Dictionary<string, Dictionary<string, SettingData>>()
            {
                { "Trigger FlexEngine refresh", SyncToolFlexEngineRefresh },
                { "Network Detection", SyncToolNetworkDetection },
                { "Miscellaneous", SyncToolMiscAdvanced }
            };

        #endregion

        #region *** Additional Settings ***
        /// <summary>
        /// Starts empty, the only leaf with no entries when the type is initialized. NoADData
        /// exposes this same instance under "Additional Settings" and "Custom", and readonly fixes
        /// only the field reference. Entries added at run time through that path are therefore
        /// stored here and seen by every reader. Indexing any key before such an addition throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, SettingData> AdditionalSettings = new Dictionary<string, SettingData>();

        /// <summary>
        /// Wraps the single "Custom" category so the additional tier has the same three-level shape
        /// as the others. That lets NoADData hold five values of one type.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, SettingData>> AdditionalSettingsRoot =
            new Dictionary<string, Dictionary<string, SettingData>>() { { "Custom", AdditionalSettings } };
        #endregion
        
        #region *** All Settings ***
        /// <summary>
        /// A setting is reached in three lookups: tier, category, key. For example,
        /// NoADData["Advanced Settings"]["Printer Mapping"]["PrinterMappingTimeout"] returns the
        /// SettingData defined with the text "15". Each indexer throws KeyNotFoundException on an
        /// absent name, which TryGetValue avoids. Readonly prevents reassigning this field but not
        /// adding, removing or replacing entries at any level, and such changes affect the one
        /// shared instance.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>> NoADData =
            new Dictionary<string, Dictionary<string, Dictionary<string, SettingData>>>()
            {
                { "Basic Settings", BasicSettings },
                { "Advanced Settings", AdvancedSettings },
                { "SyncTool Basic Settings", SyncToolBasicSettings },
                { "SyncTool Advanced Settings", SyncToolAdvancedSettings },
                { "Additional Settings", AdditionalSettingsRoot }
            };
        #endregion
    }
}
