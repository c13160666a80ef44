/*
 * Represents a treatment lookup entry with MinTrig, MaxTrig and Reset values, surface, shoulder
 * and cost amounts, a resurfacing flag, class and treatment text and codes, and a life expectancy.
 * It mirrors its name and ID into the LookupValue base. Both constructors funnel into the private
 * field-level Load overload: one passes every value in, and the other fetches a record from the
 * DAL by ID and falls back to a fresh UndefinedTreatment when none comes back. Setters raise
 * PropertyChanged only when the value differs. The string-typed companions parse text and then
 * delegate to their numeric property. Lookups, Save, Delete and Archive pass straight to
 * DAL.OMDAL.Treatment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class Treatment : LookupValue , INotifyPropertyChanged
    {
        private string _Name;
        private string _Type;
        private byte _MinTrig;
        private byte _MaxTrig;
        private byte _Reset;
        private bool _ResurfacingTreatment;
        private double _Surface;
        private double _Shoulder;
        private double _Cost;
        /// <summary>
        /// The _TAMC* fields back the RALLANEXClass, RALLANEXTreatment, RALLANEXClassCode and
        /// RALLANEXTreatmentCode properties.
        /// </summary>
        private string _TAMCclass;
        private string _TAMCtreatment;
        private int _RALLANEXLifeExpectancy;
        private int _SurfTypeID;
        /// <summary>
        /// An Int16 kept alongside the base class's int ID; only the long Load overload copies this
        /// value into the base.
        /// </summary>
        private Int16 _ID;
        private int _TypeCode;
        private int _TAMCclassCode;
        private int _TAMCtreatmentCode;
        private bool _Archived;


        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        #region Statics

        //
        // Load Treatment By ID
        //
        public static Treatment LoadFromID(int treatmentID)
        {
            // Any exception from the DAL is shown through DisplayException and swallowed, so
            // callers get null on failure and must handle a null result.
            Treatment activity = null;

            try
            {
                activity = DAL.OMDAL.Treatment.LoadFromID(treatmentID);
            }
            catch (Exception e)
            {
                DALRINOR.Common.PCL.PortableUtils.DisplayException(e);
            }
            return activity;
        }

        // Returns a new undefined treatment object
        public static Treatment UndefinedTreatment
        {
            get
            {
                // Each read builds a new object, so edits to one copy never reach another.
                // Following the long constructor's order, both names are "None", both class and
                // treatment text are "Not Specified", resurfacing and archived are false, 30 sits
                // in the surfTypeID position, and every other number, including ID, is 0. Any two
                // results compare equal, because Equals checks only SurfTypeID and Name.
                return new Treatment("None", "None", 0, 0, 0, 0, 0, 0, false, "Not Specified", "Not Specified", 30, 0, 0, 0, 0, 0, false);
            }
        }        

        public static List<Treatment> GetTreatmentsBySurfaceType(int surfTypeID)
        {
            // Unlike LoadFromID, this has no exception handling, so DAL errors reach the caller.
            return DAL.OMDAL.Treatment.GetTreatmentsBySurfaceType(surfTypeID);
        }

        #endregion
                       
        /// <summary>
        /// The private Load does not catch DAL exceptions, so a failing lookup throws out of this
        /// constructor.
        /// </summary>
        public Treatment(Int16 ActivityID)
        {
            Load(ActivityID);
        }

        public Treatment(string Treatment, string Type, byte MinTrig, byte MaxTrig, byte Reset, double Surface, double Shoulder, double Cost, bool ResurfacingTreatment,
                         string TAMCclass, string TAMCtreatment, int surfTypeID, Int16 activityID, int TypeCode, int TAMCclassCode, int TAMCtreatmentCode, int RALLANEXLifeExpectancy, bool Archived)
        {
            // Values are written straight to the fields, so construction raises no
            // PropertyChanged.
            Load(Treatment, Type, MinTrig, MaxTrig, Reset, Surface, Shoulder, Cost, ResurfacingTreatment, TAMCclass, TAMCtreatment, surfTypeID, activityID,
                TypeCode, TAMCclassCode, TAMCtreatmentCode, RALLANEXLifeExpectancy, Archived);
        }

        /// <summary>
        /// Changing Name after construction leaves the base Description unchanged, because only
        /// Load copies the name there.
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough()]
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Type
        {
            [DebuggerStepThrough()]
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public byte MinTrig
        {
            [DebuggerStepThrough()]
            get { return _MinTrig; }
            set
            {
                if (_MinTrig != value)
                {
                    _MinTrig = value;
                    OnPropertyChanged("MinTrig");
                }
            }
        }

        public byte MaxTrig
        {
            [DebuggerStepThrough()]
            get { return _MaxTrig; }
            set
            {
                if (_MaxTrig != value)
                {
                    _MaxTrig = value;
                    OnPropertyChanged("MaxTrig");
                }
            }
        }

        public byte Reset
        {
            [DebuggerStepThrough()]
            get { return _Reset; }
            set
            {
                if (_Reset != value)
                {
                    _Reset = value;
                    OnPropertyChanged("Reset");
                }
            }
        }

        public double Surface
        {
            [DebuggerStepThrough()]
            get { return _Surface; }
            set
            {
                if (_Surface != value)
                {
                    _Surface = value;
                    OnPropertyChanged("Surface");
                }
            }
        }

        public string SurfaceString
        {
            [DebuggerStepThrough()]
            get { return Surface.ToString(); }
            set {
                // Text that double.TryParse rejects under the current culture is ignored. A parsed
                // value is handed to Surface, which raises "Surface" only when the value changed,
                // and then "SurfaceString" is raised every time. For example, "2.5" over an
                // existing 2.5 raises only "SurfaceString".
                double val = 0;
                if (double.TryParse(value, out val))
                {
                    Surface = val;
                    OnPropertyChanged("SurfaceString");
                }
            }
        }

        public double Shoulder
        {
            [DebuggerStepThrough()]
            get { return _Shoulder; }
            set
            {
                if (_Shoulder != value)
                {
                    _Shoulder = value;
                    OnPropertyChanged("Shoulder");
                }
            }
        }

        public string ShoulderString
        {
            [DebuggerStepThrough()]
            get { return this.Shoulder.ToString(); }
            set {
                // Same flow as SurfaceString: "Shoulder" is raised only on a real change, and
                // "ShoulderString" is raised on every successful parse.
                double val = 0;
                if (double.TryParse(value, out val))
                {
                    this.Shoulder = val;
                    OnPropertyChanged("ShoulderString");
                }
            }
        }

        public double Cost
        {
            [DebuggerStepThrough()]
            get { return _Cost; }
            set
            {
                if (_Cost != value)
                {
                    _Cost = value;
                    OnPropertyChanged("Cost");
                }
            }
        }

        public bool Resurfacing
        {
            [DebuggerStepThrough()]
            get { return _ResurfacingTreatment; }
            set
            {
                if (_ResurfacingTreatment != value)
                {
                    _ResurfacingTreatment = value;
                    OnPropertyChanged("Resurfacing");
                }
            }
        }

        /// <summary>
        /// Derived, read-only text form of Resurfacing. It has no change event of its own, so bound
        /// views see a new value only when they re-read it after "Resurfacing" fires.
        /// </summary>
        public string NewSurf
        {
            [DebuggerStepThrough()]
            get { if (this.Resurfacing) return "Yes"; else return "No"; }
        }

        public string RALLANEXClass
        {
            [DebuggerStepThrough()]
            get { return _TAMCclass; }
            set
            {
                if (_TAMCclass != value)
                {
                    _TAMCclass = value;
                    OnPropertyChanged("RALLANEXClass");
                }
            }
        }

        public string RALLANEXTreatment
        {
            [DebuggerStepThrough()]
            get { return _TAMCtreatment; }
            set
            {
                if (_TAMCtreatment != value)
                {
                    _TAMCtreatment = value;
                    OnPropertyChanged("RALLANEXTreatment");
                }
            }
        }

        public int RALLANEXLifeExpectancy
        {
            [DebuggerStepThrough()]
            get { return _RALLANEXLifeExpectancy; }
            set
            {
                if (_RALLANEXLifeExpectancy != value)
                {
                    _RALLANEXLifeExpectancy = value;
                    OnPropertyChanged("RALLANEXLifeExpectancy");
                }
            }
        }

        public string RALLANEXLifeExpectancyString
        {
            [DebuggerStepThrough()]
            get { return RALLANEXLifeExpectancy.ToString(); }
            set
            {
                // int.TryParse rejects fractions and values outside the int range, so "12.5"
                // leaves the value unchanged and raises nothing.
                int val = 0;
                if (int.TryParse(value, out val))
                {
                    RALLANEXLifeExpectancy = val;
                    OnPropertyChanged("RALLANEXLifeExpectancyString");
                }
            }
        }

        public int SurfTypeID
        {
            [DebuggerStepThrough()]
            get { return _SurfTypeID; }
            set
            {
                if (_SurfTypeID != value)
                {
                    _SurfTypeID = value;
                    OnPropertyChanged("SurfTypeID");
                }
            }
        }

        /// <summary>
        /// This setter changes only the Int16 field. base.ID keeps the value Load copied, so the
        /// two can differ after it runs.
        /// </summary>
        public Int16 ID
        {
            [DebuggerStepThrough()]
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    _ID = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        public int TypeCode
        {
            [DebuggerStepThrough()]
            get { return _TypeCode; }
            set
            {
                if (_TypeCode != value)
                {
                    _TypeCode = value;
                    OnPropertyChanged("TypeCode");
                }
            }
        }

        public int RALLANEXClassCode
        {
            [DebuggerStepThrough()]
            get { return _TAMCclassCode; }
            set 
            {
                if (_TAMCclassCode != value)
                {
                    _TAMCclassCode = value;
                    OnPropertyChanged("RALLANEXClassCode");
                }
            }
        }

        public int RALLANEXTreatmentCode 
        {
            [DebuggerStepThrough()]
            get { return _TAMCtreatmentCode; }
            set
            {
                if (_TAMCtreatmentCode != value)
                {
                    _TAMCtreatmentCode = value;
                    OnPropertyChanged("RALLANEXTreatmentCode");
                }
            }
        }

        public bool Archived 
        {
            [DebuggerStepThrough()]
            get { return _Archived; }
            set
            {
                if (_Archived != value)
                {
                    _Archived = value;
                    OnPropertyChanged("Archived");
                }
            }
        }

        //
        // Save Activity
        //
        public void Save()
        {
            // Exceptions are shown through DisplayException and not rethrown, so Save returns
            // normally even when the DAL call fails. The whole object is sent on every call,
            // because no change flag is kept.
            try
            {
                DAL.OMDAL.Treatment.Save(this);
            }
            catch (Exception e)
            {
                DALRINOR.Common.PCL.PortableUtils.DisplayException(e);
            }
        }

        //
        //Delete Activity
        //
        public static void Delete(int ID)
        {
            // No exception handling here or in Archive, unlike Save, so DAL errors reach the
            // caller.
            DAL.OMDAL.Treatment.Delete(ID);
        }

        //
        // Archive Activity
        //
        public static void Archive(Treatment treat)
        {
            DAL.OMDAL.Treatment.Archive(treat);
        }

        // Load a treatment from the ID
        private void Load(Int16 ActivityID)
        {
            // A null result is replaced by UndefinedTreatment, so the object then carries ID 0
            // rather than the requested ID.
            Treatment t = DAL.OMDAL.Treatment.LoadFromID(ActivityID);
            if (t == null)
            {
                t = Treatment.UndefinedTreatment;
            }
            Load(t.Name, t.Type, t.MinTrig, t.MaxTrig, t.Reset, t.Surface, t.Shoulder, t.Cost, t.Resurfacing, t.RALLANEXClass, t.RALLANEXTreatment, t.SurfTypeID,
                t.ID, t.TypeCode, t.RALLANEXClassCode, t.RALLANEXTreatmentCode, t.RALLANEXLifeExpectancy, t.Archived);
        }

        private void Load(string TreatmentNm, string Type, byte MinTrig, byte MaxTrig, byte Reset, double Surface, double Shoulder, double Cost, bool ResurfacingTreatment,
                         string TAMCclass, string TAMCtreatment, int surfTypeID, Int16 activityID, int TypeCode, int TAMCclassCode, int TAMCtreatmentCode, int RALLANEXLifeExpectancy, bool Archived)
        {
            this._Name = TreatmentNm;
            // Description and base.ID are base-class members, and this is the only place they are
            // written to match the name and ID.
            this.Description = this._Name;
            this._Type = Type;
            this._MinTrig = MinTrig;
            this._MaxTrig = MaxTrig;
            this._Reset = Reset;
            this._Surface = Surface;
            this._Shoulder = Shoulder;
            this._Cost = Cost;
            this._ResurfacingTreatment = ResurfacingTreatment;
            this._TAMCclass = TAMCclass;
            this._TAMCtreatment = TAMCtreatment;
            this._SurfTypeID = surfTypeID;
            this._ID = activityID;
            // Widening Int16 to int never loses data; for example, 32767 stays 32767.
            base.ID = (int)this._ID;
            this._TypeCode = TypeCode;
            this._TAMCclassCode = TAMCclassCode;
            this._TAMCtreatmentCode = TAMCtreatmentCode;
            this._RALLANEXLifeExpectancy = RALLANEXLifeExpectancy;
            this._Archived = Archived;
        }

        #region Equality Members

        public override bool Equals(object obj)
        {
            return Equals(obj as Treatment);
        }

        /// <summary>
        /// Two treatments are equal when SurfTypeID and Name match; ID, cost and the other values
        /// are ignored. The name comparison is ordinal and case-sensitive, and this object's Name
        /// must be non-null or the call throws.
        /// </summary>
        public bool Equals(Treatment other)
        {
            if ((object)other == null) return false;
            return (this._SurfTypeID.Equals(other._SurfTypeID) && this._Name.Equals(other._Name));
        }

        [DebuggerStepThrough()]
        public static bool operator ==(Treatment lhs, Treatment rhs)
        {
            if ((object)lhs == null) return (object)rhs == null;
            return lhs.Equals(rhs);
        }

        [DebuggerStepThrough()]
        public static bool operator !=(Treatment lhs, Treatment rhs)
        {
            return !(lhs == rhs);
        }

        [DebuggerStepThrough()]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        [DebuggerStepThrough()]
        public override string ToString()
        {
            // Returns only the name, or null when the name is null.
            return this._Name;
        }

        /// <summary>
        /// Unlike TrafficVolume, no change flag is set here; this only notifies listeners.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // INotifyPropertyChanged Members

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Forwards the interface event to the public event, so both paths share one delegate
            // list.
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }
    }
}
