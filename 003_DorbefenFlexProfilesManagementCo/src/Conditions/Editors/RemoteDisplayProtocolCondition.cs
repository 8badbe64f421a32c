using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "displayProtocol" element: "p" is the protocol of the remote session.
    /// </summary>
    public class RemoteDisplayProtocolCondition : ListValueCondition
    {
        /// <summary>
        /// Keys are the stored "p" values; values are the names shown and described.
        /// </summary>
        private static readonly Dictionary<string, string> ValueMap = new Dictionary<string, string>
        {
                { "Blast", "Blast" },
                { "PCoIP", "PCoIP" },
                { "RDP", "RDP" },
                { "ICA", "ICA" },
        };

        public RemoteDisplayProtocolCondition(bool forComputerSetting)
            : base("displayProtocol", "p", ValueMap, "Display protocol:", "Remote Display Protocol")
        {
        }

        /// <summary>
        /// Returns null for a missing or unknown value.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "p", ValueMap, "Remote display protocol is {0}");
        }
    }
}
