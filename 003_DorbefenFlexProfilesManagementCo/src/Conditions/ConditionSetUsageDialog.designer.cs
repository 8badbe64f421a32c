using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions
{
    partial class ConditionSetUsageDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.labelProgress = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelHeader = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btn = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPalette = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.treeView);
            this.kryptonPanel.Controls.Add(this.labelProgress);
            this.kryptonPanel.Controls.Add(this.labelHeader);
            this.kryptonPanel.Controls.Add(this.btn);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonPanel.Size = new System.Drawing.Size(437, 92);
            this.kryptonPanel.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.HideSelection = false;
            this.treeView.ItemHeight = 18;
            this.treeView.Location = new System.Drawing.Point(12, 38);
            this.treeView.Name = "treeView";
            this.treeView.ShowNodeToolTips = true;
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new System.Drawing.Size(413, 11);
            this.treeView.TabIndex = 6;
            // 
            // labelProgress
            // 
            this.labelProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProgress.AutoSize = false;
            this.labelProgress.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelProgress.Location = new System.Drawing.Point(8, 38);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelProgress.Size = new System.Drawing.Size(417, 20);
            this.labelProgress.TabIndex = 4;
            this.labelProgress.Text = "Initializing";
            this.labelProgress.Values.ExtraText = "";
            this.labelProgress.Values.Image = null;
            this.labelProgress.Values.Text = "Initializing";
            // 
            // labelHeader
            // 
            this.labelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHeader.AutoSize = false;
            this.labelHeader.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelHeader.Location = new System.Drawing.Point(8, 12);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelHeader.Size = new System.Drawing.Size(417, 20);
            this.labelHeader.TabIndex = 5;
            this.labelHeader.Text = "Determining whether this Condition Set is in use...";
            this.labelHeader.Values.ExtraText = "";
            this.labelHeader.Values.Image = null;
            this.labelHeader.Values.Text = "Determining whether this Condition Set is in use...";
            // 
            // btn
            // 
            this.btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btn.Location = new System.Drawing.Point(335, 57);
            this.btn.Name = "btn";
            this.btn.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btn.Size = new System.Drawing.Size(90, 25);
            this.btn.TabIndex = 3;
            this.btn.Text = "&Cancel";
            this.btn.Values.ExtraText = "";
            this.btn.Values.Image = null;
            this.btn.Values.ImageStates.ImageCheckedNormal = null;
            this.btn.Values.ImageStates.ImageCheckedPressed = null;
            this.btn.Values.ImageStates.ImageCheckedTracking = null;
            this.btn.Values.Text = "&Cancel";
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // kryptonPalette
            // 
            this.kryptonPalette.GridStyles.GridCommon.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackLight;
            this.kryptonPalette.GridStyles.GridCustom1.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackLight;
            this.kryptonPalette.GridStyles.GridList.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackLight;
            this.kryptonPalette.GridStyles.GridSheet.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackLight;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ConditionSetUsageDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(437, 92);
            this.ControlBox = false;
            this.Controls.Add(this.kryptonPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2400, 130);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 130);
            this.Name = "ConditionSetUsageDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Condition Set Usage";
            this.Shown += new System.EventHandler(this.ConditionSetUsageDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelProgress;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btn;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelHeader;
        private TreeView treeView;
        private ComponentFactory.Krypton.Toolkit.KryptonPalette kryptonPalette;
        private Timer timer;
    }
}
