namespace Dorbefen.FlexProfiles.ManagementConsole.Telemetry
{
    using Dorbefen.FlexProfiles.ManagementConsole.Licensing;
    using System;
    using System.IO;
    using System.Xml;

    public class UsageInfoHelper
    {
        /// <summary>
        /// Returns wether or not EasyStart has been configured
        /// Checks if any of the EasyStart template folders exists
        /// </summary>
        public static bool IsEasyStartConfigured(string generalPath, out bool microsoftOffice2013, out bool microsoftOffice2016_2019_365)
        {
            // Both out flags are cleared before any check so callers always get defined values,
            // even when a path error ends the method early.
            microsoftOffice2013 = false;
            microsoftOffice2016_2019_365 = false;

            try
            {
                if (Directory.Exists(Path.Combine(generalPath, "Microsoft Office 2016_2019_365")))
                {
                    microsoftOffice2016_2019_365 = true;
                }
                // Both Office folders are checked independently, so both flags can be true at
                // once.
                if (Directory.Exists(Path.Combine(generalPath, "Microsoft Office 2013")))
                {
                    microsoftOffice2013 = true;
                }

                // The Application and Windows Settings folders count as configured but set neither
                // out flag.
                if (microsoftOffice2016_2019_365 || microsoftOffice2013 || Directory.Exists(Path.Combine(generalPath, "Application")) ||
                    Directory.Exists(Path.Combine(generalPath, "Windows Settings")))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns if an ADMX config has comments
        /// </summary>
        public static bool HasComments(string configFile)
        {
            try
            {
                // The comments file sits next to the config with only the extension swapped, e.g.
                // Users.xml gives Users.comments.
                return File.Exists(Path.ChangeExtension(configFile, ".comments"));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns if the Helpdesk tool has been configured
        /// </summary>
        public static bool IsHelpDeskToolConfigured(string rootPath)
        {
            try
            {
                return File.Exists(Path.Combine(rootPath, "Dorbefen Flex+ Helpdesk Support Tool.xml"));
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Returns true if the config file is enabled
        /// </summary>
        /// <param name="element">XmlElement of the config file</param>
        /// <returns>true : if config file is enabled
        ///          false: if config file is disabled </returns>
        public static bool IsConfigFileEnabled(XmlElement element)
        {
            // A null element lands in the catch and reads as disabled.
            try
            {
                // Only the exact value "1" disables; a missing attribute returns an empty string
                // and so counts as enabled.
                return element.GetAttribute("disabled") != "1" ? true : false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns "File", "Key" or "None"; a file-type licence wins when both properties are true,
        /// and any failure reading the licence gives "None".
        /// </summary>
        public static string GetLicenseType(string generalPath)
        {
            try
            {
                var licenseInfo = new LicenseFile(Path.Combine(generalPath, @"FlexRepository\AgentConfiguration\License.xml"));

                if (licenseInfo.IsDorbefenLicenseFile)
                {
                    return "File";
                }

                if (licenseInfo.IsRenvivanLicenseKey)
                {
                    return "Key";
                }
            }
            catch (Exception)
            {
            }

            return "None";
        }
    }
}
