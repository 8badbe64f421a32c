/*
 * A text box that shows a cue banner through the native EM_SETCUEBANNER message. Setting Cue sends
 * it when the window handle exists, and handle creation sends it again so a cue set earlier is
 * applied.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Security;

namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
  public class SearchBox : TextBox
  {
    private string cue;
    private const int EM_SETCUEBANNER = 0x1501;

    public string Cue
    {
      set
      {
        cue = value;
        UpdateCue();
      }
      get
      {
        return cue;
      }
    }

    [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    private void UpdateCue()
    {
      // Without a handle there is no window to message; null or empty cues send nothing.
      if (!IsHandleCreated || String.IsNullOrEmpty(cue))
        return;
      // The cue is copied to unmanaged UTF-16 memory, which is freed in finally once SendMessage
      // returns.
      IntPtr lParam = Marshal.StringToHGlobalUni(cue);
      try
      {
        NativeMethods.SendMessage(Handle, EM_SETCUEBANNER, IntPtr.Zero, lParam);
      }
      finally
      {
        Marshal.FreeHGlobal(lParam);
      }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      // Reapplies the cue after the handle is created, including when it is recreated.
      UpdateCue();
    }
  }
}
