/*
 * Finds or prepares a working folder for DEM config data under a base path, and later removes it.
 * CreateDemConfigFolder tries the names DEMConfig and DEMConfig-1 through DEMConfig-9 in turn. It
 * creates the first one that is missing, or reuses an existing one after HandleExistingFolder has
 * emptied it of known content. RemoveDemConfigFolder checks the path first, deletes the folder
 * recursively, and renames it when deletion fails.
 */
using System;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class FolderManagement
    {
        private const int MaxDemConfigFolders = 10;

        public static string CreateDemConfigFolder(string basePath)
        {
            // There are ten attempts: i = 0 gives basePath\DEMConfig and i = 3 gives
            // basePath\DEMConfig-3. Any exception during an attempt moves on to the next suffix,
            // and null is returned once all ten fail.
            for (int i = 0; i < MaxDemConfigFolders; i++)
            {
                try
                {
                    string path = Path.Combine(basePath, "DEMConfig");
                    if (i > 0)
                        path = $"{path}-{i}";

                    if (Directory.Exists(path))
                    {
                        // An existing folder is reused only if every entry in it was recognised
                        // and removed; otherwise the next suffix is tried.
                        if (HandleExistingFolder(path))
                        {
                            return path;
                        }
                    }
                    else
                    {
                        Directory.CreateDirectory(path);
                        return path;
                    }
                }
                catch {}
            }
            return null;
        }

        public static bool RemoveDemConfigFolder(string folderPath)
        {
            try
            {
                // Security Relevant!
                // Paranoid check to avoid the deletion of some big folder if something goes wrong.
                if (!Path.IsPathRooted(folderPath) || folderPath.Length < 15 || folderPath[1] != ':')
                {
                    // This rejects, for example, \\srv\share\DEMConfig (its second character is
                    // not ':') and C:\DEMConfig (only 12 characters). A false result means nothing
                    // was touched.
                    return false;
                }

                if (Directory.Exists(folderPath))
                {
                    try
                    {
                        Directory.Delete(folderPath, true);
                    }
                    catch
                    {
                        // If recursive deletion throws, the folder is moved to a name with a GUID
                        // suffix so the original path is freed; if the move also throws, the outer
                        // catch returns false. A path that does not exist returns true.
                        Directory.Move(folderPath, folderPath + "-" + Guid.NewGuid());
                    }
                }
            }
            catch 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empties a folder only while every entry is one of the subfolders general, silos or
        /// Changelog, or one of the two named XML files, compared without case. Entries are deleted
        /// as they are met, so an unknown entry found later returns false after earlier entries are
        /// already gone.
        /// </summary>
        private static bool HandleExistingFolder(string path)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            foreach (FileSystemInfo childInfo in directoryInfo.GetFileSystemInfos())
            {
                if (childInfo is DirectoryInfo)
                {
                    if (String.Compare(childInfo.Name, "general", true) != 0 &&
                        String.Compare(childInfo.Name, "silos", true) != 0 && 
                        String.Compare(childInfo.Name, "Changelog", true) != 0)
                        return false;

                    try
                    {
                        // This delete is not recursive, so a known subfolder that still has
                        // content throws and the folder counts as not reusable.
                        Directory.Delete(childInfo.FullName);
                    }
                    catch
                    {
                        return false; ;
                    }
                }
                else
                {   // File
                    if (String.Compare(childInfo.Name, "Dorbefen Flex Profiles Configuration.xml", true) != 0 &&
                        String.Compare(childInfo.Name, "Dorbefen Flex+ Helpdesk Support Tool.xml", true) != 0)
                        return false;
                    
                    try
                    {
                        File.Delete(childInfo.FullName);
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
