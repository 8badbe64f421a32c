using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            // This must run first because it loads BackgroundImage, which the drawing step below
            // writes into.
            this.InitializeComponent();
            DPIHelper.Initialize(this);
            this.AddVersionAndCopyrightInfo();
        }

        /// <summary>
        /// Adds version and copyright info to the form to be included
        /// in the image.  Doing this in code rather than in the designer
        /// to support displaying unicode characters.
        /// </summary>
        private void AddVersionAndCopyrightInfo()
        {
            // Graphics.FromImage targets the background image itself, so the drawn text stays part
            // of that image for the life of the form.
            using (Graphics graphicsImage = Graphics.FromImage(this.BackgroundImage))
            {
                // An alpha of 192 out of 255 makes the text white at about 75% opacity.
                using (Brush whiteBrush = new SolidBrush(Color.FromArgb(192, 255, 255, 255)))
                {
                    graphicsImage.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    // This sets the gamma correction for antialiased text, which accepts values
                    // from 0 to 12.
                    graphicsImage.TextContrast = 2;

                    // Draw the version
                    using (Font versionFont = new Font("Arial", 11, FontStyle.Bold, GraphicsUnit.Pixel))
                    {
                        // GenericTypographic drops the default padding, so the text starts exactly
                        // at the given point.
                        StringFormat format = StringFormat.GenericTypographic;
                        string versionText = Utilities.GetMarketVersion();
                        graphicsImage.DrawString(versionText, versionFont, whiteBrush, new PointF(33, 165), format);
                    }

                    // Draw the copyright text
                    using (Font regularTextFont = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        StringFormat format = StringFormat.GenericTypographic;

                        // don't change the copyright text without Legal Team Approval
                        string tradeMarkText = string.Format("Copyright © 2008" +
                            "-{0} Renvivan. All rights reserved. This product is protected by copyright and " +
                            "intellectual property laws in the United States and other countries as well as by " +
                            "international treaties. Renvivan products are covered by one or more patents listed at: " +
                            "https://www.vendor.example/patent-information/. " +
                            "Renvivan products are also covered by general and offering-specific legal terms, as well as the privacy and " +
                            "open-source software notices hosted on the Renvivan Legal Center at: " +
                            "https://www.vendor.example/legal-center/. " +
                            "Renvivan, the Renvivan Logo, Workspace ONE, and Horizon are registered trademarks of Renvivan in the United States and other jurisdictions. " +
                            "All other marks and names mentioned herein may be trademarks of their respective companies. " +
                            "“Renvivan” refers to Renvivan, LLC, Renvivan International Unlimited Company, and/or their subsidiaries.", 2026);

                        // The 390-pixel-wide rectangle makes the long text wrap, and any text
                        // below its 400-pixel height is clipped.
                        graphicsImage.DrawString(tradeMarkText, regularTextFont, whiteBrush,
                            new RectangleF(33, 188, 390, 400), format);
                    }
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The result is set to OK here because the designer gives this button
            // DialogResult.Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
