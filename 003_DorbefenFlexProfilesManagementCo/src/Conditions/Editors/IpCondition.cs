/*
 * Edits an IPv4 address or address range condition in a dialog with four octet boxes for the start
 * and four for the end of the range. Initialize loads the boxes from an XML element's attributes
 * a–d and A–D, and GetXml writes them back. The element name comes from rootElement, which the
 * constructor sets and both methods share. Describe turns a saved element into a sentence without
 * needing a form instance. The OK button closes the dialog with an OK result only after every
 * octet passes validation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
	public class IpCondition : Form, ICondition
	{
		private readonly ChangeTracker changeTracker;
		private readonly FormValidator validator = new FormValidator();
		/// <summary>
		/// Defaults to "ip" and becomes "tsip" in the constructor, so Initialize only accepts
		/// elements whose name matches how this editor was constructed.
		/// </summary>
		private readonly string rootElement = "ip";
		public IpCondition(bool forComputerSetting, string conditionType)
		{
			InitializeComponent();
			DPIHelper.Initialize(this);
			if (conditionType == "tsip")
			{
				rootElement = "tsip";
				Text = "Endpoint IP Address";
			}
			txtFrom1.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtFrom1.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtFrom1);
			};
			// Each Tag points to the next box in the row, linking txtFrom1 to txtFrom4 as a chain.
			// Every TextChanged handler passes the row's first box, so the whole row is processed
			// from its start whichever box changed. The fourth box has no Tag and no TextChanged
			// handler.
			txtFrom1.Tag = txtFrom2;
			txtFrom2.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtFrom2.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtFrom1);
			};
			txtFrom2.Tag = txtFrom3;
			txtFrom3.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtFrom3.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtFrom1);
			};
			txtFrom3.Tag = txtFrom4;
			txtFrom4.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtTo1.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtTo1.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtTo1);
			};
			txtTo1.Tag = txtTo2;
			txtTo2.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtTo2.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtTo1);
			};
			txtTo2.Tag = txtTo3;
			txtTo3.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			txtTo3.TextChanged += delegate
			{
				Utilities.HandleTextBoxChain(txtTo1);
			};
			txtTo3.Tag = txtTo4;
			txtTo4.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			// Processes both rows once so their starting state matches the empty boxes.
			Utilities.HandleTextBoxChain(txtFrom1);
			Utilities.HandleTextBoxChain(txtTo1);
			changeTracker = new ChangeTracker(this, null);
		}

		public bool Initialize(XmlElement element)
		{
			// Both the first start octet and the first end octet must be present. The other octets
			// may be absent: GetAttribute then returns an empty string and that box is cleared.
			if (element.Name == rootElement && element.HasAttribute("a") && element.HasAttribute("A"))
			{
				txtFrom1.Text = element.GetAttribute("a");
				txtFrom2.Text = element.GetAttribute("b");
				txtFrom3.Text = element.GetAttribute("c");
				txtFrom4.Text = element.GetAttribute("d");
				txtTo1.Text = element.GetAttribute("A");
				txtTo2.Text = element.GetAttribute("B");
				txtTo3.Text = element.GetAttribute("C");
				txtTo4.Text = element.GetAttribute("D");
				// Processes each row again now that all eight values are loaded.
				Utilities.HandleTextBoxChain(txtFrom1);
				Utilities.HandleTextBoxChain(txtTo1);
				return true;
			}
			return false;
		}

		public XmlElement GetXml()
		{
			// The first octets are always written, even when empty. Each later octet is written
			// only if its box and every earlier box in the row are enabled.
			XmlElement xmlElement = Utilities.CreateXml(rootElement);
			xmlElement.SetAttribute("a", txtFrom1.Text);
			xmlElement.SetAttribute("A", txtTo1.Text);
			if (txtFrom2.Enabled)
			{
				xmlElement.SetAttribute("b", txtFrom2.Text);
				if (txtFrom3.Enabled)
				{
					xmlElement.SetAttribute("c", txtFrom3.Text);
					if (txtFrom4.Enabled)
					{
						xmlElement.SetAttribute("d", txtFrom4.Text);
					}
				}
			}
			if (txtTo2.Enabled)
			{
				xmlElement.SetAttribute("B", txtTo2.Text);
				if (txtTo3.Enabled)
				{
					xmlElement.SetAttribute("C", txtTo3.Text);
					if (txtTo4.Enabled)
					{
						xmlElement.SetAttribute("D", txtTo4.Text);
					}
				}
			}
			return xmlElement;
		}

		public static string Describe(XmlElement element)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (element.Name == "tsip")
			{
				stringBuilder.Append("Endpoint ");
			}
			string octet = GetOctet(element, "a", "0");
			string octet2 = GetOctet(element, "b", "0");
			string octet3 = GetOctet(element, "c", "0");
			string octet4 = GetOctet(element, "d", "0");
			string octet5 = GetOctet(element, "A", GetOctet(element, "a", "255"));
			string octet6 = GetOctet(element, "B", GetOctet(element, "b", "255"));
			string octet7 = GetOctet(element, "C", GetOctet(element, "c", "255"));
			string octet8 = GetOctet(element, "D", GetOctet(element, "d", "255"));
			// A range whose start equals its end on all four octets is shown as one address.
			if (octet == octet5 && octet2 == octet6 && octet3 == octet7 && octet4 == octet8)
			{
				stringBuilder.AppendFormat("IP address is {0}.{1}.{2}.{3}", octet, octet2, octet3, octet4);
			}
			else
			{
				stringBuilder.AppendFormat("IP address is in range {0}.{1}.{2}.{3} - {4}.{5}.{6}.{7}", octet, octet2, octet3, octet4, octet5, octet6, octet7, octet8);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Treats a missing attribute and an empty one alike, returning defaultValue for both.
		/// </summary>
		private static string GetOctet(XmlElement element, string name, string defaultValue)
		{
			string attribute = element.GetAttribute(name);
			if (string.IsNullOrEmpty(attribute))
			{
				attribute = defaultValue;
			}
			return attribute;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Checks run in order and stop at the first failure, whose message names the octet.
			// Only the first start octet is checked for being numeric. Both first octets must be
			// 1–255 and the others 0–255.
			if (!validator.IsNonNumeric(txtFrom1, "First octet of start of range"))
			{
				if (!validator.IsNotInRange(txtFrom1, "First octet of start of range", 1, 255))
				{
					if (!validator.IsNotInRange(txtFrom2, "Second octet of start of range", 0, 255))
					{
						if (!validator.IsNotInRange(txtFrom3, "Third octet of start of range", 0, 255))
						{
							if (!validator.IsNotInRange(txtFrom4, "Fourth octet of start of range", 0, 255))
							{
								if (!validator.IsNotInRange(txtTo1, "First octet of end of range", 1, 255))
								{
									if (!validator.IsNotInRange(txtTo2, "Second octet of end of range", 0, 255))
									{
										if (!validator.IsNotInRange(txtTo3, "Third octet of end of range", 0, 255))
										{
											if (!validator.IsNotInRange(txtTo4, "Fourth octet of end of range", 0, 255))
											{
												// Stops the tracker before setting DialogResult and
												// closing.
												changeTracker.Stop();
												base.DialogResult = System.Windows.Forms.DialogResult.OK;
												Close();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Windows Form Designer generated code
		
		private System.ComponentModel.IContainer components;
        private KryptonPanel kryptonPanel1;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;
        private Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        /// <summary>
        /// txtFrom1–4 hold the start octets and txtTo1–4 the end octets. The narrow labels between
        /// them show the dots.
        /// </summary>
        private KryptonTextBox txtFrom1;
        private KryptonTextBox txtFrom2;
        private KryptonLabel kryptonLabel41;
        private KryptonTextBox txtFrom3;
        private KryptonLabel kryptonLabel40;
        private KryptonTextBox txtFrom4;
        private KryptonLabel kryptonLabel36;
        private KryptonLabel kryptonLabel1;
        private KryptonTextBox txtTo1;
        private KryptonTextBox txtTo2;
        private KryptonLabel kryptonLabel2;
        private KryptonTextBox txtTo3;
        private KryptonLabel kryptonLabel3;
        private KryptonTextBox txtTo4;
        private KryptonLabel kryptonLabel4;
        private KryptonLabel kryptonLabel5;

		/// <summary>
		/// btnCancel is the CancelButton and returns Cancel without running validation. btnOK is
		/// the AcceptButton, so pressing Enter runs btnOK_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonGroupBox2 = new Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox();
			this.txtTo1 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.txtTo2 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtTo3 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtTo4 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtFrom1 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.txtFrom2 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel41 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtFrom3 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel40 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtFrom4 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel36 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.kryptonGroupBox2.SuspendLayout();
			base.SuspendLayout();
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.btnOK);
			this.kryptonPanel1.Controls.Add(this.btnCancel);
			this.kryptonPanel1.Controls.Add(this.kryptonGroupBox2);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
			this.kryptonPanel1.Size = new System.Drawing.Size(525, 92);
			this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
			this.kryptonPanel1.TabIndex = 6;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this.btnOK.Location = new System.Drawing.Point(334, 61);
			this.btnOK.Name = "btnOK";
			this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.btnOK.Size = new System.Drawing.Size(90, 25);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			this.btnOK.Values.ExtraText = "";
			this.btnOK.Values.Image = null;
			this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
			this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
			this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
			this.btnOK.Values.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(430, 61);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.btnCancel.Size = new System.Drawing.Size(90, 25);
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
			this.kryptonGroupBox2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.kryptonGroupBox2.BackColor = System.Drawing.Color.Transparent;
			this.kryptonGroupBox2.BorderStyle = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
			this.kryptonGroupBox2.Controls.Add(this.txtTo1);
			this.kryptonGroupBox2.Controls.Add(this.txtTo2);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel2);
			this.kryptonGroupBox2.Controls.Add(this.txtTo3);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel3);
			this.kryptonGroupBox2.Controls.Add(this.txtTo4);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel4);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel5);
			this.kryptonGroupBox2.Controls.Add(this.txtFrom1);
			this.kryptonGroupBox2.Controls.Add(this.txtFrom2);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel41);
			this.kryptonGroupBox2.Controls.Add(this.txtFrom3);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel40);
			this.kryptonGroupBox2.Controls.Add(this.txtFrom4);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel36);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
			this.kryptonGroupBox2.DarkerColors = true;
			this.kryptonGroupBox2.DrawBottomLine = false;
			this.kryptonGroupBox2.DrawShadows = false;
			this.kryptonGroupBox2.ForceTransparent = true;
			this.kryptonGroupBox2.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
			this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 4);
			this.kryptonGroupBox2.Name = "kryptonGroupBox2";
			this.kryptonGroupBox2.PaintDefault = false;
			this.kryptonGroupBox2.Size = new System.Drawing.Size(518, 52);
			this.kryptonGroupBox2.TabIndex = 0;
			this.kryptonGroupBox2.TabStop = false;
			this.kryptonGroupBox2.Text = "Settings";
			this.kryptonGroupBox2.UseAlternateForeColor = false;
			// 
			// txtTo1
			// 
			this.txtTo1.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtTo1.Location = new System.Drawing.Point(340, 22);
			this.txtTo1.Name = "txtTo1";
			this.txtTo1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtTo1.Size = new System.Drawing.Size(37, 20);
			this.txtTo1.TabIndex = 35;
			this.txtTo1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtTo2
			// 
			this.txtTo2.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtTo2.Location = new System.Drawing.Point(383, 22);
			this.txtTo2.Name = "txtTo2";
			this.txtTo2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtTo2.Size = new System.Drawing.Size(37, 20);
			this.txtTo2.TabIndex = 36;
			this.txtTo2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel2
			// 
			this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel2.Location = new System.Drawing.Point(374, 22);
			this.kryptonLabel2.Name = "kryptonLabel2";
			this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel2.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel2.TabIndex = 41;
			this.kryptonLabel2.Text = ".";
			this.kryptonLabel2.Values.ExtraText = "";
			this.kryptonLabel2.Values.Image = null;
			this.kryptonLabel2.Values.Text = ".";
			// 
			// txtTo3
			// 
			this.txtTo3.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtTo3.Location = new System.Drawing.Point(426, 22);
			this.txtTo3.Name = "txtTo3";
			this.txtTo3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtTo3.Size = new System.Drawing.Size(37, 20);
			this.txtTo3.TabIndex = 37;
			this.txtTo3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel3
			// 
			this.kryptonLabel3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel3.Location = new System.Drawing.Point(417, 22);
			this.kryptonLabel3.Name = "kryptonLabel3";
			this.kryptonLabel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel3.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel3.TabIndex = 40;
			this.kryptonLabel3.Text = ".";
			this.kryptonLabel3.Values.ExtraText = "";
			this.kryptonLabel3.Values.Image = null;
			this.kryptonLabel3.Values.Text = ".";
			// 
			// txtTo4
			// 
			this.txtTo4.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtTo4.Location = new System.Drawing.Point(469, 22);
			this.txtTo4.Name = "txtTo4";
			this.txtTo4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtTo4.Size = new System.Drawing.Size(37, 20);
			this.txtTo4.TabIndex = 38;
			this.txtTo4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel4
			// 
			this.kryptonLabel4.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel4.Location = new System.Drawing.Point(460, 22);
			this.kryptonLabel4.Name = "kryptonLabel4";
			this.kryptonLabel4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel4.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel4.TabIndex = 39;
			this.kryptonLabel4.Text = ".";
			this.kryptonLabel4.Values.ExtraText = "";
			this.kryptonLabel4.Values.Image = null;
			this.kryptonLabel4.Values.Text = ".";
			// 
			// kryptonLabel5
			// 
			this.kryptonLabel5.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel5.Location = new System.Drawing.Point(302, 22);
			this.kryptonLabel5.Name = "kryptonLabel5";
			this.kryptonLabel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel5.Size = new System.Drawing.Size(31, 20);
			this.kryptonLabel5.TabIndex = 34;
			this.kryptonLabel5.Text = "and";
			this.kryptonLabel5.Values.ExtraText = "";
			this.kryptonLabel5.Values.Image = null;
			this.kryptonLabel5.Values.Text = "and";
			// 
			// txtFrom1
			// 
			this.txtFrom1.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtFrom1.Location = new System.Drawing.Point(131, 22);
			this.txtFrom1.Name = "txtFrom1";
			this.txtFrom1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtFrom1.Size = new System.Drawing.Size(37, 20);
			this.txtFrom1.TabIndex = 27;
			this.txtFrom1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtFrom2
			// 
			this.txtFrom2.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtFrom2.Location = new System.Drawing.Point(174, 22);
			this.txtFrom2.Name = "txtFrom2";
			this.txtFrom2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtFrom2.Size = new System.Drawing.Size(37, 20);
			this.txtFrom2.TabIndex = 28;
			this.txtFrom2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel41
			// 
			this.kryptonLabel41.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel41.Location = new System.Drawing.Point(165, 22);
			this.kryptonLabel41.Name = "kryptonLabel41";
			this.kryptonLabel41.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel41.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel41.TabIndex = 33;
			this.kryptonLabel41.Text = ".";
			this.kryptonLabel41.Values.ExtraText = "";
			this.kryptonLabel41.Values.Image = null;
			this.kryptonLabel41.Values.Text = ".";
			// 
			// txtFrom3
			// 
			this.txtFrom3.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtFrom3.Location = new System.Drawing.Point(217, 22);
			this.txtFrom3.Name = "txtFrom3";
			this.txtFrom3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtFrom3.Size = new System.Drawing.Size(37, 20);
			this.txtFrom3.TabIndex = 29;
			this.txtFrom3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel40
			// 
			this.kryptonLabel40.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel40.Location = new System.Drawing.Point(208, 22);
			this.kryptonLabel40.Name = "kryptonLabel40";
			this.kryptonLabel40.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel40.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel40.TabIndex = 32;
			this.kryptonLabel40.Text = ".";
			this.kryptonLabel40.Values.ExtraText = "";
			this.kryptonLabel40.Values.Image = null;
			this.kryptonLabel40.Values.Text = ".";
			// 
			// txtFrom4
			// 
			this.txtFrom4.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
			this.txtFrom4.Location = new System.Drawing.Point(260, 22);
			this.txtFrom4.Name = "txtFrom4";
			this.txtFrom4.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.txtFrom4.Size = new System.Drawing.Size(37, 20);
			this.txtFrom4.TabIndex = 30;
			this.txtFrom4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// kryptonLabel36
			// 
			this.kryptonLabel36.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel36.Location = new System.Drawing.Point(251, 22);
			this.kryptonLabel36.Name = "kryptonLabel36";
			this.kryptonLabel36.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel36.Size = new System.Drawing.Size(13, 20);
			this.kryptonLabel36.TabIndex = 31;
			this.kryptonLabel36.Text = ".";
			this.kryptonLabel36.Values.ExtraText = "";
			this.kryptonLabel36.Values.Image = null;
			this.kryptonLabel36.Values.Text = ".";
			// 
			// kryptonLabel1
			// 
			this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
			this.kryptonLabel1.Location = new System.Drawing.Point(6, 22);
			this.kryptonLabel1.Name = "kryptonLabel1";
			this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
			this.kryptonLabel1.Size = new System.Drawing.Size(119, 20);
			this.kryptonLabel1.TabIndex = 0;
			this.kryptonLabel1.Text = "IP address between:";
			this.kryptonLabel1.Values.ExtraText = "";
			this.kryptonLabel1.Values.Image = null;
			this.kryptonLabel1.Values.Text = "IP address between:";
			// 
			// IpCondition
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(525, 92);
			base.Controls.Add(this.kryptonPanel1);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2000, 130);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(541, 130);
			base.Name = "IpCondition";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "IP Address";
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonGroupBox2.ResumeLayout(false);
			this.kryptonGroupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
