/*
 * Plain data holders for process profiling. ProcessIni and ProcessOptions carry the analyzed
 * process and its flags as public fields, and ProcessEvent records one process creation or exit
 * with its parent id, filled in by Construct. Most string fields start empty rather than null.
 */
using System.Collections.Generic;

namespace ApplicationProfiler.Rules
{
	public class ProcessIni
	{
		public ProcessIni()
		{
		}

		/// <summary>
		/// Unlike the other string fields, this one stays null until it is assigned.
		/// </summary>
		public string AnalyzedProcess;
        public bool AnalyzedProcessIsAppVBootstrapProcess;
		public bool AnalyzedProcessIsAppV5;
		public string AnalyzedProcessIsAppV5_GUID = "";
		public string AnalyzedProcessIsAppV5_Name = "";
        public bool AnalyzedProcessIsSymatecPackage;
		public bool UnattendedRun;
		public string ProcessExitWarning = "";
		public string AdditionalText = "";

		/// <summary>
		/// Starts as an empty list, so callers can add to it without a null check.
		/// </summary>
		public List<string> ChildProcesses = new List<string>();
	}

    public class ProcessOptions
	{
		public string AnalyzedProcess;
		public int AnalyzedProcessPid;
		public bool ShowOnlyDistinctProcesses;
		public bool IsAppVBootstrapProcess;
		public bool IsAppV5;
		public string AnalyzedProcessIsAppV5_GUID = "";
		public string AnalyzedProcessIsAppV5_Name = "";
        public bool IsSymantecPackage;
		public bool UnattendedRun;
		public string ProcessExitWarning = "";
		public string AdditionalText = "";
	}

	public class ProcessEvent
	{
		int _pid;
		int _pidParent;
		bool _created;
		/// <summary>
		/// Both paths default to empty strings, so Path and PathFull read as "" until they are set.
		/// </summary>
		private string _path = "";
		private string _pathFull = "";

		public int ProcessId { get { return _pid; } set { _pid = value; } }
		public int ParentProcessId { get { return _pidParent; } set { _pidParent = value; } }
		public bool Created { get { return _created; } set { _created = value; } }
		public string Path { get { return _path; } set { _path = value; } }
		public string PathFull { get { return _pathFull; } set { _pathFull = value; } }

		/// <summary>
		/// Copies each argument into the matching property and returns the new event.
		/// </summary>
		public static ProcessEvent Construct(int pid, int pidParent, bool created, string path, string pathFull)
		{
			ProcessEvent processEvent = new ProcessEvent();

			processEvent.ProcessId = pid;
			processEvent.ParentProcessId = pidParent;
			processEvent.Created = created;
			processEvent.Path = path;
			processEvent.PathFull = pathFull;

			return processEvent;
		}
	}
}
