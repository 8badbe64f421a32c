/*
 * Bridges to a native COM engine that zips and unzips folders, and, where the same object offers a
 * second interface, validates serials, hashes files and lists publishers. EncodedTextFile is
 * separate: it reads a text file and writes it back in the encoding found on reading. The static
 * constructor creates the COM object once and casts it to both interfaces, and CanZip and
 * SupportsIFlexProfilesUem report which casts succeeded. Zip and UnZip judge success from the
 * engine's log file rather than its return code, deleting the log on success and showing a message
 * box otherwise.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public class EncodedTextFile
{
	private readonly System.Text.Encoding detectedEncoding;
	private readonly string fileName;

	public EncodedTextFile(string fileName)
	{
		this.fileName = fileName;
		// Passing true lets the reader switch from Encoding.Default to an encoding shown by a byte
		// order mark; CurrentEncoding is read only after ReadToEnd because detection happens on
		// the first read.
		using (var reader = new StreamReader(fileName, System.Text.Encoding.Default, true))
		{
			this.Contents = reader.ReadToEnd();
			this.detectedEncoding = reader.CurrentEncoding;
		}
	}

	public string Contents { get; set; }

	public void Save()
	{
		this.SaveAs(this.fileName);
	}

	public void SaveAs(string fileName)
	{
		File.WriteAllText(fileName, this.Contents, this.detectedEncoding);
	}
}

public static partial class FlexZip
{
	[ComImport]
	[Guid("36F76774-CB9E-4ED0-8759-D3908DEEC7D4")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	private interface IFlexProfilesEngine2
	{
		[return: MarshalAs(UnmanagedType.I4)]
		int Process([In, MarshalAs(UnmanagedType.BStr)] string commandLine);

		[return: MarshalAs(UnmanagedType.I4)]
		int Zip([In, MarshalAs(UnmanagedType.BStr)] string folder, [In, MarshalAs(UnmanagedType.BStr)] string archive, [In, MarshalAs(UnmanagedType.BStr)] string logFile, [In, MarshalAs(UnmanagedType.VariantBool)] bool compress);

		[return: MarshalAs(UnmanagedType.I4)]
		int UnZip([In, MarshalAs(UnmanagedType.BStr)] string folder, [In, MarshalAs(UnmanagedType.BStr)] string archive, [In, MarshalAs(UnmanagedType.BStr)] string logFile);
	}

	[ComImport]
	[Guid("D9F86884-251B-456B-826F-72F6C7546270")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	private interface IFlexProfilesUem
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string ValidateSerial([In, MarshalAs(UnmanagedType.BStr)] string serial);

		[return: MarshalAs(UnmanagedType.BStr)]
		string HashFile([In, MarshalAs(UnmanagedType.BStr)] string fileName);

		void GetPublishers([In, MarshalAs(UnmanagedType.BStr)] string fileName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] publishers);
	}

	private static readonly IFlexProfilesEngine2 engine;
	private static readonly IFlexProfilesUem uemEngine;

	static FlexZip()
	{
		try
		{
			// A failed creation is swallowed, and the 'as' cast gives null when the interface is
			// absent, so engine stays null and CanZip is false; uemEngine then queries the same
			// object.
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
	/// Callers must check SupportsIFlexProfilesUem first, since these three methods call uemEngine
	/// without a null check.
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
		string[] result;
		uemEngine.GetPublishers(fileName, out result);
		return result;
	}

	public static bool Zip(string folder, string archive, string logFile, bool compress)
	{
		engine.Zip(folder, archive, logFile, compress);
		return CheckLogForErrors(logFile);
	}

	public static bool UnZip(string folder, string archive, string logFile)
	{
		engine.UnZip(folder, archive, logFile);
		return CheckLogForErrors(logFile);
	}

	private static bool CheckLogForErrors(string logFile)
	{
		var result = false;
		string message = null;

		try
		{
			if (!File.Exists(logFile))
			{
				message = "No log file found";
				return result;
			}

			var lines = File.ReadAllLines(logFile);
			if (lines.Length == 0)
			{
				message = "Log file empty";
				return result;
			}

			// The pattern is not anchored, so a prefix such as a timestamp is accepted; "[INFO ]
			// Unzipping archive 'a.zip' to folder 'p'" passes.
			if (!Regex.IsMatch(lines[0], @".*\[INFO \] (Un)?Zipping (archive|folder) '.*' to (archive|folder) '.*'"))
			{
				message = $"Unexpected first line in log file: '{lines[0]}'";
				return result;
			}

			// Any second line, even a blank one, fails the check, so a good run leaves exactly one
			// line.
			if (lines.Length > 1)
			{
				message = $"Unexpected second line in log file: '{lines[1]}'";
				return result;
			}

			result = true;
		}
		catch (Exception error)
		{
			result = false;
			message = $"Exception '{error.Message}'";
		}
		finally
		{
			// Every early return above leaves result false, so the finally shows the reason set
			// there.
			if (result)
			{
				try
				{
					// A log that cannot be deleted is ignored and success is still reported.
					File.Delete(logFile);
				}
				catch
				{
				}
			}
			else
			{
				MessageBox.Show($"Error (un)zipping:\n\n{message}", "Error (un)zipping", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		return result;
	}
}
