/*
 * Locates the support tool's XML settings and enforces one labelling rule across configuration
 * elements. Elements must either all carry a label attribute with a non-empty value, or none may
 * carry a non-empty one. Read checks that the configuration share and file exist and returns a
 * reader on the file. MoveTo is called per element and tracks state in static fields. The first
 * element seen fixes the mode for the whole process.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using System.Xml.XPath;

namespace Dorbefen.FlexProfiles.Support
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [SuppressMessage("Microsoft.Security", "CA2126:Type links should demand sufficiently", Justification = "There is no special security restriction")]
    class XmlSettingsLocator : IXmlSettingsLocator
    {
        #region Constants

        private const string ATTRIBUTE_LABEL = "label";
        private const string FILE_SETTINGS = "Dorbefen Flex+ Helpdesk Support Tool.xml";
        private const string MESSAGE_INVALID_CONFIGURATION = "Invalid configuration. It is not allowed to mix labelled and unlabelled configuration elements.";

        #endregion Constants

        #region Fields

        /// <summary>
        /// These fields are static, so every instance and every call for the life of the process
        /// shares them. They are never reset.
        /// </summary>
        private static OperationMode Mode = OperationMode.Undefined;
        private static int EmptyLabelCount = 0;
        private static int NonEmptyLabelCount = 0;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns true when the node has a label attribute, leaving the navigator moved onto that
        /// attribute. In Unlabelled mode, label="" is accepted but label="X" throws. In Labelled
        /// mode, empty labels are accepted only until the first non-empty one. After that, an empty
        /// label or an element without the attribute throws.
        /// </summary>
        public bool MoveTo(XPathNavigator node)
        {
            if (node.MoveToAttribute(XmlSettingsLocator.ATTRIBUTE_LABEL, string.Empty))
            {
                if (Mode == OperationMode.Undefined)
                    Mode = OperationMode.Labelled;
                
                // Trimming means a label made only of whitespace counts as empty.
                string label = (node.Value ?? String.Empty).Trim();

                if (Mode == OperationMode.Unlabelled)
                {
                    if (!String.IsNullOrEmpty(label))
                        throw new InvalidOperationException(XmlSettingsLocator.MESSAGE_INVALID_CONFIGURATION);
                    else
                        EmptyLabelCount++;
                }
                else
                {
                    if (String.IsNullOrEmpty(label))
                    {
                        if (NonEmptyLabelCount > 0)
                            throw new InvalidOperationException(XmlSettingsLocator.MESSAGE_INVALID_CONFIGURATION);
                        else
                            EmptyLabelCount++;
                    }
                    else
                        NonEmptyLabelCount++;
                }

                return true;
            }
            else
            {
                // An element without a label is allowed in Labelled mode only while no non-empty
                // label has been seen.
                if (Mode == OperationMode.Undefined)
                    Mode = OperationMode.Unlabelled;
                
                if (Mode == OperationMode.Labelled && NonEmptyLabelCount > 0)
                    throw new InvalidOperationException(XmlSettingsLocator.MESSAGE_INVALID_CONFIGURATION);
            }

            return false;
        }

        #endregion Methods

        #region IXmlSettingsLocator Members

        /// <summary>
        /// Uses the ConfigFile setting first, then ConfigFileManaged, and the built-in file name
        /// only when both are null or empty.
        /// </summary>
        private static string ConfigFile
        {
            get
            {
                string fileName = Properties.Settings.Default.ConfigFile;
                if (string.IsNullOrEmpty(fileName))
                    fileName = Properties.Settings.Default.ConfigFileManaged;
                if (string.IsNullOrEmpty(fileName))
                    fileName = XmlSettingsLocator.FILE_SETTINGS;
                return fileName;
            }
        }

        /// <summary>
        /// Both checks throw InvalidOperationException. Program shows that message as the entire
        /// error text and exits.
        /// </summary>
        public System.Xml.XmlReader Read(System.Configuration.XmlSettingScope scope)
        {
            string configPath = MainForm.ConfigPath;
            if (!Directory.Exists(configPath))
                throw new InvalidOperationException("The Renvivan DEM configuration share does not exist or is not accessible.\n\nPlease contact your system administrator.");

            string path = Path.Combine(configPath, ConfigFile);
            if (!File.Exists(path))
                throw new InvalidOperationException("The configuration file for the Renvivan DEM Helpdesk Support Tool does not exist or is not accessible.\n\nPlease contact your system administrator.");

            // The returned reader holds the file open and is not disposed here.
            return XmlReader.Create(path);
        }

        #endregion IXmlSettingsLocator Members

        #region Nested Types

        enum OperationMode
        {
            Undefined, Unlabelled, Labelled
        };

        #endregion Nested Types
    }
}
