using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits an "os" element: "v" names the operating system.
    /// </summary>
    public class OsCondition : ListValueCondition
    {
        /// <summary>
        /// Keys are the stored "v" values; values are the names shown and described.
        /// </summary>
        private static readonly Dictionary<string, string> ValueMap = new Dictionary<string, string>
        {
                { "w7", "Windows 7" },
                { "w8", "Windows 8" },
                { "w81", "Windows 8.1" },
                { "w10", "Windows 10" },
                { "w11", "Windows 11" },
                { "s2008r2", "Windows Server 2008 R2" },
                { "s2012", "Windows Server 2012" },
                { "s2012r2", "Windows Server 2012 R2" },
                { "s2016", "Windows Server 2016" },
                { "s2019", "Windows Server 2019" },
                { "s2022", "Windows Server 2022" },
        };

        public OsCondition(bool forComputerSetting)
            : base("os", "v", ValueMap, "Operating system:", "Operating System")
        {
        }

        /// <summary>
        /// Returns null for a missing or unknown value.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "v", ValueMap, "Operating system is {0}");
        }
    }
}
