using ComponentFactory.Krypton.Toolkit;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
  public partial class GenericFileOrFolderBrowserDialog : KryptonForm
  {
    private System.ComponentModel.IContainer components = (System.ComponentModel.IContainer) null;
    private KryptonPanel kryptonPanel1;
    private KryptonButton btnOK;
    private KryptonButton btnCancel;
    private KryptonButton btnSelectFolder;
    private KryptonTextBox txtPath;
    private KryptonLabel kryptonLabel1;
    private KryptonButton btnSelectFile;

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.kryptonPanel1 = new KryptonPanel();
      this.btnOK = new KryptonButton();
      this.btnCancel = new KryptonButton();
      this.btnSelectFolder = new KryptonButton();
      this.txtPath = new KryptonTextBox();
      this.kryptonLabel1 = new KryptonLabel();
      this.btnSelectFile = new KryptonButton();
      ((ISupportInitialize) this.kryptonPanel1).BeginInit();
      this.kryptonPanel1.SuspendLayout();
      this.SuspendLayout();
      this.kryptonPanel1.Controls.Add((Control) this.btnSelectFile);
      this.kryptonPanel1.Controls.Add((Control) this.btnOK);
      this.kryptonPanel1.Controls.Add((Control) this.btnCancel);
      this.kryptonPanel1.Controls.Add((Control) this.btnSelectFolder);
      this.kryptonPanel1.Controls.Add((Control) this.txtPath);
      this.kryptonPanel1.Controls.Add((Control) this.kryptonLabel1);
      this.kryptonPanel1.Dock = DockStyle.Fill;
      this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
      this.kryptonPanel1.Name = "kryptonPanel1";
      this.kryptonPanel1.PaletteMode = PaletteMode.Global;
      this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.FormMain;
      this.kryptonPanel1.Size = new System.Drawing.Size(483, 113);
      this.kryptonPanel1.TabIndex = 1;
      this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnOK.ButtonStyle = ButtonStyle.Standalone;
      this.btnOK.DialogResult = DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(285, 76);
      this.btnOK.Name = "btnOK";
      this.btnOK.PaletteMode = PaletteMode.Global;
      this.btnOK.Size = new System.Drawing.Size(90, 25);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "&OK";
      this.btnOK.Values.ExtraText = "";
      this.btnOK.Values.Image = (Image) null;
      this.btnOK.Values.ImageStates.ImageCheckedNormal = (Image) null;
      this.btnOK.Values.ImageStates.ImageCheckedPressed = (Image) null;
      this.btnOK.Values.ImageStates.ImageCheckedTracking = (Image) null;
      this.btnOK.Values.Text = "&OK";
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(381, 76);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.PaletteMode = PaletteMode.Global;
      this.btnCancel.Size = new System.Drawing.Size(90, 25);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.Values.ExtraText = "";
      this.btnCancel.Values.Image = (Image) null;
      this.btnCancel.Values.ImageStates.ImageCheckedNormal = (Image) null;
      this.btnCancel.Values.ImageStates.ImageCheckedPressed = (Image) null;
      this.btnCancel.Values.ImageStates.ImageCheckedTracking = (Image) null;
      this.btnCancel.Values.Text = "&Cancel";
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      this.btnSelectFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnSelectFolder.ButtonStyle = ButtonStyle.Standalone;
      this.btnSelectFolder.Location = new System.Drawing.Point(381, 37);
      this.btnSelectFolder.Name = "btnSelectFolder";
      this.btnSelectFolder.PaletteMode = PaletteMode.Global;
      this.btnSelectFolder.Size = new System.Drawing.Size(90, 25);
      this.btnSelectFolder.TabIndex = 2;
      this.btnSelectFolder.Text = "Select &folder...";
      this.btnSelectFolder.Values.ExtraText = "";
      this.btnSelectFolder.Values.Image = (Image) null;
      this.btnSelectFolder.Values.ImageStates.ImageCheckedNormal = (Image) null;
      this.btnSelectFolder.Values.ImageStates.ImageCheckedPressed = (Image) null;
      this.btnSelectFolder.Values.ImageStates.ImageCheckedTracking = (Image) null;
      this.btnSelectFolder.Values.Text = "Select &folder...";
      this.btnSelectFolder.Click += new EventHandler(this.btnSelectFolder_Click);
      this.txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.txtPath.InputControlStyle = InputControlStyle.Standalone;
      this.txtPath.Location = new System.Drawing.Point(56, 12);
      this.txtPath.Name = "txtPath";
      this.txtPath.PaletteMode = PaletteMode.Global;
      this.txtPath.Size = new System.Drawing.Size(415, 20);
      this.txtPath.TabIndex = 0;
      this.txtPath.TextChanged += new EventHandler(this.txtPath_TextChanged);
      this.kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
      this.kryptonLabel1.Location = new System.Drawing.Point(12, 12);
      this.kryptonLabel1.Name = "kryptonLabel1";
      this.kryptonLabel1.PaletteMode = PaletteMode.Global;
      this.kryptonLabel1.Size = new System.Drawing.Size(38, 20);
      this.kryptonLabel1.TabIndex = 0;
      this.kryptonLabel1.Text = "Path:";
      this.kryptonLabel1.Values.ExtraText = "";
      this.kryptonLabel1.Values.Image = (Image) null;
      this.kryptonLabel1.Values.Text = "Path:";
      this.btnSelectFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.btnSelectFile.ButtonStyle = ButtonStyle.Standalone;
      this.btnSelectFile.Location = new System.Drawing.Point(285, 37);
      this.btnSelectFile.Name = "btnSelectFile";
      this.btnSelectFile.PaletteMode = PaletteMode.Global;
      this.btnSelectFile.Size = new System.Drawing.Size(90, 25);
      this.btnSelectFile.TabIndex = 1;
      this.btnSelectFile.Text = "Select f&ile...";
      this.btnSelectFile.Values.ExtraText = "";
      this.btnSelectFile.Values.Image = (Image) null;
      this.btnSelectFile.Values.ImageStates.ImageCheckedNormal = (Image) null;
      this.btnSelectFile.Values.ImageStates.ImageCheckedPressed = (Image) null;
      this.btnSelectFile.Values.ImageStates.ImageCheckedTracking = (Image) null;
      this.btnSelectFile.Values.Text = "Select f&ile...";
      this.btnSelectFile.Click += new EventHandler(this.btnSelectFile_Click);
      this.AcceptButton = (IButtonControl) this.btnOK;
      this.AllowFormChrome = false;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.CancelButton = (IButtonControl) this.btnCancel;
      this.ClientSize = new System.Drawing.Size(483, 113);
      this.Controls.Add((Control) this.kryptonPanel1);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(1423, 142);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(323, 142);
      this.Name = nameof (GenericFileOrFolderBrowserDialog);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Select path";
      ((ISupportInitialize) this.kryptonPanel1).EndInit();
      this.kryptonPanel1.ResumeLayout(false);
      this.kryptonPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
