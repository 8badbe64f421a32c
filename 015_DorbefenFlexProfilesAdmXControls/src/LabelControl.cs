/*
 * Renders a static text presentation element as a plain label in the panel supplied by
 * ControlBase. It stores no value, so it passes "None" as both reference ID and policy key, and it
 * always reports itself as not activated.
 */
using Dorbefen.FlexProfiles.AdmX.Model.Presentation;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    class LabelControl : ControlBase
    {
        Text _presentationElement;

        public LabelControl(System.Windows.Forms.Control.ControlCollection parent, Text presentationElement): base(parent, "None","None")
        {
            _presentationElement = presentationElement;


            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.AutoSize = true;
            label.Name = "labelNone";
            label.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label.TabIndex = 0;
            label.Text = presentationElement.Value;
            label.Visible = true;
            label.Size = new System.Drawing.Size(200, 100);
            // Without this, an '&' in the element's text would be taken as an access-key marker
            // instead of being shown.
            label.UseMnemonic = false;




            _panel.Controls.Add(label);
            _panel.ResumeLayout(false);
            _panel.PerformLayout();

        }

        public override bool ControlActivated
        {
            get
            {
                return false;
            }
        }
    }
}
