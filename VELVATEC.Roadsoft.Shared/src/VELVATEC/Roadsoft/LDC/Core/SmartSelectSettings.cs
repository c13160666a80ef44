/*
 * Stores whether smart select is on and a radius, serialized through their fields. The radius
 * setter clamps input to the range 5 to 75 before comparing, and raises PropertyChanged only on a
 * real change.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Summary for SmartSelectSettings
    /// </summary>
    [DataContract]
    public class SmartSelectSettings : INotifyPropertyChanged
    {
        [DataMember]
        private bool _enabled = true;

        /// <summary>
        /// Defaults to 20. Deserialization writes this field directly, so a stored value outside 5
        /// to 75 is not clamped.
        /// </summary>
        [DataMember]
        private double _radius = 20;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if ( _enabled != value )
                {
                    _enabled = value;
                    OnPropertyChanged( "Enabled" );
                }
            }
        }

        public double Radius
        {
            get { return _radius; }
            set
            {
                // Clamping happens before the comparison. For example, 3 becomes 5, 100 becomes
                // 75, and 40 stays 40. Setting 100 while the radius is already 75 raises no event.
                if ( value <= 5 )
                {
                    value = 5;
                }

                if ( value >= 75 )
                {
                    value = 75;
                }

                if ( _radius != value )
                {
                    _radius = value;
                    OnPropertyChanged( "Radius" );
                }
            }
        }


        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The local copy stops a handler removed on another thread from causing a
        /// NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged( string propertyName )
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null ) handler( this, new PropertyChangedEventArgs( propertyName ) );
        }

        #endregion
    }
}
