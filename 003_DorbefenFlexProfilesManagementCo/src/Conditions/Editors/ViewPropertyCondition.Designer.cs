namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    partial class ViewPropertyCondition
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonGroupBox2 = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.comboProperty = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.comboOperator = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.comboSpecialPropertyOptions = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblIsEqualTo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtValue = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // kryptonPanel1
            //
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox2);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new System.Drawing.Size(538, 96);
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel1.TabIndex = 4;
            //
            // btnOK
            //
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(347, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(443, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            //
            // kryptonGroupBox2
            //
            this.kryptonGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.kryptonGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox2.BorderStyle = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox2.Controls.Add(this.comboProperty);
            this.kryptonGroupBox2.Controls.Add(this.comboOperator);
            this.kryptonGroupBox2.Controls.Add(this.comboSpecialPropertyOptions);
            this.kryptonGroupBox2.Controls.Add(this.lblIsEqualTo);
            this.kryptonGroupBox2.Controls.Add(this.txtValue);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.DarkerColors = true;
            this.kryptonGroupBox2.DrawBottomLine = false;
            this.kryptonGroupBox2.DrawShadows = false;
            this.kryptonGroupBox2.ForceTransparent = true;
            this.kryptonGroupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.PaintDefault = false;
            this.kryptonGroupBox2.Size = new System.Drawing.Size(531, 56);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            this.kryptonGroupBox2.UseAlternateForeColor = false;
            //
            // comboProperty
            //
            this.comboProperty.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.comboProperty.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
            this.comboProperty.DropDownWidth = 121;
            this.comboProperty.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.comboProperty.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
            this.comboProperty.Location = new System.Drawing.Point(72, 22);
            this.comboProperty.Name = "comboProperty";
            this.comboProperty.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.comboProperty.Size = new System.Drawing.Size(203, 21);
            this.comboProperty.TabIndex = 1;
            //
            // comboOperator
            //
            this.comboOperator.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.comboOperator.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
            this.comboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOperator.DropDownWidth = 121;
            this.comboOperator.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.comboOperator.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
            this.comboOperator.Location = new System.Drawing.Point(281, 22);
            this.comboOperator.Name = "comboOperator";
            this.comboOperator.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.comboOperator.Size = new System.Drawing.Size(121, 21);
            this.comboOperator.TabIndex = 2;
            this.comboOperator.SelectedIndexChanged += new System.EventHandler(this.comboOperator_SelectedIndexChanged);
            //
            // comboSpecialPropertyOptions
            //
            this.comboSpecialPropertyOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboSpecialPropertyOptions.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.comboSpecialPropertyOptions.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
            this.comboSpecialPropertyOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSpecialPropertyOptions.DropDownWidth = 121;
            this.comboSpecialPropertyOptions.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.comboSpecialPropertyOptions.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
            this.comboSpecialPropertyOptions.Location = new System.Drawing.Point(408, 22);
            this.comboSpecialPropertyOptions.Name = "comboIntExt";
            this.comboSpecialPropertyOptions.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.comboSpecialPropertyOptions.Size = new System.Drawing.Size(114, 21);
            this.comboSpecialPropertyOptions.TabIndex = 5;
            //
            // lblIsEqualTo
            //
            this.lblIsEqualTo.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblIsEqualTo.Location = new System.Drawing.Point(332, 23);
            this.lblIsEqualTo.Name = "lblIsEqualTo";
            this.lblIsEqualTo.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblIsEqualTo.Size = new System.Drawing.Size(70, 20);
            this.lblIsEqualTo.TabIndex = 4;
            this.lblIsEqualTo.Text = "Is equal to:";
            this.lblIsEqualTo.Values.ExtraText = "";
            this.lblIsEqualTo.Values.Image = null;
            this.lblIsEqualTo.Values.Text = "Is equal to:";
            //
            // txtValue
            //
            this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValue.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtValue.Location = new System.Drawing.Point(408, 22);
            this.txtValue.Name = "txtValue";
            this.txtValue.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtValue.Size = new System.Drawing.Size(114, 23);
            this.txtValue.TabIndex = 3;
            //
            // kryptonLabel1
            //
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(6, 23);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(60, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Text = "Property:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Property:";
            //
            // ViewPropertyCondition
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(573, 96);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2506, 135);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(535, 135);
            this.Name = "ViewPropertyCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Horizon Client Property";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtValue;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboOperator;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboProperty;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblIsEqualTo;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboSpecialPropertyOptions;
        private WinFormHelpers.ChangeTracker changeTracker;
    }
}
