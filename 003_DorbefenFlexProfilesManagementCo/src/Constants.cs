/*
 * Gathers the string constants the management console uses for registry locations, registry value
 * names, folder names and file names. Because they are const, the values are fixed at compile time
 * and can be used in attributes and switch cases.
 */
using System;
using System.Security.Principal;
using Dorbefen.FlexProfiles.AdmX.Data;
using Microsoft.Win32;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails;
using Renvivan.DEM.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
   internal static class Constants
   {
      /// <summary>
      /// This full path carries the HKEY_CURRENT_USER root name, the form that Registry.GetValue
      /// and Registry.SetValue take; the next constant is the same key relative to the hive, the
      /// form Registry.CurrentUser.OpenSubKey takes.
      /// </summary>
      internal const string SettingsRegistryPath = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console";
      internal const string SettingsRegistryKey = @"Software\Dorbefen\Flex Profiles\Management Console";
      /// <summary>
      /// These are the value names stored under the settings key; renaming one means values already
      /// written under the old name are no longer found.
      /// </summary>
      internal const string FlexRootPathValueName = "RootPath";
      internal const string FlexFormPreferencesValueName = "Form Preferences";
      internal const string DirectFlexFormPreferencesValueName = "DirectFlex Form Preferences";
      internal const string PredefinedSettingsFormPreferencesValueName = "Predefined Settings Form Preferences";
      internal const string UemRegistrySettingsFormPreferencesValueName = "UEM Registry Settings Form Preferences";
      internal const string UemFilesFoldersFormPreferencesValueName = "UEM Files and Folders Form Preferences";
      internal const string SearchFormPreferencesValueName = "Search Form Preferences";
      internal const string UemSettingsDialogValueName = "UEM Settings Dialog Preferences";
      internal const string DownloadConfigTemplateDialogValueName = "Download Config Template Dialog Preferences";
      internal const string WsOneUemIntegrationValueName = "Workspace ONE UEM Integration";
      internal const string PendingWsOneUemIntegrationValueName = "Workspace ONE UEM Integration Pending";
      internal const string DomainControllerValueName = "DomainController";
      internal const string VersionHistory = "Version History";
      internal const string NoADModeConfiguration = "NoAD Mode Configuration";
      internal const string ComputerEnvironmentConfiguration = "Computer Environment Configuration";
      internal const string DllInjectionExclusions = "Dll Injection Exclusions";
      internal const string FolderNameGeneral = "general";
      internal const string FolderNameSilos = "silos";
      internal const string FolderNameChangelog = "Changelog";
      /// <summary>
      /// File names include their extensions, so they can be joined straight onto a folder path.
      /// </summary>
      internal const string FileNameMainConfiguration = "Dorbefen Flex Profiles Configuration.xml";
      internal const string FileNameHelpdeskSupportToolConfiguration = "Dorbefen Flex+ Helpdesk Support Tool.xml";
      internal const string FlagFileExtension = ".flag";
      /// <summary>
      /// The trailing backslash lets a name be appended without adding a separator.
      /// </summary>
      internal const string ThirdPartyTemplate = @"3rdParty\";
      /// <summary>
      /// Telemetry and Versioning are subkeys of SettingsRegistryPath, so these two strings must
      /// change together with it.
      /// </summary>
      internal const string TelemetrySettingsRegistryPath = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console\Telemetry";
      internal const string VersioningSettingsRegistryPath = @"HKEY_CURRENT_USER\Software\Dorbefen\Flex Profiles\Management Console\Versioning";
      internal const string OldCompanyName = "EvteTo";
   }
}
