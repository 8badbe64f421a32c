/*
 * Edits an application-migration User Environment setting: a source and a target Flex config file,
 * each optionally inside a silo, an overwrite flag, an optional log file with verbose logging, and
 * a migration XML file kept beside the setting as a companion file with the .FlexMigrate
 * extension. Browse handlers wired in the constructor update the fields, labels and silo
 * attributes as the user picks files. LoadUemTypeSpecificAttributes fills the controls from the
 * setting element, SaveUemTypeSpecificAttributes validates them, copies the migration XML and
 * writes the attributes back, and HandleRename keeps the companion file in step with the setting's
 * name. The static search helpers build the same display text from an XML element alone.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;
    using ComponentFactory.Krypton.Toolkit;
    using Dorbefen.FlexProfiles.ManagementConsole;
    using Dorbefen.FlexProfiles.ManagementConsole.Search;

    internal class MigrateDialog : UemSettingsDialog
    {
        public const string FlexMigrateExtension = ".FlexMigrate";
        const string MigrationXMLFileIsConfigured = "Migration XML file is configured.";

        readonly KryptonLabel labelSource;
        readonly KryptonLabel labelTarget;
        readonly KryptonLabel labelXml;
        readonly KryptonCheckBox cbOverwrite;
        readonly KryptonTextBox textLogFile;
        readonly KryptonCheckBox cbVerbose;

        /// <summary>
        /// Source and target hold the config path without its silo prefix and without the .INI
        /// extension, which Save adds back.
        /// </summary>
        string source;
        string target;
        string migrationXmlSource;   // set only if the migration XML was or is to be imported
        /// <summary>
        /// Empty when the chosen config is not inside a silo; Load reads these straight from the
        /// setting's attributes.
        /// </summary>
        string inputSilo;
        string outputSilo;

        const string SearchFieldSource = "Source";
        const string SearchFieldTarget = "Target";
        const string SearchFieldOverwrite = "Overwrite target profile archive if it already exists";
        const string SearchFieldLog = "Log file";
        const string SearchFieldVerbose = "Verbose logging";

        internal MigrateDialog(string folder)
        : base(folder)
        {
            Text = "Application Migration";
            xmlType = "migrate";


            labelSource = AddBrowsableLabel("source", "Source:", "Select", delegate(object sender, EventArgs _)
            {
                bool silo;
                if (BrowseFlexConfig(sender, "Select Source Flex Config File", out silo))
                {
                    MarkDirty();

                    source = labelSource.Text;
                    if (silo)
                    {
                        // Splitting at the first backslash only separates the silo from the rest
                        // of the path, e.g. "S1\Apps\Word" gives silo "S1" and source "Apps\Word".
                        string[] split = source.Split(new char[] { '\\' }, 2);
                        inputSilo = split[0];
                        source = split[1];
                    }
                    else
                        inputSilo = string.Empty;

                    // The silo attribute is written at browse time, not at save time, because
                    // Save's "source and target must be different" check reads both silos back
                    // from the setting element.
                    SetAttribute("inputSilo", inputSilo);

                    // The label is rewritten because BrowseFlexConfig left the raw silo-prefixed
                    // path in it.
                    SetConfigLabel(labelSource, source, inputSilo);
                }
            });

            labelSource.Text = "Not configured.";


            labelTarget = AddBrowsableLabel("target", "Target:", "Select", delegate(object sender, EventArgs _)
            {
                bool silo;
                if (BrowseFlexConfig(sender, "Select Target Flex Config File", out silo))
                {
                    MarkDirty();

                    target = labelTarget.Text;
                    if (silo)
                    {
                        string[] split = target.Split(new char[] { '\\' }, 2);
                        outputSilo = split[0];
                        target = split[1];
                    }
                    else
                        outputSilo = string.Empty;

                    SetAttribute("outputSilo", outputSilo);

                    SetConfigLabel(labelTarget, target, outputSilo);
                }
            });

            labelTarget.Text = "Not configured.";


            cbOverwrite = AddCheckbox("cbOverwrite", SearchFieldOverwrite);


            labelXml = AddBrowsableLabel("xml", "Migration XML:", "Import", delegate (object sender, EventArgs _)
            {
                if (BrowseFile(sender, "Select the migration XML file", "Migration XML Files (*.xml)|*.xml|All Files (*.*)|*.*"))
                {
                    MarkDirty();

                    // The chosen path is kept only in migrationXmlSource; the label then shows a
                    // fixed message, so the file is copied at save time from this field.
                    migrationXmlSource = labelXml.Text;
                    labelXml.Text = MigrationXMLFileIsConfigured;

                    ((KryptonButton)labelXml.Tag).Text = "Update";
                }
            });

            labelXml.Text = "Not configured.";


            textLogFile = AddTextBox("textLogFile", "Log file:");
            cbVerbose = AddCheckbox("cbVerbose", SearchFieldVerbose);
            // Lines the checkbox up under the log file text box.
            cbVerbose.Left = textLogFile.Left;
            textLogFile.TextChanged += delegate(object _, EventArgs __)
            {
                // Verbose logging doesn't make sense without a log file
                cbVerbose.Enabled = (textLogFile.Text.Length > 0);
            };

            ShowRunOnce();
        }

        /// <summary>
        /// Formats a config path for display, e.g. silo "S1" and value "Apps\Word" give "[Silo
        /// 'S1']\Apps\Word"; without a silo the bare value is shown.
        /// </summary>
        static void SetConfigLabel(KryptonLabel label, string value, string silo)
        {
            if (string.IsNullOrEmpty(silo))
                label.Text = value;
            else
                label.Text = string.Format(@"[Silo '{0}']\{1}", silo, value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(labelSource);
                Dispose(labelTarget);

                Dispose(labelXml);
                Dispose(cbOverwrite);
                Dispose(textLogFile);
                Dispose(cbVerbose);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // ChangeExtension with null strips the extension, e.g. "Apps\Word.INI" becomes
            // "Apps\Word".
            source = Path.ChangeExtension(setting.GetAttribute("input"), null);
            target = Path.ChangeExtension(setting.GetAttribute("output"), null);
            // The companion-file checks and silo labels apply only when the setting already has a
            // file name.
            if (!string.IsNullOrEmpty(FileName))
            {
                string fileName = FileName + FlexMigrateExtension;

                // The stored xml attribute must name this setting's own companion file, compared
                // case-insensitively, e.g. FileName "Word" expects "Word.FlexMigrate".
                if (string.Compare(fileName, setting.GetAttribute("xml"), true) != 0)
                {
                    MessageBox.Show(string.Format("Error loading User Environment settings file '{0}':\r\n\r\n" +
                    "Invalid migration XML.", FileName),
                    "Error loading User Environment settings file",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else if (!File.Exists(Path.Combine(folderName, fileName)))
                {
                    MessageBox.Show(string.Format("Error loading User Environment settings file '{0}':\r\n\r\n" +
                    "Migration XML file not found.", FileName),
                    "Error loading User Environment settings file",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }


                // Load returns false before this point when the companion file is missing or
                // misnamed, so the silo labels are only filled for a valid setting.
                inputSilo = setting.GetAttribute("inputSilo");
                outputSilo = setting.GetAttribute("outputSilo");

                SetConfigLabel(labelSource, source, inputSilo);
                SetConfigLabel(labelTarget, target, outputSilo);

                labelXml.Text = MigrationXMLFileIsConfigured;
                ((KryptonButton)labelXml.Tag).Text = "Update";
            }

            // Flags are stored as "1" for true; any other value, including a missing attribute,
            // reads as unchecked.
            cbOverwrite.Checked = (setting.GetAttribute("overwrite") == "1");

            textLogFile.Text = setting.GetAttribute("logFile");
            cbVerbose.Checked = (setting.GetAttribute("verbose") == "1");
            cbVerbose.Enabled = (textLogFile.Text.Length > 0);   // Verbose logging doesn't make sense without a log file

            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            // Each failed check returns the negation of ShowErrorMessage's result, and the
            // attributes are left unwritten.
            if (string.IsNullOrEmpty(source))
                return !validator.ShowErrorMessage("Source must be specified.");
            else if (string.IsNullOrEmpty(target))
                return !validator.ShowErrorMessage("Target must be specified.");
            else if (string.Compare(source, target, true) == 0 && setting.GetAttribute("inputSilo") == setting.GetAttribute("outputSilo"))
                return !validator.ShowErrorMessage("Source and target must be different.");
            else if (migrationXmlSource == null)
            {
                // A new setting must have an imported XML; a duplicate copies the companion file
                // of the setting it was duplicated from; for other actions migrationXmlSource
                // stays null and the existing companion file is left as it is.
                if (UemAction == UemActionType.New)
                    return !validator.ShowErrorMessage("Migration XML must be specified.");
                else if (UemAction == UemActionType.Duplicate)
                    migrationXmlSource = Path.Combine(folderName, DuplicateSourceFileName + FlexMigrateExtension);
            }

            // The companion file takes the setting's file name plus the extension, e.g. "Word"
            // becomes "Word.FlexMigrate".
            fileName += FlexMigrateExtension;
            if (migrationXmlSource != null)
            {
                try
                {
                    string migrateXml = Path.Combine(folderName, fileName);
                    // File.Copy without the overwrite flag fails if the destination exists, so any
                    // earlier copy is deleted first; File.Delete does not fail when the file is
                    // absent.
                    File.Delete(migrateXml);
                    File.Copy(migrationXmlSource, migrateXml);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(string.Format("Error copying migration XML:\r\n\r\n{0}", exc.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning false here stops the attributes from being written when the XML
                    // could not be copied.
                    return false;
                }
            }


            SetAttribute("input", source + ".INI");
            SetAttribute("output", target + ".INI");
            SetAttribute("xml", fileName);

            SetAttribute("overwrite", cbOverwrite.Checked);

            SetAttribute("logFile", textLogFile.Text);
            // Verbose is saved as true only while the checkbox is enabled, that is, only when a
            // log file name has been entered.
            SetAttribute("verbose", (cbVerbose.Enabled && cbVerbose.Checked));

            return true;
        }

        protected override void HandleRename(string oldName, string newName)
        {
            //
            // If the .FlexMigrate file was inherited from the template, just delete the old
            // .FlexMigrate file, otherwise rename it.
            //
            try
            {
                string oldPath = Path.Combine(folderName, oldName + FlexMigrateExtension);
                // When migrationXmlSource is set, Save copies the XML under the name it is given,
                // so only the old-named file needs removing.
                if (migrationXmlSource != null)
                    File.Delete(oldPath);
                else
                    File.Move(oldPath, Path.Combine(folderName, newName + FlexMigrateExtension));
            }
            catch (Exception exc)
            {
                // The error is shown but not rethrown, so the rename of the setting itself goes
                // on.
                MessageBox.Show(string.Format("Error {0} old migration XML:\r\n\r\n{1}", (migrationXmlSource != null) ? "deleting" : "renaming", exc.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Lists the field captions, which SearchMediator then extends with its common fields.
        /// </summary>
        static IList<string> GetSearchFields()
        {
            return SearchMediator.ExtendSearchFields(new string[] { SearchFieldSource, SearchFieldTarget, SearchFieldOverwrite, SearchFieldLog, SearchFieldVerbose }, true);
        }

        /// <summary>
        /// Builds the searchable text for one setting from its XML element, in the same display
        /// format as the dialog's labels.
        /// </summary>
        static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            string source = Path.ChangeExtension(setting.GetAttribute("input"), null);
            string silo = setting.GetAttribute("inputSilo");
            if (!string.IsNullOrEmpty(silo))
                source = string.Format(@"[Silo '{0}']\{1}", silo, source);
            string target = Path.ChangeExtension(setting.GetAttribute("output"), null);
            silo = setting.GetAttribute("outputSilo");
            if (!string.IsNullOrEmpty(silo))
                target = string.Format(@"[Silo '{0}']\{1}", silo, target);

            values[SearchFieldSource] = source;
            values[SearchFieldTarget] = target;

            // Set flags are stored with their own caption as the value; unset flags get no entry
            // at all.
            if (setting.GetAttribute("overwrite") == "1")
                values[SearchFieldOverwrite] = SearchFieldOverwrite;

            string logFile = setting.GetAttribute("logFile");
            // Verbose is listed only together with a log file, matching the rule that verbose
            // logging needs a log file.
            if (!string.IsNullOrEmpty(logFile))
            {
                values[SearchFieldLog] = logFile;
                if (setting.GetAttribute("verbose") == "1")
                    values[SearchFieldVerbose] = SearchFieldVerbose;
            }

            // SearchMediator adds its common values to the same dictionary before it is returned.
            SearchMediator.ExtendSearchValues(setting, values, true, null);
            return values;
        }
    }
}
