/*
 * Checks how Collector.Collect turns a folder of per-process log files into one XML string. Each
 * test writes logs into its own temp folder and parses the result. It then inspects the Processes
 * list under the ApplicationProfiler element: one Process per log, with Name and Pid taken from
 * the file name, and the log's elements copied under Events.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using ApplicationProfiler.Data;
using Xunit;

namespace Data.Tests
{
    public class CollectorTests : IDisposable
    {
        /// <summary>
        /// A GUID per test instance gives every test its own folder, so tests never see each
        /// other's logs; Dispose deletes it with everything inside.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid());

        public CollectorTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// WriteAllText with Encoding.Unicode writes UTF-16 text preceded by its byte-order mark.
        /// </summary>
        void Log(string fileName, string text) { File.WriteAllText(Path.Combine(_dir, fileName), text, Encoding.Unicode); }

        [Fact]
        public void CollectMergesEachProcessLogUnderProcesses()
        {
            // Only the last dot-separated number is the pid: "app.v2.1234.txt" gives Name app.v2
            // and Pid 1234, keeping the dot inside the name. notes.txt has no number and is left
            // out of Processes.
            Log("app.v2.1234.txt", "<File Path=\"a.cfg\"/><Reg Key=\"HKCU\\Acme\"/>");
            Log("child.77.txt", "<Process Pid=\"78\"/>");
            Log("notes.txt", "not a log");

            var doc = XDocument.Parse(new Collector().Collect(_dir));

            Assert.Equal("2.0", (string)doc.Root.Element("ApplicationProfiler").Attribute("Version"));
            var procs = doc.Root.Element("ApplicationProfiler").Element("Processes").Elements("Process")
                .ToDictionary(p => (string)p.Element("Name"));
            Assert.Equal(new[] { "app.v2", "child" }, procs.Keys.OrderBy(k => k));
            Assert.Equal("1234", (string)procs["app.v2"].Element("Pid"));
            Assert.Equal(new[] { "File", "Reg" }, procs["app.v2"].Element("Events").Elements().Select(e => e.Name.LocalName));
            // The child's own pid from its file name is not asserted here; this checks that a
            // nested Process element from the log keeps its attribute.
            Assert.Equal("78", (string)procs["child"].Element("Events").Element("Process").Attribute("Pid"));
        }

        [Fact]
        public void CollectOfFolderWithoutLogsGivesEmptyProcesses()
        {
            var doc = XDocument.Parse(new Collector().Collect(_dir));
            Assert.Empty(doc.Root.Element("ApplicationProfiler").Element("Processes").Elements());
        }

        [Fact]
        public void MalformedLogStopsTheCollection()
        {
            Log("app.1.txt", "<File");
            // One truncated log makes the whole call throw instead of being skipped.
            Assert.Throws<XmlException>(() => new Collector().Collect(_dir));
        }
    }
}
