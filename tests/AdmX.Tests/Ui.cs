using System;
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

        public static void Run(Action body)
        {
            Exception error = null;
            UiThread.Value.Send(_ =>
            {
                try { body(); }
                catch (Exception e) { error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }
            }, null);
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Acts on the next shown form that matches, from within the modal loop that shows it.
        /// </summary>
        public static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Dispose();
                act(form);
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
