using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport;
using Dorbefen.FlexProfiles.SelfSupport.Configuration;
using GraphServer;
using Microsoft.Win32;
using OneDriveSync;
using Xunit;

namespace OneDrive.Tests
{
    /// <summary>
    /// Runs OneDriveSync.exe against the local Graph server, with its settings in the registry key
    /// that DEMOneDriveLib's Settings reads. Every test class using that key joins this collection.
    /// </summary>
    [CollectionDefinition("OneDrive registry", DisableParallelization = true)]
    public class OneDriveRegistryCollection { }

    [Collection("OneDrive registry")]
    public class OneDriveSyncTests : IDisposable
    {
        private const string SettingsKey = @"Software\Policies\Dorbefen\Flex Profiles\Arguments";
        private readonly string root = Path.Combine(Path.GetTempPath(), "OneDriveSyncTests-" + Guid.NewGuid().ToString("N"));
        private readonly LocalGraphServer server;
        /// <summary>
        /// Maps a server-side relative path, such as "Archives/App.zip", to the file the local
        /// server stores for it.
        /// </summary>
        private string Remote(string path) => Path.Combine(server.Root, "DEMRoot", path);
        private string Store => Path.Combine(root, "store");
        private string Logs => Path.Combine(root, "logs");
        private string DemLog => Path.Combine(root, "dem", "FlexEngine.log");

        public OneDriveSyncTests()
        {
            server = new LocalGraphServer(Path.Combine(root, "onedrive"), 0);
            server.Start();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                // These values are written after Start, because BaseUrl is read from the running
                // server.
                key.SetValue("GraphBaseUrl", server.BaseUrl);
                key.SetValue("ProfileArchivePath", Store);
                key.SetValue("OneDriveLogDirectory", Logs);
                key.SetValue("LogFileName", DemLog);
            }
        }

        public void Dispose()
        {
            // The key goes first, then the server is stopped, and only then is the temp tree
            // deleted, because the server's root lies inside it.
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            server.Dispose();
            Directory.Delete(root, true);
        }

