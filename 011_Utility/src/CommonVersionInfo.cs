// Some global constants for this product.
internal static class CommonVersionInfo
{
    /// <summary>
    /// These two constants must be kept in step by hand.
    /// </summary>
    internal const int MarketVersion = 2412;
    internal const int CopyrightYear = 2024;
}
