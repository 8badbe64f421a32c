/*
 * Builds the three 16×16 checkbox images that the category tree indexes by position: 0 unchecked,
 * 1 checked and 2 mixed, each drawn with the system checkbox renderer.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    class CheckedImageList
    {
        public static ImageList Create()
        {
            ImageList list = new ImageList();

            CheckBoxState style = CheckBoxState.UncheckedNormal;

            for(int i = 0; i <= 2; ++i)
            {
                Bitmap bm = new Bitmap(16, 16);

                using(Graphics g = Graphics.FromImage((Image)bm))
                {
                    switch(i)
                    {
                        case 0: style = CheckBoxState.UncheckedNormal; break;
                        case 1: style = CheckBoxState.CheckedNormal; break;
                        case 2: style = CheckBoxState.MixedNormal; break;
                    }

                    // Draws the box 2 pixels in from the top-left corner of each bitmap.
                    CheckBoxRenderer.DrawCheckBox(g, new Point(2 /* Box_Left */, 2 /* Box_Top */), style);
                    g.Save();
                }

                // Images are added in loop order, so each image's index equals i, which is what
                // the tree's ImageIndex values rely on.
                list.Images.Add(bm);
            }

            return list;
        }
    }
}
