/*
 * Collects change lines in the order they are added and renders the newest of them as a text
 * summary. Reset clears the list so tracking starts over.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.WSOneIntegration
{
    public class UpdateTracker
    {
        private readonly List<string> updates =
            new List<string>();

        public bool HasUpdates => updates.Count > 0;

        public void AddUpdate(
            string itemName,
            string change)
        {
            // Each entry is the change followed by the item name, so AddUpdate("Foo", "Added")
            // stores "Added Foo".
            updates.Add($"{change} {itemName}");
        }

        public void Reset()
        {
            updates.Clear();
        }

        /// <summary>
        /// Returns null when nothing is tracked. With 12 updates and max 10, offset is 2, so the
        /// header names all 12 changes and entries 2 to 11 follow, one per line.
        /// </summary>
        public string GetTrackedUpdates(int max)
        {
            string text = null;
            if (HasUpdates)
            {
                var countTotal = updates.Count;
                var offset = 0;
                if (countTotal > max)
                {
                    text = $"There are {countTotal} unsaved changes. The {max} most recent ones:";
                    offset = countTotal - max;
                }
                else
                {
                    text = countTotal == 1
                        ? "There is 1 unsaved change:"
                        : $"There are {countTotal} unsaved changes:";
                }

                text += "\r\n\r\n";
                for (var i = offset; i < countTotal; i++)
                {
                    text += $"{updates[i]}\r\n";
                }
            }

            return text;
        }
    }
}
