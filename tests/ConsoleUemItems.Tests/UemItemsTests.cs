/*
 * Drives the management console's main window through its ribbon commands, item list and dialogs,
 * then checks both the window state and the XML files under the share's FlexRepository folder.
 * Each test first prepares a share and registry values. It then passes Ui.Run a chain of steps in
 * the order the windows are expected to open: Ready steps act on the main form, and When steps act
 * on the dialog that matches their predicate. The private helpers Open, Command and Selected keep
 * ribbon and list access in one place. Item writes repository files, and Field reads private
 * dialog state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.UI;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.UEM;
using Microsoft.Win32;
using Xunit;
using AdmxNode = Dorbefen.FlexProfiles.AdmX.Model.TreeNode;
using Tree = Dorbefen.FlexProfiles.AdmX.Model.Tree;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The UEM tabs of the main window, driven from the ribbon and the item list as a user does.
    /// </summary>
    [Collection("Management Console settings key")]
    public class UemItemsTests : ConsoleTestBase
    {
        /// <summary>
        /// Walks one item through create, edit, duplicate and remove. Removing the duplicate while
        /// keeping the original lets the final files tell the edit apart from the copy.
        /// </summary>
        [Fact]
        public void CreatesEditsDuplicatesAndRemovesAnItemFromTheRibbon()
        {
            string share = NewShare(true);
            UseShare(share);
            // Folder where the drive mapping items are expected, checked after the window closes.
            string folder = General(share, "FlexRepository", "Drive");

            Ui.Run(Ui.Ready(form =>
                {
                    // Create is only usable once the Drive Mappings node is selected, because
                    // Command asserts that the command is enabled.
                    Open(form, "ribbonTabUserEnvironment", "treeViewUserEnv", "Drive Mappings");
                    Command(form, "commandCreate");
                }),
                Ui.When<Form>(f => f.GetType().Name == "DriveMappingDialog", f =>
                {
                    Ui.Find<Control>(f, "textUnc").Text = @"\\server\share";
                    Ui.Find<ComboBox>(f, "cbDrive").SelectedItem = "H:";
                    Ui.Find<Control>(f, "textName").Text = "Home";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // A new item comes back selected, which lets the following Edit act on it
                    // without clicking the list.
                    Assert.Equal(new[] { "Home" }, Selected(form));
                    Command(form, "commandEdit");
                }),
                Ui.When<Form>(f => f.GetType().Name == "DriveMappingDialog", f =>
                {
                    Ui.Find<ComboBox>(f, "cbDrive").SelectedItem = "P:";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form => Command(form, "commandDuplicate")),
                Ui.When<Form>(f => f.GetType().Name == "DriveMappingDialog", f => Ui.Find<Button>(f, "btnOK").PerformClick()),
                Ui.Ready(form =>
                {
                    // The copy is named with a "Copy of " prefix and comes back selected, so
                    // Remove deletes the copy and not the original.
                    Assert.Equal(new[] { "Copy of Home" }, Selected(form));
                    Command(form, "commandRemove");
                }),
                Ui.When<Form>(f => f.Text == "Delete User Environment setting?", f => f.DialogResult = DialogResult.OK),
                Ui.Ready(form =>
                {
                    // Only the original is left once the delete confirmation is answered with OK.
                    Assert.Equal(new[] { "Home" }, Ui.Get<ListView>(form, "listUemItems").Items.Cast<ListViewItem>().Select(i => i.Text));
                    form.Close();
                }));

            // The edit changed the drive from H: to P:, so the saved file must carry the new
            // letter.
            Assert.Contains("drive=\"P:\"", File.ReadAllText(Path.Combine(folder, "Home.xml")));
            // Removing an item also deletes its file from the repository.
            Assert.False(File.Exists(Path.Combine(folder, "Copy of Home.xml")));
        }

        /// <summary>
        /// Registers two environments under the Environments key, with Test as the default so the
        /// window opens on the test share.
        /// </summary>
        [Fact]
        public void ExportsAndImportsItemsBetweenEnvironments()
        {
            string test = NewShare(true);
            string production = NewShare(true);
            // Each share starts with one distinct item, Home in test and Work in production, so
            // the export and import directions can be told apart.
            Item(test, "Drive", "Home", "<setting type='driveMapping' remote='\\\\server\\home' drive='H:' />");
            Item(production, "Drive", "Work", "<setting type='driveMapping' remote='\\\\server\\work' drive='W:' />");
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Test", test);
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Production", production);
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Default Environment", "Test");

            Ui.Run(Ui.Ready(form =>
                {
                    Open(form, "ribbonTabUserEnvironment", "treeViewUserEnv", "Drive Mappings");
                    // Item 0 is Home, the only item of the test share.
                    Ui.Get<ListView>(form, "listUemItems").Items[0].Selected = true;
                    Command(form, "commandExport");
                }),
                Ui.When<Form>(f => f.GetType().Name == "ExportItem", f =>
                {
                    // The target environment is picked by its display text in the combo.
                    Ui.Find<ComboBox>(f, "combo").Text = "'Production' environment";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.When<Form>(f => f.Text == "Export Results", f => f.DialogResult = DialogResult.OK),
                Ui.Ready(form => Command(form, "commandImport")),
                Ui.When<Form>(f => f.GetType().Name == "ImportItem", f =>
                {
                    // Import reads from the chosen environment and then asks for a file; the next
                    // step answers that file dialog with Work.xml from production.
                    Ui.Find<ComboBox>(f, "combo").Text = "'Production' environment";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.FileDialog(General(production, "FlexRepository", "Drive", "Work.xml")),
                Ui.When<Form>(f => f.Text == "Import Results", f => f.DialogResult = DialogResult.OK),
                Ui.Ready(form =>
                {
                    // The list shows the test share's own item plus the imported one.
                    Assert.Equal(new[] { "Home", "Work" }, Ui.Get<ListView>(form, "listUemItems").Items.Cast<ListViewItem>().Select(i => i.Text));
                    form.Close();
                }));

            // Export copied Home into production, and import copied Work into test.
            Assert.Contains("\\\\server\\home", File.ReadAllText(General(production, "FlexRepository", "Drive", "Home.xml")));
            Assert.Contains("\\\\server\\work", File.ReadAllText(General(test, "FlexRepository", "Drive", "Work.xml")));
        }

        /// <summary>
        /// One printer item carries a tag and one does not, so both kinds of group header are
        /// checked.
        /// </summary>
        [Fact]
        public void GroupsTheListByTag()
        {
            string share = NewShare(true);
            UseShare(share);
            Item(share, "Printer", "P1", "<setting type='printerMapping' remote='\\\\server\\p1' tag='Office' />");
            Item(share, "Printer", "P2", "<setting type='printerMapping' remote='\\\\server\\p2' />");
            // Grouping starts switched off through this registry value.
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Group By Tag", 0);

            Ui.Run(Ui.Ready(form =>
                {
                    Open(form, "ribbonTabUserEnvironment", "treeViewUserEnv", "Printer Mappings");
                    var list = Ui.Get<ListView>(form, "listUemItems");
                    // With grouping off, the tag is shown as the last column.
                    Assert.False(list.ShowGroups);
                    Assert.Equal("Tag", list.Columns[list.Columns.Count - 1].Text);

                    // Turning grouping on moves the tag from a column into group headers; an item
                    // without a tag goes to the "No tag applied" group.
                    Ui.Get<KryptonRibbonGroupButton>(form, "ribbonGroupButtonGroupByTag").PerformClick();
                    Assert.True(list.ShowGroups);
                    Assert.DoesNotContain("Tag", list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                    Assert.Equal("Office", list.Items.Cast<ListViewItem>().Single(i => i.Text == "P1").Group.Header);
                    Assert.Equal("No tag applied", list.Items.Cast<ListViewItem>().Single(i => i.Text == "P2").Group.Header);
                    form.Close();
                }));
        }

        /// <summary>
        /// Writes a condition set file and a drive item that references it straight into the
        /// repository.
        /// </summary>
        [Fact]
        public void ShowsWhereAConditionSetIsUsed()
        {
            string share = NewShare(true);
            UseShare(share);
            Directory.CreateDirectory(General(share, "FlexRepository", "ConditionSet"));
            File.WriteAllText(General(share, "FlexRepository", "ConditionSet", "Office.xml"), "<conditions><b b='64' /></conditions>");
            Directory.CreateDirectory(General(share, "FlexRepository", "Drive"));
            // The reference names office.xml in lower case while the file is Office.xml, so the
            // usage search must find it despite the case difference.
            File.WriteAllText(General(share, "FlexRepository", "Drive", "Home.xml"),
                "<userEnvironmentSettings><conditions><ref n='office.xml' /></conditions><setting type='driveMapping' remote='\\\\server\\home' drive='H:' /></userEnvironmentSettings>");

            Ui.Run(Ui.Ready(form =>
                {
                    Open(form, "ribbonTabConditionSets");
                    // Office is the only condition set in the list.
                    Ui.Get<ListView>(form, "listUemItems").Items[0].Selected = true;
                    Command(form, "commandWhereUsed");
                }),
                // Once the search is done, its button turns into OK.
                Ui.When<ConditionSetUsageDialog>(f => Ui.Find<Control>(f, "btn").Tag != null, f =>
                {
                    Assert.Equal("Condition Set 'Office' is used by:", Ui.Find<Control>(f, "labelHeader").Text);
                    // The node text is compared after Trim, so surrounding spaces in it do not
                    // matter.
                    TreeNode node = Ui.Find<TreeView>(f, "treeView").Nodes.Cast<TreeNode>().Single(n => n.Text.Trim() == "Drive Mappings");
                    Assert.Equal(new[] { "Home.xml" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Ui.Find<Button>(f, "btn").PerformClick();
                }),
                Ui.Ready(form => form.Close()));
        }

        /// <summary>
        /// Application blocking starts disabled in a new share, so Create stays off until the
        /// feature is enabled in its global configuration dialog.
        /// </summary>
        [Fact]
        public void ActivatesApplicationBlockingBeforeItemsCanBeCreated()
        {
            string share = NewShare(true);
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Open(form, "ribbonTabUserEnvironment", "treeViewUserEnv", "Application Blocking");
                    // Asserts directly instead of going through Command, which would fail on the
                    // disabled command.
                    Assert.False(Ui.Get<KryptonCommand>(form, "commandCreate").Enabled);
                    Command(form, "commandConfigureFeature");
                }),
                Ui.When<ApplicationBlockingGlobalConfigDialog>(f =>
                {
                    var enable = Ui.Find<CheckBox>(f, "cbEnable");
                    Assert.False(enable.Checked);
                    enable.Checked = true;
                    Ui.Find<Button>(f, "btnOk").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    Assert.True(Ui.Get<KryptonCommand>(form, "commandCreate").Enabled);
                    form.Close();
                }));

            // The enabled flag is persisted in the Global item of the ApplicationBlocking folder.
            Assert.True(GlobalConfigBase.IsEnabled(General(share, "FlexRepository", "ApplicationBlocking", "Global")));
        }

        /// <summary>
        /// Adds an ADMX template through the template browser, then creates an item whose policy is
        /// set in the policy editor.
        /// </summary>
        [Fact]
        public void AddsAnAdmxTemplateThenEditsAnAdmxBasedSetting()
        {
            string share = NewShare(true);
            UseShare(share);
            // The sample template of the AdmX tests, added as a user picks it.
            string sample = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(UemItemsTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "..", "AdmX.Tests", "data", "templates", "sample.admx"));
            string folder = General(share, "FlexRepository", "ADMX");

            Ui.Run(Ui.Ready(form =>
                {
                    Open(form, "ribbonTabUserEnvironment", "treeViewUserEnv", "ADMX-based Settings");
                    // The ADMX group shows on this node only.
                    Assert.True(Ui.Get<KryptonRibbonGroup>(form, "ribbonGroupAdmX").Visible);
                    Ui.Get<KryptonRibbonGroupButton>(form, "ribbonGroupButtonAdmX").PerformClick();
                }),
                Ui.When<TemplateBrowser>(f => Ui.Find<Button>(f, "_btnAddFile").PerformClick()),
                Ui.FileDialog(sample),
                Ui.When<TemplateBrowser>(f => Ui.Find<ListView>(f, "_list").Items.Count > 0, f =>
                {
                    // The browser list fills only after the file dialog returns, which is why this
                    // step waits for a non-empty list.
                    Assert.Equal("sample.admx", Ui.Find<ListView>(f, "_list").Items[0].Text);
                    f.Close();
                }),
                Ui.Ready(form => Command(form, "commandCreate")),
                Ui.When<Form>(f => f.GetType().Name == "GpoDialog", f =>
                {
                    // Edit opens the settings window; OK in the later step saves the item.
                    Ui.Find<Control>(f, "textName").Text = "Sample";
                    Ui.Find<Button>(f, "buttonEdit").PerformClick();
                }),
                // In the settings window, the sample category is chosen and its text policy
                // enabled, as the AdmX tests drive the policy editor.
                Ui.When<GpoForm>(f =>
                {
                    // The category is checked by editing the window's private GPO contents, read
                    // by reflection, instead of by clicking the tree.
                    var gpo = (IGpoContents)Field(f, "_gpo");
                    gpo.Categories.Add(new CheckedCategory { Name = "Test.Policies.Sample:SampleCategory", AdmX = "sample.admx" });
                    // Single fails the test unless the sample template has exactly one user
                    // category.
                    AdmxNode node = ((Tree)Field(f, "_globalTree")).User.Children.Single();
                    // The editor for the SampleText policy is shown and applied, and the using
                    // block disposes it before the settings window closes.
                    using (var editor = new Editor(f, node, gpo, node.Policies.Single(p => p.Name == "SampleText"), false, false))
                    {
                        editor.Show();
                        Ui.Find<RadioButton>(editor, "_radioEnabled").Checked = true;
                        Ui.Find<TextBox>(editor, "textBoxGreetingText").Text = "Hello";
                        Ui.Find<Button>(editor, "_btnApply").PerformClick();
                    }
                    f.Close();
                }),
                Ui.When<Form>(f => f.GetType().Name == "GpoDialog", f => Ui.Find<Button>(f, "btnOK").PerformClick()),
                Ui.Ready(form =>
                {
                    Assert.Equal(new[] { "Sample" }, Selected(form));
                    form.Close();
                }));

            // Adding the template copies it into the share's ADMX Templates folder.
            Assert.True(File.Exists(General(share, "FlexRepository", "ADMX Templates", "sample.admx")));
            string xml = File.ReadAllText(Path.Combine(folder, "Sample.xml"));
            // The saved item names the policy and holds the text entered in the editor.
            Assert.Contains("<PolicyName>SampleText</PolicyName>", xml);
            Assert.Contains("Hello", xml);
        }

        /// <summary>
        /// Reads a private instance field by name. GetField returns null for an unknown name, so a
        /// renamed field fails here with a NullReferenceException.
        /// </summary>
        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// Writes a UEM item of the share's repository.
        /// </summary>
        private static void Item(string share, string folder, string name, string setting)
        {
            // Creates the item folder first and wraps the setting in a userEnvironmentSettings
            // root, so items can be written into a fresh share.
            Directory.CreateDirectory(General(share, "FlexRepository", folder));
            File.WriteAllText(General(share, "FlexRepository", folder, name + ".xml"), "<userEnvironmentSettings>" + setting + "</userEnvironmentSettings>");
        }

        /// <summary>
        /// Shows a ribbon tab and selects a node of its tree, as a user clicks them.
        /// </summary>
        private static void Open(MainForm form, string tab, string tree = null, string node = null)
        {
            Ui.Get<KryptonRibbon>(form, "kryptonRibbon").SelectedTab = Ui.Get<KryptonRibbonTab>(form, tab);
            // Without a tree, only the tab is shown, as for the condition sets tab.
            if (tree == null)
                return;
            var view = Ui.Get<TreeView>(form, tree);
            // Single fails the test if the node is missing, or if its text appears twice among the
            // top-level nodes.
            view.SelectedNode = view.Nodes.Cast<TreeNode>().Single(n => n.Text == node);
        }

        private static void Command(MainForm form, string command)
        {
            var c = Ui.Get<KryptonCommand>(form, command);
            // A disabled command fails the test with its name as the message, instead of the
            // execute call doing nothing.
            Assert.True(c.Enabled, command);
            c.PerformExecute();
        }

        private static string[] Selected(MainForm form)
        {
            // Returns the texts of the selected list items, used to check which item a command
            // left selected.
            return Ui.Get<ListView>(form, "listUemItems").SelectedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }
    }
}
