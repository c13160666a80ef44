/*
 * Holds one restriction on a road segment: a type chosen from the restriction lookup and a
 * free-text memo. Attributes set how a property grid shows and edits each part. Setters raise
 * PropertyChanged and set a changed flag; Save writes through the data layer only while that flag
 * is set, then clears it. Equality compares the type ID and the memo, ignoring case.
 */
#region Using
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

using System.Data.SqlClient;


using System.ComponentModel.DataAnnotations;

#endregion
namespace VELVATEC.Roadsoft.Road.OM
{
   public class Restriction : INotifyPropertyChanged, IEquatable<Restriction>
   {
       #region Public
       [Browsable(false)]
       public bool DataChanged
       {
           [DebuggerStepThrough]
           get { return this._DataChanged; }
       }

       /// <summary>
       /// Display Order puts this second, after the restriction type.
       /// </summary>
       [DisplayName("Restriction Details")]
       [Description("Additional information for restriction type.")]
       [View(ViewType.TextBoxMultiLineScrollBars, PropertyGridAppendRule.OverwriteExisting, 3)]
       [Display(Order = 2)]
       public string Memo
       {            
            [DebuggerStepThrough]
            get
            {
                return this._Memo;
            }
            set
            {
                if (this._Memo != value)
                {
                    this._Memo = value;
                    this.OnPropertyChanged(nameof(Memo));
                }

            }     
        }

        [DisplayName("Restriction Type")]
        [Description("")]
        [Display(Order = 1)]
        [View(ViewType.ComboBox, PropertyGridAppendRule.OverwriteExisting, 3)]
        [LookupProperty("RestrictionLookup", false)]
        public RestrictionTypeLookupValue RestrictionType
        {
            get { return this._RestrictionType; }
            set
            {
                // Assigning the same lookup value does nothing, so the restriction is not marked
                // changed.
                if (this._RestrictionType != value)
                {
                    this._RestrictionType = value;
                    this.OnPropertyChanged(nameof(RestrictionType));
                }
            }
        }

        /// <summary>
        /// Hidden from the grid; RestrictionType's LookupProperty attribute names this property.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> RestrictionLookup
        {
            get
            {
                return Lookups.RestrictionTypeLookup;
            }
        }
        #endregion
        #region Private
        private string _Memo;
        private RestrictionTypeLookupValue _RestrictionType;
        #endregion
        #region Constructor
        /// <summary>
        /// Sets fields directly, so a newly built restriction is not marked changed; restrictType
        /// is looked up by ID in the restriction lookup.
        /// </summary>
        public Restriction(byte restrictType, string restrictMemo)
        {
            this._RestrictionType = Lookups.RestrictionTypeLookup.GetByID(restrictType);
            this._Memo = restrictMemo;
        }
        #endregion
        #region Save Methods
        public void Save(int segmentID)
        {
            // Writes only when a setter changed a value. A write that throws skips the reset
            // below, so the flag stays set.
            if (_DataChanged)
            {
                DAL.OMDAL.Segment.SaveRestriction(segmentID, this);
            }

            _DataChanged = false;
        }
        #endregion

        #region INotifyPropertyChanged Implementation
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (!(handler == null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

            // Every change raised here marks the restriction for writing on the next Save.
            _DataChanged = true;

        }
        #endregion
        #region IEquatable Implementation
        bool _DataChanged = false;
        #region Overrides
        public override bool Equals(object obj)
        {
            return Equals(obj as Restriction);

        }

        public bool Equals(Restriction other)
        {
            //If other is null or is of a different type return false
            if ((other == null) || (this.GetType() != other.GetType()))
            {
                return false;
            }
            //We know this and other are both of this type and other is not null
            else
            {
                // Type IDs must match exactly, while the memo text is compared ignoring case.
                if ((RestrictionType.ID == other.RestrictionType.ID) &&
                    (Memo.EqualsIgnoreCase(other.Memo)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public static bool operator ==(Restriction lhs, Restriction rhs)
        {
            // Casting to object makes these reference checks, so this operator is not called
            // again; two nulls are equal.
            if (((object)lhs) == null)
            {
                return (((object)rhs) == null);
            }
            else
            {
                return lhs.Equals(rhs);
            }

        }

        public static bool operator !=(Restriction lhs, Restriction rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            // Memo equality ignores case, so only the type ID feeds the hash.
            return (this.RestrictionType == null) ? 0 : this.RestrictionType.ID.GetHashCode();
        }

        public override string ToString()
        {
            // Shows the type's description only; the memo is not included.
            return this._RestrictionType.Description;

        }
    #endregion
    #endregion

    }
}
