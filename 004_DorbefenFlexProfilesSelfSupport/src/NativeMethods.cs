using System;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// Win32 calls; off Windows (Mono) there is no window message to send and no Windows version,
    /// so the calls answer "nothing done" and OS-specific archives carry no suffix.
    /// </summary>
    internal static class NativeMethods
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return IsWindows ? SendMessageW(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }

        internal static bool GetVersionEx(ref OSVERSIONINFOEX versionInfo)
        {
            return IsWindows && GetVersionExW(ref versionInfo);
        }

        internal static bool GetProductInfo(int osMajorVersion, int osMinorVersion, int spMajorVersion, int spMinorVersion, out int productType)
        {
            productType = 0;
            return IsWindows && GetProductInfoNative(osMajorVersion, osMinorVersion, spMajorVersion, spMinorVersion, out productType);
        }

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        private static extern IntPtr SendMessageW(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetVersionExW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetVersionExW(ref OSVERSIONINFOEX versionInfo);

        [DllImport("kernel32.dll", EntryPoint = "GetProductInfo")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetProductInfoNative(int osMajorVersion, int osMinorVersion, int spMajorVersion, int spMinorVersion, out int productType);
    }
}
