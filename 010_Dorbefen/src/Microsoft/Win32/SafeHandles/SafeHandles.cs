using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Win32.SafeHandles
{
    /// <summary>
    /// Handle of NativeMethods.FindFirstFile: holds the enumerator of the matching entries,
    /// positioned on the current one; invalid when nothing matched.
    /// </summary>
    internal sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeFindHandle(IEnumerator<FileSystemInfo> entries) : base(true)
        {
            if (entries != null)
            {
                SetHandle(GCHandle.ToIntPtr(GCHandle.Alloc(entries)));
            }
        }

        internal IEnumerator<FileSystemInfo> Entries
        {
            get { return (IEnumerator<FileSystemInfo>)GCHandle.FromIntPtr(handle).Target; }
        }

        protected override bool ReleaseHandle()
        {
            var entries = GCHandle.FromIntPtr(handle);
            ((IDisposable)entries.Target).Dispose();
            entries.Free();
            return true;
        }
    }

    internal sealed class SafeLocalHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeLocalHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }

    internal sealed class SafeGlobalHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeGlobalHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
