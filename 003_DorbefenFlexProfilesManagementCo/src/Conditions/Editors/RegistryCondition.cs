/*
 * Edits one registry condition as an XML element, either a "key" element that only tests whether a
 * key exists or a "val" element that tests a value, optionally against data. The constructor picks
 * the mode and fills the combo boxes, Initialize loads the fields from an element, the user edits
 * them, and GetXml writes them back with the same attributes: h (hive), k (key path), v (value
 * name), d (data) and o (operator). Describe turns such an element into a sentence without opening
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
	public partial class RegistryCondition : Form, ICondition
	{
		private readonly ChangeTracker   changeTracker;
		private readonly FormValidator   validator = new FormValidator();
		private readonly string          rootElement = "val";

		/// <summary>
		/// Keys are the stored "h" codes and values are the names shown, so unknown codes make
		/// Describe return null.
		/// </summary>
		private static readonly Dictionary<string, string> HiveMap = new Dictionary<string, string> 
		{ 
			{ "2", "HKCR" },
			{ "1", "HKCU" },
			{ "0", "HKLM" },
		};


		/// <summary>
		/// The first two entries are used by index: 0 ("exists") disables the data box, and 1
		/// ("equals") is the operator implied when "d" is present without "o".
		/// </summary>
		private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string>
		{ 
			{ "exists",   "Exists" },
			{ "equals",   "Is equal to" },
			{ "less",     "Is less than" },
			{ "greater",  "Is greater than" },
			{ "starts",   "Starts with" },
			{ "ends",     "Ends with" },
			{ "contains", "Contains" },
			{ "regex", "Matches regex" },
		};


		public RegistryCondition(bool forComputerSetting, string conditionType)
		{
			InitializeComponent();

			DPIHelper.Initialize(this);

			// Setup combo boxes
			comboHive.DataSource    = new BindingSource(HiveMap, null);
			comboHive.DisplayMember = "Value";
			comboHive.ValueMember   = "Key";
			// Picks the third or second hive in the order the binding lists HiveMap, so reordering
			// HiveMap changes the default hive.
			comboHive.SelectedIndex = forComputerSetting ? 2 : 1;

			comboOperator.DataSource = new BindingSource(OperatorMap, null);
			comboOperator.DisplayMember = "Value";
			comboOperator.ValueMember = "Key";
			comboOperator.SelectedIndex = 0;

			// Registry key or value
			if (conditionType == "key")
			{
				rootElement     = "key";
				Text            = "Registry Key";
				labelMain.Text  = "Registry key:";
				labelEnd.Text   = " exists";
				// Key mode hides the value fields, and GetXml then writes only h and k.
				txtValue.Visible = comboOperator.Visible = txtData.Visible = false;
			}

			// Monitor for unapplied changes
			changeTracker = new ChangeTracker(this, null);
		}

		#region ICondition Members
		public bool Initialize(XmlElement element)
		{
			if (element.Name == rootElement && element.HasAttribute("h") && element.HasAttribute("k"))
			{
				// Check hive
				try
				{
					// If setting the hive fails, the element is rejected.
					comboHive.SelectedValue = element.GetAttribute("h");
				}
				catch (Exception)
				{
					return false;
				}

				// Registry key part
				txtKey.Text = element.GetAttribute("k");

				if (rootElement == "key")
				{
					return true;
				}

				if (element.HasAttribute("v"))
				{
					// Operator rules: no "d" means "exists", "d" alone means "equals", and an
					// explicit "o" overrides both.
					string operation = "exists";

					// Rest of registry value
					txtValue.Text = element.GetAttribute("v");

					// Data part
					if (element.HasAttribute("d"))
					{
						operation = "equals";
						txtData.Text = element.GetAttribute("d");

						if (element.HasAttribute("o"))
						{
							operation = element.GetAttribute("o");
						}
					}

					// Check operator
					try
					{
						comboOperator.SelectedValue = operation;
						return true;
					}
					catch (Exception)
					{
					}
				}
			}

			// Also reached for a wrong element name, a missing h, k or v, or an operator the combo
			// does not accept.
			return false;
		}

		public XmlElement GetXml()
		{
			var condition = Utilities.CreateXml(rootElement);

			condition.SetAttribute( "h", (comboHive.SelectedValue as string) );
			condition.SetAttribute( "k", txtKey.Text.Trim() );

			if (rootElement == "val")
			{
				condition.SetAttribute( "v", txtValue.Text.Trim() );

				// The data box is disabled when "exists" is chosen, so leaving out "d" is how
				// "exists" is stored.
				if (txtData.Enabled)
				{
					condition.SetAttribute( "d", txtData.Text.Trim() );

					// "equals" is left implicit, matching the default that Initialize and Describe
					// assume.
					if (comboOperator.SelectedIndex > 1)
					{
						condition.SetAttribute( "o", (comboOperator.SelectedValue as string) );
					}
				}
			}

			return condition;
		}

		public static string Describe(XmlElement element)
		{
			if (!element.HasAttribute("h") || !element.HasAttribute("k"))
			{
				return null;
			}

			string path = element.GetAttribute("k");
			string hive = element.GetAttribute("h");
			if (!HiveMap.ContainsKey(hive))
			{
				return null;
			}
			hive = HiveMap[hive];

			// Elements whose name is not "key" are all treated as value conditions.
			if (element.Name == "key")
			{
				return string.Format("Registry key '{0}\\{1}' exists", hive, path);
			}

			if (!element.HasAttribute("v"))
			{
				return null;
			}

			string        valueName   = element.GetAttribute("v");
			StringBuilder description = new StringBuilder();
			if (valueName == string.Empty)
			{
				description.AppendFormat("Default value of registry key'{0}\\{1}' ", hive, path);
			}
			else
			{
				description.AppendFormat("Registry value '{0}\\{1}\\{2}' ", hive, path, valueName);
			}

			if (element.HasAttribute("d"))
			{
				string operation = "equals";
				if (element.HasAttribute("o"))
				{
					operation = element.GetAttribute("o");
				}

				if (!OperatorMap.ContainsKey(operation))
				{
					return null;
				}
				// For example, h="1", k="Software\X", v="Ver", d="2", o="greater" gives "Registry
				// value 'HKCU\Software\X\Ver' is greater than '2'".
				description.AppendFormat("{0} '{1}'", OperatorMap[operation].ToLower(), element.GetAttribute("d"));
			}
			else
			{
				description.Append("exists");
			}

			return description.ToString();
		}

		#endregion


		private void btnOK_Click(object sender, EventArgs e)
		{
			// Check for errors
			if (validator.IsEmpty(txtKey, "Registry key"))
			{
				return;
			}

			// Data may stay empty for "equals" and is only required for the operators after it.
			if (comboOperator.SelectedIndex > 1 
				&& validator.IsEmpty(txtData, string.Format("If operator is set to '{0}', data", comboOperator.Text)))
			{
				return;
			}

			// The change tracker is stopped before the form closes.
			changeTracker.Stop();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void comboOperator_SelectedIndexChanged(object sender, EventArgs e)
		{
			txtData.Enabled = (comboOperator.SelectedIndex != 0);
		}
	}
}
