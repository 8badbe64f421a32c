namespace Dorbefen.FlexProfiles.Support;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security;
using System.Threading;
using System.Xml;
using System.Windows.Forms;

internal static class Program
{
	private const int ERROR_FILE_NOT_FOUND = 2;
	private const int ERROR_PATH_NOT_FOUND = 3;
	private const int ERROR_ACCESS_DENIED = 5;
	private const int ERROR_BAD_CONFIGURATION = 1610;
	private const int E_INVALIDARG = unchecked((int)0x80000003);
	private const int E_FAIL = unchecked((int)0x80000008);

	private const int COPYRIGHT_YEAR = 2026;

	private const string MARKER_ENVIRONMENT_VARIABLE = "DEM-QE-ExitWithCopyrightYear";

	[STAThread]
	[LoaderOptimization(LoaderOptimization.MultiDomain)]
	private static void Main()
	{
		// Any non-empty value triggers this, before any window or handler is set up.
		if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(MARKER_ENVIRONMENT_VARIABLE)))
		{
			Environment.ExitCode = COPYRIGHT_YEAR;
			return;
		}

		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);

		AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
		// Must run before MainForm is created, because the mode cannot be changed once controls
		// exist; CatchException sends UI-thread exceptions to ThreadException instead of ending
		// the process.
		Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
		Application.ThreadException += OnApplicationThreadException;

		using (var context = new ApplicationContext(new MainForm()))
		{
			Application.Run(context);
		}
	}

	private static void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		ReportErrorAndExit(e.ExceptionObject);
	}

	private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
	{
		ReportErrorAndExit(e.Exception);
	}

	private static void ReportErrorAndExit(object error)
	{
		// Types not listed below, and non-Exception objects, keep E_FAIL and the generic message.
		int exitCode = E_FAIL;

		try
		{
			string message = $"The application encountered an unrecoverable error and will now exit.";

			// UnwindException lists the exception followed by each InnerException in turn; the
			// type tests run on the element taken from that sequence.
			var error2 = EnumerableExtensions.LastOrDefault(UnwindException(error));
			if (error2 is ArgumentException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = E_INVALIDARG;
			}
			else if (error2 is ConfigurationErrorsException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = ERROR_BAD_CONFIGURATION;
			}
			else if (error2 is DirectoryNotFoundException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = ERROR_PATH_NOT_FOUND;
			}
			else if (error2 is FileNotFoundException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = ERROR_FILE_NOT_FOUND;
			}
			else if (error2 is InvalidOperationException)
			{
				// Unlike the other branches, this replaces the generic sentence, so only the
				// exception's own text is shown.
				message = $"{error2.Message}";
				exitCode = E_INVALIDARG;
			}
			else if (error2 is SecurityException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = ERROR_ACCESS_DENIED;
			}
			else if (error2 is UriFormatException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = E_INVALIDARG;
			}
			else if (error2 is XmlException)
			{
				message += Environment.NewLine + error2.Message;
				exitCode = E_INVALIDARG;
			}

			MessageBox.Show(message, "Renvivan Dynamic Environment Manager Helpdesk Support Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		catch
		{
			// Prevent System.Configuration.ConfigurationErrorsException from squelching the true error.
		}
		finally
		{
			// Runs even if building or showing the message fails, so the process always ends with
			// the chosen code.
			Environment.Exit(exitCode);
		}
	}

	private static IEnumerable<Exception> UnwindException(object exception)
	{
		var error = exception as Exception;
		if (error == null)
		{
			// A non-Exception object, which the AppDomain event can carry, gives an empty
			// sequence.
			yield break;
		}

		while (error != null)
		{
			yield return error;
			error = error.InnerException;
		}
	}
}
