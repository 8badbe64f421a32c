/*
 * Checks the edit pane tabs of MainForm for one config file: the import/export and profile cleanup
 * editors, binary settings picked through the creation wizard, the advanced options, the
 * information fields and version history. Each test builds a share, sometimes writes the file's
 * contents first, runs a chain of Ui.Ready and Ui.When steps, saves with commandSave and reads the
 * file back with IniFile. Input reaches the controls the way a user gives it. Clicks go through
 * the protected OnClick, typing reaches WndProc as key messages, and ribbon drop-down entries are
 * clicked from the button's context menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;
using Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning;
using Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The edit pane's tabs for a config file selected in the personalization tree, with MainForm
    /// run as Program runs it: the file is edited through the pane's controls, saved with the
    /// Save command and read back from disk.
    /// </summary>
    [Collection("Management Console settings key")]
    public class EditPaneTests : ConsoleTestBase
    {
        /// <summary>
        /// Template keys in the form the binary settings list stores them; the wizard's check boxes
        /// carry the same strings in Tag.
        /// </summary>
        private const string Word = @"Templates\Microsoft Office 2016/2019/365\Microsoft Word";
        private const string Excel = @"Templates\Microsoft Office 2016/2019/365\Microsoft Excel";

        /// <summary>
        /// Worked trace: "Loc" then Enter picks the LocalAppData token, giving
        /// &lt;LocalAppData&gt;, and "\Word" follows it. "[Exc" then Enter picks
        /// [ExcludeRegistryTrees]. The typed Software\... lines are saved with HKCU\ in front,
        /// after the section already in the file.
        /// </summary>
        [Fact]
        public void EditsBothEditorsWithSectionAndFolderTokenInsertionAndCompletion()
        {
            string share = NewShare(true);
            string file = General(share, "Notepad.ini");
            // The file starts with one registry section, so the new text goes after existing
            // content.
            File.WriteAllText(file, "[IncludeRegistryTrees]\r\nHKCU\\Software\\Notepad\r\n\r\n");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, file));
                    RichTextBox box = Editor(form, "editorImportExport", "pageImportExport");
                    // The folder section starts a line with '<' and lists the folder tokens; typed
                    // letters pick one and Enter takes it.
                    Choose(form, "btnSection", "IncludeFolderTrees");
                    // Each character is sent as its own key, so the completion list narrows as
                    // letters arrive; the backslash and the newline are keys too.
                    Type(box, "Loc\n\\Word\n");
                    Choose(form, "btnFolderToken", "AppData");
                    // '[' at a line start lists the sections.
                    Type(box, "\\Notepad\n[Exc\nSoftware\\Notepad\\Cache");

                    // Switching tabs moves typing to the cleanup editor, whose section menu has
                    // its own list.
                    box = Editor(form, "editorProfileCleanup", "pageProfileCleanup");
                    Assert.DoesNotContain(Menu(form, "btnSection"), i => i.Text.StartsWith("Include"));
                    Choose(form, "btnSection", "DeleteRegistryTrees");
                    Type(box, "Software\\Notepad\\Recent");

                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    // Once the save has written everything, the Save command is disabled.
                    Assert.False(Ui.Get<KryptonCommand>(form, "commandSave").Enabled);
                    form.Close();
                }));

            var ini = new IniFile(file);
            // Registry lines typed without a hive come back with HKCU\ in front, and the list ends
            // with an empty entry.
            Assert.Equal(new[] { "[IncludeRegistryTrees]", @"HKCU\Software\Notepad", "[IncludeFolderTrees]", @"<LocalAppData>\Word",
                @"<AppData>\Notepad", "[ExcludeRegistryTrees]", @"HKCU\Software\Notepad\Cache", "" }, ini.ImportExportSettings);
            Assert.Equal(new[] { "[DeleteRegistryTrees]", @"HKCU\Software\Notepad\Recent", "" }, ini.ProfileCleanupSettings);
        }

        /// <summary>
        /// The file starts with the Word template serialized by Manager. The label names that
        /// template, and its Edit button opens the wizard. There the Excel template is added by
        /// clicking the check box whose Tag holds it, and Next closes the wizard.
        /// </summary>
        [Fact]
        public void PicksABuiltInSettingSavedAsBinarySettings()
        {
            string share = NewShare(true);
            string file = General(share, "Office.ini");
            var manager = new Manager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlexBinarySettings.bin"));
            File.WriteAllText(file, "[BinarySettings]\r\n" + manager.SerializeBinarySettings(new List<string> { Word }) + "\r\n");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, file));
                    var label = Ui.Get<WrappedLabel>(form, "wrappedLabelBinarySettings");
                    Assert.Equal("This config file references the Microsoft Office 2016/2019/365 Application Template 'Microsoft Word'.", label.LabelText);
                    Assert.Equal("Edit", label.ButtonText);
                    label.Button.PerformClick();
                }),
                Ui.When<IniCreationWizardForm>(f =>
                {
                    // The check box is found by Tag, the one place that holds the template key;
                    // Single fails if no box or several boxes carry it.
                    Click(Ui.All(f).OfType<CheckBox>().Single(c => (string)c.Tag == Excel));
                    Ui.Find<Button>(f, "btnNext").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // The label then lists both templates, in alphabetical order.
                    Assert.Contains("'Microsoft Excel' and 'Microsoft Word'", Ui.Get<WrappedLabel>(form, "wrappedLabelBinarySettings").LabelText);
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            // The test does not depend on the stored order: sorting descending puts the Word key
            // before the Excel key, because W sorts after E, which matches the expected array.
            Assert.Equal(new[] { Word, Excel }, Manager.DeserializeBinarySettings(new IniFile(file).BinarySettings).OrderByDescending(s => s));
        }

        [Fact]
        public void SavesTheAdvancedOptions()
        {
            string share = NewShare(true, "Notepad.ini");
            string file = General(share, "Notepad.ini");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, file));
                    Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage = Ui.Get<KryptonPage>(form, "pageAdvanced");
                    // The size and age numbers are typed after their check boxes are clicked.
                    Click(Ui.Get<CheckBox>(form, "cbProcessDuringLL"));
                    Click(Ui.Get<CheckBox>(form, "cbSkipLargeFiles"));
                    Ui.Get<KryptonTextBox>(form, "textSkipLargeFiles").Text = "500";
                    Click(Ui.Get<CheckBox>(form, "cbSkipOldFiles"));
                    Ui.Get<KryptonTextBox>(form, "textSkipOldFiles").Text = "30";
                    Click(Ui.Get<CheckBox>(form, "cbOsSpecific"));
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            // The size and age boxes give MaxFileSize and MaxFileAge, cbOsSpecific gives
            // IsOsSpecific, and the rest show up in the ProcessCriteria string.
            var ini = new IniFile(file);
            Assert.True(ini.IsOsSpecific);
            Assert.Equal(500, ini.MaxFileSize);
            Assert.Equal(30, ini.MaxFileAge);
            Assert.Equal("<pc ll='0' t='3' f='0' />", ini.ProcessCriteria);
        }

        [Fact]
        public void SavesTheInformationAndComments()
        {
            string share = NewShare(true, "Notepad.ini");
            string file = General(share, "Notepad.ini");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, file));
                    Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage = Ui.Get<KryptonPage>(form, "pageInformation");
                    Ui.Get<KryptonTextBox>(form, "textTitle").Text = "Notepad settings";
                    Ui.Get<KryptonTextBox>(form, "textDescription").Text = "Editor preferences";
                    Ui.Get<KryptonTextBox>(form, "textComments").Text = "Asked for by the help desk.";
                    // The tree node takes the new title at once, before any save.
                    Assert.Equal("Notepad settings", Ui.Get<TreeView>(form, "treeViewIni").SelectedNode.Text);
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            var ini = new IniFile(file);
            Assert.Equal("Notepad settings", ini.Title);
            Assert.Equal("Editor preferences", ini.Description);
            // Comments go to a separate XML file beside the config file, with the same name and a
            // .comments extension; the comment is the text of its root element.
            var comments = new XmlDocument();
            comments.Load(Path.ChangeExtension(file, ".comments"));
            Assert.Equal("Asked for by the help desk.", comments.DocumentElement.InnerText);
        }

        [Fact]
        public void ListsRestoresComparesAndDeletesVersions()
        {
            string share = NewShare(true, "Notepad.ini");
            string file = General(share, "Notepad.ini");
            string original = File.ReadAllText(file);
            var config = new Config(Path.Combine(Environment.CurrentDirectory, share));
            config.Reset();
            // Version history is switched on in the share's config before UseShare, so that saves
            // keep versions.
            config.VersionHistory = true;
            config.Save();
            UseShare(share);
            ListView list = null;
            // Reads list when called; list is set only inside the first step, so these lambdas run
            // after it.
            Func<string> versions = () => string.Join(",", list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Action<string> select = version =>
            {
                // Clearing first leaves exactly one row selected.
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().Single(i => i.Text == version).Selected = true;
            };

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, file));
                    // Three saves on top of the original give four versions: 1 is the original,
                    // and 2 to 4 hold First, Second and Third.
                    foreach (string title in new[] { "First", "Second", "Third" })
                    {
                        Ui.Get<KryptonTextBox>(form, "textTitle").Text = title;
                        Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    }
                    Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage = Ui.Get<KryptonPage>(form, "pageVersionHistory");
                    list = Ui.Get<ListView>(form, "listVersionHistory");
                    // Version 1 keeps the file as it was before the first save.
                    Assert.Equal("4,3,2,1", versions());
                    // The latest version is the file itself: it can't be restored or deleted.
                    select("4");
                    Assert.False(Ui.Get<KryptonButton>(form, "btnRestoreVersion").Enabled);
                    Assert.False(Ui.Get<KryptonButton>(form, "btnDeleteVersion").Enabled);
                    // Row 3 is added to the selection without clearing it, so rows 4 and 3 are
                    // both selected and compared; the diff shows Second against Third.
                    list.Items.Cast<ListViewItem>().Single(i => i.Text == "3").Selected = true;
                    Ui.Get<KryptonButton>(form, "btnCompareVersion").PerformClick();
                }),
                Ui.When<VersionDiffViewer>(f =>
                {
                    string shown = string.Join("\n", Ui.All(f).OfType<RichTextBox>().Select(r => r.Text));
                    Assert.Contains("Second", shown);
                    Assert.Contains("Third", shown);
                    f.Close();
                }),
                Ui.Ready(form =>
                {
                    select("1");
                    Ui.Get<KryptonButton>(form, "btnRestoreVersion").PerformClick();
                }),
                Ui.When<Form>(f => f.Text == "Restore Version?", f => f.DialogResult = DialogResult.Yes),
                Ui.Ready(form =>
                {
                    // The restored file is shown, and is a version of its own.
                    Assert.Equal(original, File.ReadAllText(file));
                    // The original file has no title, so the box comes back empty.
                    Assert.Equal("", Ui.Get<KryptonTextBox>(form, "textTitle").Text);
                    // Restoring adds version 5 and keeps 1 to 4.
                    Assert.Equal("5,4,3,2,1", versions());
                    select("1");
                    Ui.Get<KryptonButton>(form, "btnDeleteVersion").PerformClick();
                }),
                Ui.When<Form>(f => f.Text == "Delete Version?", f => f.DialogResult = DialogResult.Yes),
                Ui.Ready(form =>
                {
                    // Deleting version 1 leaves the other versions with their numbers.
                    Assert.Equal("5,4,3,2", versions());
                    form.Close();
                }));
        }

        /// <summary>A click on a check box or button, as the mouse gives it.</summary>
        private static void Click(Control control)
        {
            // Reflection is needed because OnClick is protected and CheckBox has no PerformClick;
            // for a check box with AutoCheck on, OnClick also flips Checked.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Types into the editor as the keyboard does: key down, character, key up; a new line is
        /// the Enter key.
        /// </summary>
        private static void Type(Control box, string text)
        {
            // WndProc is protected, so it is called by reflection; the messages go straight to the
            // control, not through the message queue.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in text)
            {
                // The key code for key down and key up: Enter for a newline, the upper-case
                // character code for letters and digits, which equals the Keys value ('l' gives
                // Keys.L, 76), and Oem5 for anything else.
                Keys key = c == '\n' ? Keys.Enter : char.IsLetterOrDigit(c) ? (Keys)char.ToUpper(c) : Keys.Oem5;
                // 0x100, 0x102 and 0x101 are WM_KEYDOWN, WM_CHAR and WM_KEYUP. WM_CHAR carries the
                // character itself, with \r for a newline as the Enter key gives it, while the
                // other two carry the key code. box.Handle creates the window handle if there is
                // none yet.
                foreach (int message in new[] { 0x100, 0x102, 0x101 })
                    wndProc.Invoke(box, new object[] { Message.Create(box.Handle, message, (IntPtr)(message == 0x102 ? (c == '\n' ? '\r' : c) : (int)key), IntPtr.Zero) });
            }
        }

        /// <summary>The editor on its tab, focused with the caret at its end.</summary>
        private static RichTextBox Editor(MainForm form, string editor, string page)
        {
            // The page is selected first, so the editor is on the shown tab when it is focused.
            Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage = Ui.Get<KryptonPage>(form, page);
            Ui.Get<Control>(form, editor).Focus();
            // The named editor must wrap exactly one RichTextBox, or Single throws.
            var box = Ui.All(Ui.Get<Control>(form, editor)).OfType<RichTextBox>().Single();
            // With the caret at the end, typed text is appended.
            box.Select(box.TextLength, 0);
            return box;
        }

        /// <summary>The entries of a ribbon button's drop-down menu, as the enabled button opens it.</summary>
        private static List<KryptonContextMenuItem> Menu(MainForm form, string button)
        {
            var ribbonButton = Ui.Get<KryptonRibbonGroupButton>(form, button);
            // A disabled button fails here instead of returning entries the user could not reach.
            Assert.True(ribbonButton.Enabled);
            // Entries sit in KryptonContextMenuItems groups; they are flattened into one list, and
            // anything that is not a KryptonContextMenuItem is left out.
            return ribbonButton.KryptonContextMenu.Items.OfType<KryptonContextMenuItems>().SelectMany(i => i.Items.OfType<KryptonContextMenuItem>()).ToList();
        }

        private static void Choose(MainForm form, string button, string text)
        {
            // Single fails unless exactly one entry has this text.
            Menu(form, button).Single(i => i.Text == text).PerformClick();
        }
    }
}
