/*
 * Edits one migrate-type user environment setting: source and target Flex config files (optionally
 * inside a silo), an imported migration XML, and overwrite, log file and verbose options. The
 * constructor builds the controls, and each browse handler splits a local pick into silo and
 * relative path. LoadUemTypeSpecificAttributes fills the fields from the setting element and
 * requires a companion migration file named after the settings file. SaveUemTypeSpecificAttributes
 * validates, copies the imported XML into the folder as that companion file and writes the
 * attributes. HandleRename keeps the companion file in step with a renamed setting, and the static
 * search helpers flatten a setting element into field/value pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.Search;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM;

internal class MigrateDialog : UemSettingsDialog
{
    /// <summary>
    /// Suffix added to the settings file name to name the companion migration XML file in the same
    /// folder.
    /// </summary>
    public const string FlexMigrateExtension = ".FlexMigrate";
    private const string migrationXMLFileIsConfigured = "Migration XML file is configured.";
    private readonly KryptonLabel labelSource;
    private readonly KryptonLabel labelTarget;
    private readonly KryptonLabel labelXML;
    private readonly KryptonCheckBox cbOverwrite;
    private readonly KryptonTextBox textLogFile;
    private readonly KryptonCheckBox cbVerbose;
    private string source;
    private string target;
    /// <summary>
    /// Full path of the XML imported in this session; null means nothing was imported, which
    /// decides whether Save copies a file and whether HandleRename deletes or moves one.
    /// </summary>
    private string migrationXmlSource;
    /// <summary>
    /// Silo names stay empty when the picked config file is not local.
    /// </summary>
    private string inputSilo;
    private string outputSilo;
    #region
    private const string SearchFieldSource = "Source";
    private const string SearchFieldTarget = "Target";
    private const string SearchFieldOverwrite = "Overwrite target profile archive if it already exists";
    private const string SearchFieldLog = "Log file";
    private const string SearchFieldVerbose = "Verbose logging";
    #endregion

    internal MigrateDialog(string folder)
        : base(folder)
    {
        Text = "Application Migration";
        xmlType = "migrate";

        labelSource = AddBrowsableLabel("source", "Source:", "Select",
            (sender, _) =>
            {
                if (BrowseFlexConfig(sender, "Select Source Flex Config File", out var local))
                {
                    MarkDirty();
                    source = labelSource.Text;
                    if (local)
                    {
                        // Splitting into at most two parts keeps only the first segment as the
                        // silo, so "S1\dir\app" gives silo "S1" and source "dir\app".
                        var parts = source.Split(new[] { '\\' }, 2);
                        inputSilo = parts[0];
                        source = parts[1];
                    }
                    else
                    {
                        inputSilo = string.Empty;
                    }

                    // The silo goes into the setting at once, while input and output are written
                    // only on save; Save's same-source-and-target check reads the silos back from
                    // the setting.
                    SetAttribute("inputSilo", inputSilo);
                    SetConfigLabel(labelSource, source, inputSilo);
                }
            });
        labelSource.Text = @"Not configured.";

        labelTarget = AddBrowsableLabel("target", "Target:", "Select",
            (sender, _) =>
            {
                if (BrowseFlexConfig(sender, "Select Target Flex Config File", out var local))
                {
                    MarkDirty();
                    target = labelTarget.Text;
                    if (local)
                    {
                        var parts = target.Split(new[] { '\\' }, 2);
                        outputSilo = parts[0];
                        target = parts[1];
                    }
                    else
                    {
                        outputSilo = string.Empty;
                    }

                    SetAttribute("outputSilo", outputSilo);
                    SetConfigLabel(labelTarget, target, outputSilo);
                }
            });
        labelTarget.Text = @"Not configured.";

        cbOverwrite = AddCheckbox("cbOverwrite", SearchFieldOverwrite);

        labelXML = AddBrowsableLabel("xml", "Migration XML:", "Import",
            (sender, _) =>
            {
                if (BrowseFile(sender, "Select the migration XML file", "Migration XML Files (*.xml)|*.xml|All Files (*.*)|*.*"))
                {
                    MarkDirty();
                    migrationXmlSource = labelXML.Text;
                    // The label shows a fixed message instead of the path, which is kept only in
                    // migrationXmlSource.
                    labelXML.Text = migrationXMLFileIsConfigured;
                    (labelXML.Tag as KryptonButton).Text = @"Update";
                }
            });
        labelXML.Text = @"Not configured.";

        textLogFile = AddTextBox("textLogFile", "Log file:");
        cbVerbose = AddCheckbox("cbVerbose", SearchFieldVerbose);
        cbVerbose.Left = textLogFile.Left;
        // Verbose logging only matters with a log file, so the checkbox is enabled only while the
        // log file text is not empty.
        textLogFile.TextChanged += (_, _) =>
        {
            cbVerbose.Enabled = textLogFile.Text.Length > 0;
        };

        ShowRunOnce();
    }

    /// <summary>
    /// Builds the display form used here and in search, e.g. silo "S1" and value "dir\app" give
    /// "[Silo 'S1']\dir\app"; an empty silo shows the value alone.
    /// </summary>
    private static void SetConfigLabel(KryptonLabel label, string value, string silo)
    {
        if (string.IsNullOrEmpty(silo))
            label.Text = value;
        else
            label.Text = string.Format("[Silo '{0}']\\{1}", silo, value);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Dispose(labelSource);
            Dispose(labelTarget);
            Dispose(labelXML);
            Dispose(cbOverwrite);
            Dispose(textLogFile);
            Dispose(cbVerbose);
        }

        base.Dispose(disposing);
    }

    protected override bool LoadUemTypeSpecificAttributes()
    {
        // Passing null strips the extension that Save appends, so "app.INI" becomes "app".
        source = Path.ChangeExtension(setting.GetAttribute("input"), null);
        target = Path.ChangeExtension(setting.GetAttribute("output"), null);

        // Only a setting that already has a file name is checked: its xml attribute must equal
        // FileName plus the suffix (ignoring case) and that file must exist in the folder, or
        // loading fails.
        if (!string.IsNullOrEmpty(FileName))
        {
            string xml = FileName + FlexMigrateExtension;
            if (string.Compare(xml, setting.GetAttribute("xml"), true) != 0)
            {
                MessageBox.Show(
                    string.Format("Error loading User Environment settings file '{0}':\r\n\r\nInvalid migration XML.",
                        FileName), "Error loading User Environment settings file", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return false;
            }

            if (!File.Exists(Path.Combine(folderName, xml)))
            {
                MessageBox.Show(
                    string.Format("Error loading User Environment settings file '{0}':\r\n\r\nMigration XML file not found.",
                        FileName), "Error loading User Environment settings file", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return false;
            }

            inputSilo = setting.GetAttribute("inputSilo");
            outputSilo = setting.GetAttribute("outputSilo");
            SetConfigLabel(labelSource, source, inputSilo);
            SetConfigLabel(labelTarget, target, outputSilo);
            labelXML.Text = migrationXMLFileIsConfigured;
            (labelXML.Tag as KryptonButton).Text = @"Update";
        }

        // Only the exact string "1" counts as checked; a missing attribute gives an empty string
        // and an unchecked box.
        cbOverwrite.Checked = setting.GetAttribute("overwrite") == "1";
        textLogFile.Text = setting.GetAttribute("logFile");
        cbVerbose.Checked = setting.GetAttribute("verbose") == "1";
        cbVerbose.Enabled = textLogFile.Text.Length > 0;

        return true;
    }

    protected override void DialogShown()
    {
        // When saving is disabled, the browse buttons kept in the labels' Tag are disabled so no
        // new files can be picked.
        if (!DisableSave) return;

        if (labelSource.Tag is KryptonButton sourceButton)
            sourceButton.Enabled = false;
        if (labelTarget.Tag is KryptonButton targetButton)
            targetButton.Enabled = false;
        if (labelXML.Tag is KryptonButton xmlButton)
            xmlButton.Enabled = false;
    }

    protected override bool SaveUemTypeSpecificAttributes(string fileName)
    {
        // Each failed check returns the negation of what the validator's ShowErrorMessage returns.
        if (string.IsNullOrEmpty(source))
            return !validator.ShowErrorMessage("Source must be specified.");

        if (string.IsNullOrEmpty(target))
            return !validator.ShowErrorMessage("Target must be specified.");

        // The same path (ignoring case) is rejected only when both silos match; the same path in
        // different silos is allowed.
        if ((string.Compare(source, target, true) == 0) && (setting.GetAttribute("inputSilo") == setting.GetAttribute("outputSilo")))
            return !validator.ShowErrorMessage("Source and target must be different.");

        // With no new import, adding requires one, duplicating reuses the companion file of the
        // duplicated setting, and other actions keep the existing file.
        if (migrationXmlSource == null)
        {
            if (UemAction == UemActionType.Add)
                return !validator.ShowErrorMessage("Migration XML must be specified.");

            if (UemAction == UemActionType.Duplicate)
                migrationXmlSource = Path.Combine(folderName, DuplicateSourceFileName + FlexMigrateExtension);
        }

        // From here fileName names the companion file, which is also written to the xml attribute.
        fileName += FlexMigrateExtension;

        if (migrationXmlSource != null)
        {
            try
            {
                string migrationFileName = Path.Combine(folderName, fileName);
                // The old file is removed first because File.Copy without overwrite fails if the
                // destination exists; File.Delete does not fail on a missing file.
                File.Delete(migrationFileName);
                File.Copy(migrationXmlSource, migrationFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error copying migration XML:\r\n\r\n{0}", ex.Message), "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
        }

        // ".INI" is appended here and stripped again when the setting is loaded.
        SetAttribute("input", source + ".INI");
        SetAttribute("output", target + ".INI");
        SetAttribute("xml", fileName);
        SetAttribute("overwrite", cbOverwrite.Checked);
        SetAttribute("logFile", textLogFile.Text);
        // Verbose is saved as on only while the checkbox is enabled, i.e. a log file is set.
        SetAttribute("verbose", (cbVerbose.Enabled && cbVerbose.Checked));

        return true;
    }

    protected override void HandleRename(string oldName, string newName)
    {
        try
        {
            string sourceFile = Path.Combine(folderName, oldName + FlexMigrateExtension);
            // With a new import, the old companion file is deleted because the save path copies
            // the imported file under the saved name; otherwise the existing file is moved to the
            // new name.
            if (migrationXmlSource != null)
                File.Delete(sourceFile);
            else
                File.Move(sourceFile, Path.Combine(folderName, newName + FlexMigrateExtension));
        }
        catch (Exception ex)
        {
            // Failures are only reported in a message box; the rename itself is not stopped.
            MessageBox.Show(
                string.Format("Error {0} old migration XML:\r\n\r\n{1}", migrationXmlSource != null ? "deleting" : "renaming", ex.Message),
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    #region Search

    /// <summary>
    /// Lists this type's own search fields, which SearchMediator extends with its shared ones.
    /// </summary>
    private static IList<string> GetSearchFields()
    {
        return SearchMediator.ExtendSearchFields(new[] { SearchFieldSource, SearchFieldTarget, SearchFieldOverwrite, SearchFieldLog, SearchFieldVerbose }, true, false, false);
    }

    /// <summary>
    /// Values mirror what the dialog shows: source and target lose their extension and get the same
    /// silo prefix as SetConfigLabel.
    /// </summary>
    private static Dictionary<string, string> GetSearchValues(XmlElement setting)
    {
        Dictionary<string, string> values = new();

        string source = Path.ChangeExtension(setting.GetAttribute("input"), null);
        string silo = setting.GetAttribute("inputSilo");
        if (!string.IsNullOrEmpty(silo))
        {
            source = string.Format("[Silo '{0}']\\{1}", silo, source);
        }
        string target = Path.ChangeExtension(setting.GetAttribute("output"), null);
        silo = setting.GetAttribute("outputSilo");
        if (!string.IsNullOrEmpty(silo))
        {
            target = string.Format("[Silo '{0}']\\{1}", silo, target);
        }
        values[SearchFieldSource] = source;
        values[SearchFieldTarget] = target;

        if (setting.GetAttribute("overwrite") == "1")
        {
            // Flag options are recorded with their field name as the value and only when set;
            // unset flags add no entry.
            values[SearchFieldOverwrite] = SearchFieldOverwrite;
        }

        string logFile = setting.GetAttribute("logFile");
        // Verbose is searchable only alongside a non-empty log file, matching the rule used when
        // saving.
        if ((logFile != null) && (0 < logFile.Length))
        {
            values[SearchFieldLog] = logFile;

            if (setting.GetAttribute("verbose") == "1")
            {
                values[SearchFieldVerbose] = SearchFieldVerbose;
            }
        }

        // Adds the shared values for the fields that GetSearchFields extended.
        SearchMediator.ExtendSearchValues(setting, values, true, null, false);

        return values;
    }
    #endregion
}
