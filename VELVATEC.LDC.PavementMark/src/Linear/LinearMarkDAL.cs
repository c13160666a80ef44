/*
 * Stores and loads linear pavement marks in LMARK_Linear, keeping the parent segment rows and an
 * optional custom-fields table in step with changes. Retrieves fill a DataTable, and PopulateList
 * maps each row through PopulateMark. PopulateMark resolves offset side, material and mark type
 * against the in-memory Lookups lists. Create, Update and Delete write the mark, call
 * DALBaseMobile markers where they apply, then set IsUpdated on the segment rows of the affected
 * framework segment. When dbo.LMARK_LinearCustomFields exists, Create adds a row to it and Delete
 * removes one, each with the mark's ID.
 */
using System;
using System.Data;
using System.Linq;
using static VELVATEC.Common.DB.DALUtils;
using DAL = VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;

namespace VELVATEC.LDC.PavementMark.Linear
{
    #region iDal

    public class LinearMarkDAL : DALBaseMobile, ILinearMarkDAL
    {
        private const string _TABLE =
            @"LMARK_Linear";

        /// <summary>
        /// Flags every LMARK_LinearSegment row that shares the framework segment ID of the segment
        /// passed in, not just that one row. For example, if segments 7 and 9 both carry FWSegID
        /// 40, passing 7 flags both.
        /// </summary>
        private const string _SET_SEGMENT_UPDATED =
            @"UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=(SELECT FWSegID FROM LMARK_LinearSegment WHERE ID=@ID)";

        private const string _CREATE =
            @"INSERT INTO LMARK_Linear (Segment, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Memo, LtoROffset, Recessed)
                  VALUES(@Segment, @MarkType, @Material, @Width, @WidthUnit, @Offset, @OffsetUnit, @OffsetSide, @Memo, @LtoROffset, @Recessed);
            SELECT last_insert_rowid() AS [ID];";

        private const string _RETRIEVE =
            @"SELECT ID, Segment, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Memo, LtoROffset, Recessed
            FROM LMARK_Linear ";

        private const string _RETRIEVE_BY_TYPE =
            @"SELECT ID, Segment, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Memo, LtoROffset, Recessed
            FROM LMARK_Linear  WHERE MarkType=@MarkType
            ORDER BY LtoROffset ASC;";

        /// <summary>
        /// Alone among these queries, it skips rows with IsDeleted set. It orders marks by
        /// LtoROffset from smallest to largest.
        /// </summary>
        private const string _RETRIEVE_BY_SEGMENT =
            @"SELECT ID, Segment, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Memo, LtoROffset, Recessed
            FROM LMARK_Linear  WHERE Segment=@Segment AND IsDeleted=0 
            ORDER BY LtoROffset ASC;";

        private const string _RETRIEVE_AMOUNT =
            @"SELECT ID, Segment, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Memo, LtoROffset, Recessed
            FROM LMARK_Linear
            LIMIT @Lim";

        /// <summary>
        /// Segment is not in the SET list, so Update cannot move a mark to another segment.
        /// </summary>
        private const string _UPDATE =
            @"UPDATE LMARK_Linear 
            SET MarkType=@MarkType, Material=@Material, Width=@Width, 
                  WidthUnit=@WidthUnit, Offset=@Offset, OffsetUnit=@OffsetUnit, OffsetSide=@OffsetSide, 
                  Memo=@Memo, LtoROffset=@LtoROffset, Recessed=@Recessed
            WHERE ID=@ID;";

        protected override string Table
        {
            get
            {
                return _TABLE;
            }
        }

        #region Constructors

        public LinearMarkDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion

        #region Common

        /// <summary>
        /// Creates a collection of pavement marking sections from the data provided in the DataTable.
        /// </summary>
        /// <param name="table">The data.</param>
        /// <returns>SortableBindingList containing LinearMarks</returns>
        public SortableBindingList<LinearMark> PopulateList(DataTable table)
        {
            SortableBindingList<LinearMark> list = new SortableBindingList<LinearMark>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(PopulateMark(row));
            }
            return list;
        }

