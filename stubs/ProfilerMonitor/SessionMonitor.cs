// Stand-in for the profiler's native session monitor: holds the session mutex and, while a session is active, records what the started processes really change (profile and working-folder files, current-user registry values, process start and exit) in the per-process logs the collector reads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;

namespace ApplicationProfiler.Monitor
{
    public static class SessionMonitor
    {
        private const string MutexName = "Global\\DORBEFEN_PROFILING_REGISTRY_ACCESS_MUTEX_1F9C6EF3-DDCD-4e99-98E7-4355835CDF53";
        private const string SessionKey = @"SOFTWARE\Dorbefen\Application Profiler\2.0\Profiling\Session";
        private const int HKCU = 1;

        private class Tracked
        {
            public string Path;
            public string Log;
            public DateTime? ExitSeen;
        }

        private static Mutex _mutex;
        private static readonly ConcurrentQueue<string> _changedFiles = new ConcurrentQueue<string>();
        private static readonly List<FileSystemWatcher> _watchers = new List<FileSystemWatcher>();
        private static readonly string _profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        private static readonly string _registryStore = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "registry", "CurrentUser");

        // The current session.
        private static string _folder;
        private static int _root;
        private static DateTime _started;
        private static Dictionary<int, Tracked> _processes = new Dictionary<int, Tracked>();
        private static Dictionary<string, Dictionary<string, string>> _registry;
        private static DateTime _registryRead;
        private static int _mainPid;
        private static HashSet<string> _reported = new HashSet<string>();
        private static readonly ConcurrentQueue<string> _newFolders = new ConcurrentQueue<string>();

        /// <summary>
        /// Creates the mutex the session opens, watches the user's profile, and polls the session key.
        /// Named mutexes are per process under Mono, so the monitor runs inside the profiler.
        /// </summary>
        public static void Start()
        {
            if (_mutex != null)
                return;
            _mutex = new Mutex(false, MutexName);
            _registry = ReadRegistry();
            _registryRead = DateTime.Now;
            Watch(_profile, true);
            new Thread(Run) { IsBackground = true, Name = "Session monitor" }.Start();
        }

