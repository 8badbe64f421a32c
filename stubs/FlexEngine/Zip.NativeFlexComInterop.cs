// Managed stand-in for the FlexEngine COM class NativeFlexComInterop (the native engine is not here); really zips and unzips with System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace EvteTo.DEM.DEMConfig
{
    partial class Zip
    {
        private class NativeFlexComInterop : IFlexProfilesEngine2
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
        }
    }
}
