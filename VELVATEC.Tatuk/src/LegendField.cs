using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using DALRINOR.Common.Extensions.PCL;

using DALRINOR.MapComponent;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Used for unique field handling.
    /// </summary>
    [Serializable]
    public class LegendField : INotifyPropertyChanged, IEquatable<LegendField>, ICloneable
    {
        private LegendFieldType _Type;
        private string _Name;
        private string _FriendlyName;

        /// <summary>
        /// Creates a new neutral (no field name) field.
        /// </summary>
        public static LegendField EmptyField
        {
            get
            {
                // Uses the protected constructor, which skips the non-empty name check. Type keeps
                // its default value, and each read returns a new instance.
                return new LegendField { Name = "<select a field>" };
            }
        }

        /// <summary>
        /// Gets a binding list of sorted fields
        /// </summary>
        /// <param name="fields">Unsorted list</param>
        /// <returns>The fields sorted by friendly name.</returns>
        public static BindingList<LegendField> SortedFields(IEnumerable<LegendField> fields)
        {
            // The fields are copied into a new list, so the source is not reordered. A null source
            // makes the LINQ query throw ArgumentNullException.
            return new BindingList<LegendField>((from lf in fields orderby lf.FriendlyName select lf).ToList());
        }

        /// <summary>
        /// Gets and sets Type.
        /// </summary>
        /// <value>An instance of LegendFieldType.</value>        
        public LegendFieldType Type
        {
            get
            {
                return _Type;
            }
            set
            {
                // PropertyChanged is raised only on an actual change. The constructor sets fields
                // directly and raises nothing.
                if (_Type != value)
                {
                    _Type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Gets and sets Name.
        /// </summary>
        /// <value>A value that represents the Name</value>  
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets and sets FriendlyName.
        /// </summary>
        /// <value>A value that represents the FriendlyName.  If it has not been set, 
        /// this method returns the same value as Name.</value>  
        public string FriendlyName
        {
            get
            {
                // Unlike LabelField, the fallback is not stored. Setting this to null or empty
                // makes Name show again.
                if (string.IsNullOrEmpty(this._FriendlyName))
                {
                    return this._Name;
                }
                return _FriendlyName;
            }
            set
            {
                if (_FriendlyName != value)
                {
                    _FriendlyName = value;
                    OnPropertyChanged("FriendlyName");
                }
            }
        }

        /// <summary>
        /// hides the public constructor
        /// </summary>
        protected LegendField() { }

        /// <summary>
        /// Creates a new LegendField instance with the specified type 
        /// and name.
        /// </summary>
        public LegendField(LegendFieldType type, string name)
            : this(type, name, string.Empty) { }

        /// <summary>
        /// Creates a new LegendField instance with the specified type,
        /// name, and friendly name.
        /// </summary>
        /// <param name="type">The type of data this field contains.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="friendlyname">A name that can be displayed to users of this class.</param>
        public LegendField(LegendFieldType type,
                             string name,
                             string friendlyname)
        {
            // An empty name is rejected with ArgumentNullException as well.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            this._Type = type;
            this._Name = name;
            this._FriendlyName = friendlyname;
        }

        /// <summary>
        /// Determines if the object has the same type and value as the specified object
        /// </summary>
        /// <param name="obj">The LegendField object to check against</param>
        /// <returns>True if the object has the same type and value as the specified object, otherwise false.</returns>
        [DebuggerStepThrough]
        public override bool Equals(object obj)
        {
            //this method just calls the Equals method accepting a LegendField instance
            return this.Equals(obj as LegendField);
        }

        /// <summary>
        /// Compares the FriendlyName property, so friendly name "" with Name "A" equals friendly
        /// name "A". Comparisons are case-sensitive, and there is no runtime type check, so a
        /// subclass instance can equal a base instance.
        /// </summary>
        public bool Equals(LegendField LegendField)
        {
            if ((object)LegendField == null) { return false; }

            return
                this.Type == LegendField.Type &&
                this.Name == LegendField.Name &&
                this.FriendlyName == LegendField.FriendlyName;
        }

        [DebuggerStepThrough]
        public static bool operator ==(LegendField lhs, LegendField rhs)
        {
            // Returns true only when both are null.
            if ((object)lhs == null || (object)rhs == null)
            {
                return ReferenceEquals(lhs, rhs);
            }
            return lhs.Equals(rhs);
        }

        [DebuggerStepThrough]
        public static bool operator !=(LegendField lhs, LegendField rhs)
        {
            return !(lhs == rhs);
        }

        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + EqualityComparer<LegendFieldType>.Default.GetHashCode(this.Type);
                hash = hash * 31 + (this.Name == null ? 0 : this.Name.GetHashCode());
                hash = hash * 31 + (this.FriendlyName == null ? 0 : this.FriendlyName.GetHashCode());
                return hash;
            }
        }

        [DebuggerStepThrough]
        public override string ToString()
        {
            // Shows the friendly name, so bound lists display it.
            return this.FriendlyName;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This is a shallow copy that shares PropertyChanged subscribers with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
