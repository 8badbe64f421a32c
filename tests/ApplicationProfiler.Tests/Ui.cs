using System;
using System.Collections.Generic;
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

        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                ThreadExceptionEventHandler failed = (s, e) => { error = error ?? e.Exception; Application.ExitThread(); };
                Application.ThreadException += failed;
                try { body(); }
                catch (Exception e) { error = error ?? (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                finally { Application.ThreadException -= failed; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Plays the steps in order; a step that is not reached within two minutes ends the thread's
        /// message loops with an error.
        /// </summary>
        public static void Play(params Step[] steps)
        {
            int next = 0;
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
                    throw new TimeoutException("Step " + next + " was not reached; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + string.Join(" ", All(f).Select(c => c.Text)))));
                }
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
                    step.Act(form);
                };
                once.Start();
            };
            timer.Start();
        }

        public static Step When<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
        {
            return new Step { Match = f => f is T && (ready == null || ready((T)f)), Act = f => act((T)f) };
        }

        /// <summary>
        /// Types the path into Mono's file dialog and presses Open or Save.
        /// </summary>
        public static Step FileDialog(string path)
        {
            return new Step
            {
                Match = f => f.GetType().DeclaringType == typeof(CommonDialog) && All(f).OfType<ComboBox>().Any(),
                Act = f =>
                {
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
