using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "tsclient" element: "v" is compared to the name of the session's client with operator "o".
    /// </summary>
    public class TsClientNameCondition : OperatorValueCondition
    {
        public TsClientNameCondition(bool forComputerSetting)
            : base("tsclient", "Name of the client computer:", "Endpoint Name", "Endpoint name")
        {
        }

        /// <summary>
        /// Returns null without "v" or for an unknown operator.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "Endpoint name");
        }
    }
}
