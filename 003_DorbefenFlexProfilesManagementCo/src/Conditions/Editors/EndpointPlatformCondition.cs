using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits an "endpointPlatform" element: "p" is the platform of the client the session runs from.
    /// </summary>
    public class EndpointPlatformCondition : ListValueCondition
    {
        /// <summary>
        /// Keys are the stored "p" values; values are the names shown and described.
        /// </summary>
        private static readonly Dictionary<string, string> ValueMap = new Dictionary<string, string>
        {
                { "Windows", "Windows" },
                { "macOS", "macOS" },
                { "Linux", "Linux" },
                { "iOS", "iOS" },
                { "Android", "Android" },
                { "ChromeOS", "Chrome OS" },
        };

        public EndpointPlatformCondition(bool forComputerSetting)
            : base("endpointPlatform", "p", ValueMap, "Endpoint platform:", "Endpoint Platform")
        {
        }

        /// <summary>
        /// Returns null for a missing or unknown value.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "p", ValueMap, "Endpoint platform is {0}");
        }
    }
}
