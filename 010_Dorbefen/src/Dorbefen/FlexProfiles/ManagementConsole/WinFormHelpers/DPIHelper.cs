namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The singleton reads the command line once. /NoScale or -NoScale, in any case, turns automatic
/// scaling off for every form initialized afterwards.
/// </summary>
internal class DPIHelper
{
    // we could derive DPI aware controls and do all this automatically, but the designer has problems with those :-(). 

    DPIHelper()
    {
        autoScaleMode = AutoScaleMode.Font;

        var commandLine = Environment.GetCommandLineArgs();
        foreach (var item in commandLine)
        {
            if (string.Compare(item, "/NoScale", true) == 0
                || string.Compare(item, "-NoScale", true) == 0)
            {
                autoScaleMode = AutoScaleMode.None;
                break;
            }
        }
    }

    // call that on every form:
    public static void Configure(ContainerControl container)
    {
        // Make sure the values are the same as we get during design time
        container.AutoScaleDimensions = new SizeF(6, 13);
    }


    public static void Initialize(ContainerControl container)
    {
        // Forms are expected to have called Configure first. If not, a message box warns, but the
        // mode is still applied.
        if (container.AutoScaleDimensions != new SizeF(6, 13))
        {
            MessageBox.Show("AutoScaleDimensions missing", container.Name);
        }

        container.AutoScaleMode = DPIHelper.Nested.instance.autoScaleMode;
    }

    public static void Assert(ContainerControl container)
    {
        // cannot assert None because AutoScaleMode can be changed in designer ;-(
        if (container.AutoScaleMode != AutoScaleMode.Font
            && container.AutoScaleMode != AutoScaleMode.None)
        {
            MessageBox.Show("DPIHelper.Initialize missing", container.Name);
        }
    }

    private class Nested
    {
        /// <summary>
        /// An explicit static constructor stops the type from being marked beforefieldinit, so the
        /// instance is created only on first access.
        /// </summary>
        static Nested()
        {
        }

        internal static readonly DPIHelper instance = new DPIHelper();
    }

    private readonly AutoScaleMode autoScaleMode;
}
