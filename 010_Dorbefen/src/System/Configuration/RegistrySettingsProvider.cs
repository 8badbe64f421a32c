/*
 * Loads and stores settings in the Windows registry. A property's scope attribute picks the hive:
 * LocalMachine for application scope, CurrentUser for user scope. An optional
 * RegistrySettingAttribute names the key and value; without it, the value lives under the
 * property's name in the Windows Forms per-user application key. GetPropertyValues and
 * SetPropertyValues loop over their collections and defer to GetPropertyValue and
 * SetPropertyValue, which repeat the same scope and attribute checks. Reset walks the settings
 * class by reflection and deletes stored values, so the next read falls back to defaults. Keys
 * starting with "*" are read through a fixed chain of policy and software locations.
 */
using Microsoft.Win32;

using System.Collections;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;


namespace System.Configuration
{
    public class RegistrySettingsProvider : SettingsProvider, IApplicationSettingsProvider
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



        public RegistrySettingsProvider()
        {
        }


        /// <summary>
        /// Opens subKey read-only and copies the named value into data only when both the key and
        /// the value exist; otherwise data keeps what it had. Calling it several times with the
        /// same data therefore lets the last location holding the value win. The key is disposed
        /// after the read.
        /// </summary>
        public static void ReadValue(RegistryKey rootKey, string subKey, string value, ref object data)
        {
            using (RegistryKey registryKey = rootKey.OpenSubKey(subKey))
            {
                if (registryKey != null)
                {
                    object value2 = registryKey.GetValue(value);
                    if (value2 != null)
                    {
                        data = value2;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the registry object as stored (for example a string or an int), not converted to
        /// property.PropertyType, or property.DefaultValue when nothing is found. User scope is
        /// tested second and would overwrite baseKey, but a property with both scopes is rejected
        /// below before baseKey is used.
        /// </summary>
        public object GetPropertyValue(SettingsProperty property)
        {
            RegistryKey baseKey = null;
            ApplicationScopedSettingAttribute applicationScopedSettingAttribute;
            if (RegistrySettingsProvider.HasAttribute<ApplicationScopedSettingAttribute>(property, out applicationScopedSettingAttribute))
            {
                baseKey = Registry.LocalMachine;
            }
            UserScopedSettingAttribute userScopedSettingAttribute;
            if (RegistrySettingsProvider.HasAttribute<UserScopedSettingAttribute>(property, out userScopedSettingAttribute))
            {
                baseKey = Registry.CurrentUser;
            }
            if (applicationScopedSettingAttribute == null && userScopedSettingAttribute == null)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} does not have either an ApplicationScopedSettingAttribute or UserScopedSettingAttribute.", property.Name));
            }
            if (applicationScopedSettingAttribute != null && userScopedSettingAttribute != null)
            {
                throw new ConfigurationErrorsException(string.Format("The setting {0} has both an ApplicationScopedSettingAttribute and a UserScopedSettingAttribute.", property.Name));
            }
            RegistrySettingAttribute registrySettingAttribute;
            if (baseKey != null && RegistrySettingsProvider.HasAttribute<RegistrySettingAttribute>(property, out registrySettingAttribute))
            {
                object obj = null;
                // A leading "*" replaces the scope's hive with a fixed lookup order. Example: Key
                // "*\\Example\\Tool" gives text "\\Example\\Tool". The reads then go to
                // HKCU\\Software\\Policies\\Example\\Tool, then HKLM\\Software\\Example\\Tool,
                // then HKLM\\Software\\Policies\\Example\\Tool. Because each hit overwrites obj,
                // machine policy beats the machine software key, which beats user policy. The "*"
                // must be followed by a backslash, since "*Tool" would become "SoftwareTool".
                if (registrySettingAttribute.Key.StartsWith("*"))
                {
                    string text = registrySettingAttribute.Key.Substring(1);
                    RegistrySettingsProvider.ReadValue(Registry.CurrentUser, "Software\\Policies" + text, registrySettingAttribute.Value, ref obj);
                    RegistrySettingsProvider.ReadValue(Registry.LocalMachine, "Software" + text, registrySettingAttribute.Value, ref obj);
                    RegistrySettingsProvider.ReadValue(Registry.LocalMachine, "Software\\Policies" + text, registrySettingAttribute.Value, ref obj);
                }
                else
                {
                    // Without the "*" marker, the key is read under the hive chosen by the scope.
                    RegistrySettingsProvider.ReadValue(baseKey, registrySettingAttribute.Key, registrySettingAttribute.Value, ref obj);
                }
                return obj ?? property.DefaultValue;
            }
            // Properties without RegistrySettingAttribute are read from
            // Application.UserAppDataRegistry, a CurrentUser key that Windows Forms builds from
            // the application's company, product and version. The property name is used as the
            // value name.
            using (RegistryKey userAppDataRegistry = Application.UserAppDataRegistry)
            {
                if (userAppDataRegistry != null)
                {
                    return userAppDataRegistry.GetValue(property.Name, property.DefaultValue);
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
                // Values start clean; SetPropertyValues writes only entries whose IsDirty is true,
                // so a plain load never writes back.
                settingsPropertyValue.IsDirty = false;
                settingsPropertyValue.PropertyValue = this.GetPropertyValue(property);
                settingsPropertyValueCollection.Add(settingsPropertyValue);
            }
            return settingsPropertyValueCollection;
        }


        /// <summary>
        /// Finds the attribute of type T in the property's attribute table. No entry, a null Value,
        /// or an ArgumentOutOfRangeException from the lookup yields false with attribute left at
        /// default(T).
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
            if (string.IsNullOrEmpty(name))
            {
                // ProviderBase.Initialize rejects a null or empty name, so the class name is used
                // instead.
                name = "RegistrySettingsProvider";
            }
            base.Initialize(name, config);
        }


        /// <summary>
        /// Writes one value to the hive and key chosen the same way as in GetPropertyValue. Any
        /// exception in the body, including the scope conflict thrown below, is caught and
        /// discarded. A failed write therefore leaves the stored value as it was, and the caller is
        /// not told.
        /// </summary>
        public void SetPropertyValue(SettingsPropertyValue value)
        {
            try
            {
                RegistryKey baseKey = null;
                ApplicationScopedSettingAttribute applicationScopedSettingAttribute;
                if (RegistrySettingsProvider.HasAttribute<ApplicationScopedSettingAttribute>(value.Property, out applicationScopedSettingAttribute))
                {
                    baseKey = Registry.LocalMachine;
                }
                UserScopedSettingAttribute userScopedSettingAttribute;
                if (RegistrySettingsProvider.HasAttribute<UserScopedSettingAttribute>(value.Property, out userScopedSettingAttribute))
                {
                    baseKey = Registry.CurrentUser;
                }
                // Unlike the read path, a property with no scope attribute is not rejected here:
                // baseKey stays null and the value goes to the per-user application key.
                if (applicationScopedSettingAttribute != null && userScopedSettingAttribute != null)
                {
                    throw new ConfigurationErrorsException();
                }
                RegistrySettingAttribute registrySettingAttribute;
                if (baseKey != null && RegistrySettingsProvider.HasAttribute<RegistrySettingAttribute>(value.Property, out registrySettingAttribute))
                {
                    // OpenSubKey with writable set to true does not create the key. If the key is
                    // absent the result is null, the SetValue call throws, and the catch below
                    // absorbs it. Writes under LocalMachine also usually need elevated rights.
                    using (RegistryKey registryKey = baseKey.OpenSubKey(registrySettingAttribute.Key, true))
                    {
                        registryKey.SetValue(registrySettingAttribute.Value, value.PropertyValue);
                    }
                }
                else
                {
                    using (RegistryKey userAppDataRegistry = Application.UserAppDataRegistry)
                    {
                        // The value name is the setting's name, matching the fallback read in
                        // GetPropertyValue.
                        userAppDataRegistry.SetValue(value.Name, value.PropertyValue);
                    }
                }
            }
            catch
            {
            }
        }


        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            foreach (SettingsPropertyValue settingsPropertyValue in collection)
            {
                // Only values changed since loading are written.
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


        /// <summary>
        /// Deletes each stored value so later reads return DefaultValue. It reflects over the
        /// settings class found in the context under "SettingsClassType" rather than using
        /// SettingsProperty attributes. If that entry is missing or not a Type, nothing happens.
        /// </summary>
        public void Reset(SettingsContext context)
        {
            Type type = context["SettingsClassType"] as Type;
            if (type != null)
            {
                foreach (System.Reflection.PropertyInfo propertyInfo in type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    // Attributes are read with inheritance on, and only the first of each scope
                    // type is used.
                    ApplicationScopedSettingAttribute applicationScopedSettingAttribute = (ApplicationScopedSettingAttribute)propertyInfo.GetCustomAttributes(typeof(ApplicationScopedSettingAttribute), true).FirstOrDefault<object>();
                    UserScopedSettingAttribute userScopedSettingAttribute = (UserScopedSettingAttribute)propertyInfo.GetCustomAttributes(typeof(UserScopedSettingAttribute), true).FirstOrDefault<object>();
                    if (applicationScopedSettingAttribute != null && userScopedSettingAttribute != null)
                    {
                        // This conflict is not caught here, so it ends the reset and leaves later
                        // properties untouched.
                        throw new ConfigurationErrorsException();
                    }
                    // Properties with neither scope attribute are skipped.
                    if (applicationScopedSettingAttribute != null || userScopedSettingAttribute != null)
                    {
                        RegistryKey baseKey = null;
                        if (applicationScopedSettingAttribute != null)
                        {
                            baseKey = Registry.LocalMachine;
                        }
                        if (userScopedSettingAttribute != null)
                        {
                            baseKey = Registry.CurrentUser;
                        }
                        // SingleOrDefault with an always-true predicate returns the only
                        // RegistrySettingAttribute or null. It throws InvalidOperationException if
                        // more than one is found.
                        RegistrySettingAttribute registrySettingAttribute = (RegistrySettingAttribute)propertyInfo.GetCustomAttributes(typeof(RegistrySettingAttribute), true).SingleOrDefault((object o) => true);
                        if (baseKey != null && registrySettingAttribute != null)
                        {
                            // A missing key (null registryKey) or a missing value makes the delete
                            // throw, and the catch moves on to the next property. Both exits
                            // continue, so the per-user step below runs only for properties
                            // without RegistrySettingAttribute.
                            try
                            {
                                using (RegistryKey registryKey = baseKey.OpenSubKey(registrySettingAttribute.Key, true))
                                {
                                    registryKey.DeleteValue(registrySettingAttribute.Value);
                                    continue;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        // Removes the value named after the property from the per-user application
                        // key used by the fallback read and write.
                        using (RegistryKey userAppDataRegistry = Application.UserAppDataRegistry)
                        {
                            userAppDataRegistry.DeleteValue(propertyInfo.Name);
                        }
                    }
                }
            }
        }


        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            throw new NotImplementedException();
        }
    }
}
