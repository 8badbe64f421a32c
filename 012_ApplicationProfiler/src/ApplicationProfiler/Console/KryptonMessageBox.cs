/*
 * Provides a themed replacement for MessageBox: a Krypton form with a label and three fixed
 * buttons. The constructor maps a MessageBoxButtons value onto btn1 to btn3 by setting their text,
 * DialogResult and visibility. The static Show overloads all funnel into the four-argument one,
 * which builds the dialog, fills the text and caption, shows it modally and disposes it. When the
 * form loads, a handler recentres the buttons by how many are visible and sizes the label over the
 * space above them, using the current global palette's font and text colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace ApplicationProfiler.Console
{
    public class KryptonMessageBox : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Holds kryptonManager1, so Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btn3;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btn2;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btn1;
        private System.Windows.Forms.Label lblText;

        /// <summary>
        /// DPIHelper is configured before the designer controls are created and initialized after
        /// them. btn1 is the left slot, btn2 the middle one and btn3 the right one; the cancel-type
        /// result always goes on btn3, which is the form's CancelButton. A value outside the six
        /// cases leaves the designer defaults.
        /// </summary>
        public KryptonMessageBox( MessageBoxButtons buttons)
        {
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    btn1.DialogResult = DialogResult.OK;
                    btn1.Text = "OK";
                    btn1.Visible = true;
                    btn2.Visible = false;
                    btn3.Visible = false;
                    break;
                
                case MessageBoxButtons.OKCancel:
                    btn1.DialogResult = DialogResult.OK;
                    btn1.Text = "OK";
                    btn1.Visible = true;
                    btn3.DialogResult = DialogResult.Cancel;
                    btn3.Text = "Cancel";
                    btn3.Visible = true;
                    btn2.Visible = false;
                    break;
                
                case MessageBoxButtons.AbortRetryIgnore:
                    btn1.DialogResult = DialogResult.Abort;
                    btn1.Text = "Abort";
                    btn1.Visible = true;
                    btn2.DialogResult = DialogResult.Retry;
                    btn2.Text = "Retry";
                    btn2.Visible = true;
                    btn3.DialogResult = DialogResult.Ignore;
                    btn3.Text = "Ignore";
                    btn3.Visible = true;
                    break;
                
                case MessageBoxButtons.YesNoCancel:
                    btn1.DialogResult = DialogResult.Yes;
                    btn1.Text = "Yes";
                    btn1.Visible = true;
                    btn2.DialogResult = DialogResult.No;
                    btn2.Text = "No";
                    btn2.Visible = true;
                    btn3.DialogResult = DialogResult.Cancel;
                    btn3.Text = "Cancel";
                    btn3.Visible = true;
                    break;
                
                case MessageBoxButtons.YesNo:
                    btn1.DialogResult = DialogResult.Yes;
                    btn1.Text = "Yes";
                    btn1.Visible = true;
                    btn2.DialogResult = DialogResult.No;
                    btn2.Text = "No";
                    btn2.Visible = true;
                    btn3.Visible = false;
                    break;

                case MessageBoxButtons.RetryCancel:
                    btn1.DialogResult = DialogResult.Retry;
                    btn1.Text = "Retry";
                    btn1.Visible = true;
                    btn2.Visible = false;
                    btn3.DialogResult = DialogResult.Cancel;
                    btn3.Text = "Cancel";
                    btn3.Visible = true;
                    
                    break;
            }
        }


        public static DialogResult Show(string text)
        {
            // The cast picks this overload; a bare null would be ambiguous with Show(string,
            // string).
            return Show((IWin32Window)null, text);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return Show(owner, text, null);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(null, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(null, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            // The using block disposes the form once ShowDialog returns, so the result is read
            // before disposal.
            using ( KryptonMessageBox mdlg=new KryptonMessageBox(buttons))
            {
                // AutoSize is turned off so the label keeps the bounds set in the Load handler
                // instead of shrinking to fit its text.
                mdlg.lblText.AutoSize = false;
                mdlg.lblText.Text = text;
                mdlg.Text = caption;
                return mdlg.ShowDialog(owner);
            }
        }

        /// <summary>
        /// this.Width is the outer form width. With width 380 and buttons 90 wide, one visible
        /// button gets Left (380-90)/2=145, and two get 380/2-4-90=96 and 380/2+4=194, an 8-pixel
        /// gap around the centre. Only btn1 and btn2 are moved, and with three visible buttons the
        /// designer positions stay.
        /// </summary>
        private void KryptonMessageBox_Load(object sender, EventArgs e)
        {
            int cnt = 0;
            if (btn1.Visible)
            {
                cnt++;
            }
            if (btn2.Visible)
	        {
		         cnt++;
	        }
            if (btn3.Visible)
            {
                cnt++;
            }
            if (cnt == 1)
            {
                btn1.Left=(this.Width-btn1.Width)/2;
            }
            if (cnt == 2)
            {
                btn1.Left = (this.Width / 2) - 4 - btn1.Width;
                btn2.Left = (this.Width/2)+4;
            }
            lblText.AutoSize = false;
            lblText.Left = 7;
            lblText.Top = 15;
            lblText.Width = this.Width - 21;
            // The label fills the space from top 15 to 7 pixels above the buttons; at the
            // designer's btn1.Top of 72 that is 50 pixels.
            lblText.Height = btn1.Top - 7 - lblText.Top;
            lblText.BackColor = Color.Transparent;
            // A plain Label does not follow the Krypton theme, so its font and colour are copied
            // from the current global palette.
            ComponentFactory.Krypton.Toolkit.IPalette pal=ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette;
            lblText.Font = pal.GetContentShortTextFont(ComponentFactory.Krypton.Toolkit.PaletteContentStyle.LabelNormalControl, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            lblText.ForeColor = pal.ColorTable.ToolStripText;
        }

        private void KryptonMessageBox_SizeChanged(object sender, EventArgs e)
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The DialogResult and text values set here are only defaults, which the constructor
        /// overwrites for each button layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KryptonMessageBox));
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.lblText = new System.Windows.Forms.Label();
            this.btn3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btn2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btn1 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.lblText);
            this.kryptonPanel1.Controls.Add(this.btn3);
            this.kryptonPanel1.Controls.Add(this.btn2);
            this.kryptonPanel1.Controls.Add(this.btn1);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new System.Drawing.Size(363, 107);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(12, 9);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(35, 13);
            this.lblText.TabIndex = 4;
            this.lblText.Text = "label1";
            // 
            // btn3
            // 
            this.btn3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btn3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn3.Location = new System.Drawing.Point(237, 72);
            this.btn3.Name = "btn3";
            this.btn3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btn3.Size = new System.Drawing.Size(90, 25);
            this.btn3.TabIndex = 3;
            this.btn3.Text = "Button3";
            this.btn3.Values.ExtraText = "";
            this.btn3.Values.Image = null;
            this.btn3.Values.ImageStates.ImageCheckedNormal = null;
            this.btn3.Values.ImageStates.ImageCheckedPressed = null;
            this.btn3.Values.ImageStates.ImageCheckedTracking = null;
            this.btn3.Values.Text = "Button3";
            // 
            // btn2
            // 
            this.btn2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btn2.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btn2.Location = new System.Drawing.Point(141, 72);
            this.btn2.Name = "btn2";
            this.btn2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btn2.Size = new System.Drawing.Size(90, 25);
            this.btn2.TabIndex = 2;
            this.btn2.Text = "Button2";
            this.btn2.Values.ExtraText = "";
            this.btn2.Values.Image = null;
            this.btn2.Values.ImageStates.ImageCheckedNormal = null;
            this.btn2.Values.ImageStates.ImageCheckedPressed = null;
            this.btn2.Values.ImageStates.ImageCheckedTracking = null;
            this.btn2.Values.Text = "Button2";
            // 
            // btn1
            // 
            this.btn1.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btn1.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btn1.Location = new System.Drawing.Point(45, 72);
            this.btn1.Name = "btn1";
            this.btn1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btn1.Size = new System.Drawing.Size(90, 25);
            this.btn1.TabIndex = 1;
            this.btn1.Text = "Button1";
            this.btn1.Values.ExtraText = "";
            this.btn1.Values.Image = null;
            this.btn1.Values.ImageStates.ImageCheckedNormal = null;
            this.btn1.Values.ImageStates.ImageCheckedPressed = null;
            this.btn1.Values.ImageStates.ImageCheckedTracking = null;
            this.btn1.Values.Text = "Button1";
            // 
            // KryptonMessageBox
            // 
            this.AcceptButton = this.btn1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btn3;
            this.ClientSize = new System.Drawing.Size(363, 107);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KryptonMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.KryptonMessageBox_Load);
            this.SizeChanged += new System.EventHandler(this.KryptonMessageBox_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
