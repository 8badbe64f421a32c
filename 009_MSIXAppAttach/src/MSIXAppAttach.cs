/*
 * Takes an operation word and a package argument from the command line, drives the Windows
 * PackageManager to stage, register, deregister or destage an MSIX package, and returns an exit
 * code. Main checks for exactly two arguments, then calls LogInitialize, which finds a log folder
 * through a service's registry ImagePath, before dispatching on the first argument. Each package
 * operation starts an async deployment call and blocks until its Completed handler fires. It then
 * maps the final status to zero or to the operation's HResult. WriteLog relies on the static
 * stream, writer, mutex and session id that LogInitialize sets, and writes nothing before that
 * succeeds.
 */
using System;
using Microsoft.Win32;
using System.Threading;
using System.IO;
using System.Security.Principal;
using Windows.Foundation;
using Windows.Management.Deployment;
using System.Diagnostics;

namespace MSIXAppAttach
{
    class MSIXAppAttach
    {
        /// <summary>
        /// One shared PackageManager serves the stage, register and remove calls.
        /// </summary>
        static PackageManager packageManager = new Windows.Management.Deployment.PackageManager();

        /// <summary>
        /// Stamped on every log line; stays 0 unless LogInitialize reaches its end.
        /// </summary>
        private static int SessionId = 0;

        /// <summary>
        /// These three stay null until LogInitialize opens them; WriteLog treats a null mutex as
        /// logging switched off.
        /// </summary>
        private static FileStream fs = null;
        private static StreamWriter swLog = null;
        private static Mutex mutexLog = null;

        /// <summary>
        /// How long WriteLog waits for the log mutex; if it is not acquired in time, that log line
        /// is dropped.
        /// </summary>
        private const int MILLISECONDS_200 = 200;

        /// <summary>
        /// Win32-style codes returned from Main as the process exit code, alongside raw HResults
        /// from failed operations.
        /// </summary>
        private const int ERROR_SUCCESS = 0;
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_BAD_ARGUMENTS = 160;

        /// <summary>
        /// Stages the package in place from a path turned into a Uri; returns 0 when the operation
        /// completes, otherwise the operation's HResult.
        /// </summary>
        static int StagePackage(string packagePath)
        {
            int result = 0;

            Uri packageUri = new Uri(packagePath);
            var depOp = packageManager.StagePackageAsync(packageUri, null, DeploymentOptions.StageInPlace);

            // WaitOne has no timeout, so this thread blocks until the async operation's Completed
            // handler sets the event.
            ManualResetEvent opCompletedEvent = new ManualResetEvent(false);
            depOp.Completed = (depProgress, status) => { opCompletedEvent.Set(); };
            opCompletedEvent.WaitOne();

            // On error the DeploymentResult is fetched only to log its ErrorText with the code.
            if (depOp.Status == AsyncStatus.Error)
            {
                DeploymentResult deploymentResult = depOp.GetResults();
                result = depOp.ErrorCode.HResult;
                MSIXAppAttach.WriteLog(String.Format("Stage failed: [{0}].\nError code:{1}\nError text:{2}", packagePath, depOp.ErrorCode, deploymentResult.ErrorText));
            }
            else if (depOp.Status == AsyncStatus.Canceled)
            {
                MSIXAppAttach.WriteLog(String.Format("Stage canceled: [{0}]", packagePath));
                result = depOp.ErrorCode.HResult;
            }
            else if (depOp.Status == AsyncStatus.Completed)
            {
                MSIXAppAttach.WriteLog(String.Format("Stage succeeded: [{0}]", packagePath));
            }
            else
            {
                MSIXAppAttach.WriteLog(String.Format("Stage status unknown: [{0}]", packagePath));
                result = depOp.ErrorCode.HResult;
            }
            return result;
        }

