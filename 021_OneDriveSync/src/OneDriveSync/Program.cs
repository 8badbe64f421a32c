/*
 * Runs one sync action chosen by the first argument and reports the result through the exit code:
 * 100 on success, and 200 when the arguments are rejected, an exception escapes, or a download
 * returns false. With no arguments, nothing runs.
 */
using System;
using System.Threading.Tasks;

namespace OneDriveSync
{
	internal class Program
	{
		/// <summary>
		/// RunAsync sets this when a download returns false, and Main reads it after the wait.
		/// </summary>
		static bool needRetry = false;

		static void Main(string[] args)
		{
			if (args.Length >= 1)
			{
				// Only the three single-file switches may take a second argument, which is the
				// path passed on.
				if ((args.Length >= 2) && (args[0] != "-UploadLogFile") && (args[0] != "-UploadArchiveFile") && (args[0] != "-DownloadFile"))
				{
					Environment.Exit(200);
				}

				try
				{
					RunAsync(args).Wait();
					if (needRetry)
					{
						Environment.Exit(200);
					}
					else
					{
						// Setting ExitCode lets Main return normally. A switch that matches no
						// branch also ends here with 100.
						Environment.ExitCode = 100;
					}
				}
				catch (Exception)
				{
					Environment.Exit(200);
				}
			}
		}

		async static Task RunAsync(string[] args)
		{
			if (args[0] == "-Download")
			{
				Download download = new Download();
				if (!await download.DownloadAll())
				{
					needRetry = true;
				}
			}
			else if (args[0] == "-UploadLogFiles")
			{
				Upload upload = new Upload(string.Empty, true);
				await upload.UploadAll();
			}
			else if (args[0] == "-UploadArchiveFiles")
			{
				Upload upload = new Upload(string.Empty, false);
				await upload.UploadAll();
			}
			else if (args[0] == "-UploadLogFile")
			{
				Upload upload = new Upload(args[1], true);
				await upload.UploadFile();
			}
			else if (args[0] == "-UploadArchiveFile")
			{
				Upload upload = new Upload(args[1], false);
				await upload.UploadFile();
			}
			else if (args[0] == "-DownloadFile")
			{
				Download download = new Download();
				if (!await download.DownloadFile(args[1]))
				{
					needRetry = true;
				}
			}
		}
	}
}
