/*
 * Holds four user-defined lookup selections for one guardrail, shown in a property grid with
 * captions read from a shared reference row. GetGenericFields reads the stored IDs through the
 * data layer, and the constructor resolves each ID to a lookup value, falling back to the entry
 * with ID 0. The first construction fills the four static labels that every instance shares.
 * Setters raise PropertyChanged, which marks the object dirty, so Save writes through the data
 * layer only after a change and then clears the flag. Equality compares the four lookup IDs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
	public class GenericFields : INotifyPropertyChanged, IEquatable<GenericFields>
	{
		#region Fields

		#region Class Fields
		Generic1LookupValue _Generic1;
		Generic2LookupValue _Generic2;
		Generic3LookupValue _Generic3;
		Generic4LookupValue _Generic4;
		/// <summary>
		/// Set by OnPropertyChanged and cleared by Save; it starts false, so a freshly loaded
		/// object does not count as changed.
		/// </summary>
		bool _DataChanged;
		#endregion

		#region Static Fields
        /// <summary>
        /// Static, so one set of captions serves every instance; all four are filled together by
        /// PopulateUserDefinedLabels.
        /// </summary>
        static string _Generic1Label;
        static string _Generic4Label;
        static string _Generic3Label;
        static string _Generic2Label;
        #endregion

        #endregion

        #region Functions
        /// <summary>
        /// If several rows come back, the last row's values win; if none do, all four IDs stay 0
        /// and resolve to the lookup entry with ID 0. The casts unbox to short, so a column holding
        /// another type or DBNull throws InvalidCastException.
        /// </summary>
        public static GenericFields GetGenericFields(int guardrailID)
        {
            GenericFields returnValue = null;
            short g1 = 0;
            short g2 = 0;
            short g3 = 0;
            short g4 = 0;

            using (System.Data.DataTable dt = DAL.OMDAL.GenericFields.GetGenericFields(guardrailID))
            {
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    g1 = (short)row["Generic1"];
                    g2 = (short)row["Generic2"];
                    g3 = (short)row["Generic3"];
                    g4 = (short)row["Generic4"];
                }

                returnValue = new GenericFields(g1, g2, g3, g4);
            }

            return returnValue;
        } 
        #endregion

        #region Properties

        /// <summary>
        /// These read the shared static labels, so they return the same text on every instance.
        /// </summary>
        [Browsable(false)]
        public string Generic2Label { get { return _Generic2Label; } }
        [Browsable(false)]
        public string Generic3Label { get { return _Generic3Label; } }
        [Browsable(false)]
        public string Generic4Label { get { return _Generic4Label; } }
        [Browsable(false)]
        public string Generic1Label { get { return _Generic1Label; } }
        [Browsable(false)]
        public bool DataChanged { get { return _DataChanged; } }

        [DisplayName("User Defined 1")]
        [Description("")]
        [Display(Order = 1)]
        [View(ViewType.PropertyGrid, PropertyGridAppendRule.None, 3)]
        [Dependency("Generic1Label", PropertyDependency.Text)]
        [LookupProperty("Generic1Lookup")]
        public Generic1LookupValue Generic1
        {
            get { return _Generic1; }
            set
            {
                // Assigning the value already held raises no event, so DataChanged is left as it
                // was.
                if (_Generic1 != value)
                {
                    _Generic1 = value;
                    OnPropertyChanged("Generic1");
                }
            }
        }
        /// <summary>
        /// Same lookup list the constructor searches, exposed as the set of choices for Generic1.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<DALRINOR.Common.DB.PCL.LookupValue> Generic1Lookup { get { return Lookups.Generic1Lookup; } }
        
        [Dependency("Generic2Label", PropertyDependency.Text)]
        [DisplayName("User Defined 2")]
        [Description("")]
        [Display(Order = 2)]
        [View(ViewType.PropertyGrid, PropertyGridAppendRule.None, 3)]
        [LookupProperty("Generic2Lookup")]
        public Generic2LookupValue Generic2
        {
            get { return _Generic2; }
            set
            {
                if (_Generic2 != value)
                {
                    _Generic2 = value;
                    OnPropertyChanged("Generic2");
                }
            }
        }
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<DALRINOR.Common.DB.PCL.LookupValue> Generic2Lookup { get { return Lookups.Generic2Lookup; } }

        [Dependency("Generic3Label", PropertyDependency.Text)]
        [DisplayName("User Defined 3")]
        [Description("")]
        [Display(Order = 3)]
        [View(ViewType.PropertyGrid, PropertyGridAppendRule.None, 3)]
        [LookupProperty("Generic3Lookup")]
        public Generic3LookupValue Generic3
        {
            get { return _Generic3; }
            set
            {
                if (_Generic3 != value)
                {
                    _Generic3 = value;
                    OnPropertyChanged("Generic3");
                }
            }
        }
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<DALRINOR.Common.DB.PCL.LookupValue> Generic3Lookup { get { return Lookups.Generic3Lookup; } }

        [Dependency("Generic4Label",PropertyDependency.Text)]
        [DisplayName("User Defined 4")]
        [Description("")]
        [Display(Order = 4)]
        [View(ViewType.PropertyGrid, PropertyGridAppendRule.None, 3)]
        [LookupProperty("Generic4Lookup")]
        public Generic4LookupValue Generic4
        {
            get { return _Generic4; }
            set
            {
                if (_Generic4 != value)
                {
                    _Generic4 = value;
                    OnPropertyChanged("Generic4");
                }
            }
        }
        [Browsable(false)]
        public System.Collections.Generic.IEnumerable<DALRINOR.Common.DB.PCL.LookupValue> Generic4Lookup { get { return Lookups.Generic4Lookup; } }
        #endregion

        #region Constructors
        /// <summary>
        /// The fields are assigned directly rather than through the setters, so construction raises
        /// no PropertyChanged and leaves DataChanged false. For example, an unknown ID such as 7
        /// resolves to the entry with ID 0; if that entry is also absent, the field stays null.
        /// </summary>
        public GenericFields(short generic1, short generic2, short generic3, short generic4)
        {
            _Generic1 = Lookups.Generic1Lookup.GetByID(generic1);
            if (_Generic1 == null)
            {
                _Generic1 = Lookups.Generic1Lookup.GetByID(0);
            }

            _Generic2 = Lookups.Generic2Lookup.GetByID(generic2);
            if (_Generic2 == null)
            {
                _Generic2 = Lookups.Generic2Lookup.GetByID(0);
            }

            _Generic3 = Lookups.Generic3Lookup.GetByID(generic3);
            if (_Generic3 == null)
            {
                _Generic3 = Lookups.Generic3Lookup.GetByID(0);
            }

            _Generic4 = Lookups.Generic4Lookup.GetByID(generic4);
            if (_Generic4 == null)
            {
                _Generic4 = Lookups.Generic4Lookup.GetByID(0);
            }

            // Labels load only while the first static label is still unset, so normally just the
            // first instance queries the reference table.
            if(_Generic1Label.IsNullOrEmpty())
            {
                PopulateUserDefinedLabels();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The flag is cleared only after the save call returns; if that call throws, the object
        /// stays dirty and a later Save writes again.
        /// </summary>
        public void Save(int grailID)
        {
            if (_DataChanged)
            {
                DAL.OMDAL.GenericFields.Save(grailID, this);
            }

            _DataChanged = false;
        }
        #endregion

        #region Private Methods
        void PopulateUserDefinedLabels()
        {
            // The reference table must hold exactly one row; zero or several rows throw
            // GuardrailOMException reporting the row count, and the labels keep their old values.
            using (System.Data.DataTable dt = DALUtils.Inline.GetDataTable(DAL.OMDAL.ConnectionProvider, "SELECT LblGen1, LblGen2, LblGen3, LblGen4 FROM GRAIL_GenericRef "))
            {
                if (dt.Rows.Count != 1)
                {
                    throw new GuardrailOMException("{0} rows returned when 1 was expected.".format(dt.Rows.Count));
                }

                var row = dt.Rows[0];
                _Generic1Label = row["LblGen1"].ToString();
                _Generic2Label = row["LblGen2"].ToString();
                _Generic3Label = row["LblGen3"].ToString();
                _Generic4Label = row["LblGen4"].ToString();
            }
        } 
        #endregion

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter change passes through here, so subscribers are notified first and the
        /// object is then marked dirty for the next Save.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            _DataChanged = true;

        } 
        #endregion

        #region IEquatable<GenericFields> Members

        #region IEquatable Members

        /// <summary>
        /// The as cast turns any object that is not GenericFields into null, which the typed Equals
        /// reports as not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as GenericFields);
        }

        #endregion

        /// <summary>
        /// Only the four lookup IDs are compared, in order, stopping at the first difference;
        /// labels and DataChanged are ignored. So an object edited and set back to its loaded
        /// values equals an untouched copy. The null check uses the overloaded ==, which returns
        /// true only when other is null.
        /// </summary>
        public bool Equals(GenericFields other)
        {
            if (other == null)
            {
                return false;
            }

            else
            {
                // Generic Check
                if(Generic1.ID != other.Generic1.ID)
                {
                    return false;
                }

                if (Generic2.ID != other.Generic2.ID)
                {
                    return false;
                }

                if (Generic3.ID != other.Generic3.ID)
                {
                    return false;
                }

                if (Generic4.ID != other.Generic4.ID)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Operator Overloads

        #region Equality Operator

        /// <summary>
        /// Two null references are equal and a null left side never equals a non-null right side;
        /// otherwise the comparison goes to Equals, which also handles a null right side.
        /// </summary>
        public static bool operator ==(GenericFields lhs, GenericFields rhs)
        {
            if (Object.ReferenceEquals(lhs, null))
            {
                return Object.ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        } 
        #endregion

        #region Inequality Operator

        /// <summary>
        /// Defined as the negation of ==, so the null rules are the same.
        /// </summary>
        public static bool operator !=(GenericFields lhs, GenericFields rhs)
        {
            return !(lhs == rhs);
        } 
        #endregion

        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Shows each lookup's Description rather than its ID, reading the four fields the
        /// constructor filled.
        /// </summary>
        public override string ToString()
        {
            return "Generic1: {0}, Generic2: {1}, Generic3: {2}, Generic4: {3}".format(_Generic1.Description, _Generic2.Description, _Generic3.Description, _Generic4.Description);
        }
    }
}
