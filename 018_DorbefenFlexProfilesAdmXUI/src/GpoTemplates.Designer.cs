namespace Dorbefen.FlexProfiles.AdmX.UI
{
    partial class GpoTemplates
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
            if(disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            this._err = new System.Windows.Forms.ErrorProvider(this.components);
            this._lblWarning = new System.Windows.Forms.Label();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._lblSearchRecord = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._btnNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnPrevious = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._txtSearch = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._lblCount = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._treeEx = new Dorbefen.FlexProfiles.AdmX.Controls.CategoryTreeEx();
            this._btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this._err)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _err
            // 
            this._err.ContainerControl = this;
            // 
            // _lblWarning
            // 
            this._lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._lblWarning.AutoSize = true;
            this._lblWarning.Location = new System.Drawing.Point(337, 285);
            this._lblWarning.Name = "_lblWarning";
            this._lblWarning.Size = new System.Drawing.Size(0, 13);
            this._lblWarning.TabIndex = 10;
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._lblSearchRecord);
            this.kryptonPanel1.Controls.Add(this._btnNext);
            this.kryptonPanel1.Controls.Add(this._btnPrevious);
            this.kryptonPanel1.Controls.Add(this._txtSearch);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this._lblWarning);
            this.kryptonPanel1.Controls.Add(this._lblCount);
            this.kryptonPanel1.Controls.Add(this._btnOk);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this._treeEx);
            this.kryptonPanel1.Controls.Add(this._btnCancel);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.kryptonPanel1.Size = new System.Drawing.Size(561, 317);
            this.kryptonPanel1.TabIndex = 12;
            this.kryptonPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.kryptonPanel1_Paint);
            // 
            // _lblSearchRecord
            // 
            this._lblSearchRecord.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this._lblSearchRecord.Location = new System.Drawing.Point(357, 3);
            this._lblSearchRecord.Margin = new System.Windows.Forms.Padding(2);
            this._lblSearchRecord.Name = "_lblSearchRecord";
            this._lblSearchRecord.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._lblSearchRecord.Size = new System.Drawing.Size(113, 20);
            this._lblSearchRecord.TabIndex = 15;
            this._lblSearchRecord.Text = "Record {0} from {1}";
            this._lblSearchRecord.Values.ExtraText = "";
            this._lblSearchRecord.Values.Image = null;
            this._lblSearchRecord.Values.Text = "Record {0} from {1}";
            this._lblSearchRecord.Visible = false;
            // 
            // _btnNext
            // 
            this._btnNext.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnNext.Enabled = false;
            this._btnNext.Location = new System.Drawing.Point(285, 2);
            this._btnNext.Margin = new System.Windows.Forms.Padding(2);
            this._btnNext.Name = "_btnNext";
            this._btnNext.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnNext.Size = new System.Drawing.Size(68, 25);
            this._btnNext.TabIndex = 2;
            this._btnNext.Text = "Next";
            this._btnNext.Values.ExtraText = "";
            this._btnNext.Values.Image = null;
            this._btnNext.Values.ImageStates.ImageCheckedNormal = null;
            this._btnNext.Values.ImageStates.ImageCheckedPressed = null;
            this._btnNext.Values.ImageStates.ImageCheckedTracking = null;
            this._btnNext.Values.Text = "Next";
            this._btnNext.Click += new System.EventHandler(this._btnNext_Click);
            // 
            // _btnPrevious
            // 
            this._btnPrevious.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnPrevious.Enabled = false;
            this._btnPrevious.Location = new System.Drawing.Point(213, 2);
            this._btnPrevious.Margin = new System.Windows.Forms.Padding(2);
            this._btnPrevious.Name = "_btnPrevious";
            this._btnPrevious.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnPrevious.Size = new System.Drawing.Size(68, 25);
            this._btnPrevious.TabIndex = 1;
            this._btnPrevious.Text = "Previous";
            this._btnPrevious.Values.ExtraText = "";
            this._btnPrevious.Values.Image = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedNormal = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedPressed = null;
            this._btnPrevious.Values.ImageStates.ImageCheckedTracking = null;
            this._btnPrevious.Values.Text = "Previous";
            this._btnPrevious.Click += new System.EventHandler(this._btnPrevious_Click);
            // 
            // _txtSearch
            // 
            this._txtSearch.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this._txtSearch.Location = new System.Drawing.Point(61, 4);
            this._txtSearch.Margin = new System.Windows.Forms.Padding(2);
            this._txtSearch.Name = "_txtSearch";
            this._txtSearch.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._txtSearch.Size = new System.Drawing.Size(142, 20);
            this._txtSearch.TabIndex = 0;
            this._txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this._txtSearch_KeyDown);
            this._txtSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this._txtSearch_PreviewKeyDown);
            this._txtSearch.TextChanged += new System.EventHandler(this._txtSearch_TextChanged);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(12, 4);
            this.kryptonLabel1.Margin = new System.Windows.Forms.Padding(2);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(49, 20);
            this.kryptonLabel1.TabIndex = 11;
            this.kryptonLabel1.Text = "Search:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Search:";
            // 
            // _lblCount
            // 
            this._lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblCount.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this._lblCount.Location = new System.Drawing.Point(186, 286);
            this._lblCount.Name = "_lblCount";
            this._lblCount.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._lblCount.Size = new System.Drawing.Size(17, 20);
            this._lblCount.TabIndex = 5;
            this._lblCount.Text = "0";
            this._lblCount.Values.ExtraText = "";
            this._lblCount.Values.Image = null;
            this._lblCount.Values.Text = "0";
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(363, 280);
            this._btnOk.Name = "_btnOk";
            this._btnOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnOk.Size = new System.Drawing.Size(90, 25);
            this._btnOk.TabIndex = 4;
            this._btnOk.Text = "OK";
            this._btnOk.Values.ExtraText = "";
            this._btnOk.Values.Image = null;
            this._btnOk.Values.ImageStates.ImageCheckedNormal = null;
            this._btnOk.Values.ImageStates.ImageCheckedPressed = null;
            this._btnOk.Values.ImageStates.ImageCheckedTracking = null;
            this._btnOk.Values.Text = "OK";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(12, 286);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(180, 20);
            this.kryptonLabel2.TabIndex = 4;
            this.kryptonLabel2.Text = "Number of categories selected:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Number of categories selected:";
            // 
            // _treeEx
            // 
            this._treeEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._treeEx.Location = new System.Drawing.Point(12, 32);
            this._treeEx.Margin = new System.Windows.Forms.Padding(2);
            this._treeEx.Name = "_treeEx";
            this._treeEx.Size = new System.Drawing.Size(537, 240);
            this._treeEx.TabIndex = 3;
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(459, 280);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnCancel.Size = new System.Drawing.Size(90, 25);
            this._btnCancel.TabIndex = 5;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Values.ExtraText = "";
            this._btnCancel.Values.Image = null;
            this._btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this._btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this._btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this._btnCancel.Values.Text = "Cancel";
            // 
            // GpoTemplates
            // 
            this.AcceptButton = this._btnOk;
            this.AllowFormChrome = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(561, 317);
            this.Controls.Add(this.kryptonPanel1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(522, 170);
            this.Name = "GpoTemplates";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Categories";
            this.Load += new System.EventHandler(this.GpoTemplates_Load);
            ((System.ComponentModel.ISupportInitialize)(this._err)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Controls.CheckedCategories _categories = new Controls.CheckedCategories();
        private System.Windows.Forms.ErrorProvider _err;
        private System.Windows.Forms.Label _lblWarning;
        private Controls.CategoryTreeEx _treeEx;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _lblCount;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnNext;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnPrevious;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox _txtSearch;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _lblSearchRecord;
    }
}
