/*
 * Loads one retro-visual inspection record from the data layer and exposes its fields as
 * change-notifying properties. The editable fields live together in a private struct so that
 * BeginEdit can snapshot them in one assignment, CancelEdit can restore that snapshot, and EndEdit
 * can persist the current values through the data layer and clear the snapshot. ID and RetroID are
 * fixed at construction, and IsNew is only set by the constructor.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class RetroVisual : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a retro visual by its ID.
        /// </summary>
        public static RetroVisual GetRetroVisual(int retroVisualID)
        {
            // Stays null when the query returns no rows; when it returns several, each row builds
            // a new object and the last one wins.
            RetroVisual visual = null;

            using (DataTable retrotable = DAL.OMDAL.RetroVisual.GetRetroVisual(retroVisualID))
            {
                foreach (DataRow row in retrotable.Rows)
                {
                    int retroID = (int)row["RetroID"];

                    // The columns are unboxed to byte before the enum cast, so they must come back
                    // as byte values; any other stored type throws InvalidCastException.
                    RetroVisualProcedureType procedure = (RetroVisualProcedureType)(byte)row["ProcedureType"];
                    DateTime date = (DateTime)row["Date"];
                    RetroCondition condition = (RetroCondition)(byte)row["Condition"];

                    // The flags are expected to hold values; the texts may be NULL (no crew or
                    // vehicle chosen yet) and read as empty.
                    string inspectors = row["Inspectors"] as string ?? string.Empty;
                    bool sixtyYearsPlus = (bool)row["SixtyYearsPlus"];
                    string vehicle = row["Vehicle"] as string ?? string.Empty;
                    bool headLampsChecked = (bool)row["HeadlightsChecked"];
                    string memo = row["Memo"] as string ?? string.Empty;

                    bool isNew = false;
                    // IsNew is an optional column; result sets that lack it yield a visual with
                    // IsNew false.
                    if (row.Table.Columns.Contains("IsNew"))
                    {
                        isNew = (bool)row["IsNew"];
                    }

                    visual = new RetroVisual(retroVisualID, retroID, procedure, date, condition, inspectors, sixtyYearsPlus, vehicle, headLampsChecked, memo, isNew);
                }
            }

            return visual;
        }

        int _ID;
        int _RetroID;

        /// <summary>
        /// A value type, so assigning one instance to another copies every field; the edit methods
        /// rely on this to take and restore snapshots without sharing state with the live values.
        /// </summary>
        struct RetroVisualData
        {
            internal RetroVisualProcedureType ProcedureType;
            internal DateTime Date;
            internal RetroCondition Condition;
            internal string Inspectors;
            internal bool SixtyYearsPlus;
            internal string Vehicle;
            internal bool HeadlightsChecked;
            internal string Memo;
        }

        /// <summary>
        /// _RetroVisualData holds the live values read and written by the properties; _UndoData
        /// holds the copy taken by BeginEdit and is meaningful only while _Inedit is true.
        /// </summary>
        RetroVisualData _RetroVisualData;
        RetroVisualData _UndoData;
        bool _Inedit = false;
        bool _IsNew = false;

        /// <summary>
        /// Builds a visual with IsNew false by passing false to the full constructor.
        /// </summary>
        public RetroVisual(int retroVisualID, int retroID, RetroVisualProcedureType procedure, DateTime date, RetroCondition condition,
                           string inspectors, bool sixtyYearsPlus, string vehicle, bool headlightsChecked, string memo)
            : this(retroVisualID, retroID, procedure, date, condition, inspectors, sixtyYearsPlus, vehicle, headlightsChecked, memo, false)
        { }

        public RetroVisual(int retroVisualID, int retroID, RetroVisualProcedureType procedure, DateTime date, RetroCondition condition,
                           string inspectors, bool sixtyYearsPlus, string vehicle, bool headlightsChecked, string memo, bool isNew)
        {
            _ID = retroVisualID;
            _RetroID = retroID;

            this._RetroVisualData.ProcedureType = procedure;
            this._RetroVisualData.Condition = condition;
            this._RetroVisualData.Date = date;
            this._RetroVisualData.HeadlightsChecked = headlightsChecked;
            this._RetroVisualData.Inspectors = inspectors;
            this._RetroVisualData.Memo = memo;
            this._RetroVisualData.SixtyYearsPlus = sixtyYearsPlus;
            this._RetroVisualData.Vehicle = vehicle;

            _IsNew = isNew;
        }

        /// <summary>
        /// This setter and the ones below write only when the value differs and then raise
        /// PropertyChanged with the property's name, so assigning the current value notifies
        /// nobody.
        /// </summary>
        public RetroCondition Condition
        {
            get { return _RetroVisualData.Condition; }
            set
            {
                if (_RetroVisualData.Condition != value)
                {
                    _RetroVisualData.Condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        public DateTime Date
        {
            get { return _RetroVisualData.Date; }
            set
            {
                if (_RetroVisualData.Date != value)
                {
                    _RetroVisualData.Date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        public bool HeadlightsChecked
        {
            get { return _RetroVisualData.HeadlightsChecked; }
            set
            {
                if (_RetroVisualData.HeadlightsChecked != value)
                {
                    _RetroVisualData.HeadlightsChecked = value;
                    OnPropertyChanged("HeadlightsChecked");
                }
            }
        }

        public int ID
        {
            get { return _ID; }
        }

        public string Inspectors
        {
            get { return _RetroVisualData.Inspectors; }
            set
            {
                // Strings are compared by value with !=, so assigning an equal but distinct string
                // raises no event.
                if (_RetroVisualData.Inspectors != value)
                {
                    _RetroVisualData.Inspectors = value;
                    OnPropertyChanged("Inspectors");
                }
            }
        }

        /// <summary>
        /// Determines if this visual has been persisted to the database.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            get { return _IsNew; }
        }

        public string Memo
        {
            get { return _RetroVisualData.Memo; }
            set
            {
                if (_RetroVisualData.Memo != value)
                {
                    _RetroVisualData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public int RetroID
        {
            get { return _RetroID; }
        }

        public RetroVisualProcedureType ProcedureType
        {
            get { return _RetroVisualData.ProcedureType; }
            set
            {
                if (_RetroVisualData.ProcedureType != value)
                {
                    _RetroVisualData.ProcedureType = value;
                    OnPropertyChanged("ProcedureType");
                }
            }
        }

        public bool SixtyYearsPlus
        {
            get { return _RetroVisualData.SixtyYearsPlus; }
            set
            {
                if (_RetroVisualData.SixtyYearsPlus != value)
                {
                    _RetroVisualData.SixtyYearsPlus = value;
                    OnPropertyChanged("SixtyYearsPlus");
                }
            }
        }

        public string Vehicle
        {
            get { return _RetroVisualData.Vehicle; }
            set
            {
                if (_RetroVisualData.Vehicle != value)
                {
                    _RetroVisualData.Vehicle = value;
                    OnPropertyChanged("Vehicle");
                }
            }
        }

        /// <summary>
        /// Private, so persistence is reached only through EndEdit.
        /// </summary>
        void Save()
        {
            DAL.OMDAL.RetroVisual.Save(this);
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are not carried along when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion //INotifyPropertyChanged

        /// <summary>
        /// Repeat calls while already editing keep the first snapshot, so CancelEdit returns to the
        /// state at the first BeginEdit.
        /// </summary>
        public void BeginEdit()
        {
            if (!_Inedit)
            {
                _UndoData = _RetroVisualData;
                _Inedit = true;
            }
        }

        public void CancelEdit()
        {
            if (_Inedit)
            {
                // Restores the whole struct at once, bypassing the setters, so no PropertyChanged
                // is raised for the reverted values.
                _RetroVisualData = _UndoData;
                _Inedit = false;
            }
        }

        public void EndEdit()
        {
            if (_Inedit)
            {
                // Save runs before the flags are cleared; if it throws, _Inedit stays true and the
                // snapshot is kept, so CancelEdit can still revert.
                Save();
                _UndoData = new RetroVisualData();
                _Inedit = false;
            }
        }
    }
}
