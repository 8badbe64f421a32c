/*
 * Carries the restored file's type to post-restore handlers, defaulting to "Config.xml".
 */
using System;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionHistoryPostRestoreEventArgs : EventArgs
    {
        /// <summary> fileType </summary>
        public string fileType { get; set; } = "Config.xml";
    }
}
