using System;
using Microsoft.Win32;

namespace Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing
{
    internal static class Utils
    {
        /// <summary>
        /// Returns the name of a domain controller of the domain this computer is joined to, without
        /// the leading backslashes, or null; error then tells why browsing is not possible.
        /// </summary>
        public static string DetermineDomainControllerName(out string error)
        {
            error = null;
            try
            {
                string domain;
                if (NetUtils.GetJoinInformation(null, out domain) != ComputerJoinStatus.Domain)
                {
                    error = "Browsing is only available on a computer that is a member of a domain.";
                    return null;
                }

                return NetUtils.GetDomainControllerName(null, domain).TrimStart('\\');
            }
            catch (Exception ex)
            {
                error = string.Format("Browsing is not available: {0}", ex.Message);
                return null;
            }
        }
    }
}
