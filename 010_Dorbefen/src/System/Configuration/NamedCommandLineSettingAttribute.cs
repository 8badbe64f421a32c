namespace System.Configuration
{
    /// <summary>
    /// Names the command-line switch a setting is read from by CommandLineSettingsProvider: one of
    /// the Prefix characters followed by Name, with the value in the next argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NamedCommandLineSettingAttribute : Attribute
    {
        public NamedCommandLineSettingAttribute(string prefix, string name)
        {
            this.Prefix = prefix;
            this.Name = name;
        }

        public string Prefix { get; private set; }

        public string Name { get; private set; }

        public bool IgnoreCase { get; set; }

        public bool IsRequired { get; set; }

        public bool TrimWhiteSpaces { get; set; }
    }
}
