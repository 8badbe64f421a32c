/*
 * Holds one configuration's change history in memory and converts it to and from a compact binary
 * form. The constructor loads the file if it exists, and LogChange adds an entry, trims the list
 * and writes the whole file again. Timestamps are stored as whole seconds from a fixed UTC epoch,
 * and user names are stored once each in a table that entries point to by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace Renvivan.DEM.Changelog
{
	class ChangelogFile
	{
		internal bool RemovedIntermediateEvents { get; private set; }

		readonly string fileName;

		internal readonly List<ChangelogEntryInternal> changes = new List<ChangelogEntryInternal>();

		internal ChangelogFile()
		{
		}

		/// <summary>
		/// Serialized timestamps are unsigned seconds counted from this instant.
		/// </summary>
		static DateTime Epoch = new DateTime(2018, 9, 1, 0, 0, 0, DateTimeKind.Utc);

		private const int EventCountMinimum = 2;

		private const int EventCountMaximum = 10000;

		internal ChangelogFile(string fileName)
		{
			this.fileName = fileName;
			if (File.Exists(fileName))
				Deserialize(File.ReadAllBytes(fileName));
		}

		internal void LogChange(Changelog.ChangeEvent changeEvent, int maxEventCount)
		{
			AddEvent(changeEvent, maxEventCount);

			// Zero means "no attributes to restore", which is why a failed read is also reset to
			// zero.
			FileAttributes attributes = (FileAttributes)0;

			if (File.Exists(fileName))
			{
				try
				{
					//logging might fail if the file is hidden
					attributes = File.GetAttributes(fileName);
					File.SetAttributes(fileName, FileAttributes.Normal);
				}
				catch
				{
					attributes = (FileAttributes)0;
				}
			}

			// This overwrites the file even when it is hidden or read-only, because the attributes
			// were reset to Normal first.
			File.WriteAllBytes(fileName, Serialize());

			if (attributes != (FileAttributes)0)
			{
				try
				{
					File.SetAttributes(fileName, attributes);
				}
				catch
				{
				}
			}
		}
		
		internal List<ChangelogEntry> GetChangelog()
		{
			List<ChangelogEntry> entries = new List<ChangelogEntry>(changes.Count);
			foreach (ChangelogEntryInternal entryInternal in changes)
			{
				entries.Add(new ChangelogEntry {Timestamp = entryInternal.Timestamp, UserName = entryInternal.UserName, Change = entryInternal.Change.ToString()});
			}
			return entries;
		}

		internal void AddEvent(Changelog.ChangeEvent changeEvent, int maxEventCount)
		{
			ChangelogEntryInternal event1 = new ChangelogEntryInternal
			{
				Timestamp = DateTime.UtcNow,
				UserName = WindowsIdentity.GetCurrent().Name,
				Change = changeEvent
			};
			changes.Add(event1);

			// The limit is clamped to 2..10000, which keeps the count within the ushort written by
			// Serialize.
			if (maxEventCount < EventCountMinimum)
				maxEventCount = EventCountMinimum;
			else if (maxEventCount > EventCountMaximum)
				maxEventCount = EventCountMaximum;

			while (changes.Count > maxEventCount)
			{
				// Removing index 1 keeps the oldest entry and drops the next oldest. For example,
				// with a limit of 3 and entries A,B,C,D, B is removed, which leaves A,C,D.
				changes.RemoveAt(1);
				RemovedIntermediateEvents = true;
			}
		}
		
		internal byte[] Serialize()
		{
			if (changes.Count == 0)
				throw new ChangelogException("No changes logged -- nothing to serialize");

			MemoryStream ms = new MemoryStream();
			using (BinaryWriter bw = new BinaryWriter(ms))
			{
				List<string> userNames = new List<string>();

				// The leading byte stores the removal flag as 0 or 1; Deserialize reads this same
				// byte as its version check.
				bw.Write((byte)(this.RemovedIntermediateEvents ? 1 : 0));
				bw.Write((ushort)changes.Count);
				foreach (ChangelogEntryInternal change in changes)
				{
					// Fractional seconds are truncated, so read-back times lose sub-second
					// precision.
					bw.Write((uint)(change.Timestamp - Epoch).TotalSeconds);

					// Each distinct name is written only once; entries store its position in the
					// table written after all entries.
					int userNameIndex = userNames.FindIndex(s => s == change.UserName);
					if (userNameIndex == -1)
					{
						userNames.Add(change.UserName);
						userNameIndex = userNames.Count - 1;
					}
					bw.Write((ushort)userNameIndex);

					bw.Write((byte)change.Change);
				}
				
				bw.Write((ushort)userNames.Count);
				foreach (string userName in userNames)
				{
					string userNameSafe = userName;
					// Names longer than 512 characters are cut and marked before encoding, so the
					// UTF-8 length fits the ushort prefix.
					if (userName.Length > 512)
					{
						userNameSafe = userName.Substring(0, 512) + " ... [TRUNCATED]";
					}
					byte[] bytes = Encoding.UTF8.GetBytes(userNameSafe);
					bw.Write((ushort)bytes.Length);
					bw.Write(bytes, 0, bytes.Length);
				}

				return ms.ToArray();
			}
		}

		internal void Deserialize(byte[] bytes)
		{
			try
			{
				RemovedIntermediateEvents = false;
				// The state is reset before parsing, so a failed read never mixes old and new
				// entries.
				changes.Clear();

				using (BinaryReader br = new BinaryReader(new MemoryStream(bytes)))
				{
					byte version = br.ReadByte();
					if (version <= 1)
						RemovedIntermediateEvents = version == 1;
					else
						throw new ChangelogException("Invalid version of changelog data");

					ushort numChanges = br.ReadUInt16();
					for (int i = 0; i < numChanges; i++)
					{
						ChangelogEntryInternal change = new ChangelogEntryInternal();
						change.Timestamp = Epoch.AddSeconds(br.ReadUInt32());
						change.UserNameIndex = br.ReadUInt16();
						change.Change = (Changelog.ChangeEvent)br.ReadByte();
						changes.Add(change);
					}

					// The same variable now holds the user-name count that follows the entries.
					numChanges = br.ReadUInt16();
					List<string> userNames = new List<string>(numChanges);
					for (int i = 0; i < numChanges; i++)
						userNames.Add(Encoding.UTF8.GetString(br.ReadBytes(br.ReadUInt16())));

					foreach (ChangelogEntryInternal change in changes)
					{
						// Every index is checked against the table, so malformed data raises
						// ChangelogException instead of an out-of-range error.
						if (change.UserNameIndex >= userNames.Count)
							throw new ChangelogException("Invalid user name index in changelog data");

						change.UserName = userNames[change.UserNameIndex];
						change.UserNameIndex = 0;
					}
				}
			}
			catch (EndOfStreamException e)
			{
				throw new ChangelogException("Unexpected EOF in changelog data", e);
			}
		}
	}
}
