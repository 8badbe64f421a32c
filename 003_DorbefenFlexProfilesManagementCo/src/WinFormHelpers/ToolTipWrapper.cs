using System.Collections.Generic;
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers
{
    /// <summary>
    /// Tool tips that also show on disabled controls, which get no mouse messages of their own:
    /// the parent that the wrapper is installed on shows the tip of the control under the mouse.
    /// </summary>
    public class ToolTipWrapper
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, string> texts = new Dictionary<Control, string>();
        private Control shownFor;

        public ToolTipWrapper()
        {
        }

        public ToolTipWrapper(Control parent)
        {
            Install(parent);
        }

        public void Install(Control parent)
        {
            parent.MouseMove += (sender, e) =>
            {
                Control child = parent.GetChildAtPoint(e.Location, GetChildAtPointSkip.Invisible);
                string text;
                if (child != null && !child.Enabled && texts.TryGetValue(child, out text))
                {
                    if (shownFor != child)
                    {
                        shownFor = child;
                        toolTip.Show(text, parent, e.X, e.Y + 16);
                    }
                }
                else if (shownFor != null)
                {
                    shownFor = null;
                    toolTip.Hide(parent);
                }
            };
        }

        public void Set(Control control, string text)
        {
            texts[control] = text;
            toolTip.SetToolTip(control, text);
        }

        public void Clear(Control control)
        {
            texts.Remove(control);
            toolTip.SetToolTip(control, null);
        }
    }
}
