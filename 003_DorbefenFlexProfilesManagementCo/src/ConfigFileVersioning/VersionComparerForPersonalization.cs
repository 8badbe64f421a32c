/*
 * Compares two stored versions of a personalization configuration file and returns their
 * differences grouped by field name. CompareVersions loads both files from the versioning folder
 * by file index and collects their search values and ini data. CompareContent then walks every
 * known field: it splits each side's value into lines, asks ShouldCompare whether the field
 * changed, and builds DifferenceDetails through a routine chosen by field name. The split lines
 * and the loaded ini files sit in instance fields that each call overwrites, so the helpers depend
 * on CompareContent setting them for the current field first. GetSectionWiseEffectiveContent
 * stands apart from this path: it regroups raw lines under known section headers.
 */
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// Keeps the state of one comparison in fields shared by its private helpers, so two
    /// CompareVersions calls running at once on one instance would overwrite each other's data.
    /// </summary>
    public class VersionComparerForPersonalization
    {
        /// <summary>
        /// Section names, without brackets, that GetSectionWiseEffectiveContent accepts for the
        /// Import/Export field; the first name is the bucket for lines that come before any
        /// recognised header.
        /// </summary>
        private static string[] ImportExportSections =
        {
          "AddedLinesWithoutSection", "IncludeRegistryTrees", "IncludeIndividualRegistryKeys",
            "IncludeIndividualRegistryValues", "ExcludeRegistryTrees",  "ExcludeIndividualRegistryKeys",
            "ExcludeIndividualRegistryValues", "IncludeFolderTrees", "IncludeIndividualFolders", "IncludeFiles",
            "IncludeFilesRecursively", "ExcludeFolderTrees", "ExcludeIndividualFolders", "ExcludeFiles",
            "AppV5Integrations", "DefaultApplications", "SpecialSettings"
        };
        /// <summary>
        /// Section names used for every other field name passed to GetSectionWiseEffectiveContent.
        /// </summary>
        private static string[] ProfileCleanupSections =
        {
          "AddedLinesWithoutSection", "DeleteRegistryTrees", "DeleteRegistryValues",
            "DeleteFolderTrees", "DeleteFiles", "DeleteFilesRecursively"
        };
        /// <summary>
        /// Result of the current comparison, keyed by field name; only fields with at least one
        /// recorded difference get an entry.
        /// </summary>
        private Dictionary<string, List<DifferenceDetails>> versionInfoDifferences;
        /// <summary>
        /// Split lines of the field now being compared in the first version; CompareContent sets
        /// this pair before ShouldCompare and GetComparisonResult run, and those methods read the
        /// fields instead of taking parameters.
        /// </summary>
        private string[] splittedFieldValuesOfVersion1;
        private string[] splittedFieldValuesOfVersion2;
        /// <summary>
        /// Ini data of each loaded version, read for predefined settings and for the configuration
        /// file state check.
        /// </summary>
        private IniFile iniFile1;
        private IniFile iniFile2;
        /// <summary>
        /// Text shown for an empty condition list, and matched exactly when deciding whether one
        /// side really has conditions configured.
        /// </summary>
        private const string ConditionNotConfigured = "No conditions are configured";

        /// <summary>
        /// Built once for the type: the search fields plus Comments, which comes from
        /// CompareVersions adding the comments text to the field values rather than from the
        /// search.
        /// </summary>
        private static List<string> AllPersonalizationFields = GetAllPersonalizationFields();

        /// <summary>
        /// Each version's file lives in configFileVersioningPath under its numeric fileIndex as the
        /// file name. binarySettings is the list of defined setting keys, or null when no manager
        /// or no definitions are given, and the same list is passed to both loads. Every call
        /// starts a new result dictionary.
        /// </summary>
        public Dictionary<string, List<DifferenceDetails>> CompareVersions(string configFileVersioningPath, VersionInfo versionInfo1,
            VersionInfo versionInfo2, Manager binarySettingsManager = null)
        {
            versionInfoDifferences = new Dictionary<string, List<DifferenceDetails>>();
            var binarySettings = binarySettingsManager == null || binarySettingsManager.DefinedSettings == null
                ? null
                : new List<string>(binarySettingsManager.DefinedSettings.Keys);

            // The ini data and search values are read from each search object only after its file
            // has been loaded.
            PersonalizationSearch config1 = new PersonalizationSearch(null);
            config1.LoadConfigFile(Path.Combine(configFileVersioningPath, versionInfo1.fileIndex.ToString()), binarySettings);
            iniFile1 = config1.GetIniFile();
            PersonalizationSearch config2 = new PersonalizationSearch(null);
            config2.LoadConfigFile(Path.Combine(configFileVersioningPath, versionInfo2.fileIndex.ToString()), binarySettings);
            iniFile2 = config2.GetIniFile();

            Dictionary<string, string> fieldValues1 = config1.GetSearchValues();
            Dictionary<string, string> fieldValues2 = config2.GetSearchValues();

            // Comments are loaded only when the two versions point to different comment files;
            // when they share one, neither dictionary has a Comments key, both sides split to
            // empty arrays, and the field reports no change.
            if (versionInfo1.commentFileIndex != versionInfo2.commentFileIndex)
            {
                fieldValues1.Add("Comments", VersionComparerUtilities.GetComments(configFileVersioningPath, versionInfo1.commentFileIndex));
                fieldValues2.Add("Comments", VersionComparerUtilities.GetComments(configFileVersioningPath, versionInfo2.commentFileIndex));
            }

            CompareContent(fieldValues1, fieldValues2, versionInfo1, versionInfo2, binarySettingsManager);

            return versionInfoDifferences;
        }

        /// <summary>
        /// Fields are processed in AllPersonalizationFields order. A field missing from one version
        /// counts as an empty list there, so a field present on only one side shows all of its
        /// lines as added or removed.
        /// </summary>
        private void CompareContent(Dictionary<string, string> fieldValues1, Dictionary<string, string> fieldValues2,
            VersionInfo versionInfo1, VersionInfo versionInfo2, Manager binarySettingsManager = null)
        {
            foreach (var personalizationField in AllPersonalizationFields)
            {
                splittedFieldValuesOfVersion1 = fieldValues1.ContainsKey(personalizationField) ? VersionComparerUtilities.Split(fieldValues1[personalizationField], personalizationField) : new string[] { };
                splittedFieldValuesOfVersion2 = fieldValues2.ContainsKey(personalizationField) ? VersionComparerUtilities.Split(fieldValues2[personalizationField], personalizationField) : new string[] { };

                // Both split arrays must be assigned before this call, because ShouldCompare and
                // GetComparisonResult read them from the shared fields.
                if (ShouldCompare(personalizationField, versionInfo1, versionInfo2))
                {
                    var comparisonDifferences = GetComparisonResult(personalizationField, versionInfo1, versionInfo2);
                    if (comparisonDifferences.Count > 0)
                    {
                        // An empty result list is not stored, for example when a change passed
                        // ShouldCompare but every detail entry was filtered out.
                        versionInfoDifferences[personalizationField] = comparisonDifferences;
                    }
                }
            }

            // The file state check runs after all fields and does not depend on them; it needs the
            // manager, so without one no state entry is made.
            if (HasConfigurationFileStateChanged(out var configurationStateV1, out var configurationStateV2, binarySettingsManager))
            {
                var configurationStateDifferenceDetails = new DifferenceDetails(
                    SearchOrchestrator.SearchFieldConfigurationFileState,
                    new List<string> { configurationStateV1 },
                    new List<string> { configurationStateV2 });

                // The state key may already hold differences if it is also one of the search
                // fields, so the new entry is appended to that list rather than replacing it.
                if (!versionInfoDifferences.TryGetValue(SearchOrchestrator.SearchFieldConfigurationFileState,
                        out var differenceDetailsList))
                {
                    differenceDetailsList = new List<DifferenceDetails>();
                    versionInfoDifferences[SearchOrchestrator.SearchFieldConfigurationFileState] = differenceDetailsList;
                }

                differenceDetailsList.Add(configurationStateDifferenceDetails);
            }
        }

        /// <summary>
        /// Reports a change only when exactly one of the two files counts as outdated. It returns
        /// false and leaves both out values null when an ini file or the manager is missing, when
        /// either status is None or NoBuiltInReference, or when both sides agree. Example: status1
        /// OldSkool with status2 any status outside OldSkool, BinaryOutdated, None and
        /// NoBuiltInReference gives V1 outdated and V2 upgraded.
        /// </summary>
        private bool HasConfigurationFileStateChanged(out string configurationStateV1, out string configurationStateV2,
            Manager binarySettingsManager)
        {
            configurationStateV1 = null;
            configurationStateV2 = null;

            if (iniFile1 == null || iniFile2 == null || binarySettingsManager == null)
            {
                return false;
            }

            OutdatedSettingsStatus status1 =
                BinarySettings.Utilities.GetOutdatedSettingsStatus(iniFile1, binarySettingsManager.NeedUpgrade);
            OutdatedSettingsStatus status2 =
                BinarySettings.Utilities.GetOutdatedSettingsStatus(iniFile2, binarySettingsManager.NeedUpgrade);

            // Either of these statuses on either side ends the check with no reported change.
            if (status1 == OutdatedSettingsStatus.None || status1 == OutdatedSettingsStatus.NoBuiltInReference ||
                status2 == OutdatedSettingsStatus.None || status2 == OutdatedSettingsStatus.NoBuiltInReference)
            {
                return false;
            }

            // OldSkool and BinaryOutdated both count as outdated; any other status that reaches
            // this point counts as upgraded.
            var isConfigurationOutdated1 = status1 == OutdatedSettingsStatus.OldSkool ||
                                           status1 == OutdatedSettingsStatus.BinaryOutdated;

            var isConfigurationOutdated2 = status2 == OutdatedSettingsStatus.OldSkool ||
                                           status2 == OutdatedSettingsStatus.BinaryOutdated;

            if (isConfigurationOutdated1 == isConfigurationOutdated2)
            {
                return false;
            }

            configurationStateV1 = isConfigurationOutdated1
                ? "Configuration file is outdated"
                : "Configuration file is upgraded";

            configurationStateV2 = isConfigurationOutdated2
                ? "Configuration file is outdated"
                : "Configuration file is upgraded";

            return true;
        }

        private static List<string> GetAllPersonalizationFields()
        {
            // Fields are compared in the order GetSearchFields returns them, with Comments last.
            var personalizationFields = PersonalizationSearch.GetSearchFields().ToList();
            personalizationFields.Add("Comments");
            return personalizationFields;
        }

        /// <summary>
        /// Starts from an ordered, element-by-element comparison of the split lines, so the same
        /// lines in a different order count as a change.
        /// </summary>
        private bool ShouldCompare(string fieldName, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            bool shouldCompare = !splittedFieldValuesOfVersion1.SequenceEqual(splittedFieldValuesOfVersion2);
            // Identical lines can still hide changed content for these two fields, so their
            // per-version settings from VersionInfo are compared as well.
            if (!shouldCompare && fieldName == "Predefined Settings")
            {
                shouldCompare = VersionComparerUtilities.AreSettingsDifferent(versionInfo1.predefinedSettings, versionInfo2.predefinedSettings);
            }
            else if (!shouldCompare && fieldName == "User Environment")
            {
                shouldCompare = VersionComparerUtilities.AreSettingsDifferent(versionInfo1.userEnvSettings, versionInfo2.userEnvSettings);
            }
            // If condition for a field is nor configured but a blank lin is appended 
            // in the ini file for that field, then Split method splits it as a blank line therefore
            // splittedFieldValuesOfVersion1.SequenceEqual(splittedFieldValuesOfVersion2) returns false.
            // Hence needs to check that condition is configured or not.
            else if (shouldCompare && fieldName == "Conditions")
            {
                // Example: an empty array against {"No conditions are configured"} counts as
                // unchanged, while an empty array against any other single line still compares.
                // The [0] index is reached only on the non-empty side, because unequal sequences
                // with one empty side mean the other side has at least one line.
                if (((splittedFieldValuesOfVersion1.Length == 0) && (splittedFieldValuesOfVersion2[0] == ConditionNotConfigured))
                || ((splittedFieldValuesOfVersion2.Length == 0) && (splittedFieldValuesOfVersion1[0] == ConditionNotConfigured)))
                {
                    shouldCompare = false;
                }
            }


            return shouldCompare;
        }

        /// <summary>
        /// Chooses a routine by field name, and each routine builds detail entries from the shared
        /// split lines; any name not listed here gets a plain line-by-line DifferenceDetails. The
        /// returned list can be empty.
        /// </summary>
        private List<DifferenceDetails> GetComparisonResult(string fieldName, VersionInfo versionInfo1, VersionInfo versionInfo2)
        {
            List<DifferenceDetails> differenceDetailsList = new List<DifferenceDetails>();
            if (fieldName == "Predefined Settings")
            {
                // Predefined settings come from the ini data rather than from the split lines,
                // joined with each version's stored zip details.
                var predefinedSettingsWithDetails1 = VersionComparerUtilities.GetPredefinedSettingsWithZipDetails(iniFile1.PredefinedSettings, versionInfo1.predefinedSettings);
                var predefinedSettingsWithDetails2 = VersionComparerUtilities.GetPredefinedSettingsWithZipDetails(iniFile2.PredefinedSettings, versionInfo2.predefinedSettings);
                ComparePredefinedSettings(predefinedSettingsWithDetails1, predefinedSettingsWithDetails2, differenceDetailsList);
            }

            else if (fieldName == "DirectFlex")
            {
                GetDirectFlexSettings(differenceDetailsList);
            }

            else if (fieldName == "User Environment")
            {
                // User environment entries are built from the split lines joined with each
                // version's stored user environment settings.
                var userEnvSettingsWithDetails1 = VersionComparerUtilities.GetUserEnvSettingsWithZipDetails(splittedFieldValuesOfVersion1, versionInfo1.userEnvSettings);
                var userEnvSettingsWithDetails2 = VersionComparerUtilities.GetUserEnvSettingsWithZipDetails(splittedFieldValuesOfVersion2, versionInfo2.userEnvSettings);
                CompareUserEnvSettings(userEnvSettingsWithDetails1, userEnvSettingsWithDetails2, differenceDetailsList);
            }

            else if (fieldName == "Advanced")
            {
                // skipped changes need to be managed seperately because each settings
                // start with Skip, we will remove that word
                var differenceDetails = new DifferenceDetails(fieldName,
                    splittedFieldValuesOfVersion1.Select(x => x.Replace("Skip: ", "")),
                    splittedFieldValuesOfVersion2.Select(x => x.Replace("Skip: ", "")));

                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }

            else if (fieldName == "Conditions")
            {
                GetConditionsDetails(differenceDetailsList);
            }
            // all other settings can use a common comparison method
            else
            {
                var differenceDetails = new DifferenceDetails(fieldName, splittedFieldValuesOfVersion1, splittedFieldValuesOfVersion2);
                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }

            return differenceDetailsList;
        }

        /// <summary>
        /// Drops entries with nothing to show. An entry is kept when either side has at least one
        /// value or when nested condition details are attached.
        /// </summary>
        private void AddDifferenceDetails(DifferenceDetails differenceDetails, List<DifferenceDetails> differenceDetailsList)
        {
            if (differenceDetails.value1.Count > 0 || differenceDetails.value2.Count > 0 || differenceDetails.nestedDifferenceDetails != null)
            {
                differenceDetailsList.Add(differenceDetails);
            }
        }

        /// <summary>
        /// Pairs settings by list position, not by name, and labels each pair with the first
        /// version's order number. Each differing attribute adds a matching line to both sides, so
        /// value1 and value2 stay aligned row by row. An entry is kept only if some attribute or
        /// the conditions differ, which AddConditions checks before adding it.
        /// </summary>
        private void ComparePredefinedSettings(List<PredefinedSettings> predefinedSettingsWithDetails1, List<PredefinedSettings> predefinedSettingsWithDetails2, List<DifferenceDetails> differenceDetailsList)
        {
            int predefinedSettingsCount1 = predefinedSettingsWithDetails1.Count;
            int predefinedSettingsCount2 = predefinedSettingsWithDetails2.Count;
            int minLength = Math.Min(predefinedSettingsCount1, predefinedSettingsCount2);

            for (int i = 0; i < minLength; i++)
            {
                var predefinedSetting1 = predefinedSettingsWithDetails1[i];
                var predefinedSetting2 = predefinedSettingsWithDetails2[i];
                var predefinedSettingNumber = "Predefined Setting #" + predefinedSetting1.order.ToString();

                var differenceDetails = new DifferenceDetails(predefinedSettingNumber, null, null);

                if (predefinedSetting1.name != predefinedSetting2.name)
                {
                    differenceDetails.value1.Add("Name: " + predefinedSetting1.name);
                    differenceDetails.value2.Add("Name: " + predefinedSetting2.name);
                }

                if (predefinedSetting1.type != predefinedSetting2.type)
                {
                    differenceDetails.value1.Add("Setting Type: " + predefinedSetting1.type);
                    differenceDetails.value2.Add("Setting Type: " + predefinedSetting2.type);
                }

                if (predefinedSetting1.label != predefinedSetting2.label)
                {
                    differenceDetails.value1.Add("Label: " + predefinedSetting1.label);
                    differenceDetails.value2.Add("Label: " + predefinedSetting2.label);
                }

                if (predefinedSetting1.state != predefinedSetting2.state)
                {
                    differenceDetails.value1.Add("State: " + predefinedSetting1.state);
                    differenceDetails.value2.Add("State: " + predefinedSetting2.state);
                }

                // A different zip index on either part marks the stored configuration as changed.
                // The first side gets an empty line so that it stays aligned with the message on
                // the second side.
                if ((predefinedSetting1.zipFileIndexI1 != predefinedSetting2.zipFileIndexI1) ||
                    (predefinedSetting1.zipFileIndexI2 != predefinedSetting2.zipFileIndexI2))
                {
                    differenceDetails.value1.Add(string.Empty);
                    differenceDetails.value2.Add("Predefined setting configuration: has changed");
                }

                AddConditions(differenceDetails, differenceDetailsList, predefinedSetting1.conditions, predefinedSetting2.conditions);
            }

            // If count are not same then append the next differences in the below method
            if (predefinedSettingsCount1 > predefinedSettingsCount2)
            {
                // Example: 5 settings against 3 gives minLength 3, so the settings at positions 3
                // and 4 of the first list are reported as present only in the first version.
                AddRemainingSettingsInDifferences(minLength, predefinedSettingsWithDetails1, differenceDetailsList);
            }
            else if (predefinedSettingsCount2 > predefinedSettingsCount1)
            {
                AddRemainingSettingsInDifferences(minLength, predefinedSettingsWithDetails2, differenceDetailsList, false);
            }
        }

        // difference will be appended based on conditions
        // if (predefinedSettingsWithDetails > minLength) then difference will be appended in the Value1 of differenceDetails
        // Value2 will be ""
        // Otherwise difference will be appended in the Value2 of differenceDetails
        // Value1 will be ""
        private void AddRemainingSettingsInDifferences(int minLength, List<PredefinedSettings> predefinedSettingsWithDetails, List<DifferenceDetails> differenceDetailsList, bool isFirstBigger = true)
        {
            // Each remaining setting becomes its own entry, with name, type, label and state on
            // its side and the not-present text on the other. Its conditions go on the same side,
            // so AddConditions takes its one-sided path.
            for (int i = minLength; i < predefinedSettingsWithDetails.Count; i++)
            {
                PredefinedSettings predefinedSetting = predefinedSettingsWithDetails[i];
                var predefinedSettingDetails = new List<string> { "Name: " + predefinedSetting.name, "Type: " + predefinedSetting.type, "Label: " + predefinedSetting.label, "State: " + predefinedSetting.state };
                DifferenceDetails differenceDetails;
                if (isFirstBigger)
                {
                    differenceDetails = new DifferenceDetails("Predefined Setting #" + predefinedSetting.order.ToString(), predefinedSettingDetails, new List<string> { "Not present in this version" });
                    AddConditions(differenceDetails, differenceDetailsList, predefinedSetting.conditions);
                }
                else
                {
                    differenceDetails = new DifferenceDetails("Predefined Setting #" + predefinedSetting.order.ToString(), new List<string> { "Not present in this version" }, predefinedSettingDetails);
                    AddConditions(differenceDetails, differenceDetailsList, null, predefinedSetting.conditions);
                }
            }
        }

        /// <summary>
        /// Matches user environment settings by key. For keys found in both versions, each side
        /// lists only the fields the other side lacks; this uses set difference, so duplicate field
        /// lines collapse and order follows the side being listed. Keys found in only one version
        /// are listed in full against the not-present text.
        /// </summary>
        private void CompareUserEnvSettings(
            Dictionary<string, UserEnvSettings> userEnvSettingsWithDetails1,
            Dictionary<string, UserEnvSettings> userEnvSettingsWithDetails2,
            List<DifferenceDetails> differenceDetailsList)
        {
            var commonKeys = userEnvSettingsWithDetails1.Keys.Intersect(userEnvSettingsWithDetails2.Keys);

            foreach (var key in commonKeys)
            {
                var differenceDetails = new DifferenceDetails(key,
                    userEnvSettingsWithDetails1[key].fields.Except(userEnvSettingsWithDetails2[key].fields),
                    userEnvSettingsWithDetails2[key].fields.Except(userEnvSettingsWithDetails1[key].fields));

                // Example: fields {"Path: a", "Zip Index: 3"} against {"Path: a", "Zip Index: 5"}
                // leave ["Zip Index: 3"] and ["Zip Index: 5"]; this call turns them into an empty
                // line and "Setting configuration: has changed".
                ReplaceZipIndexWithComparisonResult(differenceDetails);
                AddConditions(differenceDetails, differenceDetailsList, userEnvSettingsWithDetails1[key].conditions, userEnvSettingsWithDetails2[key].conditions);
            }

            // Except against commonKeys leaves the keys that exist only in the first version.
            var keysOfVersion1 = userEnvSettingsWithDetails1.Keys.Except(commonKeys);
            foreach (var key in keysOfVersion1)
            {
                var differenceDetails = new DifferenceDetails(key, userEnvSettingsWithDetails1[key].fields, new List<string> { "Not present in this version" });
                // A zip index line has no counterpart here, so it is removed from the one
                // populated side.
                ReplaceZipIndexWithComparisonResult(differenceDetails, 1);

                AddConditions(differenceDetails, differenceDetailsList, userEnvSettingsWithDetails1[key].conditions);
            }

            var keysOfVersion2 = userEnvSettingsWithDetails2.Keys.Except(commonKeys);
            foreach (var key in keysOfVersion2)
            {
                var differenceDetails = new DifferenceDetails(key, new List<string> { "Not present in this version" }, userEnvSettingsWithDetails2[key].fields);
                ReplaceZipIndexWithComparisonResult(differenceDetails, 2);
                AddConditions(differenceDetails, differenceDetailsList, null, userEnvSettingsWithDetails2[key].conditions);
            }
        }

        /// <summary>
        /// Attaches a nested Conditions entry when conditions differ, then adds the entry through
        /// AddDifferenceDetails, so callers use it as their final step. When both lists are given,
        /// any difference in order or content is shown, and an empty list is shown as the
        /// not-configured text. When one list is null, the other is shown only if it is non-empty
        /// and its first entry is not that text.
        /// </summary>
        private void AddConditions(DifferenceDetails differenceDetails, List<DifferenceDetails> differenceDetailsList, IList<string> conditions1 = null, IList<string> conditions2 = null)
        {
            if (conditions1 != null && conditions2 != null)
            {
                if (!conditions1.SequenceEqual(conditions2))
                {
                    differenceDetails.nestedDifferenceDetails =
                        new DifferenceDetails("Conditions", conditions1.Count == 0 ? new List<string> { ConditionNotConfigured } : conditions1,
                                                                conditions2.Count == 0 ? new List<string> { ConditionNotConfigured } : conditions2);
                }
            }
            else
            {
                if ((conditions1 != null) && (conditions1.Count != 0) && (conditions1[0] != ConditionNotConfigured)
                     && conditions2 == null)
                {
                    differenceDetails.nestedDifferenceDetails = new DifferenceDetails("Conditions", conditions1, null);
                }

                else if ((conditions2 != null) && (conditions2.Count != 0) && (conditions2[0] != ConditionNotConfigured)
                    && conditions1 == null)
                {
                    differenceDetails.nestedDifferenceDetails = new DifferenceDetails("Conditions", null, conditions2);
                }
            }

            // Runs even when conditions match, so entries with attribute differences are still
            // kept.
            AddDifferenceDetails(differenceDetails, differenceDetailsList);
        }

        /// <summary>
        /// With no flag, zip index lines on the first side are blanked and those on the second side
        /// are replaced by a change message, each keeping its position. Flag 1 removes them from
        /// the first side; any other value removes them from the second.
        /// </summary>
        private void ReplaceZipIndexWithComparisonResult(DifferenceDetails differenceDetails, int? valueFlag = null)
        {
            if (valueFlag == null)
            {
                // The Select index parameter, named value here, is the line's position; ToList
                // collects the matches before any write goes into the same list.
                differenceDetails.value1.Select((detailName, value) => new { detailName, value })
                            .Where(x => x.detailName.StartsWith("Zip Index:")).ToList()
                            .ForEach(x =>
                            {
                                differenceDetails.value1[x.value] = string.Empty;
                            });

                differenceDetails.value2.Select((detailName, value) => new { detailName, value })
                            .Where(x => x.detailName.StartsWith("Zip Index:")).ToList()
                            .ForEach(x =>
                            {
                                differenceDetails.value2[x.value] = "Setting configuration: has changed";
                            });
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
        /// Splits the single DirectFlex field into usage lines and executable lines, and reports
        /// each group as a separate entry.
        /// </summary>
        private void GetDirectFlexSettings(List<DifferenceDetails> differenceDetailsList)
        {
            // In DirectFlex section DirectFlex usage settings and executables are
            // saved in a single ini field so we need to find them seperately
            // DirectFlex executables settings start with DirectFlex executable:
            var splittedFieldValuesOfVersion1DirectFlexExec = splittedFieldValuesOfVersion1.Where(x => x.StartsWith("DirectFlex executable:"));
            // Both queries are deferred and are evaluated again by Except, SequenceEqual and the
            // executable entry below; the underlying arrays don't change within this method.
            var splittedFieldValuesOfVersion2DirectFlexExec = splittedFieldValuesOfVersion2.Where(x => x.StartsWith("DirectFlex executable:"));

            // remove directflex usage settings (they start with Application Virtualization:)
            var differenceDetails = new DifferenceDetails("DirectFlex",
                splittedFieldValuesOfVersion1.Except(splittedFieldValuesOfVersion1DirectFlexExec).Select(x => x.Replace("Application Virtualization: ", "")),
                splittedFieldValuesOfVersion2.Except(splittedFieldValuesOfVersion2DirectFlexExec).Select(x => x.Replace("Application Virtualization: ", "")));

            // The usage entry comes first and is kept only if either side has usage lines. Except
            // is a set difference, so repeated usage lines collapse into one.
            AddDifferenceDetails(differenceDetails, differenceDetailsList);

            // If directflex executables are same then don't need to proceed
            // further as it does not have any further section
            if (splittedFieldValuesOfVersion1DirectFlexExec.SequenceEqual(splittedFieldValuesOfVersion2DirectFlexExec))
            {
                return;
            }

            // Other settings under AppV5 integration are not shown so
            // only directflex executables will be highlighted
            differenceDetails = new DifferenceDetails(
                   "DirectFlex Executables",
                    splittedFieldValuesOfVersion1DirectFlexExec.Select(x => x.Replace("DirectFlex executable: ", "")),
                    splittedFieldValuesOfVersion2DirectFlexExec.Select(x => x.Replace("DirectFlex executable: ", "")));

            AddDifferenceDetails(differenceDetails, differenceDetailsList);
        }

        /// <summary>
        /// Separates the When conditions match lines from the other condition lines. The match
        /// entry is recorded whenever either side has such a line, while the remaining lines are
        /// compared in order and recorded only when they differ.
        /// </summary>
        private void GetConditionsDetails(List<DifferenceDetails> differenceDetailsList)
        {
            // conditions will not contain multiple When conditions match
            var splittedFieldValuesOfVersion1ConditionWhenMatch = splittedFieldValuesOfVersion1.Where(x => x.StartsWith("When conditions match:"));
            var splittedFieldValuesOfVersion2ConditionWhenMatch = splittedFieldValuesOfVersion2.Where(x => x.StartsWith("When conditions match:"));

            var differenceDetails = new DifferenceDetails("WhenMatchedDetails",
                splittedFieldValuesOfVersion1ConditionWhenMatch,
                splittedFieldValuesOfVersion2ConditionWhenMatch);

            AddDifferenceDetails(differenceDetails, differenceDetailsList);

            // Except is set-based, so a condition line that appears more than once counts only
            // once in the comparison.
            var splittedFieldValuesOfVersion1Conditions = splittedFieldValuesOfVersion1.Except(splittedFieldValuesOfVersion1ConditionWhenMatch);
            var splittedFieldValuesOfVersion2Conditions = splittedFieldValuesOfVersion2.Except(splittedFieldValuesOfVersion2ConditionWhenMatch);

            // condition other than "When conditions match"
            if (!splittedFieldValuesOfVersion1Conditions.SequenceEqual(splittedFieldValuesOfVersion2Conditions))
            {
                differenceDetails = new DifferenceDetails("Conditions",
                splittedFieldValuesOfVersion1Conditions,
                splittedFieldValuesOfVersion2Conditions);

                AddDifferenceDetails(differenceDetails, differenceDetailsList);
            }
        }

        /// <summary>
        /// Groups raw lines into recognised sections and returns each section header followed by
        /// its sorted lines, with an empty line between sections. The field name Import/Export uses
        /// the import/export section list, and any other name uses the profile cleanup list. A null
        /// lines argument gives an empty list.
        /// </summary>
        public List<string> GetSectionWiseEffectiveContent(string fieldName, IEnumerable<string> lines)
        {
            var keyValuePairs = new SortedDictionary<string, HashSet<string>>();
            var result = new List<string>();

            string[] sectionList = fieldName == "Import/Export" ? ImportExportSections : ProfileCleanupSections;

            if (lines != null)
            {
                // Lines that come before any recognised header go into this bucket, and the bucket
                // is left out of the result.
                string section = "[AddedLinesWithoutSection]";
                foreach (var line in lines)
                {
                    var lineTrim = line.Trim();
                    // After trimming, lines starting with # and blank lines are dropped.
                    if (lineTrim.StartsWith("#") || String.IsNullOrEmpty(lineTrim))
                    {
                        continue;
                    }

                    var itemIsSection = lineTrim.StartsWith("[") && lineTrim.EndsWith("]");
                    // Example: "[DeleteFiles]" loses its first character to become "DeleteFiles]",
                    // then loses the character at its new last index, giving "DeleteFiles".
                    var itemName = itemIsSection ? lineTrim.Remove(0, 1).Remove(lineTrim.Length - 2, 1) : lineTrim;

                    // A bracketed line whose name is not in the section list stays in the current
                    // section as an ordinary line. A known header that appears again switches back
                    // to that section, so its lines merge.
                    if (itemIsSection && sectionList.Contains(itemName))
                    {
                        section = lineTrim;
                    }
                    else
                    {
                        if (!keyValuePairs.ContainsKey(section))
                        {
                            keyValuePairs[section] = new HashSet<string>();
                        }
                        // The HashSet keeps one copy of a line that is repeated within a section.
                        keyValuePairs[section].Add(lineTrim);
                    }
                }
            }

            // The SortedDictionary returns sections ordered by their bracketed header text, not by
            // their order in the section list or in the input.
            foreach (var kvp in keyValuePairs)
            {
                if (kvp.Key == "[AddedLinesWithoutSection]")
                {
                    continue;
                }

                result.Add(kvp.Key);

                result.AddRange(kvp.Value.OrderBy(x => x));
                // Comparing with the last key keeps an empty line from following the final
                // section.
                if (kvp.Key != keyValuePairs.Last().Key)
                {
                    result.Add("");
                }
            }
            return result;
        }

    }
}
