using System.IO;

namespace ApplicationProfiler.Utility
{
    /// <summary>
    /// Static helpers for testing file paths and splitting a command line into the program and its
    /// arguments.
    /// </summary>
    public class Paths
    {
        /// <summary>
        /// Check if the given file exists.
        /// </summary>
        /// <param name="path">Path to the file to check.</param>
        /// <returns>true if the file exist, else false.</returns>
        public static bool FileExists(string path)
        {
            try
            {
                // Only a full, normalized path counts; a relative path or one GetFullPath rewrites
                // returns false.
                if (path != Path.GetFullPath(path))
                    return false;

                if (File.Exists(path) == false)
                    return false;

                return true;
            }
            catch
            {
                // Null, empty or malformed paths make GetFullPath throw, so they report false
                // instead of failing.
                return false;
            }
        }

        /// <summary>
        /// Split the given application path into the application
        /// name and parameters.
        /// </summary>
        /// <param name="path">Application path to split.</param>
        /// <param name="application">Returns the application path.</param>
        /// <param name="parameters">Returns the application parameters.</param>
        public static void SplitPath(string path, ref string application, ref string parameters)
        {
            try
            {
                // Check if path contains a blank.
                if ((path.Contains(" ") == false) &&
                    (path.Contains("\t") == false))
                {
                    // No space or tab means the whole string is the program, with no arguments.
                    application = path;
                    parameters = "";
                    return;
                }

                // Check if the complete path is an application.
                if (FileExists(path))
                {
                    // A full path that names an existing file keeps its spaces, e.g. a program
                    // under a folder with a blank in its name.
                    application = path;
                    parameters = "";
                    return;
                }

                // Check for "application.exe" parameters and "path\application.exe" parameters
                if (path.StartsWith("\""))
                {
                    int leftApostrophe = path.IndexOf("\"", 0);
                    if (leftApostrophe != -1)
                    {
                        // An opening quote with no closing one falls through to the whitespace
                        // split.
                        int rightApostrophe = path.IndexOf("\"", leftApostrophe + 1);
                        if ((leftApostrophe != -1) && (rightApostrophe != -1))
                        {
                            // The quotes stay in application here; the finally block strips them.
                            application = path.Substring(leftApostrophe, rightApostrophe + 1 - leftApostrophe);
                            parameters = path.Substring(rightApostrophe + 1);
                            return;
                        }
                    }
                }

                // Split path with whitespace
                int whitespace = path.IndexOf(" ");
                if (whitespace == -1)
                {
                    application = path;
                    parameters = "";
                    return;
                }
                else
                {
                    application = path.Substring(0, whitespace);
                    parameters = path.Substring(whitespace);
                    return;
                }
            }
            finally
            {
                // Runs after every return, so each branch leaves trimmed values without
                // surrounding quotes.
                application = application.Trim();
                if (application.StartsWith("\"") && application.EndsWith("\""))
                {
                    application = application.Replace("\"", "");
                }

                parameters = parameters.Trim();
            }
        }
    }
}
