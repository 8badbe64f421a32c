/*
 * Builds a readable summary of the conditions found in a user environment settings XML document.
 * GetText finds the conditions element and has ProcessConditions walk it recursively. That walk
 * fills two duplicate-free lists, one of referenced condition set names and one of condition type
 * display names. GetText then sorts both lists and formats them as bulleted text, choosing
 * singular or plural wording from each list's count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    class ConditionsInfo
    {
        private readonly List<String> conditionTypes = new List<String>();
        private readonly List<String> conditionSets = new List<String>();
        private readonly XmlDocument doc;

        /// <summary>
        /// Keys are XML element names. An element found here is recorded by its display name, and
        /// its children are not visited.
        /// </summary>
        private readonly Dictionary<String, String> conditionMap = new Dictionary<String, String>() {
            { "b", "Bitness" },
            { "os", "Operating System" },
            { "key", "Registry Key" },
            { "val", "Registry Value" },
            { "path", "Path" },
            { "ver", "File Version" },
            { "env", "Environment Variable" },
            { "cmd", "Exit Code" },
            { "ip", "IP Address" },
            { "tsip", "Endpoint IP Address" },
            { "tsclient", "Endpoint Name" },
            { "member", "Group Membership" }
        };

        public ConditionsInfo(XmlDocument doc)
        {
            this.doc = doc;
        }

        public String GetText()
        {
            if (this.doc.SelectSingleNode("/userEnvironmentSettings/conditions") is XmlElement conditions)
            {
                this.ProcessConditions(conditions);
                this.conditionTypes.Sort();
                this.conditionSets.Sort();
            }

            // Also reached when the document has no conditions element, since both lists then stay
            // empty.
            if (this.conditionSets.Count == 0 && this.conditionTypes.Count == 0)
            {
                return "No conditions are configured.";
            }

            var sb = new StringBuilder();

            if (this.conditionSets.Count > 0)
            {
                sb.AppendFormat("The following condition set{0} referenced:\n", this.conditionSets.Count == 1 ? " is" : "s are");

                foreach (var item in this.conditionSets)
                {
                    sb.AppendFormat("• {0}\n", item);
                }
            }

            // The sentence start depends on both counts. For example, with two sets and one type,
            // this produces "\nAlso, a condition of the following type is configured:".
            if (this.conditionTypes.Count > 0)
            {
                if (this.conditionSets.Count > 0)
                {
                    sb.Append("\nAlso, ");

                    if (this.conditionTypes.Count == 1)
                    {
                        sb.Append("a ");
                    }

                    sb.Append("c");
                }
                else if (this.conditionTypes.Count == 1)
                {
                    sb.Append("A c");
                }
                else
                {
                    sb.Append("C");
                }

                sb.AppendFormat("ondition{0} of the following type{1} configured:\n", this.conditionTypes.Count == 1 ? String.Empty : "s", this.conditionTypes.Count == 1 ? " is" : "s are");

                foreach (var item in this.conditionTypes)
                {
                    sb.AppendFormat("• {0}\n", item);
                }
            }

            return sb.ToString();
        }

        private void ProcessConditions(XmlElement element)
        {
            if (element != null)
            {
                var name = element.Name;

                if (name == "ref")
                {
                    // ChangeExtension with null drops the extension from the n attribute, so
                    // "Office.xml" is listed as "Office".
                    AddIf(this.conditionSets, Path.ChangeExtension(element.GetAttribute("n"), null));
                }
                else if (this.conditionMap.ContainsKey(name))
                {
                    AddIf(this.conditionTypes, this.conditionMap[name]);
                }
                else
                {
                    // Elements that are neither refs nor mapped, including the conditions root,
                    // are treated as containers. Non-element children such as text or comments
                    // become null through the cast and are skipped by the null check.
                    foreach (XmlNode child in element.ChildNodes)
                    {
                        this.ProcessConditions(child as XmlElement);
                    }
                }
            }
        }

        /// <summary>
        /// The linear Contains check keeps each list free of repeats when the same condition
        /// appears more than once.
        /// </summary>
        private static void AddIf(List<String> list, String entry)
        {
            if (!list.Contains(entry))
            {
                list.Add(entry);
            }
        }
    }
}
