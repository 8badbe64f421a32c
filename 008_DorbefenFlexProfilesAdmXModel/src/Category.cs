using System;
using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents an individual Category of policies defined in an .ADMX
    /// file loaded.
    /// </summary>
    public class Category : ReferencingObject
    {
        /// <summary>
        /// Constructor from XML
        /// </summary>
        public Category(XmlDocument debugXmlAdmX, string debugPathAdmx, XmlNode node)
            : base(debugXmlAdmX, debugPathAdmx, node)
        {
            Name = node.Attributes["name"].InnerText;
            // The unresolved name is kept because localization looks up the original, unprefixed
            // name while Name gets a namespace prefix.
            OriginalName = Name;
        }

        public string NameString { get; private set; }

        public string OriginalName { get; private set; }

        /// <summary>
        /// Internal unique identifier, not suitable for user consumption
        /// (use NameString) for that.
        /// </summary>
        public string Name { get; private set; }

        internal void ResolveNames(Namespaces namespaces)
        {  
            // After this call Name has the form "namespace:name", which is the key the tree uses
            // to find categories.
            Name = CategoryResolver.ResolveLocalCategory(Name, namespaces.Target);

            if (!string.IsNullOrEmpty(ParentCategory))
                ParentCategory = CategoryResolver.ResolveParentCategory(ParentCategory, namespaces.Target, namespaces.Using);
        }

        internal void LocalizeOrphanedStrings()
        {
            // Used for the synthetic category that has no resource file, so its raw name is shown
            // instead.
            NameString = OriginalName;
        }
        internal void LocalizeStrings(AdmL adml)
        {
            // A lookup that returns the key unchanged is treated as a miss, and the displayName
            // reference is tried next.
            NameString = adml.Resources.LoadString(OriginalName);
            
            if (DisplayName.Length > 0
                && NameString == OriginalName)
                NameString = adml.Resources.LoadString(DisplayName);
        }
    }


    internal class CategoryResolver
    {
        /// <summary>
        /// Names already containing a colon are returned untouched; for example "c" in target
        /// namespace "T" becomes "T:c".
        /// </summary>
        internal static string ResolveLocalCategory(string localCategoryName, Model.NamespaceAssociation target)
        {
            // Add the target prefix - for internal handling.
            if (!localCategoryName.Contains(":"))
                localCategoryName = target.Namespace + ":" + localCategoryName;

            return localCategoryName;
        }

        /// <summary>
        /// Categories either specify a namespace as well using "<ns>:<category>", or 
        /// refer to a local (to the current namespace). For the latter case, this
        /// method disambiguate the declaration of the parent category.
        /// </summary>
        /// <param name="name">Name of the parent category, which could be
        /// ambiguous (need investigation)</param>
        /// <param name="target">The target namespace which is defining the category.</param>
        /// <param name="externalNamespaces">The set of other namespaces that are
        /// referencable externally.</param>
        internal static string ResolveParentCategory(string name, Model.NamespaceAssociation target, List<Model.NamespaceAssociation> externalNamespaces)
        {
            if (!name.Contains(":"))
            {
                // Add the target namespace prefix - for uniqueness of the tree
                // we will not actually deref.
                name = target.Namespace + ":" + name;
                return name;
            }
            // Resolve based on the current namespase.
            if (name.StartsWith(target.Prefix + ":"))
            {
                // Replaces the prefix with the full namespace; with prefix "p" and namespace "N",
                // "p:x" becomes "N:x".
                name = target.Namespace + name.Substring(target.Prefix.Length);
                return name;
            }
            // Resolve based on the externally referenced namespaces.
            foreach (var external in externalNamespaces)
            {
                // The first using entry whose prefix matches wins; an unknown prefix leaves the
                // name unchanged, so it will not match any tree node.
                if (name.StartsWith(external.Prefix + ":"))
                {
                    name = external.Namespace + name.Substring(external.Prefix.Length);
                    return name;
                }
            }
            return name;
        }
    }
}
