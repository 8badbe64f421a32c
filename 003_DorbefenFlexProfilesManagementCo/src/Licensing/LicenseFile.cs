using System;
using System.IO;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing {
    /// <summary>
    /// Reads and evaluates the file once, in the constructor. Later changes to the file are not
    /// seen.
    /// </summary>
    public class LicenseFile {
        public bool RequiresAttention {
            get { return evaluationResult.RequiresAttention; }
        }

        public string Description {
            get { return evaluationResult.Description; }
        }

        public bool IsDorbefenLicenseFile {
            get; private set;
        }

        public bool IsRenvivanLicenseKey {
            get; private set;
        }

        public string RenvivanLicenseKey {
            get; private set;
        }

        private readonly LicenseEvaluationResult evaluationResult = new LicenseEvaluationResult();

        /// <summary>
        /// A missing file is reported without needing attention.
        /// </summary>
        public LicenseFile(string fileName) {
            if (fileName == null) {
                throw new ArgumentNullException("fileName");
            }

            // Handle license file not present.
            if (File.Exists(fileName)) {
                ProcessFile(fileName);
            } else {
                evaluationResult.Set("No license configured.", false);
            }
        }

        private void ProcessFile(string fileName) {
            // Preset to invalid so that a swallowed load or parse exception, or an unrecognized
            // root element, leaves this result in place.
            evaluationResult.Set("License invalid.");
            XmlDocument doc = new XmlDocument {
                XmlResolver = null // XmlResolver = null for CA3075 (Insecure DTD processing in XML)
            };

            try {
                doc.Load(fileName);

                // Check if this is a Renvivan license.
                var xmlAttribute = doc.SelectSingleNode(@"/agentConfiguration/setting[@type='license']/@key") as XmlAttribute;

                // A Renvivan key setting takes precedence over a licenses root and ends
                // evaluation.
                if (xmlAttribute != null) {
                    IsRenvivanLicenseKey = true;
                    RenvivanLicenseKey = xmlAttribute.Value;
                    RenvivanLicense.Evaluate(evaluationResult, RenvivanLicenseKey);
                    return;
                }

                // Use the presence of a root element named "licenses" as a rudimentary check for an dorbefen licence.
                if (doc.DocumentElement.Name == "licenses") {
                    IsDorbefenLicenseFile = true;
                    DorbefenLicense.Evaluate(evaluationResult, doc);
                }
            } catch { }
        }
    }

    /// <summary>
    /// Holds only the last outcome, because each Set overwrites both the description and the flag.
    /// </summary>
    public class LicenseEvaluationResult {
        public bool RequiresAttention {
            get; private set;
        }

        public string Description {
            get; private set;
        }

        /// <summary>
        /// Unless told otherwise, a result needs attention.
        /// </summary>
        public void Set(string description, bool requiresAttention = true) {
            Description = description;
            RequiresAttention = requiresAttention;
        }
    }
}
