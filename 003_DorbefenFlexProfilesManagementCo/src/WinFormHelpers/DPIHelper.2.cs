/*
 * Applies one process-wide scaling setting to forms. Configure sets the 6x13 base dimensions.
 * Initialize checks those dimensions, then sets AutoScaleMode from a lazily created singleton.
 * Assert flags containers whose mode is neither Font nor None. A /NoScale or -NoScale argument
 * turns scaling off for every form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    class DPIHelper
    {
        private readonly AutoScaleMode autoScaleMode;

        private DPIHelper()
        {
            autoScaleMode = AutoScaleMode.Font;
            // The command line is scanned only once, when the singleton is created, including
            // element 0, and matching ignores case.
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            foreach (string arg in commandLineArgs)
            {
                if (String.Compare("/NoScale", arg, true) == 0 ||
                    String.Compare("-NoScale", arg, true) == 0)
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
            // Shows a warning box, but the scaling mode is still applied.
            if (container.AutoScaleDimensions != new SizeF(6F, 13F))
            {
                System.Windows.Forms.MessageBox.Show("AutoScaleDimensions missing", container.Name);
            }

            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }

        public static void Assert(ContainerControl container)
        {
            if (container.AutoScaleMode != AutoScaleMode.Font && container.AutoScaleMode != AutoScaleMode.None)
            {
                System.Windows.Forms.MessageBox.Show("DPIHelper.Initialize missing", container.Name);
            }
        }

        private class Nested
        {
            /// <summary>
            /// Created on the first access to instance, which happens in the first Initialize call.
            /// </summary>
            internal static readonly DPIHelper instance = new DPIHelper();

            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static Nested()
            {
            }
        }
    }
}
