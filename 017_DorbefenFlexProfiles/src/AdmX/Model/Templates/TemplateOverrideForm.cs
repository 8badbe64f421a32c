/*
 * A modal prompt asks whether an ADMX template that already exists should be overwritten or
 * skipped, either for this file or for all remaining ones. The caller sets FileName and InUse
 * before showing the form. The Shown handler builds the message from those two values. Each button
 * stores its choice in Result and closes the form. Result starts as Cancel, so closing the window
 * any other way reports Cancel.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Templates
{
    public partial class TemplateOverrideForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOverwrite;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnSkipAll;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnSkip;
        private ComponentFactory.Krypton.Toolkit.KryptonButton _btnOverwriteAll;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _newAdmX;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label;

        public enum FormResult
        {
            Overwrite,
            OverwriteAll,
            Skip,
            SkipAll,
            Cancel
        }

        public TemplateOverrideForm()
        {
            InitializeComponent();
            Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.DPIHelper.Initialize(this);
            Result = FormResult.Cancel;
        }

        public string FileName { private get; set; }
        public bool InUse { private get; set; }
        /// <summary>
        /// The caller reads this after the form closes. It stays Cancel unless a button other than
        /// Cancel was clicked.
        /// </summary>
        public FormResult Result { get; private set; }

        private void kryptonButton1_Click(object sender, System.EventArgs e)
        {
            Result = FormResult.Overwrite;
            Close();
        }

        private void _btnOverwriteAll_Click(object sender, System.EventArgs e)
        {
            Result = FormResult.OverwriteAll;
            Close();
        }

        private void _btnSkip_Click(object sender, System.EventArgs e)
        {
            Result = FormResult.Skip;
            Close();
        }

        private void _btnSkipAll_Click(object sender, System.EventArgs e)
        {
            Result = FormResult.SkipAll;
            Close();
        }

        private void _btnCancel_Click(object sender, System.EventArgs e)
        {
            Result = FormResult.Cancel;
            Close();
        }

        private void TemplateOverrideForm_Shown(object sender, System.EventArgs e)
        {
            // FileName must be set before the form is shown, because Replace is called on it.
            // Doubling '&' makes an ampersand in the name display literally instead of marking a
            // mnemonic; for example, 'a&b.admx' is set as 'a&&b.admx'.
            label.Text = string.Format("ADMX template '{0}' already exists", FileName.Replace("&", "&&"));
            if (InUse)
            {
                label.Text += ", and it is in use by one or more ADMX-based settings.";
            }
            else
            {
                label.Text += ".";
            }
            // Cancel gets the initial focus, and it is also the form's accept and cancel button,
            // so pressing Enter or Escape never overwrites anything.
            _btnCancel.Focus();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._newAdmX = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnSkipAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnSkip = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this._btnOverwriteAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOverwrite = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this._newAdmX);
            this.kryptonPanel.Controls.Add(this.label);
            this.kryptonPanel.Controls.Add(this._btnCancel);
            this.kryptonPanel.Controls.Add(this._btnSkipAll);
            this.kryptonPanel.Controls.Add(this._btnSkip);
            this.kryptonPanel.Controls.Add(this._btnOverwriteAll);
            this.kryptonPanel.Controls.Add(this.btnOverwrite);
            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel.PanelBackStyle = (ComponentFactory.Krypton.Toolkit.PaletteBackStyle)52;
            this.kryptonPanel.Size = new System.Drawing.Size(626, 111);
            this.kryptonPanel.TabIndex = 0;
            // 
            // _newAdmX
            // 
            this._newAdmX.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this._newAdmX.Location = new System.Drawing.Point(12, 38);
            this._newAdmX.Name = "_newAdmX";
            this._newAdmX.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._newAdmX.Size = new System.Drawing.Size(476, 20);
            this._newAdmX.TabIndex = 8;
            this._newAdmX.Text = "Do you want to overwrite it with the new template or skip copying the new template?";
            this._newAdmX.Values.ExtraText = "";
            this._newAdmX.Values.Image = null;
            this._newAdmX.Values.Text = "Do you want to overwrite it with the new template or skip copying the new template" +
    "?";
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.label.AutoSize = false;
            this.label.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.label.Location = new System.Drawing.Point(12, 12);
            this.label.Name = "label";
            this.label.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.label.Size = new System.Drawing.Size(602, 20);
            this.label.TabIndex = 6;
            this.label.Text = "ADMX template \'bla.admx\' already exists, and it is in use by one or more ADMX-bas" +
    "ed settings.";
            this.label.Values.ExtraText = "";
            this.label.Values.Image = null;
            this.label.Values.Text = "ADMX template \'bla.admx\' already exists, and it is in use by one or more ADMX-base" +
    "d settings.";
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(529, 74);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnCancel.Size = new System.Drawing.Size(85, 25);
            this._btnCancel.TabIndex = 4;
            this._btnCancel.Text = "&Cancel";
            this._btnCancel.Values.ExtraText = "";
            this._btnCancel.Values.Image = null;
            this._btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this._btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this._btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this._btnCancel.Values.Text = "&Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnSkipAll
            // 
            this._btnSkipAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSkipAll.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnSkipAll.Location = new System.Drawing.Point(438, 74);
            this._btnSkipAll.Name = "_btnSkipAll";
            this._btnSkipAll.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnSkipAll.Size = new System.Drawing.Size(85, 25);
            this._btnSkipAll.TabIndex = 3;
            this._btnSkipAll.Text = "Skip &All";
            this._btnSkipAll.Values.ExtraText = "";
            this._btnSkipAll.Values.Image = null;
            this._btnSkipAll.Values.ImageStates.ImageCheckedNormal = null;
            this._btnSkipAll.Values.ImageStates.ImageCheckedPressed = null;
            this._btnSkipAll.Values.ImageStates.ImageCheckedTracking = null;
            this._btnSkipAll.Values.Text = "Skip &All";
            this._btnSkipAll.Click += new System.EventHandler(this._btnSkipAll_Click);
            // 
            // _btnSkip
            // 
            this._btnSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSkip.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnSkip.Location = new System.Drawing.Point(347, 74);
            this._btnSkip.Name = "_btnSkip";
            this._btnSkip.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnSkip.Size = new System.Drawing.Size(85, 25);
            this._btnSkip.TabIndex = 2;
            this._btnSkip.Text = "&Skip";
            this._btnSkip.Values.ExtraText = "";
            this._btnSkip.Values.Image = null;
            this._btnSkip.Values.ImageStates.ImageCheckedNormal = null;
            this._btnSkip.Values.ImageStates.ImageCheckedPressed = null;
            this._btnSkip.Values.ImageStates.ImageCheckedTracking = null;
            this._btnSkip.Values.Text = "&Skip";
            this._btnSkip.Click += new System.EventHandler(this._btnSkip_Click);
            // 
            // _btnOverwriteAll
            // 
            this._btnOverwriteAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOverwriteAll.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this._btnOverwriteAll.Location = new System.Drawing.Point(256, 74);
            this._btnOverwriteAll.Name = "_btnOverwriteAll";
            this._btnOverwriteAll.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this._btnOverwriteAll.Size = new System.Drawing.Size(85, 25);
            this._btnOverwriteAll.TabIndex = 1;
            this._btnOverwriteAll.Text = "Overwrite All";
            this._btnOverwriteAll.Values.ExtraText = "";
            this._btnOverwriteAll.Values.Image = null;
            this._btnOverwriteAll.Values.ImageStates.ImageCheckedNormal = null;
            this._btnOverwriteAll.Values.ImageStates.ImageCheckedPressed = null;
            this._btnOverwriteAll.Values.ImageStates.ImageCheckedTracking = null;
            this._btnOverwriteAll.Values.Text = "Overwrite All";
            this._btnOverwriteAll.Click += new System.EventHandler(this._btnOverwriteAll_Click);
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOverwrite.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOverwrite.Location = new System.Drawing.Point(165, 74);
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOverwrite.Size = new System.Drawing.Size(85, 25);
            this.btnOverwrite.TabIndex = 0;
            this.btnOverwrite.Text = "Overwrite";
            this.btnOverwrite.Values.ExtraText = "";
            this.btnOverwrite.Values.Image = null;
            this.btnOverwrite.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOverwrite.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOverwrite.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOverwrite.Values.Text = "Overwrite";
            this.btnOverwrite.Click += new System.EventHandler(this.kryptonButton1_Click);
            // 
            // TemplateOverrideForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AcceptButton = this._btnCancel;
            this.AllowFormChrome = false;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(626, 111);
            this.Controls.Add(this.kryptonPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(568, 150);
            this.Name = "TemplateOverrideForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Overwrite ADMX Template?";
            this.Shown += new System.EventHandler(this.TemplateOverrideForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.kryptonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
