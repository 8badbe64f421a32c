/*
 * Runs the console's main window end to end, answering each dialog it opens and checking the
 * window's tree, title and commands while it runs. Afterwards it checks the files and registry
 * values that were left behind. Shares come from the base class, and some tests register two of
 * them as Test and Production environments under the settings key, with Test as the default. Each
 * test lists its steps in the order the scenario reaches them, from the ready main window through
 * each dialog that follows, and ends by closing the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Microsoft.Win32;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The main window's jobs, with MainForm run as Program runs it, on config shares made for the test.
    /// </summary>
    [Collection("Management Console settings key")]
    public class MainFormTests : ConsoleTestBase
    {
        [Fact]
        public void StartsOnTheConfiguredShareAndPreparesIt()
        {
            string share = NewShare(false);
            UseShare(share);

            // When a message box with this title appears it is answered No; then the tree's first
            // node must be General and the configure command must be enabled.
            Ui.Run(Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Renvivan CEIP", f => f.DialogResult = DialogResult.No),
                Ui.Ready(form =>
                {
                    var tree = Ui.Get<TreeView>(form, "treeViewIni");
                    Assert.Equal("General", tree.Nodes[0].Text);
                    Assert.Contains("Management Console", form.Text);
                    Assert.True(Ui.Get<KryptonCommand>(form, "commandConfigure").Enabled);
                    form.Close();
                }));

            // The share name is relative to the working directory; after the window closes, the
            // share holds the main configuration file, and CEIP.xml under FlexRepository has an
            // empty configShareId attribute.
            Assert.True(File.Exists(Path.Combine(Environment.CurrentDirectory, share, "Dorbefen Flex Profiles Configuration.xml")));
            Assert.Contains("configShareId=\"\"", File.ReadAllText(General(share, "FlexRepository", "CEIP.xml")));
        }

        [Fact]
        public void SwitchesBetweenEnvironments()
        {
            string test = NewShare(true, @"Apps\Notepad.ini");
            string production = NewShare(true, @"Apps\Word.ini");
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Test", test);
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Production", production);
            // With Test as the default environment, the window opens on the test share, as the
            // first title check expects.
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Default Environment", "Test");

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.StartsWith("'Test' Environment", form.Text);
                    // The switch command opens the environment selection, and choosing Production
                    // there changes the title and makes the production share's Word.ini
                    // selectable.
                    Ui.Get<KryptonCommand>(form, "commandSwitchEnvironment").PerformExecute();
                }),
                Ui.When<Form>(f => f.GetType().Name == "SettingsSelection", f =>
                {
                    Ui.Find<ComboBox>(f, "combo").Text = "Production";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    Assert.StartsWith("'Production' Environment", form.Text);
                    Assert.True(Ui.SelectFile(form, General(production, "Apps", "Word.ini")));
                    form.Close();
                }));

            // The switch also stores the production share as RootPath under the settings key,
            // which is read after the window has closed.
            Assert.Equal(production, Registry.GetValue(@"HKEY_CURRENT_USER\" + KeyName, "RootPath", null));
        }

        [Fact]
        public void CreatesAConfigFileWithTheWizardThenEditsAndSavesIt()
        {
            string share = NewShare(true);
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    var tree = Ui.Get<TreeView>(form, "treeViewIni");
                    // General is selected first, so the wizard creates the file there, at the path
                    // the final assertion reads.
                    tree.SelectedNode = tree.Nodes[0];
                    Ui.Get<KryptonCommand>(form, "commandCreateFlexConfig").PerformExecute();
                }),
                Ui.When<Form>(f => f.GetType().Name == "IniCreationWizardForm", f =>
                {
                    // Empty creation: the first Next leaves the choice page, and the second
                    // completes with Notepad as both file name and title.
                    Ui.Find<RadioButton>(f, "rbCreateEmpty").Checked = true;
                    Ui.Find<Button>(f, "btnNext").PerformClick();
                    Ui.Find<Control>(f, "tbIniFile").Text = "Notepad";
                    Ui.Find<Control>(f, "tbTitle").Text = "Notepad";
                    Ui.Find<Button>(f, "btnNext").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // The new file is selected and shown in the edit pane.
                    Assert.Equal("Notepad", Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Text);
                    // Changing the title enables Save; executing Save disables it again, and the
                    // Title is read back from disk after the window closes.
                    Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Editor";
                    Assert.True(Ui.Get<KryptonCommand>(form, "commandSave").Enabled);
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    Assert.False(Ui.Get<KryptonCommand>(form, "commandSave").Enabled);
                    form.Close();
                }));

            Assert.Equal("Editor", new IniFile(General(share, "Notepad.ini")).Title);
        }

        [Fact]
        public void MakesAndDeletesFoldersAndFilesFromTheTreeMenu()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    var tree = Ui.Get<TreeView>(form, "treeViewIni");
                    // The new folder is made under General and becomes the selected node; then
                    // Notepad.ini is selected and deleted through the confirmation form.
                    tree.SelectedNode = tree.Nodes[0];
                    Ui.ClickTreeMenu(form, "New Folder...");
                }),
                Ui.When<NewFolderForm>(f =>
                {
                    Ui.Find<Control>(f, "textFolderName").Text = "Office";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    Assert.Equal("Office", Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Text);
                    Assert.True(Ui.SelectFile(form, General(share, "Apps", "Notepad.ini")));
                    Ui.ClickTreeMenu(form, "Delete...");
                }),
                Ui.When<DeleteConfirmationForm>(f => Ui.Find<Button>(f, "btnDelete").PerformClick()),
                Ui.Ready(form =>
                {
                    // SelectFile returning false shows the deleted file has also left the tree,
                    // not only the disk.
                    Assert.False(Ui.SelectFile(form, General(share, "Apps", "Notepad.ini")));
                    form.Close();
                }));

            Assert.True(Directory.Exists(General(share, "Office")));
            Assert.False(File.Exists(General(share, "Apps", "Notepad.ini")));
        }

        [Fact]
        public void ExportsAndImportsConfigFilesBetweenEnvironments()
        {
            string test = NewShare(true, @"Apps\Notepad.ini");
            string production = NewShare(true, @"Apps\Word.ini");
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Test", test);
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName + @"\Environments", "Production", production);
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "Default Environment", "Test");

            Ui.Run(Ui.Ready(form =>
                {
                    // Notepad.ini is exported from Test into Production's Apps folder, then
                    // Word.ini is imported from Production, so each share ends up with the other's
                    // file.
                    Assert.True(Ui.SelectFile(form, General(test, "Apps", "Notepad.ini")));
                    Ui.ClickTreeMenu(form, "Export...");
                }),
                Ui.When<Form>(f => f.GetType().Name == "ExportItem", f =>
                {
                    Ui.Find<ComboBox>(f, "combo").Text = "'Production' environment";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.When<Form>(f => f.GetType().Name == "FlexConfigFileBrowseDialog", f =>
                {
                    // The destination folder: Apps, as in the source environment.
                    var tree = Ui.Find<TreeView>(f, "treeView");
                    tree.Nodes[0].Expand();
                    // Nodes.Find with false looks only at the root's direct children for the one
                    // named Apps.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Find("Apps", false).Single();
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.When<Form>(f => f.Text == "Export Results", f => f.DialogResult = DialogResult.OK),
                Ui.Ready(form =>
                {
                    var tree = Ui.Get<TreeView>(form, "treeViewIni");
                    // The parent of the current selection is the folder the import goes into.
                    tree.SelectedNode = tree.SelectedNode.Parent;
                    Ui.ClickTreeMenu(form, "Import...");
                }),
                Ui.When<Form>(f => f.GetType().Name == "ImportItem", f =>
                {
                    Ui.Find<ComboBox>(f, "combo").Text = "'Production' environment";
                    Ui.Find<Button>(f, "btnOK").PerformClick();
                }),
                Ui.FileDialog(General(production, "Apps", "Word.ini")),
                Ui.When<Form>(f => f.Text == "Import Results", f => f.DialogResult = DialogResult.OK),
                Ui.Ready(form =>
                {
                    // The imported file is selected.
                    Assert.Equal("Word", Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Text);
                    form.Close();
                }));

            Assert.True(File.Exists(General(production, "Apps", "Notepad.ini")));
            Assert.True(File.Exists(General(test, "Apps", "Word.ini")));
        }

        [Fact]
        public void RefreshesAndSearchesTheTree()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    // The file is written while the window is running, and the F5 refresh must
                    // pick it up before it can be selected.
                    File.WriteAllText(General(share, "Apps", "Wordpad.ini"), "[IncludeRegistryTrees]\r\nHKCU\\Software\\Wordpad\r\n");
                    // F5 in the tree refreshes it.
                    Ui.Call(form, "iniTreeView_KeyUp", Ui.Get<TreeView>(form, "treeViewIni"), new KeyEventArgs(Keys.F5));
                    Assert.True(Ui.SelectFile(form, General(share, "Apps", "Wordpad.ini")));

                    // The find box above the tree: Return finds the next node whose text matches.
                    var tree = Ui.Get<TreeView>(form, "treeViewIni");
                    tree.SelectedNode = tree.Nodes[0];
                    // The find box must be the only KryptonTextBox on the personalization page;
                    // Single fails the test otherwise.
                    var findBox = Ui.All(Ui.Get<Control>(form, "pagePersonalization")).OfType<KryptonTextBox>().Single();
                    findBox.Text = "note";
                    // Both key events are raised on the box itself, first N as if its last letter
                    // were typed, then Return; starting from General, the next match for 'note' is
                    // Notepad.
                    Ui.Call(findBox, "OnKeyUp", new KeyEventArgs(Keys.N));
                    Ui.Call(findBox, "OnKeyUp", new KeyEventArgs(Keys.Return));
                    Assert.Equal("Notepad", tree.SelectedNode.Text);
                    form.Close();
                }));
        }
    }
}
