/*
 * Starts the Windows Forms support tool and routes every unhandled exception into a single
 * reporting path. Main configures rendering, attaches both exception handlers, then runs MainForm
 * inside an ApplicationContext. ReportErrorAndExit picks a message and an exit code from the
 * innermost exception, shows them, and ends the process.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace Dorbefen.FlexProfiles.Support
{
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    static class Program
    {
        [STAThread]
		[LoaderOptimization(LoaderOptimization.MultiDomain)]
        static void Main()
        {
            //
            // Handle a test case
            // 

            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEM-QE-ExitWithCopyrightYear")))
            {
                Environment.ExitCode = 2025;
                return; // (Environment.ExitCode must be 32 bit)
            }

            //
            // Configure WinForms
            // 

			Application.EnableVisualStyles();
			// This must run before any window is created, which is why it comes ahead of creating
			// MainForm.
			Application.SetCompatibleTextRenderingDefault(false);

            //
            // Attach exception handlers
            // 

            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnAppDomainUnhandledException);
            // CatchException sends exceptions on the UI thread to ThreadException instead of to
            // the AppDomain handler. It has to be set before any control is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnApplicationThreadException);

            //
            // Run the applciation
            //

            using (ApplicationContext context = new ApplicationContext(new MainForm()))
			    Application.Run(context);
        }

        private static void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ReportErrorAndExit(e.ExceptionObject);
        }

        private static void OnApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ReportErrorAndExit(e.Exception);
        }

        /// <summary>
        /// The exit code starts at the generic default and is replaced according to the type of the
        /// innermost exception. For example, a wrapper around a FileNotFoundException yields code 2
        /// and the file message. Subclasses follow their base type: an ArgumentNullException
        /// reaches the ArgumentException branch.
        /// </summary>
        private static void ReportErrorAndExit(object error)
        {
            int exitCode = unchecked((int)0x80000008);

            try
            {
                string message = string.Format("The application encountered an unrecoverable error and will now exit.");

                // The result is null when error is not an Exception. In that case no branch
                // matches, so the plain message and the default code are used.
                Exception exception = UnwindException(error).LastOrDefault();
                if (exception is ArgumentException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = unchecked((int)0x80000003);
                }
                else if (exception is ConfigurationErrorsException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = (int)0x0000064A; // The configuration data for this product is corrupt.
                }
                else if (exception is DirectoryNotFoundException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = (int)0x00000003; // The system cannot find the path specified.
                }
                else if (exception is FileNotFoundException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = (int)0x00000002; // The system cannot find the file specified.
                }
                else if (exception is InvalidOperationException)
                {
                    // InvalidOperationException replaces the message instead of appending to it.
                    // XmlSettingsLocator throws this type with text that is already written for
                    // the user.
                    message = exception.Message;
                    exitCode = unchecked((int)0x80000003);
                }
                else if (exception is System.Security.SecurityException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = (int)0x00000005; // Access is denied.
                }
                else if (exception is UriFormatException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = unchecked((int)0x80000003);
                }
                else if (exception is XmlException)
                {
                    message += Environment.NewLine + exception.Message;
                    exitCode = unchecked((int)0x80000003);
                }

                MessageBox.Show(message, "Renvivan Dynamic Environment Manager Helpdesk Support Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
            }
            finally
            {
                // Runs on every path and ends the process with the chosen code, so neither handler
                // ever returns to the failing code.
                Environment.Exit(exitCode);
            }
        }

        /// <summary>
        /// Yields the exception chain from outermost to innermost by following InnerException. It
        /// yields nothing when the object is not an Exception.
        /// </summary>
        private static IEnumerable<Exception> UnwindException(object exception)
        {
            if (exception is Exception)
            {
                Exception value = exception as Exception;
                while (value != null)
                {
                    yield return value;
                    value = value.InnerException;
                }
            }
        }
    }
}
