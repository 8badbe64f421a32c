/// <summary>
/// Version constants shared by the product's assemblies.
/// </summary>
internal static class CommonVersionInfo
{
    internal const string MarketVersion = "2503";
    internal const int CopyrightYear = 2025;
}