        private LinearMark PopulateMark(DataRow row)
        {
            // Each column is read as text and then parsed, which accepts whatever .NET type the
            // provider returned. A DBNull becomes an empty string, which makes int.Parse or
            // decimal.Parse throw.
            int id = int.Parse(row["ID"].ToString());
            int segmentID = int.Parse(row["Segment"].ToString());
            int LtoROffset = int.Parse(row["LtoROffset"].ToString());
            decimal width = decimal.Parse(row["Width"].ToString());
            decimal offset = decimal.Parse(row["Offset"].ToString());
            string memo = row["Memo"].ToString();
            bool recessed = SharedUtils.ParseBool(row["Recessed"].ToString());
            int offsetSideID = int.Parse(row["OffsetSide"].ToString());
            // First throws InvalidOperationException when no lookup entry has the stored ID. So a
            // row pointing to a missing offset side, material or mark type stops the whole
            // PopulateList call.
            OffsetSideLookupValue offsetSide = Lookups.OffsetSideLookup.First(val => val.ID == offsetSideID);
            // The unit columns are cast straight to the enums, so an unlisted number still yields
            // an enum value rather than an error.
            WidthUnit widthUnit = (WidthUnit)Convert.ToInt32(row["WidthUnit"]);
            OffsetUnit offsetUnit = (OffsetUnit)Convert.ToInt32(row["OffsetUnit"]);
            int materialID = int.Parse(row["Material"].ToString());
            MaterialLookupValue material = Lookups.MaterialLookup.First(val => val.ID == materialID);
            int markTypeID = int.Parse(row["MarkType"].ToString());
            LinearMarkType markType = Lookups.LinearMarkTypeLookup.First(val => val.ID == markTypeID);
            LinearMark.Measurements measurements = new LinearMark.Measurements(width, offset);

            return new LinearMark(id, segmentID, widthUnit, offsetUnit, offsetSide, 
                memo, LtoROffset, material, markType, measurements, recessed);
        }

        #endregion

        #region Create

        public LinearMark Create(Segment segment, LinearMarkType markType, MaterialLookupValue material,
            WidthUnit widthUnit, OffsetSideLookupValue offsetSide, OffsetUnit offsetUnit, string memo, int lToROffset, LinearMark.Measurements meas, bool recessed)
        {
            int id = int.Parse(
                DAL.Inline.GetScalar(
                    ConnectionProvider, _CREATE, 
                    "@Segment", segment.ID, "@MarkType", markType.ID, 
                    "@Material", material.ID, "@Width", meas.Width, "@WidthUnit", widthUnit,
                    "@Offset", meas.Offset, "@OffsetSide", offsetSide.ID, "@OffsetUnit", offsetUnit, "@Memo", memo, "@LtoROffset", lToROffset, "@Recessed", recessed).ToString());

            // Both markers run after the insert has returned the new key. SetSegmentIsUpdated
            // flags the framework segment rows of the mark's segment.
            SetIsNew(id);
            SetSegmentIsUpdated(segment.ID);

            // if there are custom fields present, add a blank corresponding linear row to the custom fields table
            if (id > 0 && CoreUtils.SQLiteTableExists(ConnectionProvider, "dbo.LMARK_LinearCustomFields"))
            {
                // fieldList becomes the custom column list and argList the matching value list,
                // both spliced into the SQL text below. The template puts no comma before either,
                // so each must carry its own leading comma, and their entries must line up one to
                // one.
                string fieldList = LDCUtils.GetFieldListWithDefault(LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns, out string argList);
                // The INSERT…SELECT takes the new mark's ID from LMARK_Linear so the custom-fields
                // row shares it, and it writes an empty string into Guid.
                DAL.Inline.ExecuteNonQuery(ConnectionProvider,
                      $@"INSERT INTO [dbo.LMARK_LinearCustomFields] (ID, Guid {fieldList}) 
                              SELECT ID, '' {argList} FROM LMARK_Linear 
                              WHERE ID=@ID ", "@ID", id);
            }

            return new LinearMark(id, segment.ID, widthUnit, offsetUnit, offsetSide, memo, 
                lToROffset, material, markType, meas, recessed);
        }

        /// <summary>
        /// Hands a segment ID to _SET_SEGMENT_UPDATED, which widens it to every segment row on the
        /// same framework segment.
        /// </summary>
        private void SetSegmentIsUpdated(int segID)
        {
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                _SET_SEGMENT_UPDATED, "@ID", segID);
        }
        #endregion

