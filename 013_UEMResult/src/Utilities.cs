/*
 * Reports whether the process was started with a switch written as "/name" or "-name". Each whole
 * argument is compared ignoring case, so for "verbose", "/Verbose" matches but "/verbose:1" does
 * not.
 */
using System;

namespace UEMResult
{
   internal static class Utilities
   {
      public static bool ArgumentSpecified(string argument)
      {
         string slash = string.Format("/{0}", argument);
         string dash = string.Format("-{0}", argument);
         string[] cmdargs = Environment.GetCommandLineArgs();
         foreach (String animal in cmdargs)
         {
            if ((String.Compare(animal, slash, true) == 0) || (String.Compare(animal, dash, true) == 0))
            {
               return true;
            }
         }
         return false;
      }
   }
}
