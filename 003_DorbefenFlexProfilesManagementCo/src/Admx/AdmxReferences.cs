using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Dorbefen.FlexProfiles.AdmX.Model;

namespace Dorbefen.FlexProfiles.ManagementConsole.Admx
{
    /// <summary>
    /// Counts how many configured ADMX-based settings (user and computer) use each ADMX template,
    /// so the template browser can mark templates that are in use.
    /// </summary>
    internal static class AdmxReferences
    {
        /// <summary>
        /// Template file name (e.g. "office16.admx") to the number of policy settings that use it.
        /// Only templates in the tree of categories are counted.
        /// </summary>
        public static Dictionary<string, int> GetReferences(Tree treeOfCategories)
        {
            var loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Collect(treeOfCategories.Machine, loaded);
            Collect(treeOfCategories.User, loaded);

            var references = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (string folder in new[] { Path.Combine(MainForm.FlexRepositoryFolder, "ADMX"), Path.Combine(MainForm.FlexRepositoryFolder, @"Computer\ADMX") })
            {
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    try
                    {
                        var document = new XmlDocument { XmlResolver = null };
                        document.Load(file);
                        // Each configured policy is a Setting element naming its template.
                        foreach (XmlNode admx in document.SelectNodes("//Setting/AdmX"))
                        {
                            string fileName = Path.GetFileName(admx.InnerText.Trim());
                            if (loaded.Contains(fileName))
                            {
                                references.TryGetValue(fileName, out int count);
                                references[fileName] = count + 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A setting file that cannot be read references nothing.
                    }
                }
            }

            return references;
        }

        private static void Collect(Dorbefen.FlexProfiles.AdmX.Model.TreeNode node, HashSet<string> templates)
        {
            if (node == null)
            {
                return;
            }
            if (node.AdmX != null)
            {
                templates.Add(Path.GetFileName(node.AdmX.FileName));
            }
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    Collect(child, templates);
                }
            }
        }
    }
}
