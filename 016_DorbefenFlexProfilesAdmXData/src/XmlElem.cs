/*
 * Writes one element's state as an "Element" XML node holding ID, Enabled, an optional
 * SelectedIndex and a nested "Actions" list, with each action writing its own markup.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace Dorbefen.FlexProfiles.AdmX.Data
{
    public class XmlElem
    {
        public string ID = null;
        public string Name = null;
        public bool Enabled = false;
        public int SelectedIndex = 0;
        public List<XmlAction> Actions = new List<XmlAction>();

        internal void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Element");

            writer.WriteElementString("ID", ID);

            writer.WriteElementString("Enabled", Enabled.ToString());

            // Zero, the field's default, is not written, so the node is absent for index 0.
            if (SelectedIndex != 0) writer.WriteElementString("SelectedIndex", SelectedIndex.ToString());

            writer.WriteStartElement("Actions");
            foreach (XmlAction a in Actions)
            {
                a.SaveToXml(writer);
            }
            // The first end call closes "Actions" and the second closes "Element".
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