        private static void Run()
        {
            while (true)
            {
                try
                {
                    Poll();
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        private static void Poll()
        {
            string folder;
            int root;
            ReadSession(out folder, out root);

            // The registry is read while no session runs, so a session compares with how it was
            // just before it started; a reading during which a session started is dropped.
            if (folder == null && DateTime.Now - _registryRead > TimeSpan.FromMilliseconds(250))
            {
                var registry = ReadRegistry();
                ReadSession(out folder, out root);
                if (folder == null)
                    _registry = registry;
                _registryRead = DateTime.Now;
            }

            if (folder != _folder)
            {
                _folder = null;
                if (folder != null && root != 0)
                {
                    _root = root;
                    _started = DateTime.Now;
                    _processes = new Dictionary<int, Tracked>();
                    _mainPid = 0;
                    _reported = new HashSet<string>();
                    string ignored;
                    while (_changedFiles.TryDequeue(out ignored)) { }
                    while (_newFolders.TryDequeue(out ignored)) { }
                    _folder = folder;
                }
            }
            if (_folder != null)
                Track();
        }

        private static void ReadSession(out string folder, out int root)
        {
            folder = null;
            root = 0;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SessionKey))
            {
                if (key != null && Convert.ToInt32(key.GetValue("SessionActive", 0)) == 1)
                {
                    folder = key.GetValue("SessionFolder") as string;
                    foreach (string name in key.GetValueNames())
                    {
                        if ((key.GetValue(name) as string ?? "").EndsWith(":root"))
                            int.TryParse(name, out root);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the root's new descendants to the session and logs their start; logs the files
        /// changed since the last poll (each once); a process gone for 300 ms (time for late file
        /// events) gets the files of the folders made in the session, its registry changes and its
        /// exit logged, and leaves the session.
        /// </summary>
        private static void Track()
        {
            HashSet<int> alive = Descendants(_root);
            foreach (int pid in alive)
            {
                if (_processes.ContainsKey(pid))
                    continue;
                string cmdline = ReadText("/proc/" + pid + "/cmdline");
                // Until the forked child has started its program it still shows the root's command line.
                if (cmdline == ReadText("/proc/" + _root + "/cmdline"))
                    continue;
                string[] argv = cmdline.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                string cwd = ReadLink("/proc/" + pid + "/cwd");
                string path = argv.FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) ?? argv.FirstOrDefault() ?? ReadLink("/proc/" + pid + "/exe");
                if (path == null)
                    continue;
                if (cwd != null)
                    path = Path.Combine(cwd, path);
                Tracked t = new Tracked { Path = path, Log = Path.Combine(_folder, Path.GetFileName(path) + "." + pid + ".txt") };
                _processes[pid] = t;
                if (_mainPid == 0)
                    _mainPid = pid;
                Write(t, new XElement("Process", new XAttribute("Pid", pid), new XAttribute("ParentPid", ParentOf(pid)),
                    new XAttribute("Created", 1), new XAttribute("Path", Path.GetFileName(path)), new XAttribute("PathFull", path)));
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SessionKey, true))
                    key.SetValue(pid.ToString(), path);
                if (cwd != null && !IsBelow(cwd, _profile))
                    WatchWorkingFolder(cwd);
            }

            List<KeyValuePair<int, Tracked>> exited = _processes.Where(p => !alive.Contains(p.Key) && p.Value.Log != null).ToList();
            exited.ForEach(p => p.Value.ExitSeen = p.Value.ExitSeen ?? DateTime.Now);
            exited.RemoveAll(p => DateTime.Now - p.Value.ExitSeen.Value < TimeSpan.FromMilliseconds(300));
            if (exited.Count > 0)
            {
                foreach (string folder in _newFolders)
                    Changed(folder);
            }

            string file;
            while (_changedFiles.TryDequeue(out file))
            {
                Tracked owner = Owner(alive);
                if (owner != null && _reported.Add(file))
                    Write(owner, new XElement("File", new XAttribute("NativePath", file), new XAttribute("Win32Path", file)));
            }

            foreach (KeyValuePair<int, Tracked> p in exited)
            {
                WriteRegistryChanges(p.Key, p.Value);
                Write(p.Value, new XElement("Process", new XAttribute("Pid", p.Key), new XAttribute("ParentPid", 0),
                    new XAttribute("Created", 0), new XAttribute("Path", Path.GetFileName(p.Value.Path)), new XAttribute("PathFull", p.Value.Path)));
                p.Value.Log = null;
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SessionKey, true))
                    key.DeleteValue(p.Key.ToString(), false);
            }
        }

        /// <summary>
        /// Files go to the main process while it runs, else to a running child, else (late events) to
        /// any process still being logged.
        /// </summary>
        private static Tracked Owner(HashSet<int> alive)
        {
            Tracked main;
            if (_processes.TryGetValue(_mainPid, out main) && alive.Contains(_mainPid))
                return main;
            return _processes.Where(p => alive.Contains(p.Key)).Select(p => p.Value).FirstOrDefault()
                ?? (main != null && main.Log != null ? main : _processes.Values.FirstOrDefault(t => t.Log != null));
        }

        private static void WriteRegistryChanges(int pid, Tracked t)
        {
            Dictionary<string, Dictionary<string, string>> now = ReadRegistry();
            foreach (KeyValuePair<string, Dictionary<string, string>> key in now)
            {
                Dictionary<string, string> before;
                _registry.TryGetValue(key.Key, out before);
                string path = @"HKCU\" + key.Key.Replace('/', '\\');
                if (before == null && key.Value.Count == 0)
                    Write(t, new XElement("Registry", new XAttribute("HKey", HKCU), new XAttribute("Path", path), new XAttribute("Value", "")));
                foreach (KeyValuePair<string, string> value in key.Value)
                {
                    string old;
                    if (before == null || !before.TryGetValue(value.Key, out old) || old != value.Value)
                        Write(t, new XElement("Registry", new XAttribute("HKey", HKCU), new XAttribute("Path", path), new XAttribute("Value", value.Key)));
                }
                foreach (string removed in (before ?? new Dictionary<string, string>()).Keys.Where(v => !key.Value.ContainsKey(v)))
                    Write(t, new XElement("Registry", new XAttribute("HKey", HKCU), new XAttribute("Path", path), new XAttribute("Value", removed)));
            }
            _registry = now;
        }

