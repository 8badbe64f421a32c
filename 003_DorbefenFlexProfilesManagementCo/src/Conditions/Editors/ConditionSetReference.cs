/*
 * A condition that refers to a named condition set chosen from a list dialog, with the list source
 * given to the base ItemSelectionDialog. The condition is stored as a "ref" element whose "n"
 * attribute holds the set's name. Initialize preselects the matching list entry, and GetXml and
 * Describe read or write that attribute.
 */
using System;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public class ConditionSetReference : ItemSelectionDialog, ICondition
    {
        public ConditionSetReference() : base("Condition Set", "ConditionSet", "/conditions") { }

        #region ICondition Members

        /// <summary>
        /// Accepts only a "ref" element with "n". It returns true even when no list item matches,
        /// and then nothing is selected.
        /// </summary>
        public bool Initialize(System.Xml.XmlElement element)
        {
            if (element.Name == "ref" && element.HasAttribute("n"))
            {
                // Strips any extension, so "Office.xml" becomes "Office". Matching then ignores
                // case.
                string conditionSetName = Path.ChangeExtension(element.GetAttribute("n"), null);
                foreach (System.Windows.Forms.ListViewItem item in listView.Items)
                {
                    if (String.Compare(item.Text, conditionSetName, true) == 0)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        break;
                    }
                }
                return true;
            }
            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml("ref");
            element.SetAttribute("n", ShortName);
            return element;
        }

        #endregion

        public static string Describe(XmlElement element)
        {
            // Returns null when "n" is missing rather than throwing.
            if (!element.HasAttribute("n"))
                return null;

            return String.Format("Condition Set '{0}' matches", Path.ChangeExtension(element.GetAttribute("n"), null));
        }
    }
}
