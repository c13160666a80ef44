/*
 * Stores one visibility flag for each of twenty guardrail fields, all true on a freshly
 * constructed instance, and exposes each as a bool property that notifies listeners through
 * PropertyChanged. Setters write the backing field and raise the event only when the value
 * differs. The fields, not the properties, carry [DataMember], so the serializer restores state
 * without calling setters or raising events. The class keeps no state beyond these flags and its
 * subscriber list.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// [DataContract] makes serialization opt-in, so only the fields marked [DataMember] below are
    /// written. The properties and the event are not.
    /// </summary>
    [DataContract]
    public class GuardrailFieldVisibilitySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults of true apply only when the object is built with new. The DataContract
        /// serializer skips initializers, so a flag missing from stored data deserializes as false.
        /// </summary>
        [DataMember]
        private bool _GPSInformation = true;

        /// <summary>
        /// Serialized as _MP but exposed and notified as Milepoint. The stored name and the public
        /// name are changed independently.
        /// </summary>
        [DataMember]
        private bool _MP = true;

        /// <summary>
        /// ApproachEnd and IsApproachFlared are separate flags, as are DepartingEnd and
        /// IsDepartingFlared. Hiding one of a pair leaves the other as it was.
        /// </summary>
        [DataMember]
        private bool _ApproachEnd = true;

        [DataMember]
        private bool _Clearance = true;

        [DataMember]
        private bool _DateBuilt = true;

        [DataMember]
        private bool _DateInventoried = true;

        [DataMember]
        private bool _DepartingEnd = true;

        [DataMember]
        private bool _Description = true;

        /// <summary>
        /// HasReflectors and ReflectorCount do not depend on each other. Turning off HasReflectors
        /// does not hide ReflectorCount.
        /// </summary>
        [DataMember]
        private bool _HasReflectors = true;

        [DataMember]
        private bool _IsApproachFlared = true;

        [DataMember]
        private bool _IsDepartingFlared = true;

        [DataMember]
        private bool _LateralOffset = true;

        /// <summary>
        /// LengthCalculated and LengthUser are two separate toggles. Either, both or neither can be
        /// on.
        /// </summary>
        [DataMember]
        private bool _LengthCalculated = true;

        [DataMember]
        private bool _LengthUser = true;

        [DataMember]
        private bool _Memo = true;

        [DataMember]
        private bool _PostSpacing = true;

        [DataMember]
        private bool _RailHeight = true;

        [DataMember]
        private bool _ReflectorCount = true;

        [DataMember]
        private bool _SideOfStreet = true;

        /// <summary>
        /// The name UserGrailID is used as it stands in both the field and the notified property
        /// name.
        /// </summary>
        [DataMember]
        private bool _UserGrailID = true;

        /// <summary>
        /// Summary for GPSInformation
        /// </summary>
        public bool GPSInformation
        {
            // The getter returns the stored flag as is. The setter only writes and notifies when
            // the incoming value differs, so repeating a value is silent.
            get { return _GPSInformation; }
            set
            {
                if ( _GPSInformation != value )
                {
                    _GPSInformation = value;
                    // The event carries the property name. Bindings compare this string with the
                    // property they watch, so it has to stay in step with the property name.
                    OnPropertyChanged( "GPSInformation" );
                }
            }
        }

        /// <summary>
        /// Summary for Milepoint
        /// </summary>
        public bool Milepoint
        {
            get { return _MP; }
            set
            {
                if ( _MP != value )
                {
                    _MP = value;
                    // Notifies as Milepoint even though the field is _MP, because listeners bind
                    // to the property.
                    OnPropertyChanged( "Milepoint" );
                }
            }
        }

        /// <summary>
        /// Summary for ApproachEnd
        /// </summary>
        public bool ApproachEnd
        {
            get { return _ApproachEnd; }
            set
            {
                if ( _ApproachEnd != value )
                {
                    _ApproachEnd = value;
                    OnPropertyChanged( "ApproachEnd" );
                }
            }
        }

        /// <summary>
        /// Summary for Clearance
        /// </summary>
        public bool Clearance
        {
            get { return _Clearance; }
            set
            {
                if ( _Clearance != value )
                {
                    _Clearance = value;
                    OnPropertyChanged( "Clearance" );
                }
            }
        }

        /// <summary>
        /// Summary for DateBuilt
        /// </summary>
        public bool DateBuilt
        {
            get { return _DateBuilt; }
            set
            {
                // Each date flag changes only its own field. No setter here touches a second flag.
                if ( _DateBuilt != value )
                {
                    _DateBuilt = value;
                    OnPropertyChanged( "DateBuilt" );
                }
            }
        }

        /// <summary>
        /// Summary for DateInventoried
        /// </summary>
        public bool DateInventoried
        {
            get { return _DateInventoried; }
            set
            {
                if ( _DateInventoried != value )
                {
                    _DateInventoried = value;
                    OnPropertyChanged( "DateInventoried" );
                }
            }
        }

        /// <summary>
        /// Summary for DepartingEnd
        /// </summary>
        public bool DepartingEnd
        {
            get { return _DepartingEnd; }
            set
            {
                if ( _DepartingEnd != value )
                {
                    _DepartingEnd = value;
                    OnPropertyChanged( "DepartingEnd" );
                }
            }
        }

        /// <summary>
        /// Summary for Description
        /// </summary>
        public bool Description
        {
            get { return _Description; }
            set
            {
                if ( _Description != value )
                {
                    _Description = value;
                    OnPropertyChanged( "Description" );
                }
            }
        }

        /// <summary>
        /// Summary for HasReflectors
        /// </summary>
        public bool HasReflectors
        {
            get { return _HasReflectors; }
            set
            {
                if ( _HasReflectors != value )
                {
                    _HasReflectors = value;
                    OnPropertyChanged( "HasReflectors" );
                }
            }
        }

        /// <summary>
        /// Summary for IsApproachFlared
        /// </summary>
        public bool IsApproachFlared
        {
            get { return _IsApproachFlared; }
            set
            {
                if ( _IsApproachFlared != value )
                {
                    _IsApproachFlared = value;
                    // The flared flags notify under their own names. Anything reacting to
                    // approach-end visibility has to watch ApproachEnd and IsApproachFlared
                    // separately.
                    OnPropertyChanged( "IsApproachFlared" );
                }
            }
        }

        /// <summary>
        /// Summary for IsDepartingFlared
        /// </summary>
        public bool IsDepartingFlared
        {
            get { return _IsDepartingFlared; }
            set
            {
                if ( _IsDepartingFlared != value )
                {
                    _IsDepartingFlared = value;
                    OnPropertyChanged( "IsDepartingFlared" );
                }
            }
        }

        /// <summary>
        /// Summary for LateralOffset
        /// </summary>
        public bool LateralOffset
        {
            get { return _LateralOffset; }
            set
            {
                if ( _LateralOffset != value )
                {
                    _LateralOffset = value;
                    OnPropertyChanged( "LateralOffset" );
                }
            }
        }

        /// <summary>
        /// Summary for LengthCalculated
        /// </summary>
        public bool LengthCalculated
        {
            get { return _LengthCalculated; }
            set
            {
                if ( _LengthCalculated != value )
                {
                    // Writing the field before raising the event means handlers that read
                    // LengthCalculated see the value just set.
                    _LengthCalculated = value;
                    OnPropertyChanged( "LengthCalculated" );
                }
            }
        }

        /// <summary>
        /// Summary for LengthUser
        /// </summary>
        public bool LengthUser
        {
            get { return _LengthUser; }
            set
            {
                if ( _LengthUser != value )
                {
                    _LengthUser = value;
                    OnPropertyChanged( "LengthUser" );
                }
            }
        }

        /// <summary>
        /// Summary for Memo
        /// </summary>
        public bool Memo
        {
            get { return _Memo; }
            set
            {
                if ( _Memo != value )
                {
                    _Memo = value;
                    OnPropertyChanged( "Memo" );
                }
            }
        }

        /// <summary>
        /// Summary for PostSpacing
        /// </summary>
        public bool PostSpacing
        {
            get { return _PostSpacing; }
            set
            {
                if ( _PostSpacing != value )
                {
                    _PostSpacing = value;
                    OnPropertyChanged( "PostSpacing" );
                }
            }
        }

        /// <summary>
        /// Summary for RailHeight
        /// </summary>
        public bool RailHeight
        {
            get { return _RailHeight; }
            set
            {
                if ( _RailHeight != value )
                {
                    // RailHeight follows the same compare, write, notify order as every other
                    // setter in the class.
                    _RailHeight = value;
                    OnPropertyChanged( "RailHeight" );
                }
            }
        }

        /// <summary>
        /// Summary for ReflectorCount
        /// </summary>
        public bool ReflectorCount
        {
            get { return _ReflectorCount; }
            set
            {
                if ( _ReflectorCount != value )
                {
                    _ReflectorCount = value;
                    OnPropertyChanged( "ReflectorCount" );
                }
            }
        }

        /// <summary>
        /// Summary for SideOfStreet
        /// </summary>
        public bool SideOfStreet
        {
            get { return _SideOfStreet; }
            set
            {
                if ( _SideOfStreet != value )
                {
                    _SideOfStreet = value;
                    OnPropertyChanged( "SideOfStreet" );
                }
            }
        }

        /// <summary>
        /// Summary for UserGrailID
        /// </summary>
        public bool UserGrailID
        {
            get { return _UserGrailID; }
            set
            {
                if ( _UserGrailID != value )
                {
                    // Setting UserGrailID to its current value returns without raising
                    // PropertyChanged.
                    _UserGrailID = value;
                    OnPropertyChanged( "UserGrailID" );
                }
            }
        }

        /// <summary>
        /// NonSerialized is aimed at the event's backing delegate field, keeping subscribers out of
        /// formatters that honour it. The DataContract serializer ignores it anyway, since it is
        /// not a DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The only place PropertyChanged is raised. A subclass can override it to observe or
        /// reroute every flag change.
        /// </summary>
        protected virtual void OnPropertyChanged( string propertyName )
        {
            // The local copy guards against the delegate becoming null between the check and the
            // call if a handler is removed on another thread.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null ) handler( this, new PropertyChangedEventArgs( propertyName ) );
        }
    }
}
