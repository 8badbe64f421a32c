/*
 * Exercises the helpdesk support tool against Sample data. It covers startup, which reads the
 * share from the registry and paths from its XML file, and finding a user, with the listing of
 * archives, backups and logs. It also covers the log viewer's filtering, search, file following
 * and forced debug logging, editing an archive, exploring the profile folder, the about box, and
 * the ordering of configuration names. Private controls and handlers are reached through
 * Sample.Field and Sample.Call, and message boxes or file dialogs are caught and answered by
 * Sample.WithDialogs. FindUser and OpenLog set up shared starting states and fail early if a
 * dialog appears.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.Support;
using Dorbefen.FlexProfiles.Support.Properties;
using Xunit;

namespace SupportTool.Tests
{
    public class SupportToolTests
    {
        /// <summary>
        /// Opens the main form for a user-name pattern and clicks Find. The assertion requires that
        /// no dialog appeared, so a failed search is reported here.
        /// </summary>
        private static MainForm FindUser(string userName)
        {
            var form = new MainForm();
            form.Show();
            Sample.Field<KryptonTextBox>(form, "textUserName").Text = userName;
            Assert.Empty(Sample.WithDialogs(() => Sample.Field<KryptonButton>(form, "btnFind").PerformClick()));
            return form;
        }

        [Fact]
        public void StartReadsTheShareFromTheRegistryAndThePathsFromItsXmlFile()
        {
            using (var sample = new Sample())
            using (var form = new MainForm())
            {
                form.Show();
                // ConfigPath comes from the FlexConfig registry value set by Sample.
                Assert.Equal(sample.In("share"), MainForm.ConfigPath);
                // The setting keeps the path with its [UserFolder] placeholder, exactly as written
                // in the XML.
                Assert.Equal(sample.In("profiles") + "/[UserFolder]/Archives", Settings.Default.ProfileArchivePath.Keys.Cast<string>().Single());
                // Visible because Sample sets the AllowEditArchive policy.
                Assert.True(Sample.Field<KryptonButton>(form, "btnEditArchive").Visible);
            }
        }

        [Fact]
        public void StartStopsWithTheMessageOfAMissingOrInvalidConfiguration()
        {
            using (var sample = new Sample())
            {
                // Constructs MainForm, expects it to throw, and checks the type and message of the
                // innermost exception, since the error may arrive wrapped.
                Action<Type, string> expect = (type, message) =>
                {
                    var error = Assert.ThrowsAny<Exception>(() => new MainForm());
                    while (error.InnerException != null)
                    {
                        error = error.InnerException;
                    }

                    Assert.IsType(type, error);
                    Assert.StartsWith(message, error.Message);
                };

                // The steps run in order, each one fixing the previous cause; a missing share
                // comes first.
                Sample.SetValue(Sample.Key, "FlexConfig", sample.In("missing"));
                expect(typeof(InvalidOperationException), "The Renvivan DEM configuration share does not exist or is not accessible.");
                // The profiles folder exists but holds no XML file.
                Sample.SetValue(Sample.Key, "FlexConfig", sample.In("profiles"));
                expect(typeof(InvalidOperationException), "The configuration file for the Renvivan DEM Helpdesk Support Tool does not exist or is not accessible.");
                // Writing the file alone is not enough; Reload drops cached settings so the new
                // file is parsed.
                sample.File("profiles/" + Sample.ConfigXml, "<config><logFilePath>x/[UserFolder]/FlexEngine.log</logFilePath></config>");
                Settings.Default.Reload();
                // The XML lacks profileArchivePath, so reading that setting fails.
                expect(typeof(ConfigurationErrorsException), "The setting ProfileArchivePath was not found.");
                sample.File("profiles/" + Sample.ConfigXml, "<config><profileArchivePath>");
                Settings.Default.Reload();
                // The XML is malformed; any message matches the empty prefix.
                expect(typeof(XmlException), "");
            }
        }

        [Fact]
        public void FindUserListsArchivesWithConfigTitlesSizesBackupsAndLogs()
        {
            // jd* matches jdoe but not jsmith.
            using (var sample = new Sample())
            using (var form = FindUser("jd*"))
            {
                Assert.Equal("jdoe", Sample.Field<ListView>(form, "listProfiles").Items.Cast<ListViewItem>().Single().Text);
                var archives = Sample.Field<ListView>(form, "listArchives");
                // Each row joins four columns: the name relative to the archive folder without
                // .zip, the title from the matching INI, the size rounded up to whole KB, and the
                // backup count. The small Notepad zip shows 1 KB and 4500 bytes show 5 KB.
                // Desktop-win10 still takes its title from Desktop.ini.
                Assert.Equal(
                    new[] { Path.Combine("Applications", "Notepad") + "|Notepad settings|1 KB|1", Path.Combine("Windows Settings", "Desktop-win10") + "|Desktop background|5 KB|0" },
                    archives.Items.Cast<ListViewItem>().Select(item => string.Join("|", item.Text, item.SubItems[1].Text, item.SubItems[2].Text, item.SubItems[4].Text)));

                // Selecting an archive fills the backup list with that application's backups,
                // named relative to the backup folder.
                archives.Items[0].Selected = true;
                Assert.Equal(Path.Combine("Applications", "Notepad 2025-01-02 103000.zip"), Sample.Field<ListView>(form, "listBackups").Items.Cast<ListViewItem>().Single().Text);
                // Both *.log files are offered, and each small file is shown as 1 KB. An ordinal
                // sort puts '-' (0x2D) before '.' (0x2E), so FlexEngine-old.log comes first.
                Assert.Equal(new[] { "FlexEngine-old.log (1 KB)", "FlexEngine.log (1 KB)" },
                    Sample.Field<KryptonContextMenuItems>(form, "logItems").Items.Cast<KryptonContextMenuItem>().Select(item => item.Text).OrderBy(text => text, StringComparer.Ordinal));
            }
        }

        private static LogViewer OpenLog(string logFile)
        {
            var viewer = new LogViewer("jdoe", null, logFile, true);
            Assert.Empty(Sample.WithDialogs(() =>
            {
                viewer.Show();
                // Showing the viewer loads the file. The wait ends once text arrives, and no
                // dialog may appear meanwhile.
                Sample.Pump(() => Sample.Field<RichTextBox>(viewer, "LogText").TextLength > 0);
            }));
            // At DEBUG every line of the sample log is shown, as the next test counts.
            Sample.Field<KryptonComboBox>(viewer, "LogLevelBox").SelectedItem = "DEBUG";
            return viewer;
        }

        [Fact]
        public void LogViewerFiltersByLevelAndFindsTextNextPreviousAndMatchingCase()
        {
            using (var sample = new Sample())
            using (var viewer = OpenLog(sample.In("profiles/jdoe/Logs/FlexEngine.log")))
            {
                var logText = Sample.Field<RichTextBox>(viewer, "LogText");
                Assert.Equal(5, logText.Lines.Count(line => line.Length > 0));
                Sample.Field<KryptonComboBox>(viewer, "LogLevelBox").SelectedItem = "ERROR";
                // ERROR keeps the ERROR and FATAL lines. Substring(24) drops the timestamp:
                // "2025-01-02 10:30:02.123 " is 10+1+12+1 = 24 characters.
                Assert.Equal(new[] { "[ERROR] Cannot import Notepad", "[FATAL] Import of Desktop failed" }, logText.Lines.Where(line => line.Length > 0).Select(line => line.Substring(24)));

                Sample.Field<KryptonTextBox>(viewer, "textSearchString").Text = "import";
                // The handlers are private, so they are invoked by reflection with null sender and
                // arguments.
                Sample.Call(viewer, "btnSearchNext_Click", null, null);
                Assert.Equal(logText.Lines[0].IndexOf("import"), logText.SelectionStart);
                Sample.Call(viewer, "btnSearchNext_Click", null, null);
                Assert.Equal(logText.GetFirstCharIndexFromLine(1) + logText.Lines[1].IndexOf("Import"), logText.SelectionStart);
                // Previous moves back to the earlier hit.
                Sample.Call(viewer, "btnSearchPrev_Click", null, null);
                Assert.Equal(logText.Lines[0].IndexOf("import"), logText.SelectionStart);

                Sample.Field<KryptonCheckBox>(viewer, "cbMatchCase").Checked = true;
                Sample.Field<KryptonTextBox>(viewer, "textSearchString").Text = "IMPORT";
                // With match case on, no line holds IMPORT, so the only dialog is the not-found
                // message.
                Assert.Equal(new[] { "Renvivan Dynamic Environment Manager Helpdesk Support Tool: Cannot find 'IMPORT'." },
                    Sample.WithDialogs(() => Sample.Call(viewer, "btnSearchNext_Click", null, null)));
                Sample.Field<KryptonComboBox>(viewer, "LogLevelBox").SelectedItem = "DEBUG";
            }
        }

        [Fact]
        public void LogViewerFollowsAndReloadsTheFileSwitchesLogsAndForcesDebugLogging()
        {
            using (var sample = new Sample())
            using (var form = FindUser("jdoe"))
            using (var viewer = OpenLog(sample.In("profiles/jdoe/Logs/FlexEngine.log")))
            {
                var logText = Sample.Field<RichTextBox>(viewer, "LogText");
                // Watching the file makes the reload button appear once the file changes; the pump
                // waits for that.
                Sample.Field<KryptonCheckBox>(viewer, "cbWatchLogFile").Checked = true;
                File.AppendAllText(sample.In("profiles/jdoe/Logs/FlexEngine.log"), "2025-01-02 10:30:05.123 [INFO ] Appended line\r\n");
                var reload = Sample.Field<KryptonButton>(viewer, "btnReloadLogFile");
                Sample.Pump(() => reload.Visible);
                reload.PerformClick();
                // After reloading, the appended line is selected.
                Assert.EndsWith("[INFO ] Appended line", logText.SelectedText);

                // The viewer takes the log files that the main form found for the user.
                viewer.SetLogFiles(Sample.Field<KryptonContextMenuItems>(form, "logItems").Items);
                // The first entry of the drop button's menu is the group that holds one item per
                // log.
                var menu = (KryptonContextMenuItems)Sample.Field<KryptonDropButton>(viewer, "LogViewButton").KryptonContextMenu.Items[0];
                var oldLog = menu.Items.Cast<KryptonContextMenuItem>().Single(item => item.Text.StartsWith("FlexEngine-old.log"));
                // Invoked directly with the item as sender, as a click would do.
                Sample.Call(viewer, "OnViewLogItemClick", oldLog, EventArgs.Empty);
                // The window title names the user and the chosen log with its size.
                Assert.Equal("User: jdoe – Log file: FlexEngine-old.log (1 KB)", viewer.Text);
                Assert.EndsWith("[INFO ] Old session", logText.Lines[0]);

                var forcedDebug = Sample.Field<KryptonCheckBox>(viewer, "cbForcedDebugLogging");
                var flexDebugTxt = sample.In("profiles/jdoe/Logs/FlexDebug.txt");
                // Clicking toggles the box and creates FlexDebug.txt in the user's log folder;
                // clicking again removes it. OnClick is protected, hence the reflection.
                Sample.Call(forcedDebug, "OnClick", EventArgs.Empty);
                Assert.True(forcedDebug.Checked && File.Exists(flexDebugTxt));
                Sample.Call(forcedDebug, "OnClick", EventArgs.Empty);
                Assert.False(forcedDebug.Checked || File.Exists(flexDebugTxt));
            }
        }

        [Fact]
        public void EditArchiveUnzipsItToAFolderAndZipsTheEditedFilesBack()
        {
            using (var sample = new Sample())
            using (var form = FindUser("jdoe"))
            {
                // Row 0 is the Notepad archive.
                Sample.Field<ListView>(form, "listArchives").Items[0].Selected = true;
                string folder = null;
                Sample.WithDialogs(() => Sample.Field<KryptonButton>(form, "btnEditArchive").PerformClick(), box =>
                {
                    // The box's text gives the extraction folder as its second paragraph. The
                    // handler edits the unpacked INI there and answers OK, so the tool packs the
                    // folder back.
                    folder = ((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box)).Split(new[] { "\n\n" }, StringSplitOptions.None)[1];
                    File.WriteAllText(Path.Combine(folder, "Files", "Notepad.ini"), "font=Edited");
                    box.DialogResult = DialogResult.OK;
                });

                // The temporary folder is removed after repacking.
                Assert.False(Directory.Exists(folder));
                using (var zip = ZipFile.OpenRead(sample.In("profiles/jdoe/Archives/Applications/Notepad.zip")))
                using (var reader = new StreamReader(zip.GetEntry("Files/Notepad.ini").Open()))
                {
                    Assert.Equal("font=Edited", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void ExploreShowsTheUsersProfileArchiveFolder()
        {
            using (var sample = new Sample())
            using (var form = FindUser("jdoe"))
            {
                string[] shown = null;
                Sample.WithDialogs(() => Sample.Field<KryptonButton>(form, "btnExplore").PerformClick(), dialog =>
                {
                    // The file view control is found by its type name, and its current folder is
                    // read by reflection.
                    var fileView = dialog.Controls.Cast<Control>().Single(control => control.GetType().Name == "MWFFileView");
                    shown = new[] { dialog.Text, (string)fileView.GetType().GetProperty("CurrentFolder").GetValue(fileView) }
                        .Concat(((ListView)fileView).Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(text => text)).ToArray();
                });

                // The dialog opens at jdoe's archive folder, whose entries are the two category
                // folders.
                Assert.Equal(new[] { "Explore - jdoe", sample.In("profiles/jdoe/Archives"), "Applications", "Windows Settings" }, shown);
            }
        }

        [Fact]
        public void AboutBoxShowsTitleAndCopyrightOnTheSystemMenuCommand()
        {
            using (var sample = new Sample())
            using (var form = new MainForm())
            {
                form.Show();
                // 0x112 is WM_SYSCOMMAND. Command id 1 is the one this test expects to open the
                // about box.
                var about = Sample.WithDialogs(() => Sample.Call(form, "WndProc", Message.Create(form.Handle, 0x112, (IntPtr)1, IntPtr.Zero)));
                // Dialog records read "title: text"; here the title is the product name and the
                // text starts with it.
                Assert.StartsWith("Renvivan Dynamic Environment Manager Helpdesk Support Tool: Renvivan Dynamic Environment Manager Helpdesk Support Tool ", about.Single());
                Assert.Contains("Copyright © 2025 Renvivan. All rights reserved.", about.Single());
            }
        }

        [Fact]
        public void ConfigNamesListSubfolderContentsBeforeTheFolderOwnEntries()
        {
            var names = new[] { Path.Combine("A", "Z"), Path.Combine("A", "B", "C"), "B", Path.Combine("A", "B", "A") };
            // A\B\A and A\B\C sit in subfolder B of A, so they come before A\Z, a direct entry of
            // A; top-level B comes last.
            Array.Sort(names, ConfigNameComparer.Compare);
            Assert.Equal(new[] { Path.Combine("A", "B", "A"), Path.Combine("A", "B", "C"), Path.Combine("A", "Z"), "B" }, names);
        }
    }
}
