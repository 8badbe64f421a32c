/*
 * Drives the self-support main form against Sample data: listing, searching, resetting and
 * restoring an application's settings, the tray icon menu, and configuration errors. Each test
 * builds a fresh Sample and shows the form through Sample.Show, so the list is filled before any
 * check. It then acts on named controls found by Sample.Find and reads results from list items,
 * the header text, files under the sample folder and the log file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport;
using Dorbefen.FlexProfiles.SelfSupport.Controls;
using Dorbefen.FlexProfiles.SelfSupport.Model;
using Xunit;

namespace SelfSupport.Tests
{
    public class SelfSupportTests
    {
        [Fact]
        public void ListsManagedApplicationsWithSizesAndBackupsAndSearches()
        {
            using (var sample = new Sample())
            using (var form = Sample.Show(new MainForm(sample.Configuration)))
            {
                // Hidden.ini is hidden from Self-Support; Unused.ini has no archive and no backup.
                Assert.Equal(new[] { "Calc", "Microsoft Word (3 KB)", "Notepad++ (2 KB)" }, Sample.Items(form));
                // Items are sorted by display text. Calc has no title and no archive, so it shows
                // its file name without a size. Word is found in the Office subfolder because
                // Recursive is set.
                var list = Sample.Find<ListView>(form, "list");
                // In that sorted order index 2 is Notepad++, and its Tag carries the model object.
                var notepad = (ManagedApplication)list.Items[2].Tag;
                // Backup times come from the file names: 101500 gives 10:15:00, while 999999 gives
                // the last millisecond of the day.
                Assert.Equal(new[] { new DateTime(2024, 5, 1, 10, 15, 0), new DateTime(2024, 5, 2, 23, 59, 59, 999) }, notepad.Backups.Keys.OrderBy(d => d));

                // Setting the search text filters at once and ignores case, so WORD matches
                // Microsoft Word.
                Sample.Find<SearchBox>(form, "textSearch").Text = "WORD";
                Assert.Equal(new[] { "Microsoft Word (3 KB)" }, Sample.Items(form));
                Sample.Find<SearchBox>(form, "textSearch").Text = "nothing like it";
                Assert.Empty(Sample.Items(form));
            }
        }

        [Fact]
        public void ResetDeletesTheArchiveWritesTheFlagFileAndLogs()
        {
            using (var sample = new Sample())
            using (var form = Sample.Show(new MainForm(sample.Configuration)))
            {
                // Selection goes by display text, size included.
                Sample.Select(form, "Notepad++ (2 KB)");
                Sample.Find<Button>(form, "buttonReset").PerformClick();

                Assert.False(File.Exists(sample.In("archives/Notepad.zip")));
                // The flag file takes the archive's name plus .flag.
                Assert.StartsWith("# This file is used by Renvivan DEM", File.ReadAllText(sample.In("archives/Notepad.zip.flag")));
                Assert.Contains("[INFO ] Self-Support: Reset settings for 'Notepad++' (Notepad.ini)", sample.Log);
                // Listed anew: still there through its backups, now without an archive size.
                Assert.Equal(new[] { "Calc", "Microsoft Word (3 KB)", "Notepad++" }, Sample.Items(form));
                // The header reports the reset.
                Assert.Contains("The settings of Notepad++ were reset", Sample.Find<RichTextBox>(form, "header").Text);
            }
        }

        [Fact]
        public void RestoreReplacesTheArchiveWithTheChosenBackupAndLogs()
        {
            using (var sample = new Sample())
            using (var form = Sample.Show(new MainForm(sample.Configuration)))
            {
                Sample.Select(form, "Notepad++ (2 KB)");
                // The restore button offers the selected application's backups through its context
                // menu.
                var backups = Sample.Find<Button>(form, "buttonRestore").ContextMenuStrip.Items;
                // Newest first; the per-day backup is named by its day only.
                Assert.Equal(string.Format(CultureInfo.CurrentCulture, "Backup of {0:d}", new DateTime(2024, 5, 2)), backups[0].Text);
                // Index 1 is the older, timed backup.
                backups[1].PerformClick();
                Assert.Equal("timed backup", File.ReadAllText(sample.In("archives/Notepad.zip")));
                // The log names this backup by its full timestamp.
                Assert.Contains("Restored settings for 'Notepad++' (Notepad.ini) to backup of 2024-05-01T10:15:00", sample.Log);

                // The restored archive holds the 12 characters of "timed backup", so the item now
                // reads 12 bytes instead of 2 KB.
                Sample.Select(form, "Notepad++ (12 bytes)");
                Sample.Find<Button>(form, "buttonRestore").ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal("per-day backup", File.ReadAllText(sample.In("archives/Notepad.zip")));
                // The per-day backup is logged by date only; the NewLine right after the date
                // checks this.
                Assert.Contains("Restored settings for 'Notepad++' (Notepad.ini) to backup of 2024-05-02" + Environment.NewLine, sample.Log);
            }
        }

        [Fact]
        public void TrayMenuOpensTheWindowAndExits()
        {
            using (var sample = new Sample())
            {
                var form = new MainForm(sample.Configuration);
                var context = new CustomApplicationContext(form, sample.Configuration);
                var exited = false;
                context.ThreadExit += (sender, e) => exited = true;
                // The tray icon is held in a private field, so reflection fetches it to reach its
                // menu.
                var menu = ((NotifyIcon)typeof(CustomApplicationContext).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context)).ContextMenu;
                // The form stays hidden until the tray menu asks for it.
                Assert.False(form.Visible);

                // The first menu item shows the form, which then lists its three applications.
                menu.MenuItems[0].PerformClick();
                Sample.Pump(() => Sample.Items(form).Length > 0);
                Assert.True(form.Visible);
                Assert.Equal(3, Sample.Items(form).Length);

                // The second item exits: it disposes the form and raises ThreadExit on the
                // context.
                menu.MenuItems[1].PerformClick();
                Assert.True(form.IsDisposed);
                Assert.True(exited);
            }
        }

        [Theory]
        [InlineData("FlexConfigurationPath", "A required configuration value is missing")]
        [InlineData("ProfileArchivePath", "A required configuration value is missing")]
        [InlineData(null, "Self-Support has not been configured for you")]
        public void InvalidOrIncompleteConfigurationShowsItsError(string omittedValue, string message)
        {
            // A named value omits just that one; null omits all six, which leaves the key empty.
            var omitted = omittedValue != null ? new[] { omittedValue } : new[] { "FlexConfigurationPath", "ProfileArchivePath", "BackupPath", "LogFileName", "Recursive", "ShowFileSize" };
            using (var sample = new Sample(omitted))
            using (var form = Sample.Show(new MainForm(sample.Configuration)))
            {
                var header = Sample.Find<RichTextBox>(form, "header").Text;
                Assert.StartsWith("Error", header);
                Assert.Contains(message, header);
                // In the null case this checks for an empty string, which always holds.
                Assert.Contains(omittedValue ?? "", header);
                // Nothing is listed when the configuration fails.
                Assert.Empty(Sample.Items(form));
            }
        }
    }
}
