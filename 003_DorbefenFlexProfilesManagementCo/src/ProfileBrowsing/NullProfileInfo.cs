/*
 * A profile with nothing to browse: both dropdown requests return false without touching the
 * member list, and the inherited Close simply returns true.
 */
using ActiproSoftware.SyntaxEditor;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class NullProfileInfo : ProfileInfo
    {
        public override bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine,
            string subKeyPath, bool showValues)
        {
            return false;
        }

        public override bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderToken,
            string subPath, bool showFiles)
        {
            return false;
        }
    }
}
