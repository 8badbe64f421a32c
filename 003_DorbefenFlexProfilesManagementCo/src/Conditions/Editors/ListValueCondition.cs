/*
 * Base dialog for conditions that store one key picked from a fixed map supplied by the subclass.
 * The constructor stores the element name, attribute and map, labels the form and fills the list
 * with the map's shown names. Initialize selects the stored key, GetXml writes the selected key
 * back, and the static Describe formats the shown name into the subclass's sentence. OK does no
 * validation, because the list cannot be typed into.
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
    /// Base of the editors that pick one value from a fixed list: the element's attribute holds the
    /// key of the value picked.
    /// </summary>
    public class ListValueCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly string elementName;
        private readonly string attribute;
        private readonly Dictionary<string, string> valueMap;

        /// <param name="valueMap">Keys are the stored values; values are the names shown and described.</param>
        protected ListValueCondition(string elementName, string attribute, Dictionary<string, string> valueMap, string label, string title)
        {
            // The fields are set before the form is built so that Initialize, GetXml and the list
            // binding all use the subclass's values.
            this.elementName = elementName;
            this.attribute = attribute;
            this.valueMap = valueMap;

            InitializeComponent();
            kryptonLabel1.Text = label;
            Text = title;
            // Gives the form the subclass's type name, e.g. "OsCondition".
            Name = GetType().Name;
            DPIHelper.Initialize(this);

            comboValue.DataSource = new BindingSource(valueMap, null);
            comboValue.DisplayMember = "Value";
            comboValue.ValueMember = "Key";
            // The first entry in the map's enumeration order is the default for a new condition.
            comboValue.SelectedIndex = 0;

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            // An unknown value is rejected, as it could not be shown or described.
            if (element.Name == elementName && valueMap.ContainsKey(element.GetAttribute(attribute)))
            {
                comboValue.SelectedValue = element.GetAttribute(attribute);
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml(elementName);
            // Stores the key, not the shown text: picking "Chrome OS" writes "ChromeOS".
            element.SetAttribute(attribute, comboValue.SelectedValue as string);
            return element;
        }

        /// <summary>
        /// Returns null for a missing or unknown value.
        /// </summary>
        protected static string Describe(XmlElement element, string attribute, Dictionary<string, string> valueMap, string format)
        {
            // Example: v="w81" with "Operating system is {0}" gives "Operating system is Windows
            // 8.1".
            string value = element.GetAttribute(attribute);
            return valueMap.ContainsKey(value) ? string.Format(format, valueMap[value]) : null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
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
        private KryptonComboBox comboValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// kryptonLabel1 gets no text here; the constructor sets it from the label argument.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.comboValue = new KryptonComboBox();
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
            this.kryptonGroupBox2.Controls.Add(this.comboValue);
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
            // comboValue
            // 
            this.comboValue.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboValue.Location = new Point(120, 21);
            this.comboValue.Size = new Size(294, 21);
            this.comboValue.Name = "comboValue";
            this.comboValue.TabIndex = 1;
            // 
            // ListValueCondition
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
