using System;

namespace Dorbefen.FlexProfiles.ManagementConsole.ConfigFileVersioning
{
    /// <summary>
    /// enableRestore defaults to false, so restore stays disabled unless a listener sets it.
    /// </summary>
    public class VersionHistoryRestoreButtonStateEventArgs : EventArgs
    {
        /// <summary> State of Restore Button</summary>
        public bool enableRestore { get; set; }
    }
}
