using System;
using System.Diagnostics;
using System.ComponentModel;

using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Used for label fields for Tatuk map layers.
    /// </summary>
    [Serializable]
    public class LabelField : INotifyPropertyChanged, IEquatable<LabelField>, ICloneable
    {
        private string _FieldName;
        private string _FriendlyName;

        /// <summary>
        /// Gets Empty.
        /// </summary>
        /// <value>An instance of LabelField.</value>        
        public static LabelField EMPTY
        {
            // Builds a new instance on every read. Comparisons against it rely on value equality,
            // not reference equality.
            get
            {
                return new LabelField("-No Labels-");
            }
        }

        /// <summary>
        /// Gets FieldName.
        /// </summary>
        /// <value>A value that represents the Name</value>  
        public string FieldName
        {
            [DebuggerStepThrough]
            get { return _FieldName; }
        }

        /// <summary>
        /// Gets FriendlyName.
        /// </summary>
        /// <value>A value that represents the FriendlyName.  If it has not been set, 
        /// this method returns the same value as FieldName.</value>  
        public string FriendlyName
        {
            [DebuggerStepThrough]
            get
            {
                // The getter writes the FieldName fallback into _FriendlyName, so reading this
                // property changes the stored state.
                if(_FriendlyName.IsNullOrEmpty())
                {
                    _FriendlyName = _FieldName;
                }
                return _FriendlyName;
            }
        }

        /// <summary>
        /// Creates a new LabelField instance with the specified name and friendly name.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        /// <param name="friendlyName">The friendly name of the field</param>
        public LabelField(string fieldName, string friendlyName)
        {
            // Neither argument is checked, so a null fieldName is stored as given.
            _FieldName = fieldName;
            _FriendlyName = friendlyName;
        }

        /// <summary>
        /// Creates a new LabelField instance with the specified name.
        /// </summary>
        /// <param name="fieldName">The name of the field</param>
        public LabelField(string fieldName)
            : this (fieldName, string.Empty)
        {
        }

        /// <summary>
        /// Determines if the object has the same type and value as the specified object
        /// </summary>
        /// <param name="obj">The LabelField object to check against</param>
        /// <returns>True if the object has the same type and value as the specified object, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            //this method just calls the Equals method accepting a LabelField instance
            return Equals(obj as LabelField);
        }

        /// <summary>
        /// Determines if the two LabelField objects have the same type 
        /// and value
        /// </summary>
        /// <param name="other">The LabelField object to check against</param>
        /// <returns>True if both have the same type and value, otherwise false.</returns>
        public bool Equals(LabelField other)
        {
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance. Both names are compared case-insensitively, the friendly names through the
            // FriendlyName getter on both instances.
            return (object)other != null &&
                   GetType() == other.GetType() &&
                   this._FieldName.EqualsIgnoreCase(other._FieldName) &&
                   this.FriendlyName.EqualsIgnoreCase(other.FriendlyName);
        }

        /// <summary>
        /// Calls Equals on the two specified objects
        /// </summary>
        public static bool operator ==(LabelField lhs, LabelField rhs)
        {
            // Two nulls are equal. A null and a non-null are never equal.
            if ((object)lhs == null)
            {
                return ((object)rhs == null);
            }

            return lhs.Equals(rhs);
        }


        /// <summary>
        /// Calls Equals on the two specified objects and negates the result
        /// </summary>
        public static bool operator !=(LabelField lhs, LabelField rhs)
        {
            return !(lhs == rhs);
        }
            
        /// <summary>
        /// Calculates a hash code for this object
        /// </summary>
        public override int GetHashCode()
        {
            return _FieldName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_FieldName);
        }

        /// <summary>
        /// Creates a textual description of this property.
        /// </summary>
        /// <returns>Returns the FieldName of this property.</returns>
        public override string ToString()
        {
            // Returns FieldName, not FriendlyName. LegendField returns its friendly name instead.
            return this.FieldName;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property value changed.  Subclasses should override this if
        /// they need to do additional things when a property value changes.  Overrides 
        /// should call the base method.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the check and
            // the call cannot leave a null invocation.
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Clones the LabelField object and returns a copy.
        /// </summary>
        public object Clone()
        {
            // This is a shallow copy. The event backing field is copied too, so the clone shares
            // the original's subscribers.
            return this.MemberwiseClone();
        }
    }
}
