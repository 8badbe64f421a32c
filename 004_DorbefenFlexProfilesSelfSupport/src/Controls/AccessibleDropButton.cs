/*
 * Subclasses Button so that its accessibility object reports an Expanded or Collapsed state taken
 * from the Expanded flag, which lets assistive tools tell whether the drop part is open.
 */
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
    internal class AccessibleDropButton : System.Windows.Forms.Button
    {
        public bool Expanded { private get; set; }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DropButtonAccessibleObject(this);
        }

        private class DropButtonAccessibleObject : ButtonBaseAccessibleObject
        {
            private AccessibleDropButton owner;

            public DropButtonAccessibleObject(AccessibleDropButton owner) : base(owner)
            {
                this.owner = owner;
            }

            public override AccessibleStates State
            {
                // Only one of these two states is returned; the base button states are not
                // combined with it.
                get { return owner.Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed; }
            }
        }
    }
}
