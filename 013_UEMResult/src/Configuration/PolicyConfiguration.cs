using System;
using System.IO;
using Microsoft.Win32;

namespace UEMResult.Configuration
{
   /// <summary>
   /// The agent's arguments, read like the other parts read them: from the agent configuration key
   /// when it is enabled, otherwise from the user and then the machine policy key (machine values
   /// win). The configuration is valid when one of these keys exists.
   /// </summary>
   internal class PolicyConfiguration
   {
      private const String AgentConfigurationKey = "Software\\Renvivan\\DEM\\Agent\\Configuration";
      private const String ArgumentsKey = "Software\\Policies\\Dorbefen\\Flex Profiles\\Arguments";

      private int syncTool;
      private String localSyncPath;

      public bool IsValid { get; private set; }
      public String LogFileName { get; private set; }
      public bool SyncRewriteFailed { get; private set; }
      public bool HomeShareServerRewriteFailed { get; private set; }

      /// <summary>
      /// Expands the log file name. A %HOMESHARE% left unexpanded fails the home share rewrite;
      /// with the SyncTool active the log lives in the local sync path, which must then be set.
      /// </summary>
      public PolicyConfiguration()
      {
         if (AgentConfigurationEnabled())
         {
            Read(Registry.LocalMachine, AgentConfigurationKey);
         }
         else
         {
            Read(Registry.CurrentUser, ArgumentsKey);
            Read(Registry.LocalMachine, ArgumentsKey);
         }
         if (String.IsNullOrEmpty(LogFileName))
         {
            return;
         }
         LogFileName = Environment.ExpandEnvironmentVariables(LogFileName);
         if (LogFileName.IndexOf("%HOMESHARE%", StringComparison.OrdinalIgnoreCase) != -1)
         {
            HomeShareServerRewriteFailed = true;
            Logger.LogError(20, "Cannot rewrite %HOMESHARE% in '{0}'", LogFileName);
         }
         else if (syncTool == 1)
         {
            if (String.IsNullOrEmpty(localSyncPath))
            {
               SyncRewriteFailed = true;
               Logger.LogError(19, "SyncTool active but no LocalSyncPath configured");
            }
            else
            {
               LogFileName = Path.Combine(Environment.ExpandEnvironmentVariables(localSyncPath), Path.GetFileName(LogFileName));
            }
         }
      }

      private static bool AgentConfigurationEnabled()
      {
         using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AgentConfigurationKey))
         {
            object value = key?.GetValue("Enabled");
            return (value is int) && ((int)value == 1);
         }
      }

      private void Read(RegistryKey hive, String keyName)
      {
         using (RegistryKey key = hive.OpenSubKey(keyName))
         {
            if (key == null)
            {
               return;
            }
            IsValid = true;
            LogFileName = (key.GetValue("LogFileName") as String) ?? LogFileName;
            localSyncPath = (key.GetValue("LocalSyncPath") as String) ?? localSyncPath;
            object value = key.GetValue("SyncTool");
            if (value is int)
            {
               syncTool = (int)value;
            }
         }
      }
   }
}
