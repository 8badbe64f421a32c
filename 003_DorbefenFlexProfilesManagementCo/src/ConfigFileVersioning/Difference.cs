/*
 * Compares two stored versions of a config file and renders their differences side by side as RTF.
 * CompareConfigFileVersions reads the version metadata and sends .INI files to the personalization
 * comparer and all other files to the repository comparer. Each comparer returns section names
 * mapped to lists of DifferenceDetails. RenderContent then picks the header, indent, line
 * numbering and unchanged-line visibility for each entry, and CreateContent writes it into a
 * DiffDisplayGroup's left and right RTF targets. CreateContent recurses through nested details one
 * indent level deeper each time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using RtfDifference;
using DiffPlex;
using DiffPlex.DiffBuilder;
using DiffPlex.DiffBuilder.Model;
using System.Security.AccessControl;
using Renvivan.DEM.Changelog;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// One compared item: value1 and value2 hold its lines on the left and right sides, and
    /// nestedDifferenceDetails may chain a further item that is rendered beneath it.
    /// </summary>
    public class DifferenceDetails
    {
        public string name;
        public List<string> value1;
        public List<string> value2;
        public DifferenceDetails nestedDifferenceDetails;

        /// <summary>
        /// Both inputs are copied into new lists. A null input gives an empty list, so value1 and
        /// value2 are never null after construction.
        /// </summary>
        public DifferenceDetails(string name, IEnumerable<string> value1 = null, IEnumerable<string> value2 = null)
        {
            this.name = name;
            this.value1 = new List<string>();
            this.value2 = new List<string>();
            
            if (value1 != null)
            {
                this.value1.AddRange(value1); 
            }
            
            if (value2 != null)
            {
                this.value2.AddRange(value2);
            }
        }
    }


    public class VersionComparerManager
    {
        /// <summary>
        /// version1 is treated as the current side and version2 as the previous one. Both must be
        /// keys in the metadata's versionInfoCollection, otherwise the dictionary indexer throws.
        /// </summary>
        public static Dictionary<string, List<DifferenceDetails>> CompareConfigFileVersions(string rootPath, string configFile, int version1, int version2, BinarySettings.Manager binarySettingsManager = null)
        {
            // isCreate is false, so a missing versioning folder is not created when comparing.
            string configVersioningPath = FileVersionHelper.GetVersioningPath(rootPath, configFile, false);

            string metadataFile = Path.Combine(configVersioningPath, FileVersionHelper.MetadataFileName);

            var metadata = FileVersionHelper.ReadMetadataFile(metadataFile);

            VersionInfo currentVersionInfo = metadata.versionInfoCollection[version1];
            VersionInfo previousVersionInfo = metadata.versionInfoCollection[version2];

            // The extension test ignores case, so ".ini" and ".Ini" also take the personalization
            // path.
            if (Path.GetExtension(configFile).Equals(".INI", StringComparison.OrdinalIgnoreCase))
            {
                var comparerForPersonalization = new VersionComparerForPersonalization();
                return comparerForPersonalization.CompareVersions(configVersioningPath, currentVersionInfo, previousVersionInfo, binarySettingsManager);
            }
            else
            {
                var comparerForFlexRepository = new VersionComparerForFlexRepository();
                return comparerForFlexRepository.CompareVersions(configVersioningPath, VersionComparerUtilities.GetSettingType(rootPath, configFile), currentVersionInfo, previousVersionInfo);
            }
        }

        /// <summary>
        /// Both sides pass through the section-wise effective-content filter under the same name.
        /// The new object leaves nestedDifferenceDetails unset, so any nested detail is not carried
        /// over.
        /// </summary>
        public static DifferenceDetails GetEffectiveContent(DifferenceDetails differenceDetails)
        {
            var comparerForPersonalization = new VersionComparerForPersonalization();
            return new DifferenceDetails(differenceDetails.name, comparerForPersonalization.GetSectionWiseEffectiveContent(differenceDetails.name, differenceDetails.value1),
                comparerForPersonalization.GetSectionWiseEffectiveContent(differenceDetails.name, differenceDetails.value2));
        }

        /// <summary>
        /// Reads the static VersionComparerUtilities.SettingType, so its value at the time of the
        /// call decides the environment-setting layout. The "Comments" key is excluded from that
        /// layout.
        /// </summary>
        public static void RenderContent(string key, DifferenceDetails differenceDetails, DiffDisplayGroup diffDisplayGroup)
        {
            string header = string.Empty;
            bool showLineNumbers = false;
            bool showUnchanged = true;
            int indent = 0;
            bool isEnvironmentSetting = key != "Comments" && (VersionComparerUtilities.SettingType == "NoAD Mode Configuration" || VersionComparerUtilities.SettingType == "Computer Environment Configuration");

            // Example: key "Predefined Settings" with name "Foo" gives header "Foo:" and indent 1.
            // CreateContent then writes "Foo:" alone at indent 0 and the values at indent 1.
            if (key == "Predefined Settings" || key == "User Environment" || differenceDetails.name == "Policy settings" || differenceDetails.name == "Hide drives")
            {
                header = differenceDetails.name + ":";
                indent = 1;
            }
            else if (VersionComparerUtilities.IsEnvironmentSetting(key) || key == "General Settings" || differenceDetails.name == "DirectFlex Executables" || isEnvironmentSetting)
            {
                header = differenceDetails.name;

                if (VersionComparerForFlexRepository.NestedHorizonSmartPolicyFields.Contains(differenceDetails.name + ": ") || isEnvironmentSetting)
                {
                    header += ":";                  
                    indent = 1;
                    showUnchanged = false;
                }
                else if (VersionComparerUtilities.FieldsWithExecutables.Contains(differenceDetails.name))
                {
                    header += ":";
                    indent = 1;
                    showLineNumbers = true;
                }
                else
                {
                    // A trailing space keeps the header on the same line as the first value,
                    // because indent stays 0 and CreateContent prefixes the header to the content.
                    header += ": ";
                    showUnchanged = false;
                }
            }
            else if (differenceDetails.name == "Backups" || differenceDetails.name == "Advanced" || differenceDetails.name == "Information" || differenceDetails.name == "DirectFlex" || differenceDetails.name == "WhenMatchedDetails" || differenceDetails.name == "Configuration File State")
            {
                showUnchanged = false;
            }
            else
            {
                // This is the default for names not matched above: line numbers on, unchanged
                // lines shown.
                showLineNumbers = true;
            }
                
            CreateContent(key, diffDisplayGroup, header, differenceDetails, indent, showLineNumbers, showUnchanged);
        }

        /// <summary>
        /// displayHeader blanks the separate header line on one side only. It matters only when
        /// indent &gt; 0, which holds for every recursive call.
        /// </summary>
        private static void CreateContent(string key, DiffDisplayGroup diffDisplayGroup, string header, DifferenceDetails differenceDetails, int indent, bool showLineNumbers, bool showUnchanged, DisplayHeader displayHeader = DisplayHeader.Both)
        {
            if (indent > 0)
            {
                // The header is written once at the outer level (indent - 1). It is then cleared
                // so it is not repeated in front of the values.
                RtfDiff.Render(diffDisplayGroup.RtfLeft, displayHeader == DisplayHeader.Left ? string.Empty : header, diffDisplayGroup.RtfRight, displayHeader == DisplayHeader.Right ? string.Empty : header, indent - 1, false, true, false);
                header = string.Empty;
            }

            if (key == "File Type Associations" || key == "Shortcuts")
            {
                if (differenceDetails.name == "Icon path")
                {
                    // Reads element 0 of both sides, so each side must hold at least one line
                    // here. If either icon path is empty, the two texts are shown without a line
                    // diff.
                    if (differenceDetails.value1[0] == string.Empty || differenceDetails.value2[0] == string.Empty)
                    {
                        RtfDiff.RenderTextWithoutDiffPlex(diffDisplayGroup.RtfLeft, diffDisplayGroup.RtfRight, header, differenceDetails.value1[0], differenceDetails.value2[0]);
                        return;
                    }
                }
            }

            // With indent 0 the header prefixes the first line, for example "Name: value".
            string content1 = header + string.Join(Environment.NewLine, differenceDetails.value1.ToArray());
            string content2 = header + string.Join(Environment.NewLine, differenceDetails.value2.ToArray());

            RtfDiff.Render(diffDisplayGroup.RtfLeft, content1, diffDisplayGroup.RtfRight, content2, indent, showLineNumbers, showUnchanged, differenceDetails.name == "Policy settings");

            if (differenceDetails.nestedDifferenceDetails != null)
            {
                header = differenceDetails.nestedDifferenceDetails.name + ":";
                indent = indent + 1;
                // The nested item always shows line numbers and unchanged lines. Its header is
                // hidden on a side whose parent holds only the "Not present in this version"
                // marker.
                CreateContent(key, diffDisplayGroup, header, differenceDetails.nestedDifferenceDetails, indent, true, true, GetConditionHeaderFlag(differenceDetails));
            }
            else if (key == "Predefined Settings" || key == "User Environment")
            {
                // Only the deepest item in a nested chain adds the trailing break, because the
                // same key is passed down on each recursion.
                RtfDiff.AddLineBreak(diffDisplayGroup.RtfLeft, diffDisplayGroup.RtfRight);
            }
        }

        /// <summary>
        /// Checks the left side first. If both sides hold only the marker, the result is Left.
        /// </summary>
        private static DisplayHeader GetConditionHeaderFlag(DifferenceDetails differenceDetails)
        {
            if (differenceDetails.value1.Count == 1 && differenceDetails.value1[0] == "Not present in this version")
            {
                return DisplayHeader.Left;
            }
            else if (differenceDetails.value2.Count == 1 && differenceDetails.value2[0] == "Not present in this version")
            {
                return DisplayHeader.Right;
            }

            return DisplayHeader.Both;
        }

        public static string GetSectionNameToDisplay(string sectionName)
        {
            // Appends " Settings" to environment-setting section names, except the three listed
            // names, which are returned unchanged.
            if (VersionComparerUtilities.IsEnvironmentSetting(sectionName) && sectionName != "ADMX-based Settings" && sectionName != "ADMX-based Computer Settings" && sectionName != "Registry Settings")
            {
                sectionName += " Settings";
            }
            return sectionName;
        }

        private enum DisplayHeader
        {
            Both,
            Left,
            Right
        }
    }
}
