/*
 * Turns the child nodes of an elements node into a list of typed IElement objects, one per
 * recognised child in document order, and looks them up by ID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a collection of element settings.
    /// </summary>
    public class Elements : List<IElement>
    {
        public Elements(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                IElement element = null;
                // Each recognised tag maps to one element class, and #text and #comment nodes are
                // skipped. Any other name throws, so a single unknown child such as <foo> fails
                // the whole list with the message "unexpected child nodefoo".
                switch (child.Name)
                {
                    case "boolean":
                        element = new ElementBoolean(child);
                        break;
                    case "decimal":
                        element = new ElementDecimal(child);
                        break;
                    case "longDecimal":
                        element = new ElementLongDecimal(child);
                        break;
                    case "text":
                        element = new ElementText(child);
                        break;
                    case "multiText":
                        element = new ElementMultiText(child);
                        break;
                    case "enum":
                        element = new ElementEnum(child);
                        break;
                    case "list":
                        element = new ElementList(child);
                        break;
                    default:
                        throw new Exception("unexpected child node" + child.Name);
                    case "#text":
                        continue;
                    case "#comment":
                        continue;
                }
                if (element != null)
                    this.Add(element);
            }
        }

        /// <summary>
        /// Find the specific element value setting based on the element ID.
        /// </summary>
        /// <param name="elementName">Element'd ID</param>
        public IElement FindByName(string elementName)
        {
            foreach (IElement element in this)
            {
                // IDs are compared ignoring case and the first match wins, so "Value1" finds an
                // element with id "VALUE1" even if a later element shares that ID.
                if (element.ID.Equals(elementName, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            // Returns null, not an exception, when no element has that ID.
            return null;
        }
    }
}
