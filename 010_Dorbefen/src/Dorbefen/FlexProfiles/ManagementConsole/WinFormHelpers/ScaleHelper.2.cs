/*
 * Keeps running width and height scale factors and applies them to integer pixel values only when
 * either factor differs noticeably from 1. Each Update multiplies into the totals, and each scaled
 * result is truncated to int.
 */
using System;
using System.Drawing;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    public class ScaleHelper
    {
        private float widthFactor = 1f, heightFactor = 1f;
     
        public bool NeedsScaling
        {
            get { return !NearlyEqual(this.widthFactor, 1f, 0.0001f) || !NearlyEqual(this.heightFactor, 1f, 0.0001f); }
        }
     
        /// <summary>
        /// Factors compound rather than replace: Update(1.25, 1.25) followed by Update(1.2, 1.2)
        /// leaves both factors at 1.5.
        /// </summary>
        public void Update(SizeF factor)
        {
            this.widthFactor  *= factor.Width;
            this.heightFactor *= factor.Height;
        }
        
        /// <summary>
        /// Applies the height factor twice, so a height of 100 with heightFactor 1.5 becomes
        /// (int)225.0, which is 225.
        /// </summary>
        public int ScaleHeight(int h)
        {
            if (this.NeedsScaling)
                return (int)(h * this.heightFactor * this.heightFactor);
            else
                return h;
        }
        
        /// <summary>
        /// Applies the width factor once, so 100 at 1.5 gives 150, while ScaleWidth would give 225.
        /// </summary>
        public int ScaleHorizontal(int w)
        {
            if (this.NeedsScaling)
                return (int)(w * this.widthFactor);
            else
                return w;
        }
         
        public int ScaleWidth(int w)
        {
            if (this.NeedsScaling)
                return (int)(w * this.widthFactor * this.widthFactor);
            else
                return w;
        }

        /// <summary>
        /// For nonzero unequal values, compares the difference relative to the sum of magnitudes.
        /// For example, 1.00005 against 1 gives 0.00005 / 2.00005 ≈ 0.000025, which is below
        /// 0.0001, so the values count as equal.
        /// </summary>
        private static bool NearlyEqual(float a, float b, float epsilon)
        {
            try
            {
                float absA = Math.Abs(a);
                float absB = Math.Abs(b);
                float diff = Math.Abs(a - b);

                if (a == b)
                    return true;
                else if (a == 0 || b == 0 || diff < float.MinValue)
                    return diff < (epsilon * float.MinValue);
                else 
                    return diff / (absA + absB) < epsilon;
            }
            catch
            {
                return false;
            }
        }
    }
}
