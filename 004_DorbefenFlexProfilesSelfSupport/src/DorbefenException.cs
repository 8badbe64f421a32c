using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    /// <summary>
    /// Exceptions that are explicitly raised by the Flex+ Self-Support.
    /// </summary>
    [Serializable]
    public class DorbefenException : Exception
    {
        /// <summary>
        /// Construct a DorbefenException
        /// </summary>
        public DorbefenException()
        {
        }

        /// <summary>
        /// Construct a DorbefenException with a message
        /// </summary>
        /// <param name="message">Message</param>
        public DorbefenException(string message) : base(message)
        {
        }

        /// <summary>
        /// Construct a DorbefenException with a message and an inner (base) exception
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">Inner (base) exception</param>
        public DorbefenException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor - do not call explicitly!
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        protected DorbefenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Construct a DorbefenException with an inner (base) exception, a format string and optional format arguments
        /// </summary>
        /// <param name="innerException">Inner (base) exception</param>
        /// <param name="format">Format string</param>
        /// <param name="args">Optional format arguments</param>
        internal DorbefenException(Exception innerException, string format, params object[] args)
            : base(string.Format(CultureInfo.CurrentCulture, format, args), innerException)
        {
        }
    }
}