        /// <summary>
        /// Registers from a manifest path built from parts, so the argument is a folder name, not a
        /// path: "X" becomes "&lt;Program Files&gt;/WindowsApps/X/Appxmanifest.xml".
        /// </summary>
        static int RegisterPackage(String packageName)
        {
            int result = 0;

            var programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            Uri manifestUri = new Uri(programFilesX86 + MSIXConstants.WindowsAppsFolder + packageName + MSIXConstants.AppxManiFest);
            var depOp = packageManager.RegisterPackageAsync(manifestUri, null, DeploymentOptions.None);
            ManualResetEvent opCompletedEvent = new ManualResetEvent(false);
            depOp.Completed = (depProgress, status) => { opCompletedEvent.Set(); };
            opCompletedEvent.WaitOne();

            if (depOp.Status == AsyncStatus.Error)
            {
                DeploymentResult deploymentResult = depOp.GetResults();
                result = depOp.ErrorCode.HResult;
                MSIXAppAttach.WriteLog(String.Format("Registration failed: [{0}].\nError code: {1}.\nError text: {2}.\n", packageName, depOp.ErrorCode, deploymentResult.ErrorText));
            }
            else if (depOp.Status == AsyncStatus.Canceled)
            {
                MSIXAppAttach.WriteLog(String.Format("Registration canceled: [{0}]", packageName));
                result = depOp.ErrorCode.HResult;
            }
            else if (depOp.Status == AsyncStatus.Completed)
            {
                MSIXAppAttach.WriteLog(String.Format("Registration succeeded: [{0}]", packageName));
            }
            else
            {
                MSIXAppAttach.WriteLog(String.Format("Registration status unknown: [{0}]", packageName));
                result = depOp.ErrorCode.HResult;
            }

            return result;
        }

        /// <summary>
        /// Main passes true for deregister and false for destage. False removes the package for all
        /// users, and true removes it with roamable app data kept. The result is mapped like
        /// StagePackage's.
        /// </summary>
        static int RemovePackage(bool bCurrentUser, String packageName)
        {
            int result = 0;

            RemovalOptions removalOption = RemovalOptions.RemoveForAllUsers;
            if (bCurrentUser)
            {
                removalOption = RemovalOptions.PreserveRoamableApplicationData;
            }
            var depOp = packageManager.RemovePackageAsync(packageName, removalOption);

            ManualResetEvent opCompletedEvent = new ManualResetEvent(false);
            depOp.Completed = (depProgress, status) => { opCompletedEvent.Set(); };
            opCompletedEvent.WaitOne();

            if (depOp.Status == AsyncStatus.Error)
            {
                DeploymentResult deploymentResult = depOp.GetResults();
                result = depOp.ErrorCode.HResult;
                MSIXAppAttach.WriteLog(String.Format("Removal failed: [{0}].\nError code: {1}.\nError text: {2}.\n", packageName, depOp.ErrorCode, deploymentResult.ErrorText));
            }
            else if (depOp.Status == AsyncStatus.Canceled)
            {
                MSIXAppAttach.WriteLog(String.Format("Removal canceled: [{0}]", packageName));
                result = depOp.ErrorCode.HResult;
            }
            else if (depOp.Status == AsyncStatus.Completed)
            {
                MSIXAppAttach.WriteLog(String.Format("Removal succeeded: [{0}]", packageName));
            }
            else
            {
                MSIXAppAttach.WriteLog(String.Format("Removal status unknown: [{0}]", packageName));
                result = depOp.ErrorCode.HResult;
            }
            return result;
        }

