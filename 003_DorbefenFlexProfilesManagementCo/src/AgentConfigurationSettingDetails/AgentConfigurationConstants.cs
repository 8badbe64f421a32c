using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
    /// <summary>
    /// Values shared by the agent configuration grids.
    /// </summary>
    public static class AgentConfigurationConstants
    {
        /// <summary>
        /// A setting removed from the agent registry: Key is what the grid shows, Value what the
        /// file holds (an empty attribute, which agent configurations keep on save).
        /// </summary>
        public static readonly KeyValuePair<string, string> RemoveFromRegistry =
            new KeyValuePair<string, string>("<Remove from agent registry>", string.Empty);
    }
}
