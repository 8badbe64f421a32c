using System;
using System.Runtime.Serialization;

namespace Renvivan.DEM.Changelog
{
    /// <summary>
    /// Exception class for the Changelog classes.
    /// </summary>
    [Serializable]
    public class ChangelogException : Exception, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Constructor that doesn't take a message.
        /// </summary>
        public ChangelogException() : base()
        {
        }

        /// <summary>
        /// Constructor that takes just a message.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public ChangelogException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and inner exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public ChangelogException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
