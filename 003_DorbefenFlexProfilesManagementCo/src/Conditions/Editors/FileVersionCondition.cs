/*
 * Edits one file-version or product-version condition as a Windows Forms dialog and stores it as a
 * "ver" XML element. Initialize copies the element's attributes t, p, M, m, b, r and o into the
 * controls, GetXml builds a new element from them, and the static Describe turns an element into
 * display text without needing a form. The four version boxes form a chain, and later parts are
 * written only while their box is enabled. The OK handler validates the input, then stops the
 * change tracker before closing.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Microsoft.Win32;
using KryptonGroupBox = Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers.KryptonGroupBox;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors {
	public class FileVersionCondition : Form, IConditionWithExtraData, ICondition {
		#region Private / Protected Members
		/// <summary>
		/// Keys are the codes stored in the "o" attribute. Values are the combo box captions, and
		/// Describe lowercases them into its sentence.
		/// </summary>
		private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string> {
			{ "eq", "Is equal to" },
			{ "ne", "Is not equal to" },
			{ "lt", "Is less than" },
			{ "lte", "Is less than or equal to" },
			{ "gt", "Is greater than" },
			{ "gte", "Is greater than or equal to" },
		};
		private readonly WinFormHelpers.FormValidator validator = new WinFormHelpers.FormValidator();
		private readonly WinFormHelpers.ProgramFiles32on64Helper pf32on64Helper = new WinFormHelpers.ProgramFiles32on64Helper();
		// change tracking
		private readonly WinFormHelpers.ChangeTracker changeTracker;

		// designer
		private IContainer components = null;
		private KryptonPanel kryptonPanel1;
		private KryptonButton btnOK;
		private KryptonButton btnCancel;
		private KryptonGroupBox kryptonGroupBox2;
		private KryptonLabel kryptonLabelVersionType;
		private KryptonTextBox txtFileName;
		private KryptonLabel kryptonLabelFileName;
		private KryptonComboBox comboOperator;
		private KryptonRadioButton rbProductVersion;
		private KryptonRadioButton rbFileVersion;
		private KryptonTextBox txtMajor;
		private KryptonTextBox txtMinor;
		private KryptonLabel kryptonLabel41;
		private KryptonTextBox txtBuild;
		private KryptonLabel kryptonLabel40;
		private KryptonTextBox txtRevision;
		private KryptonLabel kryptonLabel36;
		#endregion

		#region Construction
		public FileVersionCondition(bool forComputerSetting) {
			InitializeComponent();
			WinFormHelpers.DPIHelper.Initialize(this);
			this.rbFileVersion.Checked = true;
			// Binding a dictionary yields KeyValuePair items, so the caption comes from Value and
			// SelectedValue returns the code from Key.
			this.comboOperator.DataSource = new BindingSource(OperatorMap, null);
			this.comboOperator.DisplayMember = "Value";
			this.comboOperator.ValueMember = "Key";
			this.comboOperator.SelectedIndex = 0;

			// Setup numeric text boxes.
			this.txtMajor.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			// Each box's Tag points to the next box, and every TextChanged handler restarts the
			// chain from txtMajor so the whole chain is re-evaluated. txtRevision ends the chain,
			// with no Tag and no TextChanged handler.
			this.txtMajor.TextChanged += (_, __) => Utilities.HandleTextBoxChain(this.txtMajor);
			this.txtMajor.Tag = this.txtMinor;
			this.txtMinor.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			this.txtMinor.TextChanged += (_, __) => Utilities.HandleTextBoxChain(this.txtMajor);
			this.txtMinor.Tag = this.txtBuild;
			this.txtBuild.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			this.txtBuild.TextChanged += (_, __) => Utilities.HandleTextBoxChain(this.txtMajor);
			this.txtBuild.Tag = this.txtRevision;
			this.txtRevision.KeyPress += Utilities.TextBoxPositiveNumber_KeyPress;
			// Evaluates the chain once for the initial empty boxes, before any text has been
			// typed.
			Utilities.HandleTextBoxChain(this.txtMajor);

			// Track changes
			this.changeTracker = new WinFormHelpers.ChangeTracker(this, null);

			// Setup auto switching of 32/64-bit PF references and monitoring of
			// textbox changes through one generic event handler.
			this.pf32on64Helper.Install(this.changeTracker.TrackChange, this.txtFileName);
		}
		#endregion

		#region IConditionWithExtraData members

		/// <summary>
		/// Shows the supplied path in the file box through the 32-on-64 helper, then selects it so
		/// typing replaces it.
		/// </summary>
		void IConditionWithExtraData.SetExtraData(string extraData) {
			WinFormHelpers.ProgramFiles32on64Helper.Set32on64Path(this.txtFileName, extraData);
			this.txtFileName.SelectAll();
		}
		#endregion

		#region ICondition members

		public bool Initialize(XmlElement element) {
			// Requires the element name "ver" and the attributes t, p and M. Any other element is
			// rejected with false.
			if (element.Name == "ver" && element.HasAttribute("t") && element.HasAttribute("p") && element.HasAttribute("M")) {
				// Note: Checked file / product version.
				string versionType = element.GetAttribute("t");
				if (versionType == "f") {
					this.rbFileVersion.Checked = true;
					this.rbProductVersion.Checked = false;
				} else if (versionType == "p") {
					this.rbFileVersion.Checked = false;
					this.rbProductVersion.Checked = true;
				} else {
					return false; // Unrecognized type.
				}

				// Note: Use path shown in textbox (32-bit path or file name if no 64-bit path available)
				WinFormHelpers.ProgramFiles32on64Helper.Set32on64Path(this.txtFileName, element.GetAttribute("p"));

				// GetAttribute returns an empty string for a missing attribute, so absent minor,
				// build or revision parts clear their boxes.
				this.txtMajor.Text = element.GetAttribute("M");
				this.txtMinor.Text = element.GetAttribute("m");
				this.txtBuild.Text = element.GetAttribute("b");
				this.txtRevision.Text = element.GetAttribute("r");

				try {
					// A missing or empty "o" is read as "eq". If assigning SelectedValue throws,
					// the method returns false, but the file and version boxes have already been
					// filled.
					string op = element.GetAttribute("o");
					if (string.IsNullOrEmpty(op)) {
						op = "eq";
					}

					this.comboOperator.SelectedValue = op;
					return true;
				} catch (Exception) {
					// Unable to initialize.
				}

				return false;
			}

			return false;
		}

		public XmlElement GetXml() {
			XmlElement retVal = Utilities.CreateXml("ver");
			retVal.SetAttribute("p", WinFormHelpers.ProgramFiles32on64Helper.Get32on64Path(this.txtFileName).Trim());
			retVal.SetAttribute("t", rbFileVersion.Checked ? "f" : "p");
			retVal.SetAttribute("M", this.txtMajor.Text.Trim());

			// The nesting means a part is written only when it and every earlier part are enabled.
			// For example, a disabled Build box drops both "b" and "r".
			if (this.txtMinor.Enabled) {
				retVal.SetAttribute("m", this.txtMinor.Text.Trim());

				if (this.txtBuild.Enabled) {
					retVal.SetAttribute("b", this.txtBuild.Text.Trim());

					if (this.txtRevision.Enabled) {
						retVal.SetAttribute("r", this.txtRevision.Text.Trim());
					}
				}
			}

			// The value is the dictionary key of the selected item, and is null if nothing is
			// selected.
			retVal.SetAttribute("o", this.comboOperator.SelectedValue as string);
			return retVal;
		}

		/// <summary>
		/// Unlike Initialize, this does not check the element name. It returns null for missing t,
		/// p or M, an unknown type or an unknown operator.
		/// </summary>
		public static string Describe(XmlElement element) {
			if (!element.HasAttribute("t") || !element.HasAttribute("p") || !element.HasAttribute("M")) {
				return null;
			}

			// Verify correct version type.
			string versionType = element.GetAttribute("t");
			if (versionType == "f") {
				versionType = "File";
			} else if (versionType == "p") {
				versionType = "Product";
			} else {
				return null;
			}

			// Verify correct operator.
			string op = element.GetAttribute("o");
			if (string.IsNullOrEmpty(op)) {
				op = "eq";
			}
			if (!OperatorMap.ContainsKey(op)) {
				return null;
			}

			string pf = element.GetAttribute("p");
			string maj = element.GetAttribute("M");

			// Strips only the leading "*" from a starred %ProgramFiles% path, so the path reads
			// normally in the text.
			if (pf.StartsWith("*%ProgramFiles%", StringComparison.InvariantCultureIgnoreCase)) {
				pf = pf.Substring(1);
			}

			// Let's build the description text.
			StringBuilder buff = new StringBuilder();
			buff.AppendFormat("{0} version of '{1}' {2} {3}", versionType, pf, OperatorMap[op].ToLower(), maj);

			// Counts the version parts present. For example, with t="f", o="gt", M="10", m="2" and
			// b="", the result is "File version of '...' is greater than 10.2.*". Revision is
			// ignored whenever build is empty.
			int parsed = 1;
			string minor = element.GetAttribute("m");
			if (minor != string.Empty) {
				++parsed;
				buff.AppendFormat(".{0}", minor);

				string build = element.GetAttribute("b");
				if (build != string.Empty) {
					++parsed;
					buff.AppendFormat(".{0}", build);

					string revision = element.GetAttribute("r");
					if (revision != string.Empty) {
						++parsed;
						buff.AppendFormat(".{0}", revision);
					}
				}
			}

			if (parsed < 4) {
				buff.Append(".*");
			}

			return buff.ToString();
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// If either check fails the method returns and the dialog stays open. The OK button has no
		/// DialogResult of its own, so this handler sets it.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e) {
			// Perform form validation.
			if (this.validator.IsEmpty(this.txtFileName, "File name")) {
				return;
			}
			if (this.validator.IsNonNumeric(this.txtMajor, "Major version")) {
				return;
			}

			changeTracker.Stop();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnCancel carries DialogResult.Cancel and is the form's CancelButton, so it closes the
		/// dialog without running any validation.
		/// </summary>
		private void InitializeComponent() {
			this.kryptonPanel1 = new KryptonPanel();
			this.btnOK = new KryptonButton();
			this.btnCancel = new KryptonButton();
			this.kryptonGroupBox2 = new KryptonGroupBox();
			this.txtMajor = new KryptonTextBox();
			this.txtMinor = new KryptonTextBox();
			this.txtBuild = new KryptonTextBox();
			this.txtRevision = new KryptonTextBox();
			this.kryptonLabel41 = new KryptonLabel();
			this.kryptonLabel40 = new KryptonLabel();
			this.kryptonLabel36 = new KryptonLabel();
			this.comboOperator = new KryptonComboBox();
			this.rbProductVersion = new KryptonRadioButton();
			this.rbFileVersion = new KryptonRadioButton();
			this.kryptonLabelVersionType = new KryptonLabel();
			this.txtFileName = new KryptonTextBox();
			this.kryptonLabelFileName = new KryptonLabel();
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
			this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
			this.kryptonPanel1.Size = new Size(748, 135);
			this.kryptonPanel1.StateCommon.Color1 = Color.FromArgb(214, 228, 245);
			this.kryptonPanel1.TabStop = false;
			//
			// btnOK
			//
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnOK.ButtonStyle = ButtonStyle.Standalone;
			this.btnOK.Location = new Point(552, 104);
			this.btnOK.Name = "btnOK";
			this.btnOK.PaletteMode = PaletteMode.Global;
			this.btnOK.Size = new Size(90, 25);
			this.btnOK.TabIndex = 9;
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
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(648, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.PaletteMode = PaletteMode.Global;
			this.btnCancel.Size = new Size(90, 25);
			this.btnCancel.TabIndex = 10;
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
			this.kryptonGroupBox2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.kryptonGroupBox2.BackColor = Color.Transparent;
			this.kryptonGroupBox2.BorderStyle = KryptonGroupBox.BorderMode.FullCustom;
			this.kryptonGroupBox2.Controls.Add(this.txtMajor);
			this.kryptonGroupBox2.Controls.Add(this.txtMinor);
			this.kryptonGroupBox2.Controls.Add(this.txtBuild);
			this.kryptonGroupBox2.Controls.Add(this.txtRevision);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel41);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel40);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabel36);
			this.kryptonGroupBox2.Controls.Add(this.comboOperator);
			this.kryptonGroupBox2.Controls.Add(this.rbProductVersion);
			this.kryptonGroupBox2.Controls.Add(this.rbFileVersion);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabelVersionType);
			this.kryptonGroupBox2.Controls.Add(this.txtFileName);
			this.kryptonGroupBox2.Controls.Add(this.kryptonLabelFileName);
			this.kryptonGroupBox2.DarkerColors = true;
			this.kryptonGroupBox2.DrawBottomLine = false;
			this.kryptonGroupBox2.DrawShadows = false;
			this.kryptonGroupBox2.ForceTransparent = true;
			this.kryptonGroupBox2.ForeColor = Color.FromArgb(21, 66, 139);
			this.kryptonGroupBox2.Location = new Point(4, 4);
			this.kryptonGroupBox2.Name = "kryptonGroupBox2";
			this.kryptonGroupBox2.PaintDefault = false;
			this.kryptonGroupBox2.Size = new Size(734, 80);
			this.kryptonGroupBox2.TabIndex = 0;
			this.kryptonGroupBox2.TabStop = false;
			this.kryptonGroupBox2.Text = "Settings";
			this.kryptonGroupBox2.UseAlternateForeColor = false;
			//
			// txtMajor
			//
			this.txtMajor.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtMajor.InputControlStyle = InputControlStyle.Standalone;
			this.txtMajor.Location = new Point(553, 50);
			this.txtMajor.Name = "txtMajor";
			this.txtMajor.PaletteMode = PaletteMode.Global;
			this.txtMajor.Size = new Size(37, 20);
			this.txtMajor.TabIndex = 5;
			this.txtMajor.TextAlign = HorizontalAlignment.Center;
			//
			// txtMinor
			//
			this.txtMinor.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtMinor.InputControlStyle = InputControlStyle.Standalone;
			this.txtMinor.Location = new Point(598, 50);
			this.txtMinor.Name = "txtMinor";
			this.txtMinor.PaletteMode = PaletteMode.Global;
			this.txtMinor.Size = new Size(37, 20);
			this.txtMinor.TabIndex = 6;
			this.txtMinor.TextAlign = HorizontalAlignment.Center;
			//
			// txtBuild
			//
			this.txtBuild.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtBuild.InputControlStyle = InputControlStyle.Standalone;
			this.txtBuild.Location = new Point(643, 50);
			this.txtBuild.Name = "txtBuild";
			this.txtBuild.PaletteMode = PaletteMode.Global;
			this.txtBuild.Size = new Size(37, 20);
			this.txtBuild.TabIndex = 7;
			this.txtBuild.TextAlign = HorizontalAlignment.Center;
			//
			// txtRevision
			//
			this.txtRevision.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtRevision.InputControlStyle = InputControlStyle.Standalone;
			this.txtRevision.Location = new Point(688, 50);
			this.txtRevision.Name = "txtRevision";
			this.txtRevision.PaletteMode = PaletteMode.Global;
			this.txtRevision.Size = new Size(37, 20);
			this.txtRevision.TabIndex = 8;
			this.txtRevision.TextAlign = HorizontalAlignment.Center;
			//
			// kryptonLabel41
			//
			this.kryptonLabel41.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.kryptonLabel41.LabelStyle = LabelStyle.NormalControl;
			this.kryptonLabel41.Location = new Point(592, 50);
			this.kryptonLabel41.Name = "kryptonLabel41";
			this.kryptonLabel41.PaletteMode = PaletteMode.Global;
			this.kryptonLabel41.Size = new Size(9, 20);
			this.kryptonLabel41.TabStop = false;
			this.kryptonLabel41.Text = ".";
			this.kryptonLabel41.Values.ExtraText = "";
			this.kryptonLabel41.Values.Image = null;
			this.kryptonLabel41.Values.Text = ".";
			//
			// kryptonLabel40
			//
			this.kryptonLabel40.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.kryptonLabel40.LabelStyle = LabelStyle.NormalControl;
			this.kryptonLabel40.Location = new Point(637, 50);
			this.kryptonLabel40.Name = "kryptonLabel40";
			this.kryptonLabel40.PaletteMode = PaletteMode.Global;
			this.kryptonLabel40.Size = new Size(9, 20);
			this.kryptonLabel40.TabStop = false;
			this.kryptonLabel40.Text = ".";
			this.kryptonLabel40.Values.ExtraText = "";
			this.kryptonLabel40.Values.Image = null;
			this.kryptonLabel40.Values.Text = ".";
			//
			// kryptonLabel36
			//
			this.kryptonLabel36.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.kryptonLabel36.LabelStyle = LabelStyle.NormalControl;
			this.kryptonLabel36.Location = new Point(682, 50);
			this.kryptonLabel36.Name = "kryptonLabel36";
			this.kryptonLabel36.PaletteMode = PaletteMode.Global;
			this.kryptonLabel36.Size = new Size(9, 20);
			this.kryptonLabel36.TabStop = false;
			this.kryptonLabel36.Text = ".";
			this.kryptonLabel36.Values.ExtraText = "";
			this.kryptonLabel36.Values.Image = null;
			this.kryptonLabel36.Values.Text = ".";
			//
			// comboOperator
			//
			this.comboOperator.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.comboOperator.DropBackStyle = PaletteBackStyle.ControlClient;
			this.comboOperator.DropButtonStyle = ButtonStyle.InputControl;
			this.comboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboOperator.DropDownWidth = 121;
			this.comboOperator.InputControlStyle = InputControlStyle.Standalone;
			this.comboOperator.ItemStyle = ButtonStyle.ListItem;
			this.comboOperator.Location = new Point(385, 50);
			this.comboOperator.Name = "kryptonComboBoxOperator";
			this.comboOperator.PaletteMode = PaletteMode.Global;
			this.comboOperator.Size = new Size(164, 35);
			this.comboOperator.TabIndex = 4;
			//
			// rbProductVersion
			//
			this.rbProductVersion.LabelStyle = LabelStyle.NormalControl;
			this.rbProductVersion.Location = new Point(190, 22);
			this.rbProductVersion.Name = "rbProductVersion";
			this.rbProductVersion.PaletteMode = PaletteMode.Global;
			this.rbProductVersion.Size = new Size(108, 20);
			this.rbProductVersion.TabIndex = 2;
			this.rbProductVersion.Text = "Product version";
			this.rbProductVersion.Values.ExtraText = "";
			this.rbProductVersion.Values.Image = null;
			this.rbProductVersion.Values.Text = "Product version";
			//
			// rbFileVersion
			//
			this.rbFileVersion.LabelStyle = LabelStyle.NormalControl;
			this.rbFileVersion.Location = new Point(101, 22);
			this.rbFileVersion.Name = "rbFileVersion";
			this.rbFileVersion.PaletteMode = PaletteMode.Global;
			this.rbFileVersion.Size = new Size(84, 20);
			this.rbFileVersion.TabIndex = 1;
			this.rbFileVersion.Text = "File version";
			this.rbFileVersion.Values.ExtraText = "";
			this.rbFileVersion.Values.Image = null;
			this.rbFileVersion.Values.Text = "File version";
			//
			// kryptonLabelVersionType
			//
			this.kryptonLabelVersionType.LabelStyle = LabelStyle.NormalControl;
			this.kryptonLabelVersionType.Location = new Point(6, 22);
			this.kryptonLabelVersionType.Name = "kryptonLabelVersionType";
			this.kryptonLabelVersionType.PaletteMode = PaletteMode.Global;
			this.kryptonLabelVersionType.Size = new Size(100, 24);
			this.kryptonLabelVersionType.TabStop = false;
			this.kryptonLabelVersionType.Text = "Version type:";
			this.kryptonLabelVersionType.Values.ExtraText = "";
			this.kryptonLabelVersionType.Values.Image = null;
			this.kryptonLabelVersionType.Values.Text = "Version type:";
			//
			// txtFileName
			//
			this.txtFileName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtFileName.InputControlStyle = InputControlStyle.Standalone;
			this.txtFileName.Location = new Point(101, 50);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.PaletteMode = PaletteMode.Global;
			this.txtFileName.Size = new Size(279, 27);
			this.txtFileName.TabIndex = 3;
			//
			// kryptonLabelFileName
			//
			this.kryptonLabelFileName.LabelStyle = LabelStyle.NormalControl;
			this.kryptonLabelFileName.Location = new Point(6, 50);
			this.kryptonLabelFileName.Name = "kryptonLabelFileName";
			this.kryptonLabelFileName.PaletteMode = PaletteMode.Global;
			this.kryptonLabelFileName.Size = new Size(109, 24);
			this.kryptonLabelFileName.TabStop = false;
			this.kryptonLabelFileName.Text = "Version of file:";
			this.kryptonLabelFileName.Values.ExtraText = "";
			this.kryptonLabelFileName.Values.Image = null;
			this.kryptonLabelFileName.Values.Text = "Version of file:";
			//
			// FileVersionCondition
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(748, 158);
			this.Controls.Add(this.kryptonPanel1);
			this.MaximizeBox = false;
			this.MaximumSize = new Size(2000, 158);
			this.MinimizeBox = false;
			this.MinimumSize = new Size(748, 158);
			this.Name = "FileVersionCondition";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "File Version";
			((ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonGroupBox2.ResumeLayout(false);
			this.kryptonGroupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
