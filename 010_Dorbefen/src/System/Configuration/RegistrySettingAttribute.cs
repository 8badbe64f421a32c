namespace System.Configuration
{
    /// <summary>
    /// Names the registry key and value a setting is read from by RegistrySettingsProvider; a key
    /// starting with "*" is looked up under the policy and machine keys.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RegistrySettingAttribute : Attribute
    {
        public RegistrySettingAttribute(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }
    }
}
