using System;
using System.Xml;
using System.Globalization;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing {
    /// <summary>
    /// Evaluates a parsed license document and writes the outcome into the caller's result. The
    /// constructor does all the work.
    /// </summary>
    public class DorbefenLicense {
        private readonly LicenseEvaluationResult evaluationResult;

        /// <summary>
        /// Only the effect on evaluationResult matters. The instance is discarded.
        /// </summary>
        public static void Evaluate(LicenseEvaluationResult evaluationResult, XmlDocument doc) {
            new DorbefenLicense(evaluationResult, doc);
        }

        public DorbefenLicense(LicenseEvaluationResult evaluationResult, XmlDocument doc) {
            this.evaluationResult = evaluationResult;

            // Check for Renvivan license.
            XmlNode node = GetLicenseNode(doc);

            // Check for dorbefen license.
            if (node == null) {
                // The fallback binds the prefix to this namespace and also filters on product and
                // edition, so licenses for other products or editions do not match.
                node = GetLicenseNode(doc, "[@product='Flex Profiles' and @edition='Advanced']", "http://dorbefen.com/licensing/1.0");
            }

            // If we didn't find either type of license, it is invalid.
            if (node == null) {
                evaluationResult.Set("License invalid.");
                return;
            }

            // Both lookups already require expiryDate, so only trialExpiryDate decides between
            // perpetual and dated.
            XmlAttribute attribute = node.Attributes["trialExpiryDate"];

            // If the dorbefen license has no expiry, it is perpetual.
            if (attribute == null) {
                evaluationResult.Set("Perpetual license installed.", false);
                return;
            }

            // Check against expiry date.
            ProcessExpiry(attribute.Value);
        }

        /// <summary>
        /// With the defaults, the prefix maps to the empty namespace, which matches unqualified
        /// elements. Only the first matching license element is used.
        /// </summary>
        private XmlNode GetLicenseNode(XmlDocument doc, string attributeQuery = "", string namespaceUri = "") {
            // We must add a namespace manager because the node isn't namespace qualified but the schema namespace is referenced.
            var namespaceManager = new XmlNamespaceManager(doc.NameTable);
            namespaceManager.AddNamespace("i", namespaceUri);
            return doc.SelectSingleNode(string.Format("/i:licenses/i:license{0}[@expiryDate]", attributeQuery), namespaceManager);
        }

        private void ProcessExpiry(string trialExpiryDate) {
            // Only a midnight time part is cut, leaving the first 10 characters. Any other time
            // part keeps the length above 10, so it is reported as invalid.
            if (trialExpiryDate.EndsWith("T00:00:00")) {
                // Guard against date format changes by only comparing expiryDate att as vu:date. I.e. discard the time part.
                trialExpiryDate = trialExpiryDate.Substring(0, 10);
            }

            DateTime expiryDate;
            // The null provider means the current culture is used for parsing.
            if (trialExpiryDate.Length == 10 && DateTime.TryParse(trialExpiryDate, null, DateTimeStyles.RoundtripKind, out expiryDate)) {
                DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                long daysLeft = (long)(expiryDate - today).TotalDays;

                // The count includes the expiry day itself. Expiry today gives 0 + 1 = 1, which is
                // "expires tomorrow". Expiry yesterday gives 0, which is "expired today".
                daysLeft++;

                if (daysLeft > 0) {
                    if (daysLeft == 1) {
                        evaluationResult.Set("License expires tomorrow.");
                    } else if (daysLeft <= 90) {
                        evaluationResult.Set(string.Format("License expires in {0} days, on {1}.", daysLeft, trialExpiryDate));
                    } else {
                        evaluationResult.Set(string.Format("License expires on {0}.", trialExpiryDate), false);
                    }
                } else {
                    if (daysLeft == 0 || daysLeft == -1) {
                        // This builds either "today" or "yesterday".
                        evaluationResult.Set(string.Format("License expired {0}day.", daysLeft == 0 ? "to" : "yester"));
                    } else {
                        evaluationResult.Set(string.Format("License expired on {0}.", trialExpiryDate));
                    }
                }
            } else {
                evaluationResult.Set("License invalid.");
            }
        }
    }
}
