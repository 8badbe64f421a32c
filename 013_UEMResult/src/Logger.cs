using System;
using System.Globalization;

namespace UEMResult
{
   internal static class Logger
   {
      /// <summary>
      /// The code of the last error logged, 0 when none; Program returns it as the exit code.
      /// </summary>
      public static int ErrorCode { get; private set; }

      /// <summary>
      /// Writes the error to standard error and keeps its code.
      /// </summary>
      public static void LogError(int code, String format, params object[] args)
      {
         ErrorCode = code;
         Console.Error.WriteLine("Error {0}: {1}", code, string.Format(CultureInfo.CurrentCulture, format, args));
      }
   }
}
