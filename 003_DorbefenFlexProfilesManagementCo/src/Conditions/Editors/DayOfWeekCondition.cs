/*
 * Provides the dialog that edits a "dayOfWeek" condition and the static text that describes one.
 * ReadDays parses the comma-separated numbers in "d" for both Initialize and Describe, and the
 * dayBoxes array maps each number to its checkbox, so loading checks boxes by index and GetXml
 * rebuilds "d" from the checked indexes. btnOK_Click requires at least one checked day before
 * closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole.Conditions.Editors
{
    /// <summary>
    /// Edits a "dayOfWeek" element: it matches on the days listed in "d".
    /// </summary>
    public class DayOfWeekCondition : Form, ICondition
    {
        private readonly ChangeTracker changeTracker;
        private readonly FormValidator validator = new FormValidator();
        /// <summary>
        /// Indexed by DayOfWeek, so index 0 is Sunday.
        /// </summary>
        private readonly KryptonCheckBox[] dayBoxes;

        public DayOfWeekCondition(bool forComputerSetting)
        {
            InitializeComponent();
            DPIHelper.Initialize(this);

            // The order must follow DayOfWeek numbering rather than the on-screen layout, which
            // starts with Monday; any other order would load and save the wrong days.
            dayBoxes = new[] { cbSunday, cbMonday, cbTuesday, cbWednesday, cbThursday, cbFriday, cbSaturday };

            changeTracker = new ChangeTracker(this, null);
        }

        public bool Initialize(XmlElement element)
        {
            if (element.Name != "dayOfWeek" || !element.HasAttribute("d"))
                return false;

            var days = ReadDays(element);
            if (days == null)
                return false;

            // A duplicate number just checks the same box again.
            foreach (var day in days)
                dayBoxes[(int)day].Checked = true;
            return true;
        }

        public XmlElement GetXml()
        {
            var days = new List<string>();
            // Days are written in ascending number order whatever order they were loaded in, so
            // d="5,1" is saved as "1,5".
            for (int day = 0; day < dayBoxes.Length; day++)
            {
                if (dayBoxes[day].Checked)
                    days.Add(day.ToString());
            }

            XmlElement element = Utilities.CreateXml("dayOfWeek");
            element.SetAttribute("d", string.Join(",", days));
            return element;
        }

        /// <summary>
        /// Returns null for a missing or invalid "d". For example, d="1,5" gives "Day of the week is
        /// Monday or Friday".
        /// </summary>
        public static string Describe(XmlElement element)
        {
            var days = ReadDays(element);
            if (days == null)
                return null;

            // Days keep their stored order and any duplicates; d="1,3,5" gives "Day of the week is
            // Monday, Wednesday or Friday" and d="0" gives "Day of the week is Sunday".
            string text = days[days.Count - 1].ToString();
            if (days.Count > 1)
                text = string.Join(", ", days.GetRange(0, days.Count - 1)) + " or " + text;
            return "Day of the week is " + text;
        }

        /// <summary>
        /// "d" holds the DayOfWeek numbers, comma-separated; null when one is not a day.
        /// </summary>
        private static List<DayOfWeek> ReadDays(XmlElement element)
        {
            var days = new List<DayOfWeek>();
            // Split always yields at least one part, so a non-null result is never empty; an empty
            // or missing "d" yields one empty part that fails to parse and gives null.
            foreach (string part in element.GetAttribute("d").Split(','))
            {
                int day;
                if (!int.TryParse(part, out day) || day < 0 || day > 6)
                    return null;
                days.Add((DayOfWeek)day);
            }

            return days;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without this check OK could save d="", which ReadDays rejects on the next load.
            if (Array.TrueForAll(dayBoxes, box => !box.Checked))
            {
                validator.ShowErrorMessage(cbMonday, "At least one day must be selected.");
                return;
            }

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
        private KryptonCheckBox cbMonday;
        private KryptonCheckBox cbTuesday;
        private KryptonCheckBox cbWednesday;
        private KryptonCheckBox cbThursday;
        private KryptonCheckBox cbFriday;
        private KryptonCheckBox cbSaturday;
        private KryptonCheckBox cbSunday;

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
            this.cbMonday = new KryptonCheckBox();
            this.cbTuesday = new KryptonCheckBox();
            this.cbWednesday = new KryptonCheckBox();
            this.cbThursday = new KryptonCheckBox();
            this.cbFriday = new KryptonCheckBox();
            this.cbSaturday = new KryptonCheckBox();
            this.cbSunday = new KryptonCheckBox();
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
            this.kryptonGroupBox2.Controls.Add(this.cbMonday);
            this.kryptonGroupBox2.Controls.Add(this.cbTuesday);
            this.kryptonGroupBox2.Controls.Add(this.cbWednesday);
            this.kryptonGroupBox2.Controls.Add(this.cbThursday);
            this.kryptonGroupBox2.Controls.Add(this.cbFriday);
            this.kryptonGroupBox2.Controls.Add(this.cbSaturday);
            this.kryptonGroupBox2.Controls.Add(this.cbSunday);
            this.kryptonGroupBox2.Location = new Point(4, 4);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Size = new Size(422, 85);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.TabStop = false;
            this.kryptonGroupBox2.Text = "Settings";
            // 
            // cbMonday
            // 
            this.cbMonday.Location = new Point(6, 22);
            this.cbMonday.Text = "Monday";
            this.cbMonday.Name = "cbMonday";
            this.cbMonday.TabIndex = 0;
            // 
            // cbTuesday
            // 
            this.cbTuesday.Location = new Point(106, 22);
            this.cbTuesday.Text = "Tuesday";
            this.cbTuesday.Name = "cbTuesday";
            this.cbTuesday.TabIndex = 1;
            // 
            // cbWednesday
            // 
            this.cbWednesday.Location = new Point(206, 22);
            this.cbWednesday.Text = "Wednesday";
            this.cbWednesday.Name = "cbWednesday";
            this.cbWednesday.TabIndex = 2;
            // 
            // cbThursday
            // 
            this.cbThursday.Location = new Point(306, 22);
            this.cbThursday.Text = "Thursday";
            this.cbThursday.Name = "cbThursday";
            this.cbThursday.TabIndex = 3;
            // 
            // cbFriday
            // 
            this.cbFriday.Location = new Point(6, 48);
            this.cbFriday.Text = "Friday";
            this.cbFriday.Name = "cbFriday";
            this.cbFriday.TabIndex = 4;
            // 
            // cbSaturday
            // 
            this.cbSaturday.Location = new Point(106, 48);
            this.cbSaturday.Text = "Saturday";
            this.cbSaturday.Name = "cbSaturday";
            this.cbSaturday.TabIndex = 5;
            // 
            // cbSunday
            // 
            this.cbSunday.Location = new Point(206, 48);
            this.cbSunday.Text = "Sunday";
            this.cbSunday.Name = "cbSunday";
            this.cbSunday.TabIndex = 6;
            // 
            // DayOfWeekCondition
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 126);
            this.Controls.Add(this.kryptonPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DayOfWeekCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Day of the Week";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonGroupBox2.ResumeLayout(false);
            this.kryptonGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
