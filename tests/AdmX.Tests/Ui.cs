using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace AdmX.Tests
{
    /// <summary>
    /// Runs window code the way the console does: on a UI thread with the WinForms context, and
    /// answers the modal dialogs the code opens.
    /// </summary>
    static class Ui
    {
        // Mono's WinForms keeps to one UI thread: every test runs its window code on this one,
        // inside its message loop.
        static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                context = SynchronizationContext.Current;
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return context;
        });

        // The current run's first error and its answers still waiting; touched on the UI thread only.
        static Exception failure;
        static readonly List<System.Windows.Forms.Timer> Answers = new List<System.Windows.Forms.Timer>();

        /// <summary>
        /// Runs the body on the UI thread and rethrows its first error. Past two minutes the run
        /// fails and its modal windows are hidden, which ends their loops; past three the UI thread
        /// is given up on.
        /// </summary>
        public static void Run(Action body)
        {
            var done = new ManualResetEventSlim();
            Exception error = null;
            UiThread.Value.Post(_ =>
            {
                failure = null;
                DateTime started = DateTime.Now;
                var watchdog = new System.Windows.Forms.Timer { Interval = 100 };
                watchdog.Tick += (s, e) =>
                {
                    if (DateTime.Now - started < TimeSpan.FromMinutes(2))
                        return;
                    failure = failure ?? new TimeoutException("Still open after two minutes: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)));
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        form.Visible = false;
                };
                watchdog.Start();
                try { body(); }
                catch (Exception e) { failure = failure ?? (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
                finally
                {
                    watchdog.Dispose();
                    Answers.ForEach(t => t.Dispose());
                    Answers.Clear();
                    error = failure;
                    done.Set();
                }
            }, null);
            if (!done.Wait(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("The window code did not end within three minutes.");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Acts on the next shown form that matches, from within the modal loop that shows it; an
        /// error in the act fails the run and hides the form.
        /// </summary>
        public static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            Answers.Add(timer);
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Dispose();
                try { act(form); }
                catch (Exception x)
                {
                    failure = failure ?? x;
                    form.Visible = false;
                }
            };
            timer.Start();
        }

        public static void AnswerMessageBox(DialogResult result)
        {
            Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = result);
        }

        public static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }

    /// <summary>
    /// A console repository folder whose "ADMX Templates" store is filled from the sample data.
    /// </summary>
    sealed class Repository : IDisposable
    {
        public static readonly string Data = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Repository).Assembly.CodeBase).LocalPath), "data");

        public Repository(params string[] templates)
        {
            Folder = Path.Combine(Path.GetTempPath(), "admx-tests-" + Guid.NewGuid().ToString("N"));
            Store = Path.Combine(Folder, "ADMX Templates");
            Directory.CreateDirectory(Path.Combine(Store, "en-US"));
            foreach (string admx in templates)
            {
                string dir = Path.GetDirectoryName(Path.Combine(Data, admx));
                string name = Path.GetFileNameWithoutExtension(admx);
                string adml = Path.Combine(dir, "en-US", name + ".adml");
                File.Copy(Path.Combine(Data, admx), Path.Combine(Store, name + ".admx"));
                File.Copy(File.Exists(adml) ? adml : Path.Combine(dir, name + ".adml"), Path.Combine(Store, "en-US", name + ".adml"));
            }
        }

        public string Folder { get; }
        public string Store { get; }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
