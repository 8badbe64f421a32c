/*
 * Builds one policy's presentation by turning each known child of the XML node into a presentation
 * element, kept in document order in the list itself. The source node is stored so that Clone can
 * rebuild a fresh copy.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System.Collections.Generic;
    using System.Xml;

    public class PolicyPresentation : List<IElement>
    {
        private string _id;
        private XmlNode _node;

        public PolicyPresentation(XmlNode node)
        {
            this._node = node;
            // The node must carry an id attribute. Without it the indexer returns null and reading
            // InnerText throws.
            this._id = node.Attributes["id"].InnerText;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Unknown child names fall through the switch and, like comments, add nothing to
                // the list.
                switch (childNode.Name)
                {
                    case "#comment":
                        break;

                    case "text":
                        // Text is built from the child's inner text alone, not from the node.
                        base.Add(new Text(childNode.InnerText));
                        break;

                    case "textBox":
                        base.Add(new TextBox(childNode));
                        break;

                    case "decimalTextBox":
                        base.Add(new DecimalTextBox(childNode));
                        break;

                    case "longDecimalTextBox":
                        base.Add(new LongDecimalTextBox(childNode));
                        break;

                    case "multiTextBox":
                        base.Add(new MultiTextBox(childNode));
                        break;

                    case "checkBox":
                        base.Add(new CheckBox(childNode));
                        break;

                    case "comboBox":
                        base.Add(new ComboBox(childNode));
                        break;

                    case "dropdownList":
                        base.Add(new DropdownList(childNode));
                        break;

                    case "listBox":
                        base.Add(new ListBox(childNode));
                        break;
                }
            }
        }

        internal PolicyPresentation Clone()
        {
            // Re-parses the stored node, so the copy holds new element objects with no policy
            // element assigned. SetPolicyElement has to be called on them again.
            return new PolicyPresentation(this._node);
        }

        public string ID
        {
            get
            {
                return this._id;
            }
        }

        public XmlNode Node
        {
            get
            {
                return this._node;
            }
        }
    }
}
