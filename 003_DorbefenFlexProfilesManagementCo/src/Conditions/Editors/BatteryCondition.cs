/*
 * Provides the dialog that edits a "battery" condition and the static text that describes one:
 * Initialize loads an element into the two radio buttons and the level box, GetXml writes them
 * back, and btnOK_Click checks the level before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "battery" element: it matches when the computer runs on battery power, or, with "l",
    /// when its battery charge is below "l" percent.
    /// </summary>
    public class BatteryCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();

        public BatteryCondition(bool forComputerSetting)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            txtLevel.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
            // Ties the level box to the level option, so it is editable only while that option is
            // picked.
            rbLevel.CheckedChanged += (_, __) => txtLevel.Enabled = rbLevel.Checked;
            rbOnBattery.Checked = true;
            // Needed because checking rbOnBattery leaves rbLevel unchanged, so the handler above
            // does not fire for the starting state.
            txtLevel.Enabled = false;

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            if (element.Name != "battery")
                return false;

            // Without "l" the condition is only that the computer runs on battery power.
            int level;
            if (!element.HasAttribute("l"))
            {
                rbOnBattery.Checked = true;
                return true;
            }
            // A non-numeric "l" returns false; the number is not range-checked here, so l="150"
            // loads and is only rejected when OK is pressed. The value is rewritten from the
            // parsed number, so l="050" shows as "50".
            if (int.TryParse(element.GetAttribute("l"), out level))
            {
                rbLevel.Checked = true;
                txtLevel.Text = level.ToString();
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml("battery");
            // The level is stored as typed after trimming; without the level option no "l" is
            // written at all.
            if (rbLevel.Checked)
                element.SetAttribute("l", txtLevel.Text.Trim());
            return element;
        }

        public static string Describe(XmlElement element)
        {
            if (!element.HasAttribute("l"))
                return "Computer is running on battery power";

            // Never returns null; "l" is shown as stored, so l="20" gives "Battery charge is below
            // 20%".
            return string.Format("Battery charge is below {0}%", element.GetAttribute("l"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The level is checked only when the level option is picked: it must be filled in and
            // lie within 1 to 100.
            if (rbLevel.Checked && (validator.IsEmpty(txtLevel, "Battery charge") || validator.IsNotInRange(txtLevel, "Battery charge", 1, 100)))
                return;

            changeTracker.Stop();
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private KryptonPanel kryptonPanel1;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private KryptonRadioButton rbOnBattery;
        private KryptonRadioButton rbLevel;
        private KryptonTextBox txtLevel;
        private KryptonLabel kryptonLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.rbOnBattery = new KryptonRadioButton();
            this.rbLevel = new KryptonRadioButton();
            this.txtLevel = new KryptonTextBox();
            this.kryptonLabel1 = new KryptonLabel();
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox2);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new Size(430, 126);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(238, 95);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(334, 95);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonGroupBox2.Controls.Add(this.rbOnBattery);
            this.kryptonGroupBox2.Controls.Add(this.rbLevel);
            this.kryptonGroupBox2.Controls.Add(this.txtLevel);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Size = new Size(422, 85);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            // 
            // rbOnBattery
            // 
            this.rbOnBattery.Location = new Point(6, 22);
            this.rbOnBattery.Text = "Computer is running on battery power";
            this.rbOnBattery.Name = "rbOnBattery";
            this.rbOnBattery.TabIndex = 0;
            // 
            // rbLevel
            // 
            this.rbLevel.Location = new Point(6, 48);
            this.rbLevel.Text = "Battery charge is below";
            this.rbLevel.Name = "rbLevel";
            this.rbLevel.TabIndex = 1;
            // 
            // txtLevel
            // 
            this.txtLevel.Location = new Point(170, 46);
            this.txtLevel.Size = new Size(50, 23);
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.TabIndex = 2;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new Point(224, 48);
            this.kryptonLabel1.Text = "%";
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.TabIndex = 3;
            // 
            // BatteryCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 126);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatteryCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Battery";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
