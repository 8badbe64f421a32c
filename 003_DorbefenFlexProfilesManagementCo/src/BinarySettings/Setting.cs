/*
 * Holds one record read by Reader: a title with an optional numeric version suffix, a description,
 * and the section data as raw bytes and as readable lines.
 */
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.ManagementConsole.BinarySettings
{
    /// <summary>
    /// Information about a setting from a binary template.
    /// </summary>
    public class Setting
    {
        #region Private Members
        private string title;
        private int version;
        #endregion

        #region Public Properties
        public string Title
        {
            get { return title; }
            internal set
            {
                // Splits on '_': "Word_3" gives Title "Word" and Version 3, while "A_B_C" or
                // "Word_x" give Version 0 with Title the text before the first '_'.
                version = 0;
                var split = value.Split('_');
                title = split[0];
                if (split.Length == 2)
                {
                    int.TryParse(split[1], out version);
                }
            }
        }

        public int Version
        {
            get { return version; }
        }

        public string Description { get; internal set; }
        public byte[] Definition { get; internal set; }
        public IList<string> DefinitionSource { get; internal set; }
        #endregion
    }
}
