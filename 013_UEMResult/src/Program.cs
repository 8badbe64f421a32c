/*
 * Builds the policy configuration and checks it in order: rewrite failures first, then validity,
 * then the log file name, then the flag folder. Only when every check passes does it hand the flag
 * folder to a Collector. The exit code is whatever Logger.ErrorCode holds at the end, so each
 * failed check reports itself by logging a numbered error.
 */
using System;
using System.IO;
using UEMResult.Configuration;

namespace UEMResult
{
   class Program
   {
      static int Main()
      {
         try
         {
            PolicyConfiguration configuration = new PolicyConfiguration();
            if (configuration.SyncRewriteFailed || configuration.HomeShareServerRewriteFailed)
            {
               // error code was already set when the error was logged.
            }
            else if (!configuration.IsValid)
            {
               Logger.LogError(15, "Invalid configuration");
            }
            else
            {
               String logFilename = configuration.LogFileName;
               if (String.IsNullOrEmpty(logFilename))
               {
                  Logger.LogError(16, "No log filename configured");
               }
               else
               {
                  // The flag folder is a "UEMResult" subfolder beside the configured log file,
                  // e.g. a log file of "D:\Logs\policy.log" gives "D:\Logs\UEMResult".
                  String flagFolder = Path.Combine(Path.GetDirectoryName(logFilename), "UEMResult");
                  if (!Directory.Exists(flagFolder))
                  {
                     Logger.LogError(17, "Flag folder does not exist");
                  }
                  else
                  {
                     Collector collector = new Collector();
                     collector.Collect(flagFolder);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // Any exception thrown during the checks or the collection ends the run with error 21,
            // and its message is logged.
            Logger.LogError(21, "An internal error occurred: {0}", ex.Message);
         }
         return Logger.ErrorCode;
      }
   }
}
