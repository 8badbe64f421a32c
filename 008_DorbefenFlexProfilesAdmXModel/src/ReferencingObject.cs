using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents an object that can reference another object definition
    /// and can be referenced by other objects.
    /// </summary>
    public class ReferencingObject : AttributedObject
    {
        #region Debugging members (used by unit-tests) 
        public XmlDocument Debug_AdmX { get; private set; }
        
        public string Debug_AdmX_Path { get; private set; }
#endregion

        public ReferencingObject(XmlDocument debugXmlAdmX, string debugPathAdmx, XmlNode node)
            : base(node)
        {
            this.Debug_AdmX = debugXmlAdmX;
            this.Debug_AdmX_Path = debugPathAdmx;
            // Only parentCategory is read; annotation, seeAlso and keywords are recognized and
            // skipped, and any other child is ignored.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "annotation":
                        break;
                    case "parentCategory":
                        // A parentCategory element without ref leaves ParentCategory null, which
                        // later code treats as a top-level category.
                        if (child.Attributes["ref"] != null)
                            ParentCategory = child.Attributes["ref"].InnerText;
                        break;
                    case "seeAlso":
                        break;
                    case "keywords":
                        break;
                }
            }
        }
        
        /// <summary>
        /// Reference to the parent that this object references.
        /// </summary>
        public string ParentCategory { get; protected set; }
    }
}
