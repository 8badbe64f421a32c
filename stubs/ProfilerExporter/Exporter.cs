// Stand-in for the profiler's separate exporter program (ApplicationProfiler.Exporter.exe, not here): "/ExportZip <file.ini>" copies the current user's files and registry values that the Flex config names into a profile archive folder and zips it beside the config through the FlexEngine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;
using Microsoft.Win32;

namespace ApplicationProfiler.Exporter
{
    static class Program
    {
        private static readonly Dictionary<string, Environment.SpecialFolder> Tokens = new Dictionary<string, Environment.SpecialFolder>
        {
            { "AppData", Environment.SpecialFolder.ApplicationData }, { "LocalAppData", Environment.SpecialFolder.LocalApplicationData },
            { "Desktop", Environment.SpecialFolder.DesktopDirectory }, { "Favorites", Environment.SpecialFolder.Favorites },
            { "Personal", Environment.SpecialFolder.Personal }, { "StartMenu", Environment.SpecialFolder.StartMenu },
            { "ProgramsMenu", Environment.SpecialFolder.Programs }, { "StartupMenu", Environment.SpecialFolder.Startup },
            { "RecentFiles", Environment.SpecialFolder.Recent }, { "SendTo", Environment.SpecialFolder.SendTo },
            { "Cookies", Environment.SpecialFolder.Cookies }, { "NetHood", Environment.SpecialFolder.NetworkShortcuts },
            { "PrintHood", Environment.SpecialFolder.PrinterShortcuts }, { "UserProfile", Environment.SpecialFolder.UserProfile },
        };

        static int Main(string[] args)
        {
            if (args.Length < 2 || !args[0].Equals("/ExportZip", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("usage: ApplicationProfiler.Exporter.exe /ExportZip <file.ini> [/appvve:<guid>_<version>]");
                return 2;
            }
            string ini = args[1];
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Dictionary<string, List<string>> sections = ReadSections(ini);
                foreach (string entry in Section(sections, "IncludeFolderTrees"))
                    CopyFolder(Resolve(entry), Target(root, entry), true);
                foreach (string entry in Section(sections, "IncludeIndividualFolders"))
                    CopyFolder(Resolve(entry), Target(root, entry), false);
                foreach (string entry in Section(sections, "IncludeFiles"))
                    CopyFile(Resolve(entry), Target(root, entry));
                foreach (string entry in Section(sections, "ExcludeFolderTrees"))
                    if (Directory.Exists(Target(root, entry))) Directory.Delete(Target(root, entry), true);
                foreach (string entry in Section(sections, "ExcludeFiles"))
                    File.Delete(Target(root, entry));

                StringBuilder reg = new StringBuilder();
                foreach (string key in Section(sections, "IncludeRegistryTrees"))
                    ExportKey(reg, key, true);
                foreach (string key in Section(sections, "IncludeIndividualRegistryKeys"))
                    ExportKey(reg, key, false);
                foreach (string value in Section(sections, "IncludeIndividualRegistryValues"))
                    ExportValue(reg, value.Substring(0, value.LastIndexOf('\\')), value.Substring(value.LastIndexOf('\\') + 1));
                if (reg.Length > 0)
                {
                    Directory.CreateDirectory(Path.Combine(root, "Registry"));
                    File.WriteAllText(Path.Combine(root, "Registry", "Flex Profiles.reg"), "Windows Registry Editor Version 5.00\r\n" + reg, Encoding.Unicode);
                }

                Directory.CreateDirectory(root);
                string zip = Path.ChangeExtension(ini, ".zip");
                return FlexZip.Zip(root, zip, Path.GetTempFileName(), true) ? 0 : 1;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            finally
            {
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }

        private static Dictionary<string, List<string>> ReadSections(string ini)
        {
            var sections = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            List<string> current = null;
            foreach (string raw in File.ReadAllLines(ini))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                    sections[line.Trim('[', ']')] = current = new List<string>();
                else if (line.Length > 0 && !line.StartsWith("#") && current != null)
                    current.Add(line);
            }
            return sections;
        }

        private static List<string> Section(Dictionary<string, List<string>> sections, string name)
        {
            List<string> entries;
            return sections.TryGetValue(name, out entries) ? entries : new List<string>();
        }

        /// <summary>
        /// "&lt;AppData&gt;\Acme\a.cfg" on this machine.
        /// </summary>
        private static string Resolve(string entry)
        {
            string token = entry.Substring(1, entry.IndexOf('>') - 1);
            string rest = entry.Substring(entry.IndexOf('>') + 1).TrimStart('\\');
            return Path.Combine(Environment.GetFolderPath(Tokens[token]), rest.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// "&lt;AppData&gt;\Acme\a.cfg" in the archive: "AppData/Acme/a.cfg".
        /// </summary>
        private static string Target(string root, string entry)
        {
            return Path.Combine(root, entry.Replace("<", "").Replace(">", "").Replace('\\', Path.DirectorySeparatorChar));
        }

        private static void CopyFolder(string source, string target, bool recursive)
        {
            if (!Directory.Exists(source))
                return;
            foreach (string file in Directory.GetFiles(source))
                CopyFile(file, Path.Combine(target, Path.GetFileName(file)));
            if (recursive)
                foreach (string dir in Directory.GetDirectories(source))
                    CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)), true);
        }

