internal static class CommonVersionInfo
{
    internal const string MarketVersion = "2606";
    internal const int CopyrightYear = 2026;
}
