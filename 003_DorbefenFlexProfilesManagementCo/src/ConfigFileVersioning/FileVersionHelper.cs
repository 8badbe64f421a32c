/*
 * Static helpers for per-file version storage. GetVersioningPath maps a config file under the root
 * to its own folder beneath root\Versions. That folder holds numbered stored copies and a JSON
 * metadata file, read and written here through Json.NET. Other helpers hash files, detect the
 * blank template file, compare two VersionInfo records, collect the file indexes a version uses,
 * and build the names of the side-by-side zip files that go with a config file. Most file-probing
 * helpers turn any exception into false rather than throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class FileVersionHelper
    {
        public const string VersionFolderName = "Versions";
        /// <summary>
        /// Name of the metadata file inside each config file's versioning folder.
        /// </summary>
        public const string MetadataFileName = "m";

        /// <summary>
        /// Returns null when configFile does not start with rootPath. With isCreate true, the
        /// folder is created if missing.
        /// </summary>
        public static string GetVersioningPath(string rootPath, string configFile, bool isCreate = true)
        {
            string configFileVersioningPath = null;
            // The tree holds full paths; a root relative to the working folder (e.g. "%DEMConfig%" under Mono) is made full for them.
            if (Path.IsPathRooted(configFile))
                rootPath = Path.GetFullPath(rootPath);

            if (configFile.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                // The root prefix and any leading separators are stripped, leaving a path relative
                // to the root.
                configFile = configFile.Replace(rootPath, "").TrimStart('\\', Path.DirectorySeparatorChar);

                if (configFile.StartsWith("general" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(7) drops "general" but keeps the separator. Example:
                    // "general\Apps\x.ini" becomes "G\Apps\x.ini".
                    configFile = configFile.Substring(7).Insert(0, "G");
                }
                else if (configFile.StartsWith("silos" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    // In the same way, "silos\A\x.ini" becomes "S\A\x.ini". Other relative paths
                    // are used unchanged.
                    configFile = configFile.Substring(5).Insert(0, "S");
                }

                // Example result: root\Versions\G\Apps\x.ini, a folder named after the file.
                configFileVersioningPath = Path.Combine(Path.Combine(rootPath, VersionFolderName), configFile);

                if (isCreate && !Directory.Exists(configFileVersioningPath))
                    Directory.CreateDirectory(configFileVersioningPath);
            }

            return configFileVersioningPath;
        }

        public static bool HasComments(string configFile)
        {
            try
            {
                // Looks for a sibling file with the same name and a .comments extension. Any
                // exception from the path handling counts as no comments.
                return File.Exists(Path.ChangeExtension(configFile, ".comments"));
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool IsConfigFileEmpty(string configFile)
        {
            try
            {
                string[] configFileLines = File.ReadAllLines(configFile);

                // Matches exactly three lines: the section header, any middle line, and one of two
                // fixed marker lines. A read failure returns false.
                return configFileLines.Count() == 3 && configFileLines[0] == "[Dorbefen Flex]" && (configFileLines[2] == "Use only with EvteTo DEM." || configFileLines[2] == "Use only with Renvivan DEM.");
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file into memory and returns the SHA-256 digest as lowercase hex, always
        /// 64 characters.
        /// </summary>
        public static string CalculateHash(string file)
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(File.ReadAllBytes(file));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }

                return sb.ToString();
            }
        }

        public static bool ShouldCreateVersionForPreviousFile(string configFile, string metadataFile)
        {
            try
            {
                // True only when both paths are non-empty, no metadata exists yet, and the file is
                // not the blank three-line template. In that case an existing file has no version
                // history yet.
                return !string.IsNullOrEmpty(metadataFile) && !string.IsNullOrEmpty(configFile) && !File.Exists(metadataFile) && !IsConfigFileEmpty(configFile);
            }
            catch (Exception ex)
            {

            }

            return false;
        }

        /// <summary>
        /// Renames the folder to the new file's name in the same parent. The ref path is updated
        /// only after the move succeeds; on any failure it is left as it was and false is returned.
        /// </summary>
        public static bool RenameVersionFolder(ref string configFileVersioningPath, string renamedFile)
        {
            try
            {
                string newVersionFolderPath = Path.Combine(Path.GetDirectoryName(configFileVersioningPath), Path.GetFileName(renamedFile));
                Directory.Move(configFileVersioningPath, newVersionFolderPath);
                configFileVersioningPath = newVersionFolderPath;

                return true;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        public static ConfigFileMetadata ReadMetadataFile(string metadataFile)
        {
            return JsonConvert.DeserializeObject<ConfigFileMetadata>(File.ReadAllText(metadataFile));
        }

        public static void SaveMetadataFile(string metadataFile, ConfigFileMetadata configFileMetadata)
        {
            // Null members are left out of the JSON, so unset optional indexes such as
            // commentFileIndex do not appear in the file. Any existing file is overwritten.
            File.WriteAllText(metadataFile, JsonConvert.SerializeObject(configFileMetadata, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore }));
        }

        /// <summary>
        /// Collects the numbered stored files a version refers to, with duplicates removed.
        /// Example: fileIndex 4, commentFileIndex 5, predefinedSettings {A:6, B:6} gives [4, 5, 6].
        /// flexMigrateFileIndex is not part of the set.
        /// </summary>
        public static IList<int> GetUniqueFileReferences(VersionInfo versionInfo)
        {
            var uniqueFileReferences = new HashSet<int>();

            uniqueFileReferences.Add(versionInfo.fileIndex);

            if (versionInfo.commentFileIndex != null)
            {
                uniqueFileReferences.Add(versionInfo.commentFileIndex.Value);
            }

            if (versionInfo.predefinedSettings != null)
            {
                uniqueFileReferences.UnionWith(versionInfo.predefinedSettings.Values);
            }

            if (versionInfo.userEnvSettings != null)
            {
                uniqueFileReferences.UnionWith(versionInfo.userEnvSettings.Values);
            }

            return uniqueFileReferences.ToList();
        }

        /// <summary>
        /// Compares every index field. Nullable indexes are equal when both are null.
        /// </summary>
        public static bool IsVersionInfoIdentical(VersionInfo currentVersionInfo, VersionInfo previousVersionInfo)
        {
            if (currentVersionInfo.fileIndex != previousVersionInfo.fileIndex)
                return false;

            if (currentVersionInfo.commentFileIndex != previousVersionInfo.commentFileIndex)
                return false;

            // A null dictionary and a non-null one count as different, even when the non-null one
            // is empty.
            if (currentVersionInfo.predefinedSettings == null && previousVersionInfo.predefinedSettings != null)
                return false;
            else if (currentVersionInfo.predefinedSettings != null && previousVersionInfo.predefinedSettings == null)
                return false;
            else if (currentVersionInfo.predefinedSettings != null && previousVersionInfo.predefinedSettings != null)
            {
                // Ordering both dictionaries by key makes the comparison ignore insertion order.
                // Each key and value pair must match.
                if (!currentVersionInfo.predefinedSettings.OrderBy(x => x.Key).SequenceEqual(previousVersionInfo.predefinedSettings.OrderBy(x => x.Key)))
                    return false;
            }

            if (currentVersionInfo.userEnvSettings == null && previousVersionInfo.userEnvSettings != null)
                return false;
            else if (currentVersionInfo.userEnvSettings != null && previousVersionInfo.userEnvSettings == null)
                return false;
            else if (currentVersionInfo.userEnvSettings != null && previousVersionInfo.userEnvSettings != null)
            {
                if (!currentVersionInfo.userEnvSettings.OrderBy(x => x.Key).SequenceEqual(previousVersionInfo.userEnvSettings.OrderBy(x => x.Key)))
                    return false;
            }

            if (currentVersionInfo.flexMigrateFileIndex != previousVersionInfo.flexMigrateFileIndex)
                return false;

            return true;
        }

        /// <summary>
        /// Example: "Foo.ini" gives "Foo-UEM-*.zip" and "Foo.xml" gives "Foo.zip".
        /// </summary>
        public static string GetSideBySideZipFileSearchPattern(string configFile)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(configFile);

            string sideBySideZipFileSearchPattern = fileNameWithoutExtension + "-UEM-*.zip";

            if (Path.GetExtension(configFile).Equals(".xml", StringComparison.OrdinalIgnoreCase))
            {
                sideBySideZipFileSearchPattern = fileNameWithoutExtension + ".zip";
            }

            return sideBySideZipFileSearchPattern;
        }

        /// <summary>
        /// Example: "dir\Foo.ini" with "-UEM-PD-#Bar" gives "dir\Foo-UEM-PD-#Bar.zip".
        /// </summary>
        public static string GetSideBySideZipFilePath(string configFile, string partialFileName)
        {
            return Path.Combine(Path.GetDirectoryName(configFile), Path.GetFileNameWithoutExtension(configFile) + partialFileName + ".zip");
        }
    }
}
