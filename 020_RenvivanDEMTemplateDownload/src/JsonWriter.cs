using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.Serialization.Json;
using Renvivan.DEM.Changelog;

namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// Provides general purpose methods primarily used to serialize name-value pair properties
    /// into a JSON string.
    /// </summary>
    internal class JsonWriter : IDisposable
    {
        private MemoryStream ms = null;
        private XmlDictionaryWriter writer = null;

        private bool isClosed = false;
        private string serializedResult;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SkipCodeCoverage]
        ~JsonWriter() { Dispose(false); }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // If isClosed is set, ToString has already closed the writer.
                if (!isClosed && writer != null)
                {
                    writer.Close();
                    writer = null;
                }

                if (ms != null)
                {
                    ms.Dispose();
                    ms = null;
                }
            }
        }

        /// <summary>
        /// Constructor: Initializes a new instance of the <see cref="JsonWriter"/>
        /// using a memory stream.
        /// </summary>
        public JsonWriter()
        {
            ms = new MemoryStream();
            // The writer does not own the stream, so closing it leaves ms open for ToString to
            // read. ms is disposed separately.
            writer = JsonReaderWriterFactory.CreateJsonWriter(ms, Encoding.UTF8, false);
            // The JSON writer requires the root element to be named root, and the object type
            // makes the output a JSON object.
            writer.WriteStartElement("root");
            writer.WriteAttributeString("type", "object");
        }

        /// <summary>
        /// Adds a name-value pair property.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <param name="value">The property value.</param>
        public void Add(string property, string value)
        {
            if (isClosed)
            {
                throw new InvalidOperationException(
                    "Adding a property after ToString() has been called is not supported");
            }

            // Every value is written as a JSON string.
            writer.WriteElementString(property, value);
        }

        /// <summary>
        /// Flushes the name-value pair properties into a JSON string.
        /// </summary>
        /// <returns>
        /// String: The JSON string representation of all the properties.
        /// </returns>
        public override string ToString()
        {
            // The object is closed only on the first call and the text is cached, so repeated
            // calls return the same string.
            if (!isClosed)
            {
                writer.WriteEndElement();
                writer.Close();
                isClosed = true;

                serializedResult = Encoding.UTF8.GetString(ms.ToArray());
            }

            return serializedResult;
        }
    }
}
