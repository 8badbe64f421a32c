/*
 * A modal dialog that loads, edits and writes back a "dn" condition: which object is checked and
 * the organizational unit it must be in. The caller hands an element to Initialize, which fills
 * the text box and radio buttons and reports whether the element fitted, and later calls GetXml,
 * which builds a new element from the controls. OK closes the dialog only once the unit field is
 * filled, stopping the change tracker first, while Cancel closes through its button's
 * DialogResult. For a computer setting User is disabled and Initialize forces Computer, so the
 * written "c" is then "c".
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
    /// Edits a "dn" element: "c" is the object checked ("c" computer, "u" user) and "v" the
    /// distinguished name of the organizational unit it must be in.
    /// </summary>
    public class OuCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();
        /// <summary>
        /// Set once in the constructor. When true, Initialize ignores the stored "c" and Computer
        /// stays selected.
        /// </summary>
        private readonly bool forComputerSetting;

        public OuCondition(bool forComputerSetting)
        {
            this.forComputerSetting = forComputerSetting;

            InitializeComponent();
            DPIHelper.Initialize(this);

            if (forComputerSetting)
            {
                rbComputer.Checked = true;
                // With User disabled, Computer is the only choice, so GetXml writes "c" as "c".
                rbUser.Enabled = false;
            }
            else
            {
                rbUser.Checked = true;
            }

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            // An element with another name, or a "dn" without "v", returns false and leaves the
            // controls as they were.
            if (element.Name == "dn" && element.HasAttribute("v"))
            {
                txtValue.Text = element.GetAttribute("v");
                // A computer setting always checks the computer.
                rbComputer.Checked = forComputerSetting || element.GetAttribute("c") == "c";
                // Set explicitly so the pair matches the stored value. Any "c" other than "c",
                // such as "u" or a missing attribute, selects User unless forComputerSetting is
                // true.
                rbUser.Checked = !rbComputer.Checked;
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml("dn");
            element.SetAttribute("c", rbComputer.Checked ? "c" : "u");
            // Surrounding spaces are trimmed, so "  OU=Sales  " is stored as "OU=Sales".
            element.SetAttribute("v", txtValue.Text.Trim());
            return element;
        }

        /// <summary>
        /// Returns null without "v". Any "c" other than "c" is described as User.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            if (!element.HasAttribute("v"))
                return null;

            return string.Format("{0} is in organizational unit '{1}'", element.GetAttribute("c") == "c" ? "Computer" : "User", element.GetAttribute("v"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When IsEmpty reports the unit field empty, the handler returns and the dialog stays
            // open.
            if (validator.IsEmpty(txtValue, "Organizational unit"))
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
        private KryptonLabel kryptonLabel1;
        private KryptonRadioButton rbComputer;
        private KryptonRadioButton rbUser;
        private KryptonLabel kryptonLabel2;
        private KryptonTextBox txtValue;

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
            this.kryptonLabel1 = new KryptonLabel();
            this.rbComputer = new KryptonRadioButton();
            this.rbUser = new KryptonRadioButton();
            this.kryptonLabel2 = new KryptonLabel();
            this.txtValue = new KryptonTextBox();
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
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.Controls.Add(this.rbComputer);
            this.kryptonGroupBox2.Controls.Add(this.rbUser);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox2.Controls.Add(this.txtValue);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Size = new Size(422, 85);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new Point(6, 22);
            this.kryptonLabel1.Text = "Object to check:";
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.TabIndex = 0;
            // 
            // rbComputer
            // 
            this.rbComputer.Location = new Point(120, 22);
            this.rbComputer.Text = "Computer";
            this.rbComputer.Name = "rbComputer";
            this.rbComputer.TabIndex = 1;
            // 
            // rbUser
            // 
            this.rbUser.Location = new Point(220, 22);
            this.rbUser.Text = "User";
            this.rbUser.Name = "rbUser";
            this.rbUser.TabIndex = 2;
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new Point(6, 50);
            this.kryptonLabel2.Text = "Organizational unit:";
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.TabIndex = 3;
            // 
            // txtValue
            // 
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.Location = new Point(120, 48);
            this.txtValue.Size = new Size(294, 23);
            this.txtValue.Name = "txtValue";
            this.txtValue.TabIndex = 4;
            // 
            // OuCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 126);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OuCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Organizational Unit";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
