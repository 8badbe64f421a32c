/*
 * Reads a whole text file and remembers the encoding StreamReader settled on: the byte-order mark
 * if one is present, otherwise Encoding.Default. Save and SaveAs write Contents back in that same
 * encoding.
 */
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public class EncodedTextFile
    {
        private readonly Encoding detectedEncoding;
        private readonly string fileName;

        public string Contents { get; set; }

        public EncodedTextFile(string fileName)
        {
            this.fileName = fileName;

            // read existing file to get encoding
            using (var reader = new StreamReader(fileName, Encoding.Default, detectEncodingFromByteOrderMarks:true))
            {
                Contents = reader.ReadToEnd();
                // Read after ReadToEnd, because the reader only settles its encoding once it has
                // read data.
                detectedEncoding = reader.CurrentEncoding;
            }
        }

        public void Save()
        {
            SaveAs(fileName);
        }

        public void SaveAs(string fileName)
        {
            File.WriteAllText(fileName, Contents, detectedEncoding);
        }
    }
}
