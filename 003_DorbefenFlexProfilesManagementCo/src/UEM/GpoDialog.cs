using System;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.AdmX.Data;
using Dorbefen.FlexProfiles.AdmX.Model;
using Dorbefen.FlexProfiles.AdmX.UI;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Edits one ADMX-based setting of type "gpo". Its policies are edited in the ADMX settings
    /// window on the template tree; the setting element holds them in the storage form of
    /// IGpoContents (Categories and Settings children, with the item name in "name").
    /// </summary>
    internal class GpoDialog : UemSettingsDialog
    {
        private readonly KryptonLabel labelSettings;
        private readonly KryptonButton buttonEdit;
        private readonly bool isComputer;
        private IGpoContents gpo;

        protected override bool IsComputerSetting()
        {
            return isComputer;
        }

        internal GpoDialog(string folder, bool isComputerSetting) : base(folder)
        {
            isComputer = isComputerSetting;
            Text = "ADMX-based Settings";
            xmlType = "gpo";

            labelSettings = AddLabel("Settings", "No ADMX-based settings are configured.");
            buttonEdit = AddRightAlignedButton("Edit", "&Edit...");
            buttonEdit.Click += (_, __) => EditSettings();
        }

        private void EditSettings()
        {
            Tree tree = MainForm.GetGpoLoader().TreeOfCategories;
            // The settings window lists the User side of the tree, so computer settings swap in
            // the Machine side.
            if (isComputer)
            {
                tree = new Tree(tree.User, tree.Machine);
            }

            using (var form = new GpoForm(tree, gpo))
            {
                form.ShowDialog(this);
            }

            if (gpo.IsDirty)
            {
                MarkDirty();
                SetLabel();
            }
        }

        private void SetLabel()
        {
            labelSettings.Text = gpo.Settings.Count == 0 ? "No ADMX-based settings are configured." : "ADMX-based settings are configured.";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose(labelSettings);
                Dispose(buttonEdit);
            }
            base.Dispose(disposing);
        }

        protected override bool LoadUemTypeSpecificAttributes()
        {
            // The storage form needs a name; a new item has none yet.
            var element = (XmlElement)setting.Clone();
            element.SetAttribute("name", FileName ?? string.Empty);
            try
            {
                gpo = GpoContentsFactory.ConstructFromString("<userEnvironmentSettings>" + element.OuterXml + "</userEnvironmentSettings>");
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error loading User Environment settings file '{FileName}':\r\n\r\n{ex.Message}", "Error loading User Environment settings file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            gpo.Name = FileName;
            SetLabel();
            return true;
        }

        protected override bool SaveUemTypeSpecificAttributes(string fileName)
        {
            if (gpo.Settings.Count == 0)
            {
                return !validator.ShowErrorMessage("No ADMX-based settings are configured.");
            }

            gpo.Name = fileName;
            var stored = new XmlDocument { XmlResolver = null };
            stored.LoadXml(gpo.InternalStorage);

            // The policies replace the element's children; its attributes (label, tag, ...) stay.
            while (setting.HasChildNodes)
            {
                setting.RemoveChild(setting.FirstChild);
            }
            foreach (XmlNode node in stored.DocumentElement["setting"].ChildNodes)
            {
                setting.AppendChild(setting.OwnerDocument.ImportNode(node, true));
            }
            SetAttribute("name", fileName);
            return true;
        }
    }
}
