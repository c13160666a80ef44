/*
 * Holds two serialized dictionaries, one of form settings keyed by string and one of loose custom
 * values. Reads and writes of custom settings go through CustomSettingsHelper, which receives both
 * dictionaries. Each dictionary is created on first access through a property, so callers never
 * see a null one, even after deserialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using DALRINOR.Entity.View.WinForms;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Summary for SidewalkSettings
    /// </summary>
    [DataContract]
    public class SidewalkSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The initializer only runs for objects built with new. The DataContract serializer skips
        /// it, so the field can be null after loading.
        /// </summary>
        [DataMember]
        private Dictionary<string, BindingDockContentSettings> _FormSettings = new Dictionary<string, BindingDockContentSettings>();

        [DataMember]
        private Dictionary<string, object> _CustomSettings;

        /// <summary>
        /// Recreates the dictionary when it is null, covering deserialized instances whose data had
        /// no form settings.
        /// </summary>
        private Dictionary<string, BindingDockContentSettings> FormSettings => _FormSettings ?? ( _FormSettings = new Dictionary<string, BindingDockContentSettings>() );

        public void Clear()
        {
            // Clears only the custom-value dictionary. Form settings are left in place.
            Settings.Clear();
        }

        private Dictionary<string, object> Settings
        {
            get { return _CustomSettings ?? ( _CustomSettings = new Dictionary<string, object>() ); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no name is passed, the compiler fills in the name of the calling member.
        /// </summary>
        protected virtual void OnPropertyChanged( [CallerMemberName] string propertyName = null )
        {
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
        }

        public T GetCustomSetting<T>( string key, T def )
        {
            return CustomSettingsHelper.GetCustomSetting( key, def, Settings, FormSettings );
        }

        public void SetCustomSetting<T>( string key, T value )
        {
            CustomSettingsHelper.SetCustomSetting( key, value, Settings, FormSettings );
        }
    }
}
