using System;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    /// <summary>
    /// Utility class to retrieve the current OS version.
    /// </summary>
    internal static class OsSuffix
    {
        #region Constructor

        /// <summary>
        /// Static constructor retrieves OS version for <see cref="Suffix"/> property.
        /// </summary>
        static OsSuffix()
        {
            // Computed once per process, so every path built with the suffix uses the same value.
            Suffix = GetSuffix();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Version of the Windows OS, e.g. "-win7".
        /// </summary>
        public static string Suffix { get; private set; }

        #endregion

        #region Build numbers
        //// Note: Starting with Win11, build numbers do not allow to distinguish between desktop and server platforms because both share the same build number.
        //// To distinguish between Windows 10, Windows Server 2016 and Windows Server 2019, Product Type information from OSVERSIONINFOEX can be used.

        /// <summary>
        /// Win 11 RTM. Desktop and all server editions.
        /// </summary>
        private const int BuildNumberWin11 = 22000;

        /// <summary>
        /// Win Server 2019 RTM.
        /// </summary>
        private const int BuildNumberWin2019 = 17763;

        /// <summary>
        /// Win Server 2022 RTM.
        /// </summary>
        private const int BuildNumberWin2022 = 20348;

        /// <summary>
        /// Win Server 2025 RTM.
        /// </summary>
        private const int BuildNumberWin2025 = 26100;
        #endregion

        #region Private methods

        /// <summary>
        /// Retrieve the current Windows OS version via the version API.
        /// </summary>
        /// <returns>The current Windows OS version in "-win7" format.</returns>
        private static string GetSuffix()
        {
            string result = String.Empty;

            NativeMethods.OSVERSIONINFOEX vi = new NativeMethods.OSVERSIONINFOEX();
            // The size field must be set before the call, or GetVersionEx fails and the suffix
            // stays empty.
            vi.dwOSVersionInfoSize = Marshal.SizeOf(typeof(NativeMethods.OSVERSIONINFOEX));

            if (NativeMethods.GetVersionEx(ref vi))
            {
                int majorVersion = vi.dwMajorVersion;
                int minorVersion = vi.dwMinorVersion;
                int buildNumber = vi.dwBuildNumber;
                // Product type 1 means a workstation edition; domain controllers and servers are
                // both treated as servers.
                bool isWorkstation = vi.wProductType == 1;

                // Note: dwMajorVersion is 10 for Win10 &WS2016
                if (majorVersion == 10 && !isWorkstation)
                {
                    // Some editions report a non-workstation product type, so the product info is
                    // checked to treat them as workstations.
                    if (NativeMethods.GetProductInfo(majorVersion, minorVersion, 0, 0, out int productType))
                    {
                        if (productType == 0x000000AF)  // PRODUCT_PRO_FOR_EDUCATION 
                        {
                            isWorkstation = true;
                        }
                    }
                }

                // Version 6.4 was reported only by prerelease Windows 10 builds; released builds
                // report 10.0.
                if (majorVersion == 6)
                {
                    if (minorVersion == 1)
                    {
                        if (!isWorkstation)
                        {
                            result = "-win2008r2";
                        }
                        else
                        {
                            result = "-win7";
                        }
                    }
                    else if (minorVersion == 2)
                    {
                        if (!isWorkstation)
                        {
                            result = "-win2012";
                        }
                        else
                        {
                            result = "-win8";
                        }
                    }
                    else if (minorVersion == 3)
                    {
                        if (!isWorkstation)
                        {
                            result = "-win2012r2";
                        }
                        else
                        {
                            result = "-win81";
                        }
                    }
                    else if (minorVersion == 4)
                    {
                        if (!isWorkstation)
                        {
                            result = "-win2016";
                        }
                        else
                        {
                            result = "-win10";
                        }
                    }
                }
                else if (majorVersion == 10)
                {
                    if (isWorkstation)
                    {
                        // Note: Windows 11 desktop and server platforms feature the same build number starting with Win11
                        if (buildNumber >= BuildNumberWin11)
                        {
                            result = "-win11";
                        }
                        else
                        {
                            result = "-win10";
                        }
                    }
                    // For servers, use additional information to distinguish different editions as server 
                    // platforms use the same build number to distinguish baseline of update installation 
                    // since Win10 and WS2016 RTM
                    else
                    {
                        // Server builds are checked in ascending order; any build at or above the
                        // 2025 threshold maps to "-win2025".
                        if (buildNumber < BuildNumberWin2019)
                        {
                            result = "-win2016";
                        }
                        else if (buildNumber < BuildNumberWin2022)
                        {
                            result = "-win2019";
                        }
                        else if (buildNumber < BuildNumberWin2025)
                        {
                            result = "-win2022";
                        }
                        else
                        {
                            result = "-win2025";
                        }
                    }
                }
            }
            // Empty when the version call fails or the OS is older or unknown, so OS-specific
            // paths then carry no suffix.
            return result;
        }
        #endregion
    }
}
