/*
 * Stores one on/off flag per driveway field and exposes each as a bool property whose setter
 * stores the value and raises PropertyChanged only when the value actually changes. Every flag
 * starts as true on a newly constructed instance. The [DataMember] attribute sits on the private
 * backing fields, not on the properties, so the DataContract serializer reads and writes the
 * fields directly. Deserializing therefore never runs a setter and never raises an event.
 * OnPropertyChanged is the single point through which notifications leave the class, and the event
 * itself is kept out of serialization.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Summary for DrivewayFieldVisibilitySettings
    /// </summary>
    [DataContract]
    public class DrivewayFieldVisibilitySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Each flag is serialized under its field name, so renaming a field changes the stored
        /// contract and saved data under the old name no longer maps onto it. With no Order given,
        /// the serializer writes members alphabetically, not in declaration order. The DataContract
        /// serializer builds objects without running field initializers, so the "= true" defaults
        /// apply only to instances made with new. A member missing from stored data comes back
        /// false.
        /// </summary>
        [DataMember]
        private bool _GPSInformation = true;

        /// <summary>
        /// Backs the Milepoint property. The stored name is _MP while the public and notified name
        /// is Milepoint, so renaming one does not rename the other.
        /// </summary>
        [DataMember]
        private bool _MP = true;

        [DataMember]
        private bool _Address = true;

        /// <summary>
        /// Declared ahead of _CulvertCondition, but the serialized order is alphabetical, so moving
        /// these declarations has no effect on the stored form.
        /// </summary>
        [DataMember]
        private bool _CulvertType = true;

        [DataMember]
        private bool _CulvertCondition = true;

        [DataMember]
        private bool _CulvertEntranceStructure = true;

        [DataMember]
        private bool _CulvertExitStructure = true;

        [DataMember]
        private bool _CulvertHazard = true;

        [DataMember]
        private bool _CulvertLength = true;

        [DataMember]
        private bool _CulvertSize = true;

        [DataMember]
        private bool _Description = true;

        /// <summary>
        /// The left and right flare, radius and sight flags are independent fields. Hiding one side
        /// leaves the matching flag on the other side unchanged.
        /// </summary>
        [DataMember]
        private bool _LeftFlare = true;

        [DataMember]
        private bool _LeftRadius = true;

        [DataMember]
        private bool _LeftSight = true;

        [DataMember]
        private bool _Memo = true;

        /// <summary>
        /// A plain flag like the others. Nothing in this class links it to the ...Unit flags
        /// further down, despite the shared word.
        /// </summary>
        [DataMember]
        private bool _MultiUnit = true;

        [DataMember]
        private bool _ParcelNumber = true;

        [DataMember]
        private bool _PermitNumber = true;

        [DataMember]
        private bool _RightFlare = true;

        [DataMember]
        private bool _RightRadius = true;

        [DataMember]
        private bool _RightSight = true;

        [DataMember]
        private bool _Slope = true;

        [DataMember]
        private bool _SurfaceLength = true;

        [DataMember]
        private bool _SurfaceType = true;

        [DataMember]
        private bool _SurfaceWidth = true;

        [DataMember]
        private bool _TrafficSeparator = true;

        /// <summary>
        /// Each ...Unit flag is separate from the flag of the same stem. Setting RightFlare to
        /// false, for example, leaves RightFlareUnit true, so each pair has to be set on its own.
        /// </summary>
        [DataMember]
        private bool _RightFlareUnit = true;

        [DataMember]
        private bool _RightRadiusUnit = true;

        [DataMember]
        private bool _RightSightUnit = true;

        [DataMember]
        private bool _LeftFlareUnit = true;

        [DataMember]
        private bool _LeftRadiusUnit = true;

        [DataMember]
        private bool _LeftSightUnit = true;

        /// <summary>
        /// Every property below follows this pattern: the getter returns the backing field, and the
        /// setter compares before writing. Setting GPSInformation to true while it is already true
        /// changes nothing and raises no event, which keeps two-way bindings from looping on their
        /// own echoed values.
        /// </summary>
        public bool GPSInformation
        {
            get { return _GPSInformation; }
            set
            {
                if ( _GPSInformation != value )
                {
                    // The field is written before OnPropertyChanged runs, so a handler that reads
                    // the property sees the new value. Swapping these two lines would hand
                    // listeners the old value.
                    _GPSInformation = value;
                    // This string must equal the property name exactly, because bound controls
                    // match on it. A mismatch raises no error but leaves those controls showing a
                    // stale value.
                    OnPropertyChanged( "GPSInformation" );
                }
            }
        }

        /// <summary>
        /// Reads and writes _MP, so a search for a field named after the property will not find it.
        /// </summary>
        public bool Milepoint
        {
            get { return _MP; }
            set
            {
                if ( _MP != value )
                {
                    _MP = value;
                    // Notifies with the property name, not the field name, because listeners watch
                    // properties.
                    OnPropertyChanged( "Milepoint" );
                }
            }
        }

        public bool Address
        {
            get { return _Address; }
            set
            {
                if ( _Address != value )
                {
                    _Address = value;
                    OnPropertyChanged( "Address" );
                }
            }
        }

        /// <summary>
        /// CulvertCondition through CulvertType each raise only their own name. A listener can
        /// react to one culvert flag without the others being reported as changed.
        /// </summary>
        public bool CulvertCondition
        {
            get { return _CulvertCondition; }
            set
            {
                if ( _CulvertCondition != value )
                {
                    _CulvertCondition = value;
                    OnPropertyChanged( "CulvertCondition" );
                }
            }
        }

        public bool CulvertEntranceStructure
        {
            get { return _CulvertEntranceStructure; }
            set
            {
                if ( _CulvertEntranceStructure != value )
                {
                    _CulvertEntranceStructure = value;
                    OnPropertyChanged( "CulvertEntranceStructure" );
                }
            }
        }

        public bool CulvertExitStructure
        {
            get { return _CulvertExitStructure; }
            set
            {
                if ( _CulvertExitStructure != value )
                {
                    _CulvertExitStructure = value;
                    OnPropertyChanged( "CulvertExitStructure" );
                }
            }
        }

        public bool CulvertHazard
        {
            get { return _CulvertHazard; }
            set
            {
                if ( _CulvertHazard != value )
                {
                    _CulvertHazard = value;
                    OnPropertyChanged( "CulvertHazard" );
                }
            }
        }

        public bool CulvertLength
        {
            get { return _CulvertLength; }
            set
            {
                if ( _CulvertLength != value )
                {
                    _CulvertLength = value;
                    OnPropertyChanged( "CulvertLength" );
                }
            }
        }

        public bool CulvertSize
        {
            get { return _CulvertSize; }
            set
            {
                if ( _CulvertSize != value )
                {
                    _CulvertSize = value;
                    OnPropertyChanged( "CulvertSize" );
                }
            }
        }

        public bool CulvertType
        {
            get { return _CulvertType; }
            set
            {
                if ( _CulvertType != value )
                {
                    _CulvertType = value;
                    OnPropertyChanged( "CulvertType" );
                }
            }
        }

        /// <summary>
        /// Only this one flag changes here. No setter in the class cascades into another flag, so
        /// turning off several fields means setting each property separately.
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
        /// Summary for LeftFlare
        /// </summary>
        public bool LeftFlare
        {
            // Each side-specific property notifies under its own name. A handler that shows or
            // hides a left-side column needs to listen for LeftFlare, LeftRadius and LeftSight
            // individually.
            get { return _LeftFlare; }
            set
            {
                if ( _LeftFlare != value )
                {
                    _LeftFlare = value;
                    OnPropertyChanged( "LeftFlare" );
                }
            }
        }

        /// <summary>
        /// Summary for LeftRadius
        /// </summary>
        public bool LeftRadius
        {
            get { return _LeftRadius; }
            set
            {
                if ( _LeftRadius != value )
                {
                    _LeftRadius = value;
                    OnPropertyChanged( "LeftRadius" );
                }
            }
        }

        /// <summary>
        /// Summary for LeftSight
        /// </summary>
        public bool LeftSight
        {
            get { return _LeftSight; }
            set
            {
                if ( _LeftSight != value )
                {
                    _LeftSight = value;
                    OnPropertyChanged( "LeftSight" );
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
        /// Summary for MultiUnit
        /// </summary>
        public bool MultiUnit
        {
            get { return _MultiUnit; }
            set
            {
                if ( _MultiUnit != value )
                {
                    _MultiUnit = value;
                    OnPropertyChanged( "MultiUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for ParcelNumber
        /// </summary>
        public bool ParcelNumber
        {
            // ParcelNumber and PermitNumber are independent toggles with the same
            // compare-then-notify setter.
            get { return _ParcelNumber; }
            set
            {
                if ( _ParcelNumber != value )
                {
                    _ParcelNumber = value;
                    OnPropertyChanged( "ParcelNumber" );
                }
            }
        }

        /// <summary>
        /// Summary for PermitNumber
        /// </summary>
        public bool PermitNumber
        {
            get { return _PermitNumber; }
            set
            {
                if ( _PermitNumber != value )
                {
                    _PermitNumber = value;
                    OnPropertyChanged( "PermitNumber" );
                }
            }
        }

        /// <summary>
        /// Summary for RightFlare
        /// </summary>
        public bool RightFlare
        {
            get { return _RightFlare; }
            set
            {
                if ( _RightFlare != value )
                {
                    _RightFlare = value;
                    OnPropertyChanged( "RightFlare" );
                }
            }
        }

        /// <summary>
        /// Summary for RightRadius
        /// </summary>
        public bool RightRadius
        {
            get { return _RightRadius; }
            set
            {
                if ( _RightRadius != value )
                {
                    _RightRadius = value;
                    OnPropertyChanged( "RightRadius" );
                }
            }
        }

        /// <summary>
        /// Summary for RightSight
        /// </summary>
        public bool RightSight
        {
            get { return _RightSight; }
            set
            {
                if ( _RightSight != value )
                {
                    _RightSight = value;
                    OnPropertyChanged( "RightSight" );
                }
            }
        }

        /// <summary>
        /// Summary for Slope
        /// </summary>
        public bool Slope
        {
            // Slope and the Surface... properties below use the same pattern. Repeating a value
            // that is already stored is silent.
            get { return _Slope; }
            set
            {
                if ( _Slope != value )
                {
                    _Slope = value;
                    OnPropertyChanged( "Slope" );
                }
            }
        }

        /// <summary>
        /// Summary for SurfaceLength
        /// </summary>
        public bool SurfaceLength
        {
            get { return _SurfaceLength; }
            set
            {
                if ( _SurfaceLength != value )
                {
                    _SurfaceLength = value;
                    OnPropertyChanged( "SurfaceLength" );
                }
            }
        }

        /// <summary>
        /// Summary for SurfaceType
        /// </summary>
        public bool surfaceType
        {
            // This property is spelled with a lower-case s, and its notification uses the same
            // spelling. Bindings and any code that names it by string must use "surfaceType",
            // while its backing field and serialized member stay _SurfaceType.
            get { return _SurfaceType; }
            set
            {
                if ( _SurfaceType != value )
                {
                    _SurfaceType = value;
                    OnPropertyChanged( "surfaceType" );
                }
            }
        }

        /// <summary>
        /// Summary for SurfaceWidth
        /// </summary>
        public bool SurfaceWidth
        {
            get { return _SurfaceWidth; }
            set
            {
                if ( _SurfaceWidth != value )
                {
                    _SurfaceWidth = value;
                    OnPropertyChanged( "SurfaceWidth" );
                }
            }
        }

        /// <summary>
        /// Summary for TrafficSeparator
        /// </summary>
        public bool TrafficSeparator
        {
            // TrafficSeparator is the last of the plain field flags. The remaining properties are
            // the ...Unit toggles.
            get { return _TrafficSeparator; }
            set
            {
                if ( _TrafficSeparator != value )
                {
                    _TrafficSeparator = value;
                    OnPropertyChanged( "TrafficSeparator" );
                }
            }
        }

        /// <summary>
        /// Summary for LeftFlareUnit
        /// </summary>
        public bool LeftFlareUnit
        {
            // Changing LeftFlareUnit leaves LeftFlare untouched, and the reverse holds too. Only
            // the named flag changes and notifies.
            get { return _LeftFlareUnit; }
            set
            {
                if ( _LeftFlareUnit != value )
                {
                    _LeftFlareUnit = value;
                    OnPropertyChanged( "LeftFlareUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for LeftRadiusUnit
        /// </summary>
        public bool LeftRadiusUnit
        {
            get { return _LeftRadiusUnit; }
            set
            {
                if ( _LeftRadiusUnit != value )
                {
                    _LeftRadiusUnit = value;
                    OnPropertyChanged( "LeftRadiusUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for LeftSightUnit
        /// </summary>
        public bool LeftSightUnit
        {
            get { return _LeftSightUnit; }
            set
            {
                if ( _LeftSightUnit != value )
                {
                    _LeftSightUnit = value;
                    OnPropertyChanged( "LeftSightUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for RightFlareUnit
        /// </summary>
        public bool RightFlareUnit
        {
            // The right-side ...Unit properties mirror the left-side ones, each backed by its own
            // serialized field.
            get { return _RightFlareUnit; }
            set
            {
                if ( _RightFlareUnit != value )
                {
                    _RightFlareUnit = value;
                    OnPropertyChanged( "RightFlareUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for RightRadiusUnit
        /// </summary>
        public bool RightRadiusUnit
        {
            get { return _RightRadiusUnit; }
            set
            {
                if ( _RightRadiusUnit != value )
                {
                    _RightRadiusUnit = value;
                    OnPropertyChanged( "RightRadiusUnit" );
                }
            }
        }

        /// <summary>
        /// Summary for RightSightUnit
        /// </summary>
        public bool RightSightUnit
        {
            get { return _RightSightUnit; }
            set
            {
                if ( _RightSightUnit != value )
                {
                    _RightSightUnit = value;
                    OnPropertyChanged( "RightSightUnit" );
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated delegate field behind the
        /// event, so formatters that honour that attribute skip the subscriber list. The
        /// DataContract serializer already skips the field because it has no [DataMember].
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can intercept or extend notifications. Every setter calls it only
        /// after its field has been updated.
        /// </summary>
        protected virtual void OnPropertyChanged( string propertyName )
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot turn that call into a
            // NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null ) handler( this, new PropertyChangedEventArgs( propertyName ) );
        }

        #endregion
    }
}
