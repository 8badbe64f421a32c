/*
 * Runs two theories for every dialog kind listed in Kinds: one creates, renames or relabels, and
 * duplicates an item, and the other checks that a required field left empty is refused. The
 * constructor copies the sample ADMX template into the repository and sets the console's static
 * settings, assignments and repository folder by reflection. Dispose releases the tree and clears
 * the GPO cache, the temporary folder and the registry value. The nested Ui class starts one
 * long-lived STA thread running a message loop and sends each test body to it synchronously.
 * Actions on dialogs are queued on polling timers that fire inside the modal loop ShowDialog
 * starts.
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
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.Assignments;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Microsoft.Win32;
using Xunit;
using TreeNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// Mono's WinForms keeps to one UI thread, made here while no other test runs.
    /// </summary>
    [CollectionDefinition(nameof(UemDialogsTests), DisableParallelization = true)]
    public class UemDialogsCollection
    {
    }

    /// <summary>
    /// The UEM dialogs the list creates per folder, driven as InfoPane drives them: create an item
    /// in an empty folder, edit (rename) it, duplicate it, and refuse a required field left empty.
    /// </summary>
    [Collection(nameof(UemDialogsTests))]
    public class UemDialogsTests : IDisposable
    {
        /// <summary>
        /// Added as a checked category of the GPO contents in EditSamplePolicy, with sample.admx as
        /// its template.
        /// </summary>
        private const string SampleCategory = "Test.Policies.Sample:SampleCategory";

        /// <summary>
        /// One dialog kind: its folder, the dialog the factory picks, how to fill in and clear the
        /// required field, where the saved value shows in the XML, and the refusal message.
        /// </summary>
        private sealed class Kind
        {
            /// <summary>
            /// Folder is relative to the repository; Dialog is the class name the factory should
            /// return; XPath must match the saved file; Message is the first message box text
            /// expected on refusal.
            /// </summary>
            public string Folder, Dialog, XPath, Message;
            /// <summary>
            /// Clear is null for kinds that are left as they open in the refusal test.
            /// </summary>
            public Action<Form> Fill, Clear;
            /// <summary>
            /// When false, the edit step changes the label instead of the name, so the file keeps
            /// its first name.
            /// </summary>
            public bool Renames = true;
        }

        /// <summary>
        /// Each key is one case of both theories.
        /// </summary>
        private static readonly Dictionary<string, Kind> Kinds = new Dictionary<string, Kind>
        {
            ["Drive"] = new Kind
            {
                Folder = "Drive", Dialog = "DriveMappingDialog",
                Fill = f => { Set(f, "textUnc", @"\\server\share"); Ui.Find<ComboBox>(f, "cbDrive").SelectedItem = "H:"; },
                Clear = f => Set(f, "textUnc", ""),
                XPath = @"/userEnvironmentSettings/setting[@type='driveMapping'][@remote='\\server\share'][@drive='H:']",
                Message = "Remote path can not be empty.",
            },
            ["EnvVar"] = new Kind
            {
                Folder = "EnvVar", Dialog = "EnvVarDialog",
                Fill = f => { Set(f, "textVariable", "DEMO"); Set(f, "textValue", "1"); },
                Clear = f => Set(f, "textVariable", ""),
                XPath = "/userEnvironmentSettings/setting[@type='envVar'][@variable='DEMO'][@value='1']",
                Message = "Variable name can not be empty.",
            },
            ["FTA"] = new Kind
            {
                Folder = "FTA", Dialog = "FtaDialog",
                Fill = f => { Set(f, "textExtension", ".demo"); Set(f, "textProgram", "notepad.exe"); },
                Clear = f => Set(f, "textProgram", ""),
                XPath = "/userEnvironmentSettings/setting[@type='fta'][@extension='.demo'][@path='notepad.exe']",
                Message = "Program can not be empty.",
            },
            ["MUI"] = new Kind
            {
                Folder = Path.Combine("Settings", "MUI"), Dialog = "DisplayLanguageDialog",
                Fill = f => Set(f, "cbLanguage", "nl-NL"),
                Clear = f => Set(f, "cbLanguage", ""),
                XPath = "/userEnvironmentSettings/setting[@type='mui'][@language='nl-NL']",
                Message = "Display language can not be empty.",
            },
            ["ConditionSet"] = new Kind
            {
                // Renaming a condition set first checks where it is used, so the edit changes the label.
                Folder = "ConditionSet", Dialog = "ConditionSetDialog", Renames = false,
                Fill = f => typeof(UemSettingsDialog).GetMethod("ReplaceConditions", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f, new object[] { Xml("<conditions><b b='64'/></conditions>") }),
                XPath = "/conditions/b[@b='64']",
                Message = "No conditions are configured.",
            },
            ["ADMX"] = new Kind
            {
                Folder = "ADMX", Dialog = "GpoDialog",
                Fill = EditSamplePolicy,
                XPath = "/userEnvironmentSettings/setting[@type='gpo']/Settings/Setting[PolicyName='SampleText'][Status='Enabled']",
                Message = "No ADMX-based settings are configured.",
            },
            ["Horizon"] = new Kind
            {
                Folder = "Horizon", Dialog = "HorizonViewPolicyDialog",
                Fill = f => Ui.Find<CheckBox>(f, "cbusb").Checked = true,
                Clear = f => Ui.Find<CheckBox>(f, "cbusb").Checked = false,
                XPath = "/userEnvironmentSettings/setting[@type='horizonPolicy'][@usb='1']",
                Message = "No policies selected.",
            },
            ["ComputerHorizon"] = new Kind
            {
                Folder = Path.Combine("Computer", "Horizon"), Dialog = "HorizonComputerPolicyDialog",
                Fill = f => Ui.Find<CheckBox>(f, "cbprinting").Checked = true,
                Clear = f => Ui.Find<CheckBox>(f, "cbprinting").Checked = false,
                XPath = "/userEnvironmentSettings/setting[@type='horizonPolicy'][@printing='1']",
                Message = "No policies selected.",
            },
            ["ApplicationBlocking"] = new Kind
            {
                Folder = "ApplicationBlocking", Dialog = "ApplicationBlockingDialog",
                Fill = f =>
                {
                    // The browser is answered before the click that opens it, because that click
                    // blocks in the browser's modal loop.
                    Ui.Answer(g => g is GenericFileOrFolderBrowserDialog, g => { Set(g, "txtPath", @"C:\Apps\bad.exe"); Ui.Click(g, "btnOK"); });
                    Ui.Click(f, "buttonAddlistBlock");
                },
                XPath = @"/userEnvironmentSettings/setting[@type='applicationBlocking'][@subType='path'][@block='C:\Apps\bad.exe']",
                Message = "Please configure at least one path to allow or block.",
            },
            ["AppVolumes"] = new Kind
            {
                Folder = "AppVolumes", Dialog = "AppVolumesDialog",
                Fill = f => Set(f, "textApplication", "Office"),
                Clear = f => Set(f, "textApplication", ""),
                XPath = "/userEnvironmentSettings/setting[@type='appVolumes'][@application='Office']",
                Message = "Application can not be empty.",
            },
        };

        /// <summary>
        /// MemberData takes each case as an object array, here one key per array.
        /// </summary>
        public static IEnumerable<object[]> KindNames => Kinds.Keys.Select(k => new object[] { k });

        /// <summary>
        /// Unique per test instance, so cases never share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "uem-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string repository;
        /// <summary>
        /// Not readonly, because it is assigned inside the lambda that runs on the UI thread.
        /// </summary>
        private TreeView iniTree;

        public UemDialogsTests()
        {
            // Assignments are collected from the "general" folder one level above this repository
            // folder.
            repository = Path.Combine(root, "general", "FlexRepository");
            // ADMX Templates of the repository: the sample template of the AdmX tests.
            string templates = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(UemDialogsTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "..", "AdmX.Tests", "data", "templates"));
            string store = Path.Combine(repository, "ADMX Templates");
            // The language file goes in an en-US subfolder next to the template.
            Directory.CreateDirectory(Path.Combine(store, "en-US"));
            File.Copy(Path.Combine(templates, "sample.admx"), Path.Combine(store, "sample.admx"));
            File.Copy(Path.Combine(templates, "en-US", "sample.adml"), Path.Combine(store, "en-US", "sample.adml"));

            // What the console sets at start: its settings (none of the logs or histories are on),
            // the assignments of the share and the repository folder.
            object settings = FormatterServices.GetUninitializedObject(typeof(Settings));
            // Never constructed, so never to be finalized (disposed) either.
            GC.SuppressFinalize(settings);
            // Set on MainForm's private static field, as the console does at start.
            typeof(MainForm).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, settings);
            typeof(MainForm).GetProperty("AssignedItems").SetValue(null, AssignedItems.Collect(Path.Combine(root, "general")));
            // Unlike the other two values, the repository folder is set here as well.
            typeof(MainForm).GetProperty("FlexRepositoryFolder").SetValue(null, repository);
            // Window objects are made on the UI thread.
            Ui.Run(() => iniTree = new TreeView());
        }

        public void Dispose()
        {
            // The tree was made on the UI thread, so it is disposed there too.
            Ui.Run(() => iniTree.Dispose());
            // Each test uses a new temporary repository, so the cached GPO data is cleared.
            MainForm.ClearGpoCache();
            // Unconditional: the constructor always creates this folder.
            Directory.Delete(root, true);
            // The dialogs remember their size in the console's key.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Dorbefen\Flex Profiles\Management Console", true))
            {
                key?.DeleteValue("UEM Settings Dialog Preferences", false);
            }
        }

        [Theory]
        [MemberData(nameof(KindNames))]
        public void CreatesEditsAndDuplicatesAnItem(string name)
        {
            // Each case starts from an empty folder for its kind.
            Kind kind = Kinds[name];
            string folder = Path.Combine(repository, kind.Folder);
            Ui.Run(() =>
            {
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForAdd(folder, iniTree))
                {
                    // The factory picks the dialog class from the folder, checked here by class
                    // name.
                    Assert.Equal(kind.Dialog, dialog.GetType().Name);
                    Assert.Equal(DialogResult.OK, Show(dialog, f =>
                    {
                        // Fill runs before the name is set, since some kinds open further dialogs
                        // while filling.
                        kind.Fill(f);
                        Set(f, "textName", "One");
                        Set(f, "textComments", "Note");
                        Ui.Click(f, "btnOK");
                    }));
                    // FileName is the name the item was saved under.
                    Assert.Equal("One", dialog.FileName);
                }
                AssertSaved(folder, "One", kind.XPath);
                // The text in textComments is saved in a separate .comments file next to the XML.
                Assert.True(File.Exists(Path.Combine(folder, "One.comments")));

                // Reopened, the item shows what was saved and saves it again under the new name.
                string edited = kind.Renames ? "Two" : "One";
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForEdit(folder, iniTree, "One"))
                {
                    Assert.Equal(DialogResult.OK, Show(dialog, f =>
                    {
                        // Condition sets change their label instead, as noted on their Kind.
                        Set(f, kind.Renames ? "textName" : "textLabel", kind.Renames ? "Two" : "Edited");
                        Ui.Click(f, "btnOK");
                    }));
                }
                AssertSaved(folder, edited, kind.XPath);
                // Exactly two files remain, so for a rename the files saved under the old name are
                // gone.
                Assert.Equal(new[] { edited + ".comments", edited + ".xml" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));

                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForDuplicate(folder, iniTree, edited))
                {
                    Assert.Equal(DialogResult.OK, Show(dialog, f => Ui.Click(f, "btnOK")));
                    // A duplicate is saved under "Copy of " followed by the source name.
                    Assert.Equal("Copy of " + edited, dialog.FileName);
                }
                AssertSaved(folder, "Copy of " + edited, kind.XPath);
                // The source item is left as it was.
                AssertSaved(folder, edited, kind.XPath);
                Assert.True(File.Exists(Path.Combine(folder, "Copy of " + edited + ".comments")));
            });
        }

        [Theory]
        [MemberData(nameof(KindNames))]
        public void RefusesAnEmptyRequiredField(string name)
        {
            Kind kind = Kinds[name];
            string folder = Path.Combine(repository, kind.Folder);
            Ui.Run(() =>
            {
                var messages = new List<string>();
                using (Ui.AnswerMessageBoxes(messages))
                using (UemSettingsDialog dialog = UemSettingsDialog.GetUemDialogForAdd(folder, iniTree))
                {
                    Show(dialog, f =>
                    {
                        // Kinds with nothing to clear are left as they open.
                        if (kind.Clear != null)
                        {
                            // Filling and then clearing leaves only the required field empty:
                            // EnvVar, for example, fills the variable and the value and then
                            // clears the variable, which must give "Variable name can not be
                            // empty."
                            kind.Fill(f);
                            kind.Clear(f);
                        }
                        Set(f, "textName", "Bad");
                        // The refused OK leaves the dialog open and shows a message, which is
                        // answered and recorded.
                        Ui.Click(f, "btnOK");
                        // Still open: cancelling asks whether to drop the changes.
                        f.DialogResult = DialogResult.Cancel;
                    });
                }
                // Only the first message is checked, since cancelling may show another.
                Assert.Equal(kind.Message, messages.First());
                // The refusal saves no file.
                Assert.False(File.Exists(Path.Combine(folder, "Bad.xml")));
            });
        }

        private static DialogResult Show(UemSettingsDialog dialog, Action<Form> act)
        {
            // Matches this dialog instance, and acts on the first tick after it becomes visible.
            Ui.Answer(f => f == dialog, act);
            return dialog.ShowDialog();
        }

        private static void AssertSaved(string folder, string name, string xpath)
        {
            // With no resolver, loading does not fetch any external resource named in the file.
            var document = new XmlDocument { XmlResolver = null };
            document.Load(Path.Combine(folder, name + ".xml"));
            Assert.NotNull(document.SelectSingleNode(xpath));
        }

        private static void Set(Control form, string control, string text)
        {
            // Sets the Text of any control, so a ComboBox such as cbLanguage gets typed text
            // rather than a chosen item.
            Ui.Find<Control>(form, control).Text = text;
        }

        private static XmlElement Xml(string text)
        {
            var document = new XmlDocument();
            document.LoadXml(text);
            return document.DocumentElement;
        }

        /// <summary>
        /// Opens the ADMX settings window from the dialog and enables the sample policy in it, as
        /// the AdmX tests drive the policy editor.
        /// </summary>
        private static void EditSamplePolicy(Form dialog)
        {
            // The policy form opens modally from buttonEdit, so it is answered before that click.
            Ui.Answer(f => f is GpoForm, form =>
            {
                // The contents and the tree are private fields of the form.
                var gpo = Ui.Field<IGpoContents>(form, "_gpo");
                var tree = Ui.Field<Tree>(form, "_globalTree");
                gpo.Categories.Add(new CheckedCategory { Name = SampleCategory, AdmX = "sample.admx" });
                // The user tree must hold exactly one child node, and the sample policy is looked
                // up in it by name.
                TreeNode node = tree.User.Children.Single();
                Policy policy = node.Policies.Single(p => p.Name == "SampleText");
                // The editor is built and shown modelessly, so its controls can be set without
                // starting another modal loop.
                using (var editor = new Editor((GpoForm)form, node, gpo, policy, false, false))
                {
                    editor.Show();
                    Ui.Find<RadioButton>(editor, "_radioEnabled").Checked = true;
                    Ui.Find<TextBox>(editor, "textBoxGreetingText").Text = "Hello";
                    // Apply writes the enabled policy with its text into the GPO contents.
                    Ui.Click(editor, "_btnApply");
                }
                // Closing the form returns control to the dialog, which then saves the policy.
                form.Close();
            });
            Ui.Click(dialog, "buttonEdit");
        }

        /// <summary>
        /// Runs window code on one UI thread with the WinForms context, and answers the modal
        /// dialogs it opens (as tests/AdmX.Tests does).
        /// </summary>
        private static class Ui
        {
            /// <summary>
            /// The thread is made on first use; the event holds the caller until the context has
            /// been taken, and Application.Run then keeps a message loop going for Send.
            /// </summary>
            private static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
            {
                SynchronizationContext context = null;
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    context = SynchronizationContext.Current;
                    ready.Set();
                    Application.Run();
                });
                // A background thread does not keep the test process alive after the tests end.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                return context;
            });

            public static void Run(Action body)
            {
                Exception error = null;
                // Send blocks until the body has run on the UI thread, modal loops included.
                UiThread.Value.Send(_ =>
                {
                    try { body(); }
                    catch (Exception e) { error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }
                }, null);
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }

            /// <summary>
            /// Acts on the next shown form that matches, from within the modal loop that shows it.
            /// </summary>
            public static void Answer(Func<Form, bool> match, Action<Form> act)
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    if (form == null)
                        return;
                    // Disposed before acting so the action runs once, even if it opens further
                    // modal loops.
                    timer.Dispose();
                    act(form);
                };
                timer.Start();
            }

            /// <summary>
            /// Answers every message box with Yes, keeping its text, until disposed.
            /// </summary>
            public static IDisposable AnswerMessageBoxes(List<string> texts)
            {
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
        }
    }
}
