/*
 * A plain text item in a presentation. It has no policy element and only takes part in filtering.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    using System;

    public class Text : IElement
    {
        private string _value;

        public Text(string str)
        {
            this._value = str;
        }

        public override bool ContainsSubString(string filterText)
        {
            // Case-insensitive search anywhere in the text, and an empty filter matches.
            if (!(-1).Equals(this._value.IndexOf(filterText, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        public string Value
        {
            get
            {
                return this._value;
            }
        }
    }
}
