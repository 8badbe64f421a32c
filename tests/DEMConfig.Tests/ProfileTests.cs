/*
 * Tests Profile's Save and Load of a .DEMConfig zip: Save packs a configuration folder into the
 * archive, and Load unpacks it back. Each test gets its own temporary folder, which Dispose
 * deletes with its contents. Each Profile is built with a Callback that adds error messages to the
 * errors list and takes a progress function whose false result stops the work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EvteTo.DEM.DEMConfig;
using Xunit;

namespace DEMConfig.Tests
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// The expected archive puts general/x.ini and silos under Agent and everything else under
        /// Management, including the ADMX template inside general.
        /// </summary>
        private static readonly string[] SampleFiles =
        {
            "general/x.ini", "general/FlexRepository/ADMX Templates/a.admx", "silos/s.ini", "Changelog/c.txt",
            "Dorbefen Flex Profiles Configuration.xml", "Dorbefen Flex+ Helpdesk Support Tool.xml",
        };

        /// <summary>
        /// The GUID suffix gives each test instance its own folder.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), "DEMConfigTests_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> errors = new List<string>();

        public void Dispose() => Directory.Delete(temp, true);

        /// <summary>
        /// Progress defaults to always continuing, and each error message is recorded so failed
        /// asserts can show them.
        /// </summary>
        private Profile NewProfile(Func<string, bool> progress = null) =>
            new Profile(new Callback(progress ?? (p => true), (m, ex) => errors.Add(m)));

        private string SampleFolder()
        {
            var folder = Path.Combine(temp, "config");
            foreach (var file in SampleFiles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                // Each file's content is its own relative path, so a loaded file can be checked
                // against its name.
                File.WriteAllText(Path.Combine(folder, file), file);
            }
            return folder;
        }

        /// <summary>
        /// Makes the paths relative to the folder, uses forward slashes and sorts them, so they
        /// compare to SampleFiles whatever the separator or enumeration order.
        /// </summary>
        private static string[] Files(string folder) =>
            Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();

        [Fact]
        public void SavePacksAgentAndManagementLayoutWithMetadata()
        {
            var file = Path.Combine(temp, "p.DEMConfig");
            Assert.True(NewProfile().Save(SampleFolder(), file), string.Join("; ", errors));

            using (var zip = ZipFile.OpenRead(file))
            {
                // Directory entries end with a slash and are dropped, and backslashes are turned
                // into slashes in case the archive uses them.
                var entries = zip.Entries.Select(e => e.FullName.Replace('\\', '/')).Where(e => !e.EndsWith("/")).OrderBy(e => e);
                Assert.Equal(new[]
                {
                    "UserProfile/.DEMConfig.meta",
                    "UserProfile/Agent/general/x.ini",
                    "UserProfile/Agent/silos/s.ini",
                    "UserProfile/Management/Changelog/c.txt",
                    "UserProfile/Management/Dorbefen Flex Profiles Configuration.xml",
                    "UserProfile/Management/Dorbefen Flex+ Helpdesk Support Tool.xml",
                    "UserProfile/Management/general/FlexRepository/ADMX Templates/a.admx",
                }, entries);
            }
        }

        [Fact]
        public void LoadUnpacksSavedProfileBackIntoFolder()
        {
            var file = Path.Combine(temp, "p.DEMConfig");
            var target = Path.Combine(temp, "loaded");
            NewProfile().Save(SampleFolder(), file);

            Assert.True(NewProfile().Load(file, target), string.Join("; ", errors));
            // Load merges the Agent and Management parts back into one tree that matches the
            // source.
            Assert.Equal(SampleFiles.OrderBy(f => f), Files(target));
            Assert.Equal("silos/s.ini", File.ReadAllText(Path.Combine(target, "silos", "s.ini")));
        }

        [Fact]
        public void LoadRejectsFileWithWrongMetadata()
        {
            var packed = Path.Combine(temp, "packed", "UserProfile");
            Directory.CreateDirectory(packed);
            // The archive holds only a metadata file with version 2, which Load must reject.
            File.WriteAllText(Path.Combine(packed, ".DEMConfig.meta"), "<demConfig version=\"2\" />");
            var file = Path.Combine(temp, "bad.DEMConfig");
            // Zipping the parent of packed puts the file under UserProfile/, as in a saved
            // profile.
            ZipFile.CreateFromDirectory(Path.GetDirectoryName(packed), file);

            Assert.False(NewProfile().Load(file, Path.Combine(temp, "loaded")));
            Assert.Contains("Metadata is invalid.", errors);
        }

        [Fact]
        public void ProgressCallbackCancelsSave()
        {
            var file = Path.Combine(temp, "p.DEMConfig");

            // Progress returns false on the first "Copying folder" message, which cancels Save
            // before any archive is left on disk.
            Assert.False(NewProfile(p => !p.StartsWith("Copying folder")).Save(SampleFolder(), file));
            Assert.False(File.Exists(file));
        }
    }
}
