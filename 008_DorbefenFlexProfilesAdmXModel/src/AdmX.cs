/*
 * Builds the model of one ADMX template in a fixed order. The ADMX root's children are parsed into
 * namespaces, the supportedOn table, categories and policies; then the paired ADML is parsed.
 * Finally every category and policy is localized and each policy's presentations are resolved
 * against that ADML. Later steps depend on state set by earlier ones, so the constructor's order
 * must be kept.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using IAdm = Dorbefen.FlexProfiles.AdmX.Templates;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents the file ".admx" file, which can be defined by
    /// this version of the Windows version of Group Policy Editor Tool.
    /// </summary>
    public class AdmX
    {
        IAdm.ITemplate _template;

        public string FileName { get; private set; }

        public IAdm.ITemplate Template { get { return _template; } }

        public AdmX(IAdm.ITemplate template)
        {
            _template = template;

            FileName = template.AdmX.RelativePath;

            Categories = new Dictionary<string, Category>();
            Policies = new List<Policy>();

            XmlNode root = template.AdmX.Document.DocumentElement;
            // Any other root name aborts construction; Importer.ImportSingleFile catches the
            // exception and reports it as a failed import.
            if (root.Name != "policyDefinitions")
                throw new Exception(string.Format("Unexpected root node name {0}",
                    root.Name));

            ParseStep1(root);

            AdmL = new AdmL(template.AdmL.Document, template.AdmL.FullPath, template.AdmL.Culture);

            // This runs only after the AdmL property is set, because each category looks its name
            // up in that ADML's resources.
            LocalizeStrings(AdmL);

            ResolvePresentations(AdmL);
        }


        private void ParseStep1(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "policyNamespaces":
                        Namespaces = new Model.Namespaces(child);
                        break;
                    case "supportedOn":
                        SupportedOn = new Model.SupportedOnTable(child);
                        break;
                    // Children are handled in document order, so policyNamespaces must come before
                    // categories and policies. Otherwise Namespaces is still null here and
                    // Category.ResolveNames dereferences it.
                    case "categories":
                        // The categories must be parsed first for static resolution.
                        foreach (XmlNode categoryNode in child.ChildNodes)
                        {
                            if (categoryNode.Name != "category")
                                continue;
                            var category = new Model.Category(_template.AdmX.Document, _template.AdmX.RelativePath, categoryNode);
                            category.ResolveNames(Namespaces);
                            // Categories are keyed by their resolved name: a category named Foo
                            // under target namespace Ns.A is stored as Ns.A:Foo. A repeated name
                            // replaces the earlier category.
                            Categories[category.Name] = category;
                        }
                        break;
                    case "policies":
                        // The categories must be parsed first for static resolution.
                        foreach (XmlNode policyNode in child.ChildNodes)
                        {
                            if (policyNode.Name != "policy")
                                continue;
                            var policy = new Model.Policy(_template.AdmX.Document, _template.AdmX.FullPath, policyNode, this);
                            policy.ResolveNames(Namespaces);
                            // SupportedOn is passed as parsed so far, so it is null if the
                            // supportedOn element is absent or comes after policies.
                            policy.ResolveSupportedOn(Namespaces, SupportedOn);
                            Policies.Add(policy);
                        }
                        break;
                }
            }
        }

        private void LocalizeStrings(AdmL adml)
        {
            foreach (var category in Categories.Values)
                category.LocalizeStrings(adml);

            foreach (var policy in Policies)
                policy.LocalizeStrings(adml);
        }

        private void ResolvePresentations(AdmL adml)
        {
            foreach (var policy in Policies)
                policy.ResolvePresentations(adml);
        }

        public AdmL AdmL { get; private set; }

        public Namespaces Namespaces { get; private set; }

        public SupportedOnTable SupportedOn { get; private set; }

        public Dictionary<string, Category> Categories { get; private set; }

        public List<Policy> Policies { get; private set; }
    }
}
