/*
 * Dialog that edits a viewClientProp element: n is the property name, v an optional value and o an
 * optional operator. Initialize loads an element into the controls, GetXml writes them back, and
 * the static Describe renders an element as text. Known properties are bound by their XML key,
 * while other names stay as typed text. HandleSpecialProperties runs on property changes and when
 * the form is shown. For Client location it swaps the free value box for a fixed option list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public partial class ViewPropertyCondition : Form, ICondition
    {
        private readonly FormValidator validator = new FormValidator();
        private static string[] ClientLocationOptions = new string[] { "External", "Internal" };
        private static string[] AutoCompleteOptions = new string[] { "Client location", "Launch tag(s)", "Pool name" };
        /// <summary>
        /// Other code reads this binding order by index. Index 0 (exists) disables the value box,
        /// so no v is written. Index 1 (equals) is the default when v is present, so no o is
        /// written. Any later index writes o.
        /// </summary>
        private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string> { { "exists", "Exists" }, { "equals", "Is equal to" }, { "less", "Is less than" }, { "greater", "Is greater than" }, { "starts", "Starts with" }, { "ends", "Ends with" }, { "contains", "Contains" }, { "regex", "Matches regex" } };
        /// <summary>
        /// Keys are the names stored in n. Values are the labels shown in the combo and in
        /// Describe.
        /// </summary>
        private static readonly Dictionary<string, string> PropertyMap = new Dictionary<string, string> { { "Broker_GatewayLocation", "Client location" }, { "Launch_Matched_Tags", "Launch tag(s)" }, { "Launch_ID", "Pool name" } };
        public ViewPropertyCondition(bool forComputerSetting)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            comboProperty.DataSource = new BindingSource(PropertyMap, null);
            comboProperty.DisplayMember = "Value";
            comboProperty.ValueMember = "Key";
            comboProperty.SelectedIndex = -1;

            SetUpAutoComplete();
            comboProperty.Text = txtValue.Text = String.Empty;

            comboOperator.DataSource = new BindingSource(OperatorMap, null);
            comboOperator.DisplayMember = "Value";
            comboOperator.ValueMember = "Key";
            comboOperator.SelectedIndex = 0;
            lblIsEqualTo.Visible = comboSpecialPropertyOptions.Visible = false;

            comboProperty.TextChanged += (_, __) => HandleSpecialProperties();
            comboProperty.SelectedValueChanged += (_, __) => HandleSpecialProperties();

            comboSpecialPropertyOptions.SelectedIndexChanged += (_, __) =>
            {
                txtValue.Text = comboSpecialPropertyOptions.Text;
            };

            // Runs once the form is visible, after Initialize may have loaded values. If a Client
            // location condition had to be adjusted, the user is told and the option list opens.
            // The change tracker is created only after these adjustments.
            this.Shown += (_, __) =>
            {
                if (HandleSpecialProperties())
                {
                    MessageBox.Show(string.Format("Horizon client property '{0}' can only be compared to specific values.", comboProperty.Text),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    comboSpecialPropertyOptions.Focus();
                    comboSpecialPropertyOptions.DroppedDown = true;
                }

                changeTracker = new ChangeTracker(this, null);
            };
        }

        private void SetUpAutoComplete()
        {
            AutoCompleteStringCollection autoCompleteSource = new AutoCompleteStringCollection();
            autoCompleteSource.AddRange(AutoCompleteOptions);

            comboProperty.AutoCompleteSource = AutoCompleteSource.CustomSource;
            comboProperty.AutoCompleteCustomSource = autoCompleteSource;
            comboProperty.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        /// <summary>
        /// For Client location, forces the operator to equals and limits the value to External or
        /// Internal. A value not in that list becomes External. Returns true only if the operator
        /// or value was changed. For example, a loaded value Remote with operator contains becomes
        /// equals External.
        /// </summary>
        private bool HandleSpecialProperties()
        {
            // Exact, case-sensitive comparison with the displayed label, so a typed client
            // location in lower case is not treated as special.
            bool isSpecial = comboProperty.Text == "Client location";
            bool changed = false;

            if (isSpecial)
            {
                comboSpecialPropertyOptions.Items.Clear();
                comboSpecialPropertyOptions.Items.AddRange(ClientLocationOptions);

                if ((comboOperator.SelectedValue as string) != "equals")
                {
                    // Changing the selection also raises comboOperator_SelectedIndexChanged, which
                    // enables txtValue.
                    comboOperator.SelectedValue = "equals";
                    changed = true;
                }

                comboSpecialPropertyOptions.Text = txtValue.Text;
                if (comboSpecialPropertyOptions.SelectedIndex == -1)
                {
                    comboSpecialPropertyOptions.SelectedIndex = 0;
                    txtValue.Text = comboSpecialPropertyOptions.Text;
                    changed = true;
                }
            }

            comboOperator.Visible = txtValue.Visible = !isSpecial;
            lblIsEqualTo.Visible = comboSpecialPropertyOptions.Visible = isSpecial;

            return changed;
        }

        /// <summary>
        /// Accepts only a viewClientProp element with an n attribute. A known name selects its
        /// entry; any other name is shown as typed text. With no v the operator is exists; with v
        /// it is equals unless o names another. Returns false if the element is rejected or setting
        /// the operator throws.
        /// </summary>
        public bool Initialize(XmlElement element)
        {
            if (element.Name == "viewClientProp" && element.HasAttribute("n"))
            {
                string op = "exists";
                string n = element.GetAttribute("n");

                try
                {
                    comboProperty.SelectedValue = n;
                }
                catch (Exception) { /* ignored */ }
                if (comboProperty.SelectedValue == null)
                    comboProperty.Text = n;

                if (element.HasAttribute("v"))
                {
                    op = "equals";
                    txtValue.Text = element.GetAttribute("v");
                    if (element.HasAttribute("o"))
                        op = element.GetAttribute("o");
                }

                try
                {
                    comboOperator.SelectedValue = op;
                    return true;
                }
                catch (Exception)
                { /* ignored */ }
            }

            return false;
        }

        public XmlElement GetXml()
        {
            var element = Utilities.CreateXml("viewClientProp");

            // SelectedIndex is -1 for a typed name, so it is matched case-insensitively against
            // labels and keys. For example, pool name becomes Launch_ID, and unmatched text is
            // kept as typed.
            string name = (comboProperty.SelectedValue as string) ?? comboProperty.Text;
            if (comboProperty.SelectedIndex == -1)
            {
                foreach (var entry in PropertyMap)
                    if (String.Compare(entry.Value, name, true) == 0 || String.Compare(entry.Key, name, true) == 0)
                    {
                        name = entry.Key;
                        break;
                    }
            }
            name = name.Trim();

            // Drops the 11-character ViewClient_ prefix, so ViewClient_Foo is stored as Foo.
            if (name.StartsWith("ViewClient_", StringComparison.InvariantCultureIgnoreCase))
                name = name.Substring(11);

            element.SetAttribute("n", name);
            // txtValue is disabled only for exists, so v is left out for that operator. o is left
            // out for equals because Initialize and Describe treat a missing o as equals.
            if (txtValue.Enabled)
            {
                element.SetAttribute("v", txtValue.Text.Trim());
                if (comboOperator.SelectedIndex > 1)
                    element.SetAttribute("o", comboOperator.SelectedValue as string);
            }

            return element;
        }

        /// <summary>
        /// Returns null when n is missing or o is not in OperatorMap. For example, n Launch_ID, v
        /// P1 and o starts give: Horizon client property 'Pool name' starts with 'P1'.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            if (!element.HasAttribute("n"))
                return null;

            var text = new StringBuilder();

            string n = element.GetAttribute("n");
            if (PropertyMap.ContainsKey(n))
                n = PropertyMap[n];
            text.AppendFormat("Horizon client property '{0}' ", n);

            if (element.HasAttribute("v"))
            {
                var op = "equals";
                if (element.HasAttribute("o"))
                    op = element.GetAttribute("o");

                if (!OperatorMap.ContainsKey(op))
                    return null;

                text.AppendFormat("{0} '{1}'", OperatorMap[op].ToLower(), element.GetAttribute("v"));
            }
            else
                text.Append("exists");

            return text.ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (validator.IsEmpty(comboProperty, "Property name"))
                return;
            // A value is required only for operators after equals, so equals accepts an empty
            // value.
            if (comboOperator.SelectedIndex > 1 && validator.IsEmpty(txtValue, string.Format("If operator is set to '{0}', value", comboOperator.Text)))
                return;

            changeTracker.Stop();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void comboOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue.Enabled = comboOperator.SelectedIndex != 0;
        }
    }
}
