/*
 * Restores a stored version of a config file by recording it as a new latest version. First it
 * collects the live files of the current version (the config file, optional .comments and
 * .FlexMigrate siblings, side-by-side zips). It checks that the target's stored copies exist and
 * that none of the live files is read-only. Then it deletes the live files, copies the target's
 * stored copies into place, appends a metadata entry, prunes old versions and saves the metadata.
 * If an exception occurs, it tries to copy the current version's files back.
 */
using Renvivan.DEM.TemplateDownload;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{ 
    public class FileVersionRestorer
    {
        /// <summary>
        /// Stored copies are named only by their index number inside the versioning folder.
        /// </summary>
        private static Func<int, string, string> GetSourceFileName = (index, configFileVersioningPath) => Path.Combine(configFileVersioningPath, index.ToString());

        public static bool RestoreVersion(string rootPath, string configFile, int versionNumber, int versionLimit)
        {
            // The default instance has fileIndex 0. The catch block uses this to tell whether the
            // current version info was ever read before attempting a revert.
            VersionInfo currentVersionInfo = new VersionInfo();
            string configFileVersioningPath = string.Empty;

            try
            {
                configFileVersioningPath = FileVersionHelper.GetVersioningPath(rootPath, configFile);

                string metadataFile = Path.Combine(configFileVersioningPath, FileVersionHelper.MetadataFileName);

                var configFileMetadata = FileVersionHelper.ReadMetadataFile(metadataFile);

                // latestVersion is the key of the current version in versionInfoCollection.
                currentVersionInfo = configFileMetadata.versionInfoCollection[configFileMetadata.latestVersion];

                var versionToBeRestoredInfo = configFileMetadata.versionInfoCollection[versionNumber];

                // Built before CanRestore so the read-only check covers exactly the files that
                // would be deleted.
                List<string> filesToBeRemoved = GetFilesToRemoveForCurrentVersion(configFile, currentVersionInfo);

                // If this check fails, false is returned and no file or metadata has been changed.
                if (CanRestore(configFile, configFileVersioningPath, versionToBeRestoredInfo, filesToBeRemoved))
                {
                    RemoveFilesOfCurrentVersion(filesToBeRemoved);

                    RestoreFilesToConfigFolder(configFile, configFileVersioningPath, versionToBeRestoredInfo);

                    var iniFile = new IniFile(configFile);
                    iniFile.HandleFlagFile();

                    // The target's VersionInfo object is reused for the new entry with a fresh UTC
                    // time and the current Windows user name.
                    versionToBeRestoredInfo.dateTime = DateTime.UtcNow;
                    versionToBeRestoredInfo.userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

                    // The new entry gets the next number. Add throws if that key is already
                    // present.
                    configFileMetadata.latestVersion++;
                    configFileMetadata.versionInfoCollection.Add(configFileMetadata.latestVersion, versionToBeRestoredInfo); 
                    // The deleter may alter the metadata through the ref parameter, so pruning has
                    // to happen before the save below.
                    FileVersionDeleter.CheckLimitAndDeleteOlderVersions(configFileVersioningPath, ref configFileMetadata, versionLimit + 1);

                    FileVersionHelper.SaveMetadataFile(metadataFile, configFileMetadata);

                    return true;
                }
            }
            catch (Exception ex)
            {
                VersioningLogger.Log("Exception while restoring version " + versionNumber + " for " + configFile + " : " + ex.Message);

                // Reverting is skipped when the failure happened before the current version info
                // was loaded.
                if (currentVersionInfo.fileIndex != 0)
                {
                    RevertToCurrentVersionOnRestoreFailure(configFile, configFileVersioningPath, currentVersionInfo);
                }
            }

            return false;
        }

        private static bool CanRestore(string configFile, string configFileVersioningPath, VersionInfo versionToBeRestoredInfo, IList<string> filesToBeRemoved)
        {
            // Every stored copy the target version refers to must exist. A single missing one
            // stops the restore before anything is deleted.
            var uniqueFileReferences = FileVersionHelper.GetUniqueFileReferences(versionToBeRestoredInfo);

            foreach (var fileReference in uniqueFileReferences)
            {
                if (!File.Exists(Path.Combine(configFileVersioningPath, fileReference.ToString())))
                {
                    return false;
                }
            }

            // File.GetAttributes throws for a file that does not exist. That exception reaches the
            // catch in RestoreVersion.
            if (filesToBeRemoved.Any(x => (File.GetAttributes(x) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The .comments and .FlexMigrate siblings are listed only when the current version records
        /// an index for them.
        /// </summary>
        private static List<string> GetFilesToRemoveForCurrentVersion(string configFile, VersionInfo currentVersionInfo)
        {
            List<string> filesToBeRemoved = new List<string>();
            filesToBeRemoved.Add(configFile);

            if (currentVersionInfo.commentFileIndex != null)
            {
                filesToBeRemoved.Add(Path.ChangeExtension(configFile, ".comments"));
            }

            if (currentVersionInfo.flexMigrateFileIndex != null)
            {
                filesToBeRemoved.Add(Path.ChangeExtension(configFile, ".FlexMigrate"));
            }

            GetZipFilesToRemoveOrCopyDirectlyForRestore(configFile, currentVersionInfo, null, filesToBeRemoved);

            return filesToBeRemoved;
        }

        private static void RemoveFilesOfCurrentVersion(List<string> filesToBeRemoved)
        {
            // Deletion must come before copying, because File.Copy without the overwrite flag
            // throws when the destination exists.
            filesToBeRemoved.ForEach(x => File.Delete(x));
        }

        /// <summary>
        /// The copy order is: config file, comments, FlexMigrate, then zips. A failure partway
        /// leaves the earlier copies in place.
        /// </summary>
        private static void RestoreFilesToConfigFolder(string configFile, string configFileVersioningPath, VersionInfo versionToBeRestoredInfo)
        {
            File.Copy(GetSourceFileName(versionToBeRestoredInfo.fileIndex, configFileVersioningPath), configFile);

            if (versionToBeRestoredInfo.commentFileIndex != null)
            {
                File.Copy(GetSourceFileName(versionToBeRestoredInfo.commentFileIndex.Value, configFileVersioningPath), Path.ChangeExtension(configFile, ".comments"));
            }

            if (versionToBeRestoredInfo.flexMigrateFileIndex != null)
            {
                File.Copy(GetSourceFileName(versionToBeRestoredInfo.flexMigrateFileIndex.Value, configFileVersioningPath), Path.ChangeExtension(configFile, ".FlexMigrate"));
            }

            GetZipFilesToRemoveOrCopyDirectlyForRestore(configFile, versionToBeRestoredInfo, configFileVersioningPath);
        }

        private static void RevertToCurrentVersionOnRestoreFailure(string configFile, string configFileVersioningPath, VersionInfo currentVersionInfo)
        {
            try
            {
                // Best effort: any exception, such as a destination that still exists, is
                // swallowed, so the files may stay partly restored.
                RestoreFilesToConfigFolder(configFile, configFileVersioningPath, currentVersionInfo);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Serves two purposes. With filesToBeRemoved it only adds each zip path to that list; with
        /// null it copies each stored zip into place.
        /// </summary>
        private static void GetZipFilesToRemoveOrCopyDirectlyForRestore(string configFile, VersionInfo versionInfo, string configFileVersioningPath, List<string> filesToBeRemoved = null)
        {
            if (versionInfo.predefinedSettings != null)
            {
                foreach (var predefinedSetting in versionInfo.predefinedSettings)
                {
                    // Example: key "Bar" for "dir\Foo.ini" gives "dir\Foo-UEM-PD-#Bar.zip".
                    string predefinedSettingZipPath = FileVersionHelper.GetSideBySideZipFilePath(configFile, "-UEM-PD-#" + predefinedSetting.Key);
                    RemoveOrCopyZipFiles(predefinedSettingZipPath, predefinedSetting.Value, configFileVersioningPath, filesToBeRemoved);
                }
            }

            if (versionInfo.userEnvSettings != null)
            {
                bool isXMLFile = Path.GetExtension(configFile).Equals(".xml", StringComparison.OrdinalIgnoreCase);
                foreach (var userSetting in versionInfo.userEnvSettings)
                {
                    // For an XML config file every user setting maps to the same "Foo.zip" path.
                    // For other files the key is added, as in "Foo-UEM-Bar.zip".
                    string userSettingZipPath = FileVersionHelper.GetSideBySideZipFilePath(configFile, isXMLFile ? "" : ("-UEM-" + userSetting.Key));
                    RemoveOrCopyZipFiles(userSettingZipPath, userSetting.Value, configFileVersioningPath, filesToBeRemoved);
                }
            }
        }

        private static void RemoveOrCopyZipFiles(string zipFilePath, int fileIndex, string configFileVersioningPath, List<string> filesToBeRemoved)
        {
            if (filesToBeRemoved != null)
            {
                filesToBeRemoved.Add(zipFilePath);
            }
            else
            {
                // Copies the stored copy numbered fileIndex to the zip path. It throws if that zip
                // already exists.
                File.Copy(GetSourceFileName(fileIndex, configFileVersioningPath), zipFilePath);
            }
        }
    }
}
