/*
 * Drives the console from its start through Ui.Run step lists to cover config profiles (save as,
 * new, open, extract), NoAD import, search, the built-in settings upgrade and template download.
 * Each test first sets registry values and writes shares or files, then hands Ui.Run an ordered
 * list of steps. A step waits for its matching window and acts on it, so the steps must be listed
 * in the order the windows appear. A failed assertion inside a step is rethrown by Ui.Run after
 * the UI thread ends; values captured in steps are checked after the run. Dispose clears the
 * console's static change tracker, then lets the base class restore the settings key and delete
 * the shares, then removes this test's folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using MarketplaceServer;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// Config profiles, NoAD import, search and the window's other forms, from the console's start.
    /// </summary>
    [Collection("Management Console settings key")]
    public class ProfilesTests : ConsoleTestBase
    {
        /// <summary>
        /// Each test instance gets a folder of its own for profiles, NoAD files, definitions and
        /// templates; Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Environment.CurrentDirectory, "profiles-" + Guid.NewGuid().ToString("N"));

        public ProfilesTests()
        {
            // The base constructor has already saved the settings key and dropped its start-up
            // values by the time this runs.
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// The console's unsaved changes (static: a run that exits with some leaves them to the next run).
        /// </summary>
        private static object Tracker => typeof(MainForm).GetField("updateTracker", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Read by reflection; the steps use it as a wait condition, since saving a config file
        /// inside a profile shows up here as a change of the profile.
        /// </summary>
        private static bool HasUnsavedChanges() => (bool)Tracker.GetType().GetProperty("HasUpdates").GetValue(Tracker);

        /// <summary>
        /// The tracker is reset first so that no unsaved change carries over to the next test's
        /// MainForm; the share and folder removal comes after the registry restore.
        /// </summary>
        public override void Dispose()
        {
            Tracker.GetType().GetMethod("Reset").Invoke(Tracker, null);
            base.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Opens the ribbon's application menu and clicks an entry, which must be offered.
        /// </summary>
        private static void AppMenu(MainForm form, string text)
        {
            // ShowAppMenu is private; Ui.Call finds it as the one non-public instance method of
            // that name with no parameters.
            var ribbon = Ui.Get<KryptonRibbon>(form, "kryptonRibbon");
            Ui.Call(ribbon, "ShowAppMenu");
            var menu = (ContextMenuStrip)typeof(KryptonRibbon).GetField("appMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbon);
            // Single throws when the entry is missing or doubled, and the assertion names the
            // entry when it is offered but disabled.
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
            Assert.True(item.Enabled, text);
            item.PerformClick();
        }

        /// <summary>
        /// The main window once the condition holds (a command's forms closed) and nothing is open over it.
        /// </summary>
        private static Ui.Step ReadyWhen(Func<MainForm, bool> condition, Action<MainForm> act)
        {
            Ui.Step ready = Ui.Ready(act);
            // Ready's match already requires a MainForm, so the cast in the condition cannot fail,
            // and because && stops early the condition only runs on the main window when nothing
            // else is open.
            return new Ui.Step { Match = f => ready.Match(f) && condition((MainForm)f), Act = ready.Act };
        }

        private static Ui.Step CeipDeclined()
        {
            // Setting DialogResult on the modal message box closes it with No; shares made with
            // ceipAnswered skip this question, so it appears only where the console starts on its
            // own local folder.
            return Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Renvivan CEIP", f => f.DialogResult = DialogResult.No);
        }

        /// <summary>
        /// Types the name into Mono's save dialog and presses Save.
        /// </summary>
        private static Ui.Step SaveDialog(string path)
        {
            // Works as Ui.FileDialog but presses the button whose text contains "Save": the file
            // view is moved to the target directory first, then the full path is typed into the
            // plain drop-down combo box.
            return new Ui.Step
            {
                Match = f => f.GetType().DeclaringType == typeof(CommonDialog) && Ui.All(f).Any(c => c.GetType().Name == "MWFFileView"),
                Act = f =>
                {
                    Control view = Ui.All(f).Single(c => c.GetType().Name == "MWFFileView");
                    view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(path) });
                    Ui.All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    Ui.All(f).OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
                }
            };
        }

        /// <summary>
        /// Picks the folder in Mono's folder browser and presses OK.
        /// </summary>
        private static Ui.Step FolderDialog(string path)
        {
            // The null-conditional makes forms without an "owner" field give null, so other dialog
            // forms simply do not match instead of throwing.
            Func<Form, object> owner = f => f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
            return new Ui.Step
            {
                Match = f => f.GetType().DeclaringType == typeof(CommonDialog) && owner(f) is FolderBrowserDialog,
                Act = f =>
                {
                    var dialog = (FolderBrowserDialog)owner(f);
                    // SelectedPath is set on the dialog object itself and the private OK button is
                    // clicked, which returns the chosen path to the console.
                    dialog.SelectedPath = path;
                    ((Button)typeof(FolderBrowserDialog).GetField("okButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
                }
            };
        }

        [Fact]
        public void ConfigProfileIsMadeSavedOpenedAndExtracted()
        {
            // Workspace ONE UEM integration: the console works on a local folder saved as a profile.
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Workspace ONE UEM Integration", 1, RegistryValueKind.DWord);
            // The profile is written into the test's folder, so Dispose removes it.
            string profile = Path.Combine(folder, "Sales.DEMConfig");
            // A function rather than a string because GeneralPath follows the folder the console
            // is working on: after New it points at a fresh folder, after Open at the profile's.
            Func<string> notepad = () => Path.Combine(MainForm.Settings.GeneralPath, "Apps", "Notepad.ini");

            // The run saves the working folder as a profile, starts a new one, reopens the
            // profile, edits a file in it and saves the profile.
            Ui.Run(CeipDeclined(),
                Ui.Ready(form =>
                {
                    // The file is written straight to disk before Save As, so the profile holds
                    // it.
                    Directory.CreateDirectory(Path.GetDirectoryName(notepad()));
                    File.WriteAllText(notepad(), "[IncludeRegistryTrees]\r\nHKCU\\Software\\Notepad\r\n");
                    AppMenu(form, "Save As...");
                }),
                SaveDialog(profile),
                ReadyWhen(form => form.Text.EndsWith("'Sales.DEMConfig'"), form => AppMenu(form, "New")),
                CeipDeclined(),
                Ui.Ready(form =>
                {
                    // After New the title no longer names the profile and the new working folder
                    // lacks Notepad.ini, so SelectFile returns false.
                    Assert.DoesNotContain("Sales", form.Text);
                    Assert.False(Ui.SelectFile(form, notepad()));
                    AppMenu(form, "Open...");
                }),
                Ui.FileDialog(profile),
                ReadyWhen(form => form.Text.EndsWith("'Sales.DEMConfig'"), form =>
                {
                    // The console works on the opened profile: a change is saved back into it.
                    Assert.True(Ui.SelectFile(form, notepad()));
                    Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Editor";
                    // Saving the config file marks the profile as changed; the next step waits for
                    // HasUnsavedChanges before choosing Save, and the last waits for it to clear
                    // before closing.
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                }),
                ReadyWhen(form => HasUnsavedChanges(), form => AppMenu(form, "Save")),
                ReadyWhen(form => Application.OpenForms.Count == 1 && !HasUnsavedChanges(), form => form.Close()));

            // Outside integration mode the profile is extracted into a new folder.
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Workspace ONE UEM Integration", 0, RegistryValueKind.DWord);
            // Outside integration mode the console opens the share named in RootPath at start, and
            // an answered share keeps the CEIP question away.
            UseShare(NewShare(true));
            string extracted = Path.Combine(folder, "Extracted");
            // Extract asks first for the profile and then for the target folder; the last step
            // waits until only the main window is open.
            Ui.Run(Ui.Ready(form => AppMenu(form, "Extract...")),
                Ui.FileDialog(profile),
                FolderDialog(extracted),
                ReadyWhen(form => Application.OpenForms.Count == 1, form => form.Close()));

            // Title "Editor" shows that the edit made in the opened profile was saved into it and
            // survived extraction.
            Assert.Equal("Editor", new IniFile(Path.Combine(extracted, "general", "Apps", "Notepad.ini")).Title);
        }

        [Fact]
        public void ImportsANoADConfiguration()
        {
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Workspace ONE UEM Integration", 1, RegistryValueKind.DWord);
            string noAD = Path.Combine(folder, "Branch.xml");
            // The import file is small XML; the test only compares its text, never parses it.
            File.WriteAllText(noAD, "<noad><setting name=\"ProfileArchivePath\" value=\"\\\\server\\archives\" /></noad>");
            // Filled on the UI thread while the console still runs and checked after Ui.Run
            // returns.
            string installed = null;

            Ui.Run(CeipDeclined(),
                Ui.Ready(form => AppMenu(form, "Import NoAD Configuration...")),
                Ui.FileDialog(noAD),
                ReadyWhen(form => Application.OpenForms.Count == 1, form =>
                {
                    // Read before closing, because GeneralPath names the console's current working
                    // folder.
                    installed = File.ReadAllText(Path.Combine(MainForm.Settings.GeneralPath, "FlexRepository", "NoAD", "NoAD.xml"));
                    // Closing brings up the unsaved-changes message, which the next step answers
                    // with Yes.
                    form.Close();
                }),
                // The import is an unsaved change of the profile.
                Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Unsaved changes", f => f.DialogResult = DialogResult.Yes));

            // The installed NoAD.xml must match the imported file's text exactly.
            Assert.Equal(File.ReadAllText(noAD), installed);
        }

        [Fact]
        public void SearchShowsHitsAndOpensTheChosenOne()
        {
            string share = NewShare(true);
            // Both data files hold "Editor" in some case, and the lower-case search term is
            // expected to find both.
            File.WriteAllText(General(share, "Word.ini"), "[IncludeRegistryTrees]\r\nHKCU\\Software\\Word\r\n\r\n[Information]\r\nTitle = Text Editor\r\n");
            Directory.CreateDirectory(General(share, "FlexRepository", "Drive"));
            File.WriteAllText(General(share, "FlexRepository", "Drive", "Home.xml"), "<userEnvironmentSettings><setting type='driveMapping' label='Editor share' /></userEnvironmentSettings>");
            UseShare(share);

            // The search dialog's Owner is the main window, so all checks run inside the dialog's
            // step.
            Ui.Run(Ui.Ready(form => Ui.Get<KryptonCommand>(form, "commandSearch").PerformExecute()),
                Ui.When<Form>(f => f.GetType().Name == "SearchDialog", f =>
                {
                    var form = (MainForm)f.Owner;
                    var list = Ui.Find<ListView>(f, "listResults");
                    // Selects only the row whose first column equals the group, then calls the
                    // list's protected OnDoubleClick through Ui.Call, as a user's double-click
                    // would.
                    Action<string> open = group =>
                    {
                        foreach (ListViewItem item in list.Items)
                            item.Selected = item.Text == group;
                        Ui.Call(list, "OnDoubleClick", EventArgs.Empty);
                    };
                    Ui.Find<Control>(f, "textSearch").Text = "editor";
                    Ui.Find<Button>(f, "btnSearch").PerformClick();
                    // Each row is flattened as its columns joined by "|", for example
                    // "Personalization|Word|Title|Text Editor"; config files are expected before
                    // user environment settings.
                    Assert.Equal(new[] { "Personalization|Word|Title|Text Editor", "Drive Mappings|Home|Label|Editor share" },
                        list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

                    // A config file is selected in the tree, on the tab that shows what was found.
                    open("Personalization");
                    // The tree node's Tag holds the full path of the config file.
                    Assert.Equal(General(share, "Word.ini"), Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Tag);
                    // A hit on the Title value is expected to switch the edit pane to the
                    // Information page.
                    Assert.Same(Ui.Get<object>(form, "pageInformation"), Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage);

                    // A user environment setting is selected in its list.
                    open("Drive Mappings");
                    // The user environment hit selects the "Drive" node and then the "Home" item
                    // in the info pane's private list.
                    Assert.Equal("Drive", Ui.Get<TreeView>(form, "treeViewUserEnv").SelectedNode.Name);
                    object infoPane = Ui.Get<object>(form, "infoPane");
                    var items = (ListView)infoPane.GetType().GetField("listUemItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(infoPane);
                    Assert.Equal("Home", items.SelectedItems.Cast<ListViewItem>().Single().Text);
                    // Closing the main window ends Application.Run, so no further step is listed.
                    form.Close();
                }));
        }

        [Fact]
        public void ValidatesAndUpgradesOutdatedBuiltInSettingsReferences()
        {
            string share = NewShare(true);
            // The config file refers to the setting by its old-style name in [CommonSettings].
            File.WriteAllText(General(share, "Mouse.ini"), "[CommonSettings]\r\nmouse\r\n");
            UseShare(share);
            // Definitions with an upgrade of the old-style "mouse" setting.
            string definitions = Path.Combine(folder, "FlexBinarySettings.bin");
            // The definitions file is fully written and closed before the run, so the Manager
            // built in the first step can read it.
            using (var file = File.Create(definitions))
            using (var writer = new Writer(file))
            {
                writer.Write(@"Common\Mouse_2");
                writer.Write("Mouse");
                writer.Write(new byte[] { 5, 0 });  // IncludeRegistryTrees
                writer.Write(@"HKCU\Control Panel\Mouse");
                writer.WriteEnd();
                writer.WriteEnd();
                writer.WriteEnd();
            }
            string upgraded = null;

            Ui.Run(Ui.Ready(form =>
                {
                    // The console's manager is replaced before the validate command, so validation
                    // uses these definitions.
                    form.BinarySettingsManager = new Manager(definitions);
                    Ui.Get<KryptonCommand>(form, "commandValidateBuiltInSettings").PerformExecute();
                }),
                Ui.When<OutdatedSettingsReferencesDialog>(f =>
                {
                    // The first column is skipped; both remaining columns of the first row are
                    // expected to read "Mouse".
                    Assert.Equal(new[] { "Mouse", "Mouse" }, Ui.Find<ListView>(f, "listReferences").Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(i => i.Text));
                    Ui.Find<Button>(f, "btnUpgrade").PerformClick();
                }),
                Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Built-in Settings References", f =>
                {
                    // Read while the confirmation message is still open, so the upgrade must
                    // already be on disk.
                    upgraded = File.ReadAllText(General(share, "Mouse.ini"));
                    f.DialogResult = DialogResult.OK;
                }),
                Ui.Ready(form => form.Close()));

            // The upgraded file is expected to carry a [BinarySettings] section.
            Assert.Contains("[BinarySettings]", upgraded);
        }

        [Fact]
        public void SelectsTheDownloadedTemplateInTheTree()
        {
            string share = NewShare(true);
            UseShare(share);
            string templates = Path.Combine(folder, "Marketplace");
            Directory.CreateDirectory(Path.Combine(templates, "Office"));
            File.WriteAllText(Path.Combine(templates, "Office", "Microsoft Word.ini"), "[IncludeRegistryTrees]\r\nHKCU\\Software\\Microsoft\\Office\\16.0\\Word\r\n");
            const string marketplaceKey = KeyName + @"\Marketplace";

            // BaseUrl is read after Start and stored as the Marketplace key's Url value, where the
            // console looks for the server.
            using (var server = new LocalMarketplaceServer(templates, 0, "anne", "secret"))
            {
                server.Start();
                Registry.CurrentUser.CreateSubKey(marketplaceKey).SetValue("Url", server.BaseUrl);
                try
                {
                    Ui.Run(Ui.Ready(form =>
                        {
                            var tree = Ui.Get<TreeView>(form, "treeViewIni");
                            // A node must be selected for the download command to be enabled,
                            // which the assertion checks.
                            tree.SelectedNode = tree.Nodes[0];
                            Assert.True(Ui.Get<KryptonCommand>(form, "commandDownloadTemplate").Enabled);
                            Ui.Get<KryptonCommand>(form, "commandDownloadTemplate").PerformExecute();
                        }),
                        // The feature is marked deprecated first.
                        Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Download Configuration Templates", f => f.DialogResult = DialogResult.OK),
                        Ui.When<TemplateDownloadForm>(f =>
                        {
                            Ui.Find<Control>(f, "textUserName").Text = "anne";
                            Ui.Find<Control>(f, "textPassword").Text = "secret";
                            Ui.Find<Button>(f, "btnLogOn").PerformClick();
                            // After log on, the first template under the Office folder is checked
                            // and saved into the share.
                            Ui.Find<TreeView>(f, "treeTemplates").Nodes.Find("Office", false).Single().Nodes[0].Checked = true;
                            Ui.Find<Button>(f, "btnSave").PerformClick();
                        }),
                        // Once the tree is built anew and a file is selected.
                        ReadyWhen(form => Application.OpenForms.Count == 1 && Ui.Get<TreeView>(form, "treeViewIni").SelectedNode?.Tag != null, form =>
                        {
                            // The downloaded file keeps its folder and name inside the share's
                            // general folder.
                            Assert.Equal(General(share, "Office", "Microsoft Word.ini"), Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Tag);
                            form.Close();
                        }));
                }
                finally
                {
                    // The base class restores only values and the Environments subkey, so this
                    // subkey is removed here, even when the run throws.
                    Registry.CurrentUser.DeleteSubKeyTree(marketplaceKey, false);
                }
            }
        }
    }
}
