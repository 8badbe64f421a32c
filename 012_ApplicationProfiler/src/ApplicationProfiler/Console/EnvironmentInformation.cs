/*
 * Finds the per-user and all-users Start Menu folders through the Windows shell, and resolves
 * shortcut files into their target command, arguments and working directory through a native
 * helper library. Each folder property allocates a 512-byte unmanaged buffer, asks the shell to
 * fill it, reads it back as a UTF-16 string and frees it in a finally block. Failures are not
 * thrown to callers: the folder properties return an empty string and link resolution returns
 * false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace ApplicationProfiler.Console
{
    static class EnvironmentInformation
    {
        #region "Shell Operations"

        #region "Get Folder CSIDL"

        /// <summary>
        /// Shell CSIDL numbers passed as the nFolder argument; only these two are used by the
        /// properties below.
        /// </summary>
        public enum SpecialFolderCSIDL
        {
            CSIDL_STARTMENU = 0x0B,
            CSIDL_COMMON_STARTMENU = 0x16
        }

        /// <summary>
        /// The shell writes the folder path into the caller's buffer and returns nonzero on
        /// success; fCreate is passed as 0, so a missing folder is not created.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHGetSpecialFolderPath(IntPtr hwndOwner, IntPtr lpszPath, int nFolder, int fCreate);

        #endregion


        #region "Shortcut Operations"

        /// <summary>
        /// Native helper that fills the three BSTR strings; the calling code treats a return of 0
        /// as success and any other value as failure.
        /// </summary>
        [DllImport("ApplicationProfiler.Interop.dll" , CharSet=CharSet.Unicode)]
        static extern int ResolveShellLink( string linkPath, 
            [MarshalAs(UnmanagedType.BStr)] ref string command,
            [MarshalAs(UnmanagedType.BStr)] ref string arguments,
            [MarshalAs(UnmanagedType.BStr)] ref string workingDir);

        #endregion

        #endregion


        #region "Folders"

        public static string FolderCommonStartMenu
        {
            get
            {
                // The buffer belongs to this getter and is released in the finally block on every
                // path, including the early return of the path string.
                IntPtr path = Marshal.AllocHGlobal(512);
                try
                {

                    if( SHGetSpecialFolderPath(IntPtr.Zero, path,
                        (int)SpecialFolderCSIDL.CSIDL_COMMON_STARTMENU, 0) == 0)
                    {
                        // This exception is caught by the catch just below, so callers never see
                        // it and only get the empty string.
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    return Marshal.PtrToStringUni(path);

                }
                catch
                {
                    // Any failure yields "", so callers must test for an empty result instead of
                    // catching an exception.
                    return "";
                }
                finally
                {
                    if ( path != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(path);
                    }
                }
            }
        }

        public static string FolderStartMenu
        {
            get
            {
                IntPtr path = Marshal.AllocHGlobal(512);
                try
                {

                    if (SHGetSpecialFolderPath(IntPtr.Zero, path,
                        (int)SpecialFolderCSIDL.CSIDL_STARTMENU, 0) == 0)
                    {
                        // Same flow as the all-users property: the exception is swallowed and
                        // turned into "" below.
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    return Marshal.PtrToStringUni(path);

                }
                catch
                {
                    return "";
                }
                finally
                {
                    if (path != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(path);
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Note the reordering: the native call takes command, arguments, working directory, while
        /// this method's refs come in the order exe path, working directory, arguments. Returns
        /// true only when the native call returns 0; a nonzero result or any exception, such as a
        /// missing native library, gives false.
        /// </summary>
        public static bool ResolveLinkFile(string path, ref string exePath, ref string workingDir, ref string commandArgs)
        {
             
            try
            {
                if (ResolveShellLink(path, ref exePath , ref commandArgs , ref workingDir ) != 0)
                {
                    throw new Exception("Cannot resolve shell link");
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
