using System.ComponentModel;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
	partial class RegistryCondition
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.comboOperator = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.txtData = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.txtValue = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.labelEnd = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtKey = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.comboHive = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.labelMain = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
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
			this.kryptonPanel1.Size = new System.Drawing.Size(744, 91);
			this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
			this.kryptonPanel1.TabIndex = 7;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this.btnOK.Location = new System.Drawing.Point(553, 60);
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
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(649, 60);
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
			this.kryptonGroupBox2.Controls.Add(this.comboOperator);
			this.kryptonGroupBox2.Controls.Add(this.txtData);
			this.kryptonGroupBox2.Controls.Add(this.txtValue);
			this.kryptonGroupBox2.Controls.Add(this.labelEnd);
			this.kryptonGroupBox2.Controls.Add(this.txtKey);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel2);
			this.kryptonGroupBox2.Controls.Add(this.comboHive);
			this.kryptonGroupBox2.Controls.Add(this.labelMain);
			this.kryptonGroupBox2.DarkerColors = true;
			this.kryptonGroupBox2.DrawBottomLine = false;
			this.kryptonGroupBox2.DrawShadows = false;
			this.kryptonGroupBox2.ForceTransparent = true;
			this.kryptonGroupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
			this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 4);
			this.kryptonGroupBox2.Name = "kryptonGroupBox2";
			this.kryptonGroupBox2.PaintDefault = false;
			this.kryptonGroupBox2.Size = new System.Drawing.Size(737, 51);
			this.kryptonGroupBox2.TabIndex = 0;
			this.kryptonGroupBox2.TabStop = false;
			this.kryptonGroupBox2.Text = "Settings";
			this.kryptonGroupBox2.UseAlternateForeColor = false;
			// 
			// comboOperator
			// 
			this.comboOperator.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.InputControlRibbon;
			this.comboOperator.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
			this.comboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboOperator.DropDownWidth = 121;
			this.comboOperator.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.comboOperator.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
			this.comboOperator.Location = new System.Drawing.Point(501, 22);
			this.comboOperator.Name = "comboOperator";
			this.comboOperator.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.comboOperator.Size = new System.Drawing.Size(121, 21);
			this.comboOperator.TabIndex = 3;
			this.comboOperator.SelectedIndexChanged += new System.EventHandler(this.comboOperator_SelectedIndexChanged);
			// 
			// txtData
			// 
			this.txtData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtData.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtData.Location = new System.Drawing.Point(628, 22);
			this.txtData.Name = "txtData";
			this.txtData.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtData.Size = new System.Drawing.Size(100, 20);
			this.txtData.TabIndex = 4;
			// 
			// txtValue
			// 
			this.txtValue.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtValue.Location = new System.Drawing.Point(348, 22);
			this.txtValue.Name = "txtValue";
			this.txtValue.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtValue.Size = new System.Drawing.Size(147, 20);
			this.txtValue.TabIndex = 2;
			// 
			// labelEnd
			// 
			this.labelEnd.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.labelEnd.Location = new System.Drawing.Point(335, 22);
			this.labelEnd.Name = "labelEnd";
			this.labelEnd.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.labelEnd.Size = new System.Drawing.Size(15, 20);
			this.labelEnd.TabIndex = 8;
			this.labelEnd.Text = "\\";
			this.labelEnd.Values.ExtraText = "";
			this.labelEnd.Values.Image = null;
			this.labelEnd.Values.Text = "\\";
			// 
			// txtKey
			// 
			this.txtKey.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtKey.Location = new System.Drawing.Point(179, 22);
			this.txtKey.Name = "txtKey";
			this.txtKey.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtKey.Size = new System.Drawing.Size(157, 20);
			this.txtKey.TabIndex = 1;
			// 
			// kryptonLabel2
			// 
			this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel2.Location = new System.Drawing.Point(166, 22);
			this.kryptonLabel2.Name = "kryptonLabel2";
			this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel2.Size = new System.Drawing.Size(15, 20);
			this.kryptonLabel2.TabIndex = 6;
			this.kryptonLabel2.Text = "\\";
			this.kryptonLabel2.Values.ExtraText = "";
			this.kryptonLabel2.Values.Image = null;
			this.kryptonLabel2.Values.Text = "\\";
			// 
			// comboHive
			// 
			this.comboHive.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.InputControlRibbon;
			this.comboHive.DropButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.ListItem;
			this.comboHive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboHive.DropDownWidth = 121;
			this.comboHive.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.comboHive.ItemStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
			this.comboHive.Location = new System.Drawing.Point(101, 22);
			this.comboHive.Name = "comboHive";
			this.comboHive.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.comboHive.Size = new System.Drawing.Size(66, 21);
			this.comboHive.TabIndex = 0;
			// 
			// labelMain
			// 
			this.labelMain.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.labelMain.Location = new System.Drawing.Point(6, 22);
			this.labelMain.Name = "labelMain";
			this.labelMain.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.labelMain.Size = new System.Drawing.Size(89, 20);
			this.labelMain.TabIndex = 0;
			this.labelMain.Text = "Registry value:";
			this.labelMain.Values.ExtraText = "";
			this.labelMain.Values.Image = null;
			this.labelMain.Values.Text = "Registry value:";
			// 
			// RegistryCondition
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(744, 91);
			this.Controls.Add(this.kryptonPanel1);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2000, 129);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(713, 129);
			this.Name = "RegistryCondition";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Registry Value";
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
		private KryptonGroupBox kryptonGroupBox2;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtValue;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel labelEnd;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtKey;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboHive;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel labelMain;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtData;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboOperator;
	}
}
