/*
 * Represents a road project: its descriptive fields, costs, dates and status, the road segments it
 * covers, and its attached files. Instances come from one of three paths. The static GetProjects
 * bulk load fills them from rows. The ID constructor calls Load for a single row plus its segments
 * and files. The default constructor fills defaults and leaves the ID at -1. Adding and removing
 * segments writes to the database at once, while Save hands the whole object to the data layer.
 * File changes are staged in IncludedFiles, AddingFilePaths and RemovingFiles, which
 * PendingCurrentFiles combines into one display string.
 */
#region Using
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

using System.Data;

using System.Linq;

using DALRINOR.Common.Extensions.PCL;

using System.Data.SqlClient;

#endregion

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// Summary description for Project.
    /// </summary>
    public class Project : INotifyPropertyChanged
    {
        #region Public Static Methods
        /// <summary>
        /// Builds the whole list before returning, so the using block can dispose the DataTable.
        /// Each column is unboxed to the exact type used here; another type, or DBNull in a
        /// non-text column, throws InvalidCastException. Every row also costs a surface-subtype
        /// lookup and a treatment load.
        /// </summary>
        public static IEnumerable<Project> GetProjects()
        {
            List<Project> projects = new List<Project>();

            using (DataTable projectsTable = DAL.OMDAL.Project.GetProjects())
            {

                foreach (DataRow row in projectsTable.Rows)
                {
                    // The default constructor supplies defaults, an empty segment list and empty
                    // file dictionaries, and the assignments below overwrite the defaults.
                    // Segments and included files are not loaded on this path.
                    Project p = new Project();
                    p._ID = (int)row["ID"];

                    p._Description = row["Description"].ToSafeString();

                    p._EstimatedCosts = (long)row["EstimCosts"];

                    p._FinishDate = (DateTime)row["FinishDate"];

                    p._HasWarranty = (bool)row["HasWarranty"];

                    p._IsReactionary = (bool)row["IsReactionary"];

                    p._LifeExpectancy = (byte)row["LifeExpectancy"];

                    p._Location = row["Location"].ToSafeString();

                    p._Memo = row["Memo"].ToSafeString();

                    p._ProjectNumber = row["ProjectNum"].ToSafeString();

                    // Unboxed as byte first, then converted to the enum; Status below is read as a
                    // short in the same way.
                    p._Rating = (PavementPaserRatings)(byte)row["Rating"];

                    p._SourceOfFunds = row["SourceFund"].ToSafeString();

                    p._StartDate = (DateTime)row["StartDate"];

                    p._Status = (ProjectStatus)(short)row["Status"];

                    p._SurfaceSubtype = Lookups.SurfaceSubTypeLookup.GetByID((int)row["SubTypeID"]);


                    p._TotalCosts = (long)row["TotalCosts"];

                    p._Treatment = DAL.OMDAL.Treatment.LoadFromID((int)row["ActivityID"]);

                    projects.Add(p);

                }
            }

            return projects;
        }

        public static DataTable GetProjectsForGrid()
        {
            return DAL.OMDAL.Project.GetProjectsForGrid();
        }

        public static string CheckForLinkedPlanner(int projectID)
        {
            return DAL.OMDAL.Project.CheckForLinkedPlanner(projectID);
        }

        /// <summary>
        /// Returns the UID column of each result row in result order, without removing duplicates.
        /// </summary>
        public static IEnumerable<int> GetSegmentUIDs(int projectID)
        {
            List<int> segmentUIDs = new List<int>();

            using (DataTable projectsTable = DAL.OMDAL.Project.GetSegmentUIDs(projectID))
            {

                foreach (DataRow row in projectsTable.Rows)
                {
                    segmentUIDs.Add((int)row["UID"]);



                }
            }
            return segmentUIDs;
        }

        /// <summary>
        /// Reads each project ID from the first column through its text, so any type whose string
        /// form parses as an int works; anything else makes int.Parse throw FormatException. One
        /// query runs per row. Each UID is kept once, in first-seen order: projects returning [4,
        /// 7] and [7, 9] give [4, 7, 9].
        /// </summary>
        public static IEnumerable<int> GetSegmentUIDs(DataTable projectIDTable)
        {
            List<int> segmentUIDs = new List<int>();

            foreach (DataRow row in projectIDTable.Rows)
            {
                foreach (int segmentUID in GetSegmentUIDs(int.Parse(row[0].ToString())))
                {
                    if (!segmentUIDs.Contains(segmentUID))
                    {
                        segmentUIDs.Add(segmentUID);
                    }
                }
            }
            return segmentUIDs;
        }


        public static void Delete(Project project)
        {
            DAL.OMDAL.Project.Delete(project);
        }
        #endregion

        #region Public Properties
        public Dictionary<string, string> AddingFilePaths
        {
            get { return _AddingFilePaths; }
            set { _AddingFilePaths = value; }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get
            {
                return this._Description;
            }
            set
            {
                if (this._Description != value)
                {
                    this._Description = value;

                    this.OnPropertyChanged("Description");

                }
            }
        }

        public long EstimatedCosts
        {
            [DebuggerStepThrough]
            get
            {
                return this._EstimatedCosts;
            }
            set
            {
                if (this._EstimatedCosts != value)
                {
                    this._EstimatedCosts = value;

                    this.OnPropertyChanged("EstimatedCosts");

                }
            }
        }

        /// <summary>
        /// The getter formats as currency with no decimals in the current culture. The setter uses
        /// long.TryParse with the default integer style, which allows only surrounding white space,
        /// a sign and digits. Text with a currency symbol or group separators, including the
        /// getter's own output, is ignored and the value stays unchanged.
        /// </summary>
        public string EstimatedCostsString
        {
            [DebuggerStepThrough]
            get
            {
                return this._EstimatedCosts.ToString("C0");
            }

            set
            {
                long convertedInteger = 0;

                if (!long.TryParse(value, out convertedInteger)) { return; }

                // Goes through EstimatedCosts so the change check and PropertyChanged still apply.
                this.EstimatedCosts = convertedInteger;
            }
        }

        public DateTime FinishDate
        {
            [DebuggerStepThrough]
            get
            {
                return this._FinishDate;
            }
            set
            {
                if (this._FinishDate != value)
                {
                    this._FinishDate = value;

                    this.OnPropertyChanged("FinishDate");

                }
            }
        }

        public bool HasWarranty
        {
            [DebuggerStepThrough]
            get
            {
                return this._HasWarranty;
            }
            set
            {
                if (this._HasWarranty != value)
                {
                    this._HasWarranty = value;

                    this.OnPropertyChanged("HasWarranty");

                }
            }
        }

        /// <summary>
        /// Unlike the other scalar properties, ID and the file dictionaries are plain accessors
        /// that raise no PropertyChanged.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public Dictionary<Guid, string> IncludedFiles
        {
            get { return _IncludedFiles; }
            set { _IncludedFiles = value; }
        }

        public bool IsReactionary
        {
            [DebuggerStepThrough]
            get
            {
                return this._IsReactionary;
            }
            set
            {
                if (this._IsReactionary != value)
                {
                    this._IsReactionary = value;

                    this.OnPropertyChanged("IsReactionary");

                }
            }
        }

        [DisplayName("JobNet ID/ MDOT ID")]
        [Description("JobNetID/MDOTID for the project.")]
        public string JobNetID
        {
            [DebuggerStepThrough]
            get
            {
                return this._JobNetID;
            }

            set
            {
                if (this._JobNetID != value)
                {
                    this._JobNetID = value;

                    this.OnPropertyChanged("JobNetID");

                }
            }
        }

        public byte LifeExpectancy
        {
            [DebuggerStepThrough]
            get
            {
                return this._LifeExpectancy;
            }
            set
            {
                if (this._LifeExpectancy != value)
                {
                    this._LifeExpectancy = value;

                    this.OnPropertyChanged("LifeExpectancy");

                }
            }
        }

        public string LifeExpectancyString
        {
            [DebuggerStepThrough]
            get
            {
                return this._LifeExpectancy.ToString();
            }

            set
            {
                byte convertedInteger = 0;

                // byte.TryParse rejects text outside 0 to 255, such as "300" or "-1", and the
                // value then stays unchanged.
                if (!byte.TryParse(value, out convertedInteger)) { return; }

                this.LifeExpectancy = convertedInteger;
            }
        }

        public string Location
        {
            [DebuggerStepThrough]
            get
            {
                return this._Location;
            }
            set
            {
                if (this._Location != value)
                {
                    this._Location = value;

                    this.OnPropertyChanged("Location");

                }
            }
        }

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

                    this.OnPropertyChanged("Memo");

                }
            }
        }

        /// <summary>
        /// Lists included files whose GUID is not in RemovingFiles, then every value in
        /// AddingFilePaths, each followed by a comma and a newline. Example: IncludedFiles {g1:
        /// a.pdf, g2: b.doc}, RemovingFiles holding g2 and AddingFilePaths {p: c.txt} give "a.pdf",
        /// a comma, a newline, then "c.txt". With nothing to list, the result is an empty string.
        /// </summary>
        public string PendingCurrentFiles
        {
            get
            {
                string returnVal = "";
                foreach (KeyValuePair<Guid, string> kvp in _IncludedFiles)
                {

                    if (!_RemovingFiles.ContainsKey(kvp.Key))
                    {
                        returnVal += kvp.Value + ",\n";
                    }

                }

                foreach (KeyValuePair<string, string> kvp in _AddingFilePaths)
                {
                    returnVal += kvp.Value + ",\n";
                }

                if (!returnVal.IsNullOrEmpty())
                {
                    // Removes the comma and newline left after the last entry.
                    returnVal = returnVal.Substring(0, returnVal.Length - 2);
                }

                return returnVal;
            }
        }

        public string ProjectNumber
        {
            [DebuggerStepThrough]
            get
            {
                return this._ProjectNumber;
            }
            set
            {
                if (this._ProjectNumber != value)
                {
                    this._ProjectNumber = value;

                    this.OnPropertyChanged("ProjectNumber");

                }
            }
        }

        public PavementPaserRatings Rating
        {
            [DebuggerStepThrough]
            get
            {
                return this._Rating;
            }
            set
            {
                if (this._Rating != value)
                {
                    this._Rating = value;

                    this.OnPropertyChanged("Rating");

                }
            }
        }

        public Dictionary<Guid, string> RemovingFiles
        {
            get { return _RemovingFiles; }
            set { _RemovingFiles = value; }
        }

        /// <summary>
        /// Returns the list itself, so changes made through it bypass AddSegment and RemoveSegment
        /// and do not reach the database.
        /// </summary>
        public List<int> SegmentIDs
        {
            get { return _SegmentIDs; }
        }

        public string SourceOfFunds
        {
            [DebuggerStepThrough]
            get
            {
                return this._SourceOfFunds;
            }
            set
            {
                if (this._SourceOfFunds != value)
                {
                    this._SourceOfFunds = value;

                    this.OnPropertyChanged("SourceOfFunds");

                }
            }
        }

        public DateTime StartDate
        {
            [DebuggerStepThrough]
            get
            {
                return this._StartDate;
            }
            set
            {
                if (this._StartDate != value)
                {
                    this._StartDate = value;

                    this.OnPropertyChanged("StartDate");

                }
            }
        }

        /// <summary>
        /// Hidden from property grids; gives StartDate in the current culture's short date pattern.
        /// </summary>
        [Browsable(false)]
        public string StartDateString
        {
            get
            {
                return this.StartDate.ToString("d");
            }
        }

        public ProjectStatus Status
        {
            [DebuggerStepThrough]
            get
            {
                return this._Status;
            }
            set
            {
                if (this._Status != value)
                {
                    this._Status = value;

                    this.OnPropertyChanged("Status");

                }
            }
        }

        public SurfaceSubtype SurfaceSubtype
        {
            [DebuggerStepThrough]
            get
            {
                return this._SurfaceSubtype;
            }
            set
            {
                if (this._SurfaceSubtype != value)
                {
                    this._SurfaceSubtype = value;

                    this.OnPropertyChanged("SurfaceSubtype");

                }
            }
        }

        public long TotalCosts
        {
            [DebuggerStepThrough]
            get
            {
                return this._TotalCosts;
            }
            set
            {
                if (this._TotalCosts != value)
                {
                    this._TotalCosts = value;

                    this.OnPropertyChanged("TotalCosts");

                }
            }
        }

        public string TotalCostsString
        {
            [DebuggerStepThrough]
            get
            {
                return this._TotalCosts.ToString("C0");
            }

            set
            {
                long convertedInteger = 0;

                if (!long.TryParse(value, out convertedInteger)) { return; }

                this.TotalCosts = convertedInteger;
            }
        }

        public Treatment Treatment
        {
            [DebuggerStepThrough]
            get
            {
                return this._Treatment;
            }
            set
            {
                if (this._Treatment != value)
                {
                    this._Treatment = value;

                    this.OnPropertyChanged("Treatment");

                }
            }
        }
        #endregion

        #region Variables
        private string _Description;
        private long _EstimatedCosts;
        private DateTime _FinishDate;
        private bool _HasWarranty;
        private int _ID;
        private bool _IsReactionary;
        private byte _LifeExpectancy;
        private string _Location;
        private string _Memo;
        private string _ProjectNumber;
        private PavementPaserRatings _Rating;
        private string _SourceOfFunds;
        private DateTime _StartDate;
        private ProjectStatus _Status;
        private SurfaceSubtype _SurfaceSubtype;
        private long _TotalCosts;
        private Treatment _Treatment;

        private List<int> _SegmentIDs;
        private Dictionary<Guid, string> _IncludedFiles;
        private Dictionary<string, string> _AddingFilePaths;
        private Dictionary<Guid, string> _RemovingFiles;
        private string _JobNetID;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projectID"></param>
        public Project(int projectID)
        {
            // ID must be set before Load, because Load's segment query reads the ID property
            // rather than its parameter.
            this._ID = projectID;

            // The dictionaries must exist before Load, since its call to InitIncludedFiles adds to
            // _IncludedFiles.
            this._IncludedFiles = new Dictionary<Guid, string>();
            this._AddingFilePaths = new Dictionary<string, string>();
            this._RemovingFiles = new Dictionary<Guid, string>();

            this.Load(projectID);

        }

        public Project()
        {
            // A project built this way keeps ID -1 until something assigns one; apart from the
            // subtype and treatment lookups below, no database read happens here.
            this._ID = -1;

            this._Description = "";
            this._EstimatedCosts = 0;
            this._FinishDate = DateTime.Today;
            this._StartDate = DateTime.Today;
            this._HasWarranty = false;
            this._IsReactionary = false;
            this._JobNetID = "";
            this._LifeExpectancy = 0;
            this._Location = "";
            this._Memo = "";
            this._ProjectNumber = "";
            this._Rating = PavementPaserRatings.None;
            this._SourceOfFunds = "";
            this._Status = ProjectStatus.Scheduled;
            // The default subtype and treatment are looked up by fixed IDs.
            this._SurfaceSubtype = Lookups.SurfaceSubTypeLookup.GetByID(30);
            this._TotalCosts = 0;
            this._Treatment = DAL.OMDAL.Treatment.LoadFromID(0);
            this._SegmentIDs = new List<int>();

            this._IncludedFiles = new Dictionary<Guid, string>();
            this._AddingFilePaths = new Dictionary<string, string>();
            this._RemovingFiles = new Dictionary<Guid, string>();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Segments already in the list are ignored. Otherwise the link is written through the data
        /// layer at once rather than at Save, and the list is updated only after that call returns,
        /// so a failing write leaves the list unchanged.
        /// </summary>
        public void AddSegment(int segmentID)
        {
            if (!this.SegmentIDs.Contains(segmentID))
            {
                DAL.OMDAL.Project.AddSegment(this.ID, segmentID);

                this._SegmentIDs.Add(segmentID);

            }
        }

        /// <summary>
        /// Load existing files into IncludedFiles
        /// </summary>
        public void InitIncludedFiles()
        {
            // Uses its own connection so the temporary #ids table belongs to a single session; SQL
            // Server drops the table when that session ends.
            using (SqlConnection connection = new SqlConnection(DAL.OMDAL.ConnectionProvider.ADONETConnectionString))
            {
                connection.Open();

                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // The primary key requires distinct segment IDs; Load fills them with a
                    // DISTINCT query, and AddSegment skips IDs already present.
                    string createIDTable = "CREATE TABLE #ids (ID int NOT NULL PRIMARY KEY)";

                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(transaction, createIDTable);

                    DataTable idTable = new DataTable();

                    idTable.Columns.Add("ID", typeof(int));

                    foreach (int segID in _SegmentIDs)
                    {
                        DataRow workRow = idTable.NewRow();

                        workRow["ID"] = segID;

                        idTable.Rows.Add(workRow);

                    }

                    // The bulk copy must use the same connection and transaction: a local
                    // temporary table is visible only in its own session, and the open transaction
                    // must be passed in.
                    SqlBulkCopy bulk = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction);

                    bulk.DestinationTableName = "#ids";

                    bulk.WriteToServer(idTable);


                    // Joins the file store to feature links for the listed segment IDs and filters
                    // to one module ID. The first column is the file GUID and the second is its
                    // original name.
                    string sqlGetFiles = @"SELECT fStor.GUID, fStor.OriginalFilename
FROM dbo.FS_FileStore fStor INNER JOIN dbo.FS_Features fea ON fStor.ID = fea.FSID
   INNER JOIN #ids ON fea.FeatureID=#ids.ID
WHERE fea.ModuleID = 9";

                    foreach (DataRow row in DALRINOR.Common.DB.PCL.DALUtils.Inline.GetDataTable(transaction,
                        sqlGetFiles).Rows)
                    {

                        // Existing keys are skipped, so calling this again adds no duplicates and
                        // raises no error.
                        if (!_IncludedFiles.ContainsKey((Guid)row[0]))
                        {
                            _IncludedFiles.Add(
                                (Guid)row[0],
                                row[1].ToSafeString()
                                );
                        }
                    }

                    // Commit ends the transaction; the only change made inside it is the temporary
                    // table.
                    transaction.Commit();

                }

                connection.Close();

            }

        }

        /// <summary>
        /// segmentID is used only to check and update the in-memory list; the database removal is
        /// keyed by the prno, bmp and emp arguments instead. Nothing happens if the segment is not
        /// in the list.
        /// </summary>
        public void RemoveSegment(int segmentID, int prno, decimal bmp, decimal emp)
        {
            if (this.SegmentIDs.Contains(segmentID))
            {
                DAL.OMDAL.Project.RemoveSegment(this.ID, prno, bmp, emp);

                this._SegmentIDs.Remove(segmentID);

            }
        }

        #endregion

        #region Load Methods
        private void Load(int projectID)
        {
            using (DataTable project = DAL.OMDAL.Project.GetProject(projectID))
            {
                DataRow row = null;

                // Anything but exactly one row throws RoadOMException; a missing project gives "0
                // rows returned when 1 was expected."
                if (project.Rows.Count != 1)
                {
                    throw new RoadOMException(project.Rows.Count.ToString() + " rows returned when 1 was expected.");
                }
                else
                {
                    row = project.Rows[0];

                    this._Description = row["Description"].ToSafeString();

                    this._EstimatedCosts = (long)row["EstimCosts"];

                    this._FinishDate = (DateTime)row["FinishDate"];

                    this._HasWarranty = (bool)row["HasWarranty"];

                    this._LifeExpectancy = (byte)row["LifeExpectancy"];

                    this._IsReactionary = (bool)row["IsReactionary"];

                    this._JobNetID = row["JobNetID"].ToSafeString();

                    this._Location = row["Location"].ToSafeString();

                    this._Memo = row["Memo"].ToSafeString();

                    this._ProjectNumber = row["ProjectNum"].ToSafeString();

                    this._Rating = (PavementPaserRatings)(byte)row["Rating"];

                    this._SourceOfFunds = row["SourceFund"].ToSafeString();

                    this._StartDate = (DateTime)row["StartDate"];

                    this._Status = (ProjectStatus)(short)row["Status"];

                    this._SurfaceSubtype = Lookups.SurfaceSubTypeLookup.GetByID((int)row["SubTypeID"]);

                    this._TotalCosts = (long)row["TotalCosts"];

                    this._Treatment = DAL.OMDAL.Treatment.LoadFromID((int)row["ActivityID"]);

                    // Selects each road segment on the same PRNo whose Bmp-to-Emp range lies
                    // inside a range linked to the project. DISTINCT keeps a segment once even
                    // when several project ranges contain it. For a project range of 1.0 to 3.0, a
                    // segment from 1.5 to 2.0 is included, but one from 2.5 to 3.5 is not.
                    string sqlGetSegmentIDs = @"
                  SELECT DISTINCT seg.ID FROM ROAD_Segment seg 
                      INNER JOIN PROJ_Segment pseg ON seg.PRNo=pseg.PRNo
                            AND seg.Bmp >= pseg.Bmp 
                            AND seg.Emp <= pseg.Emp
                  WHERE pseg.ProjectID=@ProjectID";

                    using (DataTable segmentsTable = DALRINOR.Common.DB.PCL.DALUtils.Inline.GetDataTable(
                        DAL.OMDAL.ConnectionProvider, sqlGetSegmentIDs, "@ProjectID", ID))
                    {

                        // The list is replaced rather than appended to, and it must be filled
                        // before InitIncludedFiles, which reads it.
                        this._SegmentIDs = new List<int>();

                        foreach (DataRow segmentRow in segmentsTable.Rows)
                        {
                            this._SegmentIDs.Add((int)segmentRow[0]);
                        }
                    }
                    //Fills _IncludedFiles from DB
                    InitIncludedFiles();
                }
            }
        }
        #endregion

        #region Save/Delete Methods

        public void Initialize()
        {
            // Replaces the segment list with the data layer's result before saving.
            _SegmentIDs = DAL.OMDAL.Project.GetSegmentIDs(ID);
            Save();
        }

        public void Save()
        {
            // Always writes; this class keeps no changed flag.
            DAL.OMDAL.Project.Save(this);
        }
        #endregion

        #region INotifyPropertyChanged Implementation
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only notifies subscribers; no change tracking happens here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (!(handler == null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));

            }
        }
        #endregion
    }
}
