/*
 * Compares two saved versions of a personalization config file and returns the differences for
 * each field. CompareVersions loads each version through PersonalizationSearch, takes its field
 * values and ini data, and may add a Comments field to both. CompareContent then walks every known
 * field, splits both values into the shared splittedFieldValuesOfVersion1/2 arrays, and asks
 * ShouldCompare whether the field changed. GetComparisonResult and the routines it calls read
 * those same arrays and ini files, so they must run right after the arrays are set for that field.
 * GetSectionWiseEffectiveContent is a separate helper that groups section-based lines into a
 * sorted, de-duplicated form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// Each comparison keeps its state in instance fields, so one instance must not run two
    /// comparisons at the same time.
    /// </summary>
    public class VersionComparerForPersonalization
    {
        /// <summary>
        /// Section headers recognized when the field is "Import/Export"; the first entry lets an
        /// explicit [AddedLinesWithoutSection] header be treated as a section too.
        /// </summary>
        private static string[] ImportExportSections = new string[] { "AddedLinesWithoutSection", "IncludeRegistryTrees", "IncludeIndividualRegistryKeys", "IncludeIndividualRegistryValues",
                                                "ExcludeRegistryTrees", "ExcludeIndividualRegistryKeys", "ExcludeIndividualRegistryValues", "IncludeFolderTrees", "IncludeIndividualFolders",
                                                "IncludeFiles", "IncludeFilesRecursively", "ExcludeFolderTrees", "ExcludeIndividualFolders", "ExcludeFiles", "AppV5Integrations", "DefaultApplications", "SpecialSettings" };
        /// <summary>
        /// Section headers recognized for any field name other than "Import/Export".
        /// </summary>
        private static string[] ProfileCleanupSections = new string[] { "AddedLinesWithoutSection", "DeleteRegistryTrees", "DeleteRegistryValues", "DeleteFolderTrees", "DeleteFiles", "DeleteFilesRecursively" };
        /// <summary>
        /// Static initializers run in textual order, so the two arrays above exist before this list
        /// is built once for the type.
        /// </summary>
        private static List<string> AllPersonalizationFields = GetAllPersonalizationFields();
        /// <summary>
        /// Rebuilt on each CompareVersions call and holds only fields that produced at least one
        /// difference entry.
        /// </summary>
        private Dictionary<string, List<DifferenceDetails>> versionInfoDifferences;
        /// <summary>
        /// Split values of the field being processed; CompareContent sets them, then ShouldCompare,
        /// GetComparisonResult and its helpers read them.
        /// </summary>
        private string[] splittedFieldValuesOfVersion1, splittedFieldValuesOfVersion2;
        /// <summary>
        /// Ini data of the two versions, read only when comparing predefined settings.
        /// </summary>
        private IniFile iniFile1, iniFile2;
        /// <summary>
        /// Placeholder shown for an empty condition list; a side holding only this text counts as
        /// having no conditions.
        /// </summary>
        private const string ConditionNotConfigured = "No conditions are configured";

        /// <summary>
        /// Returns a map from field name to its differences; an empty map means no field differed.
        /// </summary>
        public Dictionary<string, List<DifferenceDetails>> CompareVersions(string configFileVersioningPath, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            // A fresh dictionary keeps a map returned by an earlier call from being changed by
            // this one.
            versionInfoDifferences = new Dictionary<string, List<DifferenceDetails>>();
            Search.PersonalizationSearch personalizationSearch1 = new Search.PersonalizationSearch(null);
            // Each version is stored as a file named by its fileIndex inside the versioning
            // folder.
            personalizationSearch1.LoadConfigFile(Path.Combine(configFileVersioningPath, versionInfo1.fileIndex.ToString()));
            iniFile1 = personalizationSearch1.GetIniFile();
            Search.PersonalizationSearch personalizationSearch2 = new Search.PersonalizationSearch(null);
            personalizationSearch2.LoadConfigFile(Path.Combine(configFileVersioningPath, versionInfo2.fileIndex.ToString()));
            iniFile2 = personalizationSearch2.GetIniFile();
            Dictionary<string, string> fieldValuesOfVersion1 = personalizationSearch1.GetSearchValues();
            Dictionary<string, string> fieldValuesOfVersion2 = personalizationSearch2.GetSearchValues();
            // When both versions share a comment file, neither dictionary gets a Comments entry,
            // so both sides split to empty arrays and the field is skipped.
            if (versionInfo1.commentFileIndex != versionInfo2.commentFileIndex)
            {
                fieldValuesOfVersion1.Add("Comments", VersionComparerUtilities.GetComments(configFileVersioningPath, versionInfo1.commentFileIndex));
                fieldValuesOfVersion2.Add("Comments", VersionComparerUtilities.GetComments(configFileVersioningPath, versionInfo2.commentFileIndex));
            }
            CompareContent(fieldValuesOfVersion1, fieldValuesOfVersion2, versionInfo1, versionInfo2);
            return versionInfoDifferences;
        }

        private void CompareContent(Dictionary<string, string> fieldValues1, Dictionary<string, string> fieldValues2, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            // A field missing from one version becomes an empty array, so a field present in only
            // one version still shows up as changed.
            foreach (string field in AllPersonalizationFields)
            {
                splittedFieldValuesOfVersion1 = fieldValues1.ContainsKey(field) ? VersionComparerUtilities.Split(fieldValues1[field], field) : new string[0];
                splittedFieldValuesOfVersion2 = fieldValues2.ContainsKey(field) ? VersionComparerUtilities.Split(fieldValues2[field], field) : new string[0];
                // The split arrays must be assigned before this call, because ShouldCompare and
                // GetComparisonResult read them rather than taking parameters.
                if (ShouldCompare(field, versionInfo1, versionInfo2))
                {
                    List<DifferenceDetails> differenceDetailsList = GetComparisonResult(field, versionInfo1, versionInfo2);
                    if (differenceDetailsList.Count > 0)
                    {
                        versionInfoDifferences[field] = differenceDetailsList;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the split text differs, with two exceptions: predefined settings and
        /// user environment are also checked through the version info, and a placeholder-only
        /// conditions side is treated as empty.
        /// </summary>
        private bool ShouldCompare(string fieldName, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            bool shouldCompare = !splittedFieldValuesOfVersion1.SequenceEqual(splittedFieldValuesOfVersion2);
            // Identical split text can still hide changed predefined settings in the version info,
            // so those are compared separately.
            if (!shouldCompare && fieldName == "Predefined Settings")
            {
                shouldCompare = VersionComparerUtilities.AreSettingsDifferent(versionInfo1.predefinedSettings, versionInfo2.predefinedSettings);
            }
            else if (!shouldCompare && fieldName == "User Environment")
            {
                shouldCompare = VersionComparerUtilities.AreSettingsDifferent(versionInfo1.userEnvSettings, versionInfo2.userEnvSettings);
            }
            else if (shouldCompare && fieldName == "Conditions")
            {
                // One side empty and the other starting with the placeholder count as equal; only
                // the first entry is checked, and it exists because the arrays differ.
                if ((splittedFieldValuesOfVersion1.Length == 0 && splittedFieldValuesOfVersion2[0] == ConditionNotConfigured) ||
                    (splittedFieldValuesOfVersion2.Length == 0 && splittedFieldValuesOfVersion1[0] == ConditionNotConfigured))
                {
                    shouldCompare = false;
                }
            }
            return shouldCompare;
        }

        /// <summary>
        /// Chooses a field-specific routine; any field not named here is compared as a plain list
        /// of lines.
        /// </summary>
        private List<DifferenceDetails> GetComparisonResult(string fieldName, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            List<DifferenceDetails> differenceDetailsList = new List<DifferenceDetails>();
            if (fieldName == "Predefined Settings")
            {
                ComparePredefinedSettings(VersionComparerUtilities.GetPredefinedSettingsWithZipDetails(iniFile1.PredefinedSettings, versionInfo1.predefinedSettings), VersionComparerUtilities.GetPredefinedSettingsWithZipDetails(iniFile2.PredefinedSettings, versionInfo2.predefinedSettings), differenceDetailsList);
            }
            else if (fieldName == "DirectFlex")
            {
                GetDirectFlexSettings(differenceDetailsList);
            }
            else if (fieldName == "User Environment")
            {
                CompareUserEnvSettings(VersionComparerUtilities.GetUserEnvSettingsWithZipDetails(splittedFieldValuesOfVersion1, versionInfo1.userEnvSettings), VersionComparerUtilities.GetUserEnvSettingsWithZipDetails(splittedFieldValuesOfVersion2, versionInfo2.userEnvSettings), differenceDetailsList);
            }
            else if (fieldName == "Advanced")
            {
                // "Skip: " is removed from every value so the diff shows the bare entries; Replace
                // removes every occurrence, not just a leading one.
                DifferenceDetails differenceDetails = new DifferenceDetails(fieldName, splittedFieldValuesOfVersion1.Select(x => x.Replace("Skip: ", "")), splittedFieldValuesOfVersion2.Select(x => x.Replace("Skip: ", "")));
                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }
            else if (fieldName == "Conditions")
            {
                GetConditionsDetails(differenceDetailsList);
            }
            else
            {
                DifferenceDetails differenceDetails = new DifferenceDetails(fieldName, splittedFieldValuesOfVersion1, splittedFieldValuesOfVersion2);
                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }
            return differenceDetailsList;
        }

        private void AddDifferenceDetails(DifferenceDetails differenceDetails, List<DifferenceDetails> differenceDetailsList)
        {
            // An entry is dropped when both sides are empty and no conditions entry is nested, so
            // empty results never reach the map.
            if (differenceDetails.value1.Count > 0 || differenceDetails.value2.Count > 0 || differenceDetails.nestedDifferenceDetails != null)
            {
                differenceDetailsList.Add(differenceDetails);
            }
        }

        /// <summary>
        /// Settings are paired by position, not by name. With 3 settings in version 1 and 5 in
        /// version 2, indexes 0 to 2 are compared, and indexes 3 and 4 are reported as absent from
        /// version 1.
        /// </summary>
        private void ComparePredefinedSettings(List<PredefinedSettings> predefinedSettingsWithDetails1, List<PredefinedSettings> predefinedSettingsWithDetails2, List<DifferenceDetails> differenceDetailsList)
        {
            int length1 = predefinedSettingsWithDetails1.Count;
            int length2 = predefinedSettingsWithDetails2.Count;
            int commonLength = Math.Min(length1, length2);
            for (int index = 0; index < commonLength; index++)
            {
                PredefinedSettings predefinedSettingsWithDetailsOfVersion1 = predefinedSettingsWithDetails1[index];
                PredefinedSettings predefinedSettingsWithDetailsOfVersion2 = predefinedSettingsWithDetails2[index];
                // The entry label takes the order value of the version 1 setting at this position.
                DifferenceDetails differenceDetails = new DifferenceDetails("Predefined Setting #" + predefinedSettingsWithDetailsOfVersion1.order, null, null);

                if (predefinedSettingsWithDetailsOfVersion1.name != predefinedSettingsWithDetailsOfVersion2.name)
                {
                    differenceDetails.value1.Add("Name: " + predefinedSettingsWithDetailsOfVersion1.name);
                    differenceDetails.value2.Add("Name: " + predefinedSettingsWithDetailsOfVersion2.name);
                }
                if (predefinedSettingsWithDetailsOfVersion1.type != predefinedSettingsWithDetailsOfVersion2.type)
                {
                    differenceDetails.value1.Add("Setting Type: " + predefinedSettingsWithDetailsOfVersion1.type);
                    differenceDetails.value2.Add("Setting Type: " + predefinedSettingsWithDetailsOfVersion2.type);
                }
                if (predefinedSettingsWithDetailsOfVersion1.label != predefinedSettingsWithDetailsOfVersion2.label)
                {
                    differenceDetails.value1.Add("Label: " + predefinedSettingsWithDetailsOfVersion1.label);
                    differenceDetails.value2.Add("Label: " + predefinedSettingsWithDetailsOfVersion2.label);
                }
                if (predefinedSettingsWithDetailsOfVersion1.state != predefinedSettingsWithDetailsOfVersion2.state)
                {
                    differenceDetails.value1.Add("State: " + predefinedSettingsWithDetailsOfVersion1.state);
                    differenceDetails.value2.Add("State: " + predefinedSettingsWithDetailsOfVersion2.state);
                }
                // A changed zip index is reported only as a change; the empty string on the
                // version 1 side keeps both lists the same length.
                if (predefinedSettingsWithDetailsOfVersion1.zipFileIndexI1 != predefinedSettingsWithDetailsOfVersion2.zipFileIndexI1 || predefinedSettingsWithDetailsOfVersion1.zipFileIndexI2 != predefinedSettingsWithDetailsOfVersion2.zipFileIndexI2)
                {
                    differenceDetails.value1.Add(string.Empty);
                    differenceDetails.value2.Add("Predefined setting configuration: has changed");
                }

                // AddConditions also decides whether this entry is added to the list at all.
                AddConditions(differenceDetails, differenceDetailsList, predefinedSettingsWithDetailsOfVersion1.conditions, predefinedSettingsWithDetailsOfVersion2.conditions);
            }
            if (length1 > length2)
            {
                AddRemainingSettingsInDifferences(commonLength, predefinedSettingsWithDetails1, differenceDetailsList);
            }
            else if (length2 > length1)
            {
                AddRemainingSettingsInDifferences(commonLength, predefinedSettingsWithDetails2, differenceDetailsList, false);
            }
        }

        /// <summary>
        /// isFirstBigger tells which version holds the extra settings; the other side gets "Not
        /// present in this version".
        /// </summary>
        private void AddRemainingSettingsInDifferences(int minLength, List<PredefinedSettings> predefinedSettingsWithDetails, List<DifferenceDetails> differenceDetailsList, bool isFirstBigger = true)
        {
            for (int index = minLength; index < predefinedSettingsWithDetails.Count; index++)
            {
                PredefinedSettings remainingSetting = predefinedSettingsWithDetails[index];
                // Lists all four properties of the extra setting, using "Type: " here and "Setting
                // Type: " in paired comparisons.
                List<string> value = new List<string>() { "Name: " + remainingSetting.name, "Type: " + remainingSetting.type, "Label: " + remainingSetting.label, "State: " + remainingSetting.state };
                DifferenceDetails differenceDetails;
                if (isFirstBigger)
                {
                    differenceDetails = new DifferenceDetails("Predefined Setting #" + remainingSetting.order, value, new List<string>() { "Not present in this version" });
                    // Only one condition list is passed, so AddConditions nests it only when it
                    // holds real conditions.
                    AddConditions(differenceDetails, differenceDetailsList, conditions1: remainingSetting.conditions);
                }
                else
                {
                    differenceDetails = new DifferenceDetails("Predefined Setting #" + remainingSetting.order, new List<string>() { "Not present in this version" }, value);
                    AddConditions(differenceDetails, differenceDetailsList, conditions2: remainingSetting.conditions);
                }
            }
        }

        /// <summary>
        /// User environment settings are matched by name, so reordering them does not create
        /// differences.
        /// </summary>
        private void CompareUserEnvSettings(Dictionary<string, UserEnvSettings> userEnvSettingsWithDetails1, Dictionary<string, UserEnvSettings> userEnvSettingsWithDetails2, List<DifferenceDetails> differenceDetailsList)
        {
            IEnumerable<string> commonSettings = userEnvSettingsWithDetails1.Keys.Intersect(userEnvSettingsWithDetails2.Keys);
            foreach (string userEnvName in commonSettings)
            {
                // Except is applied in both directions, so each side lists only the field lines
                // missing from the other; Except also merges duplicate lines.
                DifferenceDetails differenceDetails = new DifferenceDetails(userEnvName, userEnvSettingsWithDetails1[userEnvName].fields.Except(userEnvSettingsWithDetails2[userEnvName].fields), userEnvSettingsWithDetails2[userEnvName].fields.Except(userEnvSettingsWithDetails1[userEnvName].fields));
                // Differing zip-index lines become a "has changed" marker rather than raw index
                // values.
                ReplaceZipIndexWithComparisonResult(differenceDetails);
                AddConditions(differenceDetails, differenceDetailsList, userEnvSettingsWithDetails1[userEnvName].conditions, userEnvSettingsWithDetails2[userEnvName].conditions);
            }
            // commonSettings is a lazy Intersect and is evaluated again here; the names left over
            // exist only in version 1.
            List<string> remainingSettings1 = userEnvSettingsWithDetails1.Keys.Except(commonSettings).ToList();
            foreach (string userEnvName in remainingSettings1)
            {
                DifferenceDetails differenceDetails = new DifferenceDetails(userEnvName, userEnvSettingsWithDetails1[userEnvName].fields, new List<string>() { "Not present in this version" });
                // Zip-index lines are removed because the other version has nothing to compare
                // them with.
                ReplaceZipIndexWithComparisonResult(differenceDetails, 1);
                AddConditions(differenceDetails, differenceDetailsList, conditions1: userEnvSettingsWithDetails1[userEnvName].conditions);
            }
            List<string> remainingSettings2 = userEnvSettingsWithDetails2.Keys.Except(commonSettings).ToList();
            foreach (string userEnvName in remainingSettings2)
            {
                DifferenceDetails differenceDetails = new DifferenceDetails(userEnvName, new List<string>() { "Not present in this version" }, userEnvSettingsWithDetails2[userEnvName].fields);
                ReplaceZipIndexWithComparisonResult(differenceDetails, 2);
                AddConditions(differenceDetails, differenceDetailsList, conditions2: userEnvSettingsWithDetails2[userEnvName].conditions);
            }
        }

        /// <summary>
        /// Attaches a nested "Conditions" entry when the conditions differ, then adds the entry if
        /// it has anything to show.
        /// </summary>
        private void AddConditions(DifferenceDetails differenceDetails, List<DifferenceDetails> differenceDetailsList, IList<string> conditions1 = null, IList<string> conditions2 = null)
        {
            if (conditions1 != null && conditions2 != null && !conditions1.SequenceEqual(conditions2))
            {
                // Both lists are given and differ; an empty side shows the placeholder, so []
                // against ["A"] shows the placeholder against "A".
                differenceDetails.nestedDifferenceDetails = new DifferenceDetails("Conditions", conditions1.Count == 0 ? new List<string>() { ConditionNotConfigured } : conditions1, conditions2.Count == 0 ? new List<string>() { ConditionNotConfigured } : conditions2);
            }
            else if (conditions1 != null && conditions1.Count != 0 && conditions1[0] != ConditionNotConfigured && conditions2 == null)
            {
                differenceDetails.nestedDifferenceDetails = new DifferenceDetails("Conditions", conditions1, null);
            }
            else if (conditions1 == null && conditions2 != null && conditions2.Count != 0 && conditions2[0] != ConditionNotConfigured)
            {
                differenceDetails.nestedDifferenceDetails = new DifferenceDetails("Conditions", null, conditions2);
            }
            // Called in every case, so an entry without field differences is still kept when a
            // conditions entry was nested.
            AddDifferenceDetails(differenceDetails, differenceDetailsList);
        }

        /// <summary>
        /// A null valueFlag means both sides exist and zip lines become markers; 1 or any other
        /// value strips zip lines from version 1 or version 2.
        /// </summary>
        private void ReplaceZipIndexWithComparisonResult(DifferenceDetails differenceDetails, int? valueFlag = null)
        {
            if (valueFlag == null)
            {
                // ToList takes the matching indexes before ForEach writes through the list
                // indexer, since writing during enumeration of the list would throw.
                differenceDetails.value1.Select((detailName, value) => new { detailName, value }).Where(x => x.detailName.StartsWith("Zip Index:")).ToList().ForEach(x => differenceDetails.value1[x.value] = string.Empty);
                differenceDetails.value2.Select((detailName, value) => new { detailName, value }).Where(x => x.detailName.StartsWith("Zip Index:")).ToList().ForEach(x => differenceDetails.value2[x.value] = "Setting configuration: has changed");
            }
            else if (valueFlag == 1)
            {
                differenceDetails.value1.RemoveAll(x => x.StartsWith("Zip Index:"));
            }
            else
            {
                differenceDetails.value2.RemoveAll(x => x.StartsWith("Zip Index:"));
            }
        }

        /// <summary>
        /// Executable lines are split out so the remaining DirectFlex lines and the executable list
        /// are reported as two separate entries.
        /// </summary>
        private void GetDirectFlexSettings(List<DifferenceDetails> differenceDetailsList)
        {
            IEnumerable<string> directFlexSettingsOfVersion1 = splittedFieldValuesOfVersion1.Where(x => x.StartsWith("DirectFlex executable:"));
            IEnumerable<string> directFlexSettingsOfVersion2 = splittedFieldValuesOfVersion2.Where(x => x.StartsWith("DirectFlex executable:"));
            // Executable lines are left out of the general entry, and the "Application
            // Virtualization: " prefix is removed from the rest.
            DifferenceDetails differenceDetails = new DifferenceDetails("DirectFlex", splittedFieldValuesOfVersion1.Except(directFlexSettingsOfVersion1).Select(x => x.Replace("Application Virtualization: ", "")), splittedFieldValuesOfVersion2.Except(directFlexSettingsOfVersion2).Select(x => x.Replace("Application Virtualization: ", "")));
            AddDifferenceDetails(differenceDetails, differenceDetailsList);
            // The executable entry is built only when the executable lines differ in content or
            // order.
            if (!directFlexSettingsOfVersion1.SequenceEqual(directFlexSettingsOfVersion2))
            {
                differenceDetails = new DifferenceDetails("DirectFlex Executables", directFlexSettingsOfVersion1.Select(x => x.Replace("DirectFlex executable: ", "")), directFlexSettingsOfVersion2.Select(x => x.Replace("DirectFlex executable: ", "")));
                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }
        }

        /// <summary>
        /// "When conditions match:" lines are reported apart from the condition lines themselves.
        /// </summary>
        private void GetConditionsDetails(List<DifferenceDetails> differenceDetailsList)
        {
            IEnumerable<string> conditionWhenMatchedSettingsOfVersion1 = splittedFieldValuesOfVersion1.Where(x => x.StartsWith("When conditions match:"));
            IEnumerable<string> conditionWhenMatchedSettingsOfVersion2 = splittedFieldValuesOfVersion2.Where(x => x.StartsWith("When conditions match:"));
            // Always built, but kept only when AddDifferenceDetails finds values on either side.
            DifferenceDetails differenceDetails = new DifferenceDetails("WhenMatchedDetails", conditionWhenMatchedSettingsOfVersion1, conditionWhenMatchedSettingsOfVersion2);
            AddDifferenceDetails(differenceDetails, differenceDetailsList);

            // Except also merges duplicate condition lines before the order-sensitive comparison
            // below.
            IEnumerable<string> conditionSettingsOfVersion1 = splittedFieldValuesOfVersion1.Except(conditionWhenMatchedSettingsOfVersion1);
            IEnumerable<string> conditionSettingsOfVersion2 = splittedFieldValuesOfVersion2.Except(conditionWhenMatchedSettingsOfVersion2);
            if (!conditionSettingsOfVersion1.SequenceEqual(conditionSettingsOfVersion2))
            {
                differenceDetails = new DifferenceDetails("Conditions", conditionSettingsOfVersion1, conditionSettingsOfVersion2);
                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }
        }

        /// <summary>
        /// Runs while the type is initialized, so it is called only once.
        /// </summary>
        private static List<string> GetAllPersonalizationFields()
        {
            // Comments field added manually as it does not exist in the config file
            List<string> allPersonalizationFields = Search.PersonalizationSearch.GetSearchFields().ToList();
            allPersonalizationFields.Add("Comments");
            return allPersonalizationFields;
        }

        /// <summary>
        /// Groups lines under recognized section headers and returns the sections sorted by header.
        /// Each section lists its lines sorted, without duplicates, with a blank line between
        /// sections. Lines that appear before any recognized header are dropped.
        /// </summary>
        public List<string> GetSectionWiseEffectiveContent(string fieldName, IEnumerable<string> lines)
        {
            SortedDictionary<string, HashSet<string>> sectionWiseData = new SortedDictionary<string, HashSet<string>>();
            List<string> transformedSortedData = new List<string>();
            // Any field name other than "Import/Export" uses the profile cleanup section names.
            string[] sectionNames = fieldName == "Import/Export" ? ImportExportSections : ProfileCleanupSections;
            if (lines != null)
            {
                // Lines that come before any recognized header are collected under this key and
                // left out of the output later.
                string currentSection = "[AddedLinesWithoutSection]";
                foreach (var line in lines)
                {
                    string trimmedLine = line.Trim();
                    // Comment lines starting with "#" and blank lines are skipped after trimming.
                    if (!trimmedLine.StartsWith("#") && !string.IsNullOrEmpty(trimmedLine))
                    {
                        bool isSection = trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]");
                        // The two Remove calls strip the first and last characters, so
                        // "[DeleteFiles]" gives "DeleteFiles" and "[]" gives an empty name.
                        string sectionHeader = isSection ? trimmedLine.Remove(0, 1).Remove(trimmedLine.Length - 2, 1) : trimmedLine;
                        // The name must match exactly, including case; an unrecognized bracketed
                        // line is stored as an ordinary line of the current section.
                        if (isSection && sectionNames.Contains(sectionHeader))
                        {
                            // The key keeps its brackets, so it can be written out as the section
                            // header.
                            currentSection = trimmedLine;
                        }
                        else
                        {
                            if (!sectionWiseData.ContainsKey(currentSection))
                            {
                                sectionWiseData[currentSection] = new HashSet<string>();
                            }
                            // The HashSet merges repeated lines within a section.
                            sectionWiseData[currentSection].Add(trimmedLine);
                        }
                    }
                }
            }

            // SortedDictionary enumerates the section keys in sorted order, so the output order
            // does not depend on the order of the input.
            foreach (var section in sectionWiseData)
            {
                // Lines gathered without a header are not written to the output.
                if (section.Key != "[AddedLinesWithoutSection]")
                {
                    transformedSortedData.Add(section.Key);
                    transformedSortedData.AddRange(section.Value.OrderBy(x => x));
                    // A blank separator goes between sections but not after the last key.
                    if (section.Key != sectionWiseData.Last().Key)
                    {
                        transformedSortedData.Add("");
                    }
                }
            }
            return transformedSortedData;
        }
    }
}
