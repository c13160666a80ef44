/*
 * Models one URCI inspection sample. It holds the sample's area, coordinates, inspection date,
 * inspector, deduct and q values and rating, plus a SegmentInfo that supplies PR, BMP and EMP and
 * stores the selection flag. Samples come either from GetURCISampleList, which turns matching rows
 * of a supplied DataTable into partly filled objects, or from the ID constructor and Load, which
 * fetch a full single-row record from the DAL. Loading writes fields directly and sets DataLoaded,
 * while later edits go through setters that raise PropertyChanged. Saving, deleting and the
 * applies-to segment links are handed to DAL.OMDAL.URCISample using the sample ID, which is also
 * the only basis of equality and hashing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class URCISample : INotifyPropertyChanged, IEquatable<URCISample>
    {
        #region Statics

        /// <summary>
        /// Filters the table in memory to rows whose SegmentID equals segmentID and builds one
        /// sample per row in table order; no match gives an empty list. Each listed column is cast
        /// directly, so a DBNull or a differently typed value throws InvalidCastException, while
        /// PRName and Rating pass through ToSafeString instead. Coordinates, inspector, remarks,
        /// area, length and width are not read, and DataLoaded stays false until Load is called.
        /// </summary>
        public static BindingList<URCISample> GetURCISampleList(DataTable table, int segmentID)
        {
            var sampleList = new BindingList<URCISample>();
            var query = from row in table.AsEnumerable()
                        where (int)row["SegmentID"] == segmentID
                        select row;

            foreach (var sample in query)
            {
                int id = (int)sample["ID"];
                DateTime inspectionDate = (DateTime)sample["InspectionDate"];
                int prNo = (int)sample["PRNo"];
                decimal bmp = (decimal)sample["Bmp"];
                decimal emp = (decimal)sample["Emp"];
                string prName = sample["PRName"].ToSafeString();
                int uid = (int)sample["UID"];
                Int16 TotalDeductValue = (Int16)sample["TotalDeductValue"];
                Int16 qValue = (Int16)sample["qValue"];
                Int16 urci = (Int16)sample["URCI"];
                string rating = sample["Rating"].ToSafeString();
                // Selected starts false for every listed sample.
                sampleList.Add(new URCISample(id, prNo, bmp, emp, inspectionDate, prName, uid, TotalDeductValue, qValue, urci, rating, false));
            }
            return sampleList;
        }

        #endregion

        public URCISample(int sampleID)
        {
            // _ID is set before Load runs. If Load throws, the exception leaves the constructor
            // and no object is returned.
            _ID = sampleID;
            Load(sampleID);
        }

        public URCISample(int id, int prNo, decimal bmp, decimal emp, DateTime inspectionDate, string prName, int uid, Int16 totalDeductValue, Int16 qValue, Int16 urci, string ratingDescription, bool selected)
        {
            // The SegmentInfo gets the row values, with id in its first position and zeros and an
            // empty string elsewhere. There is no DAL access and no event is raised.
            _SegmentInfo = new SegmentInfo(id, 0, prNo, bmp, emp, prName, uid, selected, 0, 0, 0, "");
            _ID = id;
            _UID = uid;
            _InspectionDate = inspectionDate;
            _RatingDescription = ratingDescription;
            _URCI = urci;
            _TotalDeductValue = totalDeductValue;
            _qValue = qValue;
        }

        /// <summary>
        /// Backs BMP, EMP, PR and Selected, so those members need it to be non-null; each
        /// constructor sets it when it succeeds.
        /// </summary>
        private SegmentInfo _SegmentInfo;
        private Int16 _Area;
        private decimal _BegLatitude;
        private decimal _BegLongitude;
        private decimal _EndLatitude;
        private decimal _EndLongitude;
        private int _ID;
        private DateTime _InspectionDate;
        private string _Inspector;
        private bool _IsNew;
        private Int16 _Length;
        private Int16 _qValue;
        private string _RatingDescription;
        private string _Remarks;
        private Int16 _TotalDeductValue;
        private Int16 _URCI;
        private int _UID;
        private Int16 _Width;
        /// <summary>
        /// True only after the private Load reaches its end without an exception.
        /// </summary>
        private bool _DataLoaded;

        public Int16 Area
        {
            [DebuggerStepThrough()]
            get { return _Area; }
            set 
            {
                if (_Area != value)
                {
                    _Area = value;
                    OnPropertyChanged("Area");
                }
            }
        }

        public decimal BegLatitude
        {
            [DebuggerStepThrough()]
            get { return _BegLatitude; }
            set 
            {
                if (_BegLatitude != value)
                {
                    _BegLatitude = value;
                    OnPropertyChanged("BegLatitude");
                }
            }
        }

        public decimal BegLongitude
        {
            [DebuggerStepThrough()]
            get { return _BegLongitude; }
            set 
            {
                if (_BegLongitude != value)
                {
                    _BegLongitude = value;
                    OnPropertyChanged("BegLongitude");
                }
            }
        }

        public decimal BMP
        {
            [DebuggerStepThrough()]
            get { return _SegmentInfo.Bmp; }
        }

        public bool DataLoaded
        {
            [DebuggerStepThrough()]
            get { return _DataLoaded; }
        }

        public decimal EMP
        {
            [DebuggerStepThrough()]
            get { return _SegmentInfo.Emp; }
        }

        public decimal EndLatitude
        {
            [DebuggerStepThrough()]
            get { return _EndLatitude; }
            set 
            {
                if (_EndLatitude != value)
                {
                    _EndLatitude = value;
                    OnPropertyChanged("EndLatitude");
                }
            }
        }

        public decimal EndLongitude
        {
            [DebuggerStepThrough()]
            get { return _EndLongitude; }
            set 
            {
                if (_EndLongitude != value)
                {
                    _EndLongitude = value;
                    OnPropertyChanged("EndLongitude");
                }
            }
        }

        public int ID
        {
            [DebuggerStepThrough()]
            get { return _ID; }
        }

        public DateTime InspectionDate
        {
            [DebuggerStepThrough()]
            get { return _InspectionDate; }
            set 
            {
                if (_InspectionDate != value)
                {
                    _InspectionDate = value;
                    OnPropertyChanged("InspectionDate");
                }
            }
        }

        public string Inspector
        {
            [DebuggerStepThrough()]
            get { return _Inspector; }
            set 
            {
                if (_Inspector != value)
                {
                    _Inspector = value;
                    OnPropertyChanged("Inspector");
                }
            }
        }

        [Browsable(false)]
        public bool IsNew
        {
            [DebuggerStepThrough()]
            get { return _IsNew; }
        }

        public Int16 Length
        {
            [DebuggerStepThrough()]
            get { return _Length; }
            set 
            {
                if (_Length != value)
                {
                    _Length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        public PR PR
        {
            [DebuggerStepThrough()]
            get { return _SegmentInfo.PR; }
        }

        public Int16 qValue
        {
            [DebuggerStepThrough()]
            get { return _qValue; }
            set 
            {
                if (_qValue != value)
                {
                    _qValue = value;
                    OnPropertyChanged("qValue");
                }
            }
        }

        public string RatingDescription
        {
            [DebuggerStepThrough()]
            get { return _RatingDescription; }
            set 
            {
                if (_RatingDescription != value)
                {
                    _RatingDescription = value;
                    OnPropertyChanged("RatingDescription");
                }
            }
        }

        public string Remarks
        {
            [DebuggerStepThrough()]
            get { return _Remarks; }
            set 
            {
                if (_Remarks != value)
                {
                    _Remarks = value;
                    OnPropertyChanged("Remarks");
                } 
            }
        }

        /// <summary>
        /// The flag lives on the SegmentInfo, so Load, which builds a new one marked selected,
        /// resets it to true.
        /// </summary>
        public bool Selected
        {
            [DebuggerStepThrough()]
            get { return _SegmentInfo.Selected; }
            set
            {
                if (value != _SegmentInfo.Selected)
                {
                    _SegmentInfo.Selected = value;
                    OnPropertyChanged("Selected");
                }
            }
        }

        public Int16 TotalDeductValue
        {
            [DebuggerStepThrough()]
            get { return _TotalDeductValue; }
            set 
            {
                if (_TotalDeductValue != value)
                {
                    _TotalDeductValue = value;
                    OnPropertyChanged("TotalDeductValue");
                }
            }
        }

        public int UID
        {
            [DebuggerStepThrough()]
            get { return _UID; }
        }

        public Int16 URCI
        {
            [DebuggerStepThrough()]
            get { return _URCI; }
            set 
            {
                if (_URCI != value)
                {
                    _URCI = value;
                    OnPropertyChanged("URCI");
                }
            }

        }

        public Int16 Width
        {
            [DebuggerStepThrough()]
            get { return _Width; }
            set 
            {
                if (_Width != value)
                {
                    _Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        public void Delete()
        {
            DAL.OMDAL.URCISample.Delete(this);
        }

        public void DeleteAllFWSegsFromAppliesTo()
        {
            // Removes every applies-to link keyed by this sample's ID; InsertSegmentToAppliesTo
            // adds them back one segment at a time.
            DAL.OMDAL.URCISample.DeleteAllSegmentsFromAppliesTo(this.ID);
        }

        public DataTable GetSegments()
        {
            return DAL.OMDAL.URCISample.GetSegments(this.ID);
        }

        public Int16 GetqValue()
        {
            // Returns a fresh value from the DAL without writing it into qValue, and
            // GetTotalDeductValue below works the same way. Assign the result to update the
            // property.
            return DAL.OMDAL.URCISample.GetqValue(this.ID);
        }

        public Int16 GetTotalDeductValue()
        {
            return DAL.OMDAL.URCISample.GetTotalDeductValue(this.ID);
        }

        public void InsertSegmentToAppliesTo(int segmentID)
        {
            DAL.OMDAL.URCISample.InsertSegmentToAppliesTo(segmentID, this.ID);
        }

        public void Load()
        {
            // Throws ArgumentNullException when there is no SegmentInfo or its ID is 0, for
            // example on a sample built with ID 0.
            if (_SegmentInfo == null || _SegmentInfo.ID == 0)
                throw new ArgumentNullException("Cannot Load Uninitialized Sample.");
            Load(_SegmentInfo.ID);
        }

        private void Load(int sampleID)
        {
            // This call sits outside the try, so if it throws there is no table to dispose.
            DataTable table = DAL.OMDAL.URCISample.GetURCISample(sampleID);
            try
            {
                // Zero rows and several rows both throw; for example, 2 rows gives "2 rows
                // returned when 1 was expected.". The finally block still disposes the table.
                if (table.Rows.Count != 1)
                    throw new RoadOMException(string.Format("{0} rows returned when 1 was expected.", table.Rows.Count));

                var row = table.Rows[0];
                this._Area = (Int16)row["Area"];
                decimal rowDecimal;
                // Each coordinate is converted through text and rounded to six places with
                // Math.Round's default to-even midpoint rule, so 42.12345678 becomes 42.123457. A
                // DBNull or unparsable value leaves the field as it was, which is 0 on a newly
                // constructed sample.
                if (row["BegLatitude"] != DBNull.Value)
                    if (decimal.TryParse(row["BegLatitude"].ToString(), out rowDecimal))
                    {
                        rowDecimal = Math.Round(rowDecimal, 6);
                        _BegLatitude = rowDecimal;
                    }
                if (row["BegLongitude"] != DBNull.Value)
                    if (decimal.TryParse(row["BegLongitude"].ToString(), out rowDecimal))
                    {
                        rowDecimal = Math.Round(rowDecimal, 6);
                        _BegLongitude = rowDecimal;
                    }
                if (row["EndLatitude"] != DBNull.Value)
                    if (decimal.TryParse(row["EndLatitude"].ToString(), out rowDecimal))
                    {
                        rowDecimal = Math.Round(rowDecimal, 6);
                        _EndLatitude = rowDecimal;
                    }
                if (row["EndLongitude"] != DBNull.Value)
                    if (decimal.TryParse(row["EndLongitude"].ToString(), out rowDecimal))
                    {
                        rowDecimal = Math.Round(rowDecimal, 6);
                        _EndLongitude = rowDecimal;
                    }
                this._ID = sampleID;
                // The remaining columns are cast directly, so a DBNull in any of them throws
                // InvalidCastException. Fields assigned before that point keep their new values,
                // and DataLoaded stays false.
                this._UID = (int)row["UID"];
                this._InspectionDate = (DateTime)row["InspectionDate"];
                this._Inspector = (string)row["Inspector"];
                this._IsNew = false;
                // The IsNew column is optional; without it the sample counts as not new.
                if (row.Table.Columns.Contains("IsNew"))
                    this._IsNew = (bool)row["IsNew"];
                this._qValue = (Int16)row["qValue"];
                this._RatingDescription = (string)row["Rating"];
                this._Remarks = (string)row["Remarks"];
                this._TotalDeductValue = (Int16)row["TotalDeductValue"];
                this._URCI = (Int16)row["URCI"];
                this._Width = (Int16)row["Width"];
                int prNo = (int)row["PRNo"];
                string prName = row["PRName"].ToSafeString();
                decimal bmp = (decimal)row["Bmp"];
                decimal emp = (decimal)row["Emp"];
                // Replaces any earlier SegmentInfo. The new one is marked selected and gets 0
                // where the list path passes UID, while _UID above still holds the row's value.
                _SegmentInfo = new SegmentInfo(sampleID, 0, prNo, bmp, emp, prName, 0, true, 0, 0, 0, "");
                _DataLoaded = true;
            }
            finally
            {
                // Guards against a null table, although with a null table the Rows access above
                // already throws.
                if (table != null)
                    table.Dispose();
            }
        }

        public void Save()
        {
            // Sends the whole object; nothing here tracks which properties changed.
            DAL.OMDAL.URCISample.Save(this);
        }

        public string ToPrettyString()
        {
            // Shows BMP with three decimals on one line and the PR number and name on the next, so
            // a BMP of 1.5 prints "MP: 1.500". PR must be non-null.
            return string.Format("MP: {0:0.000}{1}PR#{2} : {3}", this.BMP, Environment.NewLine, this.PR.PRNo, this.PR.Name);
        }

        //
        // Property Changed Event For Db Updates
        //

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Only notifies listeners; no change flag is kept, so the caller decides when to Save.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as URCISample);
        }

        public bool Equals(URCISample other)
        {
            // Samples are equal when their IDs match and every other field is ignored. Unlike
            // TrafficVolume, there is no GetType check.
            if ((object)other == null) return false;

            return (this.ID == other.ID);
        }

        public static bool operator ==(URCISample lhs, URCISample rhs)
        {
            if ((object)lhs == null) return (object)rhs == null;
            return lhs.Equals(rhs);
        }

        public static bool operator !=(URCISample lhs, URCISample rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            // Hashes the same ID that Equals compares, so equal samples always share a hash code.
            return this.ID.GetHashCode();
        }

        public override string ToString()
        {
            // For example, ID 7 on PR 12 from 1.5 to 2 gives "ID: 7, PR: 12 - 1.500 to 2.000".
            return string.Format("ID: {0}, PR: {1} - {2} to {3}", this.ID, this.PR.PRNo, this.BMP.ToString("0.000"), this.EMP.ToString("0.000"));
        }
    }
}
