/*
 * A dialog that edits a "timeRange" element with two hour-and-minute pickers. The constructor
 * starts the range at 08:00 to 17:00. Initialize replaces those values only when both "s" and "e"
 * parse as "HH:mm", and GetXml formats the picker values back with the same invariant format.
 * Initialize and Describe share ReadTime, so both accept an element on the same terms. OK needs no
 * validation because the pickers always hold a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "timeRange" element: it matches from time "s" until time "e" ("HH:mm").
    /// </summary>
    public class TimeRangeCondition : Form, ICondition
    {
        /// <summary>
        /// Used both to parse and to write, with the invariant culture, so "s" and "e" round-trip
        /// as 24-hour text such as "08:30".
        /// </summary>
        private const string TimeFormat = "HH:mm";
        private readonly ChangeTracker changeTracker;

        public TimeRangeCondition(bool forComputerSetting)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            // DateTime.Today plus 8 and 17 hours gives 08:00 and 17:00. Only the time part reaches
            // the XML.
            dtpFrom.Value = DateTime.Today.AddHours(8);
            dtpTo.Value = DateTime.Today.AddHours(17);

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            DateTime from, to;
            // Both times must parse. If "s" succeeds and "e" fails, the pickers keep their earlier
            // values and false is returned.
            if (element.Name == "timeRange" && ReadTime(element, "s", out from) && ReadTime(element, "e", out to))
            {
                dtpFrom.Value = from;
                dtpTo.Value = to;
                return true;
            }

            return false;
        }

        public XmlElement GetXml()
        {
            XmlElement element = Utilities.CreateXml("timeRange");
            element.SetAttribute("s", dtpFrom.Value.ToString(TimeFormat, CultureInfo.InvariantCulture));
            element.SetAttribute("e", dtpTo.Value.ToString(TimeFormat, CultureInfo.InvariantCulture));
            return element;
        }

        /// <summary>
        /// Returns null unless "s" and "e" are both times. A range whose end comes before its start
        /// runs past midnight.
        /// </summary>
        public static string Describe(XmlElement element)
        {
            DateTime from, to;
            if (!ReadTime(element, "s", out from) || !ReadTime(element, "e", out to))
                return null;

            // Shows the stored text, not the parsed values, so each time appears exactly as
            // written in the element.
            return string.Format("Time is between {0} and {1}", element.GetAttribute("s"), element.GetAttribute("e"));
        }

        private static bool ReadTime(XmlElement element, string attribute, out DateTime time)
        {
            // A missing attribute reads as an empty string, which fails the exact parse, so the
            // method returns false.
            return DateTime.TryParseExact(element.GetAttribute(attribute), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Equal or reversed times are saved as picked; nothing compares the end with the
            // start.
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
        private DateTimePicker dtpFrom;
        private KryptonLabel kryptonLabel2;
        private DateTimePicker dtpTo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.kryptonPanel1 = new KryptonPanel();
            this.btnOK = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonGroupBox2 = new WinFormHelpers.KryptonGroupBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.dtpFrom = new DateTimePicker();
            this.kryptonLabel2 = new KryptonLabel();
            this.dtpTo = new DateTimePicker();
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
            this.kryptonPanel1.Size = new Size(430, 96);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(238, 65);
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
            this.btnCancel.Location = new Point(334, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox2.Controls.Add(this.dtpFrom);
            this.kryptonGroupBox2.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox2.Controls.Add(this.dtpTo);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Size = new Size(422, 55);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new Point(6, 22);
            this.kryptonLabel1.Text = "From:";
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.TabIndex = 0;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "HH:mm";
            this.dtpFrom.Format = DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new Point(50, 20);
            this.dtpFrom.ShowUpDown = true;
            this.dtpFrom.Size = new Size(70, 21);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.TabIndex = 1;
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new Point(130, 22);
            this.kryptonLabel2.Text = "to:";
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.TabIndex = 2;
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "HH:mm";
            this.dtpTo.Format = DateTimePickerFormat.Custom;
            this.dtpTo.Location = new Point(160, 20);
            this.dtpTo.ShowUpDown = true;
            this.dtpTo.Size = new Size(70, 21);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.TabIndex = 3;
            // 
            // TimeRangeCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 96);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeRangeCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Time Range";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
