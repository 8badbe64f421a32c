/*
 * Sets up WinForms auto-scaling for containers in a fixed order: Configure stamps 6x13 scale
 * dimensions, Initialize checks that stamp and applies a scale mode read once from the command
 * line, and Assert warns when the mode is neither Font nor None. The mode lives in one lazily
 * created shared instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    class DPIHelper
    {
        readonly AutoScaleMode autoScaleMode;

        /// <summary>
        /// The empty static constructor keeps the instance from being built before Nested is first
        /// touched.
        /// </summary>
        class Nested
        {
            internal static readonly DPIHelper instance = new DPIHelper();

            static Nested()
            {
            }
        }

        DPIHelper()
        {
            autoScaleMode = AutoScaleMode.Font;
            // If we are testing for different font settings
            foreach(string arg in System.Environment.GetCommandLineArgs())
            {
                // The match ignores case, so "/noscale" or "-NOSCALE" also turns scaling off for
                // every container.
                if (((string.Compare(arg, "/NoScale", true) == 0) || (string.Compare(arg, "-NoScale", true) == 0)))
                {
                    autoScaleMode = AutoScaleMode.None;
                    break;
                }
            }
        }

        public static void Configure(ContainerControl container)
        {
            container.AutoScaleDimensions = new SizeF(6.0F, 13F);
        }

        public static void Initialize(ContainerControl container)
        {
            // Validate the Configure worked
            if (container.AutoScaleDimensions != new SizeF(6.0F, 13F))
            {
                MessageBox.Show("AutoScaleDimensions missing", container.Name);
            }
            // Using Nested Class makes this lazy-loaded and thread safe
            container.AutoScaleMode = Nested.instance.autoScaleMode;
        }
        public static void Assert(ContainerControl container) 
        {
            if(container.AutoScaleMode != AutoScaleMode.Font && container.AutoScaleMode != AutoScaleMode.None)
            {
                MessageBox.Show("DPIHelper.Initialize missing", container.Name);
            }
        }
    }
}
