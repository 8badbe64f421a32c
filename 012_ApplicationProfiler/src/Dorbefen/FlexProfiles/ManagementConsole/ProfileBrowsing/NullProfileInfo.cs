/*
 * Profile browser that offers nothing: both dropdown requests return false without showing a list,
 * so the editor drops any pending path.
 */
using ActiproSoftware.SyntaxEditor;

namespace Dorbefen.FlexProfiles.ManagementConsole.ProfileBrowsing
{
    public class NullProfileInfo : ProfileInfo
    {
        public override bool ShowRegistryDropdown(IntelliPromptMemberList memberList, bool useLocalMachine, string subKeyPath, bool showValues)
        {
            return false;
        }

        public override bool ShowFileSystemDropdown(IntelliPromptMemberList memberList, string folderToken, string subPath, bool showFiles)
        {
            return false;
        }
    }
}
