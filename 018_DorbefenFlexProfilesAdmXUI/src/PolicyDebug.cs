using System;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.AdmX.Model;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.UI
{
	/// <summary>
	/// Allows to debug the *.admx and *.adml associated with a policy.
	/// </summary>
	public partial class PolicyDebug : Form
	{
		private Policy _policy;
		private XmlDocument _xmlAdmX = new XmlDocument();
		private XmlDocument _xmlAdmL = new XmlDocument();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="policy">The policy to debug.</param>
		public PolicyDebug(Policy policy)
		{
			InitializeComponent();
			ManagementConsole.WinFormHelpers.DPIHelper.Initialize(this);
			_policy = policy;
		}

		/// <summary>
		/// Form load method.
		/// </summary>
		private void PolicyDebug_Load(object sender, EventArgs e)
		{
			_txtPolicyName.Text = _policy.Name;
			_txtDisplayName.Text = _policy.NameString;

			// The boxes are filled before loading so the paths stay visible when loading fails
			// below.
			_txtAdmX.Text = _policy.Debug_AdmX_Path;
			_txtAdmL.Text = _policy.Debug_AdmL_Path;

			try
			{
				// Without a resolver, Load does not fetch external resources such as DTDs or
				// entities that the files reference.
				_xmlAdmX.XmlResolver = null;
				_xmlAdmL.XmlResolver = null;
				_xmlAdmX.Load(_txtAdmX.Text);
				_xmlAdmL.Load(_txtAdmL.Text);
				DisplayAdmX();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Extracts the relevant ADMX part out of the loaded ADMX.
		/// </summary>
		private void DisplayAdmX()
		{
			string defaultNamespace = DetermineDefaultNamespace(_policy.Debug_AdmX);
			XmlNodeList policies = _xmlAdmX.SelectNodes("policyDefinitions/policies/policy");
			// An unprefixed XPath matches only elements in no namespace, so a root that declares a
			// default xmlns yields nothing here. The query is then retried with prefix "x" bound
			// to that namespace.
			if ((policies == null) || (policies.Count == 0))
			{
				// There seems to be a default namespace
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlAdmX.NameTable);
				nsmgr.AddNamespace("x", defaultNamespace);
				policies = _xmlAdmX.SelectNodes("x:policyDefinitions/x:policies/x:policy", nsmgr);
			}
			// Every policy whose name matches, ignoring case, is shown, so a later match replaces
			// an earlier one in both panes.
			foreach (XmlNode node in policies)
			{
				XmlAttribute attName = node.Attributes["name"];
				if ((attName != null) && (attName.Value.Equals(_policy.Name, StringComparison.OrdinalIgnoreCase)))
				{
					DisplayXml(_browserAdmX, node.OuterXml);

					string presentation = "";
					XmlAttribute attPresentation = node.Attributes["presentation"];
					if (attPresentation != null)
					{
						presentation = attPresentation.Value;
					}
					DisplayAdmL(presentation);
				}
			}
		}

		/// <summary>
		/// Extracts the relevant ADML part out of the loaded ADML.
		/// </summary>
		/// <param name="presentationRef"></param>
		private void DisplayAdmL(string presentationRef)
		{
			string defaultNamespace = DetermineDefaultNamespace(_policy.Debug_AdmL);

			string presentation = presentationRef;
			// Both the raw reference and its stripped form are compared with each id, and the
			// first node matching either wins.
			string presentationNew = ParsePresentationRef(presentation);

			XmlNodeList presentations = _xmlAdmL.SelectNodes("policyDefinitionResources/resources/presentationTable/presentation");
			if ((presentations == null) || (presentations.Count == 0))
			{
				// There seems to be a default namespace
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlAdmL.NameTable);
				nsmgr.AddNamespace("x", defaultNamespace);
				presentations = _xmlAdmL.SelectNodes("x:policyDefinitionResources/x:resources/x:presentationTable/x:presentation", nsmgr);
			}
			foreach (XmlNode node in presentations)
			{
				XmlAttribute attId = node.Attributes["id"];
				if (attId != null)
				{
					if (attId.Value.Equals(presentation, StringComparison.OrdinalIgnoreCase))
					{
						DisplayXml(_browserAdmL, node.OuterXml);
						return;
					}
					else if (attId.Value.Equals(presentationNew, StringComparison.OrdinalIgnoreCase))
					{
						DisplayXml(_browserAdmL, node.OuterXml);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Parses the "presentation" value of the policy and returns the value without the extra formatting.
		/// </summary>
		/// <param name="presentationOrifinal">The parameter in the form of "$(presentation.ResourceId)".</param>
		private string ParsePresentationRef(string presentationOrifinal)
		{
			// Example: "$(presentation.Foo)" drops its 15-character prefix and the closing ")" to
			// give "Foo". Any other input is returned unchanged.
			if (presentationOrifinal.StartsWith("$(presentation.") && presentationOrifinal.EndsWith(")"))
			{
				string presentation = "";
				presentation = presentationOrifinal.Substring("$(presentation.".Length);
				presentation = presentation.Substring(0, presentation.Length - ")".Length);
				return presentation;
			}
			else
			{
				return presentationOrifinal;
			}
		}

		/// <summary>
		/// Tries to determine the default namespace of the XML document.
		/// </summary>
		/// <returns>The default namespace of the XML document.</returns>
		private string DetermineDefaultNamespace(XmlDocument xmlAdml)
		{
			try
			{
				// An empty document has no DocumentElement, so the exception is swallowed and ""
				// is returned. Only an attribute named "xmlns" (any case) counts, not
				// "xmlns:prefix".
				foreach (XmlAttribute attr in xmlAdml.DocumentElement.Attributes)
				{
					if (attr.Name.Equals("xmlns", StringComparison.OrdinalIgnoreCase))
					{
						return attr.Value;
					}
				}
			}
			catch
			{
				// Ignore any error
			}
			return "";
		}


		/// <summary>
		/// Displays the XML text in the specified browser.
		/// </summary>
		/// <param name="browser">The browser to navigate to an XML file display.</param>
		/// <param name="xmlText">The XML text to display.</param>
		private void DisplayXml(WebBrowser browser, string xmlText)
		{
			string txtPath = System.IO.Path.GetTempPath();
			string txtFile = Guid.NewGuid().ToString() + ".xml";
			string txt = System.IO.Path.Combine(txtPath, txtFile);
			// Each fragment goes to a new GUID-named file in the temp folder, so the two panes and
			// repeated calls never share a file.
			System.IO.File.WriteAllText(txt, xmlText);
			browser.Navigate(txt);
		}

		/// <summary>
		/// Formats the XML.
		/// </summary>
		/// <param name="xml">The XML to format.</param>
		/// <returns>Ordered XML.</returns>
		public static string GetFormattedXML(string xml)
		{
			// Example: "<a><b/></a>" becomes "<a>\r\n<b/>\r\n</a>\r\n".
			return xml.Replace(">", ">\r\n");
		}


		#region Open-in-explorer

		private void btnViewAdmx_Click(object sender, EventArgs e)
		{
			string fileAdmx = _txtAdmX.Text;
			if (System.IO.File.Exists(fileAdmx))
			{
				// "/select" opens the containing folder with the file highlighted. The quotes keep
				// paths with spaces whole.
				string argument = "/select, \"" + fileAdmx + "\"";
				System.Diagnostics.Process.Start("explorer.exe", argument);
			}
		}

		private void _btnViewAdml_Click(object sender, EventArgs e)
		{
			string fileAdml = _txtAdmL.Text;
			if (System.IO.File.Exists(fileAdml))
			{
				string argument = "/select, \"" + fileAdml + "\"";
				System.Diagnostics.Process.Start("explorer.exe", argument);
			}
		}

		#endregion

	}
}
