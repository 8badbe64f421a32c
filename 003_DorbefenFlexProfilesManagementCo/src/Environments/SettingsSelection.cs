/*
 * A modal Krypton dialog that lets the user pick one environment from environmentSettings.Settings
 * and optionally mark it as the default. The constructor copies the settings into a sorted
 * dictionary with names converted by AmpersandHelper, binds it to the drop-down list and
 * preselects previousSelection if any entry has that path. SetDefaultState keeps the checkbox in
 * step with the selection, a checkbox click sets the pending default name, and only OK writes that
 * name back to environmentSettings.Default.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using ComponentFactory.Krypton.Toolkit;


namespace Dorbefen.FlexProfiles.ManagementConsole.Environments
{
    public class SettingsSelection : KryptonForm
    {
        private readonly EnvironmentSettings environmentSettings;
        private String defaultEnvironment;
        private IContainer components;
        private KryptonPanel kryptonPanel;
        private KryptonComboBox combo;
        private KryptonButton btnCancel;
        private KryptonButton btnOK;
        private KryptonCheckBox cbDefault;
        /// <summary>
        /// Keys are converted names and values are paths; being sorted, the combo lists entries by
        /// converted name, and two names converting to the same key make Add throw.
        /// </summary>
        private readonly SortedDictionary<string, string> escapedSettings = new SortedDictionary<string, string>();

        public SettingsSelection(EnvironmentSettings environmentSettings, string previousSelection)
        {
            InitializeComponent();
            WinFormHelpers.DPIHelper.Initialize(this);

            this.environmentSettings = environmentSettings;
            this.defaultEnvironment = AmpersandHelper.Convert(environmentSettings.Default);
            foreach ( KeyValuePair<string,string> item in environmentSettings.Settings )
            {
                escapedSettings.Add(AmpersandHelper.Convert(item.Key), item.Value);
            }
            // A BindingSource over the dictionary yields KeyValuePair items, which is why the
            // members are "Key" and "Value".
            combo.DataSource = new System.Windows.Forms.BindingSource(escapedSettings, null);
            combo.DisplayMember = "Key";
            combo.ValueMember = "Value";
            if (escapedSettings.ContainsValue(previousSelection))
            {
                combo.SelectedValue = previousSelection;
                SetDefaultState();
            }
            // With exactly one entry, OK runs as soon as the form appears, so the caller gets that
            // entry without user input.
            if ( escapedSettings.Count == 1 )
            {
                Shown += (_, __) =>
                {
                    btnOK_Click(null, null);
                };
            }
        }

        private void SetDefaultState()
        {
            if (String.IsNullOrEmpty(defaultEnvironment) || !escapedSettings.ContainsKey(defaultEnvironment))
            {
                cbDefault.Checked = false;
            }
            else
            {
                // Compares paths, so any name sharing the default's path also shows as default.
                cbDefault.Checked = Path == escapedSettings[defaultEnvironment];
            }
        }

        public String Path
        {
            get { return combo.SelectedValue as String; }
        }

        public String Description
        {
            get { return WinFormHelpers.AmpersandHelper.Revert(combo.Text); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cancel has no handler, so environmentSettings stays unchanged unless OK runs.
            environmentSettings.Default = AmpersandHelper.Revert(defaultEnvironment);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cbDefault_Click(object sender, EventArgs e)
        {
            // The box is checked only while the selection is the default, so unchecking clears the
            // default altogether.
            if (cbDefault.Checked)
            {
                this.defaultEnvironment = Description;
            }
            else
            {
                this.defaultEnvironment = null;
            }
        }

        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetDefaultState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel = new KryptonPanel();
            this.cbDefault = new KryptonCheckBox();
            this.btnCancel = new KryptonButton();
            this.btnOK = new KryptonButton();
            this.combo = new KryptonComboBox();
            ((ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.cbDefault);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Controls.Add(this.btnOK);
            this.kryptonPanel.Controls.Add(this.combo);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Location = new Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.kryptonPanel.Size = new Size(284, 104);
            this.kryptonPanel.TabIndex = 1;
            // 
            // cbDefault
            // 
            this.cbDefault.LabelStyle = LabelStyle.NormalControl;
            this.cbDefault.Location = new Point(13, 40);
            this.cbDefault.Name = "cbDefault";
            this.cbDefault.PaletteMode = PaletteMode.Global;
            this.cbDefault.Size = new Size(173, 20);
            this.cbDefault.TabIndex = 1;
            this.cbDefault.Text = "Use as default environment";
            this.cbDefault.Values.ExtraText = "";
            this.cbDefault.Values.Image = null;
            this.cbDefault.Values.Text = "Use as default environment";
            this.cbDefault.Click += new EventHandler(this.cbDefault_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(182, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = PaletteMode.Global;
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new Point(86, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = PaletteMode.Global;
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // combo
            // 
            this.combo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.combo.DropBackStyle = PaletteBackStyle.ControlClient;
            this.combo.DropButtonStyle = ButtonStyle.InputControl;
            this.combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo.DropDownWidth = 260;
            this.combo.InputControlStyle = InputControlStyle.Standalone;
            this.combo.ItemStyle = ButtonStyle.ListItem;
            this.combo.Location = new Point(12, 12);
            this.combo.Name = "combo";
            this.combo.PaletteMode = PaletteMode.Global;
            this.combo.Size = new Size(260, 21);
            this.combo.TabIndex = 0;
            this.combo.SelectedIndexChanged += new EventHandler(this.combo_SelectedIndexChanged);
            // 
            // SettingsSelection
            // 
            this.AcceptButton = this.btnOK;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 104);
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(1300, 142);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 142);
            this.Name = "SettingsSelection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select environment to manage";
            ((ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
