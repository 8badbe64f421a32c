using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using Microsoft.Win32;

namespace ApplicationProfiler.Tests
{
    /// <summary>
    /// The application the tests profile: "SampleApp.exe &lt;ms&gt; &lt;name&gt;" writes
    /// &lt;AppData&gt;\name\settings.cfg, the value HKCU\Software\name\Color and local_name.txt in its
    /// start folder, then runs for ms milliseconds. Each sample has its own name and removes what
    /// the program wrote, and itself.
    /// </summary>
    sealed class Sample : IDisposable
    {
        private const string Source = @"
using System; using System.IO; using Microsoft.Win32;
static class SampleApp
{
    static void Main(string[] a)
    {
        string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), a[1]);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, ""settings.cfg""), ""color=blue"");
        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@""Software\"" + a[1])) k.SetValue(""Color"", ""blue"");
        File.WriteAllText(""local_"" + a[1] + "".txt"", ""x"");
        System.Threading.Thread.Sleep(int.Parse(a[0]));
    }
}";
        public readonly string Name = "ApplicationProfilerTests" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string Exe;

        public Sample()
        {
            Directory.CreateDirectory(WorkDir);
            var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(WorkDir, "SampleApp.exe") };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, Source);
            if (results.Errors.HasErrors)
                throw new InvalidOperationException(results.Errors[0].ToString());
            Exe = parameters.OutputAssembly;
        }

        public string WorkDir { get { return Path.Combine(Path.GetTempPath(), Name); } }
        public string Folder { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Name); } }
        public string LocalFile { get { return Path.Combine(WorkDir, "local_" + Name + ".txt"); } }

        /// <summary>What a session of the sample gives in the config.</summary>
        public string FolderTree { get { return @"<AppData>\" + Name; } }
        public string RegistryTree { get { return @"HKCU\software\" + Name.ToLowerInvariant(); } }

        /// <summary>Runs the sample without profiling, so its file and value exist.</summary>
        public void RunUnprofiled()
        {
            using (Process p = Process.Start(new ProcessStartInfo(Exe, "0 " + Name) { WorkingDirectory = WorkDir, UseShellExecute = false }))
            {
                if (!p.WaitForExit(60000))
                {
                    p.Kill();
                    throw new TimeoutException("SampleApp did not exit within a minute");
                }
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            Directory.Delete(WorkDir, true);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Name, false);
        }
    }
}
