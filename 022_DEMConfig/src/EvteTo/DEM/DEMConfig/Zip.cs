/*
 * Zips and unzips folders through a COM engine reached via IFlexProfilesEngine2, then judges the
 * result only by the engine's log file. The engine's int return values are ignored. The engine is
 * created once in the static constructor. If that fails, engine stays null, and each call hits a
 * NullReferenceException, creates a fresh instance, and retries once. Any error from the retry
 * goes to the caller's catch block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace EvteTo.DEM.DEMConfig
{
    partial class Zip
    {
        /// <summary>
        /// For an imported dual interface, the methods must be declared in the same order as the
        /// COM interface's vtable, because calls are dispatched by slot.
        /// </summary>
        [ComImport(),
        Guid("36F76774-CB9E-4ED0-8759-D3908DEEC7D4"),
        InterfaceType(ComInterfaceType.InterfaceIsDual)]
        private interface IFlexProfilesEngine2
        {
            int Process([In, MarshalAs(UnmanagedType.BStr)] string commandLine);
            int Zip([In, MarshalAs(UnmanagedType.BStr)] string folder, [In, MarshalAs(UnmanagedType.BStr)] string archive, [In, MarshalAs(UnmanagedType.BStr)] string logFile, [In, MarshalAs(UnmanagedType.VariantBool)] bool compress);
            int UnZip([In, MarshalAs(UnmanagedType.BStr)] string folder, [In, MarshalAs(UnmanagedType.BStr)] string archive, [In, MarshalAs(UnmanagedType.BStr)] string logFile);
        }

        private static readonly IFlexProfilesEngine2 engine;

        static Zip()
        {
            try
            {
                // Failure is swallowed here. Either a constructor exception or an object that does
                // not support the interface, which makes the as cast return null, leaves engine
                // null.
                engine = (object)new NativeFlexComInterop() as IFlexProfilesEngine2;
            }
            catch { }
        }

        public static bool Create(string folder, string archive, string logFile, Callback callback)
        {
            callback.ReportProgress("Zipping folder contents.");

            try
            {
                // The final true argument sets compress. The int return is discarded, so only
                // CheckLogForErrors decides success.
                engine.Zip(folder, archive, logFile, true);
            }
            catch (NullReferenceException)
            {
                // If this instance is also null, the call below throws a NullReferenceException
                // that is not caught here.
                var e = (object)new NativeFlexComInterop() as IFlexProfilesEngine2;
                e.Zip(folder, archive, logFile, true);
            }

            return CheckLogForErrors(logFile, callback, true);
        }

        public static bool Extract(string folder, string archive, string logFile, Callback callback)
        {
            callback.ReportProgress("Extracting archive contents.");

            try
            {
                engine.UnZip(folder, archive, logFile);
            }
            catch (NullReferenceException)
            {
                var e = (object)new NativeFlexComInterop() as IFlexProfilesEngine2;
                e.UnZip(folder, archive, logFile);
            }

            return CheckLogForErrors(logFile, callback, false);
        }

        /// <summary>
        /// Success requires exactly one log line that matches the pattern after any prefix. For
        /// example, a single line "...[INFO ] Zipping folder 'C:\t' to archive 'p.zip'" passes. A
        /// second line of any kind fails. Every failure path reports once through the finally
        /// block. isCreate turns the message into "creating" or "extracting" by joining "crea" or
        /// "extrac" with "ting".
        /// </summary>
        private static bool CheckLogForErrors(string logFile, Callback callback, bool isCreate)
        {
            var success = false;
            string errorText = null;
            try
            {
                callback.ReportProgress(String.Format("Determining result through log file '{0}'.", logFile));
                if (!File.Exists(logFile))
                {
                    errorText = "No log file found";
                    return false;
                }

                var lines = File.ReadAllLines(logFile);
                if (lines.Length == 0)
                {
                    errorText = "Log file empty";
                    return false;
                }

                if (!System.Text.RegularExpressions.Regex.IsMatch(lines[0], @".*\[INFO \] (Un)?Zipping (archive|folder) '.*' to (archive|folder) '.*'"))
                {
                    errorText = String.Format("Unexpected first line in log file: '{0}'", lines[0]);
                    return false;
                }

                if (lines.Length > 1)
                {
                    errorText = String.Format("Unexpected second line in log file: '{0}'", lines[1]);
                    return false;
                }

                success = true;
                return true;
            }
            catch (Exception ex)
            {
                errorText = String.Format("Exception: {0}", ex.Message);
                return false;
            }
            finally
            {
                // Runs after the try's return value is fixed, so it only chooses between deleting
                // the log and reporting the error. The log is kept on failure.
                if (success)
                {
                    try
                    {
                        File.Delete(logFile);
                    }
                    catch { }
                }
                else
                {
                    callback.HandleException(String.Format("Error {0}ting archive: {1}", isCreate ? "crea" : "extrac", errorText), new InvalidDataException());
                }
            }
        }
    }
}
