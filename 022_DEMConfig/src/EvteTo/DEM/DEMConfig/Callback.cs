/*
 * Bundles two delegates so that progress and error reporting can be passed as one object through
 * every profile operation. ReportProgress returns the delegate's boolean, and some callers stop
 * work when it is false.
 */
using System;

namespace EvteTo.DEM.DEMConfig
{
    public class Callback
    {
        private Func<string, bool> reportProgress;
        private Action<string, Exception> handleException;

        public Callback(Func<string, bool> reportProgress, Action<string, Exception> handleException)
        {
            this.reportProgress = reportProgress;
            this.handleException = handleException;
        }

        /// <summary>
        /// Only some callers use the result: Utils.CopyFolder and the &amp;&amp; chain in
        /// ProfileCreator stop on false, while IfExists' move and copy-file methods ignore it.
        /// </summary>
        public bool ReportProgress(string progress)
        {
            return reportProgress(progress);
        }

        public void HandleException(string message, Exception ex)
        {
            handleException(message, ex);
        }
    }
}
