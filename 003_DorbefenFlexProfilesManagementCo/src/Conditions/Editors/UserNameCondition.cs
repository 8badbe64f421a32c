/*
 * A modal editor for a username condition, which compares either the SAM account name or the user
 * principal name against a value using one of the operators in OperatorMap. Initialize fills the
 * controls from an existing element, and GetXml writes them back as the attributes "a", "v" and
 * "o". Describe turns such an element into readable text without opening the form. The Browse
 * button fills the value from a directory picker aimed at the domain controller found during
 * construction, and the OK button closes the form only when the value is not empty.
 */
using Dorbefen.FlexProfiles.ManagementConsole.NetworkResourceBrowsing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    public class UserNameCondition : Form, ICondition
    {
        // Fields
        private readonly ChangeTracker changeTracker;
        private readonly ToolTipWrapper toolTipWrapper;
        /// <summary>
        /// Set once by InitializeBrowsing and passed to the picker as its target computer; when it
        /// is null or empty, Browse stays disabled.
        /// </summary>
        private string domainControllerName;

        private IContainer components;
        private KryptonPanel kryptonPanel1;
        private WinFormHelpers.KryptonGroupBox kryptonGroupBox2;
        private KryptonLabel kryptonLabel1;
        private KryptonRadioButton rbSAM;
        private KryptonRadioButton rbUPN;
        private KryptonLabel kryptonLabel2;
        private KryptonComboBox comboOperator;
        private KryptonTextBox txtValue;
        private KryptonButton btnBrowse;
        private KryptonButton btnOK;
        private KryptonButton btnCancel;

        /// <summary>
        /// Keys are stored in the "o" attribute, and the values are shown in the combo box;
        /// Describe also uses the values in lower case.
        /// </summary>
        private static readonly Dictionary<string, string> OperatorMap = new Dictionary<string, string>()
        {
            { "equals", "Is equal to" },
            { "less", "Is less than" },
            { "greater", "Is greater than" },
            { "starts", "Starts with" },
            { "ends", "Ends with" },
            { "contains", "Contains" },
            { "regex", "Matches regex" }
        };

        // Constructors
        public UserNameCondition( bool forComputerSetting )
        {
            InitializeComponent();
            DPIHelper.Initialize( this );

            // The BindingSource lists the dictionary's key/value pairs, so the combo box shows
            // Value while SelectedValue reads and writes Key; index 0 selects the first pair
            // enumerated.
            comboOperator.DataSource = new BindingSource( OperatorMap, null );
            comboOperator.DisplayMember = "Value";
            comboOperator.ValueMember = "Key";
            comboOperator.SelectedIndex = 0;

            // toolTipWrapper has to exist before InitializeBrowsing, which sets a tooltip on
            // Browse.
            changeTracker = new ChangeTracker( this, null );
            toolTipWrapper = new ToolTipWrapper( this );
            InitializeBrowsing();
        }

        // ICondition interface
        public bool Initialize( XmlElement element )
        {
            // Requires the "userName" name plus both "v" and "o"; any other element leaves the
            // controls untouched and returns false.
            if ( element.Name == "userName" && element.HasAttribute( "v" ) && element.HasAttribute( "o" ) )
            {
                txtValue.Text = element.GetAttribute( "v" );
                // An "a" other than "s", or a missing "a", selects the UPN button.
                rbSAM.Checked = ( element.GetAttribute( "a" ) == "s" );
                rbUPN.Checked = !rbSAM.Checked;

                try
                {
                    // If this assignment throws, the method returns false even though the text and
                    // radio buttons have already been changed.
                    comboOperator.SelectedValue = element.GetAttribute( "o" );
                    return true;
                }
                catch ( Exception )
                {
                }
            }

            return false;
        }

        public XmlElement GetXml()
        {
            // For example, SAM checked, text "  svc01 " and "Starts with" selected give a="s",
            // v="svc01", o="starts".
            XmlElement element = Utilities.CreateXml( "userName" );
            element.SetAttribute( "a", rbSAM.Checked ? "s" : "u" );
            element.SetAttribute( "v", txtValue.Text.Trim() );
            element.SetAttribute( "o", comboOperator.SelectedValue as string );
            return element;
        }

        /// <summary>
        /// Static and does not check the element name; returns null when "v" or "o" is missing or
        /// "o" is not a key in OperatorMap. For example, a="u", o="ends", v="01" gives "Username
        /// attribute 'UserPrincipalName' ends with '01'".
        /// </summary>
        public static string Describe( XmlElement element )
        {
            if ( !element.HasAttribute( "v" ) || !element.HasAttribute( "o" ) )
            {
                return null;
            }
            string op = element.GetAttribute( "o" );
            if ( !OperatorMap.ContainsKey( op ) )
            {
                return null;
            }
            string attribute = ( element.GetAttribute( "a" ) == "s" ?
                "SAMAccountName" : "UserPrincipalName" );
            return "Username attribute '" + attribute + "' " + OperatorMap[op].ToLowerInvariant() +
                " '" + element.GetAttribute( "v" ) + "'";
        }

        // Event handlers
        private void btnOK_Click( object sender, EventArgs e )
        {
            // An empty value returns without setting DialogResult, so the form stays open.
            if ( new FormValidator().IsEmpty( txtValue, "Value" ) )
            {
                return;
            }

            changeTracker.Stop();

            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnBrowse_Click( object sender, EventArgs e )
        {
            try
            {
                using ( DirectoryObjectPickerDialog dialog = new DirectoryObjectPickerDialog() )
                {
                    dialog.Attributes = new string[] { "sAMAccountName" };
                    dialog.EnableMultiSelect = false;
                    dialog.ExcludeBuiltinGroups = false;
                    dialog.IncludeWellKnownPrincipals = false;
                    dialog.TargetComputer = domainControllerName;
                    dialog.SkipTargetComputerCheck = false;

                    // Domain users are always offered; the wider enterprise, global catalog and
                    // forest scope is added only when the full browse dialog setting is off.
                    dialog.AddScope( DirectoryObjectLocation.Domain, DirectoryObjectType.Users, true );
                    if ( !Settings.DisplayFullGroupBrowseDialog )
                    {
                        dialog.AddScope(
                            DirectoryObjectLocation.Enterprise | DirectoryObjectLocation.GlobalCatalog |
                            DirectoryObjectLocation.Forest, DirectoryObjectType.Users, false );
                    }

                    if ( dialog.ShowDialog() == DialogResult.OK )
                    {
                        // Multi-select is off, so the selection's first object is the chosen user.
                        DirectoryObjectPickerSelection selection = dialog.SelectedObjects[ 0 ];
                        // sAMAccountName is read from the attribute requested above, while the UPN
                        // comes from the selection's own property.
                        string username = ( rbSAM.Checked ? selection[ "sAMAccountName" ]?.ToString() : selection.UserPrincipalName );
                        if ( !string.IsNullOrEmpty( username ) )
                        {
                            txtValue.Text = username;
                        }
                        else
                        {
                            MessageBox.Show( "'" + ( rbSAM.Checked ? rbSAM.Text : rbUPN.Text ) +
                                "' attribute not available for selected user.", "Warning",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( string.Format( "Error browsing for user: {0}", ex.Message ),
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        // Private methods
        private void InitializeBrowsing()
        {
            string error;
            // The out error becomes the Browse tooltip, so a disabled button can show why.
            domainControllerName = Utils.DetermineDomainControllerName( out error );
            btnBrowse.Enabled = !string.IsNullOrEmpty( domainControllerName );
            toolTipWrapper.Set( btnBrowse, error );
        }

        /// <summary>
        /// Runs on either radio button after its state has changed; with an empty value, the switch
        /// happens without asking.
        /// </summary>
        private void RadioButton_Click( object sender, EventArgs e )
        {
            if ( txtValue.Text != string.Empty )
            {
                if ( MessageBox.Show(
                    "Switching the attribute type will clear the current username value.",
                    "Username Condition", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.OK )
                {
                    txtValue.Clear();
                }
                else
                {
                    // Cancelling restores the previous choice: a click on rbUPN sets rbSAM back to
                    // checked, and a click on rbSAM checks rbUPN.
                    rbSAM.Checked = ( ( sender as KryptonRadioButton ) != rbSAM );
                    rbUPN.Checked = !rbSAM.Checked;
                }
            }
        }

        // Designer support
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Cancel closes through its DialogResult and CancelButton without validation, while OK
        /// goes through btnOK_Click; minimum and maximum heights are both 159, so only the width
        /// can be resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.rbSAM = new KryptonRadioButton();
            this.rbUPN = new KryptonRadioButton();
            this.kryptonLabel2 = new KryptonLabel();
            this.comboOperator = new KryptonComboBox();
            this.txtValue = new KryptonTextBox();
            this.btnBrowse = new KryptonButton();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            ( (ISupportInitialize)this.kryptonPanel1 ).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // kryptonPanel1
            //
            this.kryptonPanel1.Controls.Add( this.kryptonGroupBox2 );
            this.kryptonPanel1.Controls.Add( this.btnOK );
            this.kryptonPanel1.Controls.Add( this.btnCancel );
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new Point( 0, 0 );
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.kryptonPanel1.Size = new Size( 557, 150 );
            this.kryptonPanel1.StateCommon.Color1 = Color.FromArgb( 214, 228, 245 );
            //
            // kryptonGroupBox2
            //
            this.kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonGroupBox2.BackColor = Color.Transparent;
            this.kryptonGroupBox2.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            this.kryptonGroupBox2.Controls.Add( this.kryptonLabel1 );
            this.kryptonGroupBox2.Controls.Add( this.rbSAM );
            this.kryptonGroupBox2.Controls.Add( this.rbUPN );
            this.kryptonGroupBox2.Controls.Add( this.kryptonLabel2 );
            this.kryptonGroupBox2.Controls.Add( this.comboOperator );
            this.kryptonGroupBox2.Controls.Add( this.txtValue );
            this.kryptonGroupBox2.Controls.Add( this.btnBrowse );
            this.kryptonGroupBox2.DarkerColors = true;
            this.kryptonGroupBox2.DrawBottomLine = false;
            this.kryptonGroupBox2.DrawShadows = false;
            this.kryptonGroupBox2.ForceTransparent = true;
            this.kryptonGroupBox2.ForeColor = Color.FromArgb( 21, 66, 139 );
            this.kryptonGroupBox2.Location = new Point( 4, 4 );
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.PaintDefault = false;
            this.kryptonGroupBox2.Size = new Size( 550, 110 );
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            this.kryptonGroupBox2.UseAlternateForeColor = false;
            //
            // kryptonLabel1
            //
            this.kryptonLabel1.LabelStyle = LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new Point( 6, 48 );
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = PaletteMode.Global;
            this.kryptonLabel1.Size = new Size( 57, 20 );
            this.kryptonLabel1.TabStop = false;
            this.kryptonLabel1.Text = "Username:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Username:";
            //
            // rbSAM
            //
            this.rbSAM.Checked = true;
            this.rbSAM.LabelStyle = LabelStyle.NormalControl;
            this.rbSAM.Location = new Point( 123, 22 );
            this.rbSAM.Name = "rbSAM";
            this.rbSAM.PaletteMode = PaletteMode.Global;
            this.rbSAM.Size = new Size( 77, 20 );
            this.rbSAM.TabIndex = 0;
            this.rbSAM.Text = "SAM account name";
            this.rbSAM.Values.ExtraText = "";
            this.rbSAM.Values.Image = null;
            this.rbSAM.Values.Text = "SAM account name";
            this.rbSAM.Click += new EventHandler( this.RadioButton_Click );
            //
            // rbUPN
            //
            this.rbUPN.LabelStyle = LabelStyle.NormalControl;
            this.rbUPN.Location = new Point( 260, 22 );
            this.rbUPN.Name = "rbUPN";
            this.rbUPN.PaletteMode = PaletteMode.Global;
            this.rbUPN.Size = new Size( 77, 20 );
            this.rbUPN.TabIndex = 1;
            this.rbUPN.Text = "User principal name";
            this.rbUPN.Values.ExtraText = "";
            this.rbUPN.Values.Image = null;
            this.rbUPN.Values.Text = "User principal name";
            this.rbUPN.Click += new EventHandler( this.RadioButton_Click );
            //
            // kryptonLabel2
            //
            this.kryptonLabel2.LabelStyle = LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new Point( 6, 22 );
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = PaletteMode.Global;
            this.kryptonLabel2.Size = new Size( 98, 20 );
            this.kryptonLabel2.TabStop = false;
            this.kryptonLabel2.Text = "Attribute to check:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Attribute to check:";
            //
            // comboOperator
            //
            this.comboOperator.DropBackStyle = PaletteBackStyle.ControlClient;
            this.comboOperator.DropButtonStyle = ButtonStyle.InputControl;
            this.comboOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboOperator.DropDownWidth = 121;
            this.comboOperator.InputControlStyle = InputControlStyle.Standalone;
            this.comboOperator.ItemStyle = ButtonStyle.ListItem;
            this.comboOperator.Location = new Point( 123, 48 );
            this.comboOperator.Name = "comboOperator";
            this.comboOperator.PaletteMode = PaletteMode.Global;
            this.comboOperator.Size = new Size( 121, 21 );
            this.comboOperator.TabIndex = 2;
            //
            // txtValue
            //
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.InputControlStyle = InputControlStyle.Standalone;
            this.txtValue.Location = new Point( 250, 48 );
            this.txtValue.Name = "txtValue";
            this.txtValue.PaletteMode = PaletteMode.Global;
            this.txtValue.Size = new Size( 195, 23 );
            this.txtValue.TabIndex = 3;
            //
            // btnBrowse
            //
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.ButtonStyle = ButtonStyle.Standalone;
            this.btnBrowse.Location = new Point( 451, 46 );
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.PaletteMode = PaletteMode.Global;
            this.btnBrowse.Size = new Size( 90, 25 );
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Values.ExtraText = "";
            this.btnBrowse.Values.Image = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowse.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowse.Values.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler( this.btnBrowse_Click );
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.ButtonStyle = ButtonStyle.Standalone;
            this.btnOK.Location = new Point( 366, 120 );
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = PaletteMode.Global;
            this.btnOK.Size = new Size( 90, 25 );
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "&OK";
            this.btnOK.Values.ExtraText = "";
            this.btnOK.Values.Image = null;
            this.btnOK.Values.ImageStates.ImageCheckedNormal = null;
            this.btnOK.Values.ImageStates.ImageCheckedPressed = null;
            this.btnOK.Values.ImageStates.ImageCheckedTracking = null;
            this.btnOK.Values.Text = "&OK";
            this.btnOK.Click += new EventHandler( this.btnOK_Click );
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.ButtonStyle = ButtonStyle.Standalone;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point( 462, 120 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = PaletteMode.Global;
            this.btnCancel.Size = new Size( 90, 25 );
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Values.ExtraText = "";
            this.btnCancel.Values.Image = null;
            this.btnCancel.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCancel.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCancel.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCancel.Values.Text = "&Cancel";
            //
            // UserNameCondition
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size( 557, 150 );
            this.Controls.Add( this.kryptonPanel1 );
            this.MaximizeBox = false;
            this.MaximumSize = new Size( 2000, 159 );
            this.MinimizeBox = false;
            this.MinimumSize = new Size( 524, 159 );
            this.Name = "UserNameCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Username";
            ( (ISupportInitialize)this.kryptonPanel1 ).EndInit();
            this.kryptonPanel1.ResumeLayout( false );
            this.kryptonGroupBox2.ResumeLayout( false );
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout( false );
        }
    }
}
