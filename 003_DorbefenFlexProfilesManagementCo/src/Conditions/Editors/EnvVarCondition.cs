/*
 * Edits an environment-variable condition in a modal dialog. Initialize loads an "env" element
 * into the name box, value box and operator list, GetXml writes the boxes back into a new element,
 * and the static Describe turns an element into a sentence without needing the form. The three
 * depend on the operator list's order: index 0 writes no "v", index 1 writes "v" without "o", and
 * later indexes write both. OK validates the boxes, stops the change tracker and closes with OK,
 * while Cancel closes through the form's CancelButton without validating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits an "env" element: "n" is the variable's name, "v" the value it is compared to and
    /// "o" the operator. No "v" means "exists"; "v" without "o" means "equals".
    /// </summary>
    public class EnvVarCondition : Form, ICondition
    {
        /// <summary>
        /// Created at the end of the constructor, after the operator list is filled and set, and
        /// stopped only when OK passes validation.
        /// </summary>
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();

        /// <summary>
        /// Index 0 "exists" disables the value box and index 1 "equals" is saved without "o".
        /// </summary>
        private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string>
        {
            { "exists", "Exists" },
            { "equals", "Is equal to" },
            { "less", "Is less than" },
            { "greater", "Is greater than" },
            { "starts", "Starts with" },
            { "ends", "Ends with" },
            { "contains", "Contains" },
            { "regex", "Matches regex" },
        };

        public EnvVarCondition(bool forComputerSetting)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            // The list shows OperatorMap's entries in the map's enumeration order, and GetXml and
            // btnOK_Click rely on that order through SelectedIndex.
            comboOperator.DataSource = new BindingSource(OperatorMap, null);
            comboOperator.DisplayMember = "Value";
            comboOperator.ValueMember = "Key";
            // A new condition starts as "exists".
            comboOperator.SelectedIndex = 0;

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            // An element without "n" is rejected before any box is touched.
            if (element.Name == "env" && element.HasAttribute("n"))
            {
                txtName.Text = element.GetAttribute("n");

                // Traces: no "v" gives "exists"; v="1" without "o" gives "equals"; v="1" with
                // o="less" gives "less".
                string op = "exists";
                if (element.HasAttribute("v"))
                {
                    txtValue.Text = element.GetAttribute("v");
                    op = element.HasAttribute("o") ? element.GetAttribute("o") : "equals";
                }

                // For an unknown operator such as o="between", false is returned even though the
                // name and value boxes have already been filled.
                if (OperatorMap.ContainsKey(op))
                {
                    comboOperator.SelectedValue = op;
                    return true;
                }
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml("env");
            element.SetAttribute("n", txtName.Text.Trim());
            // Example: "Contains" with value " abc " writes n, v="abc" and o="contains"; "Exists"
            // writes only n, even if the disabled value box still holds text.
            if (comboOperator.SelectedIndex > 0)
            {
                element.SetAttribute("v", txtValue.Text.Trim());
                if (comboOperator.SelectedIndex > 1)
                    element.SetAttribute("o", comboOperator.SelectedValue as string);
            }

            return element;
        }

        /// <summary>
        /// Returns null without "n" or for an unknown operator. For example, n="username",
        /// v="jdoe" gives "Environment variable 'username' is equal to 'jdoe'".
        /// </summary>
        public static string Describe(XmlElement element)
        {
            // Example: n="PATH" with no "v" gives "Environment variable 'PATH' exists"; the
            // operator's shown text is lowercased, so "starts" reads "starts with".
            if (!element.HasAttribute("n"))
                return null;

            var text = new StringBuilder();
            text.AppendFormat("Environment variable '{0}' ", element.GetAttribute("n"));
            if (element.HasAttribute("v"))
            {
                string op = element.HasAttribute("o") ? element.GetAttribute("o") : "equals";
                if (!OperatorMap.ContainsKey(op))
                    return null;

                text.AppendFormat("{0} '{1}'", OperatorMap[op].ToLower(), element.GetAttribute("v"));
            }
            else
            {
                text.Append("exists");
            }

            return text.ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When IsEmpty returns true the dialog stays open.
            if (validator.IsEmpty(txtName, "Environment variable"))
                return;
            // "equals" may compare against an empty value; the later operators need one.
            if (comboOperator.SelectedIndex > 1 && validator.IsEmpty(txtValue, string.Format("If operator is set to '{0}', value", comboOperator.Text)))
                return;

            // The tracker is stopped before the result is set and the form closes.
            changeTracker.Stop();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void comboOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The value box keeps its text when disabled; GetXml ignores it at index 0.
            txtValue.Enabled = comboOperator.SelectedIndex != 0;
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private KryptonPanel kryptonPanel1;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private KryptonLabel kryptonLabel1;
        private KryptonTextBox txtName;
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
        /// btnCancel carries DialogResult.Cancel and is the CancelButton, so it closes without
        /// validation; btnOK closes only through btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.txtName = new KryptonTextBox();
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
            this.kryptonGroupBox2.Controls.Add(this.txtName);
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
            this.kryptonLabel1.Text = "Variable name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(120, 20);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(294, 23);
            this.txtName.TabIndex = 1;
            // 
            // comboOperator
            // 
            this.comboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboOperator.Location = new Point(6, 50);
            this.comboOperator.Name = "comboOperator";
            this.comboOperator.Size = new Size(108, 21);
            this.comboOperator.TabIndex = 2;
            this.comboOperator.SelectedIndexChanged += new EventHandler(this.comboOperator_SelectedIndexChanged);
            // 
            // txtValue
            // 
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.Location = new Point(120, 49);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new Size(294, 23);
            this.txtValue.TabIndex = 3;
            // 
            // EnvVarCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 126);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnvVarCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Environment Variable";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
