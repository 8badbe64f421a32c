/*
 * Works out once per process, in the static constructor, a suffix naming the running Windows
 * version, such as -win10 or -win2022, which is added to the archive names of OS-specific
 * settings. GetVersionEx supplies the major, minor and build numbers and the product type; a
 * server whose product info equals ProductServerRdsh is treated as a workstation. A failed query
 * or a version outside the mapped ranges gives an empty suffix, so archive names stay unchanged.
 */
#region Using Directives

using System.Runtime.InteropServices;

#endregion

namespace Dorbefen.FlexProfiles.SelfSupport.Model
{
    internal static class OsSuffix
    {
        public static string Suffix { get; private set; }

        static OsSuffix()
        {
            Suffix = GetSuffix();
        }

        private static string GetSuffix()
        {
            const int BuildNumberWin11 = 22000;
            const int BuildNumberWin2019 = 17763;
            const int BuildNumberWin2022 = 20348;
            const int BuildNumberWin2025 = 26100;
            const int VerNtWorkstation = 1;
            const int ProductServerRdsh = 175;

            NativeMethods.OSVERSIONINFOEX osVersionInfoEx = new NativeMethods.OSVERSIONINFOEX();
            // The size field is set before the call so the native side knows which structure
            // layout it was given.
            osVersionInfoEx.dwOSVersionInfoSize = Marshal.SizeOf(typeof(NativeMethods.OSVERSIONINFOEX));
            if (NativeMethods.GetVersionEx(ref osVersionInfoEx))
            {
                int majorVersion = osVersionInfoEx.dwMajorVersion;
                int minorVersion = osVersionInfoEx.dwMinorVersion;
                int buildNumber = osVersionInfoEx.dwBuildNumber;
                bool hasWorkstationFlag = osVersionInfoEx.wProductType == VerNtWorkstation;

                int productType;
                // GetProductInfo is called only for major version 10 systems that lack the
                // workstation flag, with 0 for both service pack numbers.
                if ((majorVersion == 10) && (hasWorkstationFlag == false) && NativeMethods.GetProductInfo(majorVersion, minorVersion, 0, 0, out productType) && (productType == ProductServerRdsh))
                {
                    hasWorkstationFlag = true;
                }

                // Major 6 is split by minor version and the workstation flag; minor 0, or any
                // minor above 4, falls through to the empty suffix.
                if (majorVersion == 6) // Windows 7 (no WS/AVD), 2008R2 (no WS/AVD), 8 (no WS/AVD), 2012 (no WS/AVD), 8.1 (no WS/AVD), 2012R2 (no WS/AVD), 10 (WS) and 2016 (no WS/AVD)
                {
                    if (minorVersion == 1)
                    {
                        if (!hasWorkstationFlag)
                        {
                            return "-win2008r2";
                        }
                        else
                        {
                            return "-win7";
                        }
                    }
                    else if (minorVersion == 2)
                    {
                        if (!hasWorkstationFlag)
                        {
                            return "-win2012";
                        }
                        else
                        {
                            return "-win8";
                        }
                    }
                    else if (minorVersion == 3)
                    {
                        if (!hasWorkstationFlag)
                        {
                            return "-win2012r2";
                        }
                        else
                        {
                            return "-win81";
                        }
                    }
                    else if (minorVersion == 4)
                    {
                        if (!hasWorkstationFlag)
                        {
                            return "-win2016";
                        }
                        else
                        {
                            return "-win10";
                        }
                    }
                }
                else if (majorVersion == 10) // 10 (WS), 2016 (no WS/AVD), 2019 (no WS/AVD), 2022 (no WS/AVD) and 2025 (no WS/AVD)
                {
                    // Workstations are split at build 22000: 21999 gives -win10, and 22000 or
                    // higher gives -win11.
                    if (hasWorkstationFlag)
                    {
                        if (buildNumber >= BuildNumberWin11)
                        {
                            return "-win11";
                        }
                        else
                        {
                            return "-win10";
                        }
                    }
                    else if (buildNumber < BuildNumberWin2019) // e.g. 14393
                    {
                        return "-win2016";
                    }
                    else if (buildNumber < BuildNumberWin2022) // e.g. 17763
                    {
                        return "-win2019";
                    }
                    else if (buildNumber < BuildNumberWin2025) // e.g. 20348
                    {
                        return "-win2022";
                    }
                    else  // 26100
                    {
                        return "-win2025";
                    }
                }
            }

            // Reached when GetVersionEx fails or the major version is neither 6 nor 10.
            return string.Empty;
        }
    }
}
