using System.Configuration;

namespace VELVATEC.PavementMark.Shared.Properties
{
    /// <summary>
    /// The linear marking screens' user settings, kept in the user's settings store.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that reads and writes from different
        /// threads are serialized on it.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DockPanelStateXML
        {
            // The indexer key must match the property name exactly; a mismatch throws
            // SettingsPropertyNotFoundException rather than returning the default.
            get => (string)this["DockPanelStateXML"];
            set => this["DockPanelStateXML"] = value;
        }

        /// <summary>
        /// The layout restored when the settings form's reset box is checked on OK; it is copied
        /// into DockPanelStateXML.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultDockPanelStateXML
        {
            get => (string)this["DefaultDockPanelStateXML"];
            set => this["DefaultDockPanelStateXML"] = value;
        }

        /// <summary>
        /// Edited in LinearMarkSettingsForm together with ReferenceIsFeet and ReferenceMilepoint.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SyncMapWithModule
        {
            get => (bool)this["SyncMapWithModule"];
            set => this["SyncMapWithModule"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ReferenceIsFeet
        {
            get => (bool)this["ReferenceIsFeet"];
            set => this["ReferenceIsFeet"] = value;
        }

        /// <summary>
        /// The settings form shows this clamped to 0 through 9999, and OK writes the clamped value
        /// back.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double ReferenceMilepoint
        {
            get => (double)this["ReferenceMilepoint"];
            set => this["ReferenceMilepoint"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowInspection
        {
            get => (bool)this["ShowInspection"];
            set => this["ShowInspection"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowMaintenance
        {
            get => (bool)this["ShowMaintenance"];
            set => this["ShowMaintenance"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowWorkOrder
        {
            get => (bool)this["ShowWorkOrder"];
            set => this["ShowWorkOrder"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowDataCollected
        {
            get => (bool)this["ShowDataCollected"];
            set => this["ShowDataCollected"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowPropertyGrid
        {
            get => (bool)this["ShowPropertyGrid"];
            set => this["ShowPropertyGrid"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowGridView
        {
            get => (bool)this["ShowGridView"];
            set => this["ShowGridView"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int TotalUserLengthUnit
        {
            get => (int)this["TotalUserLengthUnit"];
            set => this["TotalUserLengthUnit"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int TotalCalculatedLengthUnit
        {
            get => (int)this["TotalCalculatedLengthUnit"];
            set => this["TotalCalculatedLengthUnit"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LinearMarkTypeDisplayString
        {
            get => (string)this["LinearMarkTypeDisplayString"];
            set => this["LinearMarkTypeDisplayString"] = value;
        }
    }
}
