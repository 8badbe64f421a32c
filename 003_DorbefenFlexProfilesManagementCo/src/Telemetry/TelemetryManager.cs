using System;
using System.Diagnostics;
using System.Threading;

namespace Dorbefen.FlexProfiles.ManagementConsole.Telemetry
{
    /// <summary>
    /// Counts what the user creates, reads, updates and deletes, and puts it together with the
    /// usage of the configuration share into a usage report. No telemetry service is here: the
    /// report only goes to the trace listeners of this process, nothing is sent anywhere.
    /// </summary>
    public class TelemetryManager
    {
        private int creates, reads, updates, deletes;
        private string lastConfigShareId;

        public void TrackCreate() { Interlocked.Increment(ref creates); }
        public void TrackRead() { Interlocked.Increment(ref reads); }
        public void TrackUpdate() { Interlocked.Increment(ref updates); }
        public void TrackDelete() { Interlocked.Increment(ref deletes); }

        /// <summary>
        /// Reports the counts since the last report (which are then reset) and the state of the
        /// share. Called at start, on a share switch, weekly (periodic) and at exit.
        /// </summary>
        public void Process(Settings settings, string configShareId, DateTime sessionStartTime, int policyState, bool periodic)
        {
            lastConfigShareId = configShareId;
            bool office2013, office2016;
            bool easyStart = UsageInfoHelper.IsEasyStartConfigured(settings.GeneralPath, out office2013, out office2016);
            Trace.WriteLine(string.Format(
                "Usage report for config share {0}{1}: session started {2:u}, created {3}, read {4}, updated {5}, deleted {6}, " +
                "lockdown policy state {7}, Easy Start {8} (Office 2013: {9}, Office 2016/2019/365: {10}), Helpdesk Support Tool configured {11}, license {12}.",
                configShareId, periodic ? " (periodic)" : string.Empty, sessionStartTime,
                Interlocked.Exchange(ref creates, 0), Interlocked.Exchange(ref reads, 0), Interlocked.Exchange(ref updates, 0), Interlocked.Exchange(ref deletes, 0),
                policyState, easyStart, office2013, office2016,
                UsageInfoHelper.IsHelpDeskToolConfigured(settings.RootPath), UsageInfoHelper.GetLicenseType(settings.GeneralPath)));
        }

        /// <summary>
        /// Reports the counts that are left at exit.
        /// </summary>
        public void ProcessOnExit()
        {
            Trace.WriteLine(string.Format("Usage report for config share {0} at exit: created {1}, read {2}, updated {3}, deleted {4}.",
                lastConfigShareId, creates, reads, updates, deletes));
        }
    }
}
