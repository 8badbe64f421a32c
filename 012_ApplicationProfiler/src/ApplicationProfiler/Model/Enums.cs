namespace ApplicationProfiler.Model
{
    /// <summary>
    /// Where the main window starts: before an analysis, or with a finished one to show.
    /// </summary>
    public enum Step
    {
        PrepareForAnalysis,
        AfterAnalysisFinished,
        AfterSemiAutomatedAnalysisFinished
    }

    /// <summary>
    /// What a save writes: the config file, the config file with its predefined settings, or the
    /// predefined settings only.
    /// </summary>
    public enum ExportType
    {
        Export_Ini_Only,
        Export_Ini_With_Zip,
        Export_Zip_Only
    }

    /// <summary>
    /// How the analyzed main process ended.
    /// </summary>
    public enum ProfilingFinishedAs
    {
        ProcessExited,
        ProcessClosedAutomatically,
        ProcessKilledAfterTimeout
    }
}
