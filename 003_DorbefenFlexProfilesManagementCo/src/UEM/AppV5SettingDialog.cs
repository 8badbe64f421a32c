/*
 * Lists either the file type associations or the shortcuts of an App-V package, depending on
 * isFta; each list item shows the extension or name and carries a five-string array in Tag. OK,
 * Enter or a double-click copies the selected array into ItemName, Target, Arguments, Comment and
 * Icon in that order and closes with OK; Cancel or Escape closes without setting them.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.AppV;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Picks one shortcut or file type association of an App-V 5.x package; the chosen entry's
    /// details are read after OK.
    /// </summary>
    internal class AppV5SettingDialog : KryptonForm
    {
        private KryptonPanel kryptonPanel1;
        private KryptonLabel labelHeading;
        private KryptonListBox listItems;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        public AppV5SettingDialog(AppVFile appvFile, bool isFta)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            if (isFta)
            {
                Text = "Select File Type Association";
                labelHeading.Text = string.Format("File type associations in '{0}':", appvFile.DisplayName);
                foreach (AppVFile.Fta fta in appvFile.Ftas)
                {
                    // For a file type association, ItemName receives the extension and Comment
                    // receives the description; the array order must match the indexes read in
                    // btnOK_Click.
                    listItems.Items.Add(new KryptonListItem(AmpersandHelper.Convert(fta.Extension))
                    {
                        Tag = new[] { fta.Extension, fta.Target, fta.Arguments, fta.Description, fta.Icon }
                    });
                }
            }
            else
            {
                Text = "Select Shortcut";
                labelHeading.Text = string.Format("Shortcuts in '{0}':", appvFile.DisplayName);
                foreach (AppVFile.Shortcut shortcut in appvFile.Shortcuts)
                {
                    listItems.Items.Add(new KryptonListItem(AmpersandHelper.Convert(shortcut.Name))
                    {
                        Tag = new[] { shortcut.Name, shortcut.Target, shortcut.Arguments, shortcut.Comment, shortcut.Icon }
                    });
                }
            }

            // OK starts disabled and follows the selection; selecting the first item opens a
            // non-empty list ready to confirm.
            btnOK.Enabled = false;
            listItems.SelectedIndexChanged += (_, __) => btnOK.Enabled = listItems.SelectedIndex != -1;
            // The handler ignores both arguments, so passing nulls is enough.
            listItems.DoubleClick += (_, __) => btnOK_Click(null, null);
            if (listItems.Items.Count > 0)
            {
                listItems.SelectedIndex = 0;
            }
        }

        public string ItemName { get; private set; }
        public string Target { get; private set; }
        public string Arguments { get; private set; }
        public string Comment { get; private set; }
        /// <summary>
        /// Hides Form.Icon; this holds the package entry's icon string, not the form's icon.
        /// </summary>
        public new string Icon { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no selection nothing happens, and the dialog stays open.
            if (listItems.SelectedItem is KryptonListItem item && item.Tag is string[] details)
            {
                ItemName = details[0];
                Target = details[1];
                Arguments = details[2];
                Comment = details[3];
                Icon = details[4];
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The list is sorted, so entries appear alphabetically; the details travel in each item's
        /// Tag, so sorting does not mix them up.
        /// </summary>
        private void InitializeComponent()
        {
            kryptonPanel1 = new KryptonPanel();
            labelHeading = new KryptonLabel();
            listItems = new KryptonListBox();
            btnOK = new KryptonButton();
            btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(labelHeading);
            kryptonPanel1.Controls.Add(listItems);
            kryptonPanel1.Controls.Add(btnOK);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // labelHeading
            // 
            labelHeading.LabelStyle = LabelStyle.NormalControl;
            labelHeading.Location = new System.Drawing.Point(8, 12);
            labelHeading.Name = "labelHeading";
            labelHeading.Size = new System.Drawing.Size(360, 20);
            // 
            // listItems
            // 
            listItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listItems.Location = new System.Drawing.Point(12, 35);
            listItems.Name = "listItems";
            listItems.PaletteMode = PaletteMode.Global;
            listItems.Size = new System.Drawing.Size(360, 148);
            listItems.Sorted = true;
            listItems.TabIndex = 0;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.ButtonStyle = ButtonStyle.Standalone;
            btnOK.Location = new System.Drawing.Point(186, 189);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "&OK";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(282, 189);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&Cancel";
            // 
            // AppV5SettingDialog
            // 
            AcceptButton = btnOK;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 226);
            Controls.Add(kryptonPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AppV5SettingDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
