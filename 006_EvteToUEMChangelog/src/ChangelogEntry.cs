/*
 * Timestamped change entries: a public form with the event as text, and an internal form that also
 * holds a user-name table index during deserialization.
 */
using System;

namespace Renvivan.DEM.Changelog
{
	public class ChangelogEntry
	{
		public DateTime Timestamp;
		public string UserName;
		public string Change;
	}

	internal class ChangelogEntryInternal
	{
		internal DateTime Timestamp;
		internal string UserName;
		internal int UserNameIndex;
		internal Changelog.ChangeEvent Change;
	}
}
