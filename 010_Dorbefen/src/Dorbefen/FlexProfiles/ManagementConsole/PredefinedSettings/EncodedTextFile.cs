/*
 * Reads a whole text file into Contents, remembering the encoding the reader settled on, so edited
 * text can be written back in that same encoding. Save writes to the path given to the
 * constructor, and SaveAs writes to any other path.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings
{
    public class EncodedTextFile
    {
        private readonly Encoding detectedEncoding;
        private readonly string fileName;

        public EncodedTextFile(string fileName)
        {
            this.fileName = fileName;

            // Passing true lets a byte order mark override Encoding.Default, and CurrentEncoding
            // is read only after ReadToEnd so that it reflects this detection.
            using (StreamReader reader = new StreamReader(fileName, Encoding.Default, true))
            {
                this.Contents = reader.ReadToEnd();
                this.detectedEncoding = reader.CurrentEncoding;
            }
        }

        public string Contents { get; set; }

        public void Save()
        {
            this.SaveAs(this.fileName);
        }

        public void SaveAs(string fileName)
        {
            File.WriteAllText(fileName, this.Contents, this.detectedEncoding);
        }
    }
}
