using System.Configuration;

namespace VELVATEC.Roadsoft.LDC.Road.Properties
{
    /// <summary>
    /// The road module's user settings: the dock layouts of its windows and whether the rating history fills itself.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so access from several threads is
        /// serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// User-scoped, so it is stored per user and starts empty.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DockPanelStateXML
        {
            get { return (string)this["DockPanelStateXML"]; }
            set { this["DockPanelStateXML"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultDockPanelStateXML
        {
            get { return (string)this["DefaultDockPanelStateXML"]; }
            set { this["DefaultDockPanelStateXML"] = value; }
        }

        /// <summary>
        /// User-scoped and off until the user turns it on.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoPopulateRatingHistory
        {
            get { return (bool)this["AutoPopulateRatingHistory"]; }
            set { this["AutoPopulateRatingHistory"] = value; }
        }
    }
}
