/*
 * End-to-end tests of the application profiler, each entered the way the program is used:
 * command-line parsing, help and reset, interactive and unattended profiling sessions of a sample
 * program, saving configs, projects and archives, ribbon options, recent apps, black and white
 * lists, and the exit prompt. Stored profiling settings are reset before and after each test, and
 * each test gets its own temporary output folder. Window tests run inside Ui.Run on the shared UI
 * thread. The steps handed to Ui.Play act on the windows in order, copy what they see into locals,
 * and the assertions run after Ui.Run returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using ApplicationProfiler.Console;
using ApplicationProfiler.Model;
using ApplicationProfiler.Monitor;
using ApplicationProfiler.Rules;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Editor;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApplicationProfiler.Tests
{
    /// <summary>
    /// The profiler's jobs, each from where the program starts it. Every test starts from the
    /// default settings and removes them again; sessions run the sample under the session monitor
    /// stand-in, which the program's Main starts.
    /// </summary>
    public class ProfilerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes into its own uniquely
        /// named temporary folder.
        /// </summary>
        private readonly string _out = Path.Combine(Path.GetTempPath(), "ApplicationProfilerTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A new ProfilingSettings reads back what an earlier Save stored, so the settings are
        /// shared between tests; resetting them on both ends keeps each test at the defaults, and
        /// this shared state is also why the assembly turns off parallel tests.
        /// </summary>
        public ProfilerTests()
        {
            SessionMonitor.Start();
            new ProfilingSettings().Reset();
            Directory.CreateDirectory(_out);
        }

        public void Dispose()
        {
            new ProfilingSettings().Reset();
            Directory.Delete(_out, true);
        }

        private string Out(string name) { return Path.Combine(_out, name); }

        /// <summary>
        /// Reads the lines shown in the main window's config editor through its private _syntaxINI
        /// field.
        /// </summary>
        private static string[] EditorLines(Form1 form) { return Ui.Field<IniEditor>(form, "_syntaxINI").Lines; }

        /// <summary>
        /// A finished session of the sample as the collector hands it over, with more events if given.
        /// </summary>
        private static Document Recorded(Sample sample, params string[] events)
        {
            // Builds collector XML for one process with pid 42: an event creating the sample exe,
            // a file event for settings.cfg in the sample folder and a registry event for the
            // Color value under the sample's registry tree, followed by any extra events.
            // SecurityElement.Escape keeps characters such as & or < in temporary paths valid XML.
            // The extra events are appended as given, so callers escape their own paths.
            string xml = string.Format(
                "<Dorbefen><ApplicationProfiler Version=\"2.0\"><Processes><Process><Name>SampleApp.exe</Name><Pid>42</Pid><Events>" +
                "<Process Pid=\"42\" ParentPid=\"1\" Created=\"1\" Path=\"SampleApp.exe\" PathFull=\"{0}\"/>" +
                "<File NativePath=\"{1}\" Win32Path=\"{1}\"/><Registry HKey=\"1\" Path=\"{2}\" Value=\"Color\"/>{3}" +
                "</Events></Process></Processes></ApplicationProfiler></Dorbefen>",
                SecurityElement.Escape(sample.Exe), SecurityElement.Escape(Path.Combine(sample.Folder, "settings.cfg")),
                SecurityElement.Escape(sample.RegistryTree), string.Join("", events));
            Document document = new Document();
            document.RootApplication = AnalyzedApplication.Construct(sample.Exe, "0 " + sample.Name, sample.WorkDir);
            // Pid 42 matches the process in the XML, which ties the root application to the
            // recorded events.
            document.RootApplication.Pid = 42;
            document.ProfilingResults = Results.Parse(xml);
            return document;
        }

        private static Form1 MainWindow(Document document, ProfilingSettings settings)
        {
            // Opens the main window as after a finished analysis, with no command-line switches
            // and with the completion dialog turned off on the given settings, so these tests have
            // no completion form to answer.
            Arguments arguments = Arguments.Parse(new string[0]);
            settings.ShowAnalysisCompleteDialog = false;
            return new Form1(new Depot { Document = document }, settings, arguments, Step.AfterAnalysisFinished);
        }

        [Fact]
        public void HelpShowsTheSwitchesAndResetRestoresTheDefaults()
        {
            ProfilingSettings settings = new ProfilingSettings();
            settings.SaveIcon = false;
            settings.Save();
            // SaveIcon is stored as false first, so the /Reset run has something to undo; a new
            // settings object then reads the restored default back.
            new ProfilerApplication(new[] { "/Reset" }).Run();
            Assert.True(new ProfilingSettings().SaveIcon);

            string shown = null;
            Ui.Run(() =>
            {
                // The help form's single TextBox text is captured before OK closes the form; the
                // step is registered before the /? run opens the form.
                Ui.Play(Ui.When<ShowHelpForm>(f => { shown = Ui.All(f).OfType<TextBox>().Single().Text; Ui.Press(f, "OK"); }));
                new ProfilerApplication(new[] { "/?" }).Run();
            });
            Assert.Contains("/ExePath <exe>", shown);
            Assert.Contains("/FlexConfig <file.ini>", shown);
        }

        [Fact]
        public void ArgumentsAreReadAndBadOnesRefused()
        {
            // Switches match with either '-' or '/' and regardless of case. The two values after
            // /Parameters become the program's arguments, and the one holding a space is quoted
            // when joined: "x", "y z" gives x "y z".
            Arguments a = Arguments.Parse(new[] { "-exepath", "a.exe", "/FlexConfig", "c.ini", "/ShowResult", "2", "/Parameters", "x", "y z" });
            Assert.Equal("a.exe", a.ExePath);
            Assert.Equal("c.ini", a.FlexConfig);
            Assert.Equal(2, a.ShowResult);
            Assert.Equal("x \"y z\"", a.Parameters.ConcatenateParameters());
            // Resetting the automation switches leaves the two paths as empty strings, so their
            // concatenation is "", and ShowResult as null.
            a.ResetAutomatedArguments();
            Assert.Equal("", a.ExePath + a.FlexConfig);
            Assert.Null(a.ShowResult);

            // Refused here: a non-numeric ShowResult, an unknown switch and a switch without its
            // value; an AutoCloseTimeout of 0 parses but fails Validate.
            Assert.Throws<ApplicationProfilerArgumentOutOfRangeException>(() => Arguments.Parse(new[] { "/ShowResult", "many" }));
            Assert.Throws<ApplicationProfilerArgumentOutOfRangeException>(() => Arguments.Parse(new[] { "/Unknown", "1" }));
            Assert.Throws<ApplicationProfilerArgumentOutOfRangeException>(() => Arguments.Parse(new[] { "/FlexConfig" }));
            Assert.Throws<ApplicationProfilerArgumentOutOfRangeException>(() => Arguments.Validate(Arguments.Parse(new[] { "/AutoCloseTimeout", "0" })));
        }

        [Fact]
        public void NormalSessionShowsTheGeneratedConfigInTheEditor()
        {
            using (Sample sample = new Sample())
            {
                string[] lines = null;
                Ui.Run(() =>
                {
                    Arguments arguments = Arguments.Parse(new string[0]);
                    ManagerForm manager = new ManagerForm(arguments, ProfilingSettingsFactory.Create(arguments));
                    // The manager stays hidden. The steps click Start Analysis, fill the wizard
                    // with the quoted exe plus "2500" and the sample name and the working folder,
                    // confirm the completion form, and wait for the editor to hold more than one
                    // line before reading it and closing. Both save prompts are answered No.
                    manager.Visible = false;
                    Ui.Play(
                        Ui.When<Form1>(f => Ui.Field<KryptonRibbonGroupButton>(f, "_btnStartAnalysis").PerformClick()),
                        Ui.When<NewAnalisysWizard>(w =>
                        {
                            Ui.Find<Control>(w, "_txtPath").Text = "\"" + sample.Exe + "\" 2500 " + sample.Name;
                            Ui.Find<Control>(w, "_txtFolder").Text = sample.WorkDir;
                            Ui.Find<Button>(w, "_btnOK").PerformClick();
                        }),
                        Ui.When<ProfilingCompletedForm>(f => Ui.Press(f, "OK")),
                        Ui.When<Form1>(f => { lines = EditorLines(f); f.Close(); }, f => EditorLines(f).Length > 1),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    // Application.Run gives the manager its own message loop on the UI thread;
                    // Ui.Run returns once that loop ends after the windows close.
                    Application.Run(manager);
                });
                Assert.Contains(sample.FolderTree, lines);
                Assert.Contains(sample.RegistryTree, lines);
                Assert.Contains("# Analyzed process: " + sample.Exe, lines);
                // The analysed program must now be the single stored recent application.
                Assert.Equal(sample.Exe, new ProfilingSettings().RecentApps.Single().FullName);
            }
        }

        [Fact]
        public void AutomatedRunWritesTheConfigItsFlagAndIconWithoutTheWindow()
        {
            using (Sample sample = new Sample())
            {
                string ini = Out("sample.ini");
                // With /FlexConfig and /SaveProject but no /ShowResult, no window step is
                // scripted; the run still goes through Ui.Run so the profiler code runs on the UI
                // thread.
                Ui.Run(() => new ProfilerApplication(new[] { "/ExePath", sample.Exe, "/StartInPath", sample.WorkDir, "/FlexConfig", ini, "/SaveProject", Out("sample.flexproj"), "/Parameters", "2000", sample.Name }).Run());

                string[] lines = File.ReadAllLines(ini);
                Assert.Contains(sample.FolderTree, lines);
                Assert.Contains(sample.RegistryTree, lines);
                Assert.Contains("# The config file was generated in an unattended run.", lines);
                // Beside the ini the run writes ini + ".flag", an icon named after the ini
                // (sample.ico) and the project file.
                Assert.True(File.Exists(ini + ".flag"));
                Assert.True(File.Exists(Out("sample.ico")));
                Assert.Equal(sample.Exe, Document.Load(Out("sample.flexproj")).RootApplication.PathToExecutable);
            }
        }

        [Fact]
        public void SemiAutomatedRunWritesTheConfigAndShowsIt()
        {
            using (Sample sample = new Sample())
            {
                string ini = Out("semi.ini");
                string fileName = null;
                string[] lines = null;
                Ui.Run(() =>
                {
                    Ui.Play(
                        Ui.When<ProfilingCompletedForm>(f => Ui.Press(f, "OK")),
                        Ui.When<Form1>(f => { fileName = f.FileName; lines = EditorLines(f); f.Close(); }),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    // /ShowResult 1 writes the ini and also shows it: the main window opens with
                    // FileName set to that ini path, answered by the steps registered above.
                    new ProfilerApplication(new[] { "/ExePath", sample.Exe, "/FlexConfig", ini, "/ShowResult", "1", "/Parameters", "2000", sample.Name }).Run();
                });
                Assert.Equal(ini, fileName);
                Assert.Contains(sample.FolderTree, lines);
                Assert.Contains(sample.FolderTree, File.ReadAllLines(ini));
            }
        }

        [Fact]
        public void SaveConfigAndSaveAndLoadTheProject()
        {
            using (Sample sample = new Sample())
            {
                string ini = Out("saved.ini"), project = Out("saved.flexproj");
                string[] loaded = null;
                Document reloaded = null;
                Ui.Run(() =>
                {
                    Depot depot = null;
                    // The window opens on a recorded session, so no profiling run is needed. The
                    // first step saves the config and then the project, with the file dialog
                    // answered with the project path. The second waits until the project file
                    // exists, swaps in an empty document and loads the project back. The third
                    // waits for a root application to reappear.
                    Form1 form = MainWindow(Recorded(sample), new ProfilingSettings());
                    Ui.Play(
                        Ui.When<Form1>(f =>
                        {
                            // The depot is kept from the first step so that later steps and their
                            // wait conditions see the document being swapped.
                            depot = Ui.Field<Depot>(f, "_depot");
                            f.FileName = ini;
                            Ui.Field<KryptonContextMenuItem>(f, "_mnuSave").PerformClick();
                            Ui.Field<KryptonContextMenuItem>(f, "_mnuSaveProject").PerformClick();
                        }),
                        Ui.FileDialog(project),
                        Ui.When<Form1>(f =>
                        {
                            depot.Document = new Document();
                            Ui.Field<KryptonContextMenuItem>(f, "_mnuLoadProject").PerformClick();
                        }, f => File.Exists(project)),
                        Ui.FileDialog(project),
                        Ui.When<Form1>(f => { reloaded = depot.Document; loaded = EditorLines(f); f.Close(); }, f => depot.Document.RootApplication != null),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(form);
                });
                Assert.Contains(sample.FolderTree, File.ReadAllLines(ini));
                Assert.Equal(sample.Exe, reloaded.RootApplication.PathToExecutable);
                // A project that has just been loaded is not dirty.
                Assert.False(reloaded.Dirty);
                Assert.Contains(sample.RegistryTree, loaded);
            }
        }

        [Fact]
        public void SaveWithPredefinedSettingsAndPredefinedSettingsOnly()
        {
            using (Sample sample = new Sample())
            {
                sample.RunUnprofiled();
                string ini = Out("app.ini");
                string zipOnly = null;
                Ui.Run(() =>
                {
                    Form1 form = MainWindow(Recorded(sample), new ProfilingSettings());
                    Ui.Play(Ui.When<Form1>(f =>
                    {
                        f.FileName = ini;
                        Ui.Field<KryptonContextMenuItem>(f, "_mnuSaveWithZip").PerformClick();
                        // The zip written by Save With Zip is deleted, so the later checks can
                        // only pass on the archive that Zip Only writes; Zip Only also moves the
                        // window's FileName to the .zip path.
                        File.Delete(Path.ChangeExtension(ini, ".zip"));
                        Ui.Field<KryptonContextMenuItem>(f, "_mnuSaveZipOnly").PerformClick();
                        zipOnly = f.FileName;
                        f.Close();
                    }), Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(form);
                });
                Assert.True(File.Exists(ini) && File.Exists(ini + ".flag") && File.Exists(Out("app.ico")));
                Assert.Equal(Out("app.zip"), zipOnly);
                using (ZipArchive zip = ZipFile.OpenRead(zipOnly))
                {
                    // The archive keeps the settings file under AppData/<sample name>/ and a
                    // registry export in Registry/Flex Profiles.reg holding the Color value.
                    Assert.Equal("color=blue", new StreamReader(zip.GetEntry("AppData/" + sample.Name + "/settings.cfg").Open()).ReadToEnd());
                    string reg = new StreamReader(zip.GetEntry("Registry/Flex Profiles.reg").Open()).ReadToEnd();
                    Assert.Contains("\"Color\"=\"blue\"", reg);
                }
            }
        }

        [Fact]
        public void OptionsTakeEffectInTheNextGeneratedConfig()
        {
            using (Sample sample = new Sample())
            {
                var seen = new Dictionary<string, string[]>();
                ProfilingSettings settings = new ProfilingSettings();
                // Extra events: a registry value two keys below the sample tree, a file in a Cache
                // subfolder of the sample folder, a file at the sample's LocalFile path, and a
                // registry value inside an AppV client package's virtual user registry.
                Document document = Recorded(sample,
                    string.Format("<Registry HKey=\"1\" Path=\"{0}\\sub\\deeper\" Value=\"Size\"/>", sample.RegistryTree),
                    string.Format("<File NativePath=\"x\" Win32Path=\"{0}\"/>", SecurityElement.Escape(Path.Combine(sample.Folder, "Cache", "c.bin"))),
                    string.Format("<File NativePath=\"x\" Win32Path=\"{0}\"/>", SecurityElement.Escape(sample.LocalFile)),
                    string.Format(@"<Registry HKey=""1"" Path=""HKCU\Software\Microsoft\AppV\Client\Packages\P1\REGISTRY\USER\S-1\Software\{0}AppV"" Value=""V""/>", sample.Name));
                Ui.Run(() =>
                {
                    Form1 form = MainWindow(document, settings);
                    Ui.Play(
                        Ui.When<Form1>(f =>
                        {
                            // Each snapshot is keyed by the state reached just before it; the
                            // dictionary lets all assertions run after the UI thread has finished.
                            seen["start"] = EditorLines(f);
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkOptimizeRegistryPaths"));
                            seen["registry not optimized"] = EditorLines(f);
                            // Path optimization is switched back on before the level changes, so
                            // later snapshots are taken with optimized paths.
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkOptimizeRegistryPaths"));
                            // After the level change the config must list both the tree and its
                            // sub key.
                            Ui.Field<KryptonRibbonGroupNumericUpDown>(f, "_numRegistryLevel").Value = 2;
                            seen["registry level 4"] = EditorLines(f);
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkFileSystemFilterEnable"));
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkEnableUnsupportedFileAccess1"));
                            seen["filter and unsupported"] = EditorLines(f);
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkSupportAppV"));
                            seen["app-v"] = EditorLines(f);
                            Ui.Field<KryptonRibbonGroupButton>(f, "_btnRegistryExclusions").PerformClick();
                        }),
                        Ui.When<ExcludePathForm>(f =>
                        {
                            TextBox text = Ui.All(f).OfType<TextBox>().Single();
                            // Appends a wildcard exclusion for the sample tree on a new line;
                            // after OK the tree must drop out of the config and the pattern must
                            // be stored in RegistryOptions.ExcludedPaths.
                            text.Text += Environment.NewLine + sample.RegistryTree + "*";
                            Ui.Press(f, "OK");
                        }),
                        Ui.When<Form1>(f =>
                        {
                            seen["registry excluded"] = EditorLines(f);
                            Ui.Toggle(Ui.Field<KryptonRibbonGroupCheckBox>(f, "_chkSaveIcon"));
                            Ui.Field<KryptonRibbonGroupButton>(f, "_btnSetDefaultSavePath").PerformClick();
                        }),
                        Ui.When<PredefinedSaveFolderForm>(f =>
                        {
                            // Sets the default save folder to this test's output folder; the
                            // checks afterwards read the settings instance handed to the window.
                            Ui.All(f).OfType<TextBox>().Single().Text = _out;
                            Ui.Press(f, "OK");
                        }),
                        Ui.When<Form1>(f => f.Close()),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(form);
                });

                Assert.Contains(sample.RegistryTree, seen["start"]);
                Assert.DoesNotContain("[IncludeIndividualRegistryValues]", seen["start"]);
                Assert.Contains(sample.RegistryTree + @"\Color", seen["registry not optimized"]);
                Assert.Contains(sample.RegistryTree + @"\sub", seen["registry level 4"]);
                Assert.Contains(sample.RegistryTree, seen["registry level 4"]);
                Assert.Contains(sample.FolderTree + @"\Cache", seen["filter and unsupported"]);
                Assert.Contains("# " + sample.LocalFile, seen["filter and unsupported"]);
                // The AppV package value is listed only once App-V support is switched on.
                Assert.DoesNotContain(@"HKCU\Software\" + sample.Name + "AppV", seen["start"]);
                Assert.Contains(@"HKCU\Software\" + sample.Name + "AppV", seen["app-v"]);
                Assert.DoesNotContain(sample.RegistryTree, seen["registry excluded"]);
                Assert.Contains(sample.RegistryTree + "*", new RegistryOptions().ExcludedPaths);
                Assert.False(settings.SaveIcon);
                Assert.Equal(_out, settings.DefaultSavePath);
            }
        }

        [Fact]
        public void EditPredefinedArchiveExpandsEditsAndSavesIt()
        {
            // Builds an archive holding a single config file, which the editing step later finds
            // once the archive is expanded.
            string archive = Out("predefined.zip");
            string source = Out("source");
            Directory.CreateDirectory(Path.Combine(source, "AppData", "Acme"));
            File.WriteAllText(Path.Combine(source, "AppData", "Acme", "a.cfg"), "a");
            ZipFile.CreateFromDirectory(source, archive);
            string path = Environment.GetEnvironmentVariable("PATH");
            // The PATH entries are joined with ':', and the explorer folder goes first so the
            // program finds it before any other; the finally block puts the old PATH back even if
            // the run fails.
            Environment.SetEnvironmentVariable("PATH", Explorer() + ":" + path);
            try
            {
                Ui.Run(() =>
                {
                    Form1 form = MainWindow(new Document(), new ProfilingSettings());
                    Ui.Play(
                        Ui.When<Form1>(f => Ui.Field<KryptonRibbonGroupButton>(f, "_editZip").PerformClick()),
                        Ui.FileDialog(archive),
                        Ui.When<ProfileArchiveDialog>(f =>
                        {
                            // The archive is expanded somewhere under the temporary folder; the
                            // search picks the folder holding a.cfg, and the new b.cfg written
                            // there must end up in the saved archive.
                            string expanded = Directory.GetDirectories(Path.GetTempPath(), "EvteTo DEM Profile Archive Settings", SearchOption.AllDirectories)
                                .Single(d => File.Exists(Path.Combine(d, "AppData", "Acme", "a.cfg")));
                            File.WriteAllText(Path.Combine(expanded, "AppData", "Acme", "b.cfg"), "b");
                            Ui.Find<Button>(f, "btnDone").PerformClick();
                        }),
                        Ui.When<ProfileArchiveSaveForm>(f => Ui.Press(f, "Save")),
                        Ui.When<Form1>(f => f.Close(), f => !Application.OpenForms.OfType<ProfileArchiveSaveForm>().Any()),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(form);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            using (ZipArchive zip = ZipFile.OpenRead(archive))
            {
                Assert.NotNull(zip.GetEntry("AppData/Acme/a.cfg"));
                Assert.NotNull(zip.GetEntry("AppData/Acme/b.cfg"));
            }
        }

        /// <summary>The folder of the Explorer stand-in (stubs/Explorer), which the program finds on the PATH.</summary>
        private static string Explorer()
        {
            // Walks up from the test binaries' folder to the first ancestor holding
            // stubs/Explorer/explorer.exe, and throws if none is found up to the root.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string stub = Path.Combine(dir.FullName, "stubs", "Explorer");
                if (File.Exists(Path.Combine(stub, "explorer.exe")))
                    return stub;
            }
            throw new DirectoryNotFoundException("stubs/Explorer");
        }

        [Fact]
        public void RecentApplicationStartsANewAnalysis()
        {
            using (Sample sample = new Sample())
            {
                ProfilingSettings stored = new ProfilingSettings();
                // Stores a recent application before the manager starts, so it becomes the first
                // recent document on the ribbon's app button.
                stored.RecentApps.Add(new RecentApp { FullName = sample.Exe, CommandLineArguments = "2000 " + sample.Name, StartIn = sample.WorkDir });
                stored.Save();
                string[] lines = null;
                Ui.Run(() =>
                {
                    Arguments arguments = Arguments.Parse(new string[0]);
                    ManagerForm manager = new ManagerForm(arguments, ProfilingSettingsFactory.Create(arguments));
                    manager.Visible = false;
                    Ui.Play(
                        Ui.When<Form1>(f =>
                        {
                            // File, then the recent application.
                            KryptonRibbon ribbon = Ui.Field<KryptonRibbon>(f, "kryptonRibbon");
                            // The app button is clicked through its private button field first,
                            // then its first recent document; the steps that follow answer the
                            // completion form without any wizard step.
                            Ui.Field<Button>(ribbon, "appButton").PerformClick();
                            ribbon.RibbonAppButton.AppButtonRecentDocs[0].PerformClick();
                        }),
                        Ui.When<ProfilingCompletedForm>(f => Ui.Press(f, "OK")),
                        Ui.When<Form1>(f => { lines = EditorLines(f); f.Close(); }, f => EditorLines(f).Length > 1),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(manager);
                });
                Assert.Contains(sample.FolderTree, lines);
            }
        }

        [Fact]
        public void BlacklistedApplicationsAreRefusedUnlessWhitelisted()
        {
            var enabled = new List<bool>();
            try
            {
                // The black list is stored before the run and both lists are removed in finally.
                // The wizard runs twice: first with Other.exe white-listed, then with LISTED.EXE.
                // The path /opt/Listed.exe must disable OK on the first pass and enable it on the
                // second, so the match ignores case and folder.
                Rules.Utilities.WriteArrayValues("BlackListedApps", new List<string> { "Listed.exe" });
                Ui.Run(() =>
                {
                    foreach (bool whitelisted in new[] { false, true })
                    {
                        Rules.Utilities.WriteArrayValues("WhiteListedApps", new List<string> { whitelisted ? "LISTED.EXE" : "Other.exe" });
                        using (NewAnalisysWizard wizard = new NewAnalisysWizard(new RecentApps()))
                        {
                            Ui.Play(Ui.When<NewAnalisysWizard>(w =>
                            {
                                Ui.Find<Control>(w, "_txtPath").Text = "/opt/Listed.exe";
                                enabled.Add(Ui.Find<Button>(w, "_btnOK").Enabled);
                                w.Close();
                            }));
                            // ShowDialog runs the wizard's modal loop, in which the step acts;
                            // closing the wizard ends the loop before the next pass.
                            wizard.ShowDialog();
                        }
                    }
                });
            }
            finally
            {
                // Passing false lets a missing list key be skipped without an error.
                using (var options = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Utility.Constants.RegistryPath.ProfilingOptions, true))
                {
                    options.DeleteSubKeyTree("BlackListedApps", false);
                    options.DeleteSubKeyTree("WhiteListedApps", false);
                }
            }
            Assert.Equal(new[] { false, true }, enabled);
        }

        [Fact]
        public void AboutAndTheSaveChangesPromptOnExit()
        {
            using (Sample sample = new Sample())
            {
                bool ended = false, stillOpenAfterCancel = false;
                string about = null;
                Ui.Run(() =>
                {
                    ProfilingSettings settings = new ProfilingSettings();
                    Form1 form = MainWindow(Recorded(sample), settings);
                    // The EndApplication flag shows whether the program ended: after Cancel on the
                    // prompt the window must still be open with the flag unset, and the second
                    // close, answered No, must raise it.
                    form.EndApplication += () => ended = true;
                    Ui.Play(
                        Ui.When<Form1>(f => Ui.Field<KryptonContextMenuItem>(f, "_mnuAbout").PerformClick()),
                        Ui.When<AboutBox>(f => { about = Ui.All(f).OfType<Label>().Single().Text; Ui.Press(f, "OK"); }),
                        Ui.When<Form1>(f => { f.FileName = Out("a.ini"); Ui.Field<KryptonContextMenuItem>(f, "_mnuSave").PerformClick(); f.Close(); }),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "Cancel")),
                        Ui.When<Form1>(f => { stillOpenAfterCancel = !ended; f.Close(); }),
                        Ui.When<SaveChangesForm>(f => Ui.Press(f, "No")));
                    Application.Run(form);
                });
                Assert.StartsWith("Renvivan Dynamic Environment Manager Application Profiler", about);
                Assert.True(stillOpenAfterCancel);
                Assert.True(ended);
            }
        }
    }
}
