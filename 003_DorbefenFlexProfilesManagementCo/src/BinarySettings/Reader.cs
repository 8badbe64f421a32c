/*
 * Turns a Base64 string or a file of binary settings into a list of Setting objects. Every entry
 * path first runs Decrypt, which undoes a byte-by-byte XOR chain, checks the four-byte header
 * against the four-byte trailer and strips both. Process then walks the plain bytes as
 * length-prefixed records until it reads a zero length word. Each record yields a title, a
 * description and its sections, kept both as raw bytes and as readable lines. The static decrypt
 * helpers and GetRandomFactor reuse the same unchaining for single strings, whole templates and
 * the header value that Writer produces.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    /// <summary>
    /// Converts a binary settings string, as Base64, into an object model
    /// </summary>
    public sealed class Reader : IDisposable
    {
        /// <summary>
        /// Holds the decrypted MemoryStream that every Read method consumes in order; it is null
        /// until Decrypt runs or a helper assigns it.
        /// </summary>
        private Stream file;
        public List<Setting> Settings { get { return settings; } }
        private readonly List<Setting> settings = new List<Setting>();

        #region Constructors
        /// <summary>
        /// Converts the settings from a file to an object.
        /// </summary>
        /// <param name="fileName"></param>
        public Reader(string fileName)
        {
            // The file stream is only needed while Decrypt copies it; the decrypted copy in file
            // outlives it.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                Process(fileStream);
            }
        }

        private Reader(byte[] bytes)
        {
            using (var memoryStream = new MemoryStream(bytes))
            {
                Process(memoryStream);
            }
        }

        /// <summary>
        /// A reader with no settings and no stream, used for invalid Base64 and by the string
        /// helper, which assigns file itself.
        /// </summary>
        private Reader() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts the binary settings string, as Base64, to a Reader instance.
        /// </summary>
        /// <param name="binarySettings">The binary settings string</param>
        /// <returns>A Reader instance</returns>
        public static Reader FromString(string binarySettings)
        {
            try
            {
                // Only malformed Base64 becomes an empty reader; a short or mismatched payload
                // still throws from Decrypt, and a truncated record throws EndOfStreamException.
                return new Reader(Convert.FromBase64String(binarySettings));
            }
            catch (FormatException)
            {
                return new Reader();
            }
        }

        /// <summary>
        /// Converts the binary string, as Base64, to a string.
        /// </summary>
        /// <param name="binary">The binary string</param>
        /// <returns>A string</returns>
        public static string UglyUglyHackDecryptString(string binary)
        {
            using (var reader = new Reader())
            {
                try
                {
                    using (var input = new MemoryStream(Convert.FromBase64String(binary)))
                    {
                        // The payload is a single length-prefixed string with no records, so
                        // ReadString is called instead of Process; disposing the reader disposes
                        // the decrypted stream.
                        reader.file = Decrypt(input);
                        return reader.ReadString();
                    }
                }
                catch (FormatException)
                {
                    // When Base64 is corrupted, return null
                    return null;
                }
            }
        }

        /// <summary>
        /// Converts the binary temaplte, as a byte array, to a byte array.
        /// </summary>
        /// <param name="binary">The binary template</param>
        /// <returns>The decrypted bytes</returns>
        public static byte[] UglyUglyHackDecryptByteArray(byte[] binary)
        {
            try
            {
                using (var input = new MemoryStream(binary))
                {
                    using (var decrypted = Decrypt(input))
                    {
                        return decrypted.ToArray();
                    }
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch
            {
                // Any other failure, such as a buffer under eight bytes or a failed header/trailer
                // check, also yields null.
                return null;
            }
        }
        #endregion

        #region Processing from here to the end
        /// <summary>
        /// Decrypts a stream into a memory stream without the leading random factor and the trailing check value.
        /// </summary>
        private static MemoryStream Decrypt(Stream encryptedFile)
        {
            // Eight bytes is the minimum: four for the header value and four for the trailer.
            int length = (int)encryptedFile.Length;
            if (length < 8)
                throw new ArgumentException("Length");

            byte[] buffer = new byte[length];
            var output = new MemoryStream();
            // If the stream delivers fewer bytes than its length, an empty stream is returned with
            // no check.
            if (encryptedFile.Read(buffer, 0, length) == length)
            {
                int last = buffer.Length - 1;
                // Walks backwards so buffer[i-1] is still in chained form when it is XORed in.
                // Example: plain 05 03 is written as 05 06; 06 ^ 05 gives back 03 while buffer[0]
                // stays 05.
                for (int i = last; i > 0; i--)
                    buffer[i] = (byte)(buffer[i] ^ buffer[i - 1]);

                // Both ends are read as little-endian 32-bit values; Writer stores its random
                // value first and that value XORed with the constant last, so the XOR of the two
                // must equal the constant.
                int head = ((buffer[3] * 256 + buffer[2]) * 256 + buffer[1]) * 256 + buffer[0];
                uint tail = ((buffer[last] * 256u + buffer[last - 1]) * 256u + buffer[last - 2]) * 256u + buffer[last - 3];
                if ((head ^ (int)tail) != 0x494D4D49)
                    throw new ArgumentException("EOR");

                // Drops header and trailer, then rewinds so parsing starts at the first record.
                output.Write(buffer, 4, length - 8);
                output.Seek(0L, SeekOrigin.Begin);
            }
            return output;
        }

        private void Process(Stream stream)
        {
            file = Decrypt(stream);
            while (ReadIni()) ;
        }

        private bool ReadIni()
        {
            // A zero length word where a title is expected ends the record list.
            int length = ReadWord();
            if (length == 0) return false; // no more files

            var title = ReadString(length);
            // Index 31 is the backslash after "2016", so Templates\Microsoft Office 2016\Word
            // becomes Templates\Microsoft Office 2016/2019/365\Word.
            if (title.StartsWith(@"Templates\Microsoft Office 2016\"))
                title = title.Insert(31, @"/2019/365");
            var description = ReadString();

            // Marks where the sections start so their raw bytes, closing zero words included, can
            // be copied into Definition afterwards.
            long start = file.Position;

            IList<string> definitionInSource = new List<string>();

            while (ReadSection(definitionInSource)) ;

            var length2 = file.Position - start;
            var definition = new byte[length2];
            // Rewinds to copy the bytes just parsed; the Read leaves the position at the end of
            // the record, ready for the next ReadIni.
            file.Seek(start, SeekOrigin.Begin);
            file.Read(definition, 0, definition.Length);

            settings.Add(new Setting
            {
                Title = title,
                Description = description,
                Definition = definition,
                DefinitionSource = definitionInSource,
            });

            return true;
        }

        private bool ReadSection(IList<string> definitionSource)
        {
            int length = ReadWord();
            if (length == 0) return false;

            // Only header numbers listed in SectionHeader produce a "[Name]" line followed by
            // their entries in definitionSource.
            if (Enum.IsDefined(typeof(SectionHeader), length))
            {
                definitionSource.Add($"[{((SectionHeader)length).ToString()}]");

                while (ReadEntry(definitionSource)) ;
            }
            else
            {
                while (ReadEntry(null)) ;
            }

            return true;
        }

        private bool ReadEntry(IList<string> definitionSource)
        {
            int length = ReadWord();
            if (length == 0) return false;

            if (definitionSource != null)
                definitionSource.Add(ReadString(length));

            return true;
        }

        /// <summary>
        /// Values run from 1 to 16 in declaration order; the number read from the stream selects
        /// the name, so reordering changes the output.
        /// </summary>
        private enum SectionHeader
        {
            IncludeFolderTrees = 1,
            IncludeIndividualFolders,
            IncludeFiles,
            ExcludeFiles,
            IncludeRegistryTrees,
            IncludeIndividualRegistryKeys,
            IncludeIndividualRegistryValues,
            ExcludeRegistryTrees,
            ExcludeIndividualRegistryKeys,
            ExcludeIndividualRegistryValues,
            ExcludeFolderTrees,
            ExcludeIndividualFolders,
            IncludeFilesRecursively,
            AppV5Integrations,
            DefaultApplications,
            SpecialSettings,
        };


        /// <summary>
        /// Reads a word ( 2 byte, little endian ) from the decrypted stream.
        /// </summary>
        private int ReadWord()
        {
            // C# evaluates the left operand first, so the first byte read is the low byte.
            return ReadByte() + 256 * ReadByte();
        }

        private byte ReadByte()
        {
            int b = file.ReadByte();
            if (b == -1)
            {
                throw new EndOfStreamException();
            }
            return (byte)b;
        }

        /// <summary>
        /// Reads a string that is placed upfront by its length
        /// </summary>
        /// <returns></returns>
        private string ReadString()
        {
            return ReadString(ReadWord());
        }

        /// <summary>
        /// Decodes as UTF-8, matching Writer.Write(string), whose prefix is the UTF-8 byte count,
        /// not the character count.
        /// </summary>
        private string ReadString(int length)
        {
            byte[] bytes = new byte[length];
            file.Read(bytes, 0, length);

            return Encoding.UTF8.GetString(bytes);
        }

        public void Dispose()
        {
            if (file != null)
            {
                file.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Recovers the first four-byte value of a Base64 settings string, the one Writer wrote
        /// from its random factor; passing it back as fixedRandomFactor lets Writer reproduce the
        /// same leading bytes. Any error or a buffer under four bytes gives null.
        /// </summary>
        public static uint? GetRandomFactor(string s)
        {
            try
            {
                var buffer = Convert.FromBase64String(s);
                if (buffer.Length >= 4)
                {
                    // Only the first four bytes are unchained, which is enough to recover the
                    // header.
                    for (int i = 3; i > 0; i--)
                        buffer[i] = (byte)(buffer[i] ^ buffer[i - 1]);

                    return BitConverter.ToUInt32(buffer, 0);
                }
            }
            catch { }

            return null;
        }
    }
}
