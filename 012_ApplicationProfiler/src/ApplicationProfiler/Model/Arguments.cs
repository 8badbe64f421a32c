/*
 * Turns the argument array into typed fields in one left-to-right pass, and Validate checks the
 * numeric ranges as a separate later call. Flag switches set a nullable bool to true, value
 * switches consume the next argument, and /Parameters takes everything after it. An unknown
 * switch, a value switch with nothing after it, a word without a prefix, and a non-numeric number
 * each throw ApplicationProfilerArgumentOutOfRangeException. ResetAutomatedArguments empties the
 * fields of an unattended run and keeps Help, Reset and LoadProject.
 */
using System;
using System.Collections.Generic;

namespace ApplicationProfiler.Model
{
    /// <summary>
    /// The command line. Switches start with "/" or "-" and ignore case; the value switches take
    /// the next argument, and /Parameters takes all remaining arguments as the analyzed
    /// application's parameters.
    /// </summary>
    public class Arguments
    {
        /// <summary>
        /// Null means the switch was absent; the flag switches only ever set true.
        /// </summary>
        public bool? Help;
        public bool? Reset;
        public bool? selectEXE;
        public string ExePath = "";
        public List<string> Parameters = new List<string>();
        public string StartInPath = "";
        public string FlexConfig = "";
        /// <summary>
        /// Null means "not given", which Validate lets through, because comparing a null int? with
        /// &lt; yields false.
        /// </summary>
        public int? ShowResult;
        public int? PreDef;
        public string LoadProject = "";
        public string SaveProject = "";
        public int? AutoCloseTimeout;
        public int? AutoCloseRetry;

        public static Arguments Parse(string[] args)
        {
            Arguments a = new Arguments();
            if (args == null)
                return a;

            for (int i = 0; i < args.Length; i++)
            {
                // Leading slashes and dashes are stripped and case is folded, so "/HELP", "-help"
                // and "//help" all give "help". The flag and /Parameters checks come before the
                // prefix check, so those names also match without a prefix.
                string name = args[i].TrimStart('/', '-').ToLowerInvariant();
                if (name == "?" || name == "help") { a.Help = true; continue; }
                if (name == "reset") { a.Reset = true; continue; }
                if (name == "selectexe") { a.selectEXE = true; continue; }
                if (name == "parameters")
                {
                    // The i++ in the initializer first skips the switch itself. The break then
                    // leaves the outer loop, so "/Parameters -x /y" gives Parameters {"-x", "/y"},
                    // and neither is read as a switch.
                    for (i++; i < args.Length; i++)
                        a.Parameters.Add(args[i]);
                    break;
                }

                // A value switch needs a following argument and must carry a prefix. "/ExePath" as
                // the last argument throws here, and so does a bare "foo".
                if (i + 1 >= args.Length || !(args[i].StartsWith("/") || args[i].StartsWith("-")))
                    throw new ApplicationProfilerArgumentOutOfRangeException(string.Format("Invalid command line argument '{0}'.", args[i]));
                // The pre-increment consumes the value, so the loop's own i++ moves past it. From
                // here on, args[i - 1] is the switch as typed, which the messages quote.
                string value = args[++i];
                switch (name)
                {
                    case "exepath": a.ExePath = value; break;
                    case "startinpath": a.StartInPath = value; break;
                    case "flexconfig": a.FlexConfig = value; break;
                    case "loadproject": a.LoadProject = value; break;
                    case "saveproject": a.SaveProject = value; break;
                    case "showresult": a.ShowResult = Number(args[i - 1], value); break;
                    case "predef": a.PreDef = Number(args[i - 1], value); break;
                    case "autoclosetimeout": a.AutoCloseTimeout = Number(args[i - 1], value); break;
                    case "autocloseretry": a.AutoCloseRetry = Number(args[i - 1], value); break;
                    // An unknown prefixed switch fails only after its next argument has been taken
                    // as its value. The message names the switch, not the value.
                    default:
                        throw new ApplicationProfilerArgumentOutOfRangeException(string.Format("Invalid command line argument '{0}'.", args[i - 1]));
                }
            }
            return a;
        }

        /// <summary>
        /// int.TryParse accepts "5" but rejects "5s" or "". The error names the switch as typed,
        /// for example "/PreDef".
        /// </summary>
        private static int Number(string name, string value)
        {
            int n;
            if (!int.TryParse(value, out n))
                throw new ApplicationProfilerArgumentOutOfRangeException(string.Format("The value '{0}' of {1} is not a number.", value, name));
            return n;
        }

        /// <summary>
        /// Numbers must not be negative; timeouts are at least one second.
        /// </summary>
        public static void Validate(Arguments a)
        {
            // A null value compares false, so only given values are checked. For example,
            // "/AutoCloseTimeout 0" throws, while an absent timeout passes.
            if (a.ShowResult < 0)
                throw new ApplicationProfilerArgumentOutOfRangeException("/ShowResult must not be negative.");
            if (a.PreDef < 0)
                throw new ApplicationProfilerArgumentOutOfRangeException("/PreDef must not be negative.");
            if (a.AutoCloseTimeout < 1)
                throw new ApplicationProfilerArgumentOutOfRangeException("/AutoCloseTimeout must be at least 1 second.");
            if (a.AutoCloseRetry < 1)
                throw new ApplicationProfilerArgumentOutOfRangeException("/AutoCloseRetry must be at least 1 second.");
        }

        /// <summary>
        /// Clears what makes a run automated, so a session started from the window is a normal one.
        /// </summary>
        public void ResetAutomatedArguments()
        {
            ExePath = "";
            Parameters = new List<string>();
            StartInPath = "";
            selectEXE = null;
            FlexConfig = "";
            ShowResult = null;
            PreDef = null;
            SaveProject = "";
            AutoCloseTimeout = null;
            AutoCloseRetry = null;
        }
    }

    public class ApplicationProfilerArgumentOutOfRangeException : Exception
    {
        public ApplicationProfilerArgumentOutOfRangeException(string message) : base(message)
        {
        }
    }
}
