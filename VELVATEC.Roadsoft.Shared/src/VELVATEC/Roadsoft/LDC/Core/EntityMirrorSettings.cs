/*
 * Holds a desktop module's persisted settings: layout strings, form settings keyed by name and a
 * free-form custom settings map, all marked for data-contract serialization. Reads and writes of
 * custom values go through CustomSettingsHelper, which receives both dictionaries. The private
 * accessors create a dictionary whenever its field is null. This matters because data-contract
 * deserialization does not run constructors or field initializers.
 */
using DALRINOR.Common.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.View.WinForms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Core
{
    [DataContract]
    public class EntityMirrorSettings : IRoadsoftModuleSettings
    {
        #region Constructors

        public EntityMirrorSettings()
        {
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string DockPanelStateXML { get; set; } = "";

        [DataMember]
        public string ModulePropertyGridAssetFieldViewSettings { get; set; } = "";

        [DataMember]
        public string SelectionInfoAssetFieldViewSettings { get; set; } = "";

        [DataMember]
        public string ModuleDataGridAssetFieldViewSettings { get; set; } = "";

        private Dictionary<string, BindingDockContentSettings> FormSettings
        {
            get
            {
                // The field is null after deserializing data that lacked this member, since the
                // field initializer is skipped in that case.
                if (_FormSettings == null)
                {
                    _FormSettings = new Dictionary<string, BindingDockContentSettings>();
                }
                return _FormSettings;
            }
        }

        /// <summary>
        /// Only the custom settings map is emptied; the form settings and the layout strings stay
        /// as they are.
        /// </summary>
        public void Clear()
        {
            Settings.Clear();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes both dictionaries and the caller's default to the helper, which produces the
        /// result.
        /// </summary>
        public T GetCustomSetting<T>(string key, T def)
        {
            return CustomSettingsHelper.GetCustomSetting(key, def, Settings, FormSettings);
        }

        public void SetCustomSetting<T>(string key, T value)
        {
            CustomSettingsHelper.SetCustomSetting(key, value, Settings, FormSettings);
        }

        #endregion

        #region Private Members
        [DataMember]
        private Dictionary<string, BindingDockContentSettings> _FormSettings = new Dictionary<string, BindingDockContentSettings>();
        [DataMember]
        private Dictionary<string,object> _CustomSettings;

        private Dictionary<string, object> Settings
        {
            get
            {
                // _CustomSettings has no initializer, so on a fresh instance it stays null until
                // first read through this accessor.
                if (_CustomSettings == null)
                {
                    _CustomSettings = new Dictionary<string, object>();
                }
                return _CustomSettings;
            }
        }

        #endregion

        #region IRoadsoftModuleSettings Implementation

        /// <summary>
        /// Module and LayerType carry no DataMember attribute, so the data-contract serializer does
        /// not write them and they come back at their defaults.
        /// </summary>
        public RoadsoftModuleType Module { get; set; }
        public RoadsoftLayerType LayerType { get; set; }

        public RoadsoftSuiteApplicationType ApplicationType
        {
            get { return RoadsoftSuiteApplicationType.Desktop; }
        }

        #endregion
    }
}
