/*
 * Reads and writes pavement-marking inspection records in the LMARK_Inspection table through the
 * DALUtils.Inline helpers, using the connection provider held by DALBase. Every retrieve runs a
 * SELECT of the same eight columns into a DataTable. PopulateList then turns each row into an
 * Inspection through PopulateInspection, which resolves the segment and condition objects as it
 * goes. Create inserts a row and reads back its new key in the same command, while Update and
 * Delete pick their row by ID alone.
 */
using System;
using System.Data;
using static VELVATEC.Common.DB.DALUtils;
using DAL = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;

namespace VELVATEC.LDC.PavementMark.Linear
{
    #region iDal

    public class InspectionDAL : DALBase, IInspectionDAL
    {
        private const string _RETRIEVE_BY_CONDITION =
           @"SELECT ID, InspectionDate, FWSegID, Condition, Inspector, NightInspection, WorkPriority, Memo 
            FROM LMARK_Inspection 
            WHERE Condition=@Condition;";

        private const string _RETRIEVE_BY_INSPECTOR =
           @"SELECT ID, InspectionDate, FWSegID, Condition, Inspector, NightInspection, WorkPriority, Memo 
            FROM LMARK_Inspection 
            WHERE Inspector=@Inspector;";

        /// <summary>
        /// Rows come newest first, so index 0 of the resulting list is the segment's latest
        /// inspection.
        /// </summary>
        private const string _RETRIEVE_BY_FRAMEWORKSEGMENT =
            @"SELECT ID, InspectionDate, FWSegID, Condition, Inspector, NightInspection, WorkPriority, Memo 
            FROM LMARK_Inspection 
            WHERE FWSegID=@FWSegID ORDER BY InspectionDate DESC;";

        public const string RETRIEVE =
            @"SELECT ID, InspectionDate, FWSegID, Condition, Inspector, NightInspection, WorkPriority, Memo 
            FROM LMARK_Inspection;";

        /// <summary>
        /// The trailing SELECT last_insert_rowid() runs in the same batch as the INSERT, so
        /// GetScalar returns the key SQLite just assigned to this row.
        /// </summary>
        private const string _CREATE =
            @"INSERT INTO LMARK_Inspection (InspectionDate, FWSegID, Condition, Inspector, NightInspection, WorkPriority, Memo)
                                          VALUES (@InspectionDate, @FWSegID, @Condition, @Inspector, @NightInspection, @WorkPriority, @Memo);
                                       SELECT last_insert_rowid() AS [ID]";

        private const string _UPDATE =
           @"UPDATE LMARK_Inspection SET InspectionDate=@InspectionDate, FWSegID=@FWSegID, Condition=@Condition, 
               Inspector=@Inspector, NightInspection=@NightInspection, WorkPriority=@WorkPriority, Memo=@Memo 
           WHERE ID=@ID;";

        public InspectionDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {

        }

        /// <summary>
        /// Keeps the table's row order, so callers get whatever order the query's ORDER BY gave. An
        /// empty table yields an empty list, not null.
        /// </summary>
        public SortableBindingList<Inspection> PopulateList(DataTable table)
        {
            SortableBindingList<Inspection> list = new SortableBindingList<Inspection>();

            foreach (DataRow row in table.Rows)
            {
                Inspection inspection = PopulateInspection(row);
                list.Add(inspection);
            }

            return list;
        }

        private Inspection PopulateInspection(DataRow row)
        {
            // SQLite returns integer columns as Int64, hence the Field<Int64> read followed by a
            // narrowing cast to int.
            int id = (int)row.Field<Int64>("ID");
            // The date is stored as text and parsed with DateTime.Parse, which throws
            // FormatException on text it cannot read.
            DateTime date = DateTime.Parse(row.Field<string>("InspectionDate"));
            // Resolves the full segment object for every row through FrameworkSegment.Retrieve, so
            // a table of N rows makes N such calls.
            FrameworkSegment fwSeg = FrameworkSegment.Retrieve(Convert.ToInt32(row["FWSegID"]));
            ConditionLookupValue condition = Lookups.ConditionLookup.GetByID(Convert.ToInt32(row["Condition"]));
            string inspector = row.Field<string>("Inspector");
            // The column is turned into text before SharedUtils.ParseBool reads it, so it is
            // handled the same whatever type the provider returned.
            bool nightInspection = SharedUtils.ParseBool(row["NightInspection"].ToString());
            int workPriority = Convert.ToInt32(row["WorkPriority"]);
            string memo = row.Field<string>("Memo");

            return new Inspection(id, date, fwSeg, condition, inspector, nightInspection, workPriority, memo);
        }

        public Inspection Create(DateTime date, IFrameworkSegment fwSeg, ConditionLookupValue condition, string inspector, bool nightInspection, int workPriority, string memo)
        {
            // GetScalar's result goes through ToString and int.Parse to become the new ID. The
            // returned Inspection is built from the arguments, not read back from the table.
            return new Inspection(int.Parse(DAL.Inline.GetScalar(this.ConnectionProvider, _CREATE, "@InspectionDate", date, "@FWSegID", fwSeg.FWSegID, "@Condition", condition.ID, "@Inspector", inspector, "@NightInspection", nightInspection, "@WorkPriority", workPriority, "@Memo", memo).ToString()), date, fwSeg, condition, inspector, nightInspection, workPriority, memo);
        }

        public SortableBindingList<Inspection> Retrieve(ConditionLookupValue condition)
        {
            DataTable table = DAL.Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_CONDITION, "@Condition", condition.ID);
            return PopulateList(table);
        }

        public SortableBindingList<Inspection> Retrieve(FrameworkSegment frameworkSegment)
        {
            // Filters on frameworkSegment.ID, while the Segment overload below feeds
            // segment.FWSegID into the same @FWSegID parameter.
            DataTable table = DAL.Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_FRAMEWORKSEGMENT, "@FWSegID", frameworkSegment.ID);
            return PopulateList(table);
        }

        public SortableBindingList<Inspection> Retrieve(Segment segment)
        {
            DataTable table = DAL.Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_FRAMEWORKSEGMENT, "@FWSegID", segment.FWSegID);
            return PopulateList(table);
        }

        public SortableBindingList<Inspection> Retrieve()
        {
            DataTable table = DAL.Inline.GetDataTable(this.ConnectionProvider, RETRIEVE, new object[0]);
            return PopulateList(table);
        }

        public void Update(Inspection inspection)
        {
            // Writes every column from the object, so unchanged fields are written back as they
            // are. The row to change is chosen by @ID only.
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, _UPDATE, 
                "@ID", inspection.ID, "@InspectionDate", inspection.Date, "@FWSegID", inspection.FWSegID, "@Condition", inspection.Condition.ID, "@Inspector", inspection.Inspector, "@NightInspection", inspection.NightInspection, "@WorkPriority", inspection.WorkPriority, "@Memo", inspection.Memo);
        }

        public void Delete(Inspection inspection)
        {
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, "DELETE FROM LMARK_Inspection WHERE ID=@ID;", "@ID", inspection.ID);
        }
    }

    #endregion
}
