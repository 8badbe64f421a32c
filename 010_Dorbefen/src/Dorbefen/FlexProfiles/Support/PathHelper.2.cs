using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.Support
{
    /// <summary>
    /// Wraps Win32 find calls so wildcard searches can filter entries and walk subfolders.
    /// </summary>
    internal static class PathHelper
    {
        private const string CURRENT_DIRECTORY = ".";
        private const string PARENT_DIRECTORY = "..";

        /// <summary>
        /// Joins the parts left to right; leading null or empty parts are skipped until the first
        /// non-empty one. Returns null for an empty array.
        /// </summary>
        internal static string CombinePath(params string[] path)
        {
            string combinedPath = null;
            for (var i = 0; i < path.Length; i++)
            {
                if (string.IsNullOrEmpty(combinedPath))
                {
                    combinedPath = path[i];
                }
                else
                {
                    // Path.Combine drops everything before a rooted part, so ("C:\a", "\b") gives
                    // "\b".
                    combinedPath = Path.Combine(combinedPath, path[i]);
                }
            }
            return combinedPath;
        }

        /// <summary>
        /// Tests if the given file exists.
        /// </summary>
        /// <param name="path">Path to the given file</param>
        internal static bool FileExists(string path)
        {
            // Any exception, such as from invalid path characters, is reported as "does not
            // exist".
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    return File.Exists(path);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Tests if any file matching the given file pattern exists.
        /// Patterns such as '*' or '?' are supported.
        /// </summary>
        /// <param name="path">Path to the given file</param>
        internal static bool FileMatchingPatternExists(string path)
        {
            try
            {
                NativeMethods.WIN32_FIND_DATA lpFindFileData;
                // The file-name part is matched again with PathMatchSpec, so only files whose
                // names fit the pattern count.
                string pattern = Path.GetFileName(path);
                using (var findHandle = NativeMethods.FindFirstFile(path, out lpFindFileData))
                {
                    // An invalid handle means nothing matched or the folder could not be read; the
                    // loop is skipped and false is returned.
                    while (!findHandle.IsInvalid)
                    {
                        // Directories that match the pattern are ignored, so a folder named like
                        // the pattern gives false.
                        if (((lpFindFileData.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) != NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) && NativeMethods.PathMatchSpec(lpFindFileData.cFileName, pattern))
                        {
                            return true;
                        }
                        if (!NativeMethods.FindNextFile(findHandle, out lpFindFileData))
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns a list of all files matching the given search pattern.
        /// Patterns such as '*' or '?' are supported.
        /// </summary>
        /// <param name="path">Path with search pattern</param>
        /// <param name="recursive">Specifies wether the given path shall be searched recursively</param>
        /// <param name="buffer">Buffer with initialized memory to store the WIN32_FIND_DATA structure for each returned file</param>
        internal static IEnumerable<string> GetMatchingFiles(string path, bool recursive, SafeLocalHandle buffer) => GetMatchingFiles(path, recursive, buffer, _ => true);

        /// <summary>
        /// Returns a list of all files matching the given search pattern.
        /// Patterns such as '*' or '?' are supported.
        /// </summary>
        /// <param name="path">Path with search pattern</param>
        /// <param name="recursive">Specifies wether the given path shall be searched recursively</param>
        /// <param name="buffer">Buffer with initialized memory to store the WIN32_FIND_DATA structure for each returned file</param>
        /// <param name="folderChecker">Predicate which checks if subfolders shall be searched recursively</param>
        internal static IEnumerable<string> GetMatchingFiles(string path, bool recursive, SafeLocalHandle buffer, Predicate<string> folderChecker)
        {
            if (string.IsNullOrEmpty(path))
                yield break;

            NativeMethods.WIN32_FIND_DATA lpFindFileData;
            string pattern = Path.GetFileName(path);
            // A bare pattern with no folder part gives an empty directory, so the search runs in
            // the current directory.
            string directory = Path.GetDirectoryName(path);
            List<string> directories = new List<string>();
            // When recursive, every entry is listed so subfolders are seen even if their names
            // don't match; the pattern is then applied per file with PathMatchSpec.
            using (SafeFindHandle findHandle = NativeMethods.FindFirstFile(Path.Combine(directory, recursive ? "*" : pattern), out lpFindFileData))
            {
                while (!findHandle.IsInvalid)
                {
                    if ((lpFindFileData.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) != NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY)
                    {
                        // The buffer receives the data of every file visited, matched or not;
                        // after enumeration it holds the last file seen.
                        if (buffer != null && !buffer.IsInvalid)
                        {
                            Marshal.StructureToPtr(lpFindFileData, buffer.DangerousGetHandle(), fDeleteOld: true);
                        }
                        if (NativeMethods.PathMatchSpec(lpFindFileData.cFileName, pattern))
                        {
                            yield return Path.Combine(directory, lpFindFileData.cFileName);
                        }
                    }
                    else if (recursive && lpFindFileData.cFileName != CURRENT_DIRECTORY && lpFindFileData.cFileName != PARENT_DIRECTORY)
                    {
                        string subDir = Path.Combine(directory, lpFindFileData.cFileName);
                        // Folders rejected by the predicate are not searched, and nothing below
                        // them is.
                        if (folderChecker(subDir))
                        {
                            directories.Add(subDir);
                        }
                    }
                    // Subfolders are only collected here and searched after the handle closes, so
                    // at most one find handle is open per level while the caller consumes results.
                    if (!NativeMethods.FindNextFile(findHandle, out lpFindFileData))
                    {
                        break;
                    }
                }
            }

            if (recursive && directories.Count > 0)
            {
                foreach (string subDir in directories)
                {
                    // Each subfolder is searched with the same file-name pattern, e.g.
                    // "C:\p\*.dat" continues as "C:\p\sub\*.dat".
                    foreach (string file in GetMatchingFiles(Path.Combine(subDir, pattern), recursive: true, buffer: buffer, folderChecker: folderChecker))
                    {
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list of all folders matching the given search pattern.
        /// Patterns such as '*' or '?' are supported.
        /// </summary>
        /// <param name="path">Path with search pattern</param>
        internal static IEnumerable<string> GetMatchingFolders(string path)
        {
            string directory = Path.GetDirectoryName(path);
            // A zeroed buffer of one WIN32_FIND_DATA size receives each entry from FindFirstFileEx
            // and FindNextFile.
            using (var buffer = NativeMethods.LocalAlloc(NativeMethods.MEM_ATTRIBUTES.LMEM_ZEROINIT, Marshal.SizeOf(typeof(NativeMethods.WIN32_FIND_DATA))))
            {
                if (!buffer.IsInvalid)
                {
                    // Limit-to-directories is only a hint to the file system, so the attribute
                    // test below still filters out files.
                    using (var findHandle = NativeMethods.FindFirstFileEx(path, NativeMethods.FINDEX_INFO_LEVELS.FindExInfoStandard, buffer,
                        NativeMethods.FINDEX_SEARCH_OPS.FindExSearchLimitToDirectories, NativeMethods.NullHandleRef, NativeMethods.FINDEX_FLAGS.FindExDefault))
                    {
                        while (!findHandle.IsInvalid)
                        {
                            // Each entry is read back from the unmanaged buffer, which every
                            // FindNextFile call overwrites.
                            var lpFindFileData = (NativeMethods.WIN32_FIND_DATA)Marshal.PtrToStructure(buffer.DangerousGetHandle(), typeof(NativeMethods.WIN32_FIND_DATA));
                            if ((lpFindFileData.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) == NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY &&
                                !(string.Equals(CURRENT_DIRECTORY, lpFindFileData.cFileName) || string.Equals(PARENT_DIRECTORY, lpFindFileData.cFileName)))
                            {
                                yield return Path.Combine(directory, lpFindFileData.cFileName);
                            }
                            if (!NativeMethods.FindNextFile(findHandle, buffer))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits a path into its root and each folder name, in order from the root down, e.g.
        /// "C:\a\b" gives "C:\", "a", "b".
        /// </summary>
        internal static string[] SplitPath(string path)
        {
            var directories = new List<string>();
            string root = Path.GetPathRoot(path);
            while (!string.IsNullOrEmpty(path))
            {
                // The root is compared without regard to case and kept whole as the first element.
                if (string.Equals(root, path, StringComparison.OrdinalIgnoreCase))
                {
                    directories.Add(path);
                    break;
                }
                string current = Path.GetFileName(path);
                // An empty file name, as from a trailing separator, is skipped rather than added.
                if (!string.IsNullOrEmpty(current))
                {
                    directories.Add(current);
                }
                // For a relative path GetDirectoryName eventually returns empty, which ends the
                // loop without a root element.
                path = Path.GetDirectoryName(path);
            }
            directories.Reverse();
            return directories.ToArray();
        }
    }
}
