/*
 * Names three kinds of editing control; ComboBox comes first, so it is the default zero value of
 * any ControlType field.
 */
using System.Security.Principal;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.Controls;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.AgentConfigurationSettingDetails
{
   public enum ControlType
   {
      ComboBox,
      TextBox,
      NumberBox
   }
}
