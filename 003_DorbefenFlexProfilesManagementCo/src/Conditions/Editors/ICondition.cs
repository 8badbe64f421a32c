/*
 * Contract for a condition editor that loads from and saves to XML.
 */
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public interface ICondition
    {
        bool Initialize( XmlElement element );
        XmlElement GetXml();
    }
}
