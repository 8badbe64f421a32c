/*
 * Reads settings out of XML documents chosen per property. XmlSettingAttribute marks a settings
 * property with an XPath expression and the name of a locator type.
 * XmlSettingsProvider.GetPropertyValue creates that locator and asks it for an XmlReader for the
 * property's application or user scope. It then loads the XML into an XPathDocument and evaluates
 * the expression. The compiled expression's result type and the IsMultiValue flag decide whether
 * the property gets one string, one scalar XPath value, or a list or dictionary filled from many
 * nodes. Anything not found yields the property's default value unless the attribute marks it
 * required.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Xml.XPath;


namespace System.Configuration
{
    /// <summary>
    /// Declares where a settings property's value sits in XML: an XPath expression plus the name of
    /// a type implementing IXmlSettingsLocator that supplies the document. At most one may be
    /// applied to a property. XmlSettingsProvider.GetPropertyValue reads its flags.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class XmlSettingAttribute : Attribute
    {
        /// <summary>
        /// Passed to Type.GetType when the provider builds the locator. Without assembly
        /// qualification, Type.GetType searches only the calling assembly and mscorlib.
        /// </summary>
        private readonly string locatorTypeName;

        private readonly string xpath;



        /// <summary>
        /// When true, the property type is instantiated and filled as an IList or IDictionary
        /// instead of receiving a single value.
        /// </summary>
        public bool IsMultiValue { get; set; }



        /// <summary>
        /// When true, an empty result throws ConfigurationErrorsException instead of falling back
        /// to the default value.
        /// </summary>
        public bool IsRequired { get; set; }



        public string LocatorTypeName
        {
            get
            {
                return this.locatorTypeName;
            }
        }



        /// <summary>
        /// When true, string results are trimmed with String.Trim before being stored or returned.
        /// </summary>
        public bool TrimWhiteSpaces { get; set; }



        /// <summary>
        /// A null or empty XPath makes the provider return the property's default value without
        /// creating a locator.
        /// </summary>
        public string XPath
        {
            get
            {
                return this.xpath;
            }
        }


        public XmlSettingAttribute(string locatorTypeName, string xpath)
        {
            this.locatorTypeName = locatorTypeName;
            this.xpath = xpath;
        }


        /// <summary>
        /// Stores the type's AssemblyQualifiedName; a null type leaves LocatorTypeName null.
        /// </summary>
        public XmlSettingAttribute(Type locatorType, string xpath)
        {
            if (locatorType != null)
            {
                this.locatorTypeName = locatorType.AssemblyQualifiedName;
            }
            this.xpath = xpath;
        }
    }



    public class XmlSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        private string applicationName;



        public override string ApplicationName
        {
            get
            {
                return this.applicationName;
            }
            set
            {
                this.applicationName = value;
            }
        }



        public XmlSettingsProvider()
        {
        }


        /// <summary>
        /// Returns a string, a scalar from XPath evaluation (bool, double or string), or a filled
        /// collection instance; nothing is converted to property.PropertyType here. Both scope
        /// checks run first, so a property with zero or two scope attributes fails before any XML
        /// is read.
        /// </summary>
        public object GetPropertyValue(SettingsProperty property)
        {
            XmlSettingScope xmlSettingScope = XmlSettingScope.Undefined;
            ApplicationScopedSettingAttribute applicationScopedSettingAttribute;
            if (XmlSettingsProvider.HasAttribute<ApplicationScopedSettingAttribute>(property, out applicationScopedSettingAttribute))
            {
                xmlSettingScope = XmlSettingScope.Application;
            }
            UserScopedSettingAttribute userScopedSettingAttribute;
            if (XmlSettingsProvider.HasAttribute<UserScopedSettingAttribute>(property, out userScopedSettingAttribute))
            {
                xmlSettingScope = XmlSettingScope.User;
            }
            if (applicationScopedSettingAttribute == null && userScopedSettingAttribute == null)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} does not have either an ApplicationScopedSettingAttribute or UserScopedSettingAttribute.", property.Name));
            }
            if (applicationScopedSettingAttribute != null && userScopedSettingAttribute != null)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} has both an ApplicationScopedSettingAttribute and a UserScopedSettingAttribute.", property.Name));
            }
            XmlSettingAttribute xmlSettingAttribute;
            if (xmlSettingScope != XmlSettingScope.Undefined && XmlSettingsProvider.HasAttribute<XmlSettingAttribute>(property, out xmlSettingAttribute) && !string.IsNullOrEmpty(xmlSettingAttribute.XPath))
            {
                // Type.GetType returns null for a name it cannot resolve, and
                // Activator.CreateInstance then throws ArgumentNullException. A resolved type that
                // does not implement IXmlSettingsLocator gives null from the cast, and the default
                // value is returned. A new locator is created for every property read.
                IXmlSettingsLocator xmlSettingsLocator = Activator.CreateInstance(Type.GetType(xmlSettingAttribute.LocatorTypeName)) as IXmlSettingsLocator;
                if (xmlSettingsLocator != null)
                {
                    // The locator chooses the document by scope. A null reader leads to the
                    // default value, and the reader is disposed when the using block ends.
                    using (XmlReader xmlReader = xmlSettingsLocator.Read(xmlSettingScope))
                    {
                        if (xmlReader != null)
                        {
                            // The whole document is loaded into a read-only XPathDocument before
                            // the expression is compiled. The compiled expression's ReturnType
                            // then selects the branch.
                            XPathDocument xpathDocument = new XPathDocument(xmlReader);
                            XPathNavigator xpathNavigator = xpathDocument.CreateNavigator();
                            XPathExpression xpathExpression = xpathNavigator.Compile(xmlSettingAttribute.XPath);
                            if (xmlSettingAttribute.IsMultiValue)
                            {
                                // The property type needs a public parameterless constructor. A
                                // type that is neither IList nor IDictionary is returned empty, as
                                // constructed, and IsRequired is not checked for it.
                                object obj = Activator.CreateInstance(property.PropertyType);
                                IList list = obj as IList;
                                if (list != null)
                                {
                                    if (xpathExpression.ReturnType == XPathResultType.NodeSet)
                                    {
                                        // Each matched node adds its text as a string, in document
                                        // order. Example: XPath "/cfg/server" over two server
                                        // elements with text " a " and "b" gives [" a ", "b"], or
                                        // ["a", "b"] with TrimWhiteSpaces.
                                        foreach (object obj2 in (XPathNodeIterator)xpathNavigator.Evaluate(xpathExpression))
                                        {
                                            XPathNavigator xpathNavigator2 = (XPathNavigator)obj2;
                                            string text = xmlSettingAttribute.TrimWhiteSpaces ? xpathNavigator2.Value.Trim() : xpathNavigator2.Value;
                                            list.Add(text);
                                        }
                                    }
                                    // A scalar expression adds exactly one item. Example:
                                    // "count(/cfg/server)" over two elements adds the double 2.
                                    // Non-empty strings may be trimmed, while empty strings and
                                    // non-string results are added unchanged. Other ReturnType
                                    // values, such as Any, add nothing.
                                    if (xpathExpression.ReturnType == XPathResultType.Boolean || xpathExpression.ReturnType == XPathResultType.Number || xpathExpression.ReturnType == XPathResultType.String)
                                    {
                                        object obj3 = xpathNavigator.Evaluate(xpathExpression);
                                        string text2 = obj3 as string;
                                        if (string.IsNullOrEmpty(text2))
                                        {
                                            list.Add(obj3);
                                        }
                                        else
                                        {
                                            list.Add(xmlSettingAttribute.TrimWhiteSpaces ? text2.Trim() : text2);
                                        }
                                    }
                                    // An unmatched node set also reaches this check, so a required
                                    // setting with an empty list throws.
                                    if (xmlSettingAttribute.IsRequired && list.Count == 0)
                                    {
                                        throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name), xmlReader);
                                    }
                                }
                                else
                                {
                                    IDictionary dictionary = obj as IDictionary;
                                    if (dictionary != null)
                                    {
                                        if (xpathExpression.ReturnType == XPathResultType.NodeSet)
                                        {
                                            foreach (object obj4 in (XPathNodeIterator)xpathNavigator.Evaluate(xpathExpression))
                                            {
                                                XPathNavigator xpathNavigator3 = (XPathNavigator)obj4;
                                                string text3 = xmlSettingAttribute.TrimWhiteSpaces ? xpathNavigator3.Value.Trim() : xpathNavigator3.Value;
                                                string text4 = null;
                                                // The locator's MoveTo decides where each entry's
                                                // value comes from. If it moves the navigator and
                                                // returns true, the navigator's new text becomes the
                                                // value; otherwise the value is null. The key is the
                                                // node's own text, read before the move.
                                                if (xmlSettingsLocator.MoveTo(xpathNavigator3))
                                                {
                                                    text4 = (xmlSettingAttribute.TrimWhiteSpaces ? xpathNavigator3.Value.Trim() : xpathNavigator3.Value);
                                                }
                                                // Keys come from node text, so two nodes with the
                                                // same text produce a duplicate key, which a
                                                // standard IDictionary rejects with
                                                // ArgumentException from Add.
                                                dictionary.Add(text3, text4);
                                            }
                                        }
                                        // A scalar result becomes a single key with a null value.
                                        if (xpathExpression.ReturnType == XPathResultType.Boolean || xpathExpression.ReturnType == XPathResultType.Number || xpathExpression.ReturnType == XPathResultType.String)
                                        {
                                            object obj5 = xpathNavigator.Evaluate(xpathExpression);
                                            string text5 = obj5 as string;
                                            if (string.IsNullOrEmpty(text5))
                                            {
                                                dictionary.Add(obj5, null);
                                            }
                                            else
                                            {
                                                dictionary.Add(xmlSettingAttribute.TrimWhiteSpaces ? text5.Trim() : text5, null);
                                            }
                                        }
                                        if (xmlSettingAttribute.IsRequired && dictionary.Count == 0)
                                        {
                                            throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name), xmlReader);
                                        }
                                    }
                                }
                                return obj;
                            }
                            // For a single value, the first matching node's text is returned and
                            // any further nodes are ignored. With no match, a required setting
                            // throws. Otherwise the scalar test below fails for a node set, and
                            // the default value is returned.
                            if (xpathExpression.ReturnType == XPathResultType.NodeSet)
                            {
                                foreach (object obj6 in (XPathNodeIterator)xpathNavigator.Evaluate(xpathExpression))
                                {
                                    XPathNavigator xpathNavigator4 = (XPathNavigator)obj6;
                                    return xmlSettingAttribute.TrimWhiteSpaces ? xpathNavigator4.Value.Trim() : xpathNavigator4.Value;
                                }
                                if (xmlSettingAttribute.IsRequired)
                                {
                                    throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name), xmlReader);
                                }
                            }
                            // Scalar results are returned directly. Example: "string(/cfg/host)"
                            // on a document without host evaluates to an empty string, which is
                            // returned as "" rather than the default. "boolean(/cfg/host)" returns
                            // a boxed false.
                            if (xpathExpression.ReturnType == XPathResultType.Boolean || xpathExpression.ReturnType == XPathResultType.Number || xpathExpression.ReturnType == XPathResultType.String)
                            {
                                object obj7 = xpathNavigator.Evaluate(xpathExpression);
                                if (xmlSettingAttribute.IsRequired && obj7 == null)
                                {
                                    throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name), xmlReader);
                                }
                                string text6 = obj7 as string;
                                if (string.IsNullOrEmpty(text6))
                                {
                                    return obj7;
                                }
                                return xmlSettingAttribute.TrimWhiteSpaces ? text6.Trim() : text6;
                            }
                        }
                    }
                }
            }
            // Reached when there is no XmlSettingAttribute or XPath, no locator, no reader, an
            // unmatched optional node set, or a ReturnType outside the handled kinds.
            return property.DefaultValue;
        }


        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection settingsPropertyValueCollection = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue settingsPropertyValue = new SettingsPropertyValue(property);
                // Values start clean; SetPropertyValues forwards only dirty values.
                settingsPropertyValue.IsDirty = false;
                settingsPropertyValue.PropertyValue = this.GetPropertyValue(property);
                settingsPropertyValueCollection.Add(settingsPropertyValue);
            }
            return settingsPropertyValueCollection;
        }


        /// <summary>
        /// Finds the attribute of type T in the property's attribute table. No entry, a null Value,
        /// or an ArgumentOutOfRangeException from the lookup yields false with attribute left at
        /// default(T).
        /// </summary>
        private static bool HasAttribute<T>(SettingsProperty property, out T attribute) where T : Attribute
        {
            attribute = default(T);
            try
            {
                DictionaryEntry dictionaryEntry = property.Attributes.SingleOrDefault((DictionaryEntry de) => de.Value is T);
                if (dictionaryEntry.Value != null)
                {
                    attribute = (T)((object)dictionaryEntry.Value);
                    return true;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            return false;
        }


        public virtual void Initialize()
        {
        }


        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            if (string.IsNullOrEmpty(name))
            {
                // ProviderBase.Initialize rejects a null or empty name, so the class name is used
                // instead.
                name = "XmlSettingsProvider";
            }
            base.Initialize(name, config);
        }


        public void SetPropertyValue(SettingsPropertyValue value)
        {
            throw new NotImplementedException();
        }


        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            foreach (SettingsPropertyValue settingsPropertyValue in collection)
            {
                if (settingsPropertyValue.IsDirty)
                {
                    this.SetPropertyValue(settingsPropertyValue);
                }
            }
        }


        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            throw new NotImplementedException();
        }


        public void Reset(SettingsContext context)
        {
            throw new NotImplementedException();
        }


        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            throw new NotImplementedException();
        }
    }
}
