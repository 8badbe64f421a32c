/*
 * Loads setting definitions from a file through Reader, indexes them by title, and keeps the
 * highest setting version as Version. NeedUpgrade checks an encoded settings string against these
 * definitions. DeserializeBinarySettings turns such a string into a list of titles.
 * SerializeBinarySettings turns a list of titles back into a Base64 string built from the loaded
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    public class Manager
    {
        private readonly Reader reader;
        /// <summary>
        /// Title index used by NeedUpgrade. Add throws on a duplicate title, so construction fails
        /// if the file defines a title twice.
        /// </summary>
        private readonly SortedDictionary<string, Setting> settingsMap = new SortedDictionary<string, Setting>();

        public Manager(string fileName)
        {
            reader = new Reader(fileName);
            Version = 0;

            reader.Settings.ForEach(setting =>
            {
                settingsMap.Add(setting.Title, setting);
                // Version ends as the largest per-setting version. For example, versions 0, 2 and
                // 1 give 2, and an empty file leaves it at 0.
                Version = Math.Max(Version, setting.Version);
            });
        }

        public int Version { get; private set; }

        public SortedDictionary<string, string> DefinedSettings
        {
            get
            {
                var definedSettings = new SortedDictionary<string, string>();
                // Rebuilt on every get, so changing the returned dictionary does not affect this
                // Manager.
                reader.Settings.ForEach(setting => definedSettings.Add(setting.Title, setting.Description));
                return definedSettings;
            }
        }

        /// <summary>
        /// Returns true if any configured setting is older than its definition, and throws if one
        /// is newer. An unknown title throws only when its version exceeds Version and it does not
        /// start with 3rdParty\\; otherwise it is ignored.
        /// </summary>
        public bool NeedUpgrade(string binarySettings)
        {
            var needsUpgrade = false;
            foreach (var configuredSetting in Reader.FromString(binarySettings).Settings)
            {
                Setting definedSetting;
                if (settingsMap.TryGetValue(configuredSetting.Title, out definedSetting))
                {
                    if (configuredSetting.Version < definedSetting.Version)
                        needsUpgrade = true;
                    else if (configuredSetting.Version > definedSetting.Version)
                        throw new ArgumentOutOfRangeException(
                            $"Setting '{configuredSetting.Description}' in application configuration file is newer than the definition in the .BIN file.\n\nPlease make sure that the Management Console is using at least version {configuredSetting.Version} of FlexBinarySettings.BIN."
                        );
                }
                else if (!configuredSetting.Title.StartsWith("3rdParty\\") && configuredSetting.Version > Version)
                {
                    throw new ArgumentOutOfRangeException(
                        $"Setting '{configuredSetting.Description}' in application configuration file does not exist in the .BIN file.\n\nPlease make sure that the Management Console is using at least version {configuredSetting.Version} of FlexBinarySettings.BIN."
                    );
                }
            }
            return needsUpgrade;
        }

        /// <summary>
        /// Static, so it needs no definitions file. Null or empty input returns an empty list
        /// without parsing.
        /// </summary>
        public static List<string> DeserializeBinarySettings(string binarySettings)
        {
            var configuredSettings = new List<string>();

            if (!String.IsNullOrEmpty(binarySettings))
            {
                foreach (var setting in Reader.FromString(binarySettings).Settings)
                    configuredSettings.Add(setting.Title);
            }

            return configuredSettings;
        }

        /// <summary>
        /// Writes only requested titles that the file defines, in the file's order, and silently
        /// drops requested titles it does not define. A version above 0 is appended to the title,
        /// so Foo at version 3 becomes Foo_3.
        /// </summary>
        public string SerializeBinarySettings(List<string> configuredSettings, uint? fixedRandomFactor = null)
        {
            if (configuredSettings.Count == 0)
                return string.Empty;

            using (var stream = new MemoryStream())
            {
                using (var writer = new Writer(stream, fixedRandomFactor))
                {
                    foreach (var setting in reader.Settings)
                    {
                        if (!configuredSettings.Contains(setting.Title))
                            continue;

                        var title = setting.Title;
                        if (setting.Version > 0)
                            title = $"{setting.Title}_{setting.Version}";

                        writer.Write(title);
                        writer.Write(setting.Description);
                        writer.Write(setting.Definition);
                    }

                    writer.WriteEnd();
                }
                // GetBuffer may be longer than the data written, so only the first Length bytes
                // are encoded.
                return Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }

        /// <summary>
        /// Linear search on the exact title. Returns null when nothing matches.
        /// </summary>
        public IList<string> GetDefinitionSource(string settingName)
        {
            foreach (var setting in reader.Settings)
                if (setting.Title == settingName)
                    return setting.DefinitionSource;
            return null;
        }
    }
}
