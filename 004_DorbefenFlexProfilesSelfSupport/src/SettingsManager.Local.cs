/// <summary>
/// Lists three sync-only policy choices: Default, SyncOnlyConfig, SyncOnlyZip.
/// </summary>
enum _SyncOnlyPolicy
{
    Default,
    SyncOnlyConfig,
    SyncOnlyZip
}
