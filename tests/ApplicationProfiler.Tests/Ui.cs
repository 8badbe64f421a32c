using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace ApplicationProfiler.Tests
{
    /// <summary>
    /// Runs window code on a UI thread, as the program does, and plays the user: each step waits
    /// for its window to be shown (also inside modal loops) and acts on it.
    /// </summary>
    static class Ui
    {
        public class Step
        {
            public Func<Form, bool> Match;
            public Action<Form> Act;
        }

        [ThreadStatic] private static Action<Exception> record;
        [ThreadStatic] private static System.Windows.Forms.Timer closer;

        /// <summary>
        /// Runs the body on a UI thread of its own and rethrows its first error. Past three minutes
        /// the thread is abandoned and the test fails.
        /// </summary>
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                record = e => error = error ?? e;
                ThreadExceptionEventHandler failed = (s, e) => Fail(e.Exception);
                Application.ThreadException += failed;
                try { body(); }
                catch (Exception e) { record(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                finally { Application.ThreadException -= failed; }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("The windows did not end within 3 minutes; their thread is abandoned. " + error);
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Records the error, whatever the program does with exceptions, and ends the thread's windows
        /// innermost first: hidden modal forms end their loops, disposed ones end Application.Run.
        /// </summary>
        private static void Fail(Exception error)
        {
            record(error);
            if (closer != null)
                return;
            closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
                if (forms.Length == 0)
                    Application.ExitThread();
                foreach (Form form in forms.Any(f => f.Modal) ? forms.Where(f => f.Modal) : forms)
                {
                    try
                    {
                        if (form.Modal)
                            form.Visible = false;
                        else
                            form.Dispose();
                    }
                    catch (Exception) { }
                }
            };
            closer.Start();
        }

        /// <summary>
        /// Plays the steps in order; a step that fails, or one not reached within two minutes, fails
        /// the test.
        /// </summary>
        public static void Play(params Step[] steps)
        {
            int next = 0;
            DateTime started = DateTime.Now;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                try
                {
                    if (closer != null)
                    {
                        timer.Dispose();
                        return;
                    }
                    if (DateTime.Now - started > TimeSpan.FromMinutes(2))
                    {
                        timer.Dispose();
                        Fail(new TimeoutException((next < steps.Length ? "Step " + next + " was not reached" : "Windows stayed open after the last step") + "; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + string.Join(" ", All(f).Select(c => c.Text))))));
                        return;
                    }
                    if (next >= steps.Length)
                        return;
                    Step step = steps[next];
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && step.Match(f));
                    if (form == null)
                        return;
                    next++;
                    // Run from a timer of its own, so a dialog the step opens runs its loop outside this
                    // tick (Mono ticks no timer whose handler still runs, nor runs a posted call from
                    // within another).
                    var once = new System.Windows.Forms.Timer { Interval = 1 };
                    once.Tick += (s2, e2) =>
                    {
                        once.Dispose();
                        try
                        {
                            if (closer == null)
                                step.Act(form);
                        }
                        catch (Exception x) { Fail(x is TargetInvocationException && x.InnerException != null ? x.InnerException : x); }
                    };
                    once.Start();
                }
                catch (Exception x)
                {
                    timer.Dispose();
                    Fail(x);
                }
            };
            timer.Start();
        }

        public static Step When<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            return new Step { Match = f => f is T && (ready == null || ready((T)f)), Act = f => act((T)f) };
        }

        /// <summary>
        /// Opens the path's folder in Mono's file dialog, types the path and presses Open or Save.
        /// The dialog refuses any name while its own folder is missing: it starts in the folder
        /// ~/.mono/mwf_config remembers, or on the Desktop when that one is gone.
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
                    All(f).OfType<Button>().First(b => b.Text.Contains("Save") || b.Text.Contains("Open")).PerformClick();
                }
            };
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

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Press(Form form, string text)
        {
            All(form).OfType<Button>().Single(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// A click on a ribbon check box: its own check box toggles and raises Click.
        /// </summary>
        public static void Toggle(object ribbonCheckBox)
        {
            object box = ribbonCheckBox.GetType().GetProperty("Control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbonCheckBox);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }
    }
}
