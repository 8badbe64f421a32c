// Stand-in for the Win32 calls the Support tool makes (find files by wildcard, match names, local memory): the same work done with managed calls (System.IO, Marshal), so it runs under Mono.
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Win32
{
    internal static class NativeMethods
    {
        internal const int EM_SETCUEBANNER = 0x1501;

        internal static readonly HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

        [Flags]
        internal enum FILE_ATTRIBUTES : uint { FILE_ATTRIBUTE_DIRECTORY = 0x10 }

        [Flags]
        internal enum MEM_ATTRIBUTES : uint { LMEM_ZEROINIT = 0x40 }

        internal enum FINDEX_INFO_LEVELS { FindExInfoStandard }

        internal enum FINDEX_SEARCH_OPS { FindExSearchNameMatch, FindExSearchLimitToDirectories }

        [Flags]
        internal enum FINDEX_FLAGS { FindExDefault }

        /// <summary>
        /// The members the callers read: the entry's attributes and name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WIN32_FIND_DATA
        {
            public FILE_ATTRIBUTES dwFileAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
        }

        /// <summary>
        /// Entries (files and folders) of the folder whose names match the wildcard in the last
        /// segment; the handle is invalid when none matches or the folder cannot be read.
        /// </summary>
        internal static SafeFindHandle FindFirstFile(string fileName, out WIN32_FIND_DATA findFileData)
        {
            IEnumerator<FileSystemInfo> entries = null;
            try
            {
                var pattern = Path.GetFileName(fileName);
                entries = new DirectoryInfo(Path.GetDirectoryName(fileName)).EnumerateFileSystemInfos()
                    .Where(entry => PathMatchSpec(entry.Name, pattern)).GetEnumerator();
                if (!entries.MoveNext())
                {
                    entries = null;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                entries = null;
            }

            var handle = new SafeFindHandle(entries);
            findFileData = handle.IsInvalid ? default(WIN32_FIND_DATA) : ToFindData(handle.Entries.Current);
            return handle;
        }

        internal static bool FindNextFile(SafeFindHandle findFile, out WIN32_FIND_DATA findFileData)
        {
            findFileData = default(WIN32_FIND_DATA);
            try
            {
                if (!findFile.Entries.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }

            findFileData = ToFindData(findFile.Entries.Current);
            return true;
        }

        /// <summary>
        /// FindFirstFile writing the entry into the buffer; the directory limit is a hint, as in
        /// Win32, so files may come back too.
        /// </summary>
        internal static SafeFindHandle FindFirstFileEx(string fileName, FINDEX_INFO_LEVELS infoLevelId, SafeLocalHandle findFileData, FINDEX_SEARCH_OPS searchOp, HandleRef searchFilter, FINDEX_FLAGS additionalFlags)
        {
            WIN32_FIND_DATA data;
            var handle = FindFirstFile(fileName, out data);
            Marshal.StructureToPtr(data, findFileData.DangerousGetHandle(), false);
            return handle;
        }

        internal static bool FindNextFile(SafeFindHandle findFile, SafeLocalHandle findFileData)
        {
            WIN32_FIND_DATA data;
            var found = FindNextFile(findFile, out data);
            Marshal.StructureToPtr(data, findFileData.DangerousGetHandle(), false);
            return found;
        }

        /// <summary>
        /// Case-insensitive wildcard match: '*' any run of characters, '?' one character.
        /// </summary>
        internal static bool PathMatchSpec(string file, string spec)
        {
            var pattern = "^" + Regex.Escape(spec).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(file, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        internal static SafeLocalHandle LocalAlloc(MEM_ATTRIBUTES flags, int bytes)
        {
            var memory = Marshal.AllocHGlobal(bytes);
            if ((flags & MEM_ATTRIBUTES.LMEM_ZEROINIT) != 0)
            {
                Marshal.Copy(new byte[bytes], 0, memory, bytes);
            }

            return new SafeLocalHandle(memory, true);
        }

        private static WIN32_FIND_DATA ToFindData(FileSystemInfo entry)
        {
            return new WIN32_FIND_DATA
            {
                dwFileAttributes = (entry.Attributes & FileAttributes.Directory) != 0 ? FILE_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY : 0,
                cFileName = entry.Name
            };
        }
    }
}
