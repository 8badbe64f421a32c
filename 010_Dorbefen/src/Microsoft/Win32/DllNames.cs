/*
 * Defines string constants for the file names of nine Windows system DLLs, such as Kernel32.dll
 * and User32.dll, so code can name each library through one shared constant.
 */
namespace Microsoft.Win32
{
    internal static class DllNames
    {
        internal const string Activeds = "Activeds.dll";
        internal const string Advapi32 = "Advapi32.dll";
        internal const string Dsuiext = "Dsuiext.dll";
        internal const string Kernel32 = "Kernel32.dll";
        internal const string Netapi32 = "Netapi32.dll";
        internal const string Ole32 = "Ole32.dll";
        internal const string Shell32 = "Shell32.dll";
        internal const string Shlwapi = "Shlwapi.dll";
        internal const string User32 = "User32.dll";
    }
}
