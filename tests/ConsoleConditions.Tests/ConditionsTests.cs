/*
 * Drives the conditions control as a user would and checks both its tree text and the XML it reads
 * and writes. Each test sends its body through the nested Ui class to one shared STA thread with a
 * message loop, and Hosted puts a fresh control on a shown form there. Opening an editor blocks
 * the clicking call, so each answer is queued with Ui.Answer before that click, and its timer acts
 * from inside the window's modal loop. A failure inside an answer aborts the window, and Ui.Run
 * rethrows it after the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.Assignments;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The conditions control as the panes and UEM dialogs hold it: conditions added through its
    /// Add menu and their editors, edited, combined, grouped and removed, and written as XML.
    /// Window tests of the console share one collection, so they never run side by side.
    /// </summary>
    [Collection("Console windows")]
    public class ConditionsTests
    {
        /// <summary>What each editor needs filled in before its OK takes it.</summary>
        static readonly Dictionary<string, string[]> Required = new Dictionary<string, string[]>
        {
            { "ads", new[] { "txtAttribute", "department" } },
            { "adSiteName", new[] { "txtValue", "Site1" } },
            { "cmd", new[] { "txtValue", "check.cmd" } },
            { "dayOfWeek", new[] { "cbMonday", "" } },
            { "dn", new[] { "txtValue", "OU=Sales,DC=corp" } },
            { "env", new[] { "txtName", "username" } },
            { "ip", new[] { "txtFrom1", "10", "txtTo1", "10" } },
            { "key", new[] { "txtKey", @"Software\Test" } },
            { "path", new[] { "txtValue", @"C:\Test" } },
            { "tsclient", new[] { "txtValue", "PC1" } },
            { "tsip", new[] { "txtFrom1", "10", "txtTo1", "10" } },
            { "userName", new[] { "txtValue", "jdoe" } },
            { "val", new[] { "txtKey", @"Software\Test" } },
            { "ver", new[] { "txtFileName", "app.exe", "txtMajor", "1" } },
            { "viewClientProp", new[] { "comboProperty", "Pool name" } },
        };

        [Fact]
        public void EveryKindIsAddedThroughItsEditorAndItsXmlReadBack()
        {
            Ui.Run(() => Hosted(control =>
            {
                control.SetConditions(Xml("<conditions />"));
                // Kinds are the Tag strings of the Add menu. Items without a Tag are skipped, and
                // ref is left out because it needs a condition set repository, which its own test
                // sets up.
                List<string> kinds = MenuItems(control).Select(i => (string)i.Tag).Where(t => t != null && t != "ref").ToList();
                // Pins the menu at 23 kinds; adding or removing a kind changes this count and may
                // need an entry in Required.
                Assert.Equal(23, kinds.Count);
                foreach (string kind in kinds)
                    Add(control, kind, editor =>
                    {
                        if (kind == "member")
                        {
                            // The directory picker takes the typed name as the picked group.
                            Ui.Answer(f => f.Name == "NamePrompt", f => { Ui.Find<Control>(f, "txtName").Text = "Sales"; Ui.Click(f, "btnOK"); });
                            // The answer is queued before Browse, because Browse shows NamePrompt
                            // modally and does not return until that window closes.
                            Ui.Click(editor, "btnBrowse");
                        }
                        string[] fields;
                        // Required holds name/value pairs, so ip and ver fill two fields each; a
                        // kind without an entry is expected to accept OK as it is.
                        if (Required.TryGetValue(kind, out fields))
                            for (int i = 0; i < fields.Length; i += 2)
                                Set(editor, fields[i], fields[i + 1]);
                    });

                XmlElement written = control.GetConditions();
                // Each condition is written as one child element named after its kind, in the
                // order it was added.
                Assert.Equal(kinds, written.ChildNodes.Cast<XmlElement>().Select(e => e.Name));
                // Each condition is described, none shown as its raw XML.
                Assert.All(Nodes(control), n => Assert.DoesNotContain("<", n.Text));
                // The picked group is stored with its name in g and a SID in s; S-1-5-21- is the
                // prefix of domain and machine account SIDs.
                XmlElement member = (XmlElement)written.SelectSingleNode("member");
                Assert.EndsWith(@"\Sales", member.GetAttribute("g"));
                Assert.StartsWith("S-1-5-21-", member.GetAttribute("s"));

                // Reading the written XML back must give exactly the same XML, with no unknown
                // content and no change marked.
                control.SetConditions(written);
                Assert.False(control.HasUnknownContent);
                Assert.False(control.IsDirty);
                Assert.Equal(written.OuterXml, control.GetConditions().OuterXml);
            }));
        }

        [Fact]
        public void ConditionsAreCombinedGroupedEditedAndRemoved()
        {
            Ui.Run(() => Hosted(control =>
            {
                int changes = 0;
                // Counts ConditionsChanged events; only a lower bound is checked below.
                control.ConditionsChanged += (_, __) => changes++;
                control.SetConditions(Xml("<conditions><env n='a' /><env n='b' /><env n='c' /></conditions>"));
                // Indices follow Nodes, a depth-first flattening of the tree, so children of a
                // group count too; here 0 is a, 1 is b and 2 is c. AndOr on b joins it with the
                // condition before it in one or element.
                Select(control, 1);
                Ui.Click(control, "btnAndOr");
                Select(control, 2);
                // NOT on c wraps it in a not element.
                Ui.Click(control, "btnNot");
                // Group adds a group node, written with g="1", and leaves it selected for the adds
                // below.
                MenuItems(control).Single(i => i.Text == "Group").PerformClick();
                // Conditions added while the group is selected go into it.
                Add(control, "env", f => Set(f, "txtName", "d"));
                Add(control, "env", f => Set(f, "txtName", "e"));
                // The newly added e is the selection here, so AndOr joins it with d, and the group
                // is written as an or element.
                Ui.Click(control, "btnAndOr");

                Assert.Equal(new[]
                {
                    "Environment variable 'a' exists",
                    "OR Environment variable 'b' exists",
                    "AND NOT Environment variable 'c' exists",
                    "AND the following group",
                    "Environment variable 'd' exists",
                    "OR Environment variable 'e' exists",
                }, Nodes(control).Select(n => n.Text));
                string combined = "<conditions><or><env n=\"a\" /><env n=\"b\" /></or><not><env n=\"c\" /></not>" +
                    "<or g=\"1\"><env n=\"d\" /><env n=\"e\" /></or></conditions>";
                Assert.Equal(combined, control.GetConditions().OuterXml);
                Assert.True(control.IsDirty);

                // Round trip of the nested form: or, not and a group all read back to the same
                // XML.
                control.SetConditions(Xml(combined));
                Assert.False(control.HasUnknownContent);
                Assert.Equal(combined, control.GetConditions().OuterXml);

                // After reloading, index 1 is b again, and the editor opened by Edit is expected
                // to show its current name.
                Select(control, 1);
                Ui.Answer(f => f is EnvVarCondition, f =>
                {
                    Assert.Equal("b", Ui.Find<Control>(f, "txtName").Text);
                    Set(f, "txtName", "b2");
                    Ui.Click(f, "btnOK");
                });
                Ui.Click(control, "btnEdit");
                // Removing a leaves b2 alone, so the or element around it disappears.
                Select(control, 0);
                Ui.Click(control, "btnRemove");
                Assert.Equal("Environment variable 'b2' exists", Nodes(control).First().Text);
                Assert.Equal("<conditions><env n=\"b2\" /><not><env n=\"c\" /></not><or g=\"1\"><env n=\"d\" /><env n=\"e\" /></or></conditions>",
                    control.GetConditions().OuterXml);
                Assert.True(control.IsDirty);
                // Eight user changes were made above: two AndOr clicks, one Not, one Group, two
                // adds, one edit and one remove.
                Assert.True(changes >= 8);

                // Clears IsDirty without touching the conditions.
                control.SkipDirtyChecking();
                Assert.False(control.IsDirty);

                // Computer settings: no conditions on the user or session; read-only: no changes.
                control.OnlyExposeComputerConditions();
                Assert.False(MenuItems(control).Single(i => (string)i.Tag == "userName").Enabled);
                Assert.True(MenuItems(control).Single(i => (string)i.Tag == "env").Enabled);
                control.IsReadOnly = true;
                Assert.False(Ui.Find<Button>(control, "btnAdd").Enabled);
                Assert.False(Ui.Find<Button>(control, "btnRemove").Enabled);
            }));
        }

        [Fact]
        public void ConditionSetReferencePicksAnExistingConditionSet()
        {
            // A throwaway repository with a ConditionSet folder. It holds two condition sets and
            // one file whose root is not conditions, which the picker leaves out.
            string repository = Path.Combine(Path.GetTempPath(), "mc-conditions-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(repository, "ConditionSet"));
            File.WriteAllText(Path.Combine(repository, "ConditionSet", "Office.xml"), "<conditions label='Office PCs'><env n='a' /></conditions>");
            File.WriteAllText(Path.Combine(repository, "ConditionSet", "Laptops.xml"), "<conditions><battery /></conditions>");
            File.WriteAllText(Path.Combine(repository, "ConditionSet", "Drive.xml"), "<userEnvironmentSettings />");
            // The repository folder is a static property of MainForm, found whether it is public
            // or not and set through reflection. The finally block restores it so other tests see
            // the old value.
            PropertyInfo folder = typeof(MainForm).GetProperty("FlexRepositoryFolder", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            object before = folder.GetValue(null);
            folder.SetValue(null, repository);
            try
            {
                Ui.Run(() => Hosted(control =>
                {
                    control.SetConditions(Xml("<conditions />"));
                    Add(control, "ref", f =>
                    {
                        ListView list = Ui.Find<ListView>(f, "listView");
                        // Listed by file name without extension, Laptops before Office, with the
                        // label attribute in the second column.
                        Assert.Equal(new[] { "Laptops", "Office" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                        Assert.Equal("Office PCs", list.Items[1].SubItems[1].Text);
                        // Selecting the item before OK picks it; the reference is written with the
                        // file name, extension included.
                        list.Items[1].Selected = true;
                    });
                    Assert.Equal("Condition Set 'Office' matches", Nodes(control).Single().Text);
                    Assert.Equal("<conditions><ref n=\"Office.xml\" /></conditions>", control.GetConditions().OuterXml);

                    Select(control, 0);
                    // Editing the reference reopens the picker with Office already selected;
                    // Cancel leaves the reference as it is.
                    Ui.Answer(f => f is ConditionSetReference, f =>
                    {
                        Assert.Equal("Office", Ui.Find<ListView>(f, "listView").SelectedItems[0].Text);
                        Ui.Click(f, "btnCancel");
                    });
                    Ui.Click(control, "btnEdit");

                    // A condition set can not refer to another one.
                    control.HideAddConditionSet();
                    Assert.False(MenuItems(control).Single(i => (string)i.Tag == "ref").Visible);
                }));
            }
            finally
            {
                folder.SetValue(null, before);
                Directory.Delete(repository, true);
            }
        }

        [Fact]
        public void EmptyRequiredFieldIsRefusedWithTheEditorsMessage()
        {
            Ui.Run(() => Hosted(control =>
            {
                control.SetConditions(Xml("<conditions />"));
                // Set from inside the nested answer and read after the menu click returns.
                string message = null;
                Ui.Answer(f => f is EnvVarCondition, f =>
                {
                    // Queued inside the editor's answer and before OK, because the refusal shows
                    // its message box modally from within the OK click.
                    Ui.Answer(m => m.GetType().Name == "MessageBoxForm", m =>
                    {
                        // Reads the text from the message box form's private msgbox_text field,
                        // then closes the box with OK.
                        message = (string)m.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
                        m.DialogResult = DialogResult.OK;
                    });
                    Ui.Click(f, "btnOK");
                    // A refused OK leaves the editor open, so the test closes it with Cancel.
                    Assert.True(f.Visible);
                    Ui.Click(f, "btnCancel");
                });
                // This click blocks until the editor closes; the answers queued above run inside
                // its loop.
                MenuItems(control).Single(i => (string)i.Tag == "env").PerformClick();

                Assert.Equal("Environment variable can not be empty.", message);
                // The editor was cancelled, so nothing was added.
                Assert.False(control.HasConditions);
            }));
        }

        [Fact]
        public void ConfigFileConditionsAreSavedWithTheirActions()
        {
            Ui.Run(() => Hosted(control =>
            {
                // The criteria carry the attributes ll, t and f beside the conditions. The test
                // expects t='3' to load as RunMapping for WhenMatched.
                var iniFile = new IniFile("Test.ini", null, new string[0]) { ProcessCriteria = @"<pc ll='1' t='3' f='0'><path p='C:\App' /></pc>" };
                var config = new ConditionsConfig(iniFile, control);
                Assert.Equal((int)ConditionsControl.Action.RunMapping, control.WhenMatched);
                Assert.Equal(@"File or folder 'C:\App' exists", Nodes(control).Single().Text);

                Ui.Find<ComboBox>(control, "comboOtherwise").SelectedItem = "Import only";
                Assert.True(control.IsDirty);
                // Save writes the control back into ProcessCriteria: ll and t are kept, and f
                // changes from 0 to 1 for Import only.
                config.Save(control);
                Assert.Equal(@"<pc ll=""1"" t=""3"" f=""1""><path p=""C:\App"" /></pc>", iniFile.ProcessCriteria);

                // DirectFlex imports and exports together: an import-only action is replaced.
                control.ConfigureMatchedOtherwiseCombos(true);
                // After the call with true, Otherwise is expected to be Stop instead of the Import
                // only chosen above.
                Assert.Equal((int)ConditionsControl.Action.Stop, control.Otherwise);
                control.HideToolTip();

                // Without conditions nothing is written, so the file is processed as before.
                Select(control, 0);
                Ui.Click(control, "btnRemove");
                config.Save(control);
                // Both properties end up null once the last condition is gone.
                Assert.Null(iniFile.ProcessCriteria);
                Assert.Null(iniFile.ProcessIfExists);
            }));
        }

        [Fact]
        public void AssignmentsShowTheConditionsOfTheirItems()
        {
            // A temporary general folder holding FlexRepository\Assignments, with one valid
            // assignment and one of an unexpected type.
            string general = Path.Combine(Path.GetTempPath(), "mc-assignments-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(general, "FlexRepository", "Assignments"));
            File.WriteAllText(Path.Combine(general, "FlexRepository", "Assignments", "Sales.xml"),
                @"<assignment type='JMP'><conditions><member g='CORP\Sales' /><or><env n='username' v='jdoe' /></or></conditions>" +
                "<items><item name='Outlook' type='application' /></items></assignment>");
            File.WriteAllText(Path.Combine(general, "FlexRepository", "Assignments", "Broken.xml"), "<assignment type='Other' />");
            try
            {
                // Runs on the UI thread because the output box created below is a control.
                Ui.Run(() =>
                {
                    // Collect is expected to flag Broken.xml as an error while still loading
                    // Sales.xml.
                    AssignedItems assigned = AssignedItems.Collect(general);
                    Assert.True(assigned.HasErrors);
                    // Items are looked up by path under the general folder; Word is in no
                    // assignment.
                    Assert.False(assigned.Contains(Path.Combine(general, "Word")));
                    using (var output = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.RichTextBoxEx())
                    {
                        // One assignment, Sales, lists Outlook. Its member group and the user name
                        // from its env condition are rendered as indented lists.
                        Assert.Equal(1, assigned.RenderOutput(Path.Combine(general, "Outlook"), output));
                        // Only groups and users: one list of each.
                        Assert.Equal(new[] { "Sales", "     User Group:", @"          CORP\Sales", "     User:", "          jdoe" },
                            output.Text.Split('\r', '\n').Where(l => l.Length > 0));
                    }
                });
            }
            finally
            {
                Directory.Delete(general, true);
            }
        }

        /// <summary>
        /// Shows the form so the control and its children are created before the body runs; the
        /// using block disposes the form when the body returns or throws.
        /// </summary>
        static void Hosted(Action<ConditionsControl> body)
        {
            using (var form = new Form())
            {
                var control = new ConditionsControl { Dock = DockStyle.Fill };
                form.Controls.Add(control);
                form.Show();
                body(control);
            }
        }

        /// <summary>Adds a condition through the Add menu: its editor is filled in, then OK.</summary>
        static void Add(ConditionsControl control, string kind, Action<Form> fill)
        {
            // Any form implementing ICondition is taken as the editor. The answer is queued before
            // the menu click, since that click opens the editor modally and blocks.
            Ui.Answer(f => f is ICondition, f =>
            {
                fill(f);
                Ui.Click(f, "btnOK");
            });
            // Single throws unless exactly one menu item has this Tag.
            MenuItems(control).Single(i => (string)i.Tag == kind).PerformClick();
        }

        static void Set(Form editor, string field, string value)
        {
            // A check box ignores the value and is only checked, so dayOfWeek pairs cbMonday with
            // an empty string.
            Control control = Ui.Find<Control>(editor, field);
            if (control is CheckBox box)
                box.Checked = true;
            else
                control.Text = value;
        }

        static IEnumerable<KryptonContextMenuItem> MenuItems(ConditionsControl control)
        {
            // Reads the control's private menuItems field and keeps only its
            // KryptonContextMenuItem entries.
            return Ui.Field<KryptonContextMenuItems>(control, "menuItems").Items.OfType<KryptonContextMenuItem>();
        }

        static IEnumerable<TreeNode> Nodes(ConditionsControl control)
        {
            // Every node of the tree view as one flat sequence, each parent before its children.
            return All(Ui.Find<TreeView>(control, "treeView").Nodes);
        }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        static void Select(ConditionsControl control, int index)
        {
            // ElementAt uses the same flat order, so an index counts nodes nested in groups.
            Ui.Find<TreeView>(control, "treeView").SelectedNode = Nodes(control).ElementAt(index);
        }

        static XmlElement Xml(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        /// <summary>
        /// Runs window code on one UI thread with its message loop, and answers the modal windows
        /// the code opens.
        /// </summary>
        static class Ui
        {
            /// <summary>
            /// One background STA thread serves every test in the process. It is created on first
            /// use and runs Application.Run without a form, so its loop lasts as long as the
            /// process.
            /// </summary>
            static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
            {
                SynchronizationContext context = null;
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    context = SynchronizationContext.Current;
                    // The context is handed back only after it is current on the new thread, so
                    // the first Send has a loop to run on.
                    ready.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
                return context;
            });

            // A failure inside a modal window is kept here, the window closed, and the failure
            // thrown once the test body is done.
            static Exception answerError;

            public static void Run(Action body)
            {
                Exception error = null;
                // Send blocks the test thread until the body has run on the UI thread, so the
                // body's asserts and the answers' timers all run there.
                UiThread.Value.Send(_ =>
                {
                    // Cleared for each test, since the thread and this field are shared by all of
                    // them.
                    answerError = null;
                    try { body(); }
                    catch (Exception e) { error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }
                    // An answer's failure is reported in place of the body's, since aborting its
                    // window can cause a later failure in the body.
                    error = answerError ?? error;
                }, null);
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }

            /// <summary>Acts on the next shown form that matches, from within the modal loop showing it.</summary>
            public static void Answer(Func<Form, bool> match, Action<Form> act)
            {
                // Polls every 50 ms. The timer ticks inside any modal loop on this thread, so it
                // reaches windows that open after Answer returns.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Takes the last visible match among the open forms, which is the most
                    // recently opened one.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                    if (form == null)
                        return;
                    // Disposed before acting, so an act that opens more modal windows is not run
                    // again by later ticks.
                    timer.Dispose();
                    try { act(form); }
                    catch (Exception error)
                    {
                        answerError = answerError ?? error;
                        // Abort closes the modal window and ends its loop, so the blocked click in
                        // the body returns.
                        form.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Start();
            }

            public static void Click(Control parent, string button)
            {
                Find<Button>(parent, button).PerformClick();
            }

            public static T Find<T>(Control parent, string name) where T : Control
            {
                // Searches nested children by Name; Single fails the test if the name is missing
                // or repeated.
                return (T)parent.Controls.Find(name, true).Single();
            }

            public static T Field<T>(object target, string field)
            {
                // Only private instance fields are searched; a wrong name leaves GetField with
                // null, and the call then throws.
                return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
            }
        }
    }
}
