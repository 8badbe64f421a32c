/*
 * Covers flex config ini files and the built-in settings they reference by name. WriteDefinitions
 * builds a definitions file with Writer and wraps it in a Manager. The Manager's DefinedSettings,
 * SerializeBinarySettings and NeedUpgrade are then fed to IniFile and to
 * Utilities.GetOutdatedSettingsStatus. The usual path reads an IniFile with the defined names,
 * changes or upgrades its BinarySettings string, saves it, and reads it again to check what was
 * kept. Each test instance works in its own temp folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Xunit;
using Utilities = Dorbefen.FlexProfiles.ManagementConsole.BinarySettings.Utilities;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// Flex config files and the built-in settings they reference, as the edit pane and the
    /// "validate built-in settings" command handle them.
    /// </summary>
    public class FlexConfigTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mc-tests-" + Guid.NewGuid().ToString("N"));

        public FlexConfigTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A definitions file as FlexBinarySettings.bin holds them: each title ("Name_version")
        /// with one registry tree.
        /// </summary>
        private Manager WriteDefinitions(params string[] titles)
        {
            // Every call writes a new file, so one test can hold an older and a current Manager
            // side by side.
            string fileName = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".bin");
            using (var file = File.Create(fileName))
            using (var writer = new Writer(file))
            {
                foreach (string title in titles)
                {
                    // Each title is followed by its content and two WriteEnd calls. The single
                    // WriteEnd after the loop ends the list, so an empty titles array still
                    // produces a terminated file.
                    writer.Write(title);
                    writer.Write("Mouse");
                    writer.Write(new byte[] { 5, 0 });  // IncludeRegistryTrees
                    writer.Write(@"HKCU\Control Panel\Mouse");
                    writer.WriteEnd();
                    writer.WriteEnd();
                }
                writer.WriteEnd();
            }
            // The version suffix of a title is dropped from the DefinedSettings keys.
            // "Common\Mouse_2" is referred to as "Common\Mouse", and Manager.Version then reads 2.
            return new Manager(fileName);
        }

        [Fact]
        public void FlexConfigIsReadChangedAndSaved()
        {
            Manager manager = WriteDefinitions(@"Common\Mouse_2");
            // IniFile is given these names without suffix, so it can recognise built-in setting
            // references.
            var defined = new List<string>(manager.DefinedSettings.Keys);
            string fileName = Path.Combine(folder, "App.ini");
            // The file mixes an import/export section with Metadata, Information, DeleteFiles and
            // BinarySettings sections, to check that IniFile sorts each into its own property.
            File.WriteAllLines(fileName, new[]
            {
                "[IncludeRegistryTrees]", @"HKCU\Software\Vendor\App", "",
                "[Metadata]", "BackupCount=3", "KeepThis=1", "",
                "[Information]", "Title = App", "",
                "[DeleteFiles]", @"<AppData>\App\*.tmp", "",
                "[BinarySettings]", manager.SerializeBinarySettings(new List<string> { @"Common\Mouse" }),
            });

            var iniFile = new IniFile(fileName, defined);
            Assert.Equal("App", iniFile.Title);
            Assert.Equal(3, iniFile.BackupCount);
            Assert.Contains(@"HKCU\Software\Vendor\App", iniFile.ImportExportSettings);
            // Metadata stays out of ImportExportSettings. DeleteFiles goes to
            // ProfileCleanupSettings together with its trailing blank line.
            Assert.DoesNotContain("[Metadata]", iniFile.ImportExportSettings);
            Assert.Equal(new[] { "[DeleteFiles]", @"<AppData>\App\*.tmp", "" }, iniFile.ProfileCleanupSettings);
            Assert.Equal(new List<string> { @"Common\Mouse" }, Manager.DeserializeBinarySettings(iniFile.BinarySettings));

            iniFile.Description = "Vendor's app";
            iniFile.Disabled = true;
            // Save reports failure through its return value and an out reason rather than by
            // throwing; the reason becomes the assertion message.
            Assert.True(iniFile.Save(false, out string failureReason), failureReason);

            var saved = new IniFile(fileName);
            Assert.Equal("Vendor's app", saved.Description);
            Assert.True(saved.Disabled);
            // The disabled state is expected as a separate file named after the config with
            // ".flag" appended.
            Assert.True(File.Exists(fileName + ".flag"));
            string[] lines = File.ReadAllLines(fileName);
            // An unknown Metadata key such as KeepThis survives the save. The header checked here
            // appears exactly once, although the original file had none.
            Assert.Contains("KeepThis=1", lines);
            Assert.Single(lines, line => line == "[Dorbefen Flex]");
            // The BinarySettings string comes back unchanged after Save and reload.
            Assert.Equal(iniFile.BinarySettings, saved.BinarySettings);
        }

        [Fact]
        public void BuiltInSettingsAreWrittenAndRead()
        {
            // The file shipped beside the console; Office 2016 templates are offered as 2016/2019/365.
            var shipped = new Manager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlexBinarySettings.bin"));
            // In the shipped definitions, a DefinedSettings key is a backslash path mapped to a
            // display name. GetDefinitionSource returns the ini text for one entry.
            Assert.Equal("Microsoft Word", shipped.DefinedSettings[@"Templates\Microsoft Office 2016/2019/365\Microsoft Word"]);
            Assert.Contains("[IncludeRegistryTrees]", shipped.GetDefinitionSource(@"Templates\Microsoft Office 2016/2019/365\Microsoft Word"));

            Manager manager = WriteDefinitions(@"Common\Mouse_2", @"Common\Keyboard");
            // Keyboard has no version suffix, yet Version still reads 2, as given by Mouse_2.
            Assert.Equal(2, manager.Version);
            // Unknown names are dropped, and the definitions' order is kept.
            string serialized = manager.SerializeBinarySettings(new List<string> { @"Common\Keyboard", "Unknown", @"Common\Mouse" });
            Assert.Equal(new List<string> { @"Common\Mouse", @"Common\Keyboard" }, Manager.DeserializeBinarySettings(serialized));
            // An empty selection serializes to the empty string, and the empty string deserializes
            // to an empty list.
            Assert.Equal(string.Empty, manager.SerializeBinarySettings(new List<string>()));
            Assert.Empty(Manager.DeserializeBinarySettings(string.Empty));
        }

        [Fact]
        public void OutdatedBuiltInSettingsAreFoundAndUpgraded()
        {
            Manager older = WriteDefinitions(@"Common\Mouse_1");
            Manager current = WriteDefinitions(@"Common\Mouse_2");
            var defined = new List<string>(current.DefinedSettings.Keys);
            string fileName = Path.Combine(folder, "Mouse.ini");

            // [CommonSettings] of Flex Profiles 6.1: upgraded to [BinarySettings], which then wins.
            File.WriteAllLines(fileName, new[] { "[CommonSettings]", "mouse" });
            var iniFile = new IniFile(fileName, defined);
            // OldSkool is reported while only the legacy section exists. OldSkoolCommonSettings
            // then supplies the names that current serializes into BinarySettings.
            Assert.Equal(OutdatedSettingsStatus.OldSkool, Utilities.GetOutdatedSettingsStatus(iniFile, current.NeedUpgrade));
            iniFile.BinarySettings = current.SerializeBinarySettings(iniFile.OldSkoolCommonSettings);
            Assert.True(iniFile.Save(false, out string failureReason), failureReason);
            Assert.Equal(OutdatedSettingsStatus.BinaryUpToDate, Utilities.GetOutdatedSettingsStatus(new IniFile(fileName, defined), current.NeedUpgrade));

            // An older version of a definition is outdated; a newer one than the definitions is refused.
            iniFile.BinarySettings = older.SerializeBinarySettings(new List<string> { @"Common\Mouse" });
            // Serialized by the older Manager, the same name carries version 1, which current's
            // NeedUpgrade reports as BinaryOutdated. Deserializing and re-serializing with current
            // makes it BinaryUpToDate.
            Assert.Equal(OutdatedSettingsStatus.BinaryOutdated, Utilities.GetOutdatedSettingsStatus(iniFile, current.NeedUpgrade));
            iniFile.BinarySettings = current.SerializeBinarySettings(Manager.DeserializeBinarySettings(iniFile.BinarySettings));
            Assert.Equal(OutdatedSettingsStatus.BinaryUpToDate, Utilities.GetOutdatedSettingsStatus(iniFile, current.NeedUpgrade));
            // Checking version-2 data against version-1 definitions throws
            // ArgumentOutOfRangeException instead of returning a status.
            Assert.Throws<ArgumentOutOfRangeException>(() => Utilities.GetOutdatedSettingsStatus(iniFile, older.NeedUpgrade));

            // With no NeedUpgrade callback the status is None, even though BinarySettings is set.
            Assert.Equal(OutdatedSettingsStatus.None, Utilities.GetOutdatedSettingsStatus(iniFile, null));
            iniFile.BinarySettings = "AQID";  // three bytes, too short for a definitions stream
            Assert.Equal(OutdatedSettingsStatus.Broken, Utilities.GetOutdatedSettingsStatus(iniFile, current.NeedUpgrade));
        }
    }
}
