using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// Helper class to disable any auto-scaling. TPM & HelpDesk tool UX looks best with uniform font size, can be different font but has to have the same scale factor. The application is written making use of this.
    /// Approach: 1. Auto-scaling is disabled programmatically on each form before it scales. 2. 'AutoScaleMode.None' is set to each dialog in the designer screen to bypass any auto-scaling done when the app is run on admin PC.
    /// Note: Disabling auto-scaling using '/NoScale', hack to phase out
    /// Reference: https://riptutorial.com/winforms/example/32095/prevent-automatic-ui-scaling-on-high-dpi-displays 
    /// </summary>
    internal class DPIHelper
    {
        /// <summary>
        /// Font scaling is the default; only a /NoScale or -NoScale argument switches it to None.
        /// </summary>
        private readonly AutoScaleMode autoScaleMode = AutoScaleMode.Font;

        private DPIHelper()
        {
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            foreach (string arg in commandLineArgs)
            {
                // Case-insensitive, so "/noscale" also matches.
                if (string.Compare(arg, "/NoScale", true) == 0 || // Windows style
                    string.Compare(arg, "-NoScale", true) == 0)   // Unix style
                {
                    this.autoScaleMode = AutoScaleMode.None;
#pragma warning disable 0162
                    return;
#pragma warning restore 0162
                }
            }
            return;
        }

        /// <summary>
        /// Call it before each WinForm is loaded (on 'Load' event).
        /// </summary>
        /// <param name="container"></param>
        public static void Configure(ContainerControl container)
        {
            // 6x13 are the expected design dimensions; Initialize warns when a form has any other
            // value.
            container.AutoScaleDimensions = new SizeF(6f, 13f);
        }

        /// <summary>
        /// Call it after InitializeComponent in the class constructor.
        /// </summary>
        /// <param name="container"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DotNotCatchGeneralExceptionTypes")]
        public static void Initialize(ContainerControl container)
        {
            if (container.AutoScaleDimensions != new SizeF(6f, 13f))
                MessageBox.Show("AutoScaleDimensions missing", container.Name);
            // Uses one process-wide instance, so the command line is parsed only once.
            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }

        /// <summary>
        /// Call this (or let us know) if any form doesn't disable auto-scaling, like dynamically loaded UserControls.
        /// </summary>
        /// <param name="container"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DotNotCatchGeneralExceptionTypes")]
        public static void Assert(ContainerControl container)
        {
            // Warns when a container uses a mode that Initialize never assigns, such as Dpi or
            // Inherit.
            if (container.AutoScaleMode != AutoScaleMode.Font && container.AutoScaleMode != AutoScaleMode.None)
                MessageBox.Show("DPIHelper.Initialize missing", container.Name);
        }

        private class Nested
        {
            /// <summary>
            /// The explicit static constructor keeps the instance from being created before Nested
            /// is first used.
            /// </summary>
            static Nested() { }

            internal static readonly DPIHelper instance = new DPIHelper();
        }
    }
}
