/*
 * A modal dialog that edits a group-membership condition stored as a "member" XML element, using
 * attribute g for the group, c for computer or user, t for the full-token flag, s for the SID and
 * n for the friendly name. Initialize loads an element into the controls and fields, and GetXml
 * writes the current state back. Describe builds a one-line summary straight from an element, with
 * no dialog instance. The Browse button fills sid, groupName and friendlyName from a directory
 * picker, and txtGroup_TextChanged discards them once the typed name stops matching groupName.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

#endregion

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public class MembershipCondition : Form, ICondition
    {
        private readonly FormValidator validator = new FormValidator();
        /// <summary>
        /// When true, the object is locked to Computer: the User radio is disabled, and Initialize
        /// ignores the element's c attribute.
        /// </summary>
        private readonly bool forComputerSetting;

        private readonly ChangeTracker changeTracker;
        private readonly ToolTipWrapper toolTipWrapper;

        /// <summary>
        /// Filled by InitializeBrowsing and passed to the picker as its target computer; an empty
        /// value leaves Browse disabled.
        /// </summary>
        private string domainControllerName;
        private string sid;
        /// <summary>
        /// Last group name set by Initialize or Browse, compared case-insensitively with the text
        /// box to detect manual edits.
        /// </summary>
        private string groupName;
        private string friendlyName;
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ManagementConsole.WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowse;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtGroup;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelFriendlyName;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rbUser;
        private ComponentFactory.Krypton.Toolkit.KryptonRadioButton rbComputer;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelForSid;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelForFriendlyName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel labelSid;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox cbFullToken;

        public MembershipCondition(bool forComputerSetting)
        {
            this.forComputerSetting = forComputerSetting;

            InitializeComponent();
            DPIHelper.Initialize(this);

            // The designer starts with Computer checked, so the checkbox begins disabled and
            // follows rbUser from then on.
            cbFullToken.Enabled = false;
            rbUser.CheckedChanged += (_, __) => { cbFullToken.Enabled = rbUser.Checked; };

            if (forComputerSetting)
            {
                rbComputer.Checked = true;
                rbUser.Enabled = false;
            }
            else
            {
                rbUser.Checked = true;
            }

            changeTracker = new ChangeTracker(this, null);
            toolTipWrapper = new ToolTipWrapper(this);

            InitializeBrowsing();
            HideFriendlyName();
        }

        /// <summary>
        /// Returns false and leaves every control untouched unless the element is named "member"
        /// and has a g attribute.
        /// </summary>
        public bool Initialize(XmlElement element)
        {
            if ((element.Name == "member") && element.HasAttribute("g"))
            {
                // The chained assignment sets groupName before the text box, so the TextChanged
                // handler finds the names equal and keeps the SID label.
                txtGroup.Text = groupName = element.GetAttribute("g");

                // A missing or non-"c" attribute means User, unless forComputerSetting forces
                // Computer.
                rbComputer.Checked = forComputerSetting || (element.GetAttribute("c") == "c");
                rbUser.Checked = !rbComputer.Checked;

                if (rbUser.Checked)
                {
                    // The t attribute is read only for user conditions; otherwise the checkbox
                    // keeps its previous state.
                    cbFullToken.Checked = element.GetAttribute("t") == "f";
                }

                if (element.HasAttribute("s"))
                {
                    labelSid.Text = sid = element.GetAttribute("s");
                }
                else
                {
                    labelSid.Text = "< Only available when using 'Browse' button >";
                }

                if (element.HasAttribute("n"))
                {
                    labelForFriendlyName.Visible = labelFriendlyName.Visible = true;
                    labelFriendlyName.Text = friendlyName = element.GetAttribute("n");
                }
                else
                {
                    HideFriendlyName();
                    labelFriendlyName.Text = string.Empty;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Attribute c is always written as "c" or "u"; t, s and n are written only when set, so a
        /// manually typed group yields just g and c.
        /// </summary>
        public XmlElement GetXml()
        {
            var element = Utilities.CreateXml("member");

            element.SetAttribute("g", txtGroup.Text.Trim());
            element.SetAttribute("c", rbComputer.Checked ? "c" : "u");

            // Checking Enabled as well drops a stale tick left over after the user switched to
            // Computer.
            if (cbFullToken.Checked && cbFullToken.Enabled)
            {
                element.SetAttribute("t", "f");
            }

            if (!string.IsNullOrEmpty(sid))
            {
                element.SetAttribute("s", sid);
            }

            if (!string.IsNullOrEmpty(friendlyName))
            {
                element.SetAttribute("n", friendlyName);
            }

            return element;
        }

        /// <summary>
        /// Returns null when g is absent. Example: n="Sales", g="CORP\Sales-G", c="u", t="f" gives
        /// "User is a member of group 'Sales (CORP\Sales-G)' (checked against user's full token)".
        /// </summary>
        public static string Describe(XmlElement element)
        {
            if (!element.HasAttribute("g"))
            {
                return null;
            }

            string group;

            if (element.HasAttribute("n"))
            {
                group = String.Format("{0} ({1})", element.GetAttribute("n"), element.GetAttribute("g"));
            }
            else
            {
                group = element.GetAttribute("g");
            }

            string objectType;
            string extra = string.Empty;

            if (element.GetAttribute("c") == "c")
            {
                objectType = "Computer";
            }
            else
            {
                objectType = "User";

                if (element.GetAttribute("t") == "f")
                {
                    extra = " (checked against user's full token)";
                }
            }

            return String.Format("{0} is a member of group '{1}'{2}", objectType, group, extra);
        }

        #region Event Handling

        private void btnOK_Click(object sender, EventArgs e)
        {
            // IsEmpty returns true for an empty group box, and the dialog then stays open.
            if (validator.IsEmpty(txtGroup, "Group"))
            {
                return;
            }

            // Change tracking stops before the dialog closes with OK.
            changeTracker.Stop();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Requests only the objectSID attribute, with one selection allowed, so index 0
                // below is the sole result.
                using (var dsDialog = new DirectoryObjectPickerDialog
                {
                    Attributes = new[] {"objectSID"},
                    EnableMultiSelect = false,
                    ExcludeBuiltinGroups = false,
                    IncludeWellKnownPrincipals = false,
                    TargetComputer = domainControllerName,
                    SkipTargetComputerCheck = false
                })
                {
                    dsDialog.AddScope(DirectoryObjectLocation.Domain, DirectoryObjectType.Groups, true);

                    // The wider enterprise, global catalog and forest scope is added only when the
                    // full-dialog setting is off.
                    if (!Settings.DisplayFullGroupBrowseDialog)
                    {
                        dsDialog.AddScope(
                            DirectoryObjectLocation.Enterprise | DirectoryObjectLocation.GlobalCatalog |
                            DirectoryObjectLocation.Forest, DirectoryObjectType.Groups, false);
                    }

                    if (dsDialog.ShowDialog() == DialogResult.OK)
                    {
                        var selection = dsDialog.SelectedObjects[0];

                        var rawSid = (byte[]) selection["objectSid"];
                        // The SID bytes are read from offset 0 and shown in string form. Both sid
                        // and groupName are set before txtGroup changes, so the text handler sees
                        // a match and keeps them.
                        labelSid.Text = sid = new System.Security.Principal.SecurityIdentifier(rawSid, 0).ToString();
                        txtGroup.Text = groupName = NetUtils.GetAccountName(rawSid);

                        // A friendly name is kept only when the picker's display name differs from
                        // the account name's last part. Example: account "CORP\Sales-G" with
                        // display name "Sales" shows "Sales"; display name "Sales-G" hides it.
                        if (!groupName.EndsWith(@"\" + selection.Name))
                        {
                            labelForFriendlyName.Visible = labelFriendlyName.Visible = true;
                            labelFriendlyName.Text = friendlyName = selection.Name;
                        }
                        else
                        {
                            HideFriendlyName();

                            friendlyName = null;
                            labelFriendlyName.Text = string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from the picker or from the SID and name lookup, is reported here,
                // and the fields are not updated.
                MessageBox.Show(String.Format("Error browsing for group: {0}", ex.Message), "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void InitializeBrowsing()
        {
            string pdcName;
            // The returned name goes to the picker, while pdcName becomes the Browse button's
            // tooltip.
            domainControllerName = Utils.DetermineDomainControllerName(out pdcName);

            btnBrowse.Enabled = (string.IsNullOrEmpty(domainControllerName) == false);
            toolTipWrapper.Set(btnBrowse, pdcName);

        }

        private void txtGroup_TextChanged(object sender, EventArgs e)
        {
            // Typing that changes only the letter case keeps the SID and friendly name.
            if (string.Compare(txtGroup.Text, groupName, true) != 0)
            {
                labelSid.Text = "< Only available when using 'Browse' button >";
                sid = null;

                // The friendly name survives only when old and new names both have exactly one
                // backslash and the same part after it. For example, "CORP\Sales" to "OTHER\sales"
                // keeps it, while "Sales" drops it.
                if (friendlyName != null)
                {
                    var g1 = groupName.Split('\\');
                    var g2 = txtGroup.Text.Split('\\');

                    if ((g1.Length != 2) || (g2.Length != 2) || (string.Compare(g1[1], g2[1], true) != 0))
                    {
                        HideFriendlyName();

                        friendlyName = null;
                    }
                }
                else
                {
                    HideFriendlyName();
                }
            }
        }

        #endregion

        /// <summary>
        /// Hides both the caption and the value label; callers clear friendlyName themselves where
        /// needed.
        /// </summary>
        private void HideFriendlyName()
        {
            labelForFriendlyName.Visible = labelFriendlyName.Visible = false;
        }
        
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer's component container only on an explicit dispose, then lets
            // the base form release its own resources.
            if( disposing && (components != null) )
                components.Dispose();
            base.Dispose( disposing );
        }

        #endregion
        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonGroupBox2 = new ManagementConsole.WinFormHelpers.KryptonGroupBox();
            this.cbFullToken = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.labelSid = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelForSid = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelFriendlyName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.labelForFriendlyName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.rbUser = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.btnBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.rbComputer = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.txtGroup = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            this.SuspendLayout();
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
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.kryptonPanel1.Size = new System.Drawing.Size(429, 160);
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(228)))), ((int)(((byte)(245)))));
            this.kryptonPanel1.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnOK.Location = new System.Drawing.Point(238, 129);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 6;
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
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(334, 129);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 7;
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
            this.kryptonGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.kryptonGroupBox2.BorderStyle = ManagementConsole.WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox2.Controls.Add(this.cbFullToken);
            this.kryptonGroupBox2.Controls.Add(this.labelSid);
            this.kryptonGroupBox2.Controls.Add(this.labelForSid);
            this.kryptonGroupBox2.Controls.Add(this.labelFriendlyName);
            this.kryptonGroupBox2.Controls.Add(this.labelForFriendlyName);
            this.kryptonGroupBox2.Controls.Add(this.rbUser);
            this.kryptonGroupBox2.Controls.Add(this.btnBrowse);
            this.kryptonGroupBox2.Controls.Add(this.rbComputer);
            this.kryptonGroupBox2.Controls.Add(this.txtGroup);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.DarkerColors = true;
            this.kryptonGroupBox2.DrawBottomLine = false;
            this.kryptonGroupBox2.DrawShadows = false;
            this.kryptonGroupBox2.ForceTransparent = true;
            this.kryptonGroupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.PaintDefault = false;
            this.kryptonGroupBox2.Size = new System.Drawing.Size(422, 120);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            this.kryptonGroupBox2.UseAlternateForeColor = false;
            // 
            // cbFullToken
            // 
            this.cbFullToken.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.cbFullToken.Location = new System.Drawing.Point(259, 22);
            this.cbFullToken.Name = "cbFullToken";
            this.cbFullToken.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.cbFullToken.Size = new System.Drawing.Size(111, 20);
            this.cbFullToken.TabIndex = 3;
            this.cbFullToken.Text = "Check full token";
            this.cbFullToken.Values.ExtraText = "";
            this.cbFullToken.Values.Image = null;
            this.cbFullToken.Values.Text = "Check full token";
            // 
            // labelSid
            // 
            this.labelSid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSid.AutoSize = false;
            this.labelSid.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelSid.Location = new System.Drawing.Point(120, 74);
            this.labelSid.Name = "labelSid";
            this.labelSid.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelSid.Size = new System.Drawing.Size(294, 20);
            this.labelSid.TabIndex = 7;
            this.labelSid.Values.ExtraText = "";
            this.labelSid.Values.Image = null;
            this.labelSid.Values.Text = "";
            // 
            // labelForSid
            // 
            this.labelForSid.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelForSid.Location = new System.Drawing.Point(6, 74);
            this.labelForSid.Name = "labelForSid";
            this.labelForSid.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelForSid.Size = new System.Drawing.Size(32, 20);
            this.labelForSid.TabIndex = 6;
            this.labelForSid.Text = "SID:";
            this.labelForSid.Values.ExtraText = "";
            this.labelForSid.Values.Image = null;
            this.labelForSid.Values.Text = "SID:";
            // 
            // labelFriendlyName
            // 
            this.labelFriendlyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFriendlyName.AutoSize = false;
            this.labelFriendlyName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelFriendlyName.Location = new System.Drawing.Point(120, 93);
            this.labelFriendlyName.Name = "labelFriendlyName";
            this.labelFriendlyName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelFriendlyName.Size = new System.Drawing.Size(294, 20);
            this.labelFriendlyName.TabIndex = 3;
            this.labelFriendlyName.Values.ExtraText = "";
            this.labelFriendlyName.Values.Image = null;
            this.labelFriendlyName.Values.Text = "";
            // 
            // labelForFriendlyName
            // 
            this.labelForFriendlyName.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.labelForFriendlyName.Location = new System.Drawing.Point(6, 93);
            this.labelForFriendlyName.Name = "labelForFriendlyName";
            this.labelForFriendlyName.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.labelForFriendlyName.Size = new System.Drawing.Size(90, 20);
            this.labelForFriendlyName.TabIndex = 5;
            this.labelForFriendlyName.Text = "Friendly name:";
            this.labelForFriendlyName.Values.ExtraText = "";
            this.labelForFriendlyName.Values.Image = null;
            this.labelForFriendlyName.Values.Text = "Friendly name:";
            // 
            // rbUser
            // 
            this.rbUser.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.rbUser.Location = new System.Drawing.Point(206, 22);
            this.rbUser.Name = "rbUser";
            this.rbUser.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbUser.Size = new System.Drawing.Size(47, 20);
            this.rbUser.TabIndex = 2;
            this.rbUser.Text = "User";
            this.rbUser.Values.ExtraText = "";
            this.rbUser.Values.Image = null;
            this.rbUser.Values.Text = "User";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowse.Location = new System.Drawing.Point(323, 46);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowse.Size = new System.Drawing.Size(90, 25);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Values.ExtraText = "";
            this.btnBrowse.Values.Image = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowse.Values.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // rbComputer
            // 
            this.rbComputer.Checked = true;
            this.rbComputer.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.rbComputer.Location = new System.Drawing.Point(123, 22);
            this.rbComputer.Name = "rbComputer";
            this.rbComputer.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.rbComputer.Size = new System.Drawing.Size(77, 20);
            this.rbComputer.TabIndex = 1;
            this.rbComputer.Text = "Computer";
            this.rbComputer.Values.ExtraText = "";
            this.rbComputer.Values.Image = null;
            this.rbComputer.Values.Text = "Computer";
            // 
            // txtGroup
            // 
            this.txtGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGroup.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtGroup.Location = new System.Drawing.Point(122, 48);
            this.txtGroup.Name = "txtGroup";
            this.txtGroup.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtGroup.Size = new System.Drawing.Size(195, 23);
            this.txtGroup.TabIndex = 4;
            this.txtGroup.TextChanged += new System.EventHandler(this.txtGroup_TextChanged);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(6, 22);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(98, 20);
            this.kryptonLabel2.TabIndex = 0;
            this.kryptonLabel2.TabStop = false;
            this.kryptonLabel2.Text = "Object to check:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Object to check:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(6, 48);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(110, 20);
            this.kryptonLabel1.TabIndex = 3;
            this.kryptonLabel1.Text = "Member of group:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Member of group:";
            // 
            // MembershipCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(429, 160);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2000, 199);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(396, 199);
            this.Name = "MembershipCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Group Membership";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
