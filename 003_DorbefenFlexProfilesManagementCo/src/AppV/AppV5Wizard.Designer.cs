namespace Dorbefen.FlexProfiles.ManagementConsole.AppV
{
    partial class AppV5Wizard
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
            this.groupExecutables = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.listExecutables = new System.Windows.Forms.ListView();
            this.exe = new System.Windows.Forms.ColumnHeader();
            this.note = new System.Windows.Forms.ColumnHeader();
            this.labelExecutables1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelExecutables2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.groupExecutables.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.groupExecutables);
            this.kryptonPanel1.Controls.Add(this.btnOk);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlToolTip;
            this.kryptonPanel1.Size = new System.Drawing.Size(424, 232);
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel1.TabIndex = 1;
            // 
            // groupExecutables
            // 
            this.groupExecutables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupExecutables.BackColor = System.Drawing.Color.Transparent;
            this.groupExecutables.BorderStyle = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.groupExecutables.Controls.Add(this.listExecutables);
            this.groupExecutables.Controls.Add(this.labelExecutables1);
            this.groupExecutables.Controls.Add(this.labelExecutables2);
            this.groupExecutables.DarkerColors = true;
            this.groupExecutables.DrawBottomLine = false;
            this.groupExecutables.DrawShadows = false;
            this.groupExecutables.ForceTransparent = true;
            this.groupExecutables.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.groupExecutables.Location = new System.Drawing.Point(12, 12);
            this.groupExecutables.Name = "groupExecutables";
            this.groupExecutables.PaintDefault = false;
            this.groupExecutables.Size = new System.Drawing.Size(400, 179);
            this.groupExecutables.TabIndex = 1;
            this.groupExecutables.TabStop = false;
            this.groupExecutables.Text = "Executables";
            this.groupExecutables.UseAlternateForeColor = false;
            // 
            // listExecutables
            // 
            this.listExecutables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listExecutables.CheckBoxes = true;
            this.listExecutables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.exe,
            this.note});
            this.listExecutables.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listExecutables.FullRowSelect = true;
            this.listExecutables.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listExecutables.Location = new System.Drawing.Point(7, 61);
            this.listExecutables.Name = "listExecutables";
            this.listExecutables.Size = new System.Drawing.Size(386, 110);
            this.listExecutables.TabIndex = 0;
            this.listExecutables.UseCompatibleStateImageBehavior = false;
            this.listExecutables.View = System.Windows.Forms.View.Details;
            this.listExecutables.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listExecutables_ItemChecked);
            // 
            // exe
            // 
            this.exe.Text = "Executable";
            this.exe.Width = 106;
            // 
            // note
            // 
            this.note.Text = "Remark";
            this.note.Width = 345;
            // 
            // labelExecutables1
            // 
            this.labelExecutables1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelExecutables1.Location = new System.Drawing.Point(6, 18);
            this.labelExecutables1.Name = "labelExecutables1";
            this.labelExecutables1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelExecutables1.Size = new System.Drawing.Size(381, 20);
            this.labelExecutables1.TabIndex = 10;
            this.labelExecutables1.TabStop = false;
            this.labelExecutables1.Text = "The following executables were found in the .APPV file. Please select";
            this.labelExecutables1.Values.ExtraText = "";
            this.labelExecutables1.Values.Image = null;
            this.labelExecutables1.Values.Text = "The following executables were found in the .APPV file. Please select";
            // 
            // labelExecutables2
            // 
            this.labelExecutables2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelExecutables2.Location = new System.Drawing.Point(6, 34);
            this.labelExecutables2.Name = "labelExecutables2";
            this.labelExecutables2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelExecutables2.Size = new System.Drawing.Size(323, 20);
            this.labelExecutables2.TabIndex = 11;
            this.labelExecutables2.TabStop = false;
            this.labelExecutables2.Text = "the ones you want to configure as DirectFlex executables.";
            this.labelExecutables2.Values.ExtraText = "";
            this.labelExecutables2.Values.Image = null;
            this.labelExecutables2.Values.Text = "the ones you want to configure as DirectFlex executables.";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOk.Location = new System.Drawing.Point(226, 195);
            this.btnOk.Name = "btnOk";
            this.btnOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOk.Size = new System.Drawing.Size(90, 25);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "&OK";
            this.btnOk.Values.ExtraText = "";
            this.btnOk.Values.Image = null;
            this.btnOk.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOk.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOk.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOk.Values.Text = "&OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(322, 195);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // AppV5Wizard
            // 
            this.AcceptButton = this.btnOk;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 232);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(440, 230);
            this.Name = "AppV5Wizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "App-V 5.x Settings";
            this.Load += new System.EventHandler(this.AppV5Wizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.groupExecutables.ResumeLayout(false);
            this.groupExecutables.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private WinFormHelpers.KryptonGroupBox groupExecutables;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private System.Windows.Forms.ListView listExecutables;
        private System.Windows.Forms.ColumnHeader exe;
        private System.Windows.Forms.ColumnHeader note;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelExecutables1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelExecutables2;
    }
}