        static private int LogInitialize()
        {
            // ImagePath of the svservice service decides where logs go.
            var imagePath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\services\\svservice", "ImagePath", null);
            // The default is null (Mono's registry returns it for a missing key too), so this check
            // fires when the key or its value is absent.
            if(imagePath == null)
            {
                return ERROR_FILE_NOT_FOUND;
            }

            // Strips quotes and backslashes from both ends only, e.g. "\"C:\\Svc\\svc.exe\""
            // becomes C:\Svc\svc.exe, so the log folder is C:\Svc/Logs.
            imagePath = imagePath.Trim(new Char[] { '\"', '\\' });
            var folder = Path.GetDirectoryName(imagePath) + "/Logs";
            // Sits outside the try, so a failure here throws rather than returning an HResult.
            Directory.CreateDirectory(folder);
            var logPath = folder + "/" + MSIXConstants.LogFile;

            try
            {
                // ReadWrite sharing lets several processes of this tool hold the file open at
                // once; the named mutex then orders their writes.
                fs = new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                swLog = new StreamWriter(fs);
                // AutoFlush pushes each line to the file before WriteLog releases the mutex, so
                // another process never interleaves within a line.
                swLog.AutoFlush = true;

                // A named mutex, so it is shared by every process that opens this name, not just
                // this one.
                mutexLog = new Mutex(false, "MSIXAppAttachLog");
            }
            catch (Exception e)
            {
                // If the stream opened but the mutex failed, mutexLog stays null and WriteLog does
                // nothing.
                return e.HResult;
            }

            SessionId = Process.GetCurrentProcess().SessionId;

            return ERROR_SUCCESS;
        }

        /// <summary>
        /// Appends one line under the cross-process mutex.
        /// </summary>
        static private void WriteLog(String sText)
        {
            if (mutexLog == null)
            {
                return;
            }

            if (mutexLog.WaitOne(MILLISECONDS_200))
            {
                // Append mode places the position at the end only when opening, and other
                // processes may have written since then, so each write seeks to the current end.
                fs.Seek(0, System.IO.SeekOrigin.End);

                var timestamp = DateTime.UtcNow;
                // UTC time to the millisecond, then the session id, then the text, which may hold
                // newlines and span several lines.
                if (swLog != null) swLog.WriteLine("[{0:yyyy-MM-dd HH:mm:ss.fff} UTC] [SessionId: {1}] {2}", timestamp, SessionId, sText);

                mutexLog.ReleaseMutex();
            }
        }

        /// <summary>
        /// A wrong argument count returns before the log exists, so nothing is logged. An unknown
        /// operation is logged and returns 0, the value LogInitialize left in result.
        /// </summary>
        static int Main(string[] args)
        {
            int result = 0;

            if (args.Length != 2)
            {
                return ERROR_BAD_ARGUMENTS;
            }

            result = LogInitialize();
            if (result != ERROR_SUCCESS)
            {
                return result;
            }

            // string.Equals here is ordinal, so operation words must match the constants exactly,
            // including case.
            if (args[0].Equals(MSIXConstants.opStage))
            {
                MSIXAppAttach.WriteLog(String.Format("Staging an MSIX package: [{0}]", args[1]));
                result = StagePackage(args[1]);
            }
            else if (args[0].Equals(MSIXConstants.opRegister))
            {
                MSIXAppAttach.WriteLog(String.Format("Registering an MSIX package: [{0}]", args[1]));
                result = RegisterPackage(args[1]);
            }
            else if (args[0].Equals(MSIXConstants.opDeRegister))
            {
                MSIXAppAttach.WriteLog(String.Format("de-Registering an MSIX package: [{0}]", args[1]));
                result = RemovePackage(true, args[1]);
            }
            else if (args[0].Equals(MSIXConstants.opDeStage))
            {
                MSIXAppAttach.WriteLog(String.Format("de-staging an MSIX package: [{0}]", args[1]));
                result = RemovePackage(false, args[1]);
            }
            else
            {
                MSIXAppAttach.WriteLog("unknown operation");
            }

            // The writer is closed before the stream underneath it.
            if(swLog != null) swLog.Close();
            if(fs != null) fs.Close();

            return result;
        }
    }
    /// <summary>
    /// Operation words that Main matches, plus path pieces joined with forward slashes onto Windows
    /// folder paths.
    /// </summary>
    static class MSIXConstants
    {
        public const String LogFile = "MSIXAppAttach.log";
        public const String AppxManiFest = "/Appxmanifest.xml";
        public const String WindowsAppsFolder = "/WindowsApps/";
        public const String opStage = "stage";
        public const String opRegister = "register";
        public const String opDeRegister = "deregister";
        public const String opDeStage = "destage";
    }

}
