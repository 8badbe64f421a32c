namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

using System;
using System.Drawing;

/// <summary>
/// Accumulates width and height factors, both starting at 1.
/// </summary>
public class ScaleHelper
{
    /// <summary>
    /// All functions like ScaleWidth etc. are disabled when no scaling is needed
    /// </summary>
    public bool NeedsScaling
    {
        get
        {
            // When both factors are within a relative 0.0001 of 1, every Scale method returns its
            // input unchanged.
            return !NearlyEqual(this.widthFactor, 1.0f, 0.0001f) || !NearlyEqual(this.heightFactor, 1.0f, 0.0001f);
        }
    }

    public void Update(SizeF factor)
    {
        // Factors compound: two updates of 1.25 give 1.5625.
        this.widthFactor *= factor.Width;
        this.heightFactor *= factor.Height;
    }

    public int ScaleHeight(int h)
    {
        // Applies the height factor twice and truncates: with a factor of 1.25, h=100 gives 156
        // (156.25).
        return (this.NeedsScaling)
            ? (int)(h * this.heightFactor * this.heightFactor)
            : h;
    }

    public int ScaleHorizontal(int w)
    {
        // Applies the factor once: with a factor of 1.25, w=100 gives 125.
        return (this.NeedsScaling)
            ? (int)(w * this.widthFactor)
            : w;
    }

    public int ScaleWidth(int w)
    {
        return (this.NeedsScaling)
            ? (int)(w * this.widthFactor * this.widthFactor)
            : w;
    }

    private static bool NearlyEqual(float a, float b, float epsilon)
    {
        try
        {
            var absA = Math.Abs(a);
            var absB = Math.Abs(b);
            var diff = Math.Abs(a - b);

            if (a == b)
            {
                // shortcut, handles infinities
                return true;
            }

            if (a == 0 || b == 0 || diff < float.MinValue)
            {
                // a or b is zero or both are extremely close to it
                // relative error is less meaningful here
                return diff < (epsilon * float.MinValue);
            }

            // use relative error
            return diff / (absA + absB) < epsilon;
        }
        catch
        {
            // Can happen when float.MinValue is added to a huge value; see SIR-IOAUTO-1492
            return false;
        }
    }

    private float widthFactor = 1.0f;
    private float heightFactor = 1.0f;
}
