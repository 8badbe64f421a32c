/*
 * A button that reports itself to accessibility clients as expanded or collapsed, according to its
 * Expanded property, through a custom accessible object.
 */
using System.Windows.Forms;

namespace Dorbefen.FlexProfiles.SelfSupport.Controls
{
    internal class AccessibleDropButton : Button
    {
        /// <summary>
        /// Only the accessible object reads this; code outside the class can only set it.
        /// </summary>
        public bool Expanded { private get; set; }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DropButtonAccessibleObject(this);
        }

        private class DropButtonAccessibleObject : ButtonBaseAccessibleObject
        {
            private AccessibleDropButton owner;

            public DropButtonAccessibleObject(AccessibleDropButton owner) 
                : base(owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Replaces the base state entirely, so clients see only Expanded or Collapsed.
            /// </summary>
            public override AccessibleStates State
            {
                get 
                {
                    return owner.Expanded ? AccessibleStates.Expanded : AccessibleStates.Collapsed;
                }
            }
        }
    }
}
