using System;

namespace ApplicationProfiler.Console
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The session monitor is a host part the session expects to be running.
            ApplicationProfiler.Monitor.SessionMonitor.Start();
            new ProfilerApplication(args).Run();
        }
    }
}
