/*
 * Defines the application's own exception type with the usual constructors, including the
 * protected one needed to deserialize it as a [Serializable] type.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    [Serializable]
    public class DorbefenException : Exception
    {
        public DorbefenException()
        {
        }

        public DorbefenException(string message)
            : base(message)
        {
        }

        public DorbefenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DorbefenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Formats the message with the current culture, then passes it and the inner exception to
        /// the base class.
        /// </summary>
        internal DorbefenException(Exception innerException, string format, params object[] args)
            : base(string.Format(CultureInfo.CurrentCulture, format, args), innerException)
        {
        }
    }
}
