/*
 * Builds a Flex config from recorded process, registry and file-system events and renders it as
 * INI-style text lines. Construct fills the three parts independently, each from the events and
 * its own options. ToIni writes a comment header and then one section per non-empty list, and
 * ToMeta adds a summary of event counts. Paths are compared case-insensitively, and lists are
 * de-duplicated on insertion by Add, which keeps first-seen order. Exclusion and filter patterns
 * use * and ? wildcards.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ApplicationProfiler.Rules;

namespace ApplicationProfiler.Model
{
    /// <summary>
    /// The Flex config built from a session's events with the rules of the options: the analyzed
    /// process, the current user's registry keys and the profile files, as INI sections.
    /// </summary>
    public class FlexConfigFile
    {
        /// <summary>
        /// ConstructRegistry keeps only registry events whose HKey equals this value and skips all
        /// others.
        /// </summary>
        private const int HKCU = 1;

        /// <summary>
        /// Profile folders by token; the longest folder that holds a path names its token.
        /// </summary>
        private static readonly KeyValuePair<string, Environment.SpecialFolder>[] FolderTokens =
        {
            new KeyValuePair<string, Environment.SpecialFolder>("<UserProfile>", Environment.SpecialFolder.UserProfile),
            new KeyValuePair<string, Environment.SpecialFolder>("<AppData>", Environment.SpecialFolder.ApplicationData),
            new KeyValuePair<string, Environment.SpecialFolder>("<LocalAppData>", Environment.SpecialFolder.LocalApplicationData),
            new KeyValuePair<string, Environment.SpecialFolder>("<Desktop>", Environment.SpecialFolder.DesktopDirectory),
            new KeyValuePair<string, Environment.SpecialFolder>("<Favorites>", Environment.SpecialFolder.Favorites),
            new KeyValuePair<string, Environment.SpecialFolder>("<Personal>", Environment.SpecialFolder.Personal),
            new KeyValuePair<string, Environment.SpecialFolder>("<StartMenu>", Environment.SpecialFolder.StartMenu),
            new KeyValuePair<string, Environment.SpecialFolder>("<ProgramsMenu>", Environment.SpecialFolder.Programs),
            new KeyValuePair<string, Environment.SpecialFolder>("<StartupMenu>", Environment.SpecialFolder.Startup),
            new KeyValuePair<string, Environment.SpecialFolder>("<RecentFiles>", Environment.SpecialFolder.Recent),
            new KeyValuePair<string, Environment.SpecialFolder>("<SendTo>", Environment.SpecialFolder.SendTo),
            new KeyValuePair<string, Environment.SpecialFolder>("<Cookies>", Environment.SpecialFolder.Cookies),
            new KeyValuePair<string, Environment.SpecialFolder>("<NetHood>", Environment.SpecialFolder.NetworkShortcuts),
            new KeyValuePair<string, Environment.SpecialFolder>("<PrintHood>", Environment.SpecialFolder.PrinterShortcuts),
        };

        /// <summary>
        /// The per-user registry of an App-V package, mapped back to HKCU when App-V support is on.
        /// </summary>
        private static readonly Regex AppVUserRegistry = new Regex(@"^HKCU\\Software\\Microsoft\\AppV\\Client\\Packages\\[^\\]+\\REGISTRY\\USER\\[^\\]+\\", RegexOptions.IgnoreCase);

        public ProcessIni Process;
        public RegistryIni Registry;
        public FileSystemIni FileSystem;

        internal static FlexConfigFile Construct(Results results, Options options)
        {
            FlexConfigFile file = new FlexConfigFile();
            file.Process = ConstructProcess(results, options.Process);
            file.Registry = ConstructRegistry(results, options.Registry);
            file.FileSystem = ConstructFileSystem(results, options.FileSystem);
            return file;
        }

        private static ProcessIni ConstructProcess(Results results, ProcessOptions o)
        {
            ProcessIni p = new ProcessIni();
            p.AnalyzedProcess = o.AnalyzedProcess;
            p.AnalyzedProcessIsAppVBootstrapProcess = o.IsAppVBootstrapProcess;
            p.AnalyzedProcessIsAppV5 = o.IsAppV5;
            p.AnalyzedProcessIsAppV5_GUID = o.AnalyzedProcessIsAppV5_GUID;
            p.AnalyzedProcessIsAppV5_Name = o.AnalyzedProcessIsAppV5_Name;
            p.AnalyzedProcessIsSymatecPackage = o.IsSymantecPackage;
            p.UnattendedRun = o.UnattendedRun;
            // Null texts become empty here, so ToIni can test their Length without null checks.
            p.ProcessExitWarning = o.ProcessExitWarning ?? "";
            p.AdditionalText = o.AdditionalText ?? "";
            foreach (ProcessEvent e in results.ProcessEvents)
            {
                // A child is any created process whose id differs from the analyzed one. With
                // ShowOnlyDistinctProcesses a path is listed once, otherwise once per start. This
                // Contains uses the list's default case-sensitive equality, not Add's
                // case-insensitive test.
                if (e.Created && e.ProcessId != o.AnalyzedProcessPid && (!o.ShowOnlyDistinctProcesses || !p.ChildProcesses.Contains(e.Path)))
                    p.ChildProcesses.Add(e.Path);
            }
            return p;
        }

        private static RegistryIni ConstructRegistry(Results results, RegistryOptions o)
        {
            List<string> keys = new List<string>();
            Dictionary<string, List<string>> values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (RegistryEvent e in results.RegistryEvents)
            {
                if (e.HKey != HKCU)
                    continue;
                // The trailing backslash is trimmed, so a key written with or without it counts as
                // one entry. It also keeps IsBelow's parent + "\" test working.
                string key = e.TranslatedPath.TrimEnd('\\');
                if (o.EnableAppv)
                    key = AppVUserRegistry.Replace(key, @"HKCU\");
                // Exclusion is tested after the App-V rewrite, so exclusion patterns are written
                // against plain HKCU paths.
                if (o.Exclude && IsMatch(o.ExcludedPaths, key))
                    continue;
                Add(keys, key);
                // Every kept key gets an entry in values, even when it has no value, so the later
                // lookups values[k] and values[key] never miss.
                if (!values.ContainsKey(key))
                    values[key] = new List<string>();
                // A value is stored as its key joined with the value by ConcatenateKeyAndValue,
                // and duplicates are dropped per key.
                if (!string.IsNullOrEmpty(e.Value))
                    Add(values[key], Utilities.ConcatenateKeyAndValue(key, e.Value));
            }

            // A key that was only passed on the way to a deeper key is dropped.
            if (o.EliminateParentPaths)
                keys.RemoveAll(k => values[k].Count == 0 && keys.Exists(c => IsBelow(c, k)));

            List<string> trees = new List<string>();
            List<string> individualKeys = new List<string>();
            List<string> individualValues = new List<string>();
            foreach (string key in keys)
            {
                // With optimization on, a key at least OptimizationLevel deep is cut to its
                // ancestor at that level and included as a whole tree. With optimization off, a
                // key that has values contributes only those values. Any other key, such as a
                // shallower key under optimization or a key without values, is listed as an
                // individual key, and its values are not written.
                if (o.Optimize && Utilities.GetPathLevel(key) >= o.OptimizationLevel)
                    Add(trees, Utilities.GetFolderPathUpToLevel(key, o.OptimizationLevel));
                else if (!o.Optimize && values[key].Count > 0)
                    values[key].ForEach(v => Add(individualValues, v));
                else
                    Add(individualKeys, key);
            }
            // Individual keys already covered by a tree are dropped. A key whose path equals a
            // tree is not below it, so it stays.
            individualKeys.RemoveAll(k => trees.Exists(t => IsBelow(k, t)));
            return new RegistryIni(trees, individualKeys, individualValues);
        }

        private static FileSystemIni ConstructFileSystem(Results results, FileSystemOptions o)
        {
            List<string> files = new List<string>();
            List<string> otherFiles = new List<string>();
            List<string> otherFolders = new List<string>();
            // Set once any file is dropped by an exclusion pattern and passed on to FileSystemIni;
            // files outside the profile never set it.
            bool excluded = false;
            foreach (FileSystemEvent e in results.FileSystemEvents)
            {
                // Paths outside the profile folders come back null. They are listed as
                // unsupported, together with their folder, or skipped.
                string path = ToTokenPath(e.Win32Path);
                if (path == null)
                {
                    if (o.ShowUnSupportedFileAccess)
                    {
                        Add(otherFiles, e.Win32Path);
                        Add(otherFolders, System.IO.Path.GetDirectoryName(e.Win32Path));
                    }
                    continue;
                }
                // Exclusion patterns match the tokenized path, so they are written as, for
                // example, <AppData>\Vendor\*.
                if (o.Exclude && IsMatch(o.ExcludedPaths, path))
                {
                    excluded = true;
                    continue;
                }
                Add(files, path);
            }

            List<string> trees = new List<string>();
            List<string> folders = new List<string>();
            List<string> individualFiles = new List<string>();
            foreach (string file in files)
            {
                // Placement depends on how deep the file's folder is. Below level 2 the file is
                // listed on its own. At or past the optimization level, the folder's ancestor at
                // that level becomes a tree. Otherwise the folder is included individually.
                string folder = Utilities.GetFolder(file);
                int level = Utilities.GetPathLevel(folder);
                if (level < 2)
                    Add(individualFiles, file);
                else if (o.Optimize && level >= o.OptimizationLevel)
                    Add(trees, Utilities.GetFolderPathUpToLevel(folder, o.OptimizationLevel));
                else
                    Add(folders, folder);
            }
            // Folders inside a tree or equal to one are dropped, because the tree already covers
            // them.
            folders.RemoveAll(d => trees.Exists(t => IsBelow(d, t) || string.Equals(d, t, StringComparison.OrdinalIgnoreCase)));

            // Filtered folders (by name) and files (by name pattern) inside the included paths are
            // excluded again.
            List<string> filteredFolders = new List<string>();
            List<string> filteredFiles = new List<string>();
            // With filtering off the loop runs over an empty list, so both filtered lists stay
            // empty.
            foreach (string file in o.Filter ? files : new List<string>())
            {
                // A file inside no included tree and no included folder is skipped. Only files
                // that the config actually covers get filter entries.
                string tree = trees.Find(t => IsBelow(file, t));
                if (tree == null && !folders.Exists(d => IsBelow(file, d)))
                    continue;
                // File patterns match only the name after the last backslash. For example, "*.tmp"
                // matches <AppData>\X\a.tmp.
                if (IsMatch(o.FilteredFiles, file.Substring(file.LastIndexOf('\\') + 1)))
                    Add(filteredFiles, file);
                // Walks up from the file's folder while it is still strictly inside the tree and
                // tests each folder name. For tree <AppData>\X and folder <AppData>\X\Cache\Y, it
                // tests "Y" and then "Cache", never "X". Files under an individual folder (tree
                // null) test no folders.
                for (string folder = Utilities.GetFolder(file); tree != null && IsBelow(folder, tree); folder = Utilities.GetFolder(folder))
                {
                    if (IsMatch(o.FilteredFolders, folder.Substring(folder.LastIndexOf('\\') + 1)))
                        Add(filteredFolders, folder);
                }
            }
            return new FileSystemIni(trees, folders, individualFiles, filteredFolders, filteredFiles, otherFolders, otherFiles, excluded);
        }

        /// <summary>
        /// "/home/u/.config/Acme/a.cfg" gives "&lt;AppData&gt;\Acme\a.cfg"; a path outside the
        /// profile folders gives null.
        /// </summary>
        private static string ToTokenPath(string path)
        {
            string result = null;
            // Length of the best match so far. A token wins only with a longer folder, so the most
            // specific folder is chosen whatever the array order; for example, <AppData> beats
            // <UserProfile>.
            int length = -1;
            foreach (KeyValuePair<string, Environment.SpecialFolder> token in FolderTokens)
            {
                // Trailing separators are trimmed, so the boundary check sees the separator at the
                // start of rest. A folder the platform does not report comes back empty and is
                // skipped.
                string folder = Environment.GetFolderPath(token.Value).TrimEnd('\\', '/');
                if (folder.Length <= length || folder.Length == 0 || !path.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    continue;
                string rest = path.Substring(folder.Length);
                if (rest.Length > 0 && rest[0] != '\\' && rest[0] != '/')
                    continue;
                // Forward slashes become backslashes, because the path tests that follow split
                // only on backslashes.
                result = token.Key + rest.Replace('/', '\\');
                length = folder.Length;
            }
            return result;
        }

        private static bool IsMatch(List<string> patterns, string path)
        {
            if (patterns == null)
                return false;
            // Each pattern becomes an anchored, case-insensitive regex in which * is any run of
            // characters, ? is one character, and everything else is literal. So "a.b*" matches
            // "A.B-x" but not "aXb". A null list matches nothing.
            return patterns.Exists(p => Regex.IsMatch(path, "^" + Regex.Escape(p).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
        }

        private static bool IsBelow(string path, string parent)
        {
            // Strictly below: the added separator keeps "A\BC" from counting as under "A\B", and a
            // path equal to parent is not below it.
            return path.StartsWith(parent + @"\", StringComparison.OrdinalIgnoreCase);
        }

        private static void Add(List<string> list, string s)
        {
            // Linear, case-insensitive de-duplication that keeps the first-seen spelling and
            // order.
            if (!list.Exists(x => string.Equals(x, s, StringComparison.OrdinalIgnoreCase)))
                list.Add(s);
        }

        internal List<string> ToIni()
        {
            List<string> lines = new List<string>();
            // The header carries the local time of generation, so two identical sessions still
            // produce different text.
            lines.Add("# Flex config file generated by the Application Profiler on " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            lines.Add("# Analyzed process: " + Process.AnalyzedProcess);
            if (Process.AnalyzedProcessIsAppV5)
                lines.Add("# App-V 5 package: " + Process.AnalyzedProcessIsAppV5_Name + " " + Process.AnalyzedProcessIsAppV5_GUID);
            if (Process.ChildProcesses.Count > 0)
                lines.Add("# Child processes: " + string.Join(", ", Process.ChildProcesses));
            // Empty texts are skipped; ConstructProcess made both of them non-null. AdditionalText
            // is written as given, without a "#" prefix.
            if (Process.ProcessExitWarning.Length > 0)
                lines.Add("# " + Process.ProcessExitWarning);
            if (Process.AdditionalText.Length > 0)
                lines.Add(Process.AdditionalText);

            // The sections always come in this order: registry includes, then file includes, then
            // file excludes.
            Section(lines, "IncludeRegistryTrees", Registry.RegistryTrees);
            Section(lines, "IncludeIndividualRegistryKeys", Registry.RegistryKeys);
            Section(lines, "IncludeIndividualRegistryValues", Registry.RegistryValues);
            Section(lines, "IncludeFolderTrees", FileSystem.FolderTrees);
            Section(lines, "IncludeIndividualFolders", FileSystem.Folders);
            Section(lines, "IncludeFiles", FileSystem.Files);
            Section(lines, "ExcludeFolderTrees", FileSystem.FilteredFolders);
            Section(lines, "ExcludeFiles", FileSystem.FilteredFiles);

            if (FileSystem.OtherFiles.Count > 0)
            {
                lines.Add("");
                lines.Add("# Files accessed outside the user profile (not supported):");
                FileSystem.OtherFiles.ForEach(f => lines.Add("# " + f));
            }
            return lines;
        }

        private static void Section(List<string> lines, string name, List<string> entries)
        {
            // An empty list writes nothing, not even a header. Each written section is preceded by
            // a blank line.
            if (entries.Count == 0)
                return;
            lines.Add("");
            lines.Add("[" + name + "]");
            lines.AddRange(entries);
        }

        internal List<string> ToMeta(Results results, ProfilingStatistics statistics)
        {
            // Counts only created process events. The registry and file counts include every
            // recorded event, whether it was excluded or not.
            return new List<string>
            {
                "",
                string.Format("# Profiling session: {0} processes, {1} registry and {2} file events recorded; {3} of {4} child processes terminated.",
                    results.ProcessEvents.FindAll(e => e.Created).Count, results.RegistryEvents.Count, results.FileSystemEvents.Count,
                    statistics.TerminatedChildren, statistics.TotalChildren)
            };
        }
    }
}
