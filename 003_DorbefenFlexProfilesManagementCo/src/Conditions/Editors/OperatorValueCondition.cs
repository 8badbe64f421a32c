/*
 * Base dialog for conditions that compare a typed value "v" with an operator "o" under an element
 * name chosen by the subclass. The constructor stores that name and the validator's field name,
 * labels the form and fills the operator list. Initialize loads an element into the value box and
 * operator list, GetXml writes both attributes back, and the static Describe builds a sentence
 * from a subject given by the subclass. There is no "exists" choice, and "o" is written for every
 * operator, including "equals".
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
    /// Base of the editors that compare a name to "v" with operator "o".
    /// </summary>
    public class OperatorValueCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();
        /// <summary>
        /// The name of the elements that Initialize accepts and GetXml creates.
        /// </summary>
        private readonly string elementName;
        /// <summary>
        /// Passed to FormValidator.IsEmpty when the value box is checked on OK.
        /// </summary>
        private readonly string fieldName;

        /// <summary>
        /// Keys are the stored "o" values and values the text shown; both "v" and "o" are always
        /// written.
        /// </summary>
        private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string>
        {
            { "equals", "Is equal to" },
            { "less", "Is less than" },
            { "greater", "Is greater than" },
            { "starts", "Starts with" },
            { "ends", "Ends with" },
            { "contains", "Contains" },
            { "regex", "Matches regex" },
        };

        /// <param name="fieldName">The name the validator's message gives the value field.</param>
        protected OperatorValueCondition(string elementName, string label, string title, string fieldName)
        {
            // Set before the form is built, so Initialize and GetXml see the subclass's element
            // name.
            this.elementName = elementName;
            this.fieldName = fieldName;

            InitializeComponent();
            kryptonLabel1.Text = label;
            Text = title;
            Name = GetType().Name;
            DPIHelper.Initialize(this);

            comboOperator.DataSource = new BindingSource(OperatorMap, null);
            comboOperator.DisplayMember = "Value";
            comboOperator.ValueMember = "Key";
            // Index 0 is "equals", the default for a new condition.
            comboOperator.SelectedIndex = 0;

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            // "o" must be present and known; an element with "v" but no "o" is rejected, since a
            // missing attribute reads as an empty string that is not a key.
            if (element.Name == elementName && element.HasAttribute("v") && OperatorMap.ContainsKey(element.GetAttribute("o")))
            {
                txtValue.Text = element.GetAttribute("v");
                comboOperator.SelectedValue = element.GetAttribute("o");
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml(elementName);
            // The value is trimmed, so " abc " is stored as "abc".
            element.SetAttribute("v", txtValue.Text.Trim());
            element.SetAttribute("o", comboOperator.SelectedValue as string);
            return element;
        }

        /// <summary>
        /// Returns null without "v" or for an unknown operator.
        /// </summary>
        protected static string Describe(XmlElement element, string subject)
        {
            // Example with subject "Process": o="starts", v="note" gives "Process starts with
            // 'note'".
            string op = element.GetAttribute("o");
            if (!element.HasAttribute("v") || !OperatorMap.ContainsKey(op))
                return null;

            return string.Format("{0} {1} '{2}'", subject, OperatorMap[op].ToLower(), element.GetAttribute("v"));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty value is refused for every operator, "equals" included; the dialog stays
            // open when IsEmpty returns true.
            if (validator.IsEmpty(txtValue, fieldName))
                return;

            // The tracker is stopped before the result is set and the form closes.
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
        private KryptonComboBox comboOperator;
        private KryptonTextBox txtValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel closes with DialogResult.Cancel and skips the check in btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.comboOperator = new KryptonComboBox();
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
            this.kryptonGroupBox2.Controls.Add(this.comboOperator);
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
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.TabIndex = 0;
            // 
            // comboOperator
            // 
            this.comboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboOperator.Location = new Point(6, 49);
            this.comboOperator.Size = new Size(108, 21);
            this.comboOperator.Name = "comboOperator";
            this.comboOperator.TabIndex = 1;
            // 
            // txtValue
            // 
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.Location = new Point(120, 48);
            this.txtValue.Size = new Size(294, 23);
            this.txtValue.Name = "txtValue";
            this.txtValue.TabIndex = 2;
            // 
            // OperatorValueCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 126);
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
