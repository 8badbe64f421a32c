using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits an "adSiteName" element: "v" is compared to the computer's site with operator "o".
    /// </summary>
    public class ADSiteNameCondition : OperatorValueCondition
    {
        public ADSiteNameCondition(bool forComputerSetting)
            : base("adSiteName", "Site name of the computer:", "Active Directory Site Name", "Site name")
        {
        }

        /// <summary>
        /// Returns null without "v" or for an unknown operator.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "Active Directory site name");
        }
    }
}
