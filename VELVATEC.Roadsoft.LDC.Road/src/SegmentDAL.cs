/*
 * Reads one road segment and its street-name aliases from the database into a Segment object, and
 * writes edited segment, alias-default and rating data back to the same tables. GetSegment runs
 * two queries. The first reads the segment row joined to its framework, route-name and report
 * tables, and the second reads its aliases. Both DataTables go into one DataSet that LoadSegment
 * turns into typed values, lookups and value objects. Save and SaveLDCRating send parameterized
 * UPDATE statements keyed by SegmentID and mark the row with IsUpdated = 1, while SaveLDCMemo
 * changes only the memo. The class keeps no state between calls besides its connection provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using DALRINOR.Common;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.PCL;
using System.Diagnostics;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Data-access class for segments; the ConnectionProvider inherited from DALBase, set through
    /// the constructor, is passed to every query and command this class runs.
    /// </summary>
    public class SegmentDAL : DALBase, ISegmentDAL
    {
        #region ISegmentDAL Members

        /// <summary>
        /// SegmentDAL
        /// </summary>
        /// <param name="connectionProvider"></param>
        public SegmentDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Gets a <see cref="Segment"/> from the database
        /// </summary>
        /// <param name="segmentID">The ID of the segment being retrieved.</param>
        /// <returns><see cref="Segment"/> containing the segment data.</returns>
        public Segment GetSegment(int segmentID)
        {
            // The segment query runs first; if it finds no row, the failure only surfaces later in
            // LoadSegment, after the alias query has also run.
            var segTable = GetSegmentDataTable(segmentID);

            // Aliases for the same segment go into a separate table, which is both kept in the
            // DataSet and parsed into AliasList below.
            var table = GetAliases(segmentID);

            var dataSet = new DataSet("Segment");
            dataSet.Tables.Add(segTable);
            dataSet.Tables.Add(table);
            // The names matter: LoadSegment finds the segment row through
            // dataSet.Tables["Segment"], so this rename is what makes that lookup succeed. Indexes
            // 0 and 1 follow the add order above: segment table first, aliases second.
            dataSet.Tables[0].TableName = "Segment";
            dataSet.Tables[1].TableName = "Aliases";

            // LoadSegment throws RoadOMException unless exactly one segment row came back, so the
            // steps below always work on a fully loaded segment.
            Segment segment = LoadSegment(dataSet, segmentID);
            // AliasList is built from the same aliases table that stays reachable through RawData,
            // so both views hold the same rows.
            segment.AliasList = Alias.GetAliases(table);

            //set default alias
            var aliasDefault = segment.AliasList.Where(a => a.IsDefault).FirstOrDefault();
            // The first alias flagged IsDefault wins; if several rows carry the flag, the later
            // ones are ignored here.
            if (aliasDefault == null)
            {
                // With no flagged alias, the first entry of AliasList becomes the default; the
                // query orders by Name, so if the list keeps that order, aliases "Elm" and "Main"
                // with no flag give "Elm". An empty alias list makes First throw
                // InvalidOperationException, so a segment needs at least one alias row to load.
                segment.DefaultAlias = segment.AliasList.First(); //can't find specific default alias, just set the default to be the first alias in the list.
            }
            else
            {
                segment.DefaultAlias = aliasDefault;
            }

            return segment;
        }

        /// <summary>
        /// Gets a list of segments for a provided list of segment IDs.
        /// </summary>
        /// <param name="segmentIDs">The list of segmentIDs to load.</param>
        /// <returns>A list of segments.</returns>
        public List<Segment> GetSegmentList(List<int> segmentIDs)
        {
            throw new NotImplementedException("We currently don't use bulk segment loading anywhere in the LDC; if you need to, implement this.");
        }

        public List<Segment> GetSegmentList(DataTable table, bool segTableOnly)
        {
            throw new NotImplementedException("We currently don't use bulk segment loading anywhere in the LDC; if you need to, implement this.");
        }

        /// <summary>
        /// Returns the alias rows of one segment as a DataTable whose columns are declared before
        /// loading, so Alias.GetAliases sees these names and types.
        /// </summary>
        private DataTable GetAliases(int segmentID)
        {
            var aliasesTable = new DataTable();
            aliasesTable.Columns.Add("SegmentID", typeof(int));
            aliasesTable.Columns.Add("ID", typeof(int));
            aliasesTable.Columns.Add("PDir", typeof(string));
            aliasesTable.Columns.Add("SDir", typeof(string));
            aliasesTable.Columns.Add("Name", typeof(string));
            aliasesTable.Columns.Add("Type", typeof(string));
            aliasesTable.Columns.Add("FullName", typeof(string));
            aliasesTable.Columns.Add("IsDefault", typeof(bool));
            // UserDefined is filled from the IsUser column, which the SELECT renames so the
            // reader's column name matches this one.
            aliasesTable.Columns.Add("UserDefined", typeof(bool));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                // The connection is closed explicitly once the reader is drained; the using block
                // still disposes it if the query or the load throws.
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT SegmentID, ID, PDir, SDir, Name, Type, FullName, IsDefault, IsUser as 'UserDefined'
                                       FROM ROAD_AliasSegment
	                                    WHERE SegmentID=@SegmentID
                                       ORDER BY Name";
                    // The segment ID goes in as a parameter rather than being concatenated into
                    // the SQL text.
                    cmd.AddParameterWithValue("@SegmentID", segmentID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Load drains the reader into the table; it has to finish before the
                        // reader and connection are disposed.
                        aliasesTable.Load(reader);
                    }
                }
                conn.Close();
            }
            return aliasesTable;
        }

        /// <summary>
        /// Builds a typed DataTable for the single-segment query and fills it. The types declared
        /// here fix how LoadSegment must unbox each field: a value boxed as byte unboxes only as
        /// byte, so changing Lanes from byte to int here would make the (byte) cast there throw
        /// InvalidCastException.
        /// </summary>
        private DataTable GetSegmentDataTable(int segmentID)
        {
            var tbl = new DataTable();

            tbl.Columns.Add("UID", typeof(int));
            tbl.Columns.Add("PRNo", typeof(int));
            // Columns added without a type are strings, as with PRName, FromDesc, ToDesc, Memo,
            // the crew names and UserInvID.
            tbl.Columns.Add("PRName");
            tbl.Columns.Add("FWSegID", typeof(int));
            tbl.Columns.Add("Act51", typeof(byte));
            tbl.Columns.Add("NFC", typeof(byte));
            tbl.Columns.Add("BMP", typeof(decimal));
            tbl.Columns.Add("EMP", typeof(decimal));
            tbl.Columns.Add("FromDesc");
            tbl.Columns.Add("ToDesc");
            tbl.Columns.Add("Width", typeof(decimal)); //no nulls
            tbl.Columns.Add("Lanes", typeof(byte));
            tbl.Columns.Add("RightOfWay", typeof(decimal));
            tbl.Columns.Add("Commercial", typeof(decimal));
            tbl.Columns.Add("TrafVol", typeof(byte));
            tbl.Columns.Add("TrafVolDesign", typeof(byte));
            // The query supplies TrafVol_Est as the constant 0, so this bool column loads as false
            // for every segment.
            tbl.Columns.Add("TrafVol_Est", typeof(bool));
            tbl.Columns.Add("AADT", typeof(int));
            tbl.Columns.Add("AADT_Year", typeof(short));
            tbl.Columns.Add("CityTwp", typeof(int));
            tbl.Columns.Add("ShWidthL1", typeof(decimal));
            tbl.Columns.Add("ShTypeL1", typeof(byte));
            tbl.Columns.Add("ShWidthR1", typeof(decimal));
            tbl.Columns.Add("ShTypeR1", typeof(byte));
            tbl.Columns.Add("ShWidthL2", typeof(decimal));
            tbl.Columns.Add("ShTypeL2", typeof(byte));
            tbl.Columns.Add("ShWidthR2", typeof(decimal));
            tbl.Columns.Add("ShTypeR2", typeof(byte));
            tbl.Columns.Add("CurbTypeL", typeof(byte));
            tbl.Columns.Add("CurbConfigurationL", typeof(short));
            tbl.Columns.Add("CurbRatingYearL", typeof(short));
            tbl.Columns.Add("CurbRevealL", typeof(short));
            tbl.Columns.Add("CurbRatingL", typeof(byte));
            tbl.Columns.Add("CurbYearBuiltL", typeof(short));
            tbl.Columns.Add("CurbTypeR", typeof(byte));
            tbl.Columns.Add("CurbConfigurationR", typeof(short));
            tbl.Columns.Add("CurbRatingYearR", typeof(short));
            tbl.Columns.Add("CurbRevealR", typeof(short));
            tbl.Columns.Add("CurbRatingR", typeof(byte));
            tbl.Columns.Add("CurbYearBuiltR", typeof(short));
            tbl.Columns.Add("Generic1", typeof(short));
            tbl.Columns.Add("Generic2", typeof(short));
            tbl.Columns.Add("Generic3", typeof(short));
            tbl.Columns.Add("Generic4", typeof(short));
            tbl.Columns.Add("Memo");
            tbl.Columns.Add("MaintainedBy", typeof(bool));
            tbl.Columns.Add("RestrictType", typeof(byte));
            tbl.Columns.Add("RestrictMemo");
            tbl.Columns.Add("SurfaceSubType", typeof(short));
            tbl.Columns.Add("BaseCond", typeof(short));
            tbl.Columns.Add("Crew");
            tbl.Columns.Add("RegionCrew");
            tbl.Columns.Add("JALLETECCrew");
            // LoadSegment casts RatingDate directly, so a null rating date in the database fails
            // there rather than here.
            tbl.Columns.Add("RatingDate", typeof(DateTime));
            tbl.Columns.Add("DrainCond", typeof(short));
            tbl.Columns.Add("RatingMemo");
            tbl.Columns.Add("RideCond", typeof(short));
            tbl.Columns.Add("IBRWidth", typeof(byte));
            tbl.Columns.Add("IBRDrainage", typeof(byte));
            tbl.Columns.Add("IBRStructure", typeof(byte));
            tbl.Columns.Add("Status", typeof(byte));
            tbl.Columns.Add("Rating", typeof(short));
            tbl.Columns.Add("Treatment", typeof(int));
            tbl.Columns.Add("UserInvID");
            tbl.Columns.Add("AccessControl", typeof(int));
            tbl.Columns.Add("DividedDirection", typeof(int));
            tbl.Columns.Add("MedianType", typeof(int));
            tbl.Columns.Add("FacilityType", typeof(int));
            tbl.Columns.Add("GovOwner", typeof(byte));
            //new MIRE columns
            tbl.Columns.Add("MIRESurfaceType", typeof(byte));
            tbl.Columns.Add("ThruLanes", typeof(byte));
            // The MDOTMIRE columns come from FWSegMst (alias f) in the query; UID comes from
            // TTK_RptSeg_FEA, PRName from FWPRNames, and all other columns from ROAD_Segment.
            tbl.Columns.Add("MDOTMIRESurfaceType", typeof(byte));
            tbl.Columns.Add("MDOTMIRESurfTypeDataSource", typeof(string));
            tbl.Columns.Add("MDOTMIRESurfTypeSourceType", typeof(string));
            tbl.Columns.Add("MDOTMIREThroughLanes", typeof(short));
            tbl.Columns.Add("MDOTMIREThruLaneDataSource", typeof(string));
            tbl.Columns.Add("MDOTMIREThruLaneSourceType", typeof(string));
            tbl.Columns.Add("MDOTMIREMedianType", typeof(short));
            tbl.Columns.Add("MDOTMIREAADT", typeof(int));
            tbl.Columns.Add("MDOTMIREAADTDate", typeof(DateTime));
            tbl.Columns.Add("MDOTMIREFacilityType", typeof(short));
            tbl.Columns.Add("MDOTMIREIsPaved", typeof(byte));
            tbl.Columns.Add("MDOTMIREOwnership", typeof(short));
            tbl.Columns.Add("MDOTMIRETravelDirection", typeof(short));
            tbl.Columns.Add("MDOTMIREAccessControl", typeof(short));

            // The two INNER JOINs drop the segment when its PRNo has no FWPRNames row or its
            // FWSegID has no FWSegMst row; zero rows then come back and the one-row check in
            // LoadSegment throws. The LEFT JOIN keeps segments with no TTK_RptSeg_FEA row and
            // leaves UID null. A segment with two report rows returns two rows and also fails that
            // check.
            string sql = @"SELECT fea.UID,
   r.PRNo,
   FWPRNames.Name as 'PRName',
   r.FWSegID, 
   r.Act51,
   r.NFC,
   r.BMP, r.EMP,
   r.FromDesc, r.ToDesc,
   r.Width,
   r.Lanes,
   r.RightOfWay,
   r.Commercial,
   r.TrafVol,
   r.TrafVolDesign,
   0 as 'TrafVol_Est',
   r.AADT, r.AADT_Year,
   r.CityTwp,
   r.L1ShWidth as 'ShWidthL1', r.L1ShType as 'ShTypeL1',
   r.R1ShWidth as 'ShWidthR1', r.R1ShType as 'ShTypeR1',
   r.L2ShWidth as 'ShWidthL2', r.L2ShType as 'ShTypeL2',
   r.R2ShWidth as 'ShWidthR2', r.R2ShType as 'ShTypeR2', 
   r.CurbGutterL as 'CurbTypeL', r.CurbGutterConfigL as 'CurbConfigurationL',
   r.CurbGutterYrL as 'CurbRatingYearL', r.CurbGutterRevealL as 'CurbRevealL',
   r.CurbGutterRtgL as 'CurbRatingL', r.CurbGutterYrBuiltL as 'CurbYearBuiltL', 
   r.CurbGutterR as 'CurbTypeR', r.CurbGutterConfigR as 'CurbConfigurationR',
   r.CurbGutterYrR as 'CurbRatingYearR', r.CurbGutterRevealR as 'CurbRevealR',
   r.CurbGutterRtgR as 'CurbRatingR', r.CurbGutterYrBuiltR as 'CurbYearBuiltR', 
   r.Generic1, r.Generic2, r.Generic3, r.Generic4,
   r.Memo,
   r.MaintainedBy,
   r.RestrictType,
   r.RestrictMemo,
   r.SurfSubtype as 'SurfaceSubType',
   r.BaseCond,
   r.Crew,
   r.RegionCrew,
   r.JALLETECCrew,
   r.RatingDate,
   r.DrainCond,
   r.RatingMemo,
   r.RideCond,
   r.IBRWidth,
   r.IBRDrainage,
   r.IBRStructure,
   r.Status,
   r.Rating,
   r.Treatment, r.UserInvID,
   r.AccessControl, r.DividedDirection,
   r.MedianType, r.FacilityType, r.GovOwner, r.MIRESurfaceType, r.ThruLanes,
   f.MDOTMIRESurfaceType, f.MDOTMIRESurfTypeDataSource, f.MDOTMIRESurfTypeSourceType, f.MDOTMIREThroughLanes,
   f.MDOTMIREThruLaneDataSource, f.MDOTMIREThruLaneSourceType, f.MDOTMIREMedianType, f.MDOTMIREAADT, f.MDOTMIREAADTDate,
   f.MDOTMIREFacilityType, f.MDOTMIREIsPaved, f.MDOTMIREOwnership, f.MDOTMIRETravelDirection, f.MDOTMIREAccessControl
FROM ROAD_Segment r 
   LEFT JOIN TTK_RptSeg_FEA fea ON fea.SegmentID = r.SegmentID 
   INNER JOIN FWPRNames ON r.PRNO = FWPRNames.PRNo
   INNER JOIN FWSegMst f ON r.FWSegID=f.FWSegID
WHERE r.SegmentID=@SegmentID ";

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sql;
                    cmd.AddParameterWithValue("@SegmentID", segmentID);

                    // Only the SQL text is traced, under the class name as category; the segment
                    // ID value is not written to the trace.
                    Trace.WriteLine("Executing SQL: " + sql, typeof(SegmentDAL).Name);

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Reader values land in the pre-typed columns declared above.
                        tbl.Load(reader);
                    }
                }
                conn.Close();
            }

            return tbl;
        }

        public IEnumerable<Segment> GetSegmentsInfo(Guid SessionID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A framework segment counts as split when more than one ROAD_Segment row points to it.
        /// For a FrameworkSegmentID shared by two SegmentIDs, COUNT returns 2 and the result is
        /// true; a single row gives false.
        /// </summary>
        public bool IsSplit(Segment segment)
        {
            // The scalar is unboxed as long, so the provider must return the COUNT as a 64-bit
            // integer or this cast throws.
            var count = (long)Inline.GetScalar(ConnectionProvider, true, @"SELECT COUNT(ROAD_Segment.SegmentID) AS 'segmentCount'
            FROM ROAD_Segment
            WHERE ROAD_Segment.FWSegID = @FWSegID",
                                                    "@FWSegID", segment.FrameworkSegmentID);

            return count > 1;
        }

        /// <summary>
        /// Turns the one-row "Segment" table of the DataSet into a Segment object. Columns that the
        /// query can leave null are read through ToValueOrDefault, ToSafeString or an explicit
        /// DBNull test. The rest are cast directly and throw InvalidCastException on DBNull. The
        /// method also calls OMDAL.Treatment.LoadFromID and OMDAL.IBR.Load, so a load reaches
        /// beyond this row.
        /// </summary>
        private Segment LoadSegment(DataSet dataSet, int segmentID)
        {
            //Create data row
            DataRow row = null;

            using (var segmentTable = dataSet.Tables["Segment"])
            {
                // Any count other than one, whether zero or several, throws RoadOMException with
                // the count in its message.
                if (segmentTable.Rows.Count != 1) { throw new RoadOMException(segmentTable.Rows.Count.ToString() + " rows returned when 1 was expected."); }
                // The initializer below reads from this row. Widening casts such as
                // (int)((short)row["SurfaceSubType"]) first unbox to the exact stored type and
                // then convert for the lookup ID. NHS is set without reading the row. CurbGutters
                // takes the left side's type, rating, rating year, configuration, year built and
                // reveal, then the same six for the right; only the two year-built values tolerate
                // null. Shoulders takes L1, L2, R1, R2 in that order, unlike the column order in
                // the query.
                row = segmentTable.Rows[0];
            }

            //Create segment object
            var segment = new Segment
            {
                RawData = dataSet,
                Lanes = (byte)row["Lanes"],
                Width = (decimal)row["Width"],
                RightOfWay = (decimal)row["RightOfWay"],
                CityTownship = Lookups.CityTownshipLookup.GetByID((int)row["CityTwp"]),
                MaintainedBy = (bool)row["MaintainedBy"],
                SurfaceSubtype = Lookups.SurfaceSubTypeLookup.GetByID((int)((short)row["SurfaceSubType"])),
                Memo = row["Memo"].ToSafeString(),
                LegalSystemAct51 = Lookups.LegalSystemLookup.GetByID((byte)row["Act51"]),
                NFC = SharedLookups.NFCLookup.GetByID((int)((byte)row["NFC"])),
                NHS = NHSLookupValue.UndefinedValue, //ALWAYS undefined
                CurbGutters = new CurbGutters((byte)row["CurbTypeL"],
                                                                (byte)row["CurbRatingL"],
                                                                (short)row["CurbRatingYearL"],
                                                                (short)row["CurbConfigurationL"],
                                                                row["CurbYearBuiltL"].ToValueOrDefault<short>(),
                                                                (short)row["CurbRevealL"],
                                                                (byte)row["CurbTypeR"],
                                                                (byte)row["CurbRatingR"],
                                                                (short)row["CurbRatingYearR"],
                                                                (short)row["CurbConfigurationR"],
                                                                row["CurbYearBuiltR"].ToValueOrDefault<short>(),
                                                                (short)row["CurbRevealR"]),
                GenericFields = new GenericFields((short)row["Generic1"],
                                                                (short)row["Generic2"],
                                                                (short)row["Generic3"],
                                                                (short)row["Generic4"]),
                Restriction = new Restriction((byte)row["RestrictType"], row["RestrictMemo"].ToSafeString()),
                Shoulders = new Shoulders((byte)row["ShTypeL1"],
                                                                (decimal)row["ShWidthL1"],
                                                                (byte)row["ShTypeL2"],
                                                                (decimal)row["ShWidthL2"],
                                                                (byte)row["ShTypeR1"],
                                                                (decimal)row["ShWidthR1"],
                                                                (byte)row["ShTypeR2"],
                                                                (decimal)row["ShWidthR2"]),
                TrafficVolume = new TrafficVolume((byte)row["TrafVol"],
                                                                (bool)row["TrafVol_Est"],
                                                                (byte)row["TrafVolDesign"],
                                                                (decimal)row["Commercial"],
                                                                false),
                UserInventoryID = row["UserInvID"].ToSafeString()
            };

            // SegmentInfo is keyed by the segmentID argument, not by a column. UID passes through
            // a DBNull test and int.Parse of its string form: a segment without a TTK_RptSeg_FEA
            // row gets UID 0, and a UID of 17 goes to "17" and back to 17.
            segment.SegmentInfo = new SegmentInfo(
                    segmentID,
                    (int)row["FWSegID"],
                    (int)row["PRNo"],
                    (decimal)row["BMP"],
                    (decimal)row["EMP"],
                    row["PRName"].ToSafeString(),
                    int.Parse((row["UID"] == System.DBNull.Value ? 0 : row["UID"]).ToString()),
                    false,
                    0,
                    decimal.Zero,
                    decimal.Zero,
                    ""
                );

            segment.FromDescription = row["FromDesc"].ToSafeString();
            segment.ToDescription = row["ToDesc"].ToSafeString();

            // The same three crew strings are stored both on the segment and inside LDCRating
            // below.
            segment.LDCCrew = row["Crew"].ToSafeString();
            segment.LDCRegionCrew = row["RegionCrew"].ToSafeString();
            segment.LDCMDOTCrew = row["JALLETECCrew"].ToSafeString();

            // Base, drain and ride conditions, status and surface rating go through
            // ToValueOrDefault before the enum cast. The three IBR ratings use the same
            // DBNull-to-0-then-parse pattern as UID, so a null IBRWidth becomes IBRRatings value
            // 0. RatingDate and Treatment are cast directly and so must not be null.
            segment.LDCRating = new LDCRating(
                (BaseDrainRideRatings)row["BaseCond"].ToValueOrDefault<short>(),
                row["Crew"].ToSafeString(),
                row["RegionCrew"].ToSafeString(),
                row["JALLETECCrew"].ToSafeString(),
                (DateTime)row["RatingDate"],
                (BaseDrainRideRatings)row["DrainCond"].ToValueOrDefault<short>(),
                row["RatingMemo"].ToSafeString(),
                (BaseDrainRideRatings)row["RideCond"].ToValueOrDefault<short>(),
                (IBRRatings)byte.Parse((row["IBRWidth"] == System.DBNull.Value ? 0 : row["IBRWidth"]).ToString()),
                (IBRRatings)byte.Parse((row["IBRDrainage"] == System.DBNull.Value ? 0 : row["IBRDrainage"]).ToString()),
                (IBRRatings)byte.Parse((row["IBRStructure"] == System.DBNull.Value ? 0 : row["IBRStructure"]).ToString()),
                (LDCRatingStatus)row["Status"].ToValueOrDefault<byte>(),
                (PavementPaserRatings)row["Rating"].ToValueOrDefault<short>(),
                OMDAL.Treatment.LoadFromID((int)row["Treatment"])
            );

            // LatestIBR is loaded by segment ID through OMDAL.IBR.Load, separately from the IBR
            // columns already read into LDCRating.
            segment.LatestIBR = OMDAL.IBR.Load(segmentID);
            // These four are cast straight from their int columns, so a null in any of them throws
            // here.
            segment.AccessControl = (AccessControl)row["AccessControl"];
            segment.DividedDirection = (DividedDirection)row["DividedDirection"];
            segment.MedianType = (MedianType)row["MedianType"];
            segment.FacilityType = (FacilityType)row["FacilityType"];
            // GovOwner, MIRESurfaceType and the MDOTMIRE values are read through ToValueOrDefault
            // rather than a direct cast, so nulls from FWSegMst or ROAD_Segment do not throw here.
            segment.GovernmentOwner = (GovOwner)row["GovOwner"].ToValueOrDefault<byte>();
            segment.MIRESurfType = (MIRESurfaceType)row["MIRESurfaceType"].ToValueOrDefault<byte>();
            // ThruLanes is cast directly as byte, unlike the MIRE values read next to it.
            segment.ThruLanes = (byte)row["ThruLanes"];
            segment.MDOTMIRESurfaceType = (MIRESurfaceType)row["MDOTMIRESurfaceType"].ToValueOrDefault<byte>();
            segment.MDOTMIRESurfTypeDataSource = row["MDOTMIRESurfTypeDataSource"].ToSafeString();
            segment.MDOTMIRESurfTypeSourceType = row["MDOTMIRESurfTypeSourceType"].ToSafeString();
            segment.MDOTMIREThroughLanes = row["MDOTMIREThroughLanes"].ToValueOrDefault<short>();
            segment.MDOTMIREThruLaneDataSource = row["MDOTMIREThruLaneDataSource"].ToSafeString();
            segment.MDOTMIREThruLaneSourceType = row["MDOTMIREThruLaneSourceType"].ToSafeString();
            // Several MDOTMIRE values are stored as short yet cast to the same enums used for the
            // segment's own columns, so their numeric codes are read as the same enum values.
            segment.MDOTMIREMedianType = (MedianType)row["MDOTMIREMedianType"].ToValueOrDefault<short>();
            segment.MDOTMIREAADT = row["MDOTMIREAADT"].ToValueOrDefault<int>();
            segment.MDOTMIREAADTDate = row["MDOTMIREAADTDate"].ToValueOrDefault<DateTime>();
            segment.MDOTMIREFacilityType = (FacilityType)row["MDOTMIREFacilityType"].ToValueOrDefault<short>();
            segment.MDOTMIREIsPaved = (YesNo99)row["MDOTMIREIsPaved"].ToValueOrDefault<byte>();
            segment.MDOTMIREOwnership = (GovOwner)row["MDOTMIREOwnership"].ToValueOrDefault<short>();
            segment.MDOTMIRETravelDirection = (DividedDirection)row["MDOTMIRETravelDirection"].ToValueOrDefault<short>();
            segment.MDOTMIREAccessControl = (AccessControl)row["MDOTMIREAccessControl"].ToValueOrDefault<short>();

            return segment;
        }

        /// <summary>
        /// Writes the editable inventory fields of a segment back to ROAD_Segment, then resets
        /// which alias is the default. Rating fields, surface subtype, MIRESurfaceType and the
        /// MDOTMIRE values are not written here; SaveLDCRating covers the rating and surface
        /// fields.
        /// </summary>
        public void Save(Segment segment)
        {
            // Lookup-backed properties are saved by ID, so a null CityTownship, NFC,
            // LegalSystemAct51, restriction type, curb, shoulder or generic lookup throws
            // NullReferenceException before any statement runs. IsUpdated = 1 marks the row as
            // changed. Two alias updates follow in order: the first clears IsDefault on every
            // alias of the segment, and the second sets it on the row whose ID equals
            // DefaultAlias.ID, leaving one default. If no alias row has that ID, none is flagged,
            // and GetSegment then falls back to the first alias.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE ROAD_Segment
             SET CityTwp = @CityTwp,
                 FromDesc = @FromDesc,
                 ToDesc = @ToDesc,
                 MaintainedBy = @MaintainedBy,
                 NFC = @NFC,
                 Act51 = @Act51,
                 Lanes = @Lanes,
                 Width = @Width,
                 RightOfWay = @RightOfWay,
                 RestrictType = @RestrictType,
                 RestrictMemo = @RestrictMemo,
                 TrafVol = @TrafficVolume,
                 TrafVolDesign = @TrafficVolumeDesign,
                 Commercial = @Commercial,
                 Memo = @Memo,
                 CurbGutterL = @CurbGutterLeftType,
                 CurbGutterConfigL = @CurbGutterLeftConfig,
                 CurbGutterRevealL = @CurbGutterLeftReveal,
                 CurbGutterYrBuiltL = @CurbGutterLeftYearBuilt,
                 CurbGutterRtgL = @CurbGutterLeftRating,
                 CurbGutterYrL = @CurbGutterLeftRatingYear,
                 CurbGutterR = @CurbGutterRightType,
                 CurbGutterConfigR = @CurbGutterRightConfig,
                 CurbGutterRevealR = @CurbGutterRightReveal,
                 CurbGutterYrBuiltR = @CurbGutterRightYearBuilt,
                 CurbGutterRtgR = @CurbGutterRightRating,
                 CurbGutterYrR = @CurbGutterRightRatingYear,
                 Generic1 = @Generic1,
                 Generic2 = @Generic2,
                 Generic3 = @Generic3,
                 Generic4 = @Generic4,
                 L1ShType = @ShoulderLeft1Type,
                 L1ShWidth = @ShoulderLeft1Width,
                 L2ShType = @ShoulderLeft2Type,
                 L2ShWidth = @ShoulderLeft2Width,
                 R1ShType = @ShoulderRight1Type,
                 R1ShWidth = @ShoulderRight1Width,
                 R2ShType = @ShoulderRight2Type,
                 R2ShWidth = @ShoulderRight2Width,
                 UserInvID = @UserInvID,
                 AccessControl = @AccessControl,
                 DividedDirection = @DividedDirection,
                 MedianType = @MedianType,
                 FacilityType = @FacilityType,
                 GovOwner = @GovOwner,
                 ThruLanes = @ThruLanes,
                 IsUpdated = 1
             WHERE SegmentID = @ID",
"@ID", segment.ID,
"@CityTwp", segment.CityTownship.ID,
"@FromDesc", segment.FromDescription,
"@ToDesc", segment.ToDescription,
"@MaintainedBy", segment.MaintainedBy,
"@NFC", segment.NFC.ID,
"@Act51", segment.LegalSystemAct51.ID,
"@Lanes", segment.Lanes,
"@Width", segment.Width,
"@RightOfWay", segment.RightOfWay,
"@RestrictType", segment.Restriction.RestrictionType.ID,
"@RestrictMemo", segment.Restriction.Memo,
"@TrafficVolume", segment.TrafficVolume.Volume,
"@TrafficVolumeDesign", segment.TrafficVolume.VolumeDesign,
"@Commercial", segment.TrafficVolume.Commercial,
"@Memo", segment.Memo,
"@CurbGutterLeftType", segment.CurbGutters.Left.Type.ID,
"@CurbGutterLeftConfig", segment.CurbGutters.Left.Configuration.ID,
"@CurbGutterLeftReveal", segment.CurbGutters.Left.Reveal.ID,
"@CurbGutterLeftYearBuilt", segment.CurbGutters.Left.YearBuilt,
"@CurbGutterLeftRating", segment.CurbGutters.Left.Rating,
"@CurbGutterLeftRatingYear", segment.CurbGutters.Left.RatingYear,
"@CurbGutterRightType", segment.CurbGutters.Right.Type.ID,
"@CurbGutterRightConfig", segment.CurbGutters.Right.Configuration.ID,
"@CurbGutterRightReveal", segment.CurbGutters.Right.Reveal.ID,
"@CurbGutterRightYearBuilt", segment.CurbGutters.Right.YearBuilt,
"@CurbGutterRightRating", segment.CurbGutters.Right.Rating,
"@CurbGutterRightRatingYear", segment.CurbGutters.Right.RatingYear,
"@Generic1", segment.GenericFields.Generic1.ID,
"@Generic2", segment.GenericFields.Generic2.ID,
"@Generic3", segment.GenericFields.Generic3.ID,
"@Generic4", segment.GenericFields.Generic4.ID,
"@ShoulderLeft1Type", segment.Shoulders.Left1.Type.ID,
"@ShoulderLeft1Width", segment.Shoulders.Left1.Width,
"@ShoulderLeft2Type", segment.Shoulders.Left2.Type.ID,
"@ShoulderLeft2Width", segment.Shoulders.Left2.Width,
"@ShoulderRight1Type", segment.Shoulders.Right1.Type.ID,
"@ShoulderRight1Width", segment.Shoulders.Right1.Width,
"@ShoulderRight2Type", segment.Shoulders.Right2.Type.ID,
"@ShoulderRight2Width", segment.Shoulders.Right2.Width,
"@UserInvID", segment.UserInventoryID,
"@AccessControl", segment.AccessControl,
"@DividedDirection", segment.DividedDirection,
"@MedianType", segment.MedianType,
"@FacilityType", segment.FacilityType,
"@GovOwner", segment.GovernmentOwner,
"@ThruLanes", segment.ThruLanes
);

            //Save aliases - set IsDefault = 0
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE ROAD_AliasSegment
             SET IsDefault = 0
             WHERE SegmentID=@SegmentID ",
            "@SegmentID", segment.ID);

            //Save aliases - set the default alias
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE ROAD_AliasSegment
             SET IsDefault = 1
             WHERE SegmentID=@SegmentID AND ID=@AliasID ",
            "@SegmentID", segment.ID,
            "@AliasID", segment.DefaultAlias.ID);
        }

        public void SaveAADT(int segmentID, AADT aadt)
        {
            // We no longer need this method, but some old code expects it to exist.
        }

        public void SaveADT(int segmentID, ADT adt)
        {
            // We no longer need this method, but some old code expects it to exist.
        }

        public void SaveCurbGutters(int segmentID, CurbGutter cgLeft, CurbGutter cgRight)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        public void SaveGenericFields(int segmentID, GenericFields generics)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        /// <summary>
        /// Writes the LDC rating fields plus Lanes, SurfSubtype and MIRESurfaceType, and marks the
        /// row with IsUpdated = 1; Lanes is written by both this method and Save.
        /// </summary>
        public void SaveLDCRating(Segment segment)
        {
            // A rating without a Treatment is saved with TreatmentID -1; otherwise the treatment's
            // ID is used.
            int treatmentId = -1;

            if (segment.LDCRating.Treatment != null)
                treatmentId = segment.LDCRating.Treatment.ID;

            // RatingDate is sent as a yyyy-MM-dd string, so any time of day is dropped and a
            // rating taken in the afternoon is stored as that calendar day only. Enum-typed
            // properties such as BaseRating and Status are passed as enum values, and
            // SurfaceSubtype must be non-null because its ID is read.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE ROAD_Segment
            SET BaseCond = @BaseCond,
                 Crew = @Crew,
                 RegionCrew = @RegionCrew,
                 JALLETECCrew = @JALLETECCrew,
                 RatingDate = @RatingDate, 
                 DrainCond = @DrainCond, 
                 RatingMemo = @RatingMemo, 
                 RideCond = @RideCond,
                 IBRDrainage = @IBRDrainage,
                 IBRStructure = @IBRStructure,
                 IBRWidth = @IBRWidth,
                 Status = @Status, 
                 Rating = @SurfaceRating, 
                 Treatment = @TreatmentID,
                 Lanes = @Lanes,
                 SurfSubtype = @SurfSubtype,
                 MIRESurfaceType=@MIRESurfaceType,
                 IsUpdated = 1
            WHERE SegmentID = @ID",
        "@ID", segment.ID,
        "@BaseCond", segment.LDCRating.BaseRating,
        "@Crew", segment.LDCRating.Crew,
        "@RegionCrew", segment.LDCRating.RegionCrew,
        "@JALLETECCrew", segment.LDCRating.JALLETECCrew,
        "@RatingDate", string.Format("{0:yyyy-MM-dd}", segment.LDCRating.Date),
        "@DrainCond", segment.LDCRating.DrainRating,
        "@RatingMemo", segment.LDCRating.Memo,
        "@RideCond", segment.LDCRating.RideRating,
        "@IBRDrainage", segment.LDCRating.DrainageRating,
        "@IBRStructure", segment.LDCRating.StructureRating,
        "@IBRWidth", segment.LDCRating.WidthRating,
        "@Status", segment.LDCRating.Status,
        "@SurfaceRating", segment.LDCRating.SurfaceRating,
        "@TreatmentID", treatmentId,
        "@Lanes", segment.Lanes,
        "@SurfSubtype", segment.SurfaceSubtype.ID,
        "@MIRESurfaceType", segment.MIRESurfType);

            //an approved rating also updates the status of the report segment
            if (segment.LDCRating.Status == LDCRatingStatus.Approved)
            {
                // Only an Approved rating touches TTK_RptSeg_FEA; it sets Status = 5 on this
                // segment's report rows after the ROAD_Segment update has run, and any other
                // status leaves that table unchanged.
                Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE TTK_RptSeg_FEA SET Status = 5 WHERE SegmentID=@SegmentID ",
                    "@SegmentID", segment.ID);
            }
        }

        /// <summary>
        /// Updates only RatingMemo from LDCRating.Memo; unlike the other save methods it leaves
        /// IsUpdated as it was.
        /// </summary>
        public void SaveLDCMemo(Segment segment)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE ROAD_Segment
				SET RatingMemo = @RatingMemo
				WHERE SegmentID = @ID",
                "@ID", segment.ID,
                "@RatingMemo", segment.LDCRating.Memo);
        }

        public void SaveShoulders(int segmentID, Shoulder shLeft1, Shoulder shRight1, Shoulder shLeft2, Shoulder shRight2)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        public void SaveSurfaceDesign(int segmentID, SurfaceDesign design)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        public void SaveSurfaceType(int segmentID, SurfaceSubtype subtypeLookupValue)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        public void SaveRestriction(int segmentID, Restriction restriction)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        public void SaveTrafficVolume(int segmentID, TrafficVolume trafVol)
        {
            // We no longer need this method, but some old code expects it to exist.	
        }

        #endregion
    }
}
