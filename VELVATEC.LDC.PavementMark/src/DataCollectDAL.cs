/*
 * Reads and writes collection records (date, work crew, notes) in LMARK_DataCollect. Every query
 * result goes through PopulateList, which builds a sortable binding list from the rows that
 * PopulateDataCollect maps to DataCollect objects. Lookups by segment or framework segment join
 * LMARK_LinearSegment on its Collect column. CurrentOrDefault can write while reading: when no row
 * is flagged IsNew, it inserts a default record and returns it.
 */
using System;
using System.Data;
using System.Linq;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.OM;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Common.DB.PCL;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.LDC.PavementMark
{
	public class DataCollectDAL : DALBaseMobile, IDataCollectDAL
	{
		#region Constants

		/// <summary>
		/// The insert and the SQLite rowid lookup run as one batch, so Create gets the new key from
		/// a single scalar call.
		/// </summary>
		const string _CREATE =
			@"INSERT INTO LMARK_DataCollect (CollectionDate, WorkCrew, Notes) 
         VALUES(@CollectionDate, @WorkCrew, @Notes); 
         SELECT last_insert_rowid() AS [ID]";

		/// <summary>
		/// More than one row can match; CurrentOrDefault picks among them.
		/// </summary>
		const string _CURRENT =
			@"SELECT ID, CollectionDate, WorkCrew, Notes FROM LMARK_DataCollect WHERE IsNew=1;";

		const string _FIRST =
			@"SELECT ID, CollectionDate, WorkCrew, Notes FROM LMARK_DataCollect LIMIT 1;";
		const string _RETRIEVE =
			@"SELECT ID, CollectionDate, WorkCrew, Notes FROM LMARK_DataCollect;";

		/// <summary>
		/// Both ends of the range are inclusive.
		/// </summary>
		const string _RETRIEVE_BY_DATERANGE =
			@"SELECT ID, CollectionDate, WorkCrew, Notes 
            FROM LMARK_DataCollect
            WHERE CollectionDate >= @Start AND CollectionDate <= @End;";

		/// <summary>
		/// A collect linked to several matching segment rows comes back once per row.
		/// </summary>
		const string _RETRIEVE_BY_FWSEGID =
			@"SELECT LMARK_DataCollect.ID, CollectionDate, WorkCrew, Notes 
            FROM LMARK_DataCollect
             INNER JOIN LMARK_LinearSegment ls ON ls.Collect=LMARK_DataCollect.ID
            WHERE ls.FWSegID=@FWSegID;";

		const string _RETRIEVE_BY_ID =
			@"SELECT ID, CollectionDate, WorkCrew, Notes 
            FROM LMARK_DataCollect
            WHERE ID=@ID;";

		const string _RETRIEVE_BY_SEGMENT = @"SELECT LMARK_DataCollect.ID, CollectionDate, WorkCrew, Notes 
            FROM LMARK_DataCollect
             INNER JOIN LMARK_LinearSegment ls ON ls.Collect=LMARK_DataCollect.ID
            WHERE ls.ID=@SegmentID;";

		const string _RETRIEVE_BY_WORKCREW =
			@"SELECT ID, CollectionDate, WorkCrew, Notes 
            FROM LMARK_DataCollect
            WHERE WorkCrew=@WorkCrew;";

		const string _TABLE = "LMARK_DataCollect";

		const string _UPDATE =
			@"UPDATE LMARK_DataCollect SET  CollectionDate=@CollectionDate,  WorkCrew=@WorkCrew,  Notes=@Notes
         WHERE ID=@ID;";

		#endregion Constants
		#region Properties

		protected override string Table => _TABLE;

		#endregion Properties
		#region Methods

		public DataCollectDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
		{ }

		public DataCollect Create(DateTime collectionDate, string notes, string workCrew)
		{
			// The scalar is the ID column of the trailing SELECT, turned into text and then parsed
			// as an int.
			var id = int.Parse(Inline.GetScalar(ConnectionProvider, _CREATE,
			"@CollectionDate", collectionDate,
			"@WorkCrew", workCrew,
			"@Notes", notes).ToString());
			// DataCollect's constructor takes notes before crew, the same order as this method's
			// parameters.
			return new DataCollect(id, collectionDate, notes, workCrew);
		}

		public DataCollect CurrentOrDefault()
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _CURRENT);
			var dcs = PopulateList(dt);
			if(dcs.Count > 0)
			{
				// With several current rows, the one with the latest CollectionDate wins.
				return dcs.OrderByDescending(dc => dc.CollectionDate).First();
			}

			// Only the default values are used; the object from Default() is discarded, and the
			// inserted copy is returned so the caller gets a real database ID.
			var dataCollect = DataCollect.Default();
			dataCollect = Create(dataCollect.CollectionDate, dataCollect.Notes, dataCollect.WorkCrew);

			return dataCollect;
		}

		public void Delete(DataCollect collect)
		{
			// Removes the row outright instead of setting the base-class deletion flags.
			Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM LMARK_DataCollect WHERE ID=@ID;",
			"@ID", collect.ID);
		}

		public DataCollect First()
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _FIRST);
			// Throws when the table is empty, since Rows[0] does not exist.
			return PopulateDataCollect(dt.Rows[0]);
		}

		public SortableBindingList<DataCollect> PopulateList(DataTable table)
		{
			var ret = new SortableBindingList<DataCollect>();
			foreach(DataRow row in table.Rows)
			{
				ret.Add(PopulateDataCollect(row));
			}
			return ret;
		}

		public SortableBindingList<DataCollect> Retrieve()
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _RETRIEVE);
			return PopulateList(dt);
		}

		public DataCollect Retrieve(int id)
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_ID,	"@ID", id);
			// An unknown ID gives no rows, and Rows[0] then throws.
			return PopulateDataCollect(dt.Rows[0]);
		}

		public SortableBindingList<DataCollect> Retrieve(FrameworkSegment fwseg)
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_FWSEGID,
				"@FWSegID", fwseg.ID);
			return PopulateList(dt);
		}

		public SortableBindingList<DataCollect> Retrieve(Segment segment)
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_SEGMENT, "@SegmentID",
				segment.ID);
			return PopulateList(dt);
		}

		public SortableBindingList<DataCollect> Retrieve(DateTime start, DateTime end)
		{
			var dt = Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_DATERANGE, "@Start", start,
				"@End", end);
			return PopulateList(dt);
		}

		public void Update(DataCollect collect)
		{
			// Overwrites all three data columns; none of the IsNew, IsUpdated or IsDeleted flags
			// is touched.
			Inline.ExecuteNonQuery(ConnectionProvider,  _UPDATE,
				"@ID", collect.ID,
				"@CollectionDate", collect.CollectionDate,
				"@WorkCrew", collect.WorkCrew,
				"@Notes", collect.Notes
				);
		}

		#endregion Methods
		#region Private Methods

		private DataCollect PopulateDataCollect(DataRow row)
		{
			// SQLite returns integers as long, so the value is read that way and narrowed to int
			// when the object is built.
			var id = row.Field<long>("ID");
			// The stored date is text parsed with the current culture, so a value in another
			// format throws FormatException and a null one throws ArgumentNullException.
			var collDate = DateTime.Parse(row.Field<string>("CollectionDate"));
			var notes = row.Field<string>("Notes");
			var crew = row.Field<string>("WorkCrew");
			var obj = new DataCollect((int)id, collDate, notes, crew);
			return obj;
		}

		#endregion Private Methods
	}
}
