/*
 * Loads setting definitions from a binary file and uses them to check, list and rebuild
 * base64-encoded settings strings. The constructor indexes the reader's settings by title and
 * records the highest definition version. NeedUpgrade compares a stored string against that index,
 * and DeserializeBinarySettings lists a stored string's titles. SerializeBinarySettings writes the
 * chosen definitions back out as base64.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    public class Manager
    {
        private readonly Reader reader;
        /// <summary>
        /// Keyed by title; the constructor uses Add, so two definitions with the same title throw
        /// ArgumentException there.
        /// </summary>
        private readonly SortedDictionary<string, Setting> settingsMap = new SortedDictionary<string, Setting>();

        public Manager(string fileName)
        {
            this.reader = new Reader(fileName);
            // Ends as the largest version among all definitions, or 0 if the file has none.
            this.Version = 0;

            this.reader.Settings.ForEach(delegate(Setting setting)
            {
                this.settingsMap.Add(setting.Title, setting);
                this.Version = Math.Max(this.Version, setting.Version);
            });
        }

        public int Version { get; private set; }

        public SortedDictionary<string, string> DefinedSettings
        {
            get
            {
                // Rebuilt from the reader on every access, so callers get a fresh copy each time.
                var result = new SortedDictionary<string, string>();
                this.reader.Settings.ForEach(delegate(Setting setting)
                {
                    result.Add(setting.Title, setting.Description);
                });

                return result;
            }
        }

        public bool NeedUpgrade(string binarySettings)
        {
            bool needsUpgrade = false;
            var settings = Reader.FromString(binarySettings).Settings;

            foreach (Setting setting in settings)
            {
                Setting current;
                if (this.settingsMap.TryGetValue(setting.Title, out current))
                {
                    // A stored setting older than its definition (say stored version 1, defined
                    // version 2) only flags an upgrade; scanning continues so later settings can
                    // still throw.
                    if (setting.Version < current.Version)
                    {
                        needsUpgrade = true;
                    }
                    else if (setting.Version > current.Version)
                    {
                        var message = string.Format("Setting '{0}' in application configuration file is newer than the definition in the .BIN file.\n\nPlease make sure that the Management Console is using at least version {1} of FlexBinarySettings.BIN.", setting.Description, setting.Version);
                        throw new ArgumentOutOfRangeException(message);
                    }
                }
                else if(!setting.Title.StartsWith(@"3rdParty\") && setting.Version > this.Version)
                {
                    // 3rdParty settings are not part of the FlexBinarySettings.BIN.
                    var message = string.Format("Setting '{0}' in application configuration file does not exist in the .BIN file.\n\nPlease make sure that the Management Console is using at least version {1} of FlexBinarySettings.BIN.", setting.Description, setting.Version);
                    // A title missing from the definitions is tolerated when it starts with
                    // 3rdParty\ or its version is not above the highest known version; otherwise
                    // this exception is thrown.
                    throw new ArgumentOutOfRangeException(message);
                }
            }

            return needsUpgrade;
        }

        public static List<string> DeserializeBinarySettings(string binarySettings)
        {
            var result = new List<string>();

            // A null or empty string yields an empty list rather than failing in the reader.
            if (!string.IsNullOrEmpty(binarySettings))
            {
                var settings = Reader.FromString(binarySettings).Settings;
                foreach (Setting setting in settings)
                {
                    result.Add(setting.Title);
                }
            }

            return result;
        }

        public string SerializeBinarySettings(List <string> configuredSettings, uint? fixedRandomFactor = null)
        {
            // No selection serializes to an empty string, which DeserializeBinarySettings turns
            // back into an empty list.
            if (configuredSettings.Count == 0)
                return string.Empty;

            using (var data = new MemoryStream())
            {
                using (var writer = new Writer(data, fixedRandomFactor))
                {
                    // Output follows the definition file's order, not the caller's, and configured
                    // titles with no definition are dropped.
                    foreach (Setting setting in this.reader.Settings)
                    {
                        if (configuredSettings.Contains(setting.Title))
                        {
                            string title = setting.Title;
                            // A versioned setting gets a suffix, so title "A" at version 3 is
                            // written as "A_3"; version 0 keeps the plain title.
                            if (setting.Version > 0)
                                title = string.Format("{0}_{1}", setting.Title, setting.Version);

                            writer.Write(title);
                            writer.Write(setting.Description);
                            writer.Write(setting.Definition);
                        }
                    }

                    writer.WriteEnd();
                }

                // GetBuffer can return spare capacity, so only the first Length bytes are encoded.
                return Convert.ToBase64String(data.GetBuffer(), 0, (int)data.Length);
            }
        }

        public IList<string> GetDefinitionSource(string settingName)
        {
            foreach (Setting setting in this.reader.Settings)
            {
                if (setting.Title == settingName)
                {
                    return setting.DefinitionSource;
                }
            }

            // Null, not an empty list, signals that no definition has this title; the first match
            // wins.
            return null;
        }
    }
}
