/*
 * Builds an AnalyzedApplication from a bare executable path, a path with arguments, or a shortcut
 * file. Only the path, working directory and arguments are set.
 */
using ApplicationProfiler.Model;
using System.IO;
using ApplicationProfiler.Console;
using ApplicationProfiler.Utility;

namespace ApplicationProfiler
{
    public class LinkResolver
    {
        /// <summary>
        /// The working directory is the executable's own folder, and the arguments are left unset.
        /// </summary>
        public static AnalyzedApplication ConstructFromPathToExe(string pathToExe)
        {
            AnalyzedApplication app = new AnalyzedApplication();
            app.PathToExecutable = pathToExe;
            app.WorkingDirectory = Path.GetDirectoryName(pathToExe);
            return app;
        }

        public static AnalyzedApplication ConstructFromPathToExeWithArguments(string pathToExePossiblyWithArguments)
        {
            AnalyzedApplication app = new AnalyzedApplication();
            string exe = "";
            string args = "";
            // Paths.SplitPath separates the executable from its trailing arguments. The working
            // directory is then taken from the executable part.
            Paths.SplitPath(pathToExePossiblyWithArguments, ref exe, ref args);
            app.PathToExecutable = exe;
            app.WorkingDirectory = Path.GetDirectoryName(exe);
            app.CommandLineArguments = args;
            return app;
        }

        public static AnalyzedApplication ConstructFromLnkFile(string pathToLnkFile)
        {
            AnalyzedApplication app = new AnalyzedApplication();
            string targetExe = "";
            string workingDir = "";
            string arguments = "";
            // Target, working directory and arguments come from the resolved link rather than from
            // the path. A failed resolution returns null instead of a partly filled app.
            bool success = EnvironmentInformation.ResolveLinkFile(
                pathToLnkFile,
                ref targetExe,
                ref workingDir,
                ref arguments);
            if (!success)
            {
                return null;
            }
            app.PathToExecutable = targetExe;
            app.WorkingDirectory = workingDir;
            app.CommandLineArguments = arguments;
            return app;
        }
    }
}