        private static void CopyFile(string source, string target)
        {
            if (!File.Exists(source))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }

        private static RegistryKey Open(string path)
        {
            return path.StartsWith(@"HKCU\", StringComparison.OrdinalIgnoreCase) ? Registry.CurrentUser.OpenSubKey(path.Substring(5)) : null;
        }

        private static void ExportKey(StringBuilder reg, string path, bool recursive)
        {
            using (RegistryKey key = Open(path))
            {
                if (key == null)
                    return;
                reg.AppendFormat("\r\n[HKEY_CURRENT_USER\\{0}]\r\n", path.Substring(5));
                foreach (string name in key.GetValueNames())
                    AppendValue(reg, key, name);
                if (recursive)
                    foreach (string sub in key.GetSubKeyNames())
                        ExportKey(reg, path + "\\" + sub, true);
            }
        }

        private static void ExportValue(StringBuilder reg, string path, string name)
        {
            using (RegistryKey key = Open(path))
            {
                if (key == null || !key.GetValueNames().Contains(name))
                    return;
                reg.AppendFormat("\r\n[HKEY_CURRENT_USER\\{0}]\r\n", path.Substring(5));
                AppendValue(reg, key, name);
            }
        }

        /// <summary>
        /// One line in .reg form: strings quoted, DWORDs as dword:, the other kinds as hex(kind):.
        /// </summary>
        private static void AppendValue(StringBuilder reg, RegistryKey key, string name)
        {
            string quotedName = name.Length == 0 ? "@" : "\"" + Escape(name) + "\"";
            object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            switch (key.GetValueKind(name))
            {
                case RegistryValueKind.String:
                    reg.AppendFormat("{0}=\"{1}\"\r\n", quotedName, Escape((string)value));
                    break;
                case RegistryValueKind.DWord:
                    reg.AppendFormat("{0}=dword:{1:x8}\r\n", quotedName, (int)value);
                    break;
                default:
                    byte[] data = value as byte[] ?? Encoding.Unicode.GetBytes(value is string[] ? string.Join("\0", (string[])value) + "\0\0" : Convert.ToString(value) + "\0");
                    if (value is long)
                        data = BitConverter.GetBytes((long)value);
                    reg.AppendFormat("{0}=hex({1:x}):{2}\r\n", quotedName, (int)key.GetValueKind(name), BitConverter.ToString(data).Replace("-", ",").ToLowerInvariant());
                    break;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
