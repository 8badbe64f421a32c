namespace Dorbefen.FlexProfiles.Support
{
    partial class ProgressDialog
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
            this.components = new System.ComponentModel.Container();
            this.KryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.DescriptionPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.DescriptionLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.Timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionPanel)).BeginInit();
            this.DescriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DescriptionPanel
            // 
            this.DescriptionPanel.Controls.Add(this.ProgressBar);
            this.DescriptionPanel.Controls.Add(this.DescriptionLabel);
            this.DescriptionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DescriptionPanel.Location = new System.Drawing.Point(0, 0);
            this.DescriptionPanel.Name = "DescriptionPanel";
            this.DescriptionPanel.Padding = new System.Windows.Forms.Padding(11);
            this.DescriptionPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.DescriptionPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.DescriptionPanel.Size = new System.Drawing.Size(344, 76);
            this.DescriptionPanel.TabIndex = 0;
            // 
            // ProgressBar
            // 
            this.ProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ProgressBar.Location = new System.Drawing.Point(11, 42);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(322, 23);
            this.ProgressBar.TabIndex = 0;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.AutoSize = false;
            this.DescriptionLabel.CausesValidation = false;
            this.DescriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DescriptionLabel.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.DescriptionLabel.Location = new System.Drawing.Point(11, 11);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.DescriptionLabel.Size = new System.Drawing.Size(322, 33);
            this.DescriptionLabel.TabIndex = 0;
            this.DescriptionLabel.TabStop = false;
            this.DescriptionLabel.Text = "Description";
            this.DescriptionLabel.Values.ExtraText = "";
            this.DescriptionLabel.Values.Image = null;
            this.DescriptionLabel.Values.Text = "Description";
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(344, 76);
            this.ControlBox = false;
            this.Controls.Add(this.DescriptionPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(350, 100);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 100);
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Caption";
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionPanel)).EndInit();
            this.DescriptionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ComponentFactory.Krypton.Toolkit.KryptonManager KryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel DescriptionPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel DescriptionLabel;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Timer Timer;
    }
}
