/*
 * Adds a hint text (cue banner) to a text box through the native EM_SETCUEBANNER message. The hint
 * is kept in Cue and sent each time it changes, and again once the window handle exists, because a
 * message cannot reach a control that has no handle.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
    public class SearchBox : TextBox
    {
        private const int EM_SETCUEBANNER = 0x1501;

        private string cue;
        public string Cue
        {
            get
            {
                return cue;
            }
            set
            {
                cue = value;
                UpdateCue();
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void UpdateCue()
        {
            // Setting Cue to null or empty sends nothing, so any hint already shown stays.
            if (!IsHandleCreated || string.IsNullOrEmpty(cue))
            {
                return;
            }

            // The text is copied to unmanaged UTF-16 memory and freed in finally, even if
            // SendMessage throws.
            IntPtr ptr = Marshal.StringToHGlobalUni(cue);
            try
            {
                NativeMethods.SendMessage(Handle, EM_SETCUEBANNER, IntPtr.Zero, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateCue();
        }
    }
}
