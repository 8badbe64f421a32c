/*
 * Gives every form that calls Initialize the same AutoScaleMode: Font by default, or None when the
 * program was started with /NoScale or -NoScale. The mode is decided once, by a single lazily
 * built instance. Initialize also warns if the form's AutoScaleDimensions is not 6x13, so it must
 * run after InitializeComponent. Assert warns when a form's mode shows that Initialize was not
 * applied.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class DPIHelper
    {
        private DPIHelper()
        {
            autoScaleMode = AutoScaleMode.Font;
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                // The comparison ignores case, so '/noscale' also matches, and the first match
                // ends the scan.
                if (String.Compare(arg, "/NoScale", true) == 0 || String.Compare(arg, "-NoScale", true) == 0)
                {
                    autoScaleMode = AutoScaleMode.None;
                    break;
                }
            }

        }

        public static void Configure(ContainerControl container)
        {
            container.AutoScaleDimensions = new SizeF(6F, 13F);
        }
        public static void Initialize(ContainerControl container)
        {
            if (container.AutoScaleDimensions != new System.Drawing.SizeF(6F, 13F))
                MessageBox.Show("AutoScaleDimensions missing", container.Name);
            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }

        public static void Assert(ContainerControl container)
        {
            if ((container.AutoScaleMode != AutoScaleMode.Font) && (container.AutoScaleMode != AutoScaleMode.None))
                MessageBox.Show("DPIHelper.Initialize missing", container.Name);
        }

        private readonly AutoScaleMode autoScaleMode;

        /// <summary>
        /// The instance is created on first use of Nested, so the command line is read once and the
        /// result is shared by all forms.
        /// </summary>
        private class Nested
        {
            static internal readonly DPIHelper instance = new DPIHelper();
        }
    }
}
