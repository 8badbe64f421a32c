namespace Dorbefen.FlexProfiles.ManagementConsole
{
    partial class DeleteConfirmationForm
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
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnRetire = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.labelR2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelR0 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelR1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelR3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelR4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelTop = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnDelete = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.checkBox1 = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.checkBox2 = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.checkBox3 = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.checkBox3);
            this.kryptonPanel.Controls.Add(this.checkBox2);
            this.kryptonPanel.Controls.Add(this.checkBox1);
            this.kryptonPanel.Controls.Add(this.btnRetire);
            this.kryptonPanel.Controls.Add(this.btnDelete);
            this.kryptonPanel.Controls.Add(this.btnCancel);
            this.kryptonPanel.Controls.Add(this.labelR0);
            this.kryptonPanel.Controls.Add(this.labelR1);
            this.kryptonPanel.Controls.Add(this.labelR2);
            this.kryptonPanel.Controls.Add(this.labelR3);
            this.kryptonPanel.Controls.Add(this.labelR4);
            this.kryptonPanel.Controls.Add(this.labelTop);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            this.kryptonPanel.Size = new System.Drawing.Size(469, 156);
            this.kryptonPanel.AutoSize = true;
            this.kryptonPanel.TabIndex = 1;
            // 
            // btnRetire
            // 
            this.btnRetire.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRetire.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnRetire.Location = new System.Drawing.Point(175, 119);
            this.btnRetire.Name = "btnRetire";
            this.btnRetire.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnRetire.Size = new System.Drawing.Size(90, 25);
            this.btnRetire.TabIndex = 2;
            this.btnRetire.Values.Text = "&Retire";
            this.btnRetire.Click += new System.EventHandler(this.btnRetire_Click);
            // 
            // labelR0
            // 
            this.labelR0.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelR0.Location = new System.Drawing.Point(13, 35);
            this.labelR0.Name = "labelR0";
            this.labelR0.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelR0.AutoSize = true;
            this.labelR0.StateCommon.ShortText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.labelR0.TabIndex = 5;
            this.labelR0.Visible = false;
            // 
            // labelR2
            // 
            this.labelR2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelR2.Location = new System.Drawing.Point(65, 59);
            this.labelR2.Name = "labelR2";
            this.labelR2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelR2.Size = new System.Drawing.Size(403, 20);
            this.labelR2.TabIndex = 7;
            this.labelR2.Values.Text = "If you delete this Flex config file, any corresponding user profile archives";
            // 
            // labelR1
            // 
            this.labelR1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelR1.Location = new System.Drawing.Point(13, 61);
            this.labelR1.Name = "labelR1";
            this.labelR1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelR1.Size = new System.Drawing.Size(46, 16);
            this.labelR1.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelR1.TabIndex = 5;
            this.labelR1.Values.Text = "NOTE:";
            // 
            // labelR3
            // 
            this.labelR3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelR3.Location = new System.Drawing.Point(65, 77);
            this.labelR3.Name = "labelR3";
            this.labelR3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelR3.Size = new System.Drawing.Size(201, 20);
            this.labelR3.TabIndex = 6;
            this.labelR3.Values.Text = "and backups will NOT be removed.";
            // 
            // labelR4
            // 
            this.labelR4.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelR4.Location = new System.Drawing.Point(65, 95);
            this.labelR4.Name = "labelR4";
            this.labelR4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelR4.Size = new System.Drawing.Size(383, 20);
            this.labelR4.TabIndex = 8;
            this.labelR4.Values.Text = "If you want to remove these files first, use the \'Retire\' option instead.";
            // 
            // labelTop
            // 
            this.labelTop.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelTop.Location = new System.Drawing.Point(13, 13);
            this.labelTop.Name = "labelTop";
            this.labelTop.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelTop.Size = new System.Drawing.Size(40, 20);
            this.labelTop.AutoSize = true;
            this.labelTop.TabIndex = 3;
            this.labelTop.Values.Text = "Sure?";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnDelete.Location = new System.Drawing.Point(271, 119);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnDelete.Size = new System.Drawing.Size(90, 25);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Values.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(367, 119);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Values.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox1.Location = new System.Drawing.Point(27, 37);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.checkBox1.Size = new System.Drawing.Size(130, 20);
            this.checkBox1.TabIndex = 9;
            this.checkBox1.Values.Text = "Predefined Settings";
            // 
            // checkBox2
            // 
            this.checkBox2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox2.Location = new System.Drawing.Point(27, 63);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.checkBox2.Size = new System.Drawing.Size(112, 20);
            this.checkBox2.TabIndex = 10;
            this.checkBox2.Values.Text = "Application Icon";
            // 
            // checkBox3
            // 
            this.checkBox3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.checkBox3.Location = new System.Drawing.Point(27, 89);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.checkBox3.Size = new System.Drawing.Size(408, 20);
            this.checkBox3.TabIndex = 11;
            this.checkBox3.Values.Text = "User Environment \'Files and Folders\' and \'Registry Settings\' definitions.";
            // 
            // DeleteConfirmationForm
            // 
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(469, 156);
            this.AutoSize = true;
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(475, 164);
            this.Name = "DeleteConfirmationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Confirm File Delete";
            this.Load += new System.EventHandler(this.DeleteConfirmationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnDelete;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelTop;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelR0;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelR1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelR4;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelR2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelR3;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnRetire;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBox2;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox checkBox3;
    }
}
