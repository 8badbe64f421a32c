/*
 * Exception thrown when changelog data cannot be serialized or is malformed.
 */
using System;

namespace Renvivan.DEM.Changelog
{
	[Serializable]
	public class ChangelogException : Exception
	{
		public ChangelogException()
		{
		}

		public ChangelogException(string message) : base(message)
		{
		}

		public ChangelogException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
