/*
 * Holds one on/off flag per culvert field, which the UI reads to show or hide that field; on a
 * newly constructed instance every flag starts as true. Each public bool property wraps a private
 * [DataMember] field. Its setter writes the field and raises PropertyChanged with the property's
 * name, but only when the value differs, so bound views refresh once per real change. The fields
 * and SettingsVersion are what DataContract serialization saves and restores; the properties and
 * the event are not saved. CityTwp is stored as a nullable flag so that a missing value reads as
 * visible. Five elevation and height properties always read as true, whatever was stored.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Helper class to manage runtime visibility of fields in the UI.
    /// </summary>
    [DataContract]
    public class CulvertFieldVisibilitySettings : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Version of the settings class to determine if user data should be used.
        /// </summary>
        [DataMember]
        public Version SettingsVersion { get; set; }

        /// <summary>
        /// The "= true" initializers apply only to an instance built with new.
        /// DataContractSerializer creates objects without running field initializers or
        /// constructors. A plain bool member absent from the loaded data therefore comes back as
        /// false, so that field is hidden rather than shown.
        /// </summary>
        [DataMember]
        private bool _GPSInformation = true;
        /// <summary>
        /// Each [DataMember] field is saved under its field name, and the class and namespace
        /// VELVATEC.Roadsoft.LDC.Core form the contract name. Renaming a field or moving the class
        /// loses saved choices.
        /// </summary>
        [DataMember]
        private bool _ReferenceDistance = true;
        [DataMember]
        private bool _IntersectionName = true;
        [DataMember]
        private bool _MP = true;
        /// <summary>
        /// _CityTwp is bool? so that saved data written without this member loads as null rather
        /// than false. The CityTwp getter turns that null into true, which keeps the field visible.
        /// </summary>
        [DataMember]
        private bool? _CityTwp = true;
        [DataMember]
        private bool _DateBuilt = true;
        [DataMember]
        private bool _DepthOfCover = true;
        [DataMember]
        private bool _Description = true;
        [DataMember]
        private bool _DownstreamInvertElevation = true;
        [DataMember]
        private bool _DownstreamRoadSurfaceElevation = true;
        [DataMember]
        private bool _EntranceStructure = true;
        [DataMember]
        private bool _ExitStructure = true;
        [DataMember]
        private bool _Height = true;
        [DataMember]
        private bool _IsInlandLakesAct = true;
        [DataMember]
        private bool _IsWetlandProtectionAct = true;
        [DataMember]
        private bool _Length = true;
        [DataMember]
        private bool _Memo = true;
        [DataMember]
        private bool _NumberOfCulverts = true;
        [DataMember]
        private bool _Rise = true;
        [DataMember]
        private bool _scheduledMaintenance = true;
        [DataMember]
        private bool _Shape = true;
        [DataMember]
        private bool _SkewAngle = true;
        [DataMember]
        private bool _Span = true;
        [DataMember]
        private bool _UpstreamInvertElevation = true;
        [DataMember]
        private bool _UpstreamRoadSurfaceElevation = true;
        [DataMember]
        private bool _UserCulvertNo = true;
        [DataMember]
        private bool _Waterway = true;
        [DataMember]
        private bool _WallThickness = true;
        [DataMember]
        private bool _Width = true;

        /// <summary>
        /// Every flag property follows this shape: the getter returns the backing field, and the
        /// setter writes and notifies only on a real change. The string passed to OnPropertyChanged
        /// is the property name, because listeners compare PropertyName against it, not the field
        /// name.
        /// </summary>
        public bool GPSInformation
        {
            get
            {
                return _GPSInformation;
            }
            set
            {
                // Because equal values are skipped, assigning the current value raises no
                // PropertyChanged. For example, setting true on a flag that already holds true
                // triggers no listeners.
                if (_GPSInformation != value)
                {
                    _GPSInformation = value;
                    OnPropertyChanged("GPSInformation");
                }
            }
        }

        /// <summary>
        /// Milepoint is backed by _MP. The event carries "Milepoint" so that listeners see the
        /// property name, while saved data keeps the field name _MP.
        /// </summary>
        public bool Milepoint
        {
            get
            {
                return _MP;
            }
            set
            {
                if (_MP != value)
                {
                    _MP = value;
                    OnPropertyChanged("Milepoint");
                }
            }
        }

        public bool IntersectionName
        {
            get
            {
                return _IntersectionName;
            }
            set
            {
                if (_IntersectionName != value)
                {
                    _IntersectionName = value;
                    OnPropertyChanged("IntersectionName");
                }
            }
        }

        public bool ReferenceDistance
        {
            get
            {
                return _ReferenceDistance;
            }
            set
            {
                if (_ReferenceDistance != value)
                {
                    _ReferenceDistance = value;
                    OnPropertyChanged("ReferenceDistance");
                }
            }
        }


        /// <summary>
        /// Reads through the nullable _CityTwp, so its result differs from the raw field when that
        /// field is null.
        /// </summary>
        public bool CityTwp
        {
            get
            {
                // Null counts as visible: null gives true, true gives true, false gives false.
                return !_CityTwp.HasValue || _CityTwp.Value;
            }
            set
            {
                // The comparison is on bool?, so when the field is null, assigning true still
                // counts as a change. The field becomes true and PropertyChanged fires, even
                // though the getter already read true. Assigning false from null stores false and
                // fires, and the getter then reads false.
                if (_CityTwp != value)
                {
                    _CityTwp = value;
                    OnPropertyChanged("CityTwp");
                }
            }
        }

        public bool DateBuilt
        {
            get
            {
                return _DateBuilt;
            }
            set
            {
                if (_DateBuilt != value)
                {
                    _DateBuilt = value;
                    OnPropertyChanged("DateBuilt");
                }
            }
        }

        public bool DepthOfCover
        {
            get
            {
                return _DepthOfCover;
            }
            set
            {
                if (_DepthOfCover != value)
                {
                    _DepthOfCover = value;
                    OnPropertyChanged("DepthOfCover");
                }
            }
        }

        public bool Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// The getter returns true no matter what _DownstreamInvertElevation holds, so this field
        /// always reads as visible. The setter still stores the flag and raises PropertyChanged,
        /// and the stored value is saved. A listener that re-reads the property after the event
        /// still gets true.
        /// </summary>
        public bool DownstreamInvertElevation
        {
            get
            {
                return true;
            }
            set
            {
                if (_DownstreamInvertElevation != value)
                {
                    _DownstreamInvertElevation = value;
                    OnPropertyChanged("DownstreamInvertElevation");
                }
            }
        }

        /// <summary>
        /// Like DownstreamInvertElevation, this reads as true whatever
        /// _DownstreamRoadSurfaceElevation holds. Only the stored flag and the event respond to the
        /// setter.
        /// </summary>
        public bool DownstreamRoadSurfaceElevation
        {
            get
            {
                return true;
            }
            set
            {
                if (_DownstreamRoadSurfaceElevation != value)
                {
                    _DownstreamRoadSurfaceElevation = value;
                    OnPropertyChanged("DownstreamRoadSurfaceElevation");
                }
            }
        }

        public bool EntranceStructure
        {
            get
            {
                return _EntranceStructure;
            }
            set
            {
                if (_EntranceStructure != value)
                {
                    _EntranceStructure = value;
                    OnPropertyChanged("EntranceStructure");
                }
            }
        }

        public bool ExitStructure
        {
            get
            {
                return _ExitStructure;
            }
            set
            {
                if (_ExitStructure != value)
                {
                    _ExitStructure = value;
                    OnPropertyChanged("ExitStructure");
                }
            }
        }

        /// <summary>
        /// Height also always reads true. Setting false changes _Height and raises the event, but
        /// does not change what the getter returns.
        /// </summary>
        public bool Height
        {
            get
            {
                return true;
            }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        public bool IsInlandLakesAct
        {
            get
            {
                return _IsInlandLakesAct;
            }
            set
            {
                if (_IsInlandLakesAct != value)
                {
                    _IsInlandLakesAct = value;
                    OnPropertyChanged("IsInlandLakesAct");
                }
            }
        }

        public bool IsWetlandProtectionAct
        {
            get
            {
                return _IsWetlandProtectionAct;
            }
            set
            {
                if (_IsWetlandProtectionAct != value)
                {
                    _IsWetlandProtectionAct = value;
                    OnPropertyChanged("IsWetlandProtectionAct");
                }
            }
        }

        public bool Length
        {
            get
            {
                return _Length;
            }
            set
            {
                if (_Length != value)
                {
                    _Length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        public bool Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                if (_Memo != value)
                {
                    _Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public bool NumberOfCulverts
        {
            get
            {
                return _NumberOfCulverts;
            }
            set
            {
                if (_NumberOfCulverts != value)
                {
                    _NumberOfCulverts = value;
                    OnPropertyChanged("NumberOfCulverts");
                }
            }
        }

        public bool Rise
        {
            get
            {
                return _Rise;
            }
            set
            {
                if (_Rise != value)
                {
                    _Rise = value;
                    OnPropertyChanged("Rise");
                }
            }
        }

        /// <summary>
        /// The property name starts with a lower-case letter. The event string must match it
        /// exactly, including case, for listeners that compare PropertyName to react.
        /// </summary>
        public bool scheduledMaintenance
        {
            get
            {
                return _scheduledMaintenance;
            }
            set
            {
                if (_scheduledMaintenance != value)
                {
                    _scheduledMaintenance = value;
                    OnPropertyChanged("scheduledMaintenance");
                }
            }
        }

        public bool Shape
        {
            get
            {
                return _Shape;
            }
            set
            {
                if (_Shape != value)
                {
                    _Shape = value;
                    OnPropertyChanged("Shape");
                }
            }
        }

        public bool SkewAngle
        {
            get
            {
                return _SkewAngle;
            }
            set
            {
                if (_SkewAngle != value)
                {
                    _SkewAngle = value;
                    OnPropertyChanged("SkewAngle");
                }
            }
        }

        public bool Span
        {
            get
            {
                return _Span;
            }
            set
            {
                if (_Span != value)
                {
                    _Span = value;
                    OnPropertyChanged("Span");
                }
            }
        }

        /// <summary>
        /// Reads as true regardless of _UpstreamInvertElevation, as do UpstreamRoadSurfaceElevation
        /// and the two downstream elevation properties.
        /// </summary>
        public bool UpstreamInvertElevation
        {
            get
            {
                return true;
            }
            set
            {
                if (_UpstreamInvertElevation != value)
                {
                    _UpstreamInvertElevation = value;
                    OnPropertyChanged("UpstreamInvertElevation");
                }
            }
        }

        /// <summary>
        /// The getter ignores _UpstreamRoadSurfaceElevation and returns true. Toggling it only
        /// changes the saved flag and raises the event.
        /// </summary>
        public bool UpstreamRoadSurfaceElevation
        {
            get
            {
                return true;
            }
            set
            {
                if (_UpstreamRoadSurfaceElevation != value)
                {
                    _UpstreamRoadSurfaceElevation = value;
                    OnPropertyChanged("UpstreamRoadSurfaceElevation");
                }
            }
        }

        public bool UserCulvertNo
        {
            get
            {
                return _UserCulvertNo;
            }
            set
            {
                if (_UserCulvertNo != value)
                {
                    _UserCulvertNo = value;
                    OnPropertyChanged("UserCulvertNo");
                }
            }
        }

        public bool WallThickness
        {
            get
            {
                return _WallThickness;
            }
            set
            {
                if (_WallThickness != value)
                {
                    _WallThickness = value;
                    OnPropertyChanged("WallThickness");
                }
            }
        }

        public bool Waterway
        {
            get
            {
                return _Waterway;
            }
            set
            {
                if (_Waterway != value)
                {
                    _Waterway = value;
                    OnPropertyChanged("Waterway");
                }
            }
        }

        /// <summary>
        /// Width follows the standard shape: the getter returns _Width, so a saved false hides the
        /// field.
        /// </summary>
        public bool Width
        {
            get
            {
                return _Width;
            }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// The handler list is not a [DataMember], so DataContract serialization never writes
        /// subscribers, and a loaded instance starts with none. NonSerialized on the
        /// compiler-generated backing field also keeps subscribers out of field-based
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter calls this after updating its field, so handlers that read the property see
        /// the new value. It is virtual, so a derived class can extend or replace how notifications
        /// are raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler unsubscribing on another thread,
            // between the null check and the call, cannot leave a null to invoke. With no
            // subscribers, the method does nothing.
            PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
