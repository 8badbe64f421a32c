/*
 * Each test drives one of the console's dialogs or helper classes on a fresh share folder, then
 * checks the files, registry values or hits it produced. The constructor creates the share and
 * writes a reset main configuration with version history, a version limit and the user environment
 * feature turned on. It then builds a Settings object through its non-public constructor and
 * stores it in MainForm's static settings field. Dispose clears that field, disposes the settings
 * and deletes the folder. Dialog tests use Run, which queues the user's steps on the shown form's
 * message loop, and Find, which looks up a control by name anywhere below a parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.Environments;
using Dorbefen.FlexProfiles.ManagementConsole.HelpdeskSupportTool;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration;
using MarketplaceServer;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The jobs of the forms the console's window opens: config profiles, Easy Start, template
    /// download, search, version history, changelog, Helpdesk Support Tool
    /// configuration and environments. Each test works on its own configuration share, which is
    /// MainForm.Settings (static) while it runs; run under Xvfb. The environments test changes the
    /// console's settings key, hence the collection.
    /// </summary>
    [Collection("Management Console settings key")]
    public class FormsTests : IDisposable
    {
        /// <summary>
        /// The share is a folder "%name%" in the working directory: the console's share check takes
        /// a path that starts with "%" when the folder exists.
        /// </summary>
        private readonly string share = "%mc-forms-" + Guid.NewGuid().ToString("N") + "%";
        /// <summary>
        /// Full path of the share folder, used for direct file access here and for the recursive
        /// delete in Dispose.
        /// </summary>
        private readonly string root;
        /// <summary>
        /// Built for this test instance only, and held in MainForm's static settings field for as
        /// long as the instance lives.
        /// </summary>
        private readonly Settings settings;

        public FormsTests()
        {
            // GetFullPath resolves the relative name against the working directory, so the folder
            // is created there and the '%' characters stay part of its name.
            root = Path.GetFullPath(share);
            Directory.CreateDirectory(root);
            var config = new Config(root);
            // Reset comes first so the share starts from a known state; the options are set
            // afterwards and only then saved, since Reset would otherwise wipe them.
            config.Reset();
            config.VersionHistory = true;
            // The limit is passed as a string; the version history test later reads it back
            // through settings.MaxVersions.
            config.SetMaxVersions("10");
            config.UserEnvironmentFeature = true;
            config.Save();

            // Settings is created by reflection through its non-public instance constructor that
            // takes one string, passing "validate only".
            settings = (Settings)Activator.CreateInstance(typeof(Settings), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { "validate only" }, null);
            // The non-public ValidateSelectedPath is invoked with the '%...%' share name and must
            // return true, so setup fails right here if the folder is not accepted.
            Assert.True((bool)typeof(Settings).GetMethod("ValidateSelectedPath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, new object[] { share }));
            // The settings are stored only after validation passes, so code that reads MainForm's
            // static settings during a test sees this share.
            SetMainFormSettings(settings);
        }

        public void Dispose()
        {
            // The static field is cleared before the settings are disposed, so nothing reads a
            // disposed object through it; the folder goes last, with everything the test wrote.
            SetMainFormSettings(null);
            settings.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Writes MainForm's private static settings field by reflection; passing null clears it.
        /// </summary>
        private static void SetMainFormSettings(Settings value)
        {
            typeof(MainForm).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// Creates the subfolder under the share's general folder, writes the lines there and
        /// returns the full file name; an empty folder name puts the file directly in the general
        /// folder.
        /// </summary>
        private string WriteConfigFile(string folder, string name, params string[] lines)
        {
            Directory.CreateDirectory(Path.Combine(settings.GeneralPath, folder));
            string fileName = Path.Combine(settings.GeneralPath, folder, name);
            File.WriteAllLines(fileName, lines);
            return fileName;
        }

        /// <summary>
        /// Shows a form, runs the steps a user takes once it is shown, and returns its result.
        /// </summary>
        private static DialogResult Run(Form form, Action steps)
        {
            // BeginInvoke posts the steps instead of running them inside Shown, so they run from
            // the dialog's own message loop once showing has finished; the steps must end by
            // closing the form, or ShowDialog never returns.
            form.Shown += (_, __) => form.BeginInvoke(steps);
            return form.ShowDialog();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by name; Single throws when the name is missing or found
            // twice, and the cast throws on a control of another type, either of which fails the
            // test.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ConfigProfileIsSavedAndExtracted()
        {
            string configFile = WriteConfigFile("Office", "Word.ini", "[IncludeRegistryTrees]", @"HKCU\Software\Microsoft\Office");
            string profile = Path.Combine(root, "Test.DEMConfig");
            // ShowDialog is called with no steps, so the form must save the profile from
            // FolderName and close itself with OK on its own.
            using (var form = new ConfigProfileForm { FolderName = settings.RootPath, ProfileName = profile })
            {
                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
            Assert.True(File.Exists(profile));

            string extracted = Path.Combine(root, "Extracted");
            // With IsExtract set, FolderName becomes the destination, and the profile is unpacked
            // there with a general subfolder, as the assertions below expect.
            using (var form = new ConfigProfileForm { FolderName = extracted, ProfileName = profile, IsExtract = true })
            {
                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
            // The file contents are compared, not just checked for existence, so a round trip that
            // alters Word.ini fails here.
            Assert.Equal(File.ReadAllText(configFile), File.ReadAllText(Path.Combine(extracted, "general", "Office", "Word.ini")));
            Assert.True(File.Exists(Path.Combine(extracted, Constants.FileNameMainConfiguration)));
        }

        [Fact]
        public void EasyStartInstallsItsConfiguration()
        {
            using (var wizard = new Dorbefen.FlexProfiles.ManagementConsole.ProofOfConcept.PoCWizard(settings.GeneralPath))
            {
                // OK starts the installation; once it is done, OK closes the wizard.
                var ok = Find<Button>(wizard, "btnOK");
                // A WinForms Timer ticks on the UI thread, so it can click the button directly;
                // every 100 ms it checks whether OK is enabled again, and it stops itself before
                // clicking so it clicks only once.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (_, __) => { if (ok.Enabled) { timer.Stop(); ok.PerformClick(); } };
                Assert.Equal(DialogResult.OK, Run(wizard, () => { ok.PerformClick(); timer.Start(); }));
            }
            // One Windows Settings config file and one environment XML in FlexRepository stand in
            // for the installed set.
            Assert.True(File.Exists(Path.Combine(settings.GeneralPath, "Windows Settings", "Mouse.ini")));
            Assert.True(File.Exists(Path.Combine(settings.GeneralPath, "FlexRepository", "EnvVar", "Easy Start.xml")));
            // The Office items are installed only when chosen.
            Assert.False(Directory.Exists(Path.Combine(settings.GeneralPath, "Microsoft Office 2016")));
        }

        [Fact]
        public void TemplatesAreDownloadedFromTheMarketplace()
        {
            // The test points the form at the local server through the Url value under this
            // per-user key, and deletes the whole key in finally.
            const string marketplaceKey = @"Software\Dorbefen\Flex Profiles\Management Console\Marketplace";
            string templates = Path.Combine(root, "Marketplace");
            Directory.CreateDirectory(Path.Combine(templates, "Office"));
            // The server publishes this folder, which holds one template, Office\Microsoft
            // Word.ini, with a single registry tree.
            File.WriteAllLines(Path.Combine(templates, "Office", "Microsoft Word.ini"), new[] { "[IncludeRegistryTrees]", @"HKCU\Software\Microsoft\Office\16.0\Word" });
            using (var server = new LocalMarketplaceServer(templates, 0, "anne", "secret"))
            using (var treeImages = new ImageList())
            {
                server.Start();
                // The address comes from BaseUrl after Start, rather than from a fixed port.
                Registry.CurrentUser.CreateSubKey(marketplaceKey).SetValue("Url", server.BaseUrl);
                try
                {
                    using (var form = new TemplateDownloadForm(settings.GeneralPath, settings, treeImages))
                    {
                        DialogResult result = Run(form, () =>
                        {
                            Find<Control>(form, "textUserName").Text = "anne";
                            Find<Control>(form, "textPassword").Text = "secret";
                            Find<Button>(form, "btnLogOn").PerformClick();
                            // Nodes.Find matches node names and, with false, only the top level;
                            // checking the first child of Office marks Microsoft Word.ini for
                            // saving.
                            Find<TreeView>(form, "treeTemplates").Nodes.Find("Office", false).Single().Nodes[0].Checked = true;
                            Find<Button>(form, "btnSave").PerformClick();
                        });

                        Assert.Equal(DialogResult.OK, result);
                        string saved = Path.Combine(settings.GeneralPath, "Office", "Microsoft Word.ini");
                        // The template is saved under the same relative path inside the general
                        // folder, and Office is reported as the folder the save had to create.
                        Assert.Equal(saved, form.FirstSavedTemplate);
                        Assert.Equal(Path.Combine(settings.GeneralPath, "Office"), form.CreatedFolder);
                        Assert.True(new IniFile(saved).ImportExportSettings.Contains(@"HKCU\Software\Microsoft\Office\16.0\Word"));
                        // Besides the original registry tree, the saved file gains a line that
                        // starts with the download note.
                        Assert.Contains(File.ReadAllLines(saved), line => line.StartsWith("This configuration template was downloaded"));
                    }
                }
                finally
                {
                    // The false argument means a missing key raises no exception, so this cleanup
                    // cannot hide an earlier failure.
                    Registry.CurrentUser.DeleteSubKeyTree(marketplaceKey, false);
                }
            }
        }

        [Fact]
        public void SearchFindsConfigFilesAndSettings()
        {
            // Word.ini contains 'Office' in its registry tree, and the drive mapping XML contains
            // it in its label, so the first search hits both groups.
            string configFile = WriteConfigFile("Office", "Word.ini", "[IncludeRegistryTrees]", @"HKCU\Software\Microsoft\Office", "", "[Information]", "Title = Word");
            string driveMapping = Path.Combine(settings.GeneralPath, "FlexRepository", "Drive", "Home.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(driveMapping));
            File.WriteAllText(driveMapping, "<userEnvironmentSettings><setting type='driveMapping' label='Office share' /></userEnvironmentSettings>");

            List<SearchOrchestrator.SearchHit> hits = SearchOrchestrator.Search(new SearchConfiguration(settings, new LockDown(), "office", false, false, false, SearchOrchestrator.ScopeAll, null));
            Assert.Contains(hits, hit => hit.Group == "Personalization" && hit.Item == configFile && hit.FoundIn == "Import/Export" && hit.Text == @"HKCU\Software\Microsoft\Office");
            Assert.Contains(hits, hit => hit.Group == "Drive Mappings" && hit.Item == driveMapping && hit.FoundIn == "Label");

            // Options: case, whole words, regular expressions and the scope.
            Assert.Empty(SearchOrchestrator.Search(new SearchConfiguration(settings, new LockDown(), "office", false, true, false, SearchOrchestrator.ScopeAll, null)));
            // Worked cases: with the third flag on, lowercase 'office' finds nothing, because
            // every occurrence is written 'Office'. With the fourth flag on, 'Offic' finds
            // nothing, because it appears only inside that word.
            Assert.Empty(SearchOrchestrator.Search(new SearchConfiguration(settings, new LockDown(), "Offic", false, false, true, SearchOrchestrator.ScopeAll, null)));
            // With the second flag on, the text is a pattern anchored at both ends. Only values
            // that are exactly one word from W to d match, here 'Word' as the file's name and as
            // its Title, and the personalization scope leaves out the drive mapping.
            hits = SearchOrchestrator.Search(new SearchConfiguration(settings, new LockDown(), @"^W\w+d$", true, false, false, SearchOrchestrator.ScopePersonalization, null));
            // Sorting makes the check independent of the order of the hits.
            Assert.Equal(new[] { "Name", "Title" }, hits.Select(hit => hit.FoundIn).OrderBy(field => field));
        }

        [Fact]
        public void VersionHistoryIsCreatedComparedRestoredAndDeleted()
        {
            string configFile = WriteConfigFile("", "App.ini", "[IncludeRegistryTrees]", @"HKCU\Software\Vendor\App");
            string original = File.ReadAllText(configFile);
            // The first version records the file as first written; after the registry tree is
            // changed, a second version is made with the extra true argument, giving two versions
            // to compare.
            new FileVersionCreator(settings.RootPath, configFile, settings.MaxVersions).CreateVersion();
            File.WriteAllLines(configFile, new[] { "[IncludeRegistryTrees]", @"HKCU\Software\Vendor\App2" });
            new FileVersionCreator(settings.RootPath, configFile, settings.MaxVersions, true).CreateVersion();

            string versioningPath = FileVersionHelper.GetVersioningPath(settings.RootPath, configFile, false);
            Assert.StartsWith(settings.RootPath, versioningPath);
            ConfigFileMetadata metadata = FileVersionHelper.ReadMetadataFile(Path.Combine(versioningPath, FileVersionHelper.MetadataFileName));
            // Two CreateVersion calls give latestVersion 2, and versionInfoCollection is keyed by
            // the version numbers 1 and 2.
            Assert.Equal(2, metadata.latestVersion);

            // Only the registry tree line differs between the two versions, so the result has a
            // single key, Import/Export.
            Dictionary<string, List<DifferenceDetails>> differences = new VersionComparerForPersonalization().CompareVersions(versioningPath, metadata.versionInfoCollection[1], metadata.versionInfoCollection[2]);
            Assert.Equal(new[] { "Import/Export" }, differences.Keys);

            // Restoring version 1 must bring back exactly the text read before any change.
            Assert.True(FileVersionRestorer.RestoreVersion(settings.RootPath, configFile, 1, settings.MaxVersions));
            Assert.Equal(original, File.ReadAllText(configFile));

            // The metadata is read from disk again after version 2 is deleted, so the check sees
            // what was written; the out value is ignored.
            Assert.True(FileVersionDeleter.DeleteSelectedVersion(settings.RootPath, configFile, 2, out _));
            metadata = FileVersionHelper.ReadMetadataFile(Path.Combine(versioningPath, FileVersionHelper.MetadataFileName));
            Assert.False(metadata.versionInfoCollection.ContainsKey(2));
        }

        [Fact]
        public void ChangelogIsWrittenAndShown()
        {
            // Both properties have non-public setters, reached through GetSetMethod(true), and
            // both are set before any change is logged.
            typeof(Settings).GetProperty("ChangelogToDisk").GetSetMethod(true).Invoke(settings, new object[] { true });
            typeof(Settings).GetProperty("ChangelogMaxChanges").GetSetMethod(true).Invoke(settings, new object[] { 1000 });
            string configFile = WriteConfigFile("", "App.ini", "[IncludeRegistryTrees]", @"HKCU\Software\Vendor\App");
            // Two events are logged for the same file, Created then Disabled, and a new Changelog
            // for that file reads them back.
            Changelog.LogChange(configFile, Changelog.ChangeEvent.Created);
            Changelog.LogChange(configFile, Changelog.ChangeEvent.Disabled);

            var changelog = new Changelog(configFile);
            Assert.True(changelog.HasData);
            using (var listView = new ListView())
            {
                // Render fills the list view, and the event text is in the third column,
                // SubItems[2].
                changelog.Render(listView);
                // Newest first; the library's Disabled is shown as Deactivated.
                Assert.Equal(new[] { "Deactivated", "Created" }, listView.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text));
            }
        }

        [Fact]
        public void HelpdeskSupportToolConfigurationIsWritten()
        {
            string fileName = Path.Combine(settings.RootPath, Constants.FileNameHelpdeskSupportToolConfiguration);
            var config = new ConfigFile(fileName);
            Triple triple = Triple.Create();
            // The archive path gets an empty label while the log path gets none, and the backup
            // path is left unset, so it should read back as null.
            triple.ProfileArchivePath = new AttributedPath { Path = @"\\server\share\[UserFolder]\Archives", Label = string.Empty };
            triple.LogFilePath = new AttributedPath { Path = @"\\server\share\[UserFolder]\Logs\FlexEngine.log" };
            using (var dialog = new HelpdeskSupportDialog(config))
            {
                // Clicking OK is the only step; the file is then checked by reading it back
                // through a new ConfigFile.
                Assert.Equal(DialogResult.OK, Run(dialog, () => Find<Button>(dialog, "btnOK").PerformClick()));
            }

            // What the Support Tool reads: the paths, tied together by their fpmcId.
            config = new ConfigFile(fileName);
            Assert.True(config.IsValid, config.ErrorMessage);
            // Single requires that exactly one triple exists after the read.
            Triple read = Triple.Triples.Values.Single();
            Assert.Equal(@"\\server\share\[UserFolder]\Archives", read.ProfileArchivePath.Path);
            Assert.Equal(@"\\server\share\[UserFolder]\Logs\FlexEngine.log", read.LogFilePath.Path);
            Assert.Null(read.ProfileArchiveBackupPath);

            // Removing the last entry removes the file.
            using (var dialog = new HelpdeskSupportDialog(config))
            {
                // The entry is removed before the dialog is shown, so OK sees a configuration with
                // no entries left.
                config.RemoveEntry(read);
                Assert.Equal(DialogResult.OK, Run(dialog, () => Find<Button>(dialog, "btnOK").PerformClick()));
            }
            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void EnvironmentsAreConfigured()
        {
            const string environmentsKey = Constants.SettingsRegistryKey + @"\Environments";
            // The Environments subkey is deleted before and after the test, so the dialog starts
            // with no environments and leaves none behind; false tolerates a key that is already
            // missing.
            Registry.CurrentUser.DeleteSubKeyTree(environmentsKey, false);
            try
            {
                using (var dialog = new ConfigureEnvironments(settings))
                {
                    DialogResult result = Run(dialog, () =>
                    {
                        var grid = Find<DataGridView>(dialog, "grid");
                        // Rows are added straight to the grid as name and path, and the second one
                        // points at this test's share root.
                        grid.Rows.Add("Production", @"\\server\production");
                        grid.Rows.Add("Test", settings.RootPath);
                        Find<Button>(dialog, "btnOK").PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, result);
                }

                // A fresh EnvironmentSettings reads both names back in this order, and the
                // dialog's settings object already holds the Test path.
                Assert.Equal(new[] { "Production", "Test" }, new EnvironmentSettings().Settings.Keys);
                Assert.Equal(settings.RootPath, settings.EnvironmentSettings.Settings["Test"]);
                // No environment was active, so the console switches to one.
                Assert.Null(settings.SelectedEnvironment);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(environmentsKey, false);
            }
        }
    }
}
