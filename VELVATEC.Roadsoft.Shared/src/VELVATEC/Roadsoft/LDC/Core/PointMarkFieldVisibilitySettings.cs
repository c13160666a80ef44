/*
 * Stores visibility flags for point-mark fields and exposes them as bool properties that raise
 * PropertyChanged only on a real change. All but one flag are plain bools restored straight into
 * their fields by the DataContract serializer. CityTwp is kept as a nullable bool, and its getter
 * treats null as true. As elsewhere, deserializing never runs a setter or raises an event.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    [DataContract]
    public class PointMarkFieldVisibilitySettings: INotifyPropertyChanged
    {
        /// <summary>
        /// Plain bool flags are true only on instances built with new. The DataContract serializer
        /// skips initializers, so a plain flag absent from stored data reads false afterwards.
        /// </summary>
        [DataMember]
        private bool _BlackContrast = true;

        /// <summary>
        /// The only nullable flag. If stored data lacks this member, the serializer leaves it null,
        /// and the CityTwp getter reads null as true. This flag therefore stays visible where a
        /// plain bool would come back false.
        /// </summary>
        [DataMember]
        private bool? _CityTwp = true;

        [DataMember]
        private bool _Color = true;

        [DataMember]
        private bool _Condition = true;

        [DataMember]
        private bool _DateApplied = true;

        [DataMember]
        private bool _Description = true;

        [DataMember]
        private bool _GPSInformation = true;

        [DataMember]
        private bool _InspectionDate = true;

        [DataMember]
        private bool _Intersection = true;

        [DataMember]
        private bool _LaneDirection = true;

        [DataMember]
        private bool _LateralOffset = true;

        [DataMember]
        private bool _Length = true;

        [DataMember]
        private bool _MarkType = true;

        [DataMember]
        private bool _Material = true;

        [DataMember]
        private bool _MaterialThickness = true;

        [DataMember]
        private bool _Memo = true;

        /// <summary>
        /// Here the milepoint flag is serialized as _Milepoint, matching its property name.
        /// </summary>
        [DataMember]
        private bool _Milepoint = true;

        [DataMember]
        private bool _OffsetSide = true;

        [DataMember]
        private bool _ProjectID = true;

        [DataMember]
        private bool _Recessed = true;

        /// <summary>
        /// RefDist and UserRefDist are independent flags. Hiding one leaves the other unchanged.
        /// </summary>
        [DataMember]
        private bool _RefDist = true;

        [DataMember]
        private bool _ScheduledReplacementYear = true;

        [DataMember]
        private bool _UserRefDist = true;

        [DataMember]
        private bool _Width = true;
        
        /// <summary>
        /// Each property uses the same shape: the getter returns the field, and the setter writes
        /// and notifies only when the value differs. Setting BlackContrast to true while it is
        /// already true raises nothing.
        /// </summary>
        public bool BlackContrast
        {
            get { return _BlackContrast; }
            set
            {
                if ( _BlackContrast != value )
                {
                    _BlackContrast = value;
                    // The notified string must match the property name exactly, because bound
                    // controls filter on it.
                    OnPropertyChanged( "BlackContrast" );
                }
            }
        }

        public bool CityTwp
        {
            get
            {
                // Null and true both read as true, and only a stored false reads as false. For
                // example, null gives true, true gives true, and false gives false.
                return !_CityTwp.HasValue || _CityTwp.Value;
            }
            set
            {
                // The bool is lifted for comparison with the nullable field. If the field is null
                // and the value is true, null != true holds, so the field is written and an event
                // is raised even though the getter already returned true.
                if ( _CityTwp != value )
                {
                    // After any assignment the field holds a real value and is never null again
                    // for this instance.
                    _CityTwp = value;
                    // Notifies as CityTwp, the property name, not the field name.
                    OnPropertyChanged( "CityTwp" );
                }
            }
        }

        public bool Color
        {
            get { return _Color; }
            set
            {
                if ( _Color != value )
                {
                    _Color = value;
                    OnPropertyChanged( "Color" );
                }
            }
        }

        public bool Condition
        {
            get { return _Condition; }
            set
            {
                if ( _Condition != value )
                {
                    _Condition = value;
                    OnPropertyChanged( "Condition" );
                }
            }
        }

        public bool DateApplied
        {
            get { return _DateApplied; }
            set
            {
                if ( _DateApplied != value )
                {
                    _DateApplied = value;
                    OnPropertyChanged( "DateApplied" );
                }
            }
        }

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

        public bool GPSInformation
        {
            get { return _GPSInformation; }
            set
            {
                if ( _GPSInformation != value )
                {
                    _GPSInformation = value;
                    OnPropertyChanged( "GPSInformation" );
                }
            }
        }

        public bool InspectionDate
        {
            get { return _InspectionDate; }
            set
            {
                if ( _InspectionDate != value )
                {
                    _InspectionDate = value;
                    OnPropertyChanged( "InspectionDate" );
                }
            }
        }

        public bool Intersection
        {
            get { return _Intersection; }
            set
            {
                if ( _Intersection != value )
                {
                    _Intersection = value;
                    OnPropertyChanged( "Intersection" );
                }
            }
        }

        /// <summary>
        /// LaneDirection, LateralOffset and the other flags each change only their own field. No
        /// setter cascades into another.
        /// </summary>
        public bool LaneDirection
        {
            get { return _LaneDirection; }
            set
            {
                if ( _LaneDirection != value )
                {
                    _LaneDirection = value;
                    OnPropertyChanged( "LaneDirection" );
                }
            }
        }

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

        public bool Length
        {
            get { return _Length; }
            set
            {
                if ( _Length != value )
                {
                    _Length = value;
                    OnPropertyChanged( "Length" );
                }
            }
        }

        /// <summary>
        /// MarkType and Material are separate toggles. Hiding one does not hide the other.
        /// </summary>
        public bool MarkType
        {
            get { return _MarkType; }
            set
            {
                if ( _MarkType != value )
                {
                    _MarkType = value;
                    OnPropertyChanged( "MarkType" );
                }
            }
        }

        public bool Material
        {
            get { return _Material; }
            set
            {
                if ( _Material != value )
                {
                    _Material = value;
                    OnPropertyChanged( "Material" );
                }
            }
        }

        /// <summary>
        /// MaterialThickness is independent of Material, so hiding Material leaves
        /// MaterialThickness as it was.
        /// </summary>
        public bool MaterialThickness
        {
            get { return _MaterialThickness; }
            set
            {
                if ( _MaterialThickness != value )
                {
                    _MaterialThickness = value;
                    OnPropertyChanged( "MaterialThickness" );
                }
            }
        }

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

        public bool Milepoint
        {
            get { return _Milepoint; }
            set
            {
                if ( _Milepoint != value )
                {
                    // The field is updated before the event, so handlers reading Milepoint see the
                    // new value.
                    _Milepoint = value;
                    OnPropertyChanged( "Milepoint" );
                }
            }
        }


        public bool OffsetSide
        {
            get { return _OffsetSide; }
            set
            {
                if ( _OffsetSide != value )
                {
                    _OffsetSide = value;
                    OnPropertyChanged( "OffsetSide" );
                }
            }
        }

        public bool ProjectID
        {
            get { return _ProjectID; }
            set
            {
                if ( _ProjectID != value )
                {
                    _ProjectID = value;
                    OnPropertyChanged( "ProjectID" );
                }
            }
        }

        /// <summary>
        /// Recessed uses the same compare-then-notify setter. Assigning the current value is
        /// silent.
        /// </summary>
        public bool Recessed
        {
            get { return _Recessed; }
            set
            {
                if ( _Recessed != value )
                {
                    _Recessed = value;
                    OnPropertyChanged( "Recessed" );
                }
            }
        }

        public bool RefDist
        {
            get { return _RefDist; }
            set
            {
                if ( _RefDist != value )
                {
                    _RefDist = value;
                    OnPropertyChanged( "RefDist" );
                }
            }
        }

        /// <summary>
        /// ScheduledReplacementYear notifies under its full property name.
        /// </summary>
        public bool ScheduledReplacementYear
        {
            get { return _ScheduledReplacementYear; }
            set
            {
                if ( _ScheduledReplacementYear != value )
                {
                    _ScheduledReplacementYear = value;
                    OnPropertyChanged( "ScheduledReplacementYear" );
                }
            }
        }

        public bool UserRefDist
        {
            get { return _UserRefDist; }
            set
            {
                if ( _UserRefDist != value )
                {
                    _UserRefDist = value;
                    OnPropertyChanged( "UserRefDist" );
                }
            }
        }


        /// <summary>
        /// Width is the last flag. Like the others, it changes only its own field.
        /// </summary>
        public bool Width
        {
            get { return _Width; }
            set
            {
                if ( _Width != value )
                {
                    _Width = value;
                    OnPropertyChanged( "Width" );
                }
            }
        }


        /// <summary>
        /// NonSerialized targets the event's delegate field, so formatters that honour it skip
        /// subscribers. The DataContract serializer skips it because it has no DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The single point where PropertyChanged is raised. It is virtual so a subclass can
        /// observe every flag change.
        /// </summary>
        protected virtual void OnPropertyChanged( string propertyName )
        {
            // Copying to a local prevents a NullReferenceException if the last handler is removed
            // on another thread between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null ) handler( this, new PropertyChangedEventArgs( propertyName ) );
        }
    }
}
