/*
 * Declares a read-only settings contract for the console, along with an enum of responses for when
 * a file already exists. ISettings has only getters, so code that receives it can read
 * configuration but cannot change it through this interface. Most members are bool switches for
 * tabs and features; a few int members give counts and limits.
 */
using Dorbefen.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Principal;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
   public interface ISettings
   {
      string RootPath { get; }

      string GeneralPath { get; }
      string SilosPath { get; }

      bool DownloadConfigTemplate { get; }
      bool ProfileCleanupTab { get; }
      bool PredefinedSettingsTab { get; }
      bool BackupsTab { get; }
      bool DirectFlexTab { get; }
      bool AdvancedTab { get; }
      bool ConditionsTab { get; }
      bool UserEnvironmentTab { get; }
      bool SiloSupport { get; }
      bool UserEnvironmentFeature { get; }
      bool ComputerEnvironmentFeature { get; }
      bool ConditionSetsFeature { get; }
      bool ApplicationMigrationFeature { get; }
      bool AgentConfigurationFeature { get; }

      bool ShowConditions { get; }
      bool ShowComments { get; }

      bool AppV5Support { get; }

      bool ChangelogToDisk { get; }
      bool ChangelogToEventLog { get; }

      bool WsOneUemIntegrationEnabled { get; }

      int EnvironmentCount { get; }

      bool VersionHistory { get; }
      /// <summary>
      /// Each count is paired with the bool above it, VersionHistory with MaxVersions and
      /// MultiDelete with MultiDeleteLimit.
      /// </summary>
      int MaxVersions { get; }

      bool MultiDelete { get; }
      int MultiDeleteLimit { get; }
   }

   /// <summary>
   /// Overwrite and Skip each have an All form that covers every remaining item; None and Cancel
   /// complete the set.
   /// </summary>
   public enum FileExistsAction
   {
      None,
      Overwrite,
      OverwriteAll,
      Skip,
      SkipAll,
      Cancel
   }

}
