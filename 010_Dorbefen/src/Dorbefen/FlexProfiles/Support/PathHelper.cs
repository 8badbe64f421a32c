/*
 * Wraps Windows file-search handles to test for and list files and folders that match a wildcard
 * pattern, plus two small path utilities for joining and splitting paths. Each search opens a
 * native find handle on a folder plus pattern, reads one entry at a time until FindNextFile fails,
 * and closes the handle with a using block. Entries are then filtered by the directory attribute,
 * and file names are checked against the pattern with PathMatchSpec. GetMatchingFiles and
 * GetMatchingFolders are lazy iterators, so no search runs until the caller enumerates them, and a
 * handle stays open while the caller is between items.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.Support
{
    internal static class PathHelper
    {
        const string CURRENT_DIRECTORY = ".";
        const string PARENT_DIRECTORY = "..";

        /// <summary>
        /// Leading null or empty parts are skipped by letting the next part replace the result, so
        /// CombinePath("", "a", "b") gives "a" and then "a\b"; with no parts it returns null.
        /// </summary>
        internal static string CombinePath(params string[] path)
        {
            string result = null;

            for (int i = 0; i < path.Length; i++)
            {
                if (string.IsNullOrEmpty(result))
                {
                    result = path[i];
                }
                else
                {
                    result = Path.Combine(result, path[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Any exception from the file check is swallowed and reported as false, as is a null or
        /// empty path.
        /// </summary>
        internal static bool FileExists(string path)
        {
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
        /// The search itself is filtered by the pattern in the path, but each name is checked again
        /// with PathMatchSpec against that pattern, and directories are never counted. Any failure,
        /// including a handle that cannot be opened, ends in false.
        /// </summary>
        internal static bool FileMatchingPatternExists(string path)
        {
            try
            {
                NativeMethods.WIN32_FIND_DATA data;
                var pattern = Path.GetFileName(path);
                using (var handle = NativeMethods.FindFirstFile(path, out data))
                {
                    while (!handle.IsInvalid)
                    {
                        if ((data.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) != NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY && NativeMethods.PathMatchSpec(data.cFileName, pattern))
                        {
                            return true;
                        }

                        if (!NativeMethods.FindNextFile(handle, out data))
                        {
                            break;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        internal static IEnumerable<string> GetMatchingFiles(string path, bool recursive, SafeLocalHandle buffer)
        {
            return GetMatchingFiles(path, recursive, buffer, _ => true);
        }

        /// <summary>
        /// In recursive mode the folder is listed with "*" rather than the pattern, because
        /// subfolders must be seen whatever their names; files are then filtered by PathMatchSpec.
        /// Subfolders that folderChecker accepts are searched only after this folder's handle is
        /// closed, so one handle is open per level at a time. For "C:\x\*.txt", C:\x is scanned
        /// first and each accepted subfolder s is searched as "s\*.txt".
        /// </summary>
        internal static IEnumerable<string> GetMatchingFiles(string path, bool recursive, SafeLocalHandle buffer, Predicate<string> folderChecker)
        {
            if (!string.IsNullOrEmpty(path))
            {
                var pattern = Path.GetFileName(path);
                var folder = Path.GetDirectoryName(path);
                var subFolders = new List<string>();
                NativeMethods.WIN32_FIND_DATA data;
                using (var handle = NativeMethods.FindFirstFile(Path.Combine(folder, recursive ? "*" : pattern), out data))
                {
                    while (!handle.IsInvalid)
                    {
                        if ((data.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) != NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY)
                        {
                            // Each non-directory entry's raw find data is written into the
                            // caller's buffer before the name test, so after enumeration the
                            // buffer holds the last file entry the search read.
                            if (buffer != null && !buffer.IsInvalid)
                            {
                                Marshal.StructureToPtr(data, buffer.DangerousGetHandle(), true);
                            }

                            if (NativeMethods.PathMatchSpec(data.cFileName, pattern))
                            {
                                yield return Path.Combine(folder, data.cFileName);
                            }
                        }
                        else if (recursive && data.cFileName != CURRENT_DIRECTORY && data.cFileName != PARENT_DIRECTORY)
                        {
                            var subfolderPath = Path.Combine(folder, data.cFileName);
                            if (folderChecker(subfolderPath))
                            {
                                subFolders.Add(subfolderPath);
                            }
                        }

                        if (!NativeMethods.FindNextFile(handle, out data))
                        {
                            break;
                        }
                    }
                }

                if (recursive && subFolders.Count > 0)
                {
                    foreach (var subfolderPath in subFolders)
                    {
                        foreach (var result in GetMatchingFiles(Path.Combine(subfolderPath, pattern), recursive: true, buffer: buffer, folderChecker: folderChecker))
                        {
                            yield return result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The unmanaged buffer is zero-filled and sized to one WIN32_FIND_DATA, because the search
        /// writes each entry into it rather than into a managed structure. Results are joined to
        /// the parent of the input pattern, not to the pattern itself.
        /// </summary>
        internal static IEnumerable<string> GetMatchingFolders(string path)
        {
            var parent = Path.GetDirectoryName(path);
            using (var buffer = NativeMethods.LocalAlloc(NativeMethods.MEM_ATTRIBUTES.LMEM_ZEROINIT, Marshal.SizeOf(typeof(NativeMethods.WIN32_FIND_DATA))))
            {
                if (!buffer.IsInvalid)
                {
                    using (var handle = NativeMethods.FindFirstFileEx(path, NativeMethods.FINDEX_INFO_LEVELS.FindExInfoStandard, buffer, NativeMethods.FINDEX_SEARCH_OPS.FindExSearchLimitToDirectories, NativeMethods.NullHandleRef, NativeMethods.FINDEX_FLAGS.FindExDefault))
                    {
                        while (!handle.IsInvalid)
                        {
                            // The entry is read back from the buffer on every pass, since both the
                            // first-find and FindNextFile calls overwrite it.
                            NativeMethods.WIN32_FIND_DATA data = (NativeMethods.WIN32_FIND_DATA)Marshal.PtrToStructure(buffer.DangerousGetHandle(), typeof(NativeMethods.WIN32_FIND_DATA));
                            if ((data.dwFileAttributes & NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) == NativeMethods.FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY && !string.Equals(CURRENT_DIRECTORY, data.cFileName) && !string.Equals(PARENT_DIRECTORY, data.cFileName))
                            {
                                yield return Path.Combine(parent, data.cFileName);
                            }

                            if (!NativeMethods.FindNextFile(handle, buffer))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parts are collected from the end and reversed, so "C:\a\b" yields "C:\", "a", "b", while
        /// the relative "a\b" yields "a", "b" with no root. An empty file name, as from a trailing
        /// separator in "C:\a\", is skipped and the walk continues from "C:\a".
        /// </summary>
        internal static string[] SplitPath(string path)
        {
            var result = new List<string>();
            var root = Path.GetPathRoot(path);

            while (!string.IsNullOrEmpty(path))
            {
                if (string.Equals(root, path, StringComparison.OrdinalIgnoreCase))
                {
                    result.Add(path);
                    break;
                }
                else
                {
                    var name = Path.GetFileName(path);
                    if (!string.IsNullOrEmpty(name))
                    {
                        result.Add(name);
                    }
                }

                path = Path.GetDirectoryName(path);
            }

            result.Reverse();

            return result.ToArray();
        }
    }
}
