/// <summary>
/// Holds two integer constants shared within the assembly.
/// </summary>
internal static class CommonVersionInfo
{
    internal const int MarketVersion = 2412;
    internal const int CopyrightYear = 2024;
}
