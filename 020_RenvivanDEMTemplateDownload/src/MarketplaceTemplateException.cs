using System;
using System.Runtime.Serialization;

namespace Renvivan.DEM.TemplateDownload
{
    /// <summary>
    /// Marketplace template exception base class.
    /// </summary>
    [Serializable]
    public class MarketplaceTemplateException : MarketplaceException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarketplaceTemplateException"/> class.
        /// </summary>
        public MarketplaceTemplateException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketplaceTemplateException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        public MarketplaceTemplateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketplaceTemplateException"/> class
        /// with a specified error message and a reference to the inner exception that is the 
        /// cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a
        /// null reference if no inner exception is specified.
        /// </param>
        public MarketplaceTemplateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketplaceTemplateException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about
        /// the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about
        /// the source or destination.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="info"/> parameter is null.
        /// </exception>
        /// <exception cref="SerializationException">
        /// The class name is null or <see cref="Exception.HResult"/> is zero (0).
        /// </exception>
        protected MarketplaceTemplateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
