/*
 * Event data sent after a restore; fileType defaults to "Config.xml".
 */
using System;
namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionHistoryPostRestoreEventArgs:EventArgs
    {
        public string fileType { get; set; } = "Config.xml";
    }
}
