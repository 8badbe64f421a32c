/*
 * The constructor fills each list through Load under a fixed name, and Save writes the lists back
 * under the same three names. Renaming a store therefore means changing both places.
 */
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	/// <summary>
	/// File-system options. ExcludedPaths, FilteredFolders and FilteredFiles are loaded from the
	/// current user's option lists, seeded with the defaults when empty, as RegistryOptions does.
	/// </summary>
	public class FileSystemOptions
	{
		private List<string> _defaults = new List<string>
												{
													@"<AppData>\Microsoft*",
													@"<LocalAppData>\Microsoft*",
													@"<LocalAppData>\Temp*",
													@"<Cookies>*",
													@"<RecentFiles>*",
												};

		public bool Optimize = true;
		public int OptimizationLevel = 2;
		public bool Exclude = true;
		public bool Filter;
		public bool ShowUnSupportedFileAccess;
		public List<string> ExcludedPaths;
		public List<string> FilteredFolders;
		public List<string> FilteredFiles;

		public FileSystemOptions()
		{
			ExcludedPaths = Load("FileSystemExclusions", _defaults);
			FilteredFolders = Load("FileSystemFilteredFolders", new List<string> { "Cache", "Temp" });
			FilteredFiles = Load("FileSystemFilteredFiles", new List<string> { "*.log", "*.tmp" });
		}

		/// <summary>
		/// When the stored array is empty, the defaults are written and then read back, so the
		/// result is what the store now holds. Any exception instead yields a fresh copy of
		/// defaults, so the caller never shares the defaults list itself.
		/// </summary>
		private static List<string> Load(string name, List<string> defaults)
		{
			try
			{
				List<string> values = Utilities.LoadArrayValues(name);
				if (values.Count == 0)
				{
					Utilities.WriteArrayValues(name, defaults);
					values = Utilities.LoadArrayValues(name);
				}
				return values;
			}
			catch
			{
				return new List<string>(defaults);
			}
		}

		public void Save()
		{
			Utilities.WriteArrayValues("FileSystemExclusions", ExcludedPaths);
			Utilities.WriteArrayValues("FileSystemFilteredFolders", FilteredFolders);
			Utilities.WriteArrayValues("FileSystemFilteredFiles", FilteredFiles);
		}

		/// <summary>
		/// Returns this instance's own list, not a copy. Changes made through it stay visible to
		/// later readers of the same instance.
		/// </summary>
		public List<string> DefaultExclusions
		{
			get { return _defaults; }
		}
	}
}
