/*
 * Produces the chained XOR format that Reader.Decrypt undoes: a random four-byte value first, then
 * the caller's strings and bytes, then on Dispose that value XORed with a fixed constant. Each
 * byte is XORed with the previously written output byte, so all writes must go through this
 * instance strictly in order; the zero words from WriteEnd mark the ends of entries, sections and
 * the record list.
 */
using System;
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    public sealed class Writer : IDisposable
    {
        #region Constructor
        private readonly Stream stream;
        private byte prevByte;
        private readonly uint pre;

        public Writer(Stream stream, uint? fixedRandomFactor = null)
        {
            this.stream = stream;
            this.prevByte = 0;

            if (fixedRandomFactor is null)
            {
                var rnd = new Random();
                pre = (uint)(rnd.Next() ^ rnd.Next());
            }
            else
            {
                pre = fixedRandomFactor.Value;
            }

            Write(pre);
        }
        #endregion        

        public void Write(string s)
        {
            // An empty string would write a zero length word, which Reader treats as an end
            // marker.
            if (string.IsNullOrEmpty(s))
                throw new ArgumentException("Argument can't be null or empty");

            var c = Encoding.UTF8.GetBytes(s);
            var l = (ushort)c.Length;
            Write(l);
            for (int i = 0; i < l; i++)
                WriteEncrypted(c[i]);
        }

        public void Write(byte[] bytes)
        {
            // No length prefix is written, so the bytes must already carry their own framing, such
            // as a Definition copied from Reader.
            for (int i = 0; i < bytes.Length; i++)
                WriteEncrypted(bytes[i]);
        }

        public void WriteEnd()
        {
            Write((ushort)0);
        }

        private void Write(ushort s)
        {
            WriteEncrypted((byte)(s & 0xFF));
            WriteEncrypted((byte)(s / 256));
        }

        private void Write(uint i)
        {
            WriteEncrypted((byte)(i & 0xFF));
            i /= 256;
            WriteEncrypted((byte)(i & 0xFF));
            i /= 256;
            WriteEncrypted((byte)(i & 0xFF));
            i /= 256;
            WriteEncrypted((byte)(i & 0xFF));
        }

        private void WriteEncrypted(byte b)
        {
            prevByte = (byte)(b ^ prevByte);
            stream.WriteByte(prevByte);
        }

        public void Dispose()
        {
            // Writes the trailer Reader checks; the stream itself is left open for the caller.
            Write(pre ^ 0x494D4D49);
        }
    }
}
