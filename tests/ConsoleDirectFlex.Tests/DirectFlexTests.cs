/*
 * Drives MainForm through scripted UI steps to check the predefined settings tab, the DirectFlex
 * tab and DirectFlex validation. Each test creates a share with NewShare, points the console at it
 * with UseShare, and hands Ui.Run a chain of steps. Ui.Ready steps act on the main form, and
 * Ui.When steps act on the dialog that the step before them opened, so the chain must follow the
 * order in which the console shows its dialogs. After the form closes, the config files are read
 * back with IniFile and checked. The constructor changes the process-wide PATH and Dispose
 * restores it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole;
using Dorbefen.FlexProfiles.ManagementConsole.AppV;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions;
using Dorbefen.FlexProfiles.ManagementConsole.DirectFlex;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Xunit;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// The predefined settings and DirectFlex tabs of the edit pane and the DirectFlex validation,
    /// with MainForm run as Program runs it, on config shares made for the test.
    /// </summary>
    [Collection("Management Console settings key")]
    public class DirectFlexTests : ConsoleTestBase
    {
        /// <summary>
        /// PATH as it was when the test object was built; Dispose puts it back, so the prepended
        /// folder does not pile up across tests run in one process.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH");

        /// <summary>
        /// The archive editor opens the folder with Explorer: its stand-in (stubs/Explorer) goes on the PATH.
        /// </summary>
        public DirectFlexTests()
        {
            // Walks up from the output folder to the nearest ancestor that holds stubs/Explorer;
            // the walk needs some ancestor to hold it.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "Explorer")))
                dir = dir.Parent;
            // The folder goes in front of the saved PATH, so its Explorer is found before any
            // other on the search path.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir.FullName, "stubs", "Explorer") + ":" + path);
        }

        public override void Dispose()
        {
            // Puts back the PATH captured in the field before the base class disposes.
            Environment.SetEnvironmentVariable("PATH", path);
            base.Dispose();
        }

        /// <summary>
        /// Checks that each setting keeps its i while the order changes. Base gets i=1 and its
        /// duplicate Copy gets i=2. Moving Copy up puts it first in the XML, but it keeps i=2.
        /// Removing it leaves Base alone with archive #1 and deletes archive #2.
        /// </summary>
        [Fact]
        public void AddsDuplicatesReordersEditsAndRemovesPredefinedSettings()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            UseShare(share);
            string ini = General(share, "Apps", "Notepad.ini");
            // Set in the first step and read by later ones, since each step is its own lambda.
            ListView list = null;

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, ini));
                    ShowPage(form, "pagePredefinedSettings");
                    list = Ui.Get<ListView>(form, "listPredefinedSettings");
                    // Add opens the dialog that the next Ui.When step fills in.
                    Ui.Get<KryptonButton>(form, "btnPredefAdd").PerformClick();
                }),
                Ui.When<PredefinedSettingsDialog>(f =>
                {
                    Ui.Find<KryptonTextBox>(f, "textName").Text = "Base";
                    // Conditions, which a second setting needs.
                    var conditions = new XmlDocument();
                    conditions.LoadXml("<conditions><env n='a' /></conditions>");
                    Ui.Find<ConditionsControl>(f, "conditionsControl").ReplaceConditions(conditions.DocumentElement);
                    // This button opens the archive dialog, which the EditArchive step after it
                    // handles; the dialog's OK is pressed only after that step.
                    Ui.Find<KryptonButton>(f, "groupSettingsCreateOrEdit").PerformClick();
                }),
                // The archive is made in a folder shown by Explorer, then zipped.
                EditArchive(folder => File.WriteAllText(Path.Combine(folder, "AppData", "notepad.cfg"), "font=Arial")),
                Ui.When<PredefinedSettingsDialog>(f => Ui.Find<KryptonButton>(f, "btnOK").PerformClick()),
                Ui.Ready(form =>
                {
                    // With Base as the only row, index 0 is Base; the duplicate keeps Base's
                    // conditions, as the saved XML shows, and only its name is changed.
                    Click(list, 0);
                    Ui.Get<KryptonButton>(form, "btnPredefDuplicate").PerformClick();
                }),
                Ui.When<PredefinedSettingsDialog>(f =>
                {
                    Ui.Find<KryptonTextBox>(f, "textName").Text = "Copy";
                    Ui.Find<KryptonButton>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // Rows are now Base, Copy: selecting row 1 and moving it up gives Copy, Base,
                    // so the second Click(list, 1) selects Base for editing.
                    Click(list, 1);
                    Ui.Get<KryptonButton>(form, "btnPredefUp").PerformClick();
                    Click(list, 1);
                    Ui.Get<KryptonButton>(form, "btnPredefEdit").PerformClick();
                }),
                Ui.When<PredefinedSettingsDialog>(f =>
                {
                    // The label set here is saved as the l attribute of Base only.
                    Ui.Find<KryptonTextBox>(f, "textLabel").Text = "notepad.exe";
                    Ui.Find<KryptonButton>(f, "groupSettingsCreateOrEdit").PerformClick();
                }),
                // The saved archive is unzipped for editing.
                EditArchive(folder => File.WriteAllText(Path.Combine(folder, "AppData", "notepad.cfg"), File.ReadAllText(Path.Combine(folder, "AppData", "notepad.cfg")) + ";size=12")),
                Ui.When<PredefinedSettingsDialog>(f => Ui.Find<KryptonButton>(f, "btnOK").PerformClick()),
                Ui.Ready(form =>
                {
                    // Save writes the settings in list order, each with its own i: Copy (i=2)
                    // comes first, though Base (i=1) was made first.
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    Assert.Equal("<predefined><setting i=\"2\" t=\"p\" n=\"Copy\"><conditions><env n=\"a\" /></conditions></setting>" +
                        "<setting i=\"1\" t=\"p\" n=\"Base\" l=\"notepad.exe\"><conditions><env n=\"a\" /></conditions></setting></predefined>", new IniFile(ini).PredefinedSettings);
                    // Row 0 is Copy after the move, so Copy is the one removed once the
                    // confirmation is answered Yes.
                    Click(list, 0);
                    Ui.Get<KryptonButton>(form, "btnPredefRemove").PerformClick();
                }),
                Ui.When<Form>(f => f.GetType().Name == "MessageBoxForm" && f.Text == "Remove predefined settings?", f => f.DialogResult = DialogResult.Yes),
                Ui.Ready(form =>
                {
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            // Read after the form has closed and the second save has written the file.
            Assert.Equal("<predefined><setting i=\"1\" t=\"p\" n=\"Base\" l=\"notepad.exe\"><conditions><env n=\"a\" /></conditions></setting></predefined>", new IniFile(ini).PredefinedSettings);
            // Each setting's archive is named from the config file name and the setting's i, so
            // Base's is #1; it holds the first edit with the second one appended.
            using (ZipArchive zip = ZipFile.OpenRead(General(share, "Apps", "Notepad-UEM-PD-#1.zip")))
                Assert.Equal("font=Arial;size=12", new StreamReader(zip.Entries.Single(e => e.Name == "notepad.cfg").Open()).ReadToEnd());
            // Removing Copy and saving deletes its archive too.
            Assert.False(File.Exists(General(share, "Apps", "Notepad-UEM-PD-#2.zip")));
        }
        /// <summary>
        /// Adding one executable path is enough for saving to set DirectFlexEnabled as well as the
        /// path list.
        /// </summary>
        [Fact]
        public void AddsADirectFlexExecutable()
        {
            string share = NewShare(true, @"Apps\Notepad.ini");
            UseShare(share);

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, General(share, "Apps", "Notepad.ini")));
                    ShowPage(form, "pageDirectFlex");
                    Ui.Get<KryptonButton>(form, "btnDirectFlexAdd").PerformClick();
                }),
                Ui.When<DirectFlexExecutable>(f =>
                {
                    Ui.Find<KryptonTextBox>(f, "textPath").Text = "notepad.exe";
                    Ui.Find<KryptonButton>(f, "btnOK").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            var ini = new IniFile(General(share, "Apps", "Notepad.ini"));
            Assert.True(ini.DirectFlexEnabled);
            Assert.Equal(new[] { "notepad.exe" }, ini.DirectFlexPaths);
        }

        /// <summary>
        /// The package manifest has two targets, an .EXE and a .txt file, and only the .EXE file
        /// name reaches the wizard's list and the saved paths. Clicking the check box goes through
        /// OnClick, and the dialog it opens reaches the wizard through its App-V button and a file
        /// dialog.
        /// </summary>
        [Fact]
        public void TakesDirectFlexExecutablesFromAnAppV5Package()
        {
            string share = NewShare(true, @"Apps\Word.ini");
            UseShare(share);
            // App-V 5.x support shown (Configure, feature visibility).
            var config = new Config(Path.Combine(Environment.CurrentDirectory, share));
            // Reset comes before the flag is set, so the share's config starts from Reset's state
            // and only App-V 5 support is changed on top of it.
            config.Reset();
            config.AppV5Support = true;
            Assert.True(config.Save());
            // An absolute path, which the file dialog step hands to the console.
            string package = Path.Combine(Environment.CurrentDirectory, share, "Word.appv");
            // The writer is disposed before the archive, so the manifest text is flushed into its
            // entry before the zip is written out.
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("AppxManifest.xml").Open()))
                writer.Write("<Package xmlns='http://schemas.microsoft.com/appx/2010/manifest' xmlns:v='http://schemas.microsoft.com/appv/2010/manifest'>" +
                    "<Identity v:PackageId='6b3c1e3a-0000-4000-8000-000000000001' /><Properties><DisplayName>Word</DisplayName></Properties>" +
                    @"<v:Applications><v:Application><v:Target>[{ProgramFilesX86}]\Office\WINWORD.EXE</v:Target></v:Application>" +
                    @"<v:Application><v:Target>[{AppVPackageRoot}]\readme.txt</v:Target></v:Application></v:Applications></Package>");

            Ui.Run(Ui.Ready(form =>
                {
                    Assert.True(Ui.SelectFile(form, General(share, "Apps", "Word.ini")));
                    ShowPage(form, "pageDirectFlex");
                    // App-V 5.x support needs an executable: the add dialog offers the package.
                    Ui.Call(Ui.Get<KryptonCheckBox>(form, "cbAppV5Support"), "OnClick", EventArgs.Empty);
                }),
                Ui.When<DirectFlexExecutable>(f => Ui.Find<KryptonButton>(f, "btnAppV").PerformClick()),
                Ui.FileDialog(package),
                Ui.When<AppV5Wizard>(f => f.Controls.Find("listExecutables", true).Length == 1 && Ui.Find<ListView>(f, "listExecutables").Items.Count > 0, f =>
                {
                    // The step's condition waits until this list exists and has rows, so it is
                    // read only once filled.
                    var list = Ui.Find<ListView>(f, "listExecutables");
                    // Only the .EXE target is listed, by file name alone: the bracketed folder
                    // token and the folder are dropped, and the .txt target is left out.
                    Assert.Equal(new[] { "WINWORD.EXE" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // Checking the row and pressing OK adds it as a DirectFlex executable.
                    list.Items[0].Checked = true;
                    Ui.Find<KryptonButton>(f, "btnOk").PerformClick();
                }),
                Ui.Ready(form =>
                {
                    // The check box ends up checked once the wizard has supplied an executable.
                    Assert.True(Ui.Get<KryptonCheckBox>(form, "cbAppV5Support").Checked);
                    Ui.Get<KryptonCommand>(form, "commandSave").PerformExecute();
                    form.Close();
                }));

            var ini = new IniFile(General(share, "Apps", "Word.ini"));
            Assert.True(ini.DirectFlexEnabled);
            Assert.Equal(new[] { "WINWORD.EXE" }, ini.DirectFlexPaths);
            Assert.Equal("Auto", ini.AppV5PackageGuid);
        }

        /// <summary>
        /// Three files claim executables. The bare file name in one file and the %ProgramFiles%
        /// path in another name the same file, in different case, so they conflict. The third
        /// file's executable is claimed once and stays out of the report.
        /// </summary>
        [Fact]
        public void ValidationReportsAnExecutableClaimedByTwoConfigFiles()
        {
            string share = NewShare(true, @"Apps\Notepad.ini", @"Apps\Editor.ini", @"Apps\Word.ini");
            UseShare(share);
            // Each file gets a [Metadata] section with the DirectFlexEnabled flag and one
            // DirectFlexPath, written with CRLF like the rest of the file.
            File.AppendAllText(General(share, "Apps", "Notepad.ini"), "\r\n[Metadata]\r\nDirectFlexEnabled\r\nDirectFlexPath=notepad.exe\r\n");
            File.AppendAllText(General(share, "Apps", "Editor.ini"), "\r\n[Metadata]\r\nDirectFlexEnabled\r\nDirectFlexPath=%ProgramFiles%\\Windows NT\\NOTEPAD.EXE\r\n");
            File.AppendAllText(General(share, "Apps", "Word.ini"), "\r\n[Metadata]\r\nDirectFlexEnabled\r\nDirectFlexPath=winword.exe\r\n");

            // Validation runs straight from the command, with no file selected, over the config
            // files of the share.
            Ui.Run(Ui.Ready(form => Ui.Get<KryptonCommand>(form, "commandValidateDirectFlex").PerformExecute()),
                Ui.When<DirectFlexValidation>(f =>
                {
                    Assert.EndsWith("conflicts found:", Ui.Find<Control>(f, "labelTitle").Text);
                    // Report layout: the executable as a heading, then one line per claiming file,
                    // indented by five spaces. Each line holds the file path without .ini, a dash
                    // and that file's own path, with the files in alphabetical order.
                    string report = Ui.Find<RichTextBox>(f, "rtbConflictList").Text;
                    // The path and the bare name are one executable: both files are listed under it.
                    Assert.Equal(@"%ProgramFiles%\Windows NT\NOTEPAD.EXE" + "\n" +
                        @"     Apps\Editor - %ProgramFiles%\Windows NT\NOTEPAD.EXE" + "\n" +
                        @"     Apps\Notepad - notepad.exe", report);
                    // The step receives only the dialog, so the main form is found through
                    // Application.OpenForms and closed to end Ui.Run.
                    f.Close();
                    Application.OpenForms.OfType<MainForm>().Single().Close();
                }));
        }

        private static void ShowPage(MainForm form, string page)
        {
            // Tabs are switched by setting the navigator's SelectedPage to the named page.
            Ui.Get<KryptonNavigator>(form, "navigatorEditPane").SelectedPage = Ui.Get<KryptonPage>(form, page);
        }


        /// <summary>
        /// The user changes the archive's folder, which Explorer shows, and presses Done.
        /// </summary>
        private static Ui.Step EditArchive(Action<string> change)
        {
            // The dialog is matched by its type name. The change runs on the folder held in the
            // dialog's profileArchive object before Done is pressed, so Done stores the folder as
            // changed. The callers write into AppData without creating it, so that folder must
            // already be there.
            return Ui.When<Form>(f => f.GetType().Name == "ProfileArchiveDialog", f =>
            {
                change((string)Field(Field(f, "profileArchive"), "tempFolder"));
                Ui.Find<Button>(f, "btnDone").PerformClick();
            });
        }

        /// <summary>
        /// A click on a row selects that row alone.
        /// </summary>
        private static void Click(ListView list, int index)
        {
            // Clearing first matters when the list allows several selected rows: otherwise an
            // earlier row would stay selected and the buttons would act on both.
            list.SelectedItems.Clear();
            list.Items[index].Selected = true;
        }

        private static object Field(object target, string name)
        {
            // Looks only at non-public instance fields declared on the object's runtime type; a
            // name declared only on a base class, or misspelled, gives null from GetField, and
            // GetValue then throws NullReferenceException.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
