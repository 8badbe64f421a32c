using System;

namespace ApplicationProfiler.Utility
{
    public static class Constants
    {
        #region Fields

        /// <summary>
        /// Manufacturer, Product and VersionMajorDotMinor form the registry key, so changing one
        /// moves every stored setting.
        /// </summary>
        public const String Manufacturer = "Dorbefen";
        public const String Product = "Application Profiler";
        public const String ProductNoWhiteSpaces = "ApplicationProfiler";
        public const String VersionMajorDotMinor = "2.0";

        #endregion

        #region Registry Path Constants

        #region Class RegistryPath

        /// <summary>
        /// Each path nests under the one before, e.g. Profiling is the product key plus
        /// "\Profiling".
        /// </summary>
        public static class RegistryPath
        {
            /// <summary>
            /// Registry path to the product settings.
            /// </summary>
            public const String Product =
                @"SOFTWARE\" +
                Constants.Manufacturer + @"\" +
                Constants.Product + @"\" +
                Constants.VersionMajorDotMinor;

            /// <summary>
            /// Registry path to the profiling settings.
            /// </summary>
            public const String Profiling =
                Constants.RegistryPath.Product +
                @"\Profiling";

            /// <summary>
            /// Registry path to the profiling session settings.
            /// </summary>
            public const String ProfilingSession =
                Constants.RegistryPath.Profiling +
                @"\Session";

            /// <summary>
            /// Registry path to the profiling console settings.
            /// </summary>
            public const String ProfilingConsole =
                Constants.RegistryPath.Profiling +
                @"\Console";

            /// <summary>
            /// Registry path to the profiling options settings.
            /// </summary>
            public const String ProfilingOptions =
                Constants.RegistryPath.Profiling +
                @"\Options";
        }

        #endregion

        #endregion
    }
}
