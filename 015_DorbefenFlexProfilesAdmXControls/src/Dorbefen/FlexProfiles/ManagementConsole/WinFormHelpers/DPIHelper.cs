/*
 * Chooses one AutoScaleMode for the whole process and applies it to WinForms containers. A lazily
 * created singleton reads the command line once. Configure sets the 6x13 base that Initialize
 * expects before it assigns the mode, and Assert warns when a container never received that mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    internal class DPIHelper
    {
        /// <summary>
        /// Font by default; None when the process was started with a NoScale switch.
        /// </summary>
        private readonly AutoScaleMode autoScaleMode;

        private DPIHelper()
        {
            this.autoScaleMode = AutoScaleMode.Font;

            foreach (string argument in Environment.GetCommandLineArgs())
            {
                // The match ignores case and accepts the slash or dash form, and the first match
                // ends the scan.
                if ((string.Compare(argument, "/NoScale", true) == 0) || (string.Compare(argument, "-NoScale", true) == 0))
                {
                    this.autoScaleMode = AutoScaleMode.None;
                    return;
                }
            }
        }

        public static void Configure(ContainerControl container)
        {
            container.AutoScaleDimensions = new SizeF(6f, 13f);
        }

        public static void Initialize(ContainerControl container)
        {
            if (container.AutoScaleDimensions != new SizeF(6f, 13f))
            {
                MessageBox.Show("AutoScaleDimensions missing", container.Name);
            }

            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }

        public static void Assert(ContainerControl container)
        {
            // Font and None are the only modes Initialize assigns, so any other value means
            // Initialize was not called on this container.
            if ((container.AutoScaleMode != AutoScaleMode.Font) && (container.AutoScaleMode != AutoScaleMode.None))
            {
                MessageBox.Show("DPIHelper.Initialize missing", container.Name);
            }
        }

        class Nested
        {
            /// <summary>
            /// Even an empty static constructor stops the type being marked beforefieldinit, so the
            /// instance is built on first access to Nested.instance.
            /// </summary>
            static Nested()
            { }

            internal static readonly DPIHelper instance = new DPIHelper();
        }
    }
}
