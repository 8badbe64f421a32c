/*
 * Parses registry value descriptions. Value holds one delete, decimal, longDecimal or string
 * choice. ValueItem groups the value children of one item element with its key and valueName.
 * ValueList collects the item children of a list element along with an optional default key.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public class ValueItem : List<Value>
    {
        private string _key;
        private string _valueName;

        /// <summary>
        /// key is optional and stays null when absent. valueName is required; without it this
        /// throws NullReferenceException. Only value children are read.
        /// </summary>
        public ValueItem(XmlNode node)
        {
            XmlAttribute attributeKey = node.Attributes["key"];
            if (attributeKey != null)
            {
                _key = attributeKey.InnerText;
            }

            _valueName = node.Attributes["valueName"].InnerText;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name != "value")
                    continue;

                this.Add(new Value(child));
            }
        }

        public string Key
        {
            get { return _key; }
        }
        public string ValueName
        {
            get { return _valueName; }
        }
    }

    public class Value
    {
        public enum Type
        {
            DeleteValue = 0,
            DecimalValue,
            LongDecimalValue,
            StringValue,
        }
        Type    _type;
        long    _value;
        string  _valueString;

        /// <summary>
        /// The last recognized child decides the value. With no recognized child the type stays
        /// DeleteValue, the enum's zero. decimal and longDecimal both go through long.Parse, which
        /// throws on text that is not a valid long.
        /// </summary>
        public Value(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "delete":
                        _type = Type.DeleteValue;
                        break;
                    case "decimal":
                        _type = Type.DecimalValue;
                        _value = long.Parse(child.Attributes["value"].InnerText);
                        break;
                    case "longDecimal":
                        _type = Type.LongDecimalValue;
                        _value = long.Parse(child.Attributes["value"].InnerText);
                        break;
                    case "string":
                        _type = Type.StringValue;
                        _valueString = child.InnerText;
                        break;
                }
            }
        }

        public Type ValueType
        {
            get { return _type; }
        }
        public long AsDecimal
        {
            get { return _value; }
        }
        public string AsString
        {
            get { return _valueString; }
        }
    };



    public class ValueList : List<ValueItem>
    {
        private string _defaultKey;

        /// <summary>
        /// defaultKey is optional and stays null when absent; only item children become entries, in
        /// document order.
        /// </summary>
        public ValueList(XmlNode node)
        {
            XmlAttribute attributeDefaultKey = node.Attributes["defaultKey"];
            if (attributeDefaultKey != null)
            {
                _defaultKey = attributeDefaultKey.InnerText;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name != "item")
                    continue;

                ValueItem item = new ValueItem(child);
                string itemKey = item.Key;

                this.Add(item);
            }
        }

        public string DefaultKey
        {
            get { return _defaultKey; }
        }
    }
}
