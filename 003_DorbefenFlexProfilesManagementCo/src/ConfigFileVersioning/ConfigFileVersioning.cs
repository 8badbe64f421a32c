/*
 * Defines plain data shapes for configuration versioning: a history mode enum, file metadata keyed
 * by version number, a record for each version, and records for settings. The structs have no
 * behavior of their own. Their Dictionary and List fields are reference types, so a copied struct
 * shares those collections with the original, and a change made through either copy shows in both.
 */
using System;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
   public enum HistoryType
   {
      VersionHistory,
      VersionHistoryWithDelayedLayoutChanges,
      Changelog
   }

   public struct ConfigFileMetadata
   {
      public int latestVersion;
      public int highestFileIndex;
      public Dictionary<int, VersionInfo> versionInfoCollection;
      public Dictionary<string, int> files;
   }

   public struct VersionInfo
   {
      public int fileIndex;
      /// <summary>
      /// These indices are int?, so they can be null, unlike fileIndex, which always holds a value.
      /// </summary>
      public int? commentFileIndex;
      public int? flexMigrateFileIndex;
      public DateTime dateTime;
      public string userName;
      public Dictionary<int, int> predefinedSettings;
      public Dictionary<string, int> userEnvSettings;
   }

   public struct PredefinedSettings
   {
      public int order;
      public int zipFileIndexI1;
      public int zipFileIndexI2;
      public string name;
      public string type;
      public string label;
      public string state;
      public List<string> conditions;
   }

   public struct UserEnvSettings
   {
      public List<string> fields;
      public List<string> conditions;
   }
}
