/*
 * Removes stored versions and their files from versioning folders: it trims the oldest versions to
 * a limit, deletes one chosen version, or removes a file's whole history folder or the entire
 * "Versions" folder. Version removals end in DeleteItemsReferencedByDeletedVersions, which deletes
 * a numbered file and its hash entry only when no remaining version references it, so content
 * shared between versions survives. A failed folder deletion is retried once after resetting
 * attributes on the files in the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class FileVersionDeleter
    {
        /// <summary>
        /// Changes the metadata in place but doesn't save it; the caller decides whether it is
        /// written.
        /// </summary>
        public static void CheckLimitAndDeleteOlderVersions(string configFileVersioningPath, ref ConfigFileMetadata configFileMetadata, int versionLimit)
        {
            try
            {
                // To check the limit set for file versioning and delete oldest version (if the limit is reached)
                var filesReferencedByDeletedVersions = new HashSet<int>();
                // The check uses >= to make room for the version about to be added: with a limit
                // of 5 and 5 stored versions, the oldest is removed, 4 remain, and the new one
                // brings the count back to 5.
                while (configFileMetadata.versionInfoCollection.Count() >= versionLimit)
                {
                    // The lowest version number is the oldest, since numbers only grow.
                    var deleteVersion = configFileMetadata.versionInfoCollection.OrderBy(x => x.Key).First();
                    configFileMetadata.versionInfoCollection.Remove(deleteVersion.Key);
                    filesReferencedByDeletedVersions.UnionWith(FileVersionHelper.GetUniqueFileReferences(deleteVersion.Value));
                }
                // File cleanup runs after all removals so the reference check sees only the
                // surviving versions.
                DeleteItemsReferencedByDeletedVersions(configFileVersioningPath, ref configFileMetadata, filesReferencedByDeletedVersions);
            }
            catch (Exception e)
            {
                VersioningLogger.Log($"Exception while deleting a version from " + configFileVersioningPath + " on reaching the maximum limit : " + e.Message);
            }
        }

        /// <summary>
        /// Returns false and leaves deletedVersionInfo as a fresh VersionInfo when anything fails,
        /// including a version number not present in the metadata, which makes the indexer throw.
        /// </summary>
        public static bool DeleteSelectedVersion(string rootPath, string configFile, int selectedVersionNumber, out VersionInfo deletedVersionInfo)
        {
            deletedVersionInfo = new VersionInfo();
            try
            {
                string configFileVersioningPath = FileVersionHelper.GetVersioningPath(rootPath, configFile, true);
                string metadataFile = Path.Combine(configFileVersioningPath, "m");

                //Load metadata from file
                ConfigFileMetadata configFileMetadata = FileVersionHelper.ReadMetadataFile(metadataFile);

                //Delete the selected version
                VersionInfo version = configFileMetadata.versionInfoCollection[selectedVersionNumber];
                configFileMetadata.versionInfoCollection.Remove(selectedVersionNumber);

                //Delete the unwanted files
                var filesReferencedByDeletedVersions = FileVersionHelper.GetUniqueFileReferences(version);
                // Files of the removed version are deleted only if no other version still uses
                // them; the metadata is saved afterwards.
                DeleteItemsReferencedByDeletedVersions(configFileVersioningPath, ref configFileMetadata, filesReferencedByDeletedVersions);

                //Update metadata
                FileVersionHelper.SaveMetadataFile(metadataFile, configFileMetadata);

                deletedVersionInfo = version;
                return true;
            }
            catch (Exception e)
            {
                VersioningLogger.Log($"Exception while deleting version " + selectedVersionNumber + " for " + configFile + " file : " + e.Message);
            }
            return false;
        }

        public static void DeleteVersioningHistoryForConfigFile(string rootPath, string configFile)
        {
            string versionFolder = string.Empty;
            try
            {
                versionFolder = FileVersionHelper.GetVersioningPath(rootPath, configFile, false);
                if (Directory.Exists(versionFolder))
                {
                    Directory.Delete(versionFolder, true);
                }
            }
            catch (Exception e)
            {
                VersioningLogger.Log($"Exception while deleting the version history for a config " + configFile + " file : " + e.Message);
                // Any failure of the retry is only logged, so this method never throws.
                RetryDelete(versionFolder);
            }
        }

        public static void DeleteAllVersioningHistory(string rootPath)
        {
            string versionsFolder = string.Empty;
            try
            {
                versionsFolder = Path.Combine(rootPath, "Versions");
                if (Directory.Exists(versionsFolder))
                {
                    Directory.Delete(versionsFolder, true);
                }
            }
            catch (Exception e)
            {
                VersioningLogger.Log($"Exception while deleting the complete version history : " + e.Message);
                // Unlike the per-file history deletion, a failed retry here rethrows the original
                // exception to the caller.
                if (!RetryDelete(versionsFolder))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Resets attributes such as read-only only on files directly inside the folder, then
        /// deletes it recursively. An empty path, left when the first attempt failed before it was
        /// set, makes GetFiles throw, and the method returns false.
        /// </summary>
        private static bool RetryDelete(string dirPath)
        {
            try
            {
                var filePaths = Directory.GetFiles(dirPath);

                foreach (string filePath in filePaths)
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }

                Directory.Delete(dirPath, true);
                return true;
            }
            catch (Exception e)
            {
                VersioningLogger.Log($"Exception while retrying to delete the version history for " + dirPath + " : " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Collects the indices used by every remaining version and removes each given index
        /// outside that set, dropping both its hash entry and its numbered file.
        /// </summary>
        private static void DeleteItemsReferencedByDeletedVersions(string configFileVersioningPath, ref ConfigFileMetadata configFileMetadata, ICollection<int> itemsReferencedByDeletedVersions)
        {
            if (itemsReferencedByDeletedVersions.Count > 0)
            {
                // Verify that none of the other versions are referencing the files being deleted.
                HashSet<int> filesReferencedByExistingVersions = new HashSet<int>();
                foreach (var version in configFileMetadata.versionInfoCollection)
                {
                    filesReferencedByExistingVersions.UnionWith(FileVersionHelper.GetUniqueFileReferences(version.Value));
                }

                foreach (int fileIndex in itemsReferencedByDeletedVersions)
                {
                    if (!filesReferencedByExistingVersions.Contains(fileIndex))
                    {
                        // The hash key is found by reverse lookup on the index; First throws when
                        // no entry has that index, and the exception reaches the caller's catch.
                        // The entry is dropped even if the file delete that follows fails, which
                        // is only logged.
                        configFileMetadata.files.Remove(configFileMetadata.files.First(x => x.Value == fileIndex).Key);

                        try
                        {
                            File.Delete(Path.Combine(configFileVersioningPath, fileIndex.ToString()));
                        }
                        catch (Exception e)
                        {
                            VersioningLogger.Log($"Exception while deleting a file referenced by deleted version from " + configFileVersioningPath + " : " + e.Message);
                        }
                    }
                }

            }
        }
    }
}
