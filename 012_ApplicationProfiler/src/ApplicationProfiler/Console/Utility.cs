using System.Collections.Generic;
using ApplicationProfiler.Model;
using ApplicationProfiler.Rules;

namespace ApplicationProfiler.Console
{
    /// <summary>
    /// Helpers the forms call: the generation options from the settings, and the analyzed
    /// application's command line from its parameters.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The stored exclusion lists come with the options; the switches come from the settings.
        /// </summary>
        public static Options ConstructFrom(this ProfilingSettings settings)
        {
            Options options = new Options();
            options.Registry.Exclude = settings.EnableRegistryExclusions;
            options.Registry.EliminateParentPaths = settings.DeepestRegistryPath;
            options.Registry.EnableAppv = settings.SupportAppV;
            options.FileSystem.Exclude = settings.EnableFileExclusions;
            options.FileSystem.Filter = settings.EnableFileFilter;
            options.FileSystem.ShowUnSupportedFileAccess = settings.ShowUnsupportedFileAccess;
            return options;
        }

        /// <summary>
        /// Joins with spaces, quoting a parameter that holds a space: {"a", "b c"} gives a "b c".
        /// </summary>
        public static string ConcatenateParameters(this List<string> parameters)
        {
            List<string> quoted = parameters.ConvertAll(p => p.Contains(" ") ? "\"" + p + "\"" : p);
            return string.Join(" ", quoted);
        }
    }
}
