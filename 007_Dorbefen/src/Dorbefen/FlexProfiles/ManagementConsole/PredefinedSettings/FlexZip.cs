/*
 * Zips and unzips folders through a COM engine, reached by casting a NativeFlexComInterop instance
 * to the dual interface below, and can also run a command line through it. Zip and UnZip call the
 * engine, ignore its return code and judge the outcome only from the log file it writes. The log
 * must hold exactly one matching info line: on success the log is deleted, otherwise an error
 * dialog is shown. The static Process creates its own engine for each call.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public partial class FlexZip
    {
        #region Unmanaged engine COM interface

        /// <summary>
        /// The "as" cast in the constructor and in Process yields null if the created object
        /// doesn't expose an interface with this GUID.
        /// </summary>
        [Guid( "36F76774-CB9E-4ED0-8759-D3908DEEC7D4" )]
        [InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual )]
        private interface IFlexProfilesEngine2
        {
            Int32 Process( [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String commandLine );

            Int32 Zip( [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String folder, [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String archive, [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String logFile, [MarshalAs( System.Runtime.InteropServices.UnmanagedType.VariantBool ), In] Boolean compress );

            Int32 UnZip( [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String folder, [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String archive, [MarshalAs( System.Runtime.InteropServices.UnmanagedType.BStr ), In] String logFile );
        }

        #endregion Unmanaged engine COM interface

        #region Instance vars

        readonly IFlexProfilesEngine2 engine;

        #endregion Instance vars

        #region Properties

        /// <summary>
        /// False when the cast failed; Zip and UnZip use engine without a null check, so callers
        /// should test this first.
        /// </summary>
        public Boolean CanZip
        {
            get
            {
                return engine != null;
            }
        }

        #endregion Properties

        #region Constructor

        public FlexZip()
        {
            engine = new NativeFlexComInterop() as IFlexProfilesEngine2;
        }

        #endregion Constructor

        #region Static convenience methods

        /// <summary>
        /// Returns true only if the engine exists and Process returns 0; the log file is not
        /// inspected here.
        /// </summary>
        public static Boolean Process( String iniLocation, String zipLocation, String logFile )
        {
            IFlexProfilesEngine2 engine = new NativeFlexComInterop() as IFlexProfilesEngine2;
            if( engine == null )
                return false;

            // For "a.ini", "b.zip" and "c.log" this gives: -i "a.ini" -s "b.zip" -b- -l DEBUG -f
            // "c.log" -C.
            var processCmd = String.Format( "-i \"{0}\" -s \"{1}\" -b- -l DEBUG -f \"{2}\" -C", iniLocation, zipLocation, logFile );
            if( engine.Process( processCmd ) != 0 )
                return false;

            return true;
        }

        #endregion Static convenience methods

        #region Instance methods

        public Boolean Zip( String folder, String archive, String logFile, Boolean compress )
        {
            // The engine's return value is discarded; the log alone decides success.
            engine.Zip( folder, archive, logFile, compress );

            return CheckLogForErrors( logFile );
        }

        public Boolean UnZip( String folder, String archive, String logFile )
        {
            engine.UnZip( folder, archive, logFile );

            return CheckLogForErrors( logFile );
        }

        #endregion Instance methods

        #region Checking errors

        static Boolean CheckLogForErrors( String logFile )
        {
            Boolean success = false;
            string message = null;
            try {
                if( !File.Exists( logFile ) ) {
                    message = "No log file found";
                    return false;
                }

                var lines = File.ReadAllLines( logFile );
                if( lines.Length == 0 ) {
                    message = "Log file empty";
                    return false;
                }

                // Matches, for example, "... [INFO ] Unzipping archive 'x.zip' to folder 'y'", in
                // either direction.
                if( !Regex.IsMatch( lines[ 0 ], @".*\[INFO \] (Un)?Zipping (archive|folder) '.*' to (archive|folder) '.*'" ) ) {
                    message = String.Format( "Unexpected first line in log file: '{0}'", lines[ 0 ] );
                    return false;
                }
                // Any further line, even a blank one, counts as failure.
                if( lines.Length > 1 ) {
                    message = String.Format( "Unexpected second line in log file: '{0}'", lines[ 1 ] );
                    return false;
                }

                success = true;

            } catch( Exception e ) {
                success = false;
                message = String.Format( "Exception '{0}'", e.Message );
            }
            finally {
                // The finally block also runs after each early return, so every failure reaches
                // the dialog with its message; the log is kept for inspection on failure.
                if( success ) {
                    try {
                        // Deletion errors are swallowed so a successful result is still returned.
                        File.Delete( logFile );
                    } catch {
                    }
                } else {
                    MessageBox.Show( String.Format( "Error (un)zipping:\n\n{0}", message ), "Error (un)zipping", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
            
            return success;
        }
        #endregion
    }
}
