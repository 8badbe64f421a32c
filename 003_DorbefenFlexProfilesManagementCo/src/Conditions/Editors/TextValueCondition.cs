/*
 * A reusable single-field dialog. Each subclass passes the element name, the attribute that holds
 * the value, the label, the title and the field name used in validation. Initialize copies the
 * attribute into txtValue only when both the element name and the attribute match. GetXml writes
 * the trimmed text back into a new element of the same name, and the protected Describe formats
 * the raw attribute for a summary. txtValue is protected so a subclass can prefill it, as
 * PathCondition does with its extra data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Base of the editors whose element holds one text value in one attribute.
    /// </summary>
    public class TextValueCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();
        private readonly string elementName;
        private readonly string attribute;
        private readonly string fieldName;

        /// <param name="fieldName">The name the validator's message gives the value field.</param>
        protected TextValueCondition(string elementName, string attribute, string label, string title, string fieldName)
        {
            this.elementName = elementName;
            this.attribute = attribute;
            this.fieldName = fieldName;

            InitializeComponent();
            // Set after InitializeComponent, because the designer code gives kryptonLabel1 no
            // text.
            kryptonLabel1.Text = label;
            Text = title;
            // Taken from the runtime type, so each subclass form gets its own name, for example
            // PathCondition. The designer code sets no Name for the form.
            Name = GetType().Name;
            DPIHelper.Initialize(this);

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            if (element.Name == elementName && element.HasAttribute(attribute))
            {
                txtValue.Text = element.GetAttribute(attribute);
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml(elementName);
            element.SetAttribute(attribute, txtValue.Text.Trim());
            return element;
        }

        /// <summary>
        /// Returns null without the attribute.
        /// </summary>
        protected static string Describe(XmlElement element, string attribute, string format)
        {
            if (!element.HasAttribute(attribute))
                return null;

            // The value is inserted untrimmed. With PathCondition's format, a "p" of C:\Temp gives
            // "File or folder 'C:\Temp' exists".
            return string.Format(format, element.GetAttribute(attribute));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty field keeps the dialog open. The message uses the fieldName passed by the
            // subclass.
            if (validator.IsEmpty(txtValue, fieldName))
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
        protected KryptonTextBox txtValue;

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
            this.kryptonPanel1.Size = new Size(430, 96);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(238, 65);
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
            this.btnCancel.Location = new Point(334, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.Controls.Add(this.txtValue);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Size = new Size(422, 55);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new Point(6, 22);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.TabIndex = 0;
            // 
            // txtValue
            // 
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.Location = new Point(120, 20);
            this.txtValue.Size = new Size(294, 23);
            this.txtValue.Name = "txtValue";
            this.txtValue.TabIndex = 1;
            // 
            // TextValueCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 96);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
