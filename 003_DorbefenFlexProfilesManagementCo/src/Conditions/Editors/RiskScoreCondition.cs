using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "riskScore" element: "v" is the user's risk score.
    /// </summary>
    public class RiskScoreCondition : ListValueCondition
    {
        /// <summary>
        /// Keys are the stored "v" values; values are the names shown and described.
        /// </summary>
        private static readonly Dictionary<string, string> ValueMap = new Dictionary<string, string>
        {
                { "low", "Low" },
                { "medium", "Medium" },
                { "high", "High" },
        };

        public RiskScoreCondition(bool forComputerSetting)
            : base("riskScore", "v", ValueMap, "Risk score:", "Risk Score")
        {
        }

        /// <summary>
        /// Returns null for a missing or unknown value.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "v", ValueMap, "Risk score is {0}");
        }
    }
}
