using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "cmd" element: it matches when the command line "c" ends with exit code 0.
    /// </summary>
    public class ExitCodeCondition : TextValueCondition
    {
        public ExitCodeCondition(bool forComputerSetting)
            : base("cmd", "c", "Command:", "Exit Code", "Command")
        {
        }

        /// <summary>
        /// Returns null without "c".
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "c", "Command '{0}' returns exit code 0");
        }
    }
}
