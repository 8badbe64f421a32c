/*
 * Turns application blocking on or off and edits the conditions that apply to it, in a fixed
 * Krypton form. Loading happens when the form is shown: the conditions are read, read-only mode
 * follows DisableSave and the checkbox is set from the disabled attribute. OK writes disabled as
 * the inverse of the checkbox and calls SaveXml with the state at opening and the current state;
 * the form closes only when that save succeeds. A ChangeTracker follows condition edits and is
 * stopped before a successful close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// Activates application blocking and sets the conditions under which it applies.
    /// </summary>
    public class ApplicationBlockingGlobalConfigDialog : GlobalConfigBase
    {
        private readonly ChangeTracker changeTracker;
        /// <summary>
        /// Checkbox state captured in the Shown handler, so SaveXml can compare it with the state
        /// at save time.
        /// </summary>
        private bool enabledOnOpen;

        private const string SearchFieldActivate = "Activate application blocking";

        private KryptonPanel kryptonPanel1;
        private WinFormHelpers.KryptonGroupBox groupApplicationBlocking;
        private KryptonCheckBox cbEnable;
        private Conditions.ConditionsControl conditionsControl;
        private KryptonButton btnOk;
        private KryptonButton btnCancel;

        public ApplicationBlockingGlobalConfigDialog(string folder) : base(folder)
        {
            InitializeComponent();

            DPIHelper.Initialize(this);

            // The tracker reads DisableSave through a delegate, so it sees the value current at
            // each check.
            changeTracker = new ChangeTracker(this, () => DisableSave);
            conditionsControl.ConditionsChanged += changeTracker.TrackChange;
            AddTabs(changeTracker);

            // Click fires only on user action; the Shown handler syncs the conditions control
            // itself after setting Checked.
            cbEnable.Click += (_, __) => conditionsControl.Enabled = cbEnable.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SetAttribute("disabled", !cbEnable.Checked);

            // When SaveXml returns false the form stays open with the user's input.
            if (SaveXml(conditionsControl, enabledOnOpen, cbEnable.Checked))
            {
                changeTracker.Stop();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void ApplicationBlockingGlobalConfigDialog_Shown(object sender, EventArgs e)
        {
            LoadXml(conditionsControl);
            btnOk.Enabled = !DisableSave;
            conditionsControl.IsReadOnly = DisableSave;

            // Anything other than "1", a missing attribute included, counts as active.
            enabledOnOpen = cbEnable.Checked = setting.GetAttribute("disabled") != "1";
            conditionsControl.Enabled = cbEnable.Checked;
        }

        private static IList<string> GetSearchFields()
        {
            return new[] { SearchFieldActivate };
        }

        private static Dictionary<string, string> GetSearchValues(XmlElement setting)
        {
            return new Dictionary<string, string>
            {
                { SearchFieldActivate, string.Format("Application Blocking is {0}active", setting.GetAttribute("disabled") != "1" ? "" : "not ") }
            };
        }

        private void InitializeComponent()
        {
            kryptonPanel1 = new KryptonPanel();
            groupApplicationBlocking = new WinFormHelpers.KryptonGroupBox();
            cbEnable = new KryptonCheckBox();
            conditionsControl = new Conditions.ConditionsControl();
            btnOk = new KryptonButton();
            btnCancel = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            groupApplicationBlocking.SuspendLayout();
            SuspendLayout();
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(groupApplicationBlocking);
            kryptonPanel1.Controls.Add(btnOk);
            kryptonPanel1.Controls.Add(btnCancel);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.PaletteMode = PaletteMode.Global;
            kryptonPanel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            kryptonPanel1.Size = new System.Drawing.Size(627, 335);
            kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(214, 228, 245);
            kryptonPanel1.TabIndex = 3;
            // 
            // groupApplicationBlocking
            // 
            groupApplicationBlocking.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupApplicationBlocking.BackColor = System.Drawing.Color.Transparent;
            groupApplicationBlocking.BorderStyle = WinFormHelpers.KryptonGroupBox.BorderMode.FullCustom;
            groupApplicationBlocking.Controls.Add(cbEnable);
            groupApplicationBlocking.Controls.Add(conditionsControl);
            groupApplicationBlocking.DarkerColors = true;
            groupApplicationBlocking.DrawBottomLine = false;
            groupApplicationBlocking.DrawShadows = false;
            groupApplicationBlocking.ForceTransparent = true;
            groupApplicationBlocking.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            groupApplicationBlocking.Location = new System.Drawing.Point(12, 12);
            groupApplicationBlocking.Name = "groupApplicationBlocking";
            groupApplicationBlocking.PaintDefault = false;
            groupApplicationBlocking.Size = new System.Drawing.Size(603, 282);
            groupApplicationBlocking.TabIndex = 0;
            groupApplicationBlocking.TabStop = false;
            groupApplicationBlocking.Text = "Application Blocking";
            groupApplicationBlocking.UseAlternateForeColor = false;
            // 
            // cbEnable
            // 
            cbEnable.LabelStyle = LabelStyle.NormalControl;
            cbEnable.Location = new System.Drawing.Point(11, 22);
            cbEnable.Name = "cbEnable";
            cbEnable.PaletteMode = PaletteMode.Global;
            cbEnable.Size = new System.Drawing.Size(180, 20);
            cbEnable.TabIndex = 0;
            cbEnable.Text = "Activate &Application Blocking";
            // 
            // conditionsControl
            // 
            conditionsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            conditionsControl.BackColor = System.Drawing.Color.Transparent;
            conditionsControl.Location = new System.Drawing.Point(8, 42);
            conditionsControl.MinimumSize = new System.Drawing.Size(367, 150);
            conditionsControl.Name = "conditionsControl";
            conditionsControl.Padding = new Padding(4, 4, 3, 3);
            conditionsControl.Size = new System.Drawing.Size(586, 230);
            conditionsControl.TabIndex = 1;
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.ButtonStyle = ButtonStyle.Standalone;
            btnOk.Location = new System.Drawing.Point(429, 300);
            btnOk.Name = "btnOk";
            btnOk.PaletteMode = PaletteMode.Global;
            btnOk.Size = new System.Drawing.Size(90, 25);
            btnOk.TabIndex = 1;
            btnOk.Text = "&OK";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.ButtonStyle = ButtonStyle.Standalone;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(525, 300);
            btnCancel.Name = "btnCancel";
            btnCancel.PaletteMode = PaletteMode.Global;
            btnCancel.Size = new System.Drawing.Size(90, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "&Cancel";
            // 
            // ApplicationBlockingGlobalConfigDialog
            // 
            AcceptButton = btnOk;
            AllowFormChrome = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(627, 335);
            Controls.Add(kryptonPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(454, 355);
            Name = "ApplicationBlockingGlobalConfigDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Application Blocking - Global Configuration";
            Shown += ApplicationBlockingGlobalConfigDialog_Shown;
            ((System.ComponentModel.ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            groupApplicationBlocking.ResumeLayout(false);
            groupApplicationBlocking.PerformLayout();
            ResumeLayout(false);
        }
    }
}
