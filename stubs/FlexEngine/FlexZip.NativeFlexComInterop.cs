// Managed stand-in for the FlexEngine COM class NativeFlexComInterop (the native engine is not here); really zips, unzips, hashes and reads signatures; serial validation always refuses.
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    partial class FlexZip
    {
        private class NativeFlexComInterop : IFlexProfilesEngine2, IFlexProfilesUem
        {
            public int Process(string commandLine)
            {
                throw new NotSupportedException("The FlexEngine command line is not part of the stand-in.");
            }

            public int Zip(string folder, string archive, string logFile, bool compress)
            {
                return Run(logFile, String.Format("Zipping folder '{0}' to archive '{1}'", folder, archive), () =>
                {
                    File.Delete(archive);
                    ZipFile.CreateFromDirectory(folder, archive, compress ? CompressionLevel.Optimal : CompressionLevel.NoCompression, false);
                });
            }

            public int UnZip(string folder, string archive, string logFile)
            {
                // A leading '|' before the folder is an engine option the App-V reader passes; the stand-in unzips everything.
                folder = folder.TrimStart('|');
                return Run(logFile, String.Format("UnZipping archive '{0}' to folder '{1}'", archive, folder), () => ZipFile.ExtractToDirectory(archive, folder));
            }

            // The log holds the INFO line the callers check, and an ERROR line when the work fails.
            private static int Run(string logFile, string info, Action work)
            {
                File.WriteAllText(logFile, String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [INFO ] {1}\r\n", DateTime.Now, info));
                try
                {
                    work();
                    return 0;
                }
                catch (Exception ex)
                {
                    File.AppendAllText(logFile, String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [ERROR] {1}\r\n", DateTime.Now, ex.Message));
                    return 1;
                }
            }

            // No licence server or key is here: every serial is refused, as the engine does, with its FATAL log as the message.
            public string ValidateSerial(string serial)
            {
                throw new COMException("[FATAL] Serial number refused", unchecked((int)0x80070056));
            }

            public string HashFile(string fileName)
            {
                using (var sha256 = SHA256.Create())
                using (var stream = File.OpenRead(fileName))
                {
                    return BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", "");
                }
            }

            // The subject of the file's Authenticode signer; none when the file is not signed.
            public void GetPublishers(string fileName, out string[] publishers)
            {
                try
                {
                    publishers = new[] { X509Certificate.CreateFromSignedFile(fileName).Subject };
                }
                catch (CryptographicException)
                {
                    publishers = new string[0];
                }
            }
        }
    }
}
