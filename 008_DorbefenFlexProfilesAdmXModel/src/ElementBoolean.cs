using System;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents the  "boolean" value type for a policy element.
    /// </summary>
    public class ElementBoolean : IElement
    {
        /// <summary>
        /// Each of these stays null when its child element is absent, so callers must check before
        /// use.
        /// </summary>
        Value _trueValue;
        Value _falseValue;
        ValueList _trueList;
        ValueList _falseList;

        public ElementBoolean(XmlNode node)
            : base (node)
        {
            // We don't care about <annotation> or <seeAlso> tags.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "trueValue":
                        _trueValue = new Value(child);
                        break;
                    case "falseValue":
                        _falseValue = new Value(child);
                        break;
                    case "trueList":
                        _trueList = new ValueList(child);
                        break;
                    case "falseList":
                        _falseList = new ValueList(child);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Type enumerator value
        /// </summary>
        public override ElementType Type
        {
            get
            {
                return ElementType.ElementType_Boolean;
            }
        }

        /// <summary>
        /// Either the true (non-zero) value
        /// </summary>
        public Value TrueValue 
        { 
            get
            {   
                return _trueValue;
            }
        }
        /// <summary>
        /// The falseValue (zero value)
        /// </summary>
        public Value FalseValue
        {
            get
            { 
                    return _falseValue;
            } 
        }

        public ValueList TrueList
        {
            get { return _trueList; }
        }

        public ValueList FalseList
        {
            get { return _falseList; }
        }
    }
}
