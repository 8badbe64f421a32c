namespace ApplicationProfiler.Model
{
    /// <summary>
    /// The application a session starts: executable, arguments, start folder and, once started, its
    /// process id.
    /// </summary>
    public class AnalyzedApplication
    {
        public string PathToExecutable;
        public string CommandLineArguments = "";
        public string WorkingDirectory = "";
        public int Pid;
        public bool IsAppV_5;
        public string AppV_5_GUID = "";
        public string AppV_5_Name = "";
        public string AppV_5_Version = "";
        public bool IsSymantecPackage;

        public static AnalyzedApplication Construct(string pathToExecutable, string commandLineArguments, string workingDirectory)
        {
            AnalyzedApplication app = new AnalyzedApplication();
            app.PathToExecutable = pathToExecutable;
            app.CommandLineArguments = commandLineArguments ?? "";
            app.WorkingDirectory = workingDirectory ?? "";
            return app;
        }

        public static AnalyzedApplication ConstructFromRecentApp(RecentApp recentApp)
        {
            return Construct(recentApp.FullName, recentApp.CommandLineArguments, recentApp.StartIn);
        }
    }

    /// <summary>
    /// Holds the document the forms share.
    /// </summary>
    public class Depot
    {
        public Document Document { get; set; }
    }

    /// <summary>
    /// How the session ended, filled in when the results are collected.
    /// </summary>
    public class ProfilingStatistics
    {
        public bool WasAutomated;
        public ProfilingFinishedAs MainProcessFinishedAs;
        public int TotalChildren;
        public int TerminatedChildren;

        /// <summary>
        /// The warning written into the config file; empty when the main process ended by itself.
        /// </summary>
        public string FinishedAsStr
        {
            get
            {
                switch (MainProcessFinishedAs)
                {
                    case ProfilingFinishedAs.ProcessClosedAutomatically:
                        return "The analyzed process was closed automatically.";
                    case ProfilingFinishedAs.ProcessKilledAfterTimeout:
                        return "WARNING: the analyzed process was terminated after a timeout; some settings may be missing.";
                    default:
                        return "";
                }
            }
        }
    }
}
