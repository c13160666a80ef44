/*
 * Holds one measurement tied to a parent RetroID, loaded from the data layer and saved back
 * through it after an edit. GetRetroMeasurements maps each DataTable row to an instance, reading
 * the optional RetroID and IsNew columns when the table has them. Readings, colours, date,
 * instrument, failure flag and memo live in one struct, so BeginEdit, CancelEdit and EndEdit can
 * snapshot, restore or persist them in one assignment. ID, RetroID and IsNew are fixed at
 * construction and have no setters. Each setter raises PropertyChanged only when its value
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class RetroMeasurement : INotifyPropertyChanged, IEditableObject
    {
        private int _ID;
        private RetroMeasurementData _RetroMeasurementData;
        private RetroMeasurementData _UndoData;
        private bool _Inedit;
        /// <summary>
        /// Parent key, set once in the constructor and never changed afterwards.
        /// </summary>
        private int _RetroID;
        /// <summary>
        /// Taken from the loader or constructor argument; nothing in this class changes it later.
        /// </summary>
        private bool _IsNew;

        /// <summary>
        /// Value type, so assigning it to _UndoData copies every field rather than sharing them.
        /// </summary>
        internal struct RetroMeasurementData
        {
            internal DateTime Date;
            internal short BackgroundReading;
            internal short LegendReading;
            internal short Aux1Reading;
            internal short Aux2Reading;
            internal BackgroundColor BackgroundColor;
            internal LegendColor LegendColor;
            internal LegendColor AuxColor1;
            internal LegendColor AuxColor2;
            internal string Instrument;
            internal bool IsFailed;
            internal string Memo;
        }

        /// <summary>
        /// Returns an empty sequence when there are no rows. The result is a List that is built
        /// fully before returning, so the table is already disposed by the time the caller
        /// enumerates.
        /// </summary>
        public static IEnumerable<RetroMeasurement> GetRetroMeasurements(int retroID)
        {
            var retroMeasurements = new List<RetroMeasurement>();

            using (var dtRetroMeasurements = DAL.OMDAL.RetroMeasurement.GetRetroMeasurement(retroID))
            {
                foreach (DataRow dr in dtRetroMeasurements.Rows)
                {
                    // When the table carries a RetroID column, the row's value replaces the
                    // argument, so instances get the stored parent key; otherwise each one gets
                    // the retroID passed in.
                    if (dr.Table.Columns.Contains("RetroID"))
                        retroID = (int)dr["RetroID"];

                    // Each direct cast throws InvalidCastException on DBNull or on a stored type
                    // other than the one cast to. Instrument and Memo are read with as, so DBNull gives null.
                    var retroMeasurementID = (int)dr["ID"];
                    var date = (DateTime)dr["Date"];
                    // The Aux1Reading and Aux2Reading columns land in the aux1Reading and
                    // aux2Reading constructor parameters by position, after the background and
                    // legend readings.
                    var background = (short)dr["Aux1Reading"];
                    var legend = (short)dr["Aux2Reading"];
                    // Unboxing straight to an enum needs the stored value's type to match the
                    // enum's underlying type; otherwise this throws InvalidCastException.
                    var backgroundColor = (BackgroundColor)dr["BackgroundColor"];
                    var legendColor = (LegendColor)dr["LegendColor"];
                    var aux1Color = (LegendColor)dr["AuxColor1"];
                    var aux2Color = (LegendColor)dr["AuxColor2"];
                    var isFailed = (bool)dr["IsFailed"];
                    var backgroundReading = (short)dr["BackgroundReading"];
                    var legendReading = (short)dr["LegendReading"];
                    var instrument = dr["Instrument"] as string;
                    var memo = dr["Memo"] as string;

                    // Tables without an IsNew column yield measurements whose IsNew is false.
                    var isNew = false;
                    if (dr.Table.Columns.Contains("IsNew"))
                        isNew = (bool)dr["IsNew"];

                    var retroMeasurement = new RetroMeasurement(retroMeasurementID, retroID, date, backgroundReading, legendReading, background, legend, backgroundColor, legendColor, aux1Color, aux2Color, instrument, isFailed, memo, isNew);
                    retroMeasurements.Add(retroMeasurement);
                }
            }
            return retroMeasurements;
        }

        /// <summary>
        /// Same as the full constructor with isNew set to false.
        /// </summary>
        public RetroMeasurement(int retroMeasurementID, int retroID, DateTime date, short backgroundReading, short legendReading, short aux1Reading, short aux2Reading, BackgroundColor backgroundColor, LegendColor legendColor, LegendColor auxColor1, LegendColor auxColor2, string instrument, bool isFailed, string memo)
            : this(retroMeasurementID, retroID, date, backgroundReading, legendReading, aux1Reading, aux2Reading, backgroundColor, legendColor, auxColor1, auxColor2, instrument, isFailed, memo, false)
        {
        }

        /// <summary>
        /// Only stores its arguments: there are no range checks, so readings may be any short
        /// value, including negative ones.
        /// </summary>
        public RetroMeasurement(int retroMeasurementID, int retroID, DateTime date, short backgroundReading, short legendReading, short aux1Reading, short aux2Reading, BackgroundColor backgroundColor, LegendColor legendColor, LegendColor auxColor1, LegendColor auxColor2, string instrument, bool isFailed, string memo, bool isNew)
        {
            _ID = retroMeasurementID;
            _RetroID = retroID;
            _RetroMeasurementData.Aux1Reading = aux1Reading;
            _RetroMeasurementData.Aux2Reading = aux2Reading;
            _RetroMeasurementData.AuxColor1 = auxColor1;
            _RetroMeasurementData.AuxColor2 = auxColor2;
            _RetroMeasurementData.BackgroundReading = backgroundReading;
            _RetroMeasurementData.BackgroundColor = backgroundColor;
            _RetroMeasurementData.Date = date;
            _RetroMeasurementData.Instrument = instrument;
            _RetroMeasurementData.IsFailed = isFailed;
            _RetroMeasurementData.LegendReading = legendReading;
            _RetroMeasurementData.LegendColor = legendColor;
            _RetroMeasurementData.Memo = memo;

            _IsNew = isNew;
        }

        public LegendColor AuxColor1
        {
            get { return _RetroMeasurementData.AuxColor1; }
            set
            {
                if (_RetroMeasurementData.AuxColor1 != value)
                {
                    _RetroMeasurementData.AuxColor1 = value;
                    OnPropertyChanged("AuxColor1");
                }
            }
        }

        public short Aux1Reading
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.Aux1Reading; }
            set
            {
                // short.Equals gives the same result as != here, so assigning the same reading
                // raises nothing.
                if (!_RetroMeasurementData.Aux1Reading.Equals(value))
                {
                    _RetroMeasurementData.Aux1Reading = value;
                    OnPropertyChanged("Aux1Reading");
                }
            }
        }

        public LegendColor AuxColor2
        {
            get { return _RetroMeasurementData.AuxColor2; }
            set
            {
                if (_RetroMeasurementData.AuxColor2 != value)
                {
                    _RetroMeasurementData.AuxColor2 = value;
                    OnPropertyChanged("AuxColor2");
                }
            }
        }

        public short Aux2Reading
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.Aux2Reading; }
            set
            {
                if (!_RetroMeasurementData.Aux2Reading.Equals(value))
                {
                    _RetroMeasurementData.Aux2Reading = value;
                    OnPropertyChanged("Aux2Reading");
                }
            }
        }

        public BackgroundColor BackgroundColor
        {
            get { return _RetroMeasurementData.BackgroundColor; }
            set
            {
                if (_RetroMeasurementData.BackgroundColor != value)
                {
                    _RetroMeasurementData.BackgroundColor = value;
                    OnPropertyChanged("BackgroundColor");
                }
            }
        }

        public short BackgroundReading
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.BackgroundReading; }
            set
            {
                if (!_RetroMeasurementData.BackgroundReading.Equals(value))
                {
                    _RetroMeasurementData.BackgroundReading = value;
                    OnPropertyChanged("BackgroundReading");
                }
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only, so a value differing just in Kind counts as
        /// unchanged and raises nothing.
        /// </summary>
        public DateTime Date
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.Date; }
            set
            {
                if (_RetroMeasurementData.Date != value)
                {
                    _RetroMeasurementData.Date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        public int ID
        {
            [DebuggerStepThrough]
            get { return _ID; }
        }

        public string Instrument
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.Instrument; }
            set
            {
                // String comparison is by content; null and an empty string count as different
                // values.
                if (_RetroMeasurementData.Instrument != value)
                {
                    _RetroMeasurementData.Instrument = value;
                    OnPropertyChanged("Instrument");
                }
            }
        }

        public bool IsFailed
        {
            get { return _RetroMeasurementData.IsFailed; }
            set
            {
                if (_RetroMeasurementData.IsFailed != value)
                {
                    _RetroMeasurementData.IsFailed = value;
                    OnPropertyChanged("IsFailed");
                }
            }
        }

        /// <summary>
        /// Browsable(false) hides the flag from property grids. With no setter, it keeps the value
        /// given at construction.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            [DebuggerStepThrough]
            get { return _IsNew; }
        }

        public LegendColor LegendColor
        {
            get { return _RetroMeasurementData.LegendColor; }
            set
            {
                if (_RetroMeasurementData.LegendColor != value)
                {
                    _RetroMeasurementData.LegendColor = value;
                    OnPropertyChanged("LegendColor");
                }
            }
        }

        public short LegendReading
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.LegendReading; }
            set
            {
                if (!_RetroMeasurementData.LegendReading.Equals(value))
                {
                    _RetroMeasurementData.LegendReading = value;
                    OnPropertyChanged("LegendReading");
                }
            }
        }

        public string Memo
        {
            [DebuggerStepThrough]
            get { return _RetroMeasurementData.Memo; }
            set
            {
                if (_RetroMeasurementData.Memo != value)
                {
                    _RetroMeasurementData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public int RetroID
        {
            [DebuggerStepThrough]
            get { return _RetroID; }
        }

        /// <summary>
        /// Hands the whole instance to the data layer; the only caller in this class is EndEdit.
        /// </summary>
        private void Save()
        {
            DAL.OMDAL.RetroMeasurement.Save(this);
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the event into a local once, so the null check and the invocation see the same
        /// handler list.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IEditableObject Members

        /// <summary>
        /// Ignored while already editing, so the snapshot holds the state before the first
        /// BeginEdit.
        /// </summary>
        public void BeginEdit()
        {
            if (!_Inedit)
            {
                _UndoData = _RetroMeasurementData;
                _Inedit = true;
            }
        }

        /// <summary>
        /// Copies the snapshot back over all data fields at once. No PropertyChanged is raised, and
        /// ID, RetroID and IsNew are untouched.
        /// </summary>
        public void CancelEdit()
        {
            if (_Inedit)
            {
                _RetroMeasurementData = _UndoData;
                _Inedit = false;
            }
        }

        /// <summary>
        /// Saves before clearing the snapshot and the flag. If Save throws, the object stays in
        /// edit mode with its snapshot, so CancelEdit still works. After a successful save,
        /// _UndoData holds default values.
        /// </summary>
        public void EndEdit()
        {
            if (_Inedit)
            {
                Save();
                _UndoData = new RetroMeasurementData();
                _Inedit = false;
            }
        }
        #endregion


    }
}
