/*
 * Helpers for the UEM settings XML files kept in a folder. ReadFolder loads each *.xml file, picks
 * one element by the caller's XPath and builds a list item per file from its label, tag, subType
 * and disabled attributes. When the display settings ask for it, the item also gets rendered
 * conditions and the text of a matching .comments file. While reading, it can collect the distinct
 * non-empty values of chosen attributes into a map. EnableDisable switches a file's disabled
 * attribute, logs the change, saves the file and can record a version, and GetRootElementName maps
 * a setting type to its root element name.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Panes;
using Dorbefen.FlexProfiles.ManagementConsole.Search;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    internal static class SettingsFile
    {
        /// <summary>
        /// A missing folder gives an empty list, and failing to list the folder shows an error and
        /// also gives an empty list. A file that cannot be loaded is skipped silently. A file whose
        /// XPath matches nothing still gets an item carrying only its name.
        /// </summary>
        internal static IList<InfoPane.ListItem> ReadFolder(string folder, string xpath, Dictionary<string, List<string>> valueMap, params string[] attributes)
        {
            List<InfoPane.ListItem> items = new List<InfoPane.ListItem>();
            bool showConditions = MainForm.Settings.ShowConditions;
            bool showComments = MainForm.Settings.ShowComments;
            if (Directory.Exists(folder))
            {
                try
                {
                    foreach (string file in Directory.GetFiles(folder, "*.xml"))
                    {
                        try
                        {
                            // With no resolver, external DTDs and entities referenced by the file
                            // are not loaded.
                            var settingDocument = new XmlDocument() { XmlResolver = null };
                            settingDocument.Load(file);
                            XmlElement setting = settingDocument.SelectSingleNode(xpath) as XmlElement;
                            string label = string.Empty;
                            string tag = string.Empty;
                            string subType = string.Empty;
                            bool disabled = false;
                            string conditions = string.Empty;
                            string comments = string.Empty;
                            if (setting != null)
                            {
                                label = setting.GetAttribute("label");
                                tag = setting.GetAttribute("tag");
                                subType = setting.GetAttribute("subType");
                                // Only the exact value "1" counts as disabled.
                                disabled = setting.GetAttribute("disabled") == "1";
                                conditions = showConditions ? ReadConditions(settingDocument) : string.Empty;
                                // The comments come from a file with the same base name, for
                                // example App.xml is paired with App.comments.
                                comments = showComments ? ReadComments(Path.ChangeExtension(file, ".comments")) : string.Empty;
                                // The map always collects "tag" in addition to the attributes the
                                // caller requests.
                                if (valueMap != null)
                                {
                                    AddAttributeToMap(valueMap, "tag", tag);
                                    foreach (string attribute in attributes)
                                    {
                                        AddAttributeToMap(valueMap, attribute, setting.GetAttribute(attribute));
                                    }
                                }
                            }
                            items.Add(new InfoPane.ListItem()
                            {
                                Name = Path.GetFileNameWithoutExtension(file),
                                Label = label,
                                Tag = tag,
                                SubType = subType,
                                Disabled = disabled,
                                Conditions = conditions,
                                Comments = comments
                            });
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Error reading folder {folder}:\r\n\r\n{ex.Message}", "Error reading folder", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return items;
        }

        private static string ReadConditions(XmlDocument doc)
        {
            // Conditions are looked for under userEnvironmentSettings first, then as the
            // document's root element; if neither is found the result is empty.
            if (!(doc.SelectSingleNode("/userEnvironmentSettings/conditions") is XmlElement condEle))
            {
                if (!(doc.SelectSingleNode("/conditions") is XmlElement condRootEle))
                {
                    return string.Empty;
                }
                condEle = condRootEle;
            }
            return ConditionsRenderer.Render(condEle).Trim();
        }

        /// <summary>
        /// A .comments file that fails to load throws to the per-file catch in ReadFolder, which
        /// drops that whole item.
        /// </summary>
        private static string ReadComments(string commentsFile)
        {
            if (File.Exists(commentsFile))
            {
                var commentDocument = new XmlDocument() { XmlResolver = null };
                commentDocument.Load(commentsFile);
                return commentDocument.DocumentElement.InnerText;
            }
            return string.Empty;
        }

        /// <summary>
        /// Empty values are ignored, and each value is kept once per attribute in first-seen order;
        /// tags "A", "B", "A" give the list A, B.
        /// </summary>
        private static void AddAttributeToMap(Dictionary<string, List<string>> valueMap, string attribute, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (!valueMap.ContainsKey(attribute))
                {
                    valueMap.Add(attribute, new List<string>());
                }
                List<string> valueList = valueMap[attribute];
                if (!valueList.Contains(value))
                {
                    valueList.Add(value);
                }
            }
        }

        /// <summary>
        /// fileName is given without an extension, and ".xml" is appended.
        /// </summary>
        internal static void EnableDisable(string folderName, string fileName, bool disable)
        {
            try
            {
                string xmlPath = Path.Combine(folderName, fileName) + ".xml";
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                doc.Load(xmlPath);
                
                if (!(doc.SelectSingleNode("/userEnvironmentSettings/setting") is XmlElement ele))
                {
                    throw new XmlException("Invalid XML format");
                }
                // If the file is already in the requested state, nothing is logged or saved.
                if (disable == (ele.GetAttribute("disabled") == "1"))
                {
                    return;
                }

                if (disable)
                {
                    ele.SetAttribute("disabled", "1");
                    Changelog.LogChange(xmlPath, Changelog.ChangeEvent.Disabled);
                }
                else
                {
                    // Enabling removes the attribute rather than writing "0"; ReadFolder treats
                    // any value other than "1" as enabled.
                    ele.RemoveAttribute("disabled");
                    Changelog.LogChange(xmlPath, Changelog.ChangeEvent.Enabled);
                }

                // The version creator is constructed before the file is overwritten and asked for
                // a version only after the save returns without error.
                FileVersionCreator historyCreator = null;
                if (MainForm.Settings.VersionHistory)
                {
                    historyCreator = new FileVersionCreator(MainForm.Settings.RootPath, xmlPath, MainForm.Settings.MaxVersions, true);
                }
                Utilities.SaveWithUtf8BOM(doc, xmlPath);
                historyCreator?.CreateVersion(string.Empty, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error changing state of User Environment settings file '{fileName}':\r\n\r\n{ex.Message}", "Error changing state of User Environment settings file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        internal static string GetRootElementName(string type)
        {
            // Both the display name and the short type are accepted, for example "compEnv" gives
            // agentConfiguration; every other type, including "reg", gives
            // userEnvironmentSettings.
            if (type == "Computer Environment Configuration" || type == "compEnv" || type == "Dll Injection Exclusions" || type == "exclude")
            {
                return "agentConfiguration";
            } 
            else
            {
                return "userEnvironmentSettings";
            }
        }
    }
}
