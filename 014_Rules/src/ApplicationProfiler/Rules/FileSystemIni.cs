/*
 * Holds the profiler's file system rule lists and single file access events. FileSystemIni takes
 * seven caller-supplied path lists, sorts each non-null one in place and exposes them through
 * read-only properties, together with a flag that is set only when nothing was kept.
 * FileSystemEvent is a plain record of a process id and two forms of one path, filled in by its
 * Construct factory.
 */
using System;
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	public class FileSystemIni
	{	
		private bool _entriesAutoExcluded;

		private List<string> _trees = new List<string>();
		private List<string> _folders = new List<string>();
		private List<string> _files = new List<string>();
		private List<string> _filteredFolders = new List<string>();
		private List<string> _filteredFiles = new List<string>();

		private List<string> _otherFolders = new List<string>();
		private List<string> _otherFiles = new List<string>();

		//
		// FileSystemIni
		//

		public FileSystemIni(
			List<string> trees,
			List<string> folders,
			List<string> files,
			List<string> filteredFolders,
			List<string> filteredFiles,
			List<string> otherFolders,
			List<string> otherFiles,
			bool someEntriesAutoExcluded)
		{
			// The lists are stored by reference, not copied, so the Sort calls below also reorder
			// the caller's own lists.
			_trees = trees;
			_folders = folders;
			_files = files;
			_filteredFolders = filteredFolders;
			_filteredFiles = filteredFiles;
			_otherFolders = otherFolders;
			_otherFiles = otherFiles;

			// The flag is true only when the caller reports auto exclusion and the tree, folder
			// and file lists are all empty; for example, a true argument with one folder left
			// gives false.
			_entriesAutoExcluded = false;
			if (someEntriesAutoExcluded && _folders.Count == 0 && _files.Count == 0 && _trees.Count == 0)
				_entriesAutoExcluded = true;

			// Each sort is skipped for a null list and uses the default string comparer.
			if (_trees != null)
				_trees.Sort();

			if (_folders != null)
				_folders.Sort();

			if (_files != null)
				_files.Sort();

			if (_filteredFolders != null)
				_filteredFolders.Sort();

			if (_filteredFiles != null)
				_filteredFiles.Sort();

			if (_otherFolders != null)
				_otherFolders.Sort();

			if (_otherFiles != null)
				_otherFiles.Sort();
		}

		//
		// Properties
		//

		public bool EntriesAutoExcluded
		{
			get { return _entriesAutoExcluded; }
		}

		/// <summary>
		/// Each property hands back the stored list instance, so a caller's changes show up in this
		/// object.
		/// </summary>
		public List<string> FolderTrees
		{
			get { return _trees; }
		}

		public List<string> Folders
		{
			get { return _folders; }
		}

		public List<string> Files
		{
			get { return _files; }
		}

		public List<string> FilteredFolders
		{
			get { return _filteredFolders; }
		}

		public List<string> FilteredFiles
		{
			get { return _filteredFiles; }
		}

		public List<string> OtherFolders
		{
			get { return _otherFolders; }
		}

		public List<string> OtherFiles
		{
			get { return _otherFiles; }
		}
	}

	public class FileSystemEvent
	{
		int _pid;
		string _nativePath;
		string _win32Path;

		public int ProcessId { get { return _pid; } set { _pid = value; } }
		public string NativePath { get { return _nativePath; } set { _nativePath = value; } }
		public string Win32Path { get { return _win32Path; } set { _win32Path = value; } }

		/// <summary>
		/// Builds an event in one call; the setters store each argument unchanged.
		/// </summary>
		public static FileSystemEvent Construct(int pid, string nativePath, string win32Path)
		{
			FileSystemEvent fileSystemEvent = new FileSystemEvent();

			fileSystemEvent.ProcessId = pid;
			fileSystemEvent.NativePath = nativePath;
			fileSystemEvent.Win32Path = win32Path;

			return fileSystemEvent;
		}
	}
}
