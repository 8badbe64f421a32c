/*
 * Loads the conditions criteria from the ini file, falling back to the older ProcessIfExists value
 * when ProcessCriteria is empty, and hands the control a conditions element plus the true and
 * false actions. Save reads the control back and writes ProcessCriteria and ProcessIfExists.
 * configXml, ConditionsElement, saveAsPcElement and both action fields are shared between loading
 * and saving, so Save depends on the state that Initialize left behind. When the root element was
 * pc, the control works on a detached copy, and Save swaps back to the document's pc root before
 * writing.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using Dorbefen.FlexProfiles.ManagementConsole.BinarySettings;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    ///
    /// Manages the LL / WhenMatched / Otherwise conditions controls
    /// The configset.ini is typically where this is stored in XML
    ///
    internal class ConditionsConfig
    {
        #region Privates
        readonly IniFile iniFile;
        readonly ConditionsControl conditionsControl;
        /// <summary>
        /// Holds the parsed criteria document. Save imports nodes into it and serializes from it,
        /// so it must remain the document that Initialize loaded.
        /// </summary>
        readonly XmlDocument configXml = new XmlDocument() { XmlResolver = null };
        /// <summary>
        /// Stays true unless a conditions root is loaded, and decides which root element name Save
        /// writes.
        /// </summary>
        bool saveAsPcElement = true;
        int trueAction;
        int falseAction;
        #endregion

        #region Public Interface
        public ConditionsConfig(IniFile iniFile, ConditionsControl conditionsControl)
        {
            this.iniFile = iniFile;
            this.conditionsControl = conditionsControl;

            // Initialize must run first, because it fills ConditionsElement and both actions,
            // which SetConditions passes on to the control.
            Initialize();

            conditionsControl.SetConditions(ConditionsElement, trueAction, falseAction);
        }

        public bool ProcessAtLogonAndLogoff { get; set; }

        public XmlElement ConditionsElement { get; private set; }

        public void Save(ConditionsControl conditionsControl)
        {
            trueAction = conditionsControl.WhenMatched;
            falseAction = conditionsControl.Otherwise;

            if (saveAsPcElement)
            {
                // For pc input, ConditionsElement held a detached conditions copy. Switching to
                // the document's pc root makes Save write a pc element again.
                ConditionsElement = configXml.DocumentElement;
            }

            // When the control has unknown content or is disabled, the children are kept exactly
            // as loaded and only the ll, t and f attributes are refreshed.
            if (conditionsControl.HasUnknownContent == false
                && conditionsControl.IsEnabled)
            {
                if (conditionsControl.HasConditions == false)
                {
                    trueAction = conditionsControl.WhenMatched = 3; // RunMapping
                    falseAction = conditionsControl.Otherwise = 0;  // Stop
                                                                    // We don't want PC tags when there are no conditions, so that old versions
                                                                    // of the console don't fail
                    if (ProcessAtLogonAndLogoff)
                    {
                        // Clearing both values round-trips: on reload GetLegacySettings returns a
                        // bare pc, and that keeps the defaults of ll on, t=3 and f=0.
                        iniFile.ProcessCriteria = null;
                        iniFile.ProcessIfExists = null;
                        return;
                    }
                    else
                    {
                        // GetLegacySettings maps an empty ProcessIfExists to ll='0' t='0' f='0'.
                        iniFile.ProcessIfExists = string.Empty;
                    }
                }
                else
                {
                    iniFile.ProcessIfExists = null;
                }

                if (conditionsControl.HasConditions == false)
                {
                    // ll is always 0 here, because the logon/logoff case returned above. For
                    // example, a pc root gives <pc ll='0' t='3' f='0' />.
                    iniFile.ProcessCriteria = string.Format(@"<{0} ll='0' t='{1}' f='{2}' />",
                        saveAsPcElement ? @"pc" : @"conditions",
                        trueAction,
                        falseAction);
                    return;
                }
                else
                {
                    XmlElement root = conditionsControl.GetConditions();

                    if (root == null)
                    {
                        // A null result leaves ProcessCriteria untouched, although ProcessIfExists
                        // has already been cleared.
                        return;
                    }

                    // Removes the first child each time, since the child list shrinks as nodes are
                    // removed.
                    while (ConditionsElement.FirstChild != null)
                    {
                        ConditionsElement.RemoveChild(ConditionsElement.FirstChild);
                    }

                    foreach (XmlNode node in root.ChildNodes)
                    {
                        // ImportNode deep-copies each node into configXml, because AppendChild
                        // accepts only nodes owned by the same document.
                        ConditionsElement.AppendChild(configXml.ImportNode(node, true));
                    }
                }
            }

            UpdateAttributes(ConditionsElement);

            // Removing CR and LF keeps the stored value on a single line.
            iniFile.ProcessCriteria = ConditionsElement.OuterXml.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        #endregion

        #region Privates
        void UpdateAttributes(XmlElement element)
        {
            element.SetAttribute(@"ll", ProcessAtLogonAndLogoff ? @"1" : @"0");
            element.SetAttribute(@"t", trueAction.ToString());
            element.SetAttribute(@"f", falseAction.ToString());
        }

        void Initialize()
        {
            ProcessAtLogonAndLogoff = true;
            // These defaults stay in place whenever the root lacks an attribute, including the
            // bare pc fallback.
            trueAction = (int)ConditionsControl.Action.RunMapping;
            falseAction = (int)ConditionsControl.Action.Stop;

            string criteria = iniFile.ProcessCriteria;

            if (string.IsNullOrEmpty(criteria))
            {
                criteria = GetLegacySettings();
            }

            ProcessXml(criteria);
        }

        /// <summary>
        /// Maps the older setting: null gives a bare pc with the defaults, empty gives all zeros,
        /// and any other value becomes a path condition run at logon and logoff with t=3 and f=0.
        /// </summary>
        string GetLegacySettings()
        {
            string processIfExists = iniFile.ProcessIfExists;

            if (processIfExists == null)
            {
                return @"<pc />";
            }

            if (processIfExists == string.Empty)
            {
                return @"<pc ll='0' t='0' f='0' />";
            }

            return string.Format(@"<pc ll='1' t='3' f='0'><path p='{0}' /></pc>", processIfExists);
        }

        void ProcessXml(string criteriaXml)
        {
            try
            {
                // Backwards compatibility
                if (criteriaXml.StartsWith(@"<") == false)
                {
                    // Text that does not start with "<" is decoded through Reader and then
                    // normalized. An empty or null result is reported as an XmlException below.
                    criteriaXml = Reader.UglyUglyHackDecryptString(criteriaXml);
                    criteriaXml = FixUpOldSkoolSingleOsCriterionHack(criteriaXml);
                }

                if (string.IsNullOrEmpty(criteriaXml))
                {
                    throw new System.Xml.XmlException("Error decrypting");
                }

                configXml.LoadXml(criteriaXml);

                ProcessRootElement(configXml.DocumentElement);
            }
            catch (XmlException problem)
            {
                // After the message, the method parses "<pc />". That input always succeeds, so
                // the recursion stops there and the defaults are used.
                MessageBox.Show(string.Format("Error parsing conditions configuration: {0}", problem.Message), "Error parsing conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Fall back to "unavailable" on error
                ProcessXml(@"<pc />");
            }
        }

        /// <summary>
        /// Removes the or wrapper only when it holds exactly one os element. For example, &lt;pc
        /// ll='1'&gt;&lt;or&gt;&lt;os v='x' /&gt;&lt;/or&gt;&lt;/pc&gt; becomes &lt;pc
        /// ll='1'&gt;&lt;os v='x' /&gt;&lt;/pc&gt;.
        /// </summary>
        static string FixUpOldSkoolSingleOsCriterionHack(string criteriaXml)
        {
            const string Pattern = @"^<pc [^>]+\s*>(<b [^/]+\s*/>)?<or><os [^/]+\s*/></or></pc>$";

            if (criteriaXml != null && Regex.IsMatch(criteriaXml, Pattern))
            {
                return criteriaXml.Replace(@"<or>", string.Empty).Replace(@"</or>", string.Empty);
            }

            return criteriaXml;
        }

        void ProcessRootElement(XmlElement root)
        {
            if (root.Name != @"conditions"
                && root.Name != @"pc")
            {
                throw new System.Xml.XmlException(string.Format("Invalid root element '{0}'", root.Name));
            }

            int value;

            string attr = root.GetAttribute(@"ll");

            // A missing attribute reads as an empty string, so TryParse fails and the field keeps
            // its default. Non-numeric text is ignored in the same way, while numbers out of range
            // throw.
            if (int.TryParse(attr, out value))
            {
                if (value < 0 || value > 1)
                {
                    throw new System.Xml.XmlException(string.Format("Invalid 'll' attribute '{0}'", attr));
                }

                ProcessAtLogonAndLogoff = value == 1;
            }

            attr = root.GetAttribute(@"t");

            if (int.TryParse(attr, out value))
            {
                if (value < 0 || value > 3)
                {
                    throw new System.Xml.XmlException(string.Format("Invalid 't' attribute '{0}'", attr));
                }

                trueAction = value;
            }

            attr = root.GetAttribute(@"f");

            if (int.TryParse(attr, out value))
            {
                if (value < 0 || value > 3)
                {
                    throw new System.Xml.XmlException(string.Format("Invalid 'f' attribute '{0}'", attr));
                }

                falseAction = value;
            }

            if (root.Name == @"pc")
            {
                // <pc /> elements are replaced in configXml with a <conditions />
                ConditionsElement = configXml.CreateElement(@"conditions");

                // Cloning leaves the pc root and its children intact in configXml for Save to
                // reuse.
                foreach (XmlNode node in root.ChildNodes)
                {
                    ConditionsElement.AppendChild(node.Clone());
                }
            }
            else
            {
                ConditionsElement = root;
                // A conditions root is edited in place and is saved under the conditions name.
                saveAsPcElement = false;
            }
        }
        #endregion
    }
}
