/*
 * Supplies settings values to the .NET settings system by reading them from the process command
 * line. GetPropertyValues wraps each requested property in a clean SettingsPropertyValue filled
 * through GetPropertyValue. That method first requires exactly one of the application or user
 * scope attributes, then, for a property carrying NamedCommandLineSettingAttribute, scans the
 * arguments for a matching switch. HasAttribute is the shared helper that pulls a typed attribute
 * out of a property's attribute table. When nothing matches, the property's declared default is
 * used.
 */
using System.Collections;
using System.Configuration;


namespace System.Configuration
{
    public class CommandLineSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        private string applicationName;



        public override string ApplicationName
        {
            get
            {
                return this.applicationName;
            }
            set
            {
                this.applicationName = value;
            }
        }



        public CommandLineSettingsProvider()
        {
        }


        /// <summary>
        /// Returns the argument after the matching switch as a raw string, not converted to
        /// property.PropertyType, or property.DefaultValue. Both scope checks run before any
        /// argument is read, so a property with the wrong scope attributes fails even when no
        /// switch is given.
        /// </summary>
        public object GetPropertyValue(SettingsProperty property)
        {
            ApplicationScopedSettingAttribute applicationScopedSettingAttribute;
            bool applicationScopedSetting = CommandLineSettingsProvider.HasAttribute<ApplicationScopedSettingAttribute>(property, out applicationScopedSettingAttribute);
            UserScopedSettingAttribute userScopedSettingAttribute;
            bool userScopedSetting = CommandLineSettingsProvider.HasAttribute<UserScopedSettingAttribute>(property, out userScopedSettingAttribute);
            if (!applicationScopedSetting && !userScopedSetting)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} does not have either an ApplicationScopedSettingAttribute or UserScopedSettingAttribute.", property.Name));
            }
            if (applicationScopedSetting && userScopedSetting)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} has both an ApplicationScopedSettingAttribute and a UserScopedSettingAttribute.", property.Name));
            }
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            NamedCommandLineSettingAttribute namedCommandLineSettingAttribute;
            if (CommandLineSettingsProvider.HasAttribute<NamedCommandLineSettingAttribute>(property, out namedCommandLineSettingAttribute))
            {
                // Index 0 of GetCommandLineArgs is the program's own path, so scanning starts at
                // 1. Example with Prefix "-/" and Name "port": for arguments [app, "/port",
                // "8080"], "/port" starts with a prefix character, the rest "port" matches, and
                // "8080" is returned.
                for (int i = 1; i < commandLineArgs.Length; i++)
                {
                    try
                    {
                        string text = commandLineArgs[i];
                        // IndexOfAny must return 0, meaning the argument begins with a Prefix
                        // character. Substring(num + 1) drops exactly one character, so "--port"
                        // leaves "-port" and does not match "port". The third Compare argument
                        // ignores case when IgnoreCase is true.
                        int num = text.IndexOfAny(namedCommandLineSettingAttribute.Prefix.ToCharArray());
                        if (num == 0 && string.Compare(namedCommandLineSettingAttribute.Name, text.Substring(num + 1), namedCommandLineSettingAttribute.IgnoreCase) == 0)
                        {
                            // The pre-increment reads the next argument as the value. If the
                            // switch is the last argument, the index runs past the end and the
                            // exception goes to the catch below; since i has already advanced, the
                            // loop then ends.
                            return commandLineArgs[++i];
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in the match step becomes a configuration error only for
                        // required settings; otherwise scanning continues.
                        if (namedCommandLineSettingAttribute.IsRequired)
                        {
                            throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name), ex);
                        }
                    }
                }
                // Reached when no argument matched: a required setting is an error, and an
                // optional one falls back to the default.
                if (namedCommandLineSettingAttribute.IsRequired)
                {
                    throw new ConfigurationErrorsException(string.Format("The setting {0} was not found.", property.Name));
                }
            }
            return property.DefaultValue;
        }


        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection settingsPropertyValueCollection = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue settingsPropertyValue = new SettingsPropertyValue(property);
                // Values start clean so that SetPropertyValues, which forwards only dirty entries,
                // does not write back what was just read.
                settingsPropertyValue.IsDirty = false;
                settingsPropertyValue.PropertyValue = this.GetPropertyValue(property);
                settingsPropertyValueCollection.Add(settingsPropertyValue);
            }
            return settingsPropertyValueCollection;
        }


        /// <summary>
        /// Finds the attribute of type T in the property's attribute table. No entry, or an entry
        /// with a null Value, yields false with attribute left at default(T). An
        /// ArgumentOutOfRangeException from the lookup is treated the same way.
        /// </summary>
        private static bool HasAttribute<T>(SettingsProperty property, out T attribute) where T : Attribute
        {
            attribute = default(T);
            try
            {
                DictionaryEntry dictionaryEntry = property.Attributes.SingleOrDefault((DictionaryEntry de) => de.Value is T);
                if (dictionaryEntry.Value != null)
                {
                    attribute = (T)((object)dictionaryEntry.Value);
                    return true;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            return false;
        }


        public virtual void Initialize()
        {
        }


        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            // ProviderBase.Initialize rejects a null or empty name, so the class name is used
            // instead.
            if (string.IsNullOrEmpty(name))
            {
                name = "CommandLineSettingsProvider";
            }
            base.Initialize(name, config);
        }


        public void SetPropertyValue(SettingsPropertyValue value)
        {
            throw new NotImplementedException();
        }


        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            foreach (SettingsPropertyValue settingsPropertyValue in collection)
            {
                if (settingsPropertyValue.IsDirty)
                {
                    this.SetPropertyValue(settingsPropertyValue);
                }
            }
        }


        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            throw new NotImplementedException();
        }


        public void Reset(SettingsContext context)
        {
            throw new NotImplementedException();
        }


        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            throw new NotImplementedException();
        }
    }
}
