/*
 * Compares two stored versions of a flex repository setting and groups the changed fields by
 * display section. CompareVersions first uses the stored file indices to decide whether anything
 * changed. It then loads each version's XML into a field-to-value dictionary and walks an ordered
 * field list to build DifferenceDetails entries. The two value dictionaries and the result are
 * instance fields shared between these steps, so one instance must not run two comparisons at the
 * same time. Agent-configuration types and Horizon smart policy fields are folded into grouped
 * entries instead of one entry per field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionComparerForFlexRepository
    {
        /// <summary>
        /// Prefixes of field names that are reported as one grouped entry, named by the prefix
        /// without ": ", instead of one entry per field.
        /// </summary>
        public static List<string> NestedHorizonSmartPolicyFields = new List<string> {
            "Blast Extreme protocol: ",
            "Redirection: ",
            "Flash multi-media redirection: ",
            "Integrated printing: ",
            "USB redirection: "
        };


        /// <summary>
        /// Field name to value for the first version; replaced, not merged, each time a comparison
        /// collects values.
        /// </summary>
        Dictionary<string, string> fieldValues1;

        Dictionary<string, string> fieldValues2;

        /// <summary>
        /// Result being built: section display name to the differences listed under it; recreated
        /// on every call.
        /// </summary>
        Dictionary<string, List<DifferenceDetails>> versionInfoDifferences;

        public Dictionary<string, List<DifferenceDetails>> CompareVersions(string configFileVersioningPath, string settingType, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            // Reset first, so a call that finds nothing to compare returns an empty dictionary.
            versionInfoDifferences = new Dictionary<string, List<DifferenceDetails>>();

            if (ShouldCompare(settingType, versionInfo1, versionInfo2))
            {
                CollectAllFieldValues(configFileVersioningPath, settingType, versionInfo1, versionInfo2);

                CompareContent(settingType);
            }

            return versionInfoDifferences;
        }

        /// <summary>
        /// Equal file and comment indices mean equal content, because AddFile stores each distinct
        /// content once. Only then is the migrate file checked for Application Migration, or the
        /// side-by-side user environment settings for other types.
        /// </summary>
        private bool ShouldCompare(string settingType, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            bool areVersionsDifferent = versionInfo1.fileIndex != versionInfo2.fileIndex ||
                    versionInfo1.commentFileIndex != versionInfo2.commentFileIndex;

            if (!areVersionsDifferent && settingType == "Application Migration")
            {
                areVersionsDifferent = versionInfo1.flexMigrateFileIndex != versionInfo2.flexMigrateFileIndex;
            }
            else if (!areVersionsDifferent) areVersionsDifferent = VersionComparerUtilities.AreSettingsDifferent(versionInfo1.userEnvSettings, versionInfo2.userEnvSettings);

            return areVersionsDifferent;
        }

        /// <summary>
        /// Builds one version's dictionary from its stored XML: Name, Tag and Label, the
        /// setting-specific values except for Condition Sets, the rendered conditions, and the
        /// comments text.
        /// </summary>
        private static void CollectAllFieldValues(string configFileVersioningPath, string settingType, string fileName, VersionInfo versionInfo, ref Dictionary<string, string> fieldValues)
        {
            // Collect general file information
            var doc = new XmlDocument
            {
                XmlResolver = null
            };
            // Stored copies are named by their numeric file index inside the versioning folder.
            doc.Load(Path.Combine(configFileVersioningPath, versionInfo.fileIndex.ToString()));
            XmlElement element = GetElement(doc, settingType);

            // The ref target is replaced by a new dictionary, so values left from an earlier
            // comparison are discarded.
            fieldValues = GetGeneralSettingValues(fileName, element);

            // Collect all setting specific values
            if (settingType != "Condition Set") fieldValues = fieldValues.Union(SearchMediator.GetValues(settingType, element)).ToDictionary(x => x.Key, x => x.Value);

            // Collect all conditions
            element = GetElement(doc, settingType, "Conditions");

            // The conditions are read from their own element of the same document, found again
            // through GetElement.
            fieldValues["Conditions"] = ConditionsRenderer.Render(element);

            // Read comments file
            fieldValues["Comments"] = VersionComparerUtilities.GetComments(configFileVersioningPath, versionInfo.commentFileIndex);
        }

        /// <summary>
        /// The file name is the last segment of the versioning path without its extension, and it
        /// also serves as the userEnvSettings key for settings-import types.
        /// </summary>
        private void CollectAllFieldValues(string configFileVersioningPath, string settingType, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            var fileName = Path.GetFileNameWithoutExtension(configFileVersioningPath);
            CollectAllFieldValues(configFileVersioningPath, settingType, fileName, versionInfo1, ref fieldValues1);
            CollectAllFieldValues(configFileVersioningPath, settingType, fileName, versionInfo2, ref fieldValues2);

            // The lookup requires both versions to have a userEnvSettings entry under that name;
            // otherwise it throws.
            if (VersionComparerUtilities.IsSettingsImportSetting(settingType) && versionInfo1.userEnvSettings[fileName] != versionInfo2.userEnvSettings[fileName])
            {
                // Only the second version gets the marker, so CompareContent sees the field as
                // present in one version only and reports it with "has changed" on the second
                // side.
                fieldValues2[settingType + " configuration"] = "has changed";
            }
            else if(settingType == "Application Migration")
            {
                if (versionInfo1.flexMigrateFileIndex != versionInfo2.flexMigrateFileIndex)
                {
                    fieldValues2["Migration XML configuration"] = "has changed";
                }
            }
        }

        /// <summary>
        /// Reports each field that is present in either version and not equal in both, then formats
        /// it by kind: split multi-line text, a change marker, agent-configuration rows, grouped
        /// Horizon fields, or a plain value pair.
        /// </summary>
        private void CompareContent(string settingType)
        {
            IList<string> fields = GetAllFields(settingType);
            for (int i = 0; i < fields.Count; ++i)
            {
                string fieldName = fields[i];
                // Null unless the field starts with one of the Horizon smart policy prefixes.
                string nestedHorizonSmartPolicyFieldPrefix = NestedHorizonSmartPolicyFields.FirstOrDefault(prefix => fieldName.StartsWith(prefix));
                bool field1ValueExist = fieldValues1.ContainsKey(fieldName);
                bool field2ValueExist = fieldValues2.ContainsKey(fieldName);

                if (field1ValueExist || field2ValueExist)
                {
                    if (!(field1ValueExist && field2ValueExist && fieldValues1[fieldName] == fieldValues2[fieldName]))
                    {
                        string sectionDisplayName = GetFieldNameToDisplay(fieldName, settingType);
                        if (!versionInfoDifferences.ContainsKey(sectionDisplayName))
                        {
                            versionInfoDifferences[sectionDisplayName] = new List<DifferenceDetails>();
                        }

                        DifferenceDetails versionDiffDetails;
                        // Conditions, comments, executable fields and policy settings hold
                        // multi-line text, which is split into lines for display.
                        if (fieldName == "Conditions" || fieldName == "Comments" || VersionComparerUtilities.FieldsWithExecutables.Contains(fieldName) || fieldName == "Policy settings")
                        {
                            versionDiffDetails = new DifferenceDetails(
                                                    fieldName,
                                                    field1ValueExist ? VersionComparerUtilities.Split(fieldValues1[fieldName], sectionDisplayName) : null,
                                                    field2ValueExist ? VersionComparerUtilities.Split(fieldValues2[fieldName], sectionDisplayName) : null);
                        }
                        else if (fieldName == "Policy settings XML" && ((field1ValueExist && !field2ValueExist) || (!field1ValueExist && field2ValueExist) || !fieldValues1[fieldName].SequenceEqual(fieldValues2[fieldName])))
                        {
                            // For the policy settings XML, only a "has changed" marker is shown on
                            // the second side, not the XML itself.
                            versionDiffDetails = new DifferenceDetails(
                                                    "Policy settings configuration",
                                                    null,
                                                    new List<string> { "has changed" });
                        }
                        else if (settingType == "NoAD Mode Configuration" || settingType == "Computer Environment Configuration")
                        {
                            string categoryName, childCategory, settingDisplayLabel;
                            bool isChildCategoryNotFound = false;

                            // Maps the raw parameter name to its category, child category and
                            // display label.
                            AgentConfigurationDialogDataGrid.GetAgentConfigurationCategoryDetails(fieldName, settingType, out categoryName, out childCategory, out settingDisplayLabel);
                            // Settings sharing a child category are gathered into one entry
                            // already in the section, so each changed setting adds a row to it.
                            versionDiffDetails = versionInfoDifferences[sectionDisplayName].FirstOrDefault(d => d.name == childCategory);
                            if (versionDiffDetails == null)
                            {
                                isChildCategoryNotFound = true;
                                versionDiffDetails = new DifferenceDetails(childCategory, null, null);
                            }

                            string fieldValue1 = string.Empty;
                            string fieldValue2 = string.Empty;
                            if (field1ValueExist)
                            {
                                fieldValue1 = AgentConfigurationDialogDataGrid.GetAgentConfigurationSettingDisplayValue(settingType, categoryName, childCategory, fieldName, fieldValues1[fieldName]);
                            }

                            if (field2ValueExist)
                            {
                                fieldValue2 = AgentConfigurationDialogDataGrid.GetAgentConfigurationSettingDisplayValue(settingType, categoryName, childCategory, fieldName, fieldValues2[fieldName]);
                            }

                            // The side where the setting is missing still gets a row, with an
                            // empty value after the label, such as "Timeout: ".
                            versionDiffDetails.value1.Add(settingDisplayLabel + ": " + fieldValue1);
                            versionDiffDetails.value2.Add(settingDisplayLabel + ": " + fieldValue2);

                            if (isChildCategoryNotFound)
                            {
                                versionInfoDifferences[sectionDisplayName].Add(versionDiffDetails);
                            }

                            // Skips the shared Add below, because a new entry was added just above
                            // and a reused one is already in the list.
                            continue;
                        }
                        else if (nestedHorizonSmartPolicyFieldPrefix != null)
                        {
                            // The entry takes the prefix without ": " as its name, so "USB
                            // redirection: " becomes "USB redirection".
                            versionDiffDetails = new DifferenceDetails(nestedHorizonSmartPolicyFieldPrefix.Replace(": ", ""), null, null);
                            
                            var fieldNamePattern = nestedHorizonSmartPolicyFieldPrefix;

                            // Takes in the current field and every following field with the same
                            // prefix, changed or not. Each row drops the prefix, so the field "USB
                            // redirection: Enabled" shows as "Enabled: " followed by its value.
                            for (; i < fields.Count() && NestedHorizonSmartPolicyFields.FirstOrDefault(prefix => fields[i].StartsWith(prefix)) == fieldNamePattern; i++)
                            {
                                fieldName = fields[i];
                                if (fieldValues1.ContainsKey(fieldName)) versionDiffDetails.value1.Add(fieldName.Replace(fieldNamePattern, "") + ": " + fieldValues1[fieldName]);
                                if (fieldValues2.ContainsKey(fieldName)) versionDiffDetails.value2.Add(fieldName.Replace(fieldNamePattern, "") + ": " + fieldValues2[fieldName]);
                            }
                            // The inner loop stops one past the last grouped field, and the outer
                            // ++i would otherwise skip the next field.
                            i--;
                        }
                        else
                        {
                            versionDiffDetails = new DifferenceDetails(fieldName, null, null);
                            if (field1ValueExist) versionDiffDetails.value1.Add(fieldValues1[fieldName]);
                            if (field2ValueExist) versionDiffDetails.value2.Add(fieldValues2[fieldName]);
                        }
                        versionInfoDifferences[sectionDisplayName].Add(versionDiffDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Name comes from the file name, and Tag and Label from the element's attributes; empty
        /// values are left out, so such fields count as missing.
        /// </summary>
        private static Dictionary<string, string> GetGeneralSettingValues(string fileName, XmlElement element)
        {
            Dictionary<string, string> generalSettingValues = new Dictionary<string, string>();

            //Add the name as the value in the list
            if (!string.IsNullOrEmpty(fileName))
            {
                generalSettingValues["Name"] = fileName;
            }

            //Retrieve the tag and store as the value against Tag key
            var tag = element.GetAttribute("tag");
            if (!string.IsNullOrEmpty(tag))
            {
                generalSettingValues["Tag"] = tag;
            }

            //Retrieve the label and store as the value against Label key
            var label = element.GetAttribute("label");
            if (!string.IsNullOrEmpty(label))
            {
                generalSettingValues["Label"] = label;
            }

            return generalSettingValues;
        }

        /// <summary>
        /// Builds the field order that CompareContent walks; the order matters because Horizon
        /// fields are grouped only while consecutive fields share a prefix.
        /// </summary>
        private IList<string> GetAllFields(string settingType)
        {
            if(settingType == "NoAD Mode Configuration" || settingType == "Computer Environment Configuration")
            {
                // For NoAD Mode or Computer Env, only the parameters present in either version are compared
                return fieldValues1.Keys.Union(fieldValues2.Keys)
                    .OrderBy(key => key)
                    .ToList();
            }

            var finalList = new List<string>
            {
                "Configuration File State", // Versioning of file new file or deleted
                "Name",
                "Tag",
                "Label",
            };
            if (VersionComparerUtilities.IsSettingsImportSetting(settingType)) finalList.Add(settingType + " configuration");
            // Except also removes duplicates from the setting fields while dropping "Configuration
            // File State", which is already first in the list.
            if (settingType != "Condition Set") finalList.AddRange(SearchMediator.GetFields(settingType).Except(new[] { "Configuration File State" }));
            if (settingType == "Application Migration") finalList.Add("Migration XML configuration");
            finalList.AddRange(new[] {
                "Conditions",
                "Comments"
            });
            return finalList;
        }

        /// <summary>
        /// Name, Tag and Label go under "General Settings". Agent-configuration fields other than
        /// Comments go under their category. Conditions, Comments and Configuration File State keep
        /// their own names, and every other field goes under the setting type.
        /// </summary>
        private string GetFieldNameToDisplay(string fieldName, string settingType)
        {
            if (fieldName == "Name" || fieldName == "Tag" || fieldName == "Label")
            {
                fieldName = "General Settings";
            }
            else if (settingType == "NoAD Mode Configuration" || settingType == "Computer Environment Configuration")
            {
                if (fieldName != "Comments")
                {
                    AgentConfigurationDialogDataGrid.GetAgentConfigurationCategoryDetails(fieldName, settingType, out fieldName, out _, out _);
                }

            }
            else if (fieldName != "Conditions" && fieldName != "Comments" && fieldName != "Configuration File State")
            {
                fieldName = settingType;
            }
            return fieldName;
        }

        /// <summary>
        /// Condition Set documents have "conditions" as their root; other types use the root name
        /// from SettingsFile with a "setting" or "conditions" child. A missing node yields null.
        /// </summary>
        private static XmlElement GetElement(XmlDocument doc, string settingType, string elementType = "Settings")
        {
            var rootElementName = SettingsFile.GetRootElementName(settingType);
            if (settingType != "Condition Set" && elementType == "Settings")
                return doc.SelectSingleNode(string.Format("/{0}/setting", rootElementName)) as XmlElement;
            else if (settingType != "Condition Set" && elementType == "Conditions")
                return doc.SelectSingleNode(string.Format("/{0}/conditions", rootElementName)) as XmlElement;
            return doc.SelectSingleNode("/conditions") as XmlElement;
        }
    }
}
