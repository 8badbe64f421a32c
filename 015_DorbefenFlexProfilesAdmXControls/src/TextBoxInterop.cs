/*
 * Declares the user32 SendMessage import and the EM_SETMARGINS message identifier for sending
 * messages to native edit controls.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    internal static class TextBoxInterop
    {
        public const int EM_SETMARGINS = 0xd3;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg,
            IntPtr wParam, IntPtr lParam);
    }
}
