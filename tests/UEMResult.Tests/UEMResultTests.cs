/*
 * Tests the built UEMResult console program by starting it under mono as a separate process in a
 * throwaway environment. Run fakes mono's file-based registry under a temporary HOME holding
 * policy values. It writes stats XML files into a UEMResult folder beside the configured log and
 * returns the exit code together with the UEMResult.xml the program leaves there. The tests then
 * check how runs of different types are merged into that result and which exit code each
 * configuration or stats problem produces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace UEMResult.Tests
{
    public class UEMResultTests
    {
        /// <summary>
        /// Run replaces {dir} with its temp folder, so the log and the UEMResult folder beside it
        /// both land inside that folder.
        /// </summary>
        const string Log = "LogFileName={dir}/logs/FlexEngine.log";
        const string FileBased = "<stats type='File-based Import'><stats type='Config'><item name='x-Word' result='Success'/></stats></stats>";
        const string DirectFlex = "<stats type='DirectFlex Import'><stats type='Config'><item name='Word' result='Delegated-x' fromSilo='S1'/></stats></stats>";

        /// <summary>
        /// Runs the start command with its own registry (HOME and MONO_REGISTRY_PATH in a temp folder,
        /// deleted afterwards) holding the policy key with values ("a=b;c=1", null: no key) and a
        /// UEMResult folder beside the log holding files (null: no folder). Returns the exit code.
        /// </summary>
        static int Run(string values, out string result, params string[] files)
        {
            // A GUID in the folder name keeps concurrent runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "uemresult-" + Guid.NewGuid().ToString("N"));
            string flags = Path.Combine(dir, "logs", "UEMResult");
            try
            {
                if (values != null)
                {
                    // This folder chain is the registry key as mono stores it under HOME, with the
                    // key's values in values.xml.
                    string key = Path.Combine(dir, "home", ".mono", "registry", "CurrentUser", "software", "policies", "dorbefen", "flex profiles", "arguments");
                    Directory.CreateDirectory(key);
                    // Each "name=value" pair becomes a value element, typed int when the value
                    // parses as an integer and string otherwise; for example, "LogLevel=1" gives
                    // an int value named LogLevel holding 1, and {dir} inside a value is expanded
                    // to the temp folder.
                    new XElement("values", values.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Split('=')).Select(v =>
                        new XElement("value", new XAttribute("name", v[0]), new XAttribute("type", int.TryParse(v[1], out _) ? "int" : "string"), v[1].Replace("{dir}", dir))))
                        .Save(Path.Combine(key, "values.xml"));
                }
                if (files.Length > 0)
                {
                    Directory.CreateDirectory(flags);
                    // The files array alternates names and contents, so it is read in pairs and
                    // needs an even length.
                    for (int i = 0; i < files.Length; i += 2)
                    {
                        File.WriteAllText(Path.Combine(flags, files[i]), files[i + 1]);
                    }
                }
                // The program's build output is found by swapping the test project path in this
                // assembly's base directory for the program's folder, so both must be built into
                // the same tree layout.
                string exe = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "UEMResult.Tests"), "013_UEMResult");
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(exe, "UEMResult.exe") + "\"") { UseShellExecute = false };
                start.EnvironmentVariables["HOME"] = Path.Combine(dir, "home");
                // Pointing HOME and MONO_REGISTRY_PATH into the temp folder keeps the program away
                // from the real user and machine registries.
                start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "machine");
                // HOMESHARE is removed so that %HOMESHARE% in a log path has nothing to expand to,
                // which the exit code 20 case relies on.
                start.EnvironmentVariables.Remove("HOMESHARE");
                using (Process process = Process.Start(start))
                {
                    process.WaitForExit();
                    string resultFile = Path.Combine(flags, "UEMResult.xml");
                    // A missing result file gives null rather than an exception, because error
                    // cases may not write one.
                    result = File.Exists(resultFile) ? File.ReadAllText(resultFile) : null;
                    return process.ExitCode;
                }
            }
            finally
            {
                // Cleanup runs even if the process fails to start or reading the result throws.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MergesAsyncIntoScheduledAndDirectFlexIntoFileBasedRuns()
        {
            // Six runs collapse to three: the Async run's times and results attach to the
            // Scheduled items of the same names, and the DirectFlex Import item's fromSilo reaches
            // the File-based item, matching x-Word to Word.
            int code = Run(Log, out string result,
                "1.xml", "<stats type='Path-based Import'><stats type='Shortcut'><item name='A' time='0' result='Scheduled'/><item name='B' time='0' result='Scheduled'/></stats></stats>",
                "2.xml", "<stats type='Async'><stats type='Shortcut'><item name='A' time='5' result='Success'/><item name='B' time='7' result='Failed'/></stats></stats>",
                "3-DirectFlex.xml", DirectFlex,
                "4.xml", FileBased,
                "5.xml", "<stats type='Path-based Export'><stats type='Config'><item name='Word' time='9' result='DirectFlexPendingExport'/></stats></stats>",
                "6-DirectFlex.xml", "<stats type='DirectFlex Export'><stats type='Config'><item name='Word' time='3' result='Success'/></stats></stats>");

            Assert.Equal(0, code);
            var runs = XElement.Parse(result).Elements().ToList();
            Assert.Equal(new[] { "Path-based Import", "File-based Import", "Path-based Export" }, runs.Select(r => (string)r.Attribute("type")));
            Assert.Equal("5 Success 7 Failed", string.Join(" ", runs[0].Descendants("item").Select(i => i.Attribute("asyncTime").Value + " " + i.Attribute("asyncResult").Value)));
            Assert.Equal("Word S1", string.Join(" ", runs[1].Descendants("item").Select(i => i.Attribute("name").Value + " " + i.Attribute("fromSilo").Value)));
            var export = runs[2].Descendants("item").Single();
            // On the export item, the old result moves to type, the DirectFlex result becomes
            // result, and the original time 9 becomes launchTime.
            Assert.Equal("DirectFlexPendingExport Success 9", export.Attribute("type").Value + " " + export.Attribute("result").Value + " " + export.Attribute("launchTime").Value);
        }

        /// <summary>
        /// Each case maps one configuration fault to an exit code: 15 with no policy key, 16 with a
        /// key lacking LogFileName, 17 with a log path but no stats folder, 19 when SyncTool is
        /// also set, 20 when the log path keeps an unexpanded variable, and 21 when a stats file is
        /// not well-formed XML.
        /// </summary>
        [Theory]
        [InlineData(15, null, null)]
        [InlineData(16, "LogLevel=1", null)]
        [InlineData(17, Log, null)]
        [InlineData(19, Log + ";SyncTool=1", null)]
        [InlineData(20, "LogFileName=%HOMESHARE%/FlexEngine.log", null)]
        [InlineData(21, Log, "<stats")]
        public void ConfigurationErrorsSetTheExitCode(int expected, string values, string statsFile)
        {
            Assert.Equal(expected, statsFile == null ? Run(values, out _) : Run(values, out _, "1.xml", statsFile));
        }

        /// <summary>
        /// Each case pairs a target run in 1.xml with a source run in 2-DirectFlex.xml that cannot
        /// be merged. For example, 7 is a File-based item x-Excel that has no Word counterpart, and
        /// 18 is an Async item N that has no Scheduled item of that name.
        /// </summary>
        [Theory]
        [InlineData(1, "<stats type='Nonsense'/>", "<stats type='Async'/>")]
        [InlineData(4, FileBased, "<stats type='DirectFlex Import'><stats type='Config'/></stats>")]
        [InlineData(5, FileBased, "<stats type='DirectFlex Import'><stats type='Config'><item name='Word' result='Success'/></stats></stats>")]
        [InlineData(6, "<stats type='File-based Import'/>", DirectFlex)]
        [InlineData(7, "<stats type='File-based Import'><stats type='Config'><item name='x-Excel' result='Success'/></stats></stats>", DirectFlex)]
        [InlineData(8, "<stats type='Path-based Export'><stats type='Config'/></stats>", "<stats type='DirectFlex Export'><stats type='Config'><item name='Word' result='Success'/></stats></stats>")]
        [InlineData(18, "<stats type='Path-based Import'><stats type='Config'><item name='W' time='0' result='Scheduled'/></stats></stats>", "<stats type='Async'><stats type='Shortcut'><item name='N' time='1' result='Success'/></stats></stats>")]
        public void BadStatsRunsSetTheirErrorCodeAndStayInTheResult(int expected, string target, string source)
        {
            Assert.Equal(expected, Run(Log, out string result, "1.xml", target, "2-DirectFlex.xml", source));
            // Both runs stay in the result when they cannot be merged; with code 1, from the
            // unknown run type, only one element remains.
            Assert.Equal(expected == 1 ? 1 : 2, XElement.Parse(result).Elements().Count());
        }
    }
}
