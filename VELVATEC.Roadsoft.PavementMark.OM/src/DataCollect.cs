using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM
{
    /// <summary>
    /// A holding spot for all the information about a data collection from the LDC
    /// </summary>
    [DisplayName("Data Collect")]
    [Description("Information for when this data was collected and who collected it.")]
    public class DataCollect
        : INotifyPropertyChanged, IEquatable<DataCollect>, IHistoricalItem
    {
        /// <summary>
        /// Marks a record not yet stored in the database. Create refuses any object whose ID
        /// differs from this.
        /// </summary>
        private const Int32 _DEFAULT_ID = -1;

        #region Properties

        /// <summary>
        /// Hidden from the property grid; returns the same field as WorkCrew.
        /// </summary>
        [Browsable(false)]
        public String Agent => _WorkCrew;
        /// <summary>
        /// The Collection Date, when the tape was collected, can be recorded as a simple date without a time.
        /// </summary>
        [DisplayName("Collection Date")]
        [Description("Date that is set as the collection date, can be approximate, the important part is the order as it relates to inspections, and projects.")]
        public DateTime CollectionDate
        {
            get
            {
                return _CollectionDate;
            }
            set
            {
                // Sub-second ticks are removed before storing. For example, 12,345,678 ticks minus
                // (12,345,678 % 10,000,000 = 2,345,678) leaves 10,000,000, exactly one second.
                if (value != this._CollectionDate)
                {
                    // Strip off the remainder to only keep the seconds, so that it can be stored in the Access DB on a network share
                    _CollectionDate = value.AddTicks(-(value.Ticks % TimeSpan.TicksPerSecond));
                    // The name cache is per instance, so each object resolves the property name
                    // once, on its first change.
                    if (_CollectionDateName == null)
                    {// Looks ugly, but is so much faster if this value is cached. It's a class that handles caching the string.

                        String _propName;
                        String _propPath;
                        SharedUtils.SmartPropertyGridInformation(out _propPath, out _propName, () => CollectionDate);
                        _CollectionDateName = _propName;
                    }
                    OnPropertyChanged(_CollectionDateName);
                }
            }
        }

        /// <summary>
        /// The same truncated date as CollectionDate, hidden from the grid and used where items are
        /// ordered by time.
        /// </summary>
        [Browsable(false)]
        public DateTime DateOrder => _CollectionDate;

        /// <summary>
        /// ID of this data_collect.
        /// </summary>
        [DisplayName("ID")]
        [Description("ID")]
        public Int32 ID
        {
            get
            {
                return _ID;
            }
        }

        /// <summary>
        /// A note that is attached to the collection in case somebody wants to write down some comment about what they were doing when they collect this data.
        /// </summary>
        [DisplayName("Notes")]
        [Description("Notes on the collection")]
        public String Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                if (value != this._Notes)
                {
                    _Notes = value;
                    if (_NotesName == null)
                    {// Looks ugly, but is so much faster if this value is cached. It's a class that handles caching the string.

                        String _propName;
                        String _propPath;
                        SharedUtils.SmartPropertyGridInformation(out _propPath, out _propName, () => Notes);
                        _NotesName = _propName;
                    }
                    OnPropertyChanged(_NotesName);
                }
            }
        }

        [Browsable(false)]
        public String TypeName => "Data Collect";

        /// <summary>
        /// Personnel that are associated with this datacollection
        /// </summary>
        [DisplayName("Work Crew")]
        [Description("The person(s) who performed the collection with the LDC. This is the LDC work crew name that is entered when a database is opened.")]
        public String WorkCrew
        {
            get
            {
                return _WorkCrew;
            }
            set
            {
                if (value != this._WorkCrew)
                {
                    _WorkCrew = value;
                    if (_WorkCrewName == null)
                    {// Looks ugly, but is so much faster if this value is cached. It's a class that handles caching the string.
                        String _propName;
                        String _propPath;
                        SharedUtils.SmartPropertyGridInformation(out _propPath, out _propName, () => WorkCrew);
                        _WorkCrewName = _propName;
                    }
                    OnPropertyChanged(_WorkCrewName);
                }
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor just initializes all the instance data variables.
        /// </summary>
        public DataCollect(Int32 id, DateTime collectionDate, String notes, String workCrew)
        {
            _ID = id;
            // Truncated the same way as the setter, so a constructed object never holds sub-second
            // ticks.
            this._CollectionDate = collectionDate.AddTicks(-(collectionDate.Ticks % TimeSpan.TicksPerSecond));
            _Notes = notes;
            _WorkCrew = workCrew;
        }

        #endregion Constructors

        #region Methods

        public override Boolean Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DataCollect)obj);
        }

        /// <summary>
        /// The hash uses only the readonly ID. It stays stable while the date, notes or crew
        /// change, and objects that are equal by ID always hash alike.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return _ID;
        }

        /// <summary>
        /// Delete this data_collect from the database.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.DataCollect.Delete(this);
        }

        public Boolean Equals(DataCollect other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equality is by ID alone. Two unsaved objects, both with ID -1, compare equal even if
            // every other field differs.
            return _ID == other._ID;
        }

        public void Update()
        {
            DAL.OMDAL.DataCollect.Update(this);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The handler is copied first, so a subscriber removed between the null check and the
            // call cannot cause a call through null.
            PropertyChangedEventHandler _propChangedHandler = PropertyChanged;
            if (_propChangedHandler != null)
            {
                _propChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Members

        private BindingList<String> UnmetRequirements()
        {
            // Making a BindingList here so that in the future, when more requirements are added, we can report all of the requirements that are needed rather than a single requirement.
            BindingList<String> _unmetRequirements = new BindingList<String>();
            return _unmetRequirements;
        }
        #endregion Methods

        #region Variables

        
        private readonly Int32 _ID;
        private DateTime _CollectionDate;
        private String _CollectionDateName;
        private String _Notes;
        private String _NotesName;
        private String _WorkCrew;
        private String _WorkCrewName;

        #endregion Variables

        #region Operator Overloads

        /// <summary>
        /// Object.Equals returns true for two nulls and false when only one is null. Otherwise it
        /// calls the virtual Equals above.
        /// </summary>
        public static Boolean operator ==(DataCollect left, DataCollect right)
        {
            return Object.Equals(left, right);
        }

        public static Boolean operator !=(DataCollect left, DataCollect right)
        {
            return !Object.Equals(left, right);
        }

        #endregion Operator Overloads

        #region Static Create/Retrieve/Update/Destroy operations

        /// <summary>
        /// The data collect first passed in gets updated with the information out of the database. This uses the collectionDate and workcrew to create the data_collect.
        /// </summary>
        /// <param name="c"></param>
        public static void Create(ref DataCollect c)
        {
            // A null argument throws here, before any database work. The requirements are checked
            // before the ID.
            if (!c.UnmetRequirements().IsEmpty())
            {
                throw new Exception("DataCollect property requirements not met.");
            }

            if (c._ID != _DEFAULT_ID)
            {
                throw new Exception("Can't Create() a data collect that does not have a default ID, it must already exist in the database.");
            }

            // The DAL builds a fresh object carrying the stored ID, and the caller's variable is
            // replaced with it. Other references to the old object keep ID -1.
            DataCollect _newc = DAL.OMDAL.DataCollect.Create(c.CollectionDate, c.Notes, c.WorkCrew);
            c = _newc;
        }

        /// <summary>
        /// An unsaved placeholder stamped with the current local time; the constructor truncates it
        /// to whole seconds.
        /// </summary>
        public static DataCollect Default()
        {
            return new DataCollect(_DEFAULT_ID, DateTime.Now, "", "");
        }

        public static DataCollect First()
        {
            return DAL.OMDAL.DataCollect.First();
        }

        /// <summary>
        /// Returns a collection of all DataCollect objects that exist in the database.
        /// </summary>
        /// <returns></returns>
        public static SortableBindingList<DataCollect> Retrieve()
        {
            return DAL.OMDAL.DataCollect.Retrieve();
        }

        /// <summary>
        /// Returns a single DataCollect object that represents the database object for the specified ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataCollect Retrieve(Int32 id)
        {
            return DAL.OMDAL.DataCollect.Retrieve(id);
        }

        /// <summary>
        /// Returns a collection of all DataCollect objects whos Collection Date
        /// Falls in between the start and end dates.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static SortableBindingList<DataCollect> Retrieve(DateTime start, DateTime end)
        {
            return DAL.OMDAL.DataCollect.Retrieve(start, end);
        }

        /// <summary>
        /// Returns a collection of all DataCollect objects whos DateRange
        /// is contained within the given FrameworkSegment.
        /// </summary>
        /// <param name="fwseg"></param>
        /// <returns></returns>
        public static SortableBindingList<DataCollect> Retrieve(FrameworkSegment fwseg)
        {
            return DAL.OMDAL.DataCollect.Retrieve(fwseg);
        }

        /// <summary>
        /// Returns a collection of all DataCollect objects whos
        /// Collection Date falls within the DateRange of the
        /// given Segment.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static SortableBindingList<DataCollect> Retrieve(Segment segment)
        {
            return DAL.OMDAL.DataCollect.Retrieve(segment);
        }

        /// <summary>
        /// Test functionality of the DAL layer.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="fwseg"></param>
        public static void TestDAL(Segment segment, FrameworkSegment fwseg)
        {
            DataCollectDALTest.Test(segment, fwseg, DAL.OMDAL.DataCollect);
        }

        public static DataCollect CurrentOrDefault()
        {
            return DAL.OMDAL.DataCollect.CurrentOrDefault();
        }

        /// <summary>
        /// For testing the data collect.
        /// </summary>
        [Localizable(false)]
        public static class DataCollectDALTest
        {
            public static void Test(Segment segment, FrameworkSegment fwseg, IDataCollectDAL dal)
            {
                // new DateTime(ticks) gives Kind Unspecified, not Local. Sub-second ticks are kept
                // because dal.Create is called directly, bypassing the constructor's truncation.
                DateTime _start = new DateTime(DateTime.Now.Ticks);
                String _wc = "Undefined";
                // Writes a real record. Each DAL call then runs once against it, and Delete
                // removes it last.
                DataCollect _dc = dal.Create(_start, "Test Data Collect", _wc);

                dal.Retrieve();
                dal.First();
                dal.Retrieve(_dc.ID);
                dal.Retrieve(fwseg);
                dal.Retrieve(segment);
                // Start and end are the same instant, a zero-length range.
                dal.Retrieve(_start, _start);
                dal.Update(_dc);
                dal.Delete(_dc);
            }
        }

        #endregion Static Create/Retrieve/Update/Destroy operations
    }
}
