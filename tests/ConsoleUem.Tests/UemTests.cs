/*
 * Drives the console's UEM dialogs end to end against a temporary repository. Each test writes
 * setting XML files, opens a dialog through its factory or constructor, works its controls from
 * inside the modal loop, and then checks the saved XML by XPath. The constructor sets the
 * console's static settings and assignments by reflection before any dialog reads them. Dispose
 * removes the temporary folder and the preference value in the registry. The nested Ui class runs
 * each test body on a new STA thread and queues actions on timers or Shown handlers so they run
 * while ShowDialog blocks. A failure inside such an action is stored, every modal window is
 * closed, and Run then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.Assignments;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Search;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The agent configuration grids, the multi-select conditions dialog, privilege elevation
    /// items and next/previous stepping, driven as InfoPane drives them.
    /// </summary>
    public class UemTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder; the "N"
        /// format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "uem2-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string repository;
        private readonly TreeView iniTree = new TreeView();

        public UemTests()
        {
            // Assignments are collected from the "general" folder one level above this repository
            // folder.
            repository = Path.Combine(root, "general", "FlexRepository");
            // What the console sets at start: its settings (no logs or histories on) and the
            // assignments of the share.
            object settings = FormatterServices.GetUninitializedObject(typeof(Settings));
            // The instance is made without running any constructor, so all its fields hold their
            // defaults; its finalizer is suppressed so it never runs on that unconstructed object.
            GC.SuppressFinalize(settings);
            // The field is private and static on MainForm, so it is set by reflection with a null
            // target.
            typeof(MainForm).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
            // Collected before any test writes a file.
            typeof(MainForm).GetProperty("AssignedItems").SetValue(null, AssignedItems.Collect(Path.Combine(root, "general")));
        }

        public void Dispose()
        {
            // Some tests write nothing to disk, so the folder may not exist.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            // OpenSubKey returns null when the key is absent, hence the null-conditional call;
            // passing false to DeleteValue makes a missing value no error.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Dorbefen\Flex Profiles\Management Console", true))
            {
                key?.DeleteValue("UEM Settings Dialog Preferences", false);
            }
        }

        /// <summary>
        /// Covers three agent configuration editors: the NoAD grid, the computer environment grid
        /// and the DLL injection exclusion list.
        /// </summary>
        [Fact]
        public void AgentConfigurationGridsLoadAndSaveTheirSettings()
        {
            // HideBackupFolder is stored empty and Extra is an attribute the grid does not know;
            // both must come back unchanged on save.
            string noAD = Write("NoAD", "NoAD", "<userEnvironmentSettings><setting type='noAD' LogLevel='1' BackupCount='5' HideBackupFolder='' Extra='abc' /></userEnvironmentSettings>");
            string agent = Write("AgentConfiguration", "Computer", "<agentConfiguration><setting type='compEnv' LogLevel='3' RefreshInterval='60' /></agentConfiguration>");
            // The list attribute holds two paths separated by '|', and the second contains an
            // escaped ampersand.
            Write("AgentConfiguration", "DllInjection", @"<agentConfiguration><setting type='exclude' list='C:\a.exe|C:\b&amp;c.exe' /></agentConfiguration>");
            // All window work below runs on the STA thread made by Ui.Run, and the call returns
            // only when the body has ended.
            Ui.Run(() =>
            {
                // NoAD: codes show as their labels, an empty value as removed from the agent
                // registry; removing one more setting from the registry empties it in the file.
                Edit(noAD, "NoAD", "NoAD Mode Configuration", f =>
                {
                    var grid = Ui.Find<DataGridView>(f, "dataGrid");
                    // Rows keys each value by its trimmed label, so indented child rows are found
                    // by plain text.
                    Dictionary<string, string> shown = Rows(grid);
                    Assert.Equal("INFO", shown["Log level"]);
                    Assert.Equal("5", shown["Backup count"]);
                    Assert.Equal("abc", shown["Extra"]);
                    // The text shown for an empty value is read from the grid rather than written
                    // out here, and is then compared with the row removed through the menu.
                    string removed = shown["Hide backup folder"];
                    Assert.NotEmpty(removed);

                    // The settings tree is told apart from other trees in the form by the text of
                    // its first root node.
                    TreeView tree = Ui.All(f).OfType<TreeView>().Single(t => t.Nodes.Count > 0 && t.Nodes[0].Text == "All Configured Settings");
                    // The category node is a child of a root node, so one level of children is
                    // flattened to find it.
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == "Profile Archive Backups");
                    // Clearing the selection first means only the Backup count row is acted on.
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Backup count").Selected = true;
                    // The item of the Remove button's menu.
                    Ui.Field<ToolStripMenuItem>(f, "removeButtonFromRegistryToolStripMenuItem").PerformClick();
                    Assert.Equal(removed, Rows(grid)["Backup count"]);
                    Ui.Click(f, "btnOK");
                });
                // LogLevel is saved as its code and not as the label shown, BackupCount is now
                // empty, and Extra is kept.
                AssertSaved(noAD, "NoAD", "/userEnvironmentSettings/setting[@type='noAD'][@LogLevel='1'][@BackupCount=''][@HideBackupFolder=''][@Extra='abc']");

                Edit(agent, "Computer", "Computer Environment Configuration", f =>
                {
                    Assert.Equal("ERROR", Rows(Ui.Find<DataGridView>(f, "dataGrid"))["Log level"]);
                    Ui.Click(f, "btnOK");
                });
                AssertSaved(agent, "Computer", "/agentConfiguration/setting[@type='compEnv'][@LogLevel='3'][@RefreshInterval='60']");

                // DLL injection: an ampersand survives display and save.
                var messages = new List<string>();
                // The removal asks for confirmation; the Yes answer lets it go ahead, and
                // disposing the timer at the end of the block stops the answering.
                using (Ui.AnswerMessageBoxes(messages))
                {
                    Edit(agent, "DllInjection", "Dll Injection Exclusions", f =>
                    {
                        var list = Ui.Find<ListBox>(f, "listDirectFlexExecutables");
                        Assert.Equal(new[] { @"C:\a.exe", @"C:\b&&c.exe" }, list.Items.Cast<object>().Select(i => i.ToString()));
                        list.SelectedIndex = 0;
                        // The Remove button is found by its text.
                        Ui.All(f).OfType<Button>().Single(b => b.Text == "Remove...").PerformClick();
                        Ui.Click(f, "btnOK");
                    });
                }
                // Exactly one confirmation was shown, for the removed first path.
                Assert.Equal(new[] { @"Remove exclusion for 'C:\a.exe'?" }, messages);
                // XPath compares the decoded attribute value, so '&' here matches the '&amp;' in
                // the file.
                AssertSaved(agent, "DllInjection", @"/agentConfiguration/setting[@type='exclude'][@list='C:\b&c.exe']");
            });
        }

        /// <summary>
        /// Checks that the multi-select dialog replaces the conditions of all selected items, and
        /// that it refuses items whose conditions differ.
        /// </summary>
        [Fact]
        public void MultiSelectDialogRewritesTheConditionsOfSeveralItems()
        {
            // {0} is filled with a conditions element, or with nothing, ahead of the setting.
            const string Item = "<userEnvironmentSettings>{0}<setting type='envVar' variable='V' value='1' /></userEnvironmentSettings>";
            // All three items share one folder, and Write returns that folder.
            string folder = Write("EnvVar", "A", string.Format(Item, @"<conditions><path p='C:\a' /></conditions>"));
            Write("EnvVar", "B", string.Format(Item, @"<conditions><path p='C:\a' /></conditions>"));
            Write("EnvVar", "C", string.Format(Item, string.Empty));
            // The list is never shown; it only supplies the selection the dialog receives.
            var list = new ListView();
            list.Items.AddRange(new[] { new ListViewItem("A"), new ListViewItem("B"), new ListViewItem("C") });
            Ui.Run(() =>
            {
                // Mono's list only keeps a selection once it has a window handle.
                _ = list.Handle;
                // A and B have the same conditions, so the dialog opens for editing.
                list.Items[0].Selected = list.Items[1].Selected = true;
                using (var dialog = new MultiSelectDialog(folder, list.SelectedItems))
                {
                    Assert.Equal(DialogResult.OK, Show(dialog, f =>
                    {
                        // The old path condition is swapped for a single new one.
                        Ui.Find<ConditionsControl>(f, "conditionsControl").ReplaceConditions(Xml(@"<conditions><path p='C:\b' /></conditions>"));
                        Ui.Click(f, "btnOK");
                    }));
                }
                // count(...)=1 shows that the old condition was replaced and not kept next to the
                // new one.
                AssertSaved(folder, "A", @"/userEnvironmentSettings[conditions/path/@p='C:\b'][count(conditions/*)=1]");
                AssertSaved(folder, "B", @"/userEnvironmentSettings[conditions/path/@p='C:\b'][count(conditions/*)=1]");
                // C was not selected, so it still has no conditions.
                AssertSaved(folder, "C", "/userEnvironmentSettings[not(conditions)]");

                // Items whose conditions differ are not edited together.
                list.Items[1].Selected = false;
                // A has a condition and C has none, so the selection now differs.
                list.Items[2].Selected = true;
                var messages = new List<string>();
                using (Ui.AnswerMessageBoxes(messages))
                using (var dialog = new MultiSelectDialog(folder, list.SelectedItems))
                {
                    // No action is queued: the dialog ends after its message, which
                    // AnswerMessageBoxes answers, and ShowDialog returns.
                    dialog.ShowDialog();
                }
                Assert.Equal(new[] { "Settings 'C' and 'A' have different conditions." }, messages);
            });
        }

        /// <summary>
        /// Creates a path-based privilege elevation item, then reopens it, switches it to an
        /// elevated task with arguments, and renames it.
        /// </summary>
        [Fact]
        public void PrivilegeElevationItemIsCreatedAndEdited()
        {
            // Nothing is written here beforehand; saving the Add dialog produces Tool.xml.
            string folder = Path.Combine(repository, "PrivilegeElevation");
            Ui.Run(() =>
            {
                // The factory picks the dialog class from the folder.
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForAdd(folder, iniTree))
                {
                    Assert.Equal(DialogResult.OK, Show(dialog, f =>
                    {
                        Ui.Find<ComboBox>(f, "cbType").SelectedIndex = 2;   // path-based
                        // The browser is answered before the click because its ShowDialog blocks
                        // inside the click handler, and the timer then fires within that modal
                        // loop.
                        Ui.Answer(g => g is GenericFileOrFolderBrowserDialog, g => { Ui.Find<Control>(g, "txtPath").Text = @"C:\Apps\tool.exe"; Ui.Click(g, "btnOK"); });
                        Ui.Click(f, "buttonAddlistElevate");
                        Ui.Find<Control>(f, "textName").Text = "Tool";
                        Ui.Click(f, "btnOK");
                    }));
                }
                AssertSaved(folder, "Tool", @"/userEnvironmentSettings/setting[@type='privilegeElevation'][@elevationType='ea'][@subType='path'][@elevate='C:\Apps\tool.exe']");

                // Reopened as an elevated task that runs asynchronously, under a new name.
                var messages = new List<string>();
                using (Ui.AnswerMessageBoxes(messages))
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTree, "Tool"))
                {
                    Assert.Equal(DialogResult.OK, Show(dialog, f =>
                    {
                        var type = Ui.Find<ComboBox>(f, "cbType");
                        var list = Ui.Find<ListBox>(f, "listElevate");
                        // The saved type and path come back when the item is reopened.
                        Assert.Equal(2, type.SelectedIndex);
                        Assert.Equal(@"C:\Apps\tool.exe", list.Items[0].ToString());
                        // The removal confirmation is answered by AnswerMessageBoxes and recorded
                        // in messages.
                        Ui.Click(f, "buttonRemovelistElevate");
                        // Index 5 is saved as elevationType 'et' with subType 'elevatedtasks'.
                        type.SelectedIndex = 5;
                        Ui.Answer(g => g is PrivilegeElevationExeArgumentsDialog, g =>
                        {
                            // The path and arguments are set through the dialog's properties
                            // rather than its controls.
                            var arguments = (PrivilegeElevationExeArgumentsDialog)g;
                            arguments.SelectedPath = @"C:\Apps\task.exe";
                            arguments.SelectedArguments = "-x";
                            Ui.Click(g, "btnOK");
                        });
                        Ui.Click(f, "buttonAddlistElevate");
                        // Once one task is in the list, Add is disabled.
                        Assert.False(Ui.Find<Button>(f, "buttonAddlistElevate").Enabled);
                        Ui.Find<CheckBox>(f, "cbAsync").Checked = true;
                        // The name box is only edited after buttonEditName is clicked.
                        Ui.Click(f, "buttonEditName");
                        Ui.Find<Control>(f, "textName").Text = "Task";
                        Ui.Click(f, "btnOK");
                    }));
                }
                Assert.Equal(new[] { @"Remove 'C:\Apps\tool.exe' as a path to elevate?" }, messages);
                // The path and arguments are saved together in one attribute, joined by '*'.
                AssertSaved(folder, "Task", @"/userEnvironmentSettings/setting[@elevationType='et'][@subType='elevatedtasks'][@elevate='C:\Apps\task.exe*-x'][@async='1']");
                // Renaming removes the file saved under the old name.
                Assert.False(File.Exists(Path.Combine(folder, "Tool.xml")));
            });
        }

        /// <summary>
        /// Activates and then deactivates the privilege elevation global configuration, checking
        /// what is stored and what the dialog shows each time.
        /// </summary>
        [Fact]
        public void GlobalConfigurationActivatesAndDeactivatesTheFeature()
        {
            string folder = Path.Combine(repository, "PrivilegeElevation", "Global");
            // IsApplicationBlocking is decided from the folder path alone: neither folder has been
            // created here.
            Assert.False(GlobalConfigBase.IsApplicationBlocking(folder));
            Assert.True(GlobalConfigBase.IsApplicationBlocking(Path.Combine(repository, "ApplicationBlocking", "Global")));
            // A folder with nothing written to it counts as not enabled.
            Assert.False(GlobalConfigBase.IsEnabled(folder));
            Ui.Run(() =>
            {
                var messages = new List<string>();
                using (Ui.AnswerMessageBoxes(messages))
                {
                    // Each pass uses a new dialog, so the checkbox it opens with reflects what the
                    // previous pass saved.
                    foreach (bool activate in new[] { true, false })
                    {
                        using (var dialog = new PrivilegeElevationGlobalConfigDialog(folder))
                        {
                            Assert.Equal(DialogResult.OK, Show(dialog, f =>
                            {
                                var enable = Ui.Find<CheckBox>(f, "cbEnable");
                                // The box opens unchecked before activating and checked before
                                // deactivating.
                                Assert.Equal(!activate, enable.Checked);
                                enable.Checked = activate;
                                Ui.Click(f, "btnOk");
                            }));
                        }
                        // The enabled state is read back from the folder after each save.
                        Assert.Equal(activate, GlobalConfigBase.IsEnabled(folder));
                    }
                }
                // Only activating warns.
                Assert.Single(messages);
            });
        }

        /// <summary>
        /// Checks the field labels and display values that search takes from printer mappings and
        /// from the two kinds of task.
        /// </summary>
        [Fact]
        public void SearchTakesTheFieldsAndValuesOfEachSettingType()
        {
            // GetValues maps each field label to its display text for one setting element of the
            // named category.
            var values = SearchMediator.GetValues("Printer Mappings", Xml(@"<setting type='printerMapping' remote='\\server\p' undo='1' async='1' />"));
            Assert.Equal(@"\\server\p", values["Remote path"]);
            // The flag value '1' is shown as a descriptive sentence rather than as the raw value.
            Assert.Equal("Undo at logoff and refresh during printer mapping refresh", values["Undo at logoff"]);
            Assert.Equal("Run asynchronously", values["Run asynchronously"]);
            // A field whose attribute is absent gets no entry.
            Assert.False(values.ContainsKey("Run once"));

            // Computer tasks have their own fields; user tasks add the common options.
            Assert.Equal(new[] { "Command", "Timeout" }, SearchMediator.GetFields("Startup Tasks"));
            // Fields come back in a fixed order, with the common options after the fields of the
            // task itself.
            Assert.Equal(new[] { "Command", "Elevated task", "Timeout", "Run task", "Run once", "Run asynchronously" }, SearchMediator.GetFields("Logon Tasks"));
        }

        /// <summary>
        /// Steps from the middle item to the next one, then checks that the last item has no next
        /// and that a changed label blocks stepping.
        /// </summary>
        [Fact]
        public void NextAndPreviousStepThroughTheList()
        {
            // Each Write returns the same folder, so the last value is the folder that holds all
            // three items.
            string folder = null;
            foreach (string name in new[] { "P1", "P2", "P3" })
                folder = Write("Printer", name, @"<userEnvironmentSettings><setting type='printerMapping' remote='\\server\" + name + "' async='1' /></userEnvironmentSettings>");
            var list = new ListView();
            list.Items.AddRange(new[] { new ListViewItem("P1"), new ListViewItem("P2"), new ListViewItem("P3") });
            Ui.Run(() =>
            {
                // As in the multi-select test, the handle lets the list keep its selection.
                _ = list.Handle;
                // These are passed by ref to PrevOrNext; their values are not checked here.
                bool conditions = false, comments = false, assignments = false, history = false;
                // The middle item has both a previous and a next item.
                ListViewItem item = list.Items[1];
                item.Selected = true;
                using (UemSettingsDialog dialog = Open(folder, item))
                {
                    Show(dialog, f =>
                    {
                        Assert.True(Ui.Find<Button>(f, "btnPrevious").Enabled);
                        // Clicking Next ends the dialog without any OK click.
                        Ui.Click(f, "btnNext");
                    });
                    Assert.True(dialog.PrevOrNext(item, ref conditions, ref comments, ref assignments, ref history));
                }
                Assert.Equal("P3", list.SelectedItems.Cast<ListViewItem>().Single().Text);

                // At the last item there is no next one, and a changed label blocks stepping.
                item = list.Items[2];
                var messages = new List<string>();
                using (Ui.AnswerMessageBoxes(messages))
                using (UemSettingsDialog dialog = Open(folder, item))
                {
                    Show(dialog, f =>
                    {
                        Assert.False(Ui.Find<Button>(f, "btnNext").Enabled);
                        // After a label change, Previous is disabled as well.
                        Ui.Find<Control>(f, "textLabel").Text = "Changed";
                        Assert.False(Ui.Find<Button>(f, "btnPrevious").Enabled);
                        // Closing the form rather than clicking OK makes PrevOrNext return false
                        // below.
                        f.Close();
                    });
                    Assert.False(dialog.PrevOrNext(item, ref conditions, ref comments, ref assignments, ref history));
                }
                // Exactly one message box appears while this dialog is open, and it is answered
                // Yes.
                Assert.Single(messages);
            });
        }

        /// <summary>
        /// Enables Next and Previous from the item's position: for index 1 of 3, 1 &lt; 2 and 1
        /// &gt; 0 give both, and for index 2, 2 &lt; 2 turns Next off. The other four flags are
        /// passed as false.
        /// </summary>
        private UemSettingsDialog Open(string folder, ListViewItem item)
        {
            UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTree, item.Text);
            dialog.ShowNextPrev(item.Index < item.ListView.Items.Count - 1, item.Index > 0, false, false, false, false);
            return dialog;
        }

        /// <summary>
        /// Opens the named item at the given tree node and requires the dialog to end with OK.
        /// </summary>
        private void Edit(string folder, string name, string node, Action<Form> act)
        {
            using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTree, name, node))
            {
                Assert.Equal(DialogResult.OK, Show(dialog, act));
            }
        }

        /// <summary>
        /// The grid's settings (indents trimmed) with their values.
        /// </summary>
        private static Dictionary<string, string> Rows(DataGridView grid)
        {
            // Rows whose value is empty or not a string are skipped; ToDictionary throws if two
            // labels are the same after trimming.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !string.IsNullOrEmpty(r.Cells[1].Value as string))
                .ToDictionary(r => ((string)r.Cells[0].Value).Trim(), r => (string)r.Cells[1].Value);
        }

        /// <summary>
        /// Creates the folder when needed and writes name.xml; calls with the same folder name
        /// return the same path.
        /// </summary>
        private string Write(string folderName, string name, string xml)
        {
            string folder = Path.Combine(repository, folderName);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".xml"), xml);
            return folder;
        }

        /// <summary>
        /// The handler is attached before ShowDialog so it is in place when Shown fires; the result
        /// is the dialog's DialogResult.
        /// </summary>
        private static DialogResult Show(Form dialog, Action<Form> act)
        {
            Ui.WhenShown(dialog, act);
            return dialog.ShowDialog();
        }

        private static void AssertSaved(string folder, string name, string xpath)
        {
            // With no resolver, loading does not fetch any external resource named in the file.
            var document = new XmlDocument { XmlResolver = null };
            document.Load(Path.Combine(folder, name + ".xml"));
            // On failure the whole document is shown, so the saved XML can be seen next to the
            // XPath.
            Assert.True(document.SelectSingleNode(xpath) != null, document.OuterXml);
        }

        private static XmlElement Xml(string text)
        {
            // Each element comes from a new document of its own.
            var document = new XmlDocument();
            document.LoadXml(text);
            return document.DocumentElement;
        }

        /// <summary>
        /// Runs window code on a UI thread and answers the modal dialogs it opens.
        /// </summary>
        private static class Ui
        {
            /// <summary>
            /// Holds the first error raised inside a queued action; it is shared by all actions and
            /// reset at the start of each Run.
            /// </summary>
            private static Exception failure;
            /// <summary>
            /// A single timer that closes modal windows after a failure, made on the first failure
            /// and disposed when the body ends.
            /// </summary>
            private static System.Windows.Forms.Timer closer;

            /// <summary>
            /// Runs the body on a thread of its own with the WinForms context; the dialogs it
            /// shows run their own message loops there.
            /// </summary>
            public static void Run(Action body)
            {
                Exception error = null;
                // Clears any failure left by an earlier test.
                failure = null;
                var thread = new Thread(() =>
                {
                    // The WinForms context lets BeginInvoke and timers post work to this thread's
                    // message loops.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    try { body(); }
                    catch (Exception e) { error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }
                    finally { closer?.Dispose(); closer = null; }
                });
                // WinForms windows expect a single-threaded apartment, which must be set before
                // Start.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Blocks the test thread until the body and every modal loop it opened have ended.
                thread.Join();
                // An error from a queued action wins, since the body's own error often only
                // follows from it: for example, a dialog closed with Cancel makes the body's
                // Assert.Equal(OK) fail.
                error = failure ?? error;
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }

            /// <summary>
            /// Acts on the next shown form that matches, from within the modal loop that shows it.
            /// A failure there is kept for Run, and every open window is then closed.
            /// </summary>
            public static void Answer(Func<Form, bool> match, Action<Form> act)
            {
                // Polls every 50 ms; the ticks arrive through whichever message loop is running,
                // including a modal dialog's own loop.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Only visible forms count, so a form that has been made but not yet shown is
                    // skipped until a later tick.
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    if (form == null)
                        return;
                    // Disposed before acting so the action runs once, even if it opens further
                    // modal loops that keep pumping ticks.
                    timer.Dispose();
                    try { act(form); }
                    catch (Exception error) { Fail(error); }
                };
                timer.Start();
            }

            /// <summary>
            /// Acts on a form once its own Shown handling is done.
            /// </summary>
            public static void WhenShown(Form form, Action<Form> act)
            {
                // BeginInvoke defers the action until the current Shown handlers, the form's own
                // among them, have finished.
                form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
                {
                    try { act(form); }
                    catch (Exception error) { Fail(error); }
                }));
            }

            /// <summary>
            /// Only the first error is kept, and only one closer timer is started however many
            /// actions fail.
            /// </summary>
            private static void Fail(Exception error)
            {
                failure = failure ?? error;
                if (closer != null)
                    return;
                closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    // ToArray takes a copy because setting DialogResult closes forms and changes
                    // OpenForms. Message boxes get Yes and other modal forms get Cancel, so nested
                    // modal loops end one by one from the innermost.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
                        form.DialogResult = form.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.Cancel;
                };
                closer.Start();
            }

            /// <summary>
            /// Answers every message box with Yes, keeping its text, until disposed.
            /// </summary>
            public static IDisposable AnswerMessageBoxes(List<string> texts)
            {
                // Polls on the same 50 ms timer; the timer itself is returned, so disposing it
                // stops the answering.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // ToArray takes a copy because answering a box closes it and changes OpenForms
                    // while the loop runs.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        // The message box form has no public property for its text, so it is read
                        // from its private field.
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = DialogResult.Yes;
                    }
                };
                timer.Start();
                return timer;
            }

            public static void Click(Form form, string button)
            {
                Find<Button>(form, button).PerformClick();
            }

            public static T Find<T>(Control parent, string name) where T : Control
            {
                // Searching descendants with true; Single throws unless exactly one control has
                // that name.
                return (T)parent.Controls.Find(name, true).Single();
            }

            public static T Field<T>(object target, string field)
            {
                // GetField returns null for a name that does not exist, so a wrong name fails with
                // an exception here.
                return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
            }

            /// <summary>
            /// Depth first, each control before its children.
            /// </summary>
            public static IEnumerable<Control> All(Control parent)
            {
                foreach (Control c in parent.Controls)
                {
                    yield return c;
                    foreach (Control d in All(c))
                        yield return d;
                }
            }
        }
    }
}
