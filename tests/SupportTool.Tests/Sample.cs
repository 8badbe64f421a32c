/*
 * Builds a throwaway helpdesk environment for the support tool tests: a configuration share with
 * its XML file and config INIs, plus profile folders. One user gets real zip archives, a backup
 * and two logs; a second user gets an empty archive folder. The registry key naming the share and
 * the policy values that enable editing, exploring and forced debug logging sit at fixed paths.
 * For that reason test parallelization is switched off, and Dispose deletes both keys along with
 * the folder. Settings are reloaded after every registry change, and static helpers reach private
 * members by reflection, pump messages and answer the dialogs an action opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.Support.Properties;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SupportTool.Tests
{
    /// <summary>
    /// A configuration share and a user's profile archives, backups and logs in a temporary
    /// folder, and the tool's registry keys pointing at them (deleted again on Dispose).
    /// </summary>
    internal sealed class Sample : IDisposable
    {
        public const string Key = @"Software\Dorbefen\Flex+\Helpdesk Support Tool";
        public const string PolicyKey = @"Software\Policies\Dorbefen\Flex+\Helpdesk Support Tool";
        public const string ConfigXml = "Dorbefen Flex+ Helpdesk Support Tool.xml";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "SupportTool.Tests." + Guid.NewGuid().ToString("N"));

        public Sample()
        {
            // The XML's paths use the [UserFolder] placeholder under the profiles folder.
            File("share/" + ConfigXml, string.Format(
                "<config>\n  <profileArchivePath>{0}/[UserFolder]/Archives</profileArchivePath>\n  <profileArchiveBackupPath>{0}/[UserFolder]/Backups</profileArchiveBackupPath>\n  <logFilePath>{0}/[UserFolder]/Logs/*.log</logFilePath>\n</config>", In("profiles")));
            File("share/Applications/Notepad.ini", "[Information]\nTitle=Notepad settings\n");
            // This configuration is marked OS-specific, which matches the archive name with a
            // -win10 suffix below.
            File("share/Windows Settings/Desktop.ini", "[Metadata]\nOsSpecific\n[Information]\nTitle=Desktop background\n");
            Zip("profiles/jdoe/Archives/Applications/Notepad.zip", "Files/Notepad.ini", "font=Consolas");
            // 4500 bytes appear in the archive list as 5 KB.
            File("profiles/jdoe/Archives/Windows Settings/Desktop-win10.zip", new string('d', 4500));
            Zip("profiles/jdoe/Backups/Applications/Notepad 2025-01-02 103000.zip", "Files/Notepad.ini", "font=Arial");
            // Five lines, one per level, each starting with a 24-character timestamp that the log
            // viewer tests cut off.
            File("profiles/jdoe/Logs/FlexEngine.log",
                "2025-01-02 10:30:00.123 [DEBUG] Reading config Import\r\n" +
                "2025-01-02 10:30:01.123 [INFO ] Path import done\r\n" +
                "2025-01-02 10:30:02.123 [ERROR] Cannot import Notepad\r\n" +
                "2025-01-02 10:30:03.123 [WARN ] Slow share\r\n" +
                "2025-01-02 10:30:04.123 [FATAL] Import of Desktop failed\r\n");
            File("profiles/jdoe/Logs/FlexEngine-old.log", "2025-01-01 09:00:00.000 [INFO ] Old session\r\n");
            // A second user with no archives, so wildcard searches have two names to tell apart.
            Directory.CreateDirectory(In("profiles/jsmith/Archives"));

            SetValue(Key, "FlexConfig", In("share"));
            foreach (var name in new[] { "AllowEditArchive", "AllowExplore", "AllowForcedDebugLogging" })
            {
                // An int passed to RegistryKey.SetValue is stored as a DWORD.
                SetValue(PolicyKey, name, 1);
            }

            // Reload drops cached setting values, so the registry values just written are read.
            Settings.Default.Reload();
            // A Windows Forms synchronization context lets work posted back to this thread run
            // while the tests pump messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public string In(string relative) => Path.Combine(Root, relative);

        public void File(string relative, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(In(relative)));
            System.IO.File.WriteAllText(In(relative), content);
        }

        private void Zip(string relative, string entry, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(In(relative)));
            using (var zip = ZipFile.Open(In(relative), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
            {
                writer.Write(content);
            }
        }

        /// <summary>
        /// Creates the key when it is missing and reloads settings, so the change takes effect at
        /// once.
        /// </summary>
        public static void SetValue(string key, string name, object value)
        {
            using (var registryKey = Registry.CurrentUser.CreateSubKey(key))
            {
                registryKey.SetValue(name, value);
            }

            Settings.Default.Reload();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            Registry.CurrentUser.DeleteSubKeyTree(PolicyKey, false);
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// Fields are looked up on the object's runtime type, so a private field declared on a base
        /// class is not found.
        /// </summary>
        public static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        public static void Call(object owner, string name, params object[] args) => owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);

        public static void Pump(Func<bool> done)
        {
            // Unlike the self-support helper, this one fails the test when done is still false
            // after 15 seconds.
            for (var end = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < end;)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert(done(), "timed out");
        }

        private static void Assert(bool condition, string message)
        {
            Xunit.Assert.True(condition, message);
        }

        /// <summary>
        /// Runs the action; each message box or file dialog it opens goes to the handler, which
        /// answers it (a dialog the handler leaves open, or fails on, is closed; the failure is rethrown).
        /// </summary>
        public static List<string> WithDialogs(Action action, Action<Form> handler = null)
        {
            var seen = new List<string>();
            Exception failed = null;
            // A Windows Forms timer ticks only while messages are pumped, and a modal dialog pumps
            // them itself. So dialogs opened by the action are seen while the action waits on
            // them.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (_, __) =>
                {
                    // Dialogs are matched by type name. ToArray takes a snapshot because closing
                    // forms changes OpenForms.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "DialogForm")).ToArray())
                    {
                        // The message text is read from a private field; for forms without that
                        // field the record holds only the title.
                        var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
                        seen.Add(dialog.Text + ": " + text);
                        try
                        {
                            handler?.Invoke(dialog);
                        }
                        catch (Exception e)
                        {
                            // Only the first failure is kept; later dialogs are still handled and
                            // closed.
                            failed = failed ?? e;
                        }

                        if (dialog.Visible)
                        {
                            // Closing whatever the handler left open lets the action return
                            // instead of waiting forever.
                            dialog.Close();
                        }
                    }
                };
                timer.Start();
                action();
            }

            if (failed != null)
            {
                // Rethrown once the timer is disposed, keeping the original stack trace.
                ExceptionDispatchInfo.Capture(failed).Throw();
            }

            return seen;
        }
    }
}