        /// <summary>
        /// Mono keeps the current user's registry as one folder per key with a values.xml; each key
        /// maps to its values' type and data.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> ReadRegistry()
        {
            var keys = new Dictionary<string, Dictionary<string, string>>();
            if (!Directory.Exists(_registryStore))
                return keys;
            foreach (string dir in Directory.GetDirectories(_registryStore, "*", SearchOption.AllDirectories))
            {
                var values = new Dictionary<string, string>();
                try
                {
                    string file = Path.Combine(dir, "values.xml");
                    if (File.Exists(file))
                        foreach (XElement v in XDocument.Load(file).Root.Elements("value"))
                            values[(string)v.Attribute("name") ?? ""] = (string)v.Attribute("type") + ":" + v.Value;
                }
                catch
                {
                }
                keys[dir.Substring(_registryStore.Length + 1)] = values;
            }
            return keys;
        }

        private static void Watch(string folder, bool subdirectories)
        {
            FileSystemWatcher watcher = new FileSystemWatcher(folder);
            watcher.IncludeSubdirectories = subdirectories;
            watcher.Created += (s, e) => Changed(e.FullPath);
            watcher.Changed += (s, e) => Changed(e.FullPath);
            watcher.Renamed += (s, e) => Changed(e.FullPath);
            watcher.EnableRaisingEvents = true;
            lock (_watchers)
                _watchers.Add(watcher);
        }

        /// <summary>
        /// The working folder is watched from when its first process is seen; files it changed
        /// before that are found by their time.
        /// </summary>
        private static void WatchWorkingFolder(string folder)
        {
            lock (_watchers)
            {
                if (_watchers.Exists(w => w.Path == folder))
                    return;
            }
            Watch(folder, false);
            foreach (string file in Directory.GetFiles(folder))
            {
                if (File.GetLastWriteTime(file) >= _started)
                    Changed(file);
            }
        }

        /// <summary>
        /// Only files count, outside the registry store and the session's own folder. A new folder's
        /// files are listed at once and again when a process ends, since its own watch starts a
        /// moment after them.
        /// </summary>
        private static void Changed(string path)
        {
            string folder = _folder;
            if (folder == null || IsBelow(path, Path.Combine(_profile, ".mono")) || IsBelow(path, Path.GetDirectoryName(folder)))
                return;
            if (Directory.Exists(path))
            {
                if (!_newFolders.Contains(path))
                    _newFolders.Enqueue(path);
                try
                {
                    foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        _changedFiles.Enqueue(file);
                }
                catch
                {
                }
            }
            else if (File.Exists(path))
            {
                _changedFiles.Enqueue(path);
            }
        }

        private static void Write(Tracked t, XElement e)
        {
            File.AppendAllText(t.Log, e.ToString(), Encoding.Unicode);
        }

        /// <summary>
        /// Live (not zombie) processes below root, from the children lists of /proc.
        /// </summary>
        private static HashSet<int> Descendants(int root)
        {
            HashSet<int> result = new HashSet<int>();
            Queue<int> parents = new Queue<int>(new[] { root });
            while (parents.Count > 0)
            {
                string[] tasks;
                try
                {
                    tasks = Directory.GetDirectories("/proc/" + parents.Dequeue() + "/task");
                }
                catch
                {
                    continue;
                }
                foreach (string task in tasks)
                {
                    foreach (string child in ReadText(task + "/children").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int pid = int.Parse(child);
                        string stat = ReadText("/proc/" + pid + "/stat");
                        if (stat.Length > 0 && !stat.Substring(stat.LastIndexOf(')') + 2).StartsWith("Z") && result.Add(pid))
                            parents.Enqueue(pid);
                    }
                }
            }
            return result;
        }

        private static int ParentOf(int pid)
        {
            string stat = ReadText("/proc/" + pid + "/stat");
            int end = stat.LastIndexOf(')');
            int parent;
            return end > 0 && int.TryParse(stat.Substring(end + 2).Split(' ')[1], out parent) ? parent : 0;
        }

        private static string ReadText(string file)
        {
            try
            {
                return File.ReadAllText(file);
            }
            catch
            {
                return "";
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string ReadLink(string link)
        {
            byte[] buffer = new byte[4096];
            int n = readlink(link, buffer, buffer.Length);
            return n > 0 ? Encoding.UTF8.GetString(buffer, 0, n) : null;
        }

        private static bool IsBelow(string path, string folder)
        {
            return path.StartsWith(folder.TrimEnd('/') + "/", StringComparison.Ordinal);
        }
    }
}
