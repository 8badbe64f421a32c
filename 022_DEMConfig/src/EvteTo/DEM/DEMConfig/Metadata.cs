/*
 * Marks an archive as one this code produced by writing a fixed XML marker file into a folder. On
 * extraction it checks that file by exact text comparison. ProfileCreator writes the marker before
 * zipping, and ProfileExtractor validates it after unzipping.
 */
using System;
using System.IO;
using System.Text;

namespace EvteTo.DEM.DEMConfig
{
    class Metadata
    {
        private const string FileName = ".DEMConfig.meta";
        private const string XmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<demConfig version=\"1\" />";

        public static bool Create(string folder, Callback callback)
        {
            try
            {
                // WriteAllText with Encoding.UTF8 writes a byte order mark. ReadAllText in
                // Validate detects and strips it, so the comparison sees only the XML text.
                File.WriteAllText(
                    Path.Combine(folder, FileName),
                    XmlContent,
                    Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException("Error creating metadata.", ex);
            }

            return false;
        }

        public static bool Validate(string folder, Callback callback)
        {
            try
            {
                var fullFileName = Path.Combine(folder, FileName);
                // The comparison is exact, including the \r\n line break, so any edit to the file
                // makes it invalid. A missing file throws and is reported by the catch below.
                var valid = File.ReadAllText(Path.Combine(folder, FileName)) == XmlContent;
                if (valid)
                {
                    // The marker is deleted only when it is valid, so the extractor's later
                    // non-recursive delete of UserProfile can succeed.
                    File.Delete(fullFileName);
                }
                else
                {
                    callback.HandleException("Metadata is invalid.", new InvalidDataException());
                }

                return valid;
            }
            catch (Exception ex)
            {
                callback.HandleException("Error validating metadata.", ex);
            }

            return false;
        }
    }
}
