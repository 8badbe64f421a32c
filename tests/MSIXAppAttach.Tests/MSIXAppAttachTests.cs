/*
 * Drives one package name through the program's stage, register, deregister and destage commands,
 * then checks the exit codes and the log text. The constructor must run before any Run. It writes
 * the ImagePath value, and the tests read the log from a Logs folder beside that path. Package
 * state carries from one Run to the next within a test, so the order of the calls matters. Dispose
 * removes the key and the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace MSIXAppAttach.Tests
{
    // Runs the program's Main as the start command does, with the svservice key in Mono's registry set to a temp folder.
    public class MSIXAppAttachTests : IDisposable
    {
        const string ServiceKey = @"SYSTEM\CurrentControlSet\services\svservice";
        readonly string folder = Path.Combine(Path.GetTempPath(), "msix-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A GUID in the package name keeps one test's staged or registered package from affecting
        /// another.
        /// </summary>
        readonly string package = "TestPkg_" + Guid.NewGuid().ToString("N");

        public MSIXAppAttachTests()
        {
            Directory.CreateDirectory(folder);
            using (var key = Registry.LocalMachine.CreateSubKey(ServiceKey))
                key.SetValue("ImagePath", "\"" + Path.Combine(folder, "svservice.exe") + "\"");
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Loads the program assembly by name and invokes its entry point with all arguments as one
        /// string array, unboxing Main's int result as the exit code.
        /// </summary>
        static int Run(params string[] args) => (int)Assembly.Load("MSIXAppAttach").EntryPoint.Invoke(null, new object[] { args });

        string Log => File.ReadAllText(Path.Combine(folder, "Logs", "MSIXAppAttach.log"));

        [Fact]
        public void StagesRegistersDeregistersAndDestagesAPackageLoggingTheSessionId()
        {
            string file = Path.Combine(folder, package + ".msix");
            // An empty file at the expected path is enough for stage to succeed; the failure test
            // uses the same path without creating it.
            File.WriteAllText(file, "");
            Assert.Equal(0, Run("stage", file));
            Assert.Equal(0, Run("register", package));
            Assert.Equal(0, Run("deregister", package));
            Assert.Equal(0, Run("destage", package));

            string sid = "[SessionId: " + Process.GetCurrentProcess().SessionId + "] ";
            var lines = Log.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The four commands give eight log lines in all. Main runs inside this process, so
            // each line carries this process's session id.
            Assert.Equal(8, lines.Length);
            Assert.All(lines, l => Assert.Contains(sid, l));
            Assert.Contains(sid + "Stage succeeded: [" + file + "]", Log);
            Assert.Contains(sid + "Registration succeeded: [" + package + "]", Log);
            Assert.Equal(2, lines.Count(l => l.Contains(sid + "Removal succeeded: [" + package + "]")));
        }

        [Fact]
        public void FailedOperationsReturnTheirCodeAndLogTheErrorText()
        {
            string missing = Path.Combine(folder, package + ".msix");
            // These codes are above int.MaxValue, so they are cast unchecked to the negative int
            // values Main returns.
            Assert.Equal(unchecked((int)0x80073CF0), Run("stage", missing));
            Assert.Equal(unchecked((int)0x80070003), Run("register", package));
            Assert.Equal(unchecked((int)0x80073CF1), Run("deregister", package));
            // The substrings are matched exactly, including the spacing after "Error text:", which
            // differs between the stage message and the other two.
            Assert.Contains("Error text:The package could not be opened: " + missing + " was not found", Log);
            Assert.Contains("Error text: The package " + package + " is not staged.", Log);
            Assert.Contains("Error text: The package " + package + " is not registered.", Log);
        }

        [Fact]
        public void WrongArgumentCountReturns160AndNoServiceKeyReturns2()
        {
            // A missing argument returns 160 while the key still exists. Once the key is deleted,
            // an otherwise well-formed stage returns 2.
            Assert.Equal(160, Run("stage"));
            // Without the false flag, DeleteSubKeyTree throws if the key is absent. Dispose passes
            // false, so cleanup still succeeds after this test has removed the key.
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey);
            Assert.Equal(2, Run("stage", Path.Combine(folder, package + ".msix")));
        }
    }
}
