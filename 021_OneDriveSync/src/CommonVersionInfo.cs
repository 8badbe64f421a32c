/// <summary>
/// Version constants shared by the build; keep both in step when releasing.
/// </summary>
internal static class CommonVersionInfo
{
	internal const string MarketVersion = "2606";
	internal const int CopyrightYear = 2026;
}
