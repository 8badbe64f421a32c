/*
 * Separates two kinds of settings; CommonSettings comes first, so it is the default zero value.
 */
using System.Windows.Forms;
using Dorbefen.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors;

namespace Dorbefen.FlexProfiles.ManagementConsole.IniCreationWizard
{
   public enum SettingsType
   {
      CommonSettings,
      ApplicationTemplates
   }
}
