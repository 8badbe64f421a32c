/*
 * Wraps a native COM engine for zipping and unzipping folders, and for serial, file-hash and
 * publisher queries when a second interface is present. The static constructor obtains both
 * interfaces once and keeps null for any it cannot get, which CanZip and SupportsIFlexProfilesUem
 * then report. Zip and UnZip ignore the engine's integer result and judge success only from the
 * log file they passed in, through CheckLogForErrors. That check deletes a good log and shows an
 * error dialog for any other outcome.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public static partial class FlexZip
    {
        [Guid("36F76774-CB9E-4ED0-8759-D3908DEEC7D4"),
         InterfaceType(ComInterfaceType.InterfaceIsDual)]
        private interface IFlexProfilesEngine2
        {
            [return: MarshalAs(UnmanagedType.I4)]
            int Process(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string commandLine);
            
            [return: MarshalAs(UnmanagedType.I4)]
            int Zip(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string folder,
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string archive,
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string logFile,
                [In]
                [MarshalAs(UnmanagedType.VariantBool)]
                bool compress);

            [return: MarshalAs(UnmanagedType.I4)]
            int UnZip(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string folder,
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string archive,
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string logFile);
        }

        [Guid("D9F86884-251B-456B-826F-72F6C7546270"),
         InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IFlexProfilesUem
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            string ValidateSerial(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string serial);

            [return: MarshalAs(UnmanagedType.BStr)]
            string HashFile(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string fileName);

            void GetPublishers(
                [In]
                [MarshalAs(UnmanagedType.BStr)]
                string fileName,
                [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
                out string[] publishers);
        }

        /// <summary>
        /// Null if the constructor's cast or creation failed; every zip call goes through it
        /// without a further null check.
        /// </summary>
        private static readonly IFlexProfilesEngine2 engine;
        /// <summary>
        /// Obtained by casting the same COM object as engine, so it is null whenever engine is null
        /// or the object lacks this interface.
        /// </summary>
        private static readonly IFlexProfilesUem uemEngine;

        static FlexZip()
        {
            // Any exception from creating or casting the COM object is swallowed, leaving the
            // fields null instead of failing type initialization.
            try
            {
                engine = new NativeFlexComInterop() as IFlexProfilesEngine2;
                uemEngine = engine as IFlexProfilesUem;
            }
            catch
            {
            }
        }

        public static bool CanZip
        {
            get
            {
                return engine != null;
            }
        }

        public static bool SupportsIFlexProfilesUem
        {
            get
            {
                return uemEngine != null;
            }
        }

        /// <summary>
        /// Passes straight through to the second interface, with no check of
        /// SupportsIFlexProfilesUem here.
        /// </summary>
        public static string ValidateSerial(string serial)
        {
            return uemEngine.ValidateSerial(serial);
        }

        public static string HashFile(string fileName)
        {
            return uemEngine.HashFile(fileName);
        }

        public static string[] GetPublishers(string fileName)
        {
            string[] publishers;

            uemEngine.GetPublishers(fileName, out publishers);

            return publishers;
        }

        public static bool Zip(string folder, string archive, string logFile, bool compress)
        {
            // The engine's return code is discarded; the log file written by the engine decides
            // the result.
            engine.Zip(folder, archive, logFile, compress);

            return CheckLogForErrors(logFile);
        }

        public static bool UnZip(string folder, string archive, string logFile)
        {
            engine.UnZip(folder, archive, logFile);

            return CheckLogForErrors(logFile);
        }

        /// <summary>
        /// Succeeds only when the log has exactly one line and it matches the start message, e.g.
        /// "... [INFO ] Zipping folder 'C:\a' to archive 'C:\b.zip'". Any early return inside try
        /// still runs finally with logOk false, so each failure path shows the dialog with its own
        /// details text.
        /// </summary>
        private static bool CheckLogForErrors(string logFile)
        {
            bool logOk = false;
            string details = null;

            try
            {
                if (!File.Exists(logFile))
                {
                    details = "No log file found";

                    return false;
                }

                string[] lines = File.ReadAllLines(logFile);

                if (lines.Length == 0)
                {
                    details = "Log file empty";

                    return false;
                }

                if (!Regex.IsMatch(lines[0], @".*\[INFO \] (Un)?Zipping (archive|folder) '.*' to (archive|folder) '.*'"))
                {
                    details = string.Format("Unexpected first line in log file: '{0}'", lines[0]);

                    return false;
                }

                // A second line of any kind counts as failure, since the engine is expected to log
                // only the opening info line on success.
                if (lines.Length > 1)
                {
                    details = string.Format("Unexpected second line in log file: '{0}'", lines[1]);

                    return false;
                }

                logOk = true;
            }
            catch (Exception ex)
            {
                logOk = false;
                details = string.Format("Exception '{0}'", ex.Message);
            }
            finally
            {
                // A good log is deleted and delete errors are ignored; a bad log is kept on disk
                // and reported to the user in a modal message box.
                if (logOk)
                {
                    try
                    {
                        File.Delete(logFile);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    MessageBox.Show(
                        string.Format("Error (un)zipping:\n\n{0}", details),
                        "Error (un)zipping",
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                }
            }

            return logOk;
        }
    }
}