        #region Retrieve

        public SortableBindingList<LinearMark> Retrieve()
        {
            DataTable table = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVE, new object[0]);
            return PopulateList(table);
        }

        public SortableBindingList<LinearMark> RetrieveByType(LinearMarkType type)
        {
            DataTable table = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_TYPE, "MarkType", type.ID);
            return PopulateList(table);
        }

        public SortableBindingList<LinearMark> RetrieveBySegment(Segment segment)
        {
            DataTable table = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_SEGMENT, "Segment", segment.ID);
            return PopulateList(table);
        }
        
        /// <summary>
        /// LIMIT caps the row count. With no ORDER BY, SQLite decides which rows come back.
        /// </summary>
        public SortableBindingList<LinearMark> RetrieveAmount(int limit)
        {
            DataTable table = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_AMOUNT, "@Lim", limit);
            return PopulateList(table);
        }

        #endregion

        #region Update

        public void Update(LinearMark lpm)
        {
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                _UPDATE, "@MarkType", lpm.MarkType.ID, 
                "@Material", lpm.Material.ID, "@Width", lpm.Width, 
                "@WidthUnit", lpm.WidthUnit, "@Offset", lpm.Offset, "@OffsetSide", lpm.OffsetSide.ID, "@OffsetUnit", lpm.OffsetUnit, "@LtoROffset", lpm.LtoROffset, 
                "@Memo", lpm.Memo, "@Recessed", lpm.Recessed, "@ID", lpm.ID);
            // After the row is written, SetIsUpdated flags the mark. The second command then flags
            // its segment's framework segment rows, using the SegmentID the mark already had.
            SetIsUpdated(lpm.ID);
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                _SET_SEGMENT_UPDATED, "@ID", lpm.SegmentID);
        }       

        #endregion

        #region Delete

        public void Delete(LinearMark mark)
        {
            // Removes the row outright; it does not set IsDeleted.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM LMARK_Linear WHERE ID=@ID ", 
                "@ID", mark.ID);

            // The custom-fields row is removed only when its table exists, the same check Create
            // makes before adding one.
            if (CoreUtils.SQLiteTableExists(ConnectionProvider, "dbo.LMARK_LinearCustomFields"))
                DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [dbo.LMARK_LinearCustomFields] WHERE ID=@ID ",
                    "@ID", mark.ID);
            // The segment is flagged after the mark is gone, using mark.SegmentID, which the
            // object still holds.
            SetSegmentIsUpdated(mark.SegmentID);
        }

        public void Delete(Segment segment)
        {
            // Deletes only the marks RetrieveBySegment returns, which are those with IsDeleted=0.
            // Each goes through Delete(LinearMark), so the segment is flagged once per mark, and
            // an empty segment causes no writes.
            foreach (LinearMark lpm in RetrieveBySegment(segment))
            {
                Delete(lpm);
            }
        }

        #endregion

        #region Other

        public LinearMark Default()
        {
            // Builds a blank, unsaved mark: -1 for both IDs, inches and feet, the first entry of
            // each lookup list, zero width and offset, and not recessed. First throws if any of
            // those lookup lists is empty.
            return new LinearMark(-1, -1, WidthUnit.Inches, OffsetUnit.Feet, Lookups.OffsetSideLookup.First(),
                "", 0, Lookups.MaterialLookup.First(), Lookups.LinearMarkTypeLookup.First(), new LinearMark.Measurements(0, 0), false);
        }

        #endregion
    }

    #endregion
}
