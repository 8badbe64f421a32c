/*
 * Converts managed strings to zero-terminated UTF-8 buffers in unmanaged HGlobal memory, and reads
 * such buffers back into strings. The interop layer gets the shared instance from GetInstance,
 * calls MarshalManagedToNative, and later releases the buffer through CleanUpNativeData. DNS
 * record parsing also calls MarshalNativeToManaged directly to decode UTF-8 names.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.InteropServices.CustomMarshalers;


namespace System.Runtime.InteropServices.CustomMarshalers
{
    /// <summary>A custom marshaler, used with DnsQuery_UTF8.</summary>
    public sealed class StringToUTF8Marshaler : ICustomMarshaler
    {
        /// <summary>Marshaler instance backing field.</summary>
        private static StringToUTF8Marshaler Marshaler;



        private StringToUTF8Marshaler()
        {
        }



        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pNativeData);
            }
        }

        /// <summary>
        /// The cookie is ignored, and the instance created on the first call is returned on every
        /// later call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (Marshaler == null)
            {
                Marshaler = new StringToUTF8Marshaler();
            }

            return Marshaler;
        }

        public int GetNativeDataSize()
        {
            return -1;
        }

        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            if (ManagedObj == null)
            {
                throw new ArgumentNullException("ManagedObj");
            }

            String ManagedString = ManagedObj as String;

            if (ManagedString == null)
            {
                throw new ArgumentException("Unsupported managed object type.", "ManagedObj");
            }

            // An empty string becomes a null pointer rather than a one-byte buffer holding only
            // the terminator.
            if (ManagedString.Length == 0)
            {
                return IntPtr.Zero;
            }


            Int32 l = Encoding.UTF8.GetByteCount(ManagedString);
            // The extra byte stays zero and is the terminator. For example, "é" takes 2 bytes, so
            // the buffer is 3.
            Byte[] buffer = new Byte[l + 1];
            // The encoding happens inside the assertion, which checks that the bytes written match
            // the earlier count.
            Trace.Assert(l == Encoding.UTF8.GetBytes(ManagedString, 0, ManagedString.Length, buffer, 0));

            IntPtr ptr = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, ptr, buffer.Length);

            return ptr;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                Int32 nLength = 0;

                // Counts bytes up to the first zero. For example, 61 62 00 gives a length of 2 and
                // decodes to "ab".
                while (Marshal.ReadByte(pNativeData, nLength) != 0)
                {
                    nLength++;
                }

                if (nLength > 0)
                {
                    Byte[] buffer = new Byte[nLength];

                    Marshal.Copy(pNativeData, buffer, 0, nLength);

                    return Encoding.UTF8.GetString(buffer);
                }

                return String.Empty;
            }

            // A null pointer maps to null, while a pointer to a lone zero byte yields
            // String.Empty.
            return null;
        }
    }
}
