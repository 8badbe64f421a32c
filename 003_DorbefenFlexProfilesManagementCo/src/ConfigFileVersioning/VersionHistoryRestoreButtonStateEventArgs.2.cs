/*
 * Event data through which subscribers allow restore; false by default.
 */
using System;
namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    public class VersionHistoryRestoreButtonStateEventArgs : EventArgs
    {
        public bool enableRestore { get; set; }
    }
}
