/*
 * Applies one process-wide auto-scale mode to forms and reports forms that lack the expected 6x13
 * scaling base. Configure sets that base, Initialize checks it and applies the mode, and Assert
 * reports containers that never went through Initialize. The mode is Font unless the command line
 * contains /NoScale or -NoScale, in which case it is None.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    internal class DPIHelper
    {
        private readonly AutoScaleMode autoScaleMode;

        /// <summary>
        /// The holder class with an explicit static constructor creates the single instance lazily,
        /// on first use of Nested.instance in Initialize.
        /// </summary>
        private class Nested
        {
            static Nested()
            {
            }

            internal static readonly DPIHelper instance = new DPIHelper();
        }

        private DPIHelper()
        {
            autoScaleMode = AutoScaleMode.Font;
            // Matching ignores case but needs the whole argument, so "/noscale" matches and
            // "/NoScale=1" does not.
            string[] cmdLineParams = Environment.GetCommandLineArgs();
            foreach (string param in cmdLineParams)
            {
                if ("/NoScale".Equals(param, StringComparison.OrdinalIgnoreCase) ||
                    "-NoScale".Equals(param, StringComparison.OrdinalIgnoreCase))
                {
                    autoScaleMode = AutoScaleMode.None;
                    break;
                }
            }
        }

        public static void Configure(
            ContainerControl container)
        {
            container.AutoScaleDimensions = new SizeF(6F, 13F);
        }

        public static void Initialize(
            ContainerControl container)
        {
            // This only warns. The mode is applied even when the dimensions differ.
            if (container.AutoScaleDimensions != new SizeF(6F, 13F))
            {
                MessageBox.Show("AutoScaleDimensions missing", container.Name);
            }

            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }

        public static void Assert(
            ContainerControl container)
        {
            // Font and None are the only values Initialize can assign.
            if (container.AutoScaleMode != AutoScaleMode.Font && container.AutoScaleMode != AutoScaleMode.None)
            {
                MessageBox.Show("DPIHelper.Initialize missing", container.Name);
            }
        }
    }
}
