/*
 * Zips and unzips folders through a native COM engine, then decides success by reading the log
 * file that the engine writes. Zip and UnZip both pass a log path to the engine and then hand it
 * to CheckLogForErrors, which returns the result. The integer the engine returns is not used. A
 * clean log is deleted. Any other outcome shows an error box and returns false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public partial class FlexZip
    {
        /// <summary>
        /// Dual COM interface that the native engine object exposes. Strings cross as BSTRs, and
        /// the compress flag crosses as a VARIANT_BOOL.
        /// </summary>
        [GuidAttribute("36F76774-CB9E-4ED0-8759-D3908DEEC7D4")]
        [InterfaceType(ComInterfaceType.InterfaceIsDual)]
        private interface IFlexProfilesEngine2
        {
            int Process(
                [In, MarshalAs(UnmanagedType.BStr)] string commandLine);

            int Zip(
                [In, MarshalAs(UnmanagedType.BStr)] string folder,
                [In, MarshalAs(UnmanagedType.BStr)] string archive,
                [In, MarshalAs(UnmanagedType.BStr)] string logFile,
                [In, MarshalAs(UnmanagedType.VariantBool)] bool compress);
            int UnZip(
                [In, MarshalAs(UnmanagedType.BStr)] string folder,
                [In, MarshalAs(UnmanagedType.BStr)] string archive,
                [In, MarshalAs(UnmanagedType.BStr)] string logFile);
        }

        private readonly IFlexProfilesEngine2 engine;

        public FlexZip()
        {
            // The engine object is reached only through the interface above. The cast leaves the
            // field null if the object does not expose it.
            engine = new NativeFlexComInterop() as IFlexProfilesEngine2;
        }

        public bool Zip(string folder, string archive, string logFile, bool compress)
        {
            engine.Zip(folder, archive, logFile, compress);
            // The caller's logFile must be a path the engine writes to, because success is read
            // from that file.
            return CheckLogForErrors(logFile);
        }

        public bool UnZip(string folder, string archive, string logFile)
        {
            engine.UnZip(folder, archive, logFile);
            return CheckLogForErrors(logFile);
        }

        /// <summary>
        /// A log counts as clean only if it has exactly one line and that line matches the start
        /// message. For example, "... [INFO ] Zipping folder 'C:\a' to archive 'C:\b.zip'" alone
        /// passes, while any extra line fails.
        /// </summary>
        private static bool CheckLogForErrors(string logFile)
        {
            bool bResult = false;
            string error = null;
            try
            {
                if (!File.Exists(logFile))
                {
                    error = "No log file found";
                    // The early returns still run the finally block with bResult false, so the
                    // error box appears for every failed check.
                    return false;
                }
                string[] logLines = File.ReadAllLines(logFile);
                if (logLines.Length == 0)
                {
                    error = "Log file empty";
                    return false;
                }
                if (!Regex.IsMatch(logLines[0], @".*\[INFO \] (Un)?Zipping (archive|folder) '.*' to (archive|folder) '.*'"))
                {
                    error = $"Unexpected first line in log file: '{logLines[0]}'";
                    return false;
                }
                if (logLines.Length > 1)
                {
                    error = $"Unexpected second line in log file: '{logLines[1]}'";
                    return false;
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                bResult = false;
                error = $"Exception '{ex.Message}'";
            }
            finally
            {
                if (bResult)
                {
                    try
                    {
                        // A clean log is removed. A failure to delete it is ignored and does not
                        // change the result.
                        File.Delete(logFile);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    MessageBox.Show($"Error (un)zipping:\n\n{error}", @"Error (un)zipping", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return bResult;
        }
    }
}
