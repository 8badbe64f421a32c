namespace Dorbefen.FlexProfiles.Support.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"Software\Dorbefen\Flex+\Helpdesk Support Tool", "FlexConfig")]
        public string ProfileConfigurationPathUnmanaged {
            get {
                return ((string)(this["ProfileConfigurationPathUnmanaged"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "AllowEditArchive")]
        public bool AllowEditArchiveManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["AllowEditArchiveManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "AllowExplore")]
        public bool AllowExploreManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["AllowExploreManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "FlexConfig")]
        public string ProfileConfigurationPathManaged {
            get {
                return ((string)(this["ProfileConfigurationPathManaged"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "ConfigFile")]
        public string ConfigFileManaged {
            get {
                return ((string)(this["ConfigFileManaged"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "DisallowAllLabels")]
        public bool DisallowAllLabelsManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["DisallowAllLabelsManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "DisableAclUpdate")]
        public bool DisableAclUpdateManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["DisableAclUpdateManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "AllowMultiSelect")]
        public bool AllowMultiSelectManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["AllowMultiSelectManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "OwnershipWorkaround")]
        public bool OwnershipWorkaroundManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["OwnershipWorkaroundManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.RegistrySettingsProvider))]
        [global::System.Configuration.RegistrySettingAttribute(@"*\Dorbefen\Flex+\Helpdesk Support Tool", "AllowForcedDebugLogging")]
        public bool AllowForcedDebugLoggingManaged {
            get {
                global::System.UInt32 IsTrue;
                return (global::System.UInt32.TryParse(string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", this["AllowForcedDebugLoggingManaged"]), out IsTrue) && IsTrue != 0);
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[UserFolder]")]
        [global::System.Configuration.XmlSettingAttribute(typeof(XmlSettingsLocator), "/config/userFolderPlaceholder", TrimWhiteSpaces=true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.XmlSettingsProvider))]
        public string UserFolderPlaceholder {
            get {
                return ((string)(this["UserFolderPlaceholder"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.XmlSettingAttribute(typeof(XmlSettingsLocator), "/config/profileArchiveBackupPath", IsMultiValue=true, TrimWhiteSpaces=true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.XmlSettingsProvider))]
        public global::System.Collections.Hashtable ProfileArchiveBackupPath {
            get {
                return ((global::System.Collections.Hashtable)(this["ProfileArchiveBackupPath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.XmlSettingAttribute(typeof(XmlSettingsLocator), "/config/logFilePath", IsMultiValue=true, TrimWhiteSpaces=true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.XmlSettingsProvider))]
        public global::System.Collections.Hashtable LogFilePath {
            get {
                return ((global::System.Collections.Hashtable)(this["LogFilePath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.XmlSettingAttribute(typeof(XmlSettingsLocator), "/config/profileArchivePath", IsMultiValue=true, IsRequired=true, TrimWhiteSpaces=true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.XmlSettingsProvider))]
        public global::System.Collections.Hashtable ProfileArchivePath {
            get {
                return ((global::System.Collections.Hashtable)(this["ProfileArchivePath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.CommandLineSettingsProvider))]
        [global::System.Configuration.NamedCommandLineSettingAttribute(@"/-", "flexconfig", IgnoreCase=true, TrimWhiteSpaces=true)]
        public string ProfileConfigurationPath {
            get {
                return ((string)(this["ProfileConfigurationPath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.CommandLineSettingsProvider))]
        [global::System.Configuration.NamedCommandLineSettingAttribute(@"/-", "configfile", IgnoreCase=true, TrimWhiteSpaces=true)]
        public string ConfigFile {
            get {
                return ((string)(this["ConfigFile"]));
            }
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
