using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Telemetry
{
    /// <summary>
    /// Participation of a configuration share in the Customer Experience Improvement Program. The
    /// choice is kept in the share's general folder: a share ID means participation, an empty one
    /// that the share does not participate.
    /// </summary>
    public static class CeipOptIn
    {
        private static readonly string FileName = Path.Combine("FlexRepository", "CEIP.xml");

        /// <summary>
        /// The share ID, or an empty string when the share does not participate. A share that
        /// has no choice yet is asked about first, unless noPrompt is set (e.g. when locked down).
        /// </summary>
        public static string GetConfigShareId(string generalPath, bool noPrompt)
        {
            if (string.IsNullOrEmpty(generalPath))
            {
                return string.Empty;
            }
            string fileName = Path.Combine(generalPath, FileName);
            if (!File.Exists(fileName) && (noPrompt || !PromptForParticipation(generalPath)))
            {
                return string.Empty;
            }
            try
            {
                var document = new XmlDocument { XmlResolver = null };
                document.Load(fileName);
                return document.DocumentElement.GetAttribute("configShareId");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Asks whether the share participates and keeps the answer; false when it could not be
        /// kept.
        /// </summary>
        public static bool PromptForParticipation(string generalPath)
        {
            bool participate = MessageBox.Show(
                "Would you like this configuration share to participate in the Renvivan Customer Experience Improvement Program (CEIP)?\r\n\r\n" +
                "The console then gathers how its features are used.",
                "Renvivan CEIP", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            try
            {
                string fileName = Path.Combine(generalPath, FileName);
                Utilities.CreateFolderIfNecessary(Path.GetDirectoryName(fileName));
                var document = new XmlDocument();
                document.AppendChild(document.CreateElement("ceip")).Attributes.Append(document.CreateAttribute("configShareId")).Value =
                    participate ? Guid.NewGuid().ToString() : string.Empty;
                Utilities.SaveWithUtf8BOM(document, fileName);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error saving the CEIP participation:\r\n\r\n{ex.Message}", "Renvivan CEIP", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
