using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;

namespace RtfDifference
{
    public class ModernRichTextBox : RichTextBox
    {
        /// <summary>
        /// Loaded once per process; IntPtr.Zero when the library cannot be loaded (or off Windows,
        /// where there is no kernel32 to load it), and the box then keeps the default class.
        /// </summary>
        private static IntPtr msftEditDll = Environment.OSVersion.Platform == PlatformID.Win32NT ? LoadLibrary("MsftEdit.dll") : IntPtr.Zero;

        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string dllName);

        protected override CreateParams CreateParams
        {
            get
            {
                // Changing ClassName only matters when the window handle is created, so it must be
                // set before that.
                CreateParams baseParams = base.CreateParams;
                try
                {
                    if (msftEditDll != IntPtr.Zero)
                    {
                        // MsftEdit.dll has been loaded so inform rich text box. 
                        baseParams.ClassName = "RichEdit50W";
                    }
                }
                catch
                {
                }

                return baseParams;
            }
        }
    }
}
