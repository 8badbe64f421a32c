/// <summary>
/// Shared version constants; nothing in these files reads them.
/// </summary>
internal static class CommonVersionInfo
{
    internal const string MarketVersion = "2312";
    internal const int CopyrightYear = 2024;
}
