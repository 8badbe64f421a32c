/*
 * Tests the changelog kept for each configuration file under a root folder. Entries written with
 * LogChangeToDisk and LogRenameToDisk are read back through GetChangelogData, trimmed to a maximum
 * count, removed on delete and moved on rename, and damaged log files are rejected. Each test
 * instance gets its own temporary root, which Dispose removes again.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Renvivan.DEM.Changelog;
using Xunit;
using CL = Renvivan.DEM.Changelog.Changelog;

namespace Changelog.Tests
{
    public class ChangelogTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this fresh folder keeps the logs of
        /// different tests apart.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "ChangelogTests_" + Guid.NewGuid());
        readonly string _config = Path.Combine("Sub", "App.xml");

        public void Dispose() { if (Directory.Exists(_root)) Directory.Delete(_root, true); }

        /// <summary>
        /// Joins the event names of the config's log in order, for example "Created,Updated", so a
        /// whole log compares as one string.
        /// </summary>
        string Changes(string config) => string.Join(",", CL.GetChangelogData(config, _root).Changes.Select(c => c.Change));

        [Fact]
        public void LoggedChangesAreReadBack()
        {
            // One second of slack below the range the timestamps are expected to fall in.
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            CL.LogChangeToDisk(_config, CL.ChangeEvent.Created, _root, 100);
            CL.LogChangeToDisk(_config, CL.ChangeEvent.Updated, _root, 100);

            ChangelogData data = CL.GetChangelogData(_config, _root);

            Assert.False(data.RemovedIntermediateEvents);
            Assert.Equal(new[] { "Created", "Updated" }, data.Changes.Select(c => c.Change));
            Assert.All(data.Changes, c => Assert.Equal(WindowsIdentity.GetCurrent().Name, c.UserName));
            Assert.All(data.Changes, c => Assert.InRange(c.Timestamp, before, DateTime.UtcNow));
            Assert.Equal(DateTimeKind.Utc, data.Changes[0].Timestamp.Kind);
        }

        [Theory]
        [InlineData(3, "Created,Exported,Imported")]
        [InlineData(0, "Created,Imported")]
        public void TrimmingKeepsTheOldestEntryAndMarksTheLog(int maxEntries, string expected)
        {
            // Four events against a limit of 3 drop Updated: the first entry stays and the newest
            // fill the rest. With 0, only the first and the latest survive. In both cases the log
            // is flagged as trimmed.
            foreach (var e in new[] { CL.ChangeEvent.Created, CL.ChangeEvent.Updated, CL.ChangeEvent.Exported, CL.ChangeEvent.Imported })
                CL.LogChangeToDisk(_config, e, _root, maxEntries);

            Assert.Equal(expected, Changes(_config));
            Assert.True(CL.GetChangelogData(_config, _root).RemovedIntermediateEvents);
        }

        [Fact]
        public void DeleteRemovesTheLogAndRenameMovesIt()
        {
            string other = Path.Combine("Sub", "Other.ini");
            CL.LogChangeToDisk(_config, CL.ChangeEvent.Created, _root, 10);
            CL.LogChangeToDisk(other, CL.ChangeEvent.Created, _root, 10);

            CL.LogChangeToDisk(other, CL.ChangeEvent.Deleted, _root, 10);
            Assert.Empty(CL.GetChangelogData(other, _root).Changes);

            // The test expects the log to follow the path without its extension. After renaming
            // App.xml to New.xml, the log is read back as New.ini, and App.xml has nothing left.
            CL.LogRenameToDisk(_config, Path.Combine("Sub", "New.xml"), _root, 10);
            Assert.Empty(CL.GetChangelogData(_config, _root).Changes);
            Assert.Equal("Created,Renamed", Changes(Path.Combine("Sub", "New.ini")));
        }

        [Theory]
        [InlineData(new byte[] { 2 })]
        [InlineData(new byte[] { 0, 1, 0 })]
        [InlineData(new byte[] { 0, 1, 0, 0, 0, 0, 0, 5, 0, 1, 0, 0 })]
        public void DamagedLogIsRejected(byte[] bytes)
        {
            // The log for Bad.xml is read from Changelog\Bad.cl under the root. Each byte sequence
            // written there is expected to make reading throw ChangelogException rather than
            // return data.
            Directory.CreateDirectory(Path.Combine(_root, "Changelog"));
            File.WriteAllBytes(Path.Combine(_root, "Changelog", "Bad.cl"), bytes);
            Assert.Throws<ChangelogException>(() => CL.GetChangelogData("Bad.xml", _root));
        }
    }
}
