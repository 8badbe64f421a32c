/*
 * Holds a path, label, ID and XML node together as public fields.
 */
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool
{
    public class AttributedPath
    {
        public string Path;
        public string Label;
        public string ID;
        public XmlNode Node;
    }
}
