/*
 * Provides folder helpers. Exceptions pass straight to the caller, which in this code is always
 * one of the IfExists or profile methods that catch and report them.
 */
using System;
using System.IO;

namespace EvteTo.DEM.DEMConfig
{
    class Utils
    {
        /// <summary>
        /// Copies recursively, reporting progress once per folder. displayName grows with each
        /// level, for example general, then general\FlexRepository. A false from the callback stops
        /// the copy and leaves the part already copied in place. CopyTo does not overwrite, so an
        /// existing target file throws.
        /// </summary>
        public static bool CopyFolder(string displayName, string source, string target, Callback callback)
        {
            if (!callback.ReportProgress(String.Format("Copying folder '{0}'...", displayName)))
            {
                return false;
            }

            Directory.CreateDirectory(target);
            var dirInfo = new DirectoryInfo(source);
            foreach (var file in dirInfo.GetFiles())
            {
                file.CopyTo(Path.Combine(target, file.Name));
            }

            foreach (var subDir in dirInfo.GetDirectories())
            {
                if (!CopyFolder(Path.Combine(displayName, subDir.Name), subDir.FullName, Path.Combine(target, subDir.Name), callback))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Non-recursive: Directory.Delete throws IOException when the folder is not empty.
        /// ProfileExtractor relies on this to detect unexpected leftover items.
        /// </summary>
        public static void DeleteFolder(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder);
            }
        }

        /// <summary>
        /// Deletes the folder and everything inside it. A missing folder is ignored.
        /// </summary>
        public static void DeleteFolderRecursively(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
