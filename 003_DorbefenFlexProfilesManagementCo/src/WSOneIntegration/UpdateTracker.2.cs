/*
 * Collects descriptions of unsaved edits in the order they are added and formats the most recent
 * ones into one message; Reset empties the list.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class UpdateTracker
    {
        private readonly List<string> updates = new List<string>();

        public bool HasUpdates => updates.Count > 0;

        public void AddUpdate(string itemName, string change)
        {
            // Each entry is the change followed by the item name; for example, AddUpdate("Silo A",
            // "Modified") stores "Modified Silo A".
            updates.Add($"{change} {itemName}");
        }

        public void Reset()
        {
            updates.Clear();
        }

        /// <summary>
        /// Returns null when nothing is tracked. With 12 entries and max 5, the header reads "There
        /// are 12 unsaved changes. The 5 most recent ones:", then a blank line, then entries 7 to
        /// 11, each ending in CRLF.
        /// </summary>
        public string GetTrackedUpdates(int max)
        {
            string text = null;
            if (HasUpdates)
            {
                int count = updates.Count;
                int start = 0;
                if (count > max)
                {
                    text = $"There are {count} unsaved changes. The {max} most recent ones:";
                    start = count - max;
                }
                else if (count == 1)
                {
                    text = "There is 1 unsaved change:";
                }
                else
                {
                    text = $"There are {count} unsaved changes:";
                }

                text += "\r\n\r\n";
                for (int i = start; i < count; i++)
                {
                    text += $"{updates[i]}\r\n";
                }
            }
            return text;
        }
    }
}
