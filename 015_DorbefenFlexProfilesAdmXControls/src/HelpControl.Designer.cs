namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    partial class HelpControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this._panel = new System.Windows.Forms.FlowLayoutPanel();
            this._text = new System.Windows.Forms.TextBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._panel.BackColor = System.Drawing.SystemColors.Window;
            this._panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panel.Controls.Add(this._text);
            this._panel.Location = new System.Drawing.Point(2, 17);
            this._panel.Margin = new System.Windows.Forms.Padding(2);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(227, 236);
            this._panel.TabIndex = 5;
            // 
            // _text
            // 
            this._text.BackColor = System.Drawing.SystemColors.Window;
            this._text.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._text.Location = new System.Drawing.Point(3, 2);
            this._text.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this._text.Multiline = true;
            this._text.Name = "_text";
            this._text.ReadOnly = true;
            this._text.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._text.Size = new System.Drawing.Size(223, 231);
            this._text.TabIndex = 3;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(3, -2);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(39, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Text = "Help:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Help:";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this._panel);
            this.kryptonPanel2.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel2.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel2.PanelBackStyle = (ComponentFactory.Krypton.Toolkit.PaletteBackStyle)52;
            this.kryptonPanel2.Size = new System.Drawing.Size(232, 255);
            this.kryptonPanel2.TabIndex = 4;
            // 
            // HelpControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Highlight;
            this.Controls.Add(this.kryptonPanel2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "HelpControl";
            this.Size = new System.Drawing.Size(232, 255);
            this.Resize += new System.EventHandler(this.HelpControl_Resize);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox _text;
        private System.Windows.Forms.FlowLayoutPanel _panel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
    }
}
