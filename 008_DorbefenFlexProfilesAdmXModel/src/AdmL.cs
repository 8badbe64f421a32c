/*
 * Parses an ADML document whose root must be policyDefinitionResources, reading its display name,
 * description and resources section from the root's direct children. The source document and path
 * are kept for unit tests. The culture is stored only when the three-argument constructor is used.
 */
using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents and parses an  ".adml" file, encoding the localized
    /// descriptive names and other information associated with each
    /// .ADMX (policy) setting.
    /// </summary>
    public class AdmL
    {
#region Debugging members (used by unit-tests) 
        public XmlDocument Debug_AdmL { get; private set; }
        
        public string Debug_AdmL_Path { get; private set; }
#endregion

        public string Culture { get; private set; }
        
        public AdmL(XmlDocument document, string relativeFileName, string culture) 
            : this(document, relativeFileName)
        {
            // This is assigned after the chained constructor has finished parsing, so Culture is
            // still null while ParseStep1 runs. It stays null with the two-argument constructor.
            this.Culture = culture;
        }

        public AdmL(XmlDocument document, string relativeFileName)
        {
            this.Debug_AdmL = document;
            this.Debug_AdmL_Path = relativeFileName;

            XmlNode root = document.DocumentElement;
            if (root.Name != "policyDefinitionResources")
                throw new Exception(string.Format("Unexpected root node name {0}",
                    root.Name));

            ParseStep1(root);
        }

        private void ParseStep1(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // Only these three child names are read and any other child is ignored; if a name
                // repeats, the last occurrence wins.
                switch (child.Name)
                {
                    case "displayName":
                        DisplayName = child.InnerText;
                        break;
                    case "description":
                        Description = child.InnerText;
                        break;
                    case "resources":
                        Resources = new Model.Resources(child);
                        break;
                }
            }
        }

        /// <summary>
        /// Null when the root has no resources child.
        /// </summary>
        public Resources Resources { get; private set; }

        public string DisplayName { get; private set; }

        public string Description { get; private set; }
    }
}
