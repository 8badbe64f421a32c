/*
 * Carries a configuration path with its integer offset, an Ico value, a title and an OS-specific
 * flag. It has no behaviour.
 */
namespace Dorbefen.FlexProfiles.Support
{
    class ConfigTag
    {
        #region Properties

        public string Config { get; set; }

        public int ConfigOffset { get; set; }

        public string Ico { get; set; }

        public bool IsOsSpecific { get; set; }

        public string Title { get; set; }

        #endregion Properties
    }
}
