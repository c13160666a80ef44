/*
 * Holds a visibility flag per support field for the UI, with every flag true on a new instance.
 * Each public bool property reads a private [DataMember] field; its setter writes it and raises
 * PropertyChanged with the property name, only when the value changes. DataContract serialization
 * saves these fields under their field names, which differ from several property names, such as
 * _MP for Milepoint and _type for Type. CityTwp uses a nullable field so that a missing saved
 * value reads as visible, while a missing plain bool member loads as false.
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
    public class SupportFieldVisibilitySettings : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// bool? lets saved data that lacks this member load as null instead of false. The getter
        /// turns null into true, so the city/township field stays shown.
        /// </summary>
        [DataMember]
        private bool? _CityTwp = true;
        [DataMember]
        private bool _GPSInformation = true;
        [DataMember]
        private bool _ReferenceDistance = true;
        [DataMember]
        private bool _IntersectionName = true;
        [DataMember]
        private bool _MP = true;
        [DataMember]
        private bool _LatOffset = true;
        [DataMember]
        private bool _Description = true;
        [DataMember]
        private bool _LocaleType = true;
        [DataMember]
        private bool _SideOfStreet = true;

        /// <summary>
        /// Saved under the lower-case field names _type, _length and _size, while the properties
        /// and event strings use Type, Length and Size. Renaming either side affects only that
        /// side: saved data follows the field, and listeners follow the property.
        /// </summary>
        [DataMember]
        private bool _type = true;
        [DataMember]
        private bool _Material = true;
        [DataMember]
        private bool _BaseType = true;
        [DataMember]
        private bool _NumberOfLegs = true;

        [DataMember]
        private bool _length = true;

        [DataMember]
        private bool _size = true;
        [DataMember]
        private bool _Memo = true;

        [DataMember]
        private bool _LengthUnit = true;
        [DataMember]
        private bool _PayCode = true;
        [DataMember]
        private bool _Status = true;
        [DataMember]
        private bool _LogJobNumber = true;

        /// <summary>
        /// The only property here backed by a nullable field, so its getter and setter handle the
        /// null case unlike the plain flags.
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
                // Comparing bool? with bool means that from a null field, assigning true still
                // counts as a change. It stores true and raises PropertyChanged, although the
                // getter already read true.
                if (_CityTwp != value)
                {
                    _CityTwp = value;
                    OnPropertyChanged("CityTwp");
                }
            }
        }

        public bool GPSInformation
        {
            get
            {
                return _GPSInformation;
            }
            set
            {
                if (_GPSInformation != value)
                {
                    _GPSInformation = value;
                    OnPropertyChanged("GPSInformation");
                }
            }
        }

        /// <summary>
        /// Milepoint is backed by _MP. The event names the property, and the saved data names the
        /// field.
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

        public bool SideOfStreet
        {
            get
            {
                return _SideOfStreet;
            }
            set
            {
                if (_SideOfStreet != value)
                {
                    _SideOfStreet = value;
                    OnPropertyChanged("SideOfStreet");
                }
            }
        }

        public bool LatOffset
        {
            get
            {
                return _LatOffset;
            }
            set
            {
                if (_LatOffset != value)
                {
                    _LatOffset = value;
                    OnPropertyChanged("LatOffset");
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
        /// Raises "Type", the property name, not "_type", so listeners comparing PropertyName
        /// against the bound property react.
        /// </summary>
        public bool Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public bool Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    OnPropertyChanged("Size");
                }
            }
        }

        public bool Length
        {
            get
            {
                return _length;
            }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        public bool NumberOfLegs
        {
            get
            {
                return _NumberOfLegs;
            }
            set
            {
                if (_NumberOfLegs != value)
                {
                    _NumberOfLegs = value;
                    OnPropertyChanged("NumberOfLegs");
                }
            }
        }

        public bool Material
        {
            get
            {
                return _Material;
            }
            set
            {
                if (_Material != value)
                {
                    _Material = value;
                    OnPropertyChanged("Material");
                }
            }
        }

        public bool BaseType
        {
            get
            {
                return _BaseType;
            }
            set
            {
                if (_BaseType != value)
                {
                    _BaseType = value;
                    OnPropertyChanged("BaseType");
                }
            }
        }

        public bool LocaleType
        {
            get
            {
                return _LocaleType;
            }
            set
            {
                if (_LocaleType != value)
                {
                    _LocaleType = value;
                    OnPropertyChanged("LocaleType");
                }
            }
        }

        public bool PayCode
        {
            get
            {
                return _PayCode;
            }
            set
            {
                if (_PayCode != value)
                {
                    _PayCode = value;
                    OnPropertyChanged("PayCode");
                }
            }
        }

        /// <summary>
        /// Follows the same compare, write, then notify order. Notifying before the write would let
        /// a handler read the old value.
        /// </summary>
        public bool LogJobNumber
        {
            get
            {
                return _LogJobNumber;
            }
            set
            {
                if (_LogJobNumber != value)
                {
                    _LogJobNumber = value;
                    OnPropertyChanged("LogJobNumber");
                }
            }
        }

        public bool Status
        {
            get
            {
                return _Status;
            }
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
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

        /// <summary>
        /// Not a [DataMember], so handlers are never saved, and a loaded instance starts with no
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each setter calls this only after its field changes. It is virtual so a derived class
        /// can extend the notification.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Taking a local copy avoids invoking a null delegate if the last handler is removed
            // between the check and the call. With no handlers, nothing is raised.
            PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
            {
                tmp(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
