/*
 * Checks how recorded events become registry, file-system and process INI rules, along with the
 * path helpers those rules use and the option lists stored under the current user's registry key.
 * The first test passes one event of each kind through the helpers into the INI classes and checks
 * that their lists come back sorted. The other tests cover edge cases of the helpers and of
 * option-list storage, and the last one removes what it wrote in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationProfiler.Rules;
using Microsoft.Win32;
using Xunit;

namespace Rules.Tests
{
    public class RulesTests
    {
        [Fact]
        public void RecordedEventsBecomeSortedIniRules()
        {
            // The verbatim path holds doubled and quadrupled backslashes; the assertion below
            // shows that the translated path collapses them to single separators.
            var reg = RegistryEvent.Construct(10, 1, @"HKCU\\Software\\\\Acme\\App", "Color");
            var file = FileSystemEvent.Construct(10, @"\Device\HarddiskVolume2\Users\u\Acme\App\a.cfg", @"C:\Users\u\Acme\App\a.cfg");
            var child = ProcessEvent.Construct(11, 10, true, "helper.exe", @"C:\Acme\helper.exe");

            Assert.Equal(@"HKCU\Software\Acme\App", reg.TranslatedPath);
            // Trees are cut to level 3, so HKCU\Software\Acme\App becomes HKCU\Software\Acme. The
            // backslash added before the value name still yields a single separator.
            var registry = new RegistryIni(
                new List<string> { Utilities.GetFolderPathUpToLevel(reg.TranslatedPath, 3) },
                new List<string> { reg.TranslatedPath, @"HKCU\Software\Acme\About" },
                new List<string> { Utilities.ConcatenateKeyAndValue(reg.TranslatedPath + @"\", reg.Value) });
            Assert.Equal(new[] { @"HKCU\Software\Acme" }, registry.RegistryTrees);
            // Keys come back sorted, About before App, whatever order they were passed in.
            Assert.Equal(new[] { @"HKCU\Software\Acme\About", @"HKCU\Software\Acme\App" }, registry.RegistryKeys);
            Assert.Equal(new[] { @"HKCU\Software\Acme\App\Color" }, registry.RegistryValues);

            string folder = Utilities.GetFolder(file.Win32Path);
            var fileSystem = new FileSystemIni(
                new List<string> { Utilities.GetFolderPathUpToLevel(folder, Utilities.GetPathLevel(folder) - 1) },
                new List<string> { folder, @"C:\Acme" }, new List<string> { file.Win32Path },
                null, null, null, null, true);
            // Exclusion was requested, but the lists are not empty, so nothing is auto-excluded.
            Assert.False(fileSystem.EntriesAutoExcluded);
            Assert.Equal(new[] { @"C:\Users\u\Acme" }, fileSystem.FolderTrees);
            Assert.Equal(new[] { @"C:\Acme", @"C:\Users\u\Acme\App" }, fileSystem.Folders);

            var process = new ProcessIni { AnalyzedProcess = @"C:\Acme\app.exe" };
            // A full path goes in, yet the list reads back only the file name.
            process.ChildProcesses.Add(child.Path);
            Assert.Equal(new[] { "helper.exe" }, process.ChildProcesses);
        }

        [Fact]
        public void AutoExcludedOnlyWhenRequestedAndNothingLeft()
        {
            // All lists are empty here, so the result depends only on the requested flag.
            Func<bool, bool> make = requested => new FileSystemIni(new List<string>(), new List<string>(), new List<string>(),
                null, null, null, null, requested).EntriesAutoExcluded;
            Assert.True(make(true));
            Assert.False(make(false));
        }

        [Fact]
        public void PathHelpersHandleEdges()
        {
            Assert.Equal("NoSlash", Utilities.GetFolder("NoSlash"));
            // The trailing separator counts as one more, empty level, which gives 3 rather than 2.
            Assert.Equal(3, Utilities.GetPathLevel(@"A\B\"));
            // A level beyond the path's depth returns the whole path, and level 0 returns an empty
            // string.
            Assert.Equal(@"A\B", Utilities.GetFolderPathUpToLevel(@"A\B", 5));
            Assert.Equal("", Utilities.GetFolderPathUpToLevel(@"A\B", 0));
            Assert.Equal(@"K\V", Utilities.ConcatenateKeyAndValue("K", "V"));
        }

        [Fact]
        public void OptionListsAreStoredTrimmedWithoutBlanksAndReplaced()
        {
            // A unique value name keeps runs apart and lets the finally block remove exactly what
            // this test wrote.
            string name = "RulesTests_" + Guid.NewGuid().ToString("N");
            try
            {
                // An option list that was never written loads as empty.
                Assert.Empty(Utilities.LoadArrayValues(name));
                Utilities.WriteArrayValues(name, new List<string> { " a ", "", "b", "c" });
                // Entries are trimmed and blanks dropped. The result is sorted here because
                // loading does not promise the written order.
                Assert.Equal(new[] { "a", "b", "c" }, Utilities.LoadArrayValues(name).OrderBy(s => s));
                // Writing again replaces the whole list instead of appending to it.
                Utilities.WriteArrayValues(name, new List<string> { "x" });
                Assert.Equal(new[] { "x" }, Utilities.LoadArrayValues(name));
            }
            finally
            {
                // The false argument makes the delete do nothing when the subkey is missing, so
                // cleanup cannot hide the test's own failure.
                using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Dorbefen\Application Profiler\2.0\Profiling\Options", true))
                    key?.DeleteSubKeyTree(name, false);
            }
        }
    }
}
