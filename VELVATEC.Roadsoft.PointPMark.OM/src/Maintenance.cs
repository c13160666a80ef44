using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Entity.View.Core;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Maintenance performed on a point pavement marking.
    /// </summary>
    public class Maintenance : INotifyPropertyChanged, IAssociatedModel<Maintenance>, IAssociatedModel, IDatabaseModelService
    {
        #region Member Variables

        //unique maintenance id
        private int _ID;
        //PonitPMark id this maintenance is associated with
        private int _PMarkID;
        //properties
        private bool _IsUpdated;
        private bool _IsDirty;
        private bool _IsNew;
        //work date
        private DateTime _WorkDate;
        //crew information
        private string _Crew;
        //work type
        private WorkTypeLookupValue _WorkType;
        //misc memo
        private string _Memo;

        //MaintenanceData struct
        private MaintenanceData _MaintData;
        //Used to store old values when editing
        private MaintenanceData _UndoData;
        //Used to edit
        bool _inedit;

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Get a Maintenance based upon the ID for the SQL database.
        /// </summary>
        /// <param name="maintID">Integer id of the Maintenance.</param>
        /// <param name="pmarkID">The id that this maintenance is associated to</param>
        /// <returns>A Maintenance based on the ID, Null if there was an issue.</returns>

        public static Maintenance GetMaintenance(int maintID, int pmarkID)
        {
            // With no matching row the method returns null. If several rows come back, the last
            // one wins.
            Maintenance maintenance = null;

            //query SQL for the corresponding ID
            using (DataTable results = DAL.OMDAL.Maintenance.GetMaintenance(maintID))
            {
                //go through each row and set it to the fields
                foreach (DataRow row in results.Rows)
                {
                    DateTime workdate = (DateTime)row["WorkDate"];
                    // A DBNull Crew or Memo becomes an empty string through ToString, but a DBNull
                    // WorkDate makes the cast above throw.
                    string crew = row["Crew"].ToString();
                    // The WorkType column is read as a boxed byte. It has to be unboxed to byte
                    // before widening to int, because unboxing it straight to int throws
                    // InvalidCastException.
                    var worktype = Lookups.WorkTypeLookup.GetByID((int)(byte)row["WorkType"]);
                    string memo = row["Memo"].ToString();
                    bool isNew = false;

                    // The IsNew column is optional in the result set. When it is absent, a loaded
                    // record counts as not new.
                    if (row.Table.Columns.Contains("IsNew"))
                    {
                        isNew = (bool)row["IsNew"];
                    }

                    maintenance = new Maintenance(maintID, pmarkID, workdate, crew, worktype, memo, isNew);
                }
            }

            return maintenance;
        }

        /// <summary>
        /// For the given PMark, gets the Maintenance for that point. 
        /// </summary>
        /// <param name="pmarkID">The key of the PMark that we need to get the maintenance for.</param>
        /// <returns>List of Maintenance associated with the PMark.</returns>
        public static IList<Maintenance> GetMaintenanceList(int pmarkID)
        {
            // With no rows the result is an empty list, never null.
            List<Maintenance> iList = new List<Maintenance>();

            //query SQL for the corresponding ID
            using (DataTable results = DAL.OMDAL.Maintenance.GetMaintenanceList(pmarkID))
            {
                //go through each row and set it to the fields
                foreach (DataRow row in results.Rows)
                {
                    int id = (int)row["ID"];
                    DateTime workdate = (DateTime)row["WorkDate"];
                    string crew = row["Crew"].ToString();
                    // The WorkType column is a boxed byte, so it is unboxed to byte first and then
                    // widened. A direct (int) unbox would throw.
                    var worktype = Lookups.WorkTypeLookup.GetByID((int)(byte)row["WorkType"]);
                    string memo = row["Memo"].ToString();
                    bool isNew = false;

                    if (row.Table.Columns.Contains("IsNew"))
                    {
                        isNew = (bool)row["IsNew"];
                    }

                    //create the maintenance
                    iList.Add(new Maintenance(id, pmarkID, workdate, crew, worktype, memo, isNew)); 
                }
            }

            return iList;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Create an instance of the Maintenance.
        /// </summary>
        /// <param name="id">Unique ID of this Maintenance.</param>
        /// <param name="pmarkID">Unique ID of the PointPmark this maintenance is associated to</param>
        /// <param name="workDate">Work date of the maintenance.</param>
        /// <param name="crew">Crew</param>
        /// <param name="workType">Type of work done.</param>
        /// <param name="memo">Miscellaneous information.</param>
        public Maintenance(int id, int pmarkID, DateTime workDate, string crew, WorkTypeLookupValue workType, string memo, bool isNew )
        {
            // Load writes the fields directly rather than through the setters. Construction
            // therefore raises no PropertyChanged and leaves the item not dirty.
            Load(id, pmarkID,  workDate, crew, workType, memo, isNew);
        }

        /// <summary>
        /// Create an empty instance of the Maintenance.
        /// </summary>
        public Maintenance(int pmarkID)
        {
            WorkTypeLookupValue worktype = Lookups.WorkTypeLookup.GetByID(0);
            // An ID of -1 and IsNew set to true mark an item not yet in the database. The date is
            // today with no time part. Work type 0 is the value UndefinedWorkTypeLookupValue
            // returns, so a new item starts on the entry the form rejects with "Please select a
            // work type".
            Load(-1, pmarkID, DateTime.Now.Date, "", worktype, "", true);
        }

        /// <summary>
        /// Create an empty instance of the Maintenance.
        /// Used by the Property Grid.
        /// </summary>
        public Maintenance()
        {
           
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Unique ID of the Maintenance.
        /// </summary>
        [Browsable(false)]
        public int ID
        {
            // Read-only to callers. It is set only through Load and is -1 for an item created with
            // Maintenance(int).
            get { return _ID; }

        }

        /// <summary>
        /// Whether this maintenance is new.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            [DebuggerStepThrough]
            get { return _IsNew; }
        }

        /// <summary>
        /// Whether this instance has unsaved changes.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDirty
        {
            // Backed by _IsUpdated, the same field IsUpdated returns, so both always report the
            // same state.
            get { return _IsUpdated; }
            protected set
            {
                // Notifies only on a real change, so setting the same value twice raises nothing.
                if (_IsUpdated != value)
                {
                    _IsUpdated = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        /// <summary>
        /// This event is raised when this instance become dirty.
        /// </summary>
        public event EventHandler IsDirtyChanged;
        /// <summary>
        /// This method is called when the Maintenance becomes dirty.
        /// </summary>
        protected virtual void OnIsDirtyChanged()
        {
            if (IsDirtyChanged != null)
                IsDirtyChanged(this, EventArgs.Empty);
        }

        
        /// <summary>
        /// GroupName that this Maintenance belongs to..
        /// </summary>
        [Display(Order = 0)]
        [DisplayName("Maintenance Information")]
        [View(DALRINOR.Common.Extensions.PCL.ViewType.GroupBox, PropertyGridAppendRule.First, 3.0)]
        [System.ComponentModel.Description("Information for this maintenance item.")]
        public String MaintenanceGroup
        {
            // Returns a constant header. Work Date and Crew attach to this group through
            // Parent("MaintenanceGroup", 0), so the property name must not change.
            get
            {
                return "Maintenance Information";
            }
        }

        /// <summary>
        /// Unique ID of the pmark that this Maintenance belongs to..
        /// </summary>
        [Browsable(false)]
        public int PMarkID
        {
            get { return _PMarkID; }
        }


        /// <summary>
        /// Work Date of the Maintenance.
        /// </summary>
        [View(DALRINOR.Common.Extensions.PCL.ViewType.DatePicker, PropertyGridAppendRule.First, 3.0)]
        [DisplayName("Work Date")]
        [Description("Date of work.")]

        [Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
        [Parent("MaintenanceGroup", 0)]
        [Display(Order = 1)]
        public DateTime WorkDate
        {
            get { return _WorkDate; }
            set
            {
                if (_WorkDate != value)
                {
                    _WorkDate = value;
                    OnPropertyChanged("WorkDate");
                }
            }
        }
        [Browsable(false)]
        public String DateString
        {
            get
            {
                // The "d" format is the current culture's short date pattern, so the text differs
                // between cultures.
                return WorkDate.ToString("d");
            }
        }

        /// <summary>
        /// Crew working the Maintenance.
        /// </summary>
        [DisplayName("Crew")]
        [Description("The names in the working crew.")]
        [Display(Order = 2)]
        [Parent("MaintenanceGroup", 0)]
        [View(DALRINOR.Common.Extensions.PCL.ViewType.Text, PropertyGridAppendRule.First, 3.0)]
        [StringLength(50, MinimumLength = 0)]
        public string Crew
        {
            get { return _Crew; }
            set
            {
                if (_Crew != value)
                {
                    _Crew = value;
                    OnPropertyChanged("Crew");
                }
            }
        }

        /// <summary>
        /// Work Type of the Maintenance.
        /// </summary>
        [DisplayName("Work Type")]
        [Description("Type of maintenance needed.")]
        [Display(Order = 3)]
        [View(DALRINOR.Common.Extensions.PCL.ViewType.DropDown, PropertyGridAppendRule.First, 3.0)]
        [LookupProperty("WorkTypeLookup", true)]
        [InvalidLookupSelection("UndefinedWorkTypeLookupValue", "Please select a work type for the maintenance.")]
        [Required()]
        public WorkTypeLookupValue WorkType
        {
            get { return _WorkType; }
            set
            {
                if (this._WorkType != value)
                {
                    _WorkType = value;
                    OnPropertyChanged("WorkType");
                }
            }
        }
        /// <summary>
        /// LookupProperty on WorkType names this property as the drop-down source, so the name must
        /// stay in step with that attribute string.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> WorkTypeLookup
        {
            get { return Lookups.WorkTypeLookup; }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> UndefinedWorkTypeLookupValue
        {
            // Yields exactly one entry, work type 0. InvalidLookupSelection on WorkType refers to
            // this property by name, so renaming it breaks that check.
            get { yield return Lookups.WorkTypeLookup.GetByID(0); }
        }

        /// <summary>
        /// Miscellaneous information about this Maintenance.
        /// </summary>
        [View(DALRINOR.Common.Extensions.PCL.ViewType.MultiLineText, PropertyGridAppendRule.First, 3.0, HeightMultiplier=3)]
        [Description("Additional information for this maintenance item.")]
        [Display(Order = 100)]
        [DisplayName("Memo")]
        public string Memo
        {
            get { return _Memo; }
            set
            {
                if (_Memo != value)
                {
                    _Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }
        [Browsable(false)]
        public bool IsUpdated
        {
            [DebuggerStepThrough]
            get { return _IsUpdated; }
        }

        #endregion

        #region Public Methods

        public void Create()
        {
            DAL.OMDAL.Maintenance.Create(this);
        }

        /// <summary>
        /// Used to reset at the default value for the IAssociatedModel
        /// </summary>
        public object DefaultModel(int assetID)
        {
            // Returns a fresh unsaved item for the given association, the same as the
            // Maintenance(int) constructor.
            return new Maintenance(assetID);
        }


        /// <summary>
        /// Used to reset at the default value for the IAssociatedModel
        /// </summary>

        Maintenance IAssociatedModel<Maintenance>.DefaultModel(int assocationID)
        {
            return new Maintenance(assocationID);
        }

        /// <summary>
        /// Used to project an operation on the association model.
        /// </summary>
        public IEnumerable<Maintenance> DefaultOrder(IEnumerable<Maintenance> enumerable)
        {
            // Newest work first. OrderByDescending is stable, so items with the same date keep
            // their incoming order.
            return enumerable.OrderByDescending(c => c.WorkDate);
        }

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Sets all of the member variables to appropriate inputs.
        /// </summary>
        /// <param name="id">Integer id of the Maintenance.</param>
        /// <param name="pmarkID">Id of the PMark for this maintenance</param>
        /// <param name="wrkDate">workdate of the Maintenance.</param>
        /// <param name="crew">crew of the Maintenance.</param>
        /// <param name="workType">Type of work done.</param>
        /// <param name="memo">Additional comments of the maintenance.</param>
        /// <param name="isNew">in this case generated on adding a maintenance to the database </param>
        private void Load(int id, int pmarkID, DateTime wrkDate, string crew, WorkTypeLookupValue workType, string memo, bool isNew)
        {
            _ID = id;
            _PMarkID = pmarkID;
            _WorkDate = wrkDate;
            _Crew = crew;
            _WorkType = workType;
            _Memo = memo;
            _IsNew = isNew;
        }

        /// <summary>
        /// Deletes Maintenance from SQL server DB
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.Maintenance.Delete(this);
        }


        /// <summary>
        /// Save to SQL server DB.
        /// </summary>
        public void Save()
        {
            DAL.OMDAL.Maintenance.Save(this);
            // The flag is cleared only after the data layer's Save returns. If Save throws, the
            // item stays dirty.
            IsDirty = false;
        }

        #region edit methods

        /// <summary>
        /// Sets IsBeginEdit to true, sets clone of 
        /// itself in memory.
        /// </summary>
        public void BeginEdit()
        {
            // A second BeginEdit while an edit is open is ignored, so the snapshot from the first
            // call is kept.
            if (!_inedit)
            {
                _MaintData.WorkDate = _WorkDate;
                _MaintData.Crew = _Crew;
                _MaintData.WorkType = _WorkType;
                _MaintData.Memo = _Memo;
                // MaintenanceData is a struct, so this assignment copies its fields rather than
                // sharing them.
                _UndoData = _MaintData;
                _inedit = true;
                _IsDirty = _IsUpdated;
            }
        }

        /// <summary>
        /// will restore the values to the most recent saved values.
        /// </summary>
        public void CancelEdit()
        {
            // Calling this with no edit open does nothing.
            if (_inedit)
            {
                _MaintData = _UndoData;
                WorkDate = _MaintData.WorkDate;
                Crew = _MaintData.Crew;
                WorkType = _MaintData.WorkType;
                Memo = _MaintData.Memo;
                IsDirty = _IsDirty;
                _inedit = false;
            }
        }

        /// <summary>
        /// Will save any changes and persist the values from dbl stored data and call SQl to update.
        /// </summary>
        public void EndEdit()
        {
            // Saves only when an edit is open. Calling EndEdit without BeginEdit does not touch
            // the database.
            if (_inedit)
            {
                Save();
                // Resets the snapshot to an all-default struct once the edit is committed.
                _UndoData = new MaintenanceData();
                _inedit = false;
            }
        }
        #endregion

        /// <summary>
        /// bind these two properties
        /// </summary>
        public void FireIsDirtyPropertyChanged()
        {
            // Raises the notification without changing the flag. OnPropertyChanged skips the dirty
            // marking for this name.
            OnPropertyChanged("IsDirty");
        }
        #endregion

        #region PropertyChanged Event and Methods

        /// <summary>
        /// Event that is raised when a property is changed.
        /// </summary>

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the OnPropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            // Every change notification except IsDirty's own marks the item dirty. The exclusion
            // matters: clearing IsDirty raises "IsDirty", and without it that would set the flag
            // straight back to true, so Save could never clear it.
            if(propertyName != "IsDirty")
                IsDirty = true; //Any time we do an OnPropertyChanged, set the IsDirty Flag.

            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler o = PropertyChanged;
            if (o != null)
            {
                o(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region structs
        private struct MaintenanceData
        {
            internal DateTime WorkDate;
            internal string Crew;
            internal WorkTypeLookupValue WorkType;
            internal string Memo;
        }
        #endregion
    }
}
