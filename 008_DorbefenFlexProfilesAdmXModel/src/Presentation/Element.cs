/*
 * Models presentation controls that point at policy elements through their refId attribute.
 * SetPolicyElement binds the control to its element later, and ContainsSubString lets a text
 * filter match the control's label. CheckBox accepts only an ElementBoolean and throws otherwise.
 */
using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model.Presentation
{
    public abstract class IElement
    {
        public string RefID;

        public abstract bool ContainsSubString(string filterText);
    }
    public abstract class Element : IElement
	{
		public abstract void SetPolicyElement(Dorbefen.FlexProfiles.AdmX.Model.IElement policyElement);

		public Element(XmlNode node)
		{
			// refId is required; without it this throws NullReferenceException.
			RefID = node.Attributes["refId"].InnerText;
		}
	}

	public class CheckBox : Element
	{
		bool _defaultChecked;
		string _text;

		ElementBoolean  _element;


		public CheckBox(XmlNode node) : base(node)
		{
			XmlAttribute defaultCheckedAttr = node.Attributes["defaultChecked"];
			if (defaultCheckedAttr != null)
			{
				_defaultChecked = Utility.ParseBoolValue(defaultCheckedAttr);
			}
			_text = node.InnerText;
		}
		
		public bool DefaultChecked
		{
			get { return _defaultChecked; }
		}
		public string Text
		{
			get { return _text; }
		}
		public ElementBoolean Element
		{
			get { return _element; }
		}

        public override void SetPolicyElement(Dorbefen.FlexProfiles.AdmX.Model.IElement policyElement)
		{
			_element = policyElement as ElementBoolean;
			if (_element == null)
			{
				throw new Exception(string.Format("Invalid policy element was assigned to CheckBox"));
			}
		}
        /// <summary>
        /// Ordinal, case-insensitive match on the label, so "allow" matches "Allow access".
        /// </summary>
        public override bool ContainsSubString(string filterText)
        {
            if (-1 != _text.IndexOf(filterText, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
    }
}
