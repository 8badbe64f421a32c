// The user32 calls of the cue banner: walking child windows and reading their class are done on the
// WinForms control tree (Mono has no user32); SendMessage stays the Win32 call.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Win32
{
    internal static class UnsafeNativeMethods
    {
        internal delegate bool EnumChildProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Managed: walks the child controls of the window, depth first as EnumChildWindows does,
        /// until the callback returns false.
        /// </summary>
        internal static bool EnumChildWindows(HandleRef hWndParent, EnumChildProc lpEnumFunc, HandleRef lParam)
        {
            var parent = Control.FromHandle(hWndParent.Handle);
            if (parent != null)
            {
                foreach (Control child in parent.Controls)
                {
                    if (!lpEnumFunc(child.Handle, lParam.Handle) || !EnumChildWindows(new HandleRef(child, child.Handle), lpEnumFunc, lParam))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Managed: the class of the control behind the window, truncated to nMaxCount - 1
        /// characters.
        /// </summary>
        internal static int GetClassName(HandleRef hWnd, StringBuilder lpClassName, int nMaxCount)
        {
            var control = Control.FromHandle(hWnd.Handle);
            var className = control == null ? string.Empty : control.GetType().Name;
            lpClassName.Clear().Append(className.Substring(0, Math.Min(className.Length, nMaxCount - 1)));
            return lpClassName.Length;
        }

        [DllImport(DllNames.User32, CharSet = CharSet.Unicode)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, bool wParam, IntPtr lParam);
    }
}
