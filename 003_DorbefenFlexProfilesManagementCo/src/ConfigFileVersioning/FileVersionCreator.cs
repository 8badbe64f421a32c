/*
 * Keeps versioned copies of a configuration file and its companion files in a per-file versioning
 * folder, storing each distinct content once, keyed by its hash. The constructor resolves the
 * versioning folder and the "m" metadata path. When called for an update, it may first record the
 * existing file as a version. CreateVersion loads the metadata, trims the oldest versions through
 * FileVersionDeleter, follows a rename if one is given, copies files through AddFile, and appends
 * a version entry only when it differs from the latest. The configFileMetadata field is shared by
 * AddFile and CleanUpUnreferencedFiles, so CreateVersion must load it before either runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class FileVersionCreator
    {
        /// <summary>
        /// Stays null if Initialize fails, which turns every later CreateVersion call into an
        /// immediate return.
        /// </summary>
        string configFileVersioningPath;
        /// <summary>
        /// Metadata file inside the versioning folder; recomputed after a folder rename so it
        /// follows the new location.
        /// </summary>
        string metadataFile;
        string configFile;
        /// <summary>
        /// Reloaded at the start of each CreateVersion; AddFile adds hash entries and raises its
        /// highest file index in place.
        /// </summary>
        ConfigFileMetadata configFileMetadata;
        readonly int versionLimit;
        readonly string rootPath;

        public FileVersionCreator(string rootPath, string configFile, int versionLimit, bool isUpdate = false)
        {
            this.configFile = configFile;
            this.versionLimit = versionLimit;
            this.rootPath = rootPath;
            // Runs after all fields are set because it reads rootPath and configFile and may call
            // CreateVersion, which needs versionLimit.
            Initialize(isUpdate);
        }

        private void Initialize(bool isUpdate)
        {
            try
            {
                configFileVersioningPath = FileVersionHelper.GetVersioningPath(rootPath, configFile, true);
                metadataFile = Path.Combine(configFileVersioningPath, "m");

                //Create a version for orphan/unversioned file
                if (isUpdate && FileVersionHelper.ShouldCreateVersionForPreviousFile(configFile, metadataFile))
                {
                    // The brownfield flag makes the version take the file's creation time and the
                    // user "Unknown" instead of the current time and user.
                    CreateVersion("", true);
                }
            }
            catch (Exception e)
            {
                // The exception is only logged; if the path lookup threw, configFileVersioningPath
                // stays null and versioning is silently disabled for this instance.
                VersioningLogger.Log($"Exception while initializing a version creation for " + configFile + " file : " + e.Message);
            }
        }

        public void CreateVersion(string renamedFile = "", bool isBrownField = false)
        {
            if (configFileVersioningPath == null) return;

            //Fetch user and timestamp details
            VersionInfo versionInfo = GetUserAndTimeStampDetails(isBrownField);

            // Stays 0 if the failure happens before the latest version number is read, so the
            // cleanup then treats no earlier version as protecting any file.
            var previousVersion = 0;
            try
            {
                //Load metadata from file
                configFileMetadata = GetConfigFileMetadata();

                //Check and delete older version to bring the count within the threshold
                FileVersionDeleter.CheckLimitAndDeleteOlderVersions(configFileVersioningPath, ref configFileMetadata, this.versionLimit);

                //Rename version folder as and when required
                if (!string.IsNullOrEmpty(renamedFile))
                {
                    // Updated before the copy step so AddFile copies from the renamed path; the
                    // failure log below also reports the new name.
                    configFile = renamedFile;
                    // The helper updates the folder path through ref; on failure no version is
                    // created and the metadata is not saved.
                    if (!FileVersionHelper.RenameVersionFolder(ref configFileVersioningPath, renamedFile))
                    {
                        VersioningLogger.Log($"Failed to create a version while renaming version folder as per the rename action on " + configFile + " file");
                        return;
                    }
                    metadataFile = Path.Combine(configFileVersioningPath, "m");
                }

                // Captured before any file is copied, so on failure the cleanup keeps every file
                // that versions 1 through this number still reference.
                previousVersion = configFileMetadata.latestVersion;
                //Create the new version
                CreateVersionInternal(ref versionInfo);

                //Only if the files differ update the metadata, else just add a new file index for increment verison number
                if (configFileMetadata.latestVersion == 0 ||
                    !configFileMetadata.versionInfoCollection.ContainsKey(configFileMetadata.latestVersion) ||
                    !FileVersionHelper.IsVersionInfoIdentical(versionInfo, configFileMetadata.versionInfoCollection[configFileMetadata.latestVersion]))
                {
                    // A new entry is added when there is no version yet, when the latest number is
                    // no longer in the collection, or when the new info differs from it. Numbers
                    // keep growing after trimming: with versions 3 to 5 kept, the next one is 6.
                    configFileMetadata.latestVersion++;
                    configFileMetadata.versionInfoCollection.Add(configFileMetadata.latestVersion, versionInfo);
                    // The metadata is written only on this path, so an identical version leaves
                    // the file on disk unchanged.
                    FileVersionHelper.SaveMetadataFile(metadataFile, configFileMetadata);
                }
            }
            catch (Exception e)
            {
                VersioningLogger.Log("Exception while creating a version for " + configFile + " file : " + e.Message);
                // Removes only copies made for this failed attempt that no surviving earlier
                // version references; the in-memory metadata is not saved.
                CleanUpUnreferencedFiles(versionInfo, previousVersion);
            }
        }

        /// <summary>
        /// Fills the file indices of versionInfo: the main file, its .comments sibling,
        /// side-by-side setting files for INI or settings-import files, and a .FlexMigrate file
        /// under the migrate folder.
        /// </summary>
        private void CreateVersionInternal(ref VersionInfo versionInfo)
        {
            //Add config file
            versionInfo.fileIndex = AddFile(configFile);

            //Add comments file if comments exist
            if (FileVersionHelper.HasComments(configFile)) versionInfo.commentFileIndex = AddFile(Path.ChangeExtension(configFile, ".comments"));

            string extension = Path.GetExtension(configFile);
            string referenceFileName = Path.GetFileNameWithoutExtension(configFile);

            bool isAdmxSetting;
            // isAdmxSetting is assigned inside the condition; when the extension is not .INI it
            // stays false even if the settings-import check passes, and that value later allows
            // the migrate file to be added.
            if ((isAdmxSetting = extension.Equals(".INI", StringComparison.OrdinalIgnoreCase)) || VersionComparerUtilities.IsSettingsImportConfigFile(configFile, rootPath))
            {
                //Find all the side-by-side configuration files containing UEM settings and store them with a common configuration file name + setting name + index as key to retain the order.
                var files = Directory.GetFiles(Path.GetDirectoryName(configFile), FileVersionHelper.GetSideBySideZipFileSearchPattern(configFile));

                foreach (var file in files)
                {
                    string configName = Path.GetFileNameWithoutExtension(file);

                    // Predefined-setting files are keyed by their numeric suffix: for reference
                    // name "Office", the file "Office-UEM-PD-#3.zip" gives configName
                    // "Office-UEM-PD-#3" and index 3.
                    if (isAdmxSetting && file.Contains(referenceFileName + "-UEM-PD-#"))
                    {
                        if (versionInfo.predefinedSettings == null) versionInfo.predefinedSettings = new Dictionary<int, int>();

                        // A suffix that is not a number makes int.Parse throw, which aborts the
                        // whole version through the catch in CreateVersion.
                        var index = int.Parse(configName.Substring(configName.LastIndexOf("#") + 1));
                        // The round-trip check skips names whose suffix doesn't print back the
                        // same, such as "#03", which parses to 3 but formats as "3".
                        if (configName == referenceFileName + "-UEM-PD-#" + index.ToString()) versionInfo.predefinedSettings[index] = AddFile(file);
                        // Predefined files never fall through to userEnvSettings, even when the
                        // exact-name check rejected them.
                        continue;
                    }

                    if (versionInfo.userEnvSettings == null) versionInfo.userEnvSettings = new Dictionary<string, int>();
                    string index2 = configName;
                    // For INI files, the reference name and the five characters of "-UEM-" are
                    // stripped: "Office-UEM-Word" gives the key "Word".
                    if (isAdmxSetting) index2 = index2.Substring(referenceFileName.Length + 5);
                    // For settings-import files the key is the whole name, so a file named exactly
                    // like the configuration file is stored under that name, which is the key the
                    // comparer later reads.
                    if (configName == referenceFileName + "-UEM-" + index2 || configName == referenceFileName)
                    {
                        versionInfo.userEnvSettings[index2] = AddFile(file);
                    }
                }
            }

            //Add migrate file if it exists
            var flexMigrateFile = Path.ChangeExtension(configFile, ".FlexMigrate");
            // The migrate file is added only for non-INI files under rootPath's
            // general\flexrepository\migrate folder; slashes are normalised to backslashes and the
            // prefix match ignores case.
            if (!isAdmxSetting && configFile.Replace('/', '\\').StartsWith(Path.Combine(rootPath, "general\\flexrepository\\migrate").Replace('/', '\\'), StringComparison.OrdinalIgnoreCase) && File.Exists(flexMigrateFile))
                versionInfo.flexMigrateFileIndex = AddFile(flexMigrateFile);
        }

        /// <summary>
        /// Returns an empty metadata object with both dictionaries created when no metadata file
        /// exists yet, so the first version starts from an empty file table.
        /// </summary>
        private ConfigFileMetadata GetConfigFileMetadata()
        {
            ConfigFileMetadata configFileMetadata;
            if (File.Exists(metadataFile))
            {
                configFileMetadata = FileVersionHelper.ReadMetadataFile(metadataFile);
            }
            else
            {
                configFileMetadata = new ConfigFileMetadata
                {
                    versionInfoCollection = new Dictionary<int, VersionInfo>(),
                    files = new Dictionary<string, int>()
                };
            }
            return configFileMetadata;
        }

        /// <summary>
        /// Content is stored once per hash: an unchanged file returns its existing index without
        /// copying, and new content is copied into the versioning folder under the next number,
        /// such as "8" after a highest index of 7.
        /// </summary>
        private int AddFile(string file)
        {
            //Add the file if it doesnt exist previously and return file index
            var crc = FileVersionHelper.CalculateHash(file);
            if (configFileMetadata.files.ContainsKey(crc))
            {
                return configFileMetadata.files[crc];
            }
            else
            {
                // The index and hash entry are recorded before the copy; if the copy throws, they
                // stay only in memory, because the failure path in CreateVersion never saves the
                // metadata.
                var newFileId = ++configFileMetadata.highestFileIndex;
                configFileMetadata.files[crc] = newFileId;
                File.Copy(file, Path.Combine(configFileVersioningPath, newFileId.ToString()));
                return newFileId;
            }
        }

        /// <summary>
        /// Collects the file indices of versions 1 through previousVersion that still exist,
        /// skipping numbers trimmed away, and then deletes files of the failed version outside that
        /// set. Failures are ignored per file and overall.
        /// </summary>
        private void CleanUpUnreferencedFiles(VersionInfo versionInfo, int previousVersion)
        {
            try
            {
                HashSet<int> referencedFiles = new HashSet<int>();

                for (int i = 1; i <= previousVersion; i++)
                {
                    if (!configFileMetadata.versionInfoCollection.ContainsKey(i)) continue;
                    referencedFiles.UnionWith(FileVersionHelper.GetUniqueFileReferences(configFileMetadata.versionInfoCollection[i]));
                }

                foreach (int index in FileVersionHelper.GetUniqueFileReferences(versionInfo))
                {
                    try
                    {
                        string file = Path.Combine(configFileVersioningPath, index.ToString());
                        if (!referencedFiles.Contains(index) && File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        /// <summary>
        /// A brownfield version uses the file's creation time and the user "Unknown"; otherwise it
        /// uses the current UTC time and the current Windows identity name.
        /// </summary>
        private VersionInfo GetUserAndTimeStampDetails(bool isBrownField)
        {
            VersionInfo versionInfo = new VersionInfo();
            if (isBrownField)
            {
                versionInfo.dateTime = File.GetCreationTimeUtc(configFile);
                versionInfo.userName = "Unknown";
            }
            else
            {
                versionInfo.dateTime = DateTime.UtcNow;
                versionInfo.userName = WindowsIdentity.GetCurrent().Name;
            }
            return versionInfo;
        }


    }

}
