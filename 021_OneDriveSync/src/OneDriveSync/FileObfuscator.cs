/*
 * Computes the header and footer byte arrays for an archive file from its file name, the size of
 * its content and a 16-bit random value. The header holds the random value followed by one chained
 * 16-bit value per name character. The footer holds a second chain seeded by the sum of those
 * header values. Both are copied with Buffer.BlockCopy in machine byte order, the same order
 * BitConverter uses when DownloadHelper reads the random value back.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace OneDriveSync
{
    public class FileObfuscator
    {
        /// <summary>
        /// Subtracts the header and footer lengths from the remote size to get the content size;
        /// e.g. a 100-byte file with a 5-character name has 100 - 12 - 10 = 78 content bytes.
        /// </summary>
        public Tuple<byte[], byte[]> PrepareHeaderFooter(DownloadInformation downloadInfo, ushort rand)
        {
            long headerFooterLength = GetHeaderLength(downloadInfo.fileName) + GetFooterLength(downloadInfo.fileName);
            long originalFileSize = downloadInfo.fileSize - headerFooterLength;
            return PrepareHeaderFooter(downloadInfo.fileName, originalFileSize, rand);
        }
        public Tuple<byte[], byte[]> PrepareHeaderFooter(string name, long size)
        {
            Random rn = new Random();
            // Random.Next's upper bound is exclusive, so rand falls in 1 to 65534.
            ushort rand = (ushort)rn.Next(1, (ushort)UInt16.MaxValue);
            return PrepareHeaderFooter(name, size, rand);
        }
        private Tuple<byte[], byte[]> PrepareHeaderFooter(string name, long size, ushort rand)
        {
            // All arithmetic is modulo 65535, so each value stays in 0 to 65534. E.g. name "ab",
            // size 0 and rand 1 give key 1, header values 1, 99, 198, sum 297, and footer values
            // 394, 789. An empty name makes PostData empty, and the write at index 0 throws.
            long key = (size + rand) % UInt16.MaxValue;

            ushort[] PreData = new ushort[name.Length + 1]; // length of the file name + the first random element
            PreData[0] = rand;
            int sum = 0;
            for (var i = 0; i < name.Length; i++)
            {
                PreData[i + 1] = (ushort)((Convert.ToInt32(name[i]) + PreData[i] + key) % UInt16.MaxValue);
                sum += Convert.ToInt32(PreData[i + 1]);
            }
            sum = sum % UInt16.MaxValue;
            ushort[] PostData = new ushort[name.Length];
            PostData[0] = (ushort)((Convert.ToInt32(name[0]) + sum) % UInt16.MaxValue);
            for (var i = 1; i < name.Length; i++)
            {
                PostData[i] = (ushort)((Convert.ToInt32(name[i]) + PostData[i - 1] + sum) % UInt16.MaxValue);
            }

            byte[] bytePre = new byte[PreData.Length * sizeof(ushort)];
            Buffer.BlockCopy(PreData, 0, bytePre, 0, bytePre.Length);
            byte[] bytePost = new byte[PostData.Length * sizeof(ushort)];
            Buffer.BlockCopy(PostData, 0, bytePost, 0, bytePost.Length);
            return Tuple.Create(bytePre, bytePost);
        }
        private int GetHeaderLength(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            return (fileName.Length + 1) * 2; // length of the file name + the first random element * the element size
        }

        private int GetFooterLength(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            return fileName.Length * 2; // length of the file name * the element size
        }

    }
}
