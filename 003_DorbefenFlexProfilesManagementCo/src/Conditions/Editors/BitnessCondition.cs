/*
 * Provides a modal dialog that edits an operating system architecture condition, with the choice
 * held in two radio buttons. Initialize loads an element named "b" whose "b" attribute is "32" or
 * "64" into the buttons, and GetXml writes the current choice back in the same shape. The static
 * Describe turns such an element into display text without needing a form. The constructor selects
 * 32-bit and then creates the ChangeTracker, which the OK handler stops before closing.
 */
using System.Xml;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public class BitnessCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;

        private IContainer components;
        private KryptonPanel kryptonPanel1;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private KryptonRadioButton rbX86;
        private KryptonLabel kryptonLabel1;
        private KryptonRadioButton rbX64;

        /// <summary>
        /// Constructs a new instance of the BitnessCondition class.
        /// </summary>
        public BitnessCondition(bool forComputerSetting)
        {
            InitializeComponent();

            DPIHelper.Initialize(this);

            // Default choice, so a dialog never given XML yields b="32" from GetXml.
            rbX86.Checked = true;

            // Created only after the layout, DPI scaling and default selection are in place.
            changeTracker = new ChangeTracker(this);
        }

        /// <summary>
        /// Initialize a Condition from XML.
        /// </summary>
        /// <param name="element">The XML representing the Condition.</param>
        /// <returns>True if the XML was valid; or False if the XML was invalid or could not be parsed.</returns>
        public bool Initialize(XmlElement element)
        {
            if (element.Name == "b" && element.HasAttribute("b"))
            {
                string bitness = element.GetAttribute("b");

                // Any other value, such as "86", returns false and leaves the current selection
                // untouched.
                if (bitness == "32" || bitness == "64")
                {
                    rbX86.Checked = (bitness == "32");
                    // Both buttons are set explicitly: "64" gives rbX86 unchecked and rbX64
                    // checked.
                    rbX64.Checked = !rbX86.Checked;

                    return true; // All successful.
                }
            }

            return false; // If something didn't parse correctly, return failure.
        }

        /// <summary>
        /// Gets the full condition XML.
        /// </summary>
        /// <returns>The Condition in XML form.</returns>
        public XmlElement GetXml()
        {
            // Create our root element.
            XmlElement e = Utilities.CreateXml("b");
            // Only rbX86 is tested, so any state where it is not checked is written as "64".
            e.SetAttribute("b", rbX86.Checked ? "32" : "64");
            
            return e;
        }

        /// <summary>
        /// Describes the condition.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            // Only the attribute is checked, not the element name; null means missing or
            // unrecognised.
            if (!element.HasAttribute("b"))
            {
                return null;
            }

            string arch = element.GetAttribute("b");

            if (arch == "32")
            {
                arch = "x86";
            } 
            else if (arch == "64")
            {
                arch = "x64";
            } 
            else
            {
                return null;
            }
            
            return String.Format("Operating system architecture is {0}", arch);
        }

        // ====================================================
        // Event Handlers
        // ====================================================

        /// <summary>
        /// Responds to a user clicking on the OK button.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stopped before DialogResult is set and the form closes.
            changeTracker.Stop();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel needs no handler: its DialogResult and the form's CancelButton close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.rbX64 = new KryptonRadioButton();
            this.rbX86 = new KryptonRadioButton();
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
            this.kryptonPanel1.Location = new Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new Size(287, 117);
            this.kryptonPanel1.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
            this.kryptonPanel1.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new Point(96, 86);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = PaletteMode.Global;
            this.btnOK.Size = new Size(90, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(192, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = PaletteMode.Global;
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonGroupBox2.BackColor = Color.Transparent;
            this.kryptonGroupBox2.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox2.Controls.Add(this.rbX64);
            this.kryptonGroupBox2.Controls.Add(this.rbX86);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.DarkerColors = true;
            this.kryptonGroupBox2.DrawBottomLine = false;
            this.kryptonGroupBox2.DrawShadows = false;
            this.kryptonGroupBox2.ForceTransparent = true;
            this.kryptonGroupBox2.ForeColor = Color.FromArgb(21, 66, 139);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.PaintDefault = false;
            this.kryptonGroupBox2.Size = new Size(280, 77);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            this.kryptonGroupBox2.UseAlternateForeColor = false;
            // 
            // rbX64
            // 
            this.rbX64.LabelStyle = LabelStyle.NormalControl;
            this.rbX64.Location = new Point(91, 42);
            this.rbX64.Name = "rbX64";
            this.rbX64.PaletteMode = PaletteMode.Global;
            this.rbX64.Size = new Size(85, 20);
            this.rbX64.TabIndex = 2;
            this.rbX64.Text = "x64 (64-bit)";
            this.rbX64.Values.ExtraText = "";
            this.rbX64.Values.Image = null;
            this.rbX64.Values.Text = "x64 (64-bit)";
            // 
            // rbX86
            // 
            this.rbX86.LabelStyle = LabelStyle.NormalControl;
            this.rbX86.Location = new Point(91, 22);
            this.rbX86.Name = "rbX86";
            this.rbX86.PaletteMode = PaletteMode.Global;
            this.rbX86.Size = new Size(85, 20);
            this.rbX86.TabIndex = 1;
            this.rbX86.Text = "x86 (32-bit)";
            this.rbX86.Values.ExtraText = "";
            this.rbX86.Values.Image = null;
            this.rbX86.Values.Text = "x86 (32-bit)";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new Point(6, 22);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = PaletteMode.Global;
            this.kryptonLabel1.Size = new Size(79, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Text = "Architecture:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Architecture:";
            // 
            // BitnessCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(287, 117);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(2000, 147);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(295, 147);
            this.Name = "BitnessCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Operating System Architecture";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
