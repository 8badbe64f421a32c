namespace Dorbefen.FlexProfiles.AdmX.UI
{
	partial class PolicyDebug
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
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this._txtPolicyName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this._txtAdmX = new System.Windows.Forms.TextBox();
			this._txtAdmL = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnViewAdmx = new System.Windows.Forms.Button();
			this._btnViewAdml = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this._txtDisplayName = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this._browserAdmX = new System.Windows.Forms.WebBrowser();
			this._browserAdmL = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(34, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// _txtPolicyName
			// 
			this._txtPolicyName.Location = new System.Drawing.Point(90, 6);
			this._txtPolicyName.Name = "_txtPolicyName";
			this._txtPolicyName.ReadOnly = true;
			this._txtPolicyName.Size = new System.Drawing.Size(208, 20);
			this._txtPolicyName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(34, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "ADMX";
			// 
			// _txtAdmX
			// 
			this._txtAdmX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._txtAdmX.Location = new System.Drawing.Point(90, 35);
			this._txtAdmX.Name = "_txtAdmX";
			this._txtAdmX.ReadOnly = true;
			this._txtAdmX.Size = new System.Drawing.Size(669, 20);
			this._txtAdmX.TabIndex = 3;
			// 
			// _txtAdmL
			// 
			this._txtAdmL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._txtAdmL.Location = new System.Drawing.Point(90, 370);
			this._txtAdmL.Name = "_txtAdmL";
			this._txtAdmL.ReadOnly = true;
			this._txtAdmL.Size = new System.Drawing.Size(669, 20);
			this._txtAdmL.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(34, 373);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "ADML";
			// 
			// btnViewAdmx
			// 
			this.btnViewAdmx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnViewAdmx.Location = new System.Drawing.Point(765, 32);
			this.btnViewAdmx.Name = "btnViewAdmx";
			this.btnViewAdmx.Size = new System.Drawing.Size(75, 23);
			this.btnViewAdmx.TabIndex = 6;
			this.btnViewAdmx.Text = "Open";
			this.btnViewAdmx.UseVisualStyleBackColor = true;
			this.btnViewAdmx.Click += new System.EventHandler(this.btnViewAdmx_Click);
			// 
			// _btnViewAdml
			// 
			this._btnViewAdml.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnViewAdml.Location = new System.Drawing.Point(765, 367);
			this._btnViewAdml.Name = "_btnViewAdml";
			this._btnViewAdml.Size = new System.Drawing.Size(75, 23);
			this._btnViewAdml.TabIndex = 7;
			this._btnViewAdml.Text = "Open";
			this._btnViewAdml.UseVisualStyleBackColor = true;
			this._btnViewAdml.Click += new System.EventHandler(this._btnViewAdml_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(304, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Display Name";
			// 
			// _txtDisplayName
			// 
			this._txtDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._txtDisplayName.Location = new System.Drawing.Point(382, 6);
			this._txtDisplayName.Name = "_txtDisplayName";
			this._txtDisplayName.ReadOnly = true;
			this._txtDisplayName.Size = new System.Drawing.Size(458, 20);
			this._txtDisplayName.TabIndex = 11;
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(765, 604);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 12;
			this.button1.Text = "Close";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// _browserAdmX
			// 
			this._browserAdmX.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._browserAdmX.Location = new System.Drawing.Point(37, 61);
			this._browserAdmX.MinimumSize = new System.Drawing.Size(20, 20);
			this._browserAdmX.Name = "_browserAdmX";
			this._browserAdmX.Size = new System.Drawing.Size(803, 276);
			this._browserAdmX.TabIndex = 13;
			// 
			// _browserAdmL
			// 
			this._browserAdmL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._browserAdmL.Location = new System.Drawing.Point(37, 405);
			this._browserAdmL.MinimumSize = new System.Drawing.Size(20, 20);
			this._browserAdmL.Name = "_browserAdmL";
			this._browserAdmL.Size = new System.Drawing.Size(803, 193);
			this._browserAdmL.TabIndex = 14;
			// 
			// PolicyDebug
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.button1;
			this.ClientSize = new System.Drawing.Size(869, 639);
			this.Controls.Add(this._browserAdmL);
			this.Controls.Add(this._browserAdmX);
			this.Controls.Add(this.button1);
			this.Controls.Add(this._txtDisplayName);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._btnViewAdml);
			this.Controls.Add(this.btnViewAdmx);
			this.Controls.Add(this._txtAdmL);
			this.Controls.Add(this.label3);
			this.Controls.Add(this._txtAdmX);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._txtPolicyName);
			this.Controls.Add(this.label1);
			this.Name = "PolicyDebug";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "PolicyDebug";
			this.Load += new System.EventHandler(this.PolicyDebug_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _txtPolicyName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox _txtAdmX;
		private System.Windows.Forms.TextBox _txtAdmL;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnViewAdmx;
		private System.Windows.Forms.Button _btnViewAdml;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox _txtDisplayName;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.WebBrowser _browserAdmX;
		private System.Windows.Forms.WebBrowser _browserAdmL;
	}
}
