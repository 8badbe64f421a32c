using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "path" element: it matches when the file or folder "p" exists.
    /// </summary>
    public class PathCondition : TextValueCondition, IConditionWithExtraData
    {
        public PathCondition(bool forComputerSetting)
            : base("path", "p", "File or folder:", "File or Folder", "File or folder")
        {
        }

        /// <summary>
        /// A new condition starts from the path the setting works on.
        /// </summary>
        void IConditionWithExtraData.SetExtraData(string extraData)
        {
            txtValue.Text = extraData;
            txtValue.SelectAll();
        }

        /// <summary>
        /// Returns null without "p".
        /// </summary>
        public static string Describe(XmlElement element)
        {
            return Describe(element, "p", "File or folder '{0}' exists");
        }
    }
}