        private int Run(params string[] args)
        {
            string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(FileObfuscator).Assembly.CodeBase).LocalPath), "OneDriveSync.exe");
            // Each argument is wrapped in double quotes so a path with spaces stays a single
            // argument; mono is started directly rather than through the shell.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                // A hung run is killed after 60 seconds, so the test fails instead of blocking the
                // whole run.
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    Assert.Fail("OneDriveSync did not exit within a minute");
                }
                return process.ExitCode;
            }
        }

        private static void Write(string path, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>Stores an archive on the server the way the upload side frames it.</summary>
        private void WriteRemoteArchive(string relative, byte[] content)
        {
            // PrepareHeaderFooter builds a header and footer from the file name and the content
            // length. The server copy is header plus content plus footer, and a download is
            // expected to give back the content alone.
            var headerFooter = new FileObfuscator().PrepareHeaderFooter(Path.GetFileName(relative), content.Length);
            Write(Remote("Archives/" + relative), headerFooter.Item1.Concat(content).Concat(headerFooter.Item2).ToArray());
        }

        [Fact]
        public void DownloadFetchesArchivesAndLogsAndFlagsFailedArchives()
        {
            WriteRemoteArchive("App.zip", new byte[] { 1, 2, 3, 4, 5 });
            WriteRemoteArchive("Windows/Explorer.zip", new byte[] { 9, 8, 7 });
            // These 64 zero bytes lack that framing. The download leaves no Broken.zip and writes
            // Broken.zip.flag beside where it would be.
            Write(Remote("Archives/Office/Broken.zip"), new byte[64]);
            Write(Remote("Logs/FlexEngine.log"), new byte[] { 65, 66 });
            // A local archive with no remote counterpart is expected to be removed by the
            // download.
            Write(Path.Combine(Store, "Stale.zip"), new byte[] { 0 });

            // 100 means success in these runs, and a download that flagged one broken archive
            // still returns it.
            Assert.Equal(100, Run("-Download"));

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(Store, "App.zip")));
            Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(Store, "Windows", "Explorer.zip")));
            Assert.Equal(new byte[] { 65, 66 }, File.ReadAllBytes(DemLog));
            Assert.False(File.Exists(Path.Combine(Store, "Stale.zip")));
            Assert.False(File.Exists(Path.Combine(Store, "Office", "Broken.zip")));
            Assert.True(File.Exists(Path.Combine(Store, "Office", "Broken.zip.flag")));
            Assert.Equal(new[] { "App.zip", Path.Combine("Windows", "Explorer.zip") },
                File.ReadAllLines(Path.Combine(Store, "OneDriveDownloadedFiles.txt")).OrderBy(l => l));
            Assert.True(File.Exists(Path.Combine(Logs, "OneDriveDownload.log")));
        }

        [Fact]
        public void DownloadFileFetchesOneArchiveAndFailsForAMissingOne()
        {
            WriteRemoteArchive("Windows/Explorer.zip", new byte[] { 9, 8, 7 });

            // The doubled slash in the argument still resolves to Windows\Explorer.zip. A name
            // that is missing on the server returns 200.
            Assert.Equal(100, Run("-DownloadFile", "Windows//Explorer.zip"));
            Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(Store, "Windows", "Explorer.zip")));
            Assert.Equal(200, Run("-DownloadFile", "Missing.zip"));
        }

        [Fact]
        public void UploadArchiveFilesUploadsTheStoreWhichDownloadsBackTheSame()
        {
            Write(Path.Combine(Store, "App.zip"), new byte[] { 1, 2, 3 });
            Write(Path.Combine(Store, "Windows", "Explorer.zip"), new byte[] { 4, 5, 6, 7 });
            // The flag file and the downloaded-files list stay local and are not uploaded.
            Write(Path.Combine(Store, "Failed.zip.flag"), new byte[] { 35 });
            Write(Path.Combine(Store, "OneDriveDownloadedFiles.txt"), new byte[] { 65 });

            Assert.Equal(100, Run("-UploadArchiveFiles"));
            Assert.False(File.Exists(Remote("Archives/Failed.zip.flag")));
            Assert.False(File.Exists(Remote("Archives/OneDriveDownloadedFiles.txt")));
            // Downloading right after uploading must give back the same bytes, so the framing that
            // upload adds is the framing that download strips.
            Assert.Equal(100, Run("-Download"));

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Store, "App.zip")));
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, File.ReadAllBytes(Path.Combine(Store, "Windows", "Explorer.zip")));
        }

        [Fact]
        public void UploadArchiveFileUploadsOneArchiveWhichDownloadsBackTheSame()
        {
            // Builds 3000 bytes that cycle through 0 to 255. The local copy is deleted before the
            // download, so the final comparison can only pass if the bytes came from the server.
            byte[] content = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            Write(Path.Combine(Store, "Office", "Word.zip"), content);

            Assert.Equal(100, Run("-UploadArchiveFile", Path.Combine(Store, "Office", "Word.zip")));
            File.Delete(Path.Combine(Store, "Office", "Word.zip"));
            Assert.Equal(100, Run("-DownloadFile", "Office/Word.zip"));

            Assert.Equal(content, File.ReadAllBytes(Path.Combine(Store, "Office", "Word.zip")));
        }

        [Fact]
        public void UploadLogFilesUploadsTheDemLogAndClearsIt()
        {
            Write(DemLog, new byte[] { 76, 79, 71 });

            // Uploading log files copies the engine log to Logs on the server under its own name
            // and deletes the local file.
            Assert.Equal(100, Run("-UploadLogFiles"));

            Assert.Equal(new byte[] { 76, 79, 71 }, File.ReadAllBytes(Remote("Logs/FlexEngine.log")));
            Assert.False(File.Exists(DemLog));
            Assert.True(File.Exists(Path.Combine(Logs, "OneDriveUpload.log")));
        }

        [Fact]
        public void UploadLogFileUploadsTheGivenLog()
        {
            string log = Path.Combine(root, "other", "Agent.log");
            Write(log, new byte[] { 1, 2 });

            Assert.Equal(100, Run("-UploadLogFile", log));

            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Remote("Logs/Agent.log")));
        }

        [Fact]
        public void SelfSupportListsVersionsResetsAndRestoresAVersionWithDownloadFile()
        {
            // Notepad.ini gives the display name Notepad++ through its Title. Word.ini is empty
            // and has no local archive; its only copy is the framed one on the server.
            Write(Path.Combine(root, "config", "Notepad.ini"), System.Text.Encoding.ASCII.GetBytes("[Information]\nTitle=Notepad++\n"));
            Write(Path.Combine(root, "config", "Word.ini"), new byte[0]);
            WriteRemoteArchive("Word.zip", new byte[] { 7 });
            string archive = Path.Combine(Store, "Notepad.zip");
            Write(archive, new byte[] { 1 });
            // Two uploads of Notepad.zip with different contents leave two server versions, which
            // the restore menu lists later.
            Assert.Equal(100, Run("-UploadArchiveFile", archive));
            Write(archive, new byte[] { 2, 2 });
            Assert.Equal(100, Run("-UploadArchiveFile", archive));
            // These values exist only for this test. MainForm reads them through
            // RegistryConfiguration from the policy key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue("FlexConfigurationPath", Path.Combine(root, "config"));
                key.SetValue("OneDriveEnabled", 1, RegistryValueKind.DWord);
            }

            using (var form = new MainForm(new RegistryConfiguration(RegistryConfiguration.PolicyKey)))
            {
                var list = (ListView)form.Controls.Find("list", true).Single();
                // The ListView is virtual, so its items are read by index up to VirtualListSize
                // rather than enumerated.
                Func<string[]> items = () => Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].Text).ToArray();
                form.Show();
                // Pumps window messages until the header control shows text, which this test
                // treats as loading having finished, or until 30 seconds pass.
                for (var until = DateTime.Now.AddSeconds(30); form.Controls.Find("header", true).Single().Text.Length == 0 && DateTime.Now < until;)
                    Application.DoEvents();
                // Word is listed by its OneDrive version alone; Notepad++ has two versions.
                Assert.Equal(new[] { "Notepad++", "Word" }, items());

                // Index 1 is Word. Resetting it deletes the remote archive and removes the entry
                // from the list.
                list.SelectedIndices.Add(1);
                ((Button)form.Controls.Find("buttonReset", true).Single()).PerformClick();
                Assert.False(File.Exists(Remote("Archives/Word.zip")));
                Assert.Equal(new[] { "Notepad++" }, items());

                list.SelectedIndices.Add(0);
                var backups = form.Controls.Find("buttonRestore", true).Single().ContextMenuStrip.Items;
                // The menu holds one item per server version of Notepad.zip. Clicking item 1
                // writes the first upload's single byte back to the local archive.
                Assert.Equal(2, backups.Count);
                backups[1].PerformClick();
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(archive));
            }
        }

        [Fact]
        public void ExitCodesForMissingOrBadArgumentsTheDisableFlagAndNoServer()
        {
            // No arguments exits with 0, while an extra argument after -Download is refused with
            // 200.
            Assert.Equal(0, Run());
            Assert.Equal(200, Run("-Download", "extra"));

            // With this marker on the server, both directions still return 100 but move no archive
            // either way.
            Write(Remote("Archives/OneDriveSyncDisable.txt"), new byte[0]);
            WriteRemoteArchive("App.zip", new byte[] { 1 });
            Write(Path.Combine(Store, "Local.zip"), new byte[] { 2 });
            Assert.Equal(100, Run("-Download"));
            Assert.Equal(100, Run("-UploadArchiveFiles"));
            Assert.False(File.Exists(Path.Combine(Store, "App.zip")));
            Assert.False(File.Exists(Remote("Archives/Local.zip")));

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
                key.SetValue("AuthenticationRetryCount", 1);
            server.Dispose();
            Assert.Equal(200, Run("-Download"));
        }
    }
}
