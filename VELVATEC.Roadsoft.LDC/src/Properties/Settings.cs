namespace VELVATEC.Roadsoft.LDC.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// One synchronized wrapper is shared by every caller, so reads and writes from several
        /// threads go through it.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Mono's settings provider writes a setting still at its default value as an empty value, which reads back
        /// as empty; each value is marked as set first, so the value itself is written.
        /// </summary>
        public override void Save() {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties) {
                // Reading through the indexer loads the property first, so it has an entry in
                // PropertyValues.
                object value = this[property.Name];
                // Assigning PropertyValue marks the value dirty and no longer at its default, even
                // when it equals the default.
                this.PropertyValues[property.Name].PropertyValue = value;
            }
            // This must come after the loop, or the values are written before they are marked.
            base.Save();
        }
        
        /// <summary>
        /// User-scoped, so each user keeps their own copy and it can be changed and saved at
        /// runtime.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CallUpgrade {
            get {
                return ((bool)(this["CallUpgrade"]));
            }
            set {
                this["CallUpgrade"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ClearedLegacySettings {
            get {
                return ((bool)(this["ClearedLegacySettings"]));
            }
            set {
                this["ClearedLegacySettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TraceEnabled {
            get {
                return ((bool)(this["TraceEnabled"]));
            }
            set {
                this["TraceEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LTSTraceEnabled {
            get {
                return ((bool)(this["LTSTraceEnabled"]));
            }
            set {
                this["LTSTraceEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("VS2015Light")]
        public string DockPanelTheme {
            get {
                return ((string)(this["DockPanelTheme"]));
            }
            set {
                this["DockPanelTheme"] = value;
            }
        }
        
        /// <summary>
        /// The default is the development storage emulator shorthand, not a remote account.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UseDevelopmentStorage=true")]
        public string OnlineBackupConnectionString {
            get {
                return ((string)(this["OnlineBackupConnectionString"]));
            }
            set {
                this["OnlineBackupConnectionString"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CloudKey {
            get {
                return ((string)(this["CloudKey"]));
            }
            set {
                this["CloudKey"] = value;
            }
        }
        
        /// <summary>
        /// The default is a relative path.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("plugins")]
        public string PluginsPath {
            get {
                return ((string)(this["PluginsPath"]));
            }
            set {
                this["PluginsPath"] = value;
            }
        }
        
        /// <summary>
        /// This has no default value attribute, so it starts with no stored value until one is
        /// saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DALRINOR.DockPanelSuite.FormState UpdateHistoryFormState {
            get {
                return ((global::DALRINOR.DockPanelSuite.FormState)(this["UpdateHistoryFormState"]));
            }
            set {
                this["UpdateHistoryFormState"] = value;
            }
        }
    }
}
