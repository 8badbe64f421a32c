using System;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class FolderManagement
    {
        private const int MaxDemConfigFolders = 10;

        /// <summary>
        /// Tries "DEMConfig", then "DEMConfig-1" through "DEMConfig-9" under basePath. It returns
        /// the first folder that is new or was emptied for reuse, or null when all ten fail. Any
        /// exception, such as an invalid basePath, just moves on to the next name.
        /// </summary>
        public static string CreateDemConfigFolder(
            string basePath)
        {
            for (int i = 0; i < MaxDemConfigFolders; i++)
            {
                try
                {
                    var folderPath = Path.Combine(
                        basePath,
                        "DEMConfig");

                    if (i > 0)
                    {
                        folderPath = $"{folderPath}-{i}";
                    }

                    if (Directory.Exists(folderPath))
                    {
                        if (HandleExistingFolder(folderPath))
                        {
                            return folderPath;
                        }
                    }
                    else
                    {
                        Directory.CreateDirectory(folderPath);
                        return folderPath;
                    }
                }
                catch
                {
                }
            }

            return null;
        }

        public static bool RemoveDemConfigFolder(
            string folderPath)
        {
            try
            {
                // Rejects relative paths, paths less than 12 characters below their root, and on
                // Windows paths without a drive colon as the second character. UNC paths and short
                // paths near a root are never deleted. False means nothing was touched.
                if (!Path.IsPathRooted(folderPath) ||
                    folderPath.Length - Path.GetPathRoot(folderPath).Length < 12 ||
                    Path.DirectorySeparatorChar == '\\' && folderPath[1] != ':' /* Prevent 'C:' root folder */)
                {
                    return false;
                }

                // A folder that does not exist counts as removed and returns true.
                if (Directory.Exists(folderPath))
                {
                    try
                    {
                        Directory.Delete(folderPath, true);
                    }
                    catch
                    {
                        // Rename folder if it can't be deleted
                        Directory.Move(folderPath, $"{folderPath}-{Guid.NewGuid()}");
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /*
            A folder qualifies for reusage if it contains nothing but
            - a "general" subfolder
            - a "silos" subfolder
            - a "Changelog" subfolder
            - an "Dorbefen Flex Profiles Configuration.xml"
            - an "Dorbefen Flex+ Helpdesk Support Tool.xml"
        */
        private static bool HandleExistingFolder(
            string path)
        {
            // Each allowed entry is deleted as soon as it is checked, and names are compared
            // case-insensitively. An unexpected entry or a failed delete returns false and may
            // leave the folder partly emptied. Subfolders are deleted non-recursively, so a
            // non-empty "general", "silos" or "Changelog" also fails.
            var folder = new DirectoryInfo(path);
            var entries = folder.GetFileSystemInfos();
            foreach (var entry in entries)
            {
                if (entry is DirectoryInfo)
                {
                    if (string.Compare(entry.Name, "general", true) != 0 &&
                        string.Compare(entry.Name, "silos", true) != 0 &&
                        string.Compare(entry.Name, "Changelog", true) != 0)
                    {
                        return false;
                    }

                    try
                    {
                        Directory.Delete(entry.FullName);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    if (string.Compare(entry.Name, "Dorbefen Flex Profiles Configuration.xml", true) != 0 &&
                        string.Compare(entry.Name, "Dorbefen Flex+ Helpdesk Support Tool.xml", true) != 0)
                    {
                        return false;
                    }

                    try
                    {
                        File.Delete(entry.FullName);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
