/*
 * Builds a throwaway self-support setup for the UI tests: configuration INI files, archives and
 * backups under a temporary folder, plus a registry key that names those folders and sets the
 * recursion and file-size flags. Tests hand Configuration to a MainForm, drive the form with Show,
 * Pump, Items and Select, and read results through In and Log. Dispose removes both the folder and
 * the key. Test parallelization is switched off for the assembly, so forms and message pumping
 * from different tests never overlap.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.SelfSupport;
using Dorbefen.FlexProfiles.SelfSupport.Configuration;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SelfSupport.Tests
{
    /// <summary>
    /// A user's FLEX configuration files, archives and backups in a temporary folder, and the
    /// registry configuration that points at them (deleted again on Dispose).
    /// </summary>
    internal sealed class Sample : IDisposable
    {
        /// <summary>
        /// The folder and the key each carry a new GUID per instance, so leftovers from one run
        /// never meet another.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "SelfSupport.Tests." + Guid.NewGuid().ToString("N"));
        public readonly string Key = @"Software\SelfSupport.Tests." + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Each named value is deleted after all six are written, so a test can build a
        /// configuration missing any of them.
        /// </summary>
        public Sample(params string[] omittedValues)
        {
            File("config/Notepad.ini", "[Information]\nTitle=Notepad++\n");
            File("config/Office/Word.ini", "[Information]\nTitle=Microsoft Word\n");
            File("config/Calc.ini", "[IncludeRegistryTrees]\nHKCU\\Software\\Calc\n");
            File("config/Hidden.ini", "[Metadata]\nHideFromSelfSupport\n");
            File("config/Unused.ini", "[Information]\nTitle=Never Used\n");
            // Sizes of 2048 and 3072 bytes show up in the list as 2 KB and 3 KB.
            File("archives/Notepad.zip", new string('n', 2048));
            File("archives/Office/Word.zip", new string('w', 3072));
            File("archives/Hidden.zip", "h");
            // Backup names carry the application name, then the date and a six-digit time.
            File("backups/Notepad 2024-05-01 101500.zip", "timed backup");
            // As the listing test shows, the time 999999 is read as the end of that day.
            File("backups/Notepad 2024-05-02 999999.zip", "per-day backup");
            File("backups/Calc 2024-03-01 120000.zip", "calc backup");

            using (var key = Registry.CurrentUser.CreateSubKey(Key))
            {
                key.SetValue("FlexConfigurationPath", Path.Combine(Root, "config"));
                key.SetValue("ProfileArchivePath", Path.Combine(Root, "archives"));
                key.SetValue("BackupPath", Path.Combine(Root, "backups"));
                key.SetValue("LogFileName", Path.Combine(Root, "logs", "FlexEngine.log"));
                key.SetValue("Recursive", 1, RegistryValueKind.DWord);
                key.SetValue("ShowFileSize", 1, RegistryValueKind.DWord);
                foreach (var name in omittedValues)
                {
                    key.DeleteValue(name);
                }
            }
        }

        /// <summary>
        /// A new RegistryConfiguration is created on each access and reads the key as it is at that
        /// moment.
        /// </summary>
        public IConfiguration Configuration => new RegistryConfiguration(Key);

        public string In(string relative) => Path.Combine(Root, relative);

        /// <summary>
        /// Reads the whole log on each access, so assertions see every line written so far.
        /// </summary>
        public string Log => System.IO.File.ReadAllText(In("logs/FlexEngine.log"));

        private void File(string relative, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(In(relative)));
            System.IO.File.WriteAllText(In(relative), content);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// Searches all nested controls; Single fails the test when the name matches none or
        /// several.
        /// </summary>
        public static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        /// <summary>
        /// Shows the form and lets it list the applications (the header is set when done).
        /// </summary>
        public static MainForm Show(MainForm form)
        {
            form.Show();
            // Waits until the header gets text, which marks the end of listing.
            Pump(() => Find<RichTextBox>(form, "header").Text.Length > 0);
            return form;
        }

        public static void Pump(Func<bool> done)
        {
            // Gives up silently after 20 seconds; the caller's next assertion then reports the
            // failure.
            var until = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static string[] Items(MainForm form)
        {
            var list = Find<ListView>(form, "list");
            // The list is virtual, so items are fetched by index up to VirtualListSize rather than
            // enumerated.
            return Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].Text).ToArray();
        }

        public static void Select(MainForm form, string text)
        {
            var list = Find<ListView>(form, "list");
            // Selects by the displayed text, which includes any size suffix.
            list.SelectedIndices.Add(Array.IndexOf(Items(form), text));
        }
    }
}
