using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole;
using Microsoft.Win32;

namespace ManagementConsole.Tests
{
    /// <summary>
    /// Console tests on config shares made for the test. A share is a folder "%name%" in the working
    /// directory: the console's share check takes a path that starts with "%" (a variable-based path)
    /// when the folder exists.
    /// </summary>
    public abstract class ConsoleTestBase : IDisposable
    {
        protected const string KeyName = @"Software\Dorbefen\Flex Profiles\Management Console";
        private readonly List<string> shares = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly bool hadEnvironments;

        /// <summary>
        /// The console keeps its settings (share, environments, window place) in its key: the
        /// values are put back afterwards.
        /// </summary>
        protected ConsoleTestBase()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
            {
                foreach (string name in key.GetValueNames())
                    values[name] = key.GetValue(name);
                hadEnvironments = key.GetSubKeyNames().Contains("Environments");
                // Values that change how the console starts (integration mode's local folder, a
                // default environment) are dropped for the test and put back afterwards.
                foreach (string name in new[] { "Workspace ONE UEM Integration", "Workspace ONE UEM Integration Pending", "Default Environment" })
                    key.DeleteValue(name, false);
            }
        }

        public virtual void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName, true))
            {
                foreach (string name in key.GetValueNames().Where(n => !values.ContainsKey(n)))
                    key.DeleteValue(name);
                foreach (KeyValuePair<string, object> value in values)
                    key.SetValue(value.Key, value.Value);
                if (!hadEnvironments)
                    key.DeleteSubKeyTree("Environments", false);
            }
            foreach (string share in shares)
                Directory.Delete(share, true);
        }

        /// <summary>
        /// A new share holding the given config files (paths below its general folder); returns the
        /// console's path of it. With ceipAnswered the share already declines CEIP, so the console
        /// does not ask.
        /// </summary>
        protected string NewShare(bool ceipAnswered, params string[] configFiles)
        {
            string name = "%MC-Tests-" + Guid.NewGuid().ToString("N") + "%";
            shares.Add(Path.Combine(Environment.CurrentDirectory, name));
            Directory.CreateDirectory(General(name));
            if (ceipAnswered)
            {
                Directory.CreateDirectory(General(name, "FlexRepository"));
                File.WriteAllText(General(name, "FlexRepository", "CEIP.xml"), "<ceip configShareId=\"\" />");
            }
            foreach (string file in configFiles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(General(name, file)));
                File.WriteAllText(General(name, file), "[IncludeRegistryTrees]\r\nHKCU\\Software\\" + Path.GetFileNameWithoutExtension(file) + "\r\n");
            }
            return name;
        }

        protected static string General(string share, params string[] parts)
        {
            return Path.Combine(Environment.CurrentDirectory, share, "general", Path.Combine(parts));
        }

        protected static void UseShare(string share)
        {
            Registry.SetValue(@"HKEY_CURRENT_USER\" + KeyName, "RootPath", share);
        }
    }

    /// <summary>
    /// Runs MainForm in its own message loop on a UI thread, as Program does, and plays the user:
    /// each step waits for its window (also inside modal loops) and acts on it.
    /// </summary>
    internal static class Ui
    {
        public class Step
        {
            public Func<Form, bool> Match;
            public Action<Form> Act;
        }

        public static void Run(params Step[] steps)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                ThreadExceptionEventHandler failed = (s, e) => { error = error ?? e.Exception; Application.ExitThread(); };
                Application.ThreadException += failed;
                try
                {
                    var form = new MainForm();
                    // Mono's WindowsFormsSynchronizationContext posts (a BackgroundWorker's completion,
                    // say) through one static control made on the process's first UI thread: each run
                    // has a UI thread of its own, so the control is made anew on this one.
                    form.Shown += (s, e) =>
                    {
                        var invokeControl = new Control();
                        invokeControl.CreateControl();
                        typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invokeControl);
                    };
                    Play(steps);
                    Application.Run(form);
                }
                catch (Exception e) { error = error ?? e; }
                finally
                {
                    Application.ThreadException -= failed;
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
                        form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error is TargetInvocationException && error.InnerException != null ? error.InnerException : error).Throw();
        }

        private static void Play(Step[] steps)
        {
            int next = 0;
            bool acting = false;
            DateTime started = DateTime.Now;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (next >= steps.Length)
                {
                    timer.Dispose();
                    return;
                }
                if (DateTime.Now - started > TimeSpan.FromMinutes(2))
                {
                    timer.Dispose();
                    throw new TimeoutException("Step " + next + " was not reached; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
                }
                if (acting)
                    return;
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.InvokeRequired && steps[next].Match(f));
                if (form == null)
                    return;
                // Acts after this tick, so the timer goes on ticking in the modal loops the
                // action opens.
                Step step = steps[next++];
                acting = true;
                form.BeginInvoke((Action)(() =>
                {
                    acting = false;
                    try { step.Act(form); }
                    catch (Exception ex) { Application.OnThreadException(ex); }
                }));
            };
            timer.Start();
        }

        public static Step When<T>(Func<T, bool> match, Action<T> act) where T : Form
        {
            return new Step { Match = f => f is T && match((T)f), Act = f => act((T)f) };
        }

        public static Step When<T>(Action<T> act) where T : Form
        {
            return When<T>(f => true, act);
        }

        /// <summary>
        /// The main window once it is shown and no other window is open over it.
        /// </summary>
        public static Step Ready(Action<MainForm> act)
        {
            return When<MainForm>(f => Get<StatusStrip>(f, "statusStrip").Visible && Application.OpenForms.Cast<Form>().Count(o => o.Visible && !o.InvokeRequired) == 1, act);
        }

        /// <summary>
        /// Types the path into Mono's file dialog and presses Open.
        /// </summary>
        public static Step FileDialog(string path)
        {
            return new Step
            {
                Match = f => f.GetType().DeclaringType == typeof(CommonDialog) && All(f).Any(c => c.GetType().Name == "MWFFileView"),
                Act = f =>
                {
                    Control view = All(f).Single(c => c.GetType().Name == "MWFFileView");
                    view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(path) });
                    All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    All(f).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                }
            };
        }

        /// <summary>
        /// Opens the tree's menu on the selected node (the Apps key) and clicks an entry.
        /// </summary>
        public static void ClickTreeMenu(MainForm form, string text)
        {
            Call(form, "iniTreeView_KeyUp", Get<TreeView>(form, "treeViewIni"), new KeyEventArgs(Keys.Apps));
            var menu = (ContextMenuStrip)Field(Field(form, "treeViewMenu"), "menu");
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        /// <summary>
        /// Selects a config file in the tree, as the console does after a change.
        /// </summary>
        public static bool SelectFile(MainForm form, string fileName)
        {
            return (bool)Call(form, "SelectIniTreeFile", fileName);
        }

        public static T Get<T>(MainForm form, string field)
        {
            return (T)Field(form, field);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        private static object Field(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (info != null)
                    return info.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
