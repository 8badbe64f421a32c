using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// Provides general purpose methods primarily used to parse JSON data returned from 
    /// Marketplace REST services.
    /// </summary>
    internal class JsonReader : IDisposable
    {
        private XmlDictionaryReader reader = null;

        private XElement root;
        private XElement currentElement;
        private IEnumerator<XElement> itemEnumerator;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~JsonReader() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                itemEnumerator = null;
                currentElement = null;
                root = null;

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Constructor: Initializes a new instance of the <see cref="JsonReader"/>
        /// using the specified stream.
        /// </summary>
        /// <param name="stream">The stream object that holds or will hold JSON data.</param>
        public JsonReader(Stream stream)
        {
            // Max quotas lift the default limits on depth, string length and array size, so large
            // replies are not rejected while loading.
            reader = JsonReaderWriterFactory.CreateJsonReader(stream,
                XmlDictionaryReaderQuotas.Max);

            // The whole reply is loaded into memory. The JSON mapping gives each property a child
            // element named after it, with a type attribute such as array or object. Reads start
            // at the root object.
            currentElement = root = XElement.Load(reader, LoadOptions.SetLineInfo);
        }

        /// <summary>
        /// Returns the value of the named JSON string property in the current XML element.
        /// </summary>
        /// <param name="property">
        /// The name of the JSON string property in the current XML element.
        /// </param>
        /// <returns>String: The value of the named JSON string property.</returns>
        public string GetString(string property)
        {
            return currentElement.GetString(property);
        }

        /// <summary>
        /// Returns the value of the named JSON number property in the current XML element.
        /// </summary>
        /// <param name="property">
        /// The name of the JSON number property in the current XML element.
        /// </param>
        /// <returns>Long: The value of the named JSON number property.</returns>
        public long? GetLong(string property)
        {
            long retValue;
            return currentElement.GetLong(property, out retValue) ? (long?)retValue : null;
        }

        /// <summary>
        /// Changes the current XML element to the next item in the named JSON array property.
        /// </summary>
        /// <param name="arrayName">The property name of the JSON array.</param>
        /// <returns>
        /// Boolean: True if the current XML element has been changed to an item
        /// in the named JSON array property.
        /// </returns>
        public bool MoveToNextArrayElement(string arrayName)
        {
            // The array name is read only when no walk is in progress. Later calls continue the
            // same array until it runs out, so only one array can be walked at a time.
            if (itemEnumerator == null)
            {
                XElement arrayElement = null;
                // "." means the current element is itself the array.
                if (arrayName == ".")
                {
                    // Should we change the current element rather than let the enumerator
                    // select items that are child elements of the current element?
                    XAttribute arrayTypeAttribute = currentElement.Attribute("type");
                    if (arrayTypeAttribute != null && arrayTypeAttribute.Value == "array")
                    {
                        arrayElement = currentElement;
                    }
                }
                else
                {
                    // Does the current JSON object have the named array property child?
                    arrayElement = currentElement.XPathSelectElement(
                        string.Format("{0}[@type='array']", arrayName));
                }

                // A missing property, or one that is not an array, returns false without starting
                // a walk.
                if (arrayElement == null)
                {
                    return false;
                }

                // Get all the object items in the array.
                itemEnumerator =
                    arrayElement.XPathSelectElements("item[@type='object']").GetEnumerator();
            }

            if (itemEnumerator.MoveNext())
            {
                // Set the current XML element to the next item in the array...
                currentElement = itemEnumerator.Current;
                return true;
            }

            // There's no more items left in the current array...
            itemEnumerator = null;
            return false;
        }
    }
}
