/*
 * Copies managed arrays into one CoTaskMem block and back again. Strings are stored as pointers to
 * separate wide strings, and value types are laid out inline. ArrayToPtr and PtrToArray choose a
 * per-element marshaler from the UnmanagedType. That marshaler turns an index into an address and
 * writes, reads or releases one element. A ptr and count pair that ArrayToPtr produced is passed
 * back into it on the next call, which releases the old block before building a new one.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Win32
{
    static class MarshalUtils
    {
        #region MarshalUtils Methods

        /// <summary>
        /// Replaces the block held in ptr. ptr and count must be zero or describe a block this
        /// method built, because each of the count old elements is released before the block
        /// itself. A null array leaves ptr zero and count 0; otherwise count becomes the array
        /// length.
        /// </summary>
        public static void ArrayToPtr<T>(T[] array, UnmanagedType unmanagedType, ref IntPtr ptr, ref int count)
        {
            // The marshaler is looked up before anything is freed, so an unsupported type throws
            // while ptr still holds the old block.
            ArrayElementMarshaler<T> marshaler = ArrayElementMarshaler<T>.GetInstance(unmanagedType);

            if (!ptr.Equals(IntPtr.Zero))
            {
                for (int i = 0; i < count; i++)
                {
                    // Releases what the element refers to (a string buffer, or memory owned by a
                    // structure's fields), not the slot itself.
                    marshaler.FreeElement(ptr, i);
                }

                Marshal.FreeCoTaskMem(ptr);
            }

            if (array == null)
            {
                count = 0;
                ptr = IntPtr.Zero;
                return;
            }

            count = array.Length;
            // Allocates one contiguous block of element size times count bytes; for three strings
            // in a 64-bit process that is 3 × 8 = 24 bytes.
            ptr = Marshal.AllocCoTaskMem(marshaler.GetElementSize() * count);

            for (int i = 0; i < count; i++)
            {
                marshaler.WriteElement(ptr, i, array[i]);
            }
        }

        public static void ArrayToPtr<T>(T[] array, UnmanagedType unmanagedType, ref IntPtr ptr, ref UInt32 count)
        {
            // Reuses the int overload and copies the updated count back into the unsigned
            // parameter.
            int elCount = (int)count;
            ArrayToPtr<T>(array, unmanagedType, ref ptr, ref elCount);
            count = (UInt32)elCount;
        }

        /// <summary>
        /// A zero ptr yields null rather than an empty array; count must match the number of
        /// elements in the block.
        /// </summary>
        public static T[] PtrToArray<T>(UnmanagedType unmanagedType, IntPtr ptr, int count)
        {
            T[] array = null;
            if (!ptr.Equals(IntPtr.Zero))
            {
                array = new T[count];
                ArrayElementMarshaler<T> marshaler = ArrayElementMarshaler<T>.GetInstance(unmanagedType);

                for (int i = 0; i < count; i++)
                {
                    array[i] = marshaler.ReadElement(ptr, i);
                }
            }
            return array;
        }

        public static T[] PtrToArray<T>(UnmanagedType unmanagedType, IntPtr ptr, UInt32 count)
        {
            return PtrToArray<T>(unmanagedType, ptr, (int)count);
        }

        #endregion

        #region Element Marshalers

        internal abstract class ArrayElementMarshaler<T>
        {
            public abstract void FreeElement(IntPtr ptr, int index);

            public abstract int GetElementSize();

            public abstract T ReadElement(IntPtr ptr, int index);

            public abstract void WriteElement(IntPtr ptr, int index, T element);

            protected IntPtr GetElementPtr(IntPtr ptr, int index)
            {
                // A slot's address is the base plus element size times index, so string slot 3 in
                // a 64-bit process lies at ptr + 24.
                return new IntPtr(ptr.ToInt64() + GetElementSize() * index);
            }

            /// <summary>
            /// Only two pairings are served, LPWStr with T as string and Struct with a value-type
            /// T; every other combination throws ArgumentException.
            /// </summary>
            public static ArrayElementMarshaler<T> GetInstance(UnmanagedType unmanagedType)
            {
                switch (unmanagedType)
                {
                    case UnmanagedType.LPWStr:
                        if (typeof(T).Equals(typeof(string)))
                        {
                            // The cast goes through object because the compiler cannot convert the
                            // string marshaler to ArrayElementMarshaler<T> for an open T.
                            return (ArrayElementMarshaler<T>)(object)new LPWStrArrayElementMarshaler();
                        }
                        break;
                    case UnmanagedType.Struct:
                        if (typeof(T).IsValueType)
                        {
                            // The marshaler is built by reflection because T carries no struct
                            // constraint here, so StructArrayElementMarshaler<T> cannot be named
                            // directly.
                            return (ArrayElementMarshaler<T>)Activator.CreateInstance(typeof(StructArrayElementMarshaler<>).MakeGenericType(typeof(T)));
                        }
                        break;
                }

                throw new ArgumentException("There is no marshaler for specified element type.");
            }
        }

        /// <summary>
        /// Each slot holds a pointer to its own CoTaskMem copy of a UTF-16 string; the block itself
        /// stores only the pointers.
        /// </summary>
        internal class LPWStrArrayElementMarshaler : ArrayElementMarshaler<string>
        {
            public override void FreeElement(IntPtr ptr, int index)
            {
                Marshal.FreeCoTaskMem(Marshal.ReadIntPtr(GetElementPtr(ptr, index)));
            }

            public override int GetElementSize()
            {
                return IntPtr.Size;
            }

            public override string ReadElement(IntPtr ptr, int index)
            {
                return Marshal.PtrToStringUni(Marshal.ReadIntPtr(GetElementPtr(ptr, index)));
            }

            public override void WriteElement(IntPtr ptr, int index, string element)
            {
                Marshal.WriteIntPtr(GetElementPtr(ptr, index), Marshal.StringToCoTaskMemUni(element));
            }
        }

        internal class StructArrayElementMarshaler<T> : ArrayElementMarshaler<T> where T : struct
        {
            public override void FreeElement(IntPtr ptr, int index)
            {
                Marshal.DestroyStructure(GetElementPtr(ptr, index), typeof(T));
            }

            public override int GetElementSize()
            {
                return Marshal.SizeOf(typeof(T));
            }

            public override T ReadElement(IntPtr ptr, int index)
            {
                return (T)Marshal.PtrToStructure(GetElementPtr(ptr, index), typeof(T));
            }

            public override void WriteElement(IntPtr ptr, int index, T element)
            {
                // false is passed because the slot is freshly allocated, uninitialised memory, so
                // there is no old structure to destroy first.
                Marshal.StructureToPtr(element, GetElementPtr(ptr, index), false);
            }
        }

        #endregion
    }
}
