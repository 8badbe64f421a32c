/*
 * Stores string lists in the current user's registry and splits backslash-separated paths.
 * WriteArrayValues deletes a named subkey under a fixed options path and rewrites it with one
 * value per non-blank entry, named Item0, Item1 and so on; LoadArrayValues reads those values
 * back. The remaining helpers cut, count and join path segments.
 */
using System;
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	public class Utilities
	{
		public static List<string> LoadArrayValues(string subKeyName)
		{
			List<string> sa = new List<string>();
			try
			{
				const string REGISTRY_PATH = @"SOFTWARE\Dorbefen\Application Profiler\2.0\Profiling\Options";

				using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey($@"{REGISTRY_PATH}\{subKeyName}"))
				{
					if (subKey != null)
					{
						string[] subKeyValueNames = subKey.GetValueNames();
						foreach(string valueName in subKeyValueNames)
						{
							// Any exception ends reading and returns the entries gathered so far;
							// empty values are skipped.
							string value = subKey.GetValue(valueName).ToString();
							if (value.Length > 0)
								sa.Add(value);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return sa;
		}

		public static void WriteArrayValues(string subKeyName, List<string> values)
		{
			const string REGISTRY_PATH = @"SOFTWARE\Dorbefen\Application Profiler\2.0\Profiling\Options";

			using (Microsoft.Win32.RegistryKey optionsRegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(REGISTRY_PATH))
			{
				if (optionsRegistryKey != null)
				{
					try
					{
						// Removing the whole subkey first keeps no stale ItemN values from a
						// longer earlier list; a failed delete, such as a missing subkey, is
						// ignored.
						optionsRegistryKey.DeleteSubKeyTree(subKeyName);
					}
					catch (Exception)
					{
					}
				}
			}

			using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey($@"{REGISTRY_PATH}\{subKeyName}"))
			{
				int index = 0;
				foreach (string line in values)
				{
					string value = line.Trim();
					if (value.Length == 0)
						continue;
					// The index advances only for kept entries, so names stay contiguous: a,
					// blank, b gives Item0=a and Item1=b.
					string itemName = $"Item{index++}";

					subKey.SetValue(itemName, value);
				}
			}
		}

		public static int GetPathLevel(string s)
		{
			// Counts segments: "HKCU\Software\X" gives 3, and a trailing backslash adds an empty
			// one, so "A\" gives 2.
			string[] a = s.Split(new char[] { '\\' });
			return a.Length;
		}

		public static string GetFolder(string s)
		{
			// "A\B\C" gives "A\B"; input with no backslash is returned unchanged.
			int i = s.LastIndexOf('\\');
			if (-1 == i)
				return s;

			return s.Substring(0, i);
		}

		public static string GetFolderPathUpToLevel(string s, int level)
		{
			string folderPath = "";
			string[] a = s.Split(new char[] { '\\' });

			// Joins the first level segments: ("A\B\C", 2) gives "A\B"; a level of 0 or less gives
			// "".
			for (int i = 0, j = 1; i < a.Length && j <= level; i++, j++)
			{
				if (1 != j)
				{
					folderPath += "\\";
				}

				folderPath += a[i];
			}

			return folderPath;
		}

		public static string ConcatenateKeyAndValue(string path1, string path2)
		{
			string s;
			// Drops one trailing backslash before joining, so ("A\", "v") and ("A", "v") both give
			// "A\v".
			if (path1.EndsWith(@"\"))
				s = path1.Substring(0, path1.Length - 1);
			else
				s = path1;

			s += @"\";

			s += path2;

			return s;
		}
	}
}
