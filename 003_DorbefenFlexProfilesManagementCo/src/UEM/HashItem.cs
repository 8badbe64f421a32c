namespace Dorbefen.FlexProfiles.ManagementConsole.UEM
{
    /// <summary>
    /// One hash entry of an application control setting, stored as "hash" or "hash*file name"
    /// (the file the hash was taken from).
    /// </summary>
    internal class HashItem
    {
        public string Hash { get; set; }
        public string FileName { get; set; }

        public HashItem(string setting)
        {
            string[] parts = setting.Split(new[] { '*' }, 2);
            Hash = parts[0];
            FileName = parts.Length == 2 ? parts[1] : string.Empty;
        }

        public string ToSetting()
        {
            return string.IsNullOrEmpty(FileName) ? Hash : Hash + "*" + FileName;
        }

        /// <summary>
        /// As the lists and search show it: "notepad.exe (4A5B...)" or the bare hash.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(FileName) ? Hash : string.Format("{0} ({1})", FileName, Hash);
        }
    }
}
