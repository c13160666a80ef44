/*
 * Reads and writes linear pavement-marking segment rows in LMARK_LinearSegment, with most reads
 * inner-joined to TTK_PMarkL_FEA on the same ID to pick up a shape UID. Every read runs one of the
 * SQL constants below, then PopulateList passes each returned row to PopulateSegment, which parses
 * the columns into a Segment. Create, Update and Delete each follow their own row change with a
 * second statement that sets IsUpdated=1 on every segment sharing the segment's FWSegID.
 * Parameters are passed as a flat array of alternating name and value entries.
 */
using System;
using System.Linq;
using VELVATEC.Common.DB;
using VELVATEC.PavementMark.Shared;
using System.Data;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Mobile.DB;

namespace VELVATEC.LDC.PavementMark.Linear
{
    /// <summary>
    /// The Table override supplies LMARK_LinearSegment to the base class, and the connection
    /// provider is handed to the base class, which owns it.
    /// </summary>
    public class SegmentDAL : DALBaseMobile, ISegmentDAL
    {
        /// <summary>
        /// The inner join leaves out any segment with no TTK_PMarkL_FEA row of the same ID, and
        /// only rows that are neither deleted nor archived are returned.
        /// </summary>
        protected const string RETRIEVE = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls
                                          INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID WHERE IsDeleted=0 AND Archived=0";
        /// <summary>
        /// The insert and last_insert_rowid() run as one batch, so the scalar read by Create is the
        /// ID of the row just inserted.
        /// </summary>
        private const string _CREATE = @"INSERT INTO LMARK_LinearSegment (PRNo, FWSegID, BMP, EMP, 
                                          FromDesc, ToDesc, Archived, Collect, UserLength, UserLengthUnit, 
                                          CalculatedLength, CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, MarkingStatus) 
                                       VALUES(@PRNo, @FWSegID, @BMP, @EMP, 
                                          @FromDesc, @ToDesc, @Archived, @Collect, @UserLength, @UserLengthUnit, 
                                          @CalculatedLength, @CalculatedLengthUnit, @BGPSX, @BGPSY, @EGPSX, @EGPSY, @MarkingStatus);
                                       SELECT last_insert_rowid() AS [ID];";
        /// <summary>
        /// Uses the same filter as RETRIEVE but keeps one row, and with no ORDER BY the row chosen
        /// is whichever the database returns first.
        /// </summary>
        private const string _FIRST = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
            Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
            CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
         FROM LMARK_LinearSegment ls
            INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID
         WHERE IsDeleted=0 AND Archived=0
         LIMIT 1;";
        /// <summary>
        /// With no join, UID is selected as the constant -1 so that PopulateSegment still finds a
        /// UID column, which it parses to -1.
        /// </summary>
        private const string _RETRIEVE_BASE = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, -1 AS UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls ";
        private const string _RETRIEVE_BASE_WITH_SHAPE_UID = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls
                                          INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID";
        /// <summary>
        /// Also has no join, so segments without a shape row are included with UID -1, and the rows
        /// are not ordered.
        /// </summary>
        private const string _RETRIEVE_BY_FW_SEG_ID = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, -1 AS UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls  WHERE FWSegID=@FWSegID AND Archived=@Archived AND IsDeleted=0";
        /// <summary>
        /// Is the joined form of the query above, ordered by BMP so that segments come back in
        /// milepoint order along the framework segment.
        /// </summary>
        private const string _RETRIEVE_BY_FW_SEG_ID_WITH_SHAPE_UID = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls
                                          INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID WHERE FWSegID=@FWSegID AND Archived=@Archived AND IsDeleted=0
                                                     ORDER BY BMP";
        /// <summary>
        /// Filters on Archived=0 only and not on IsDeleted, so a row that is marked deleted but not
        /// archived is still found.
        /// </summary>
        private const string _RETRIEVE_BY_ID = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls
                                          INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID WHERE ls.ID=@ID AND Archived=0";
        /// <summary>
        /// Returns a route's segments in BMP order, so callers taking the first element get the
        /// lowest beginning milepoint.
        /// </summary>
        private const string _RETRIEVE_BY_PRNO = @"SELECT ls.ID, PRNo, FWSegID, BMP, EMP, FromDesc, ToDesc, 
                                                   Archived, Collect, UserLength, UserLengthUnit, CalculatedLength, 
                                                   CalculatedLengthUnit, BGPSX, BGPSY, EGPSX, EGPSY, UID, MarkingStatus
                                         FROM LMARK_LinearSegment ls
                                          INNER JOIN TTK_PMarkL_FEA fe ON fe.ID=ls.ID WHERE PRNo=@PRNo AND Archived=@Archived AND IsDeleted=0
                                               ORDER BY BMP";
        /// <summary>
        /// Maps a shape UID back to the segment ID; RetrieveByUID uses the result to load the full
        /// segment.
        /// </summary>
        private const string _RETRIEVE_ID_BY_UID = "SELECT ID FROM TTK_PMarkL_FEA WHERE UID=@UID;";
        private const string _TABLE = "LMARK_LinearSegment";
        /// <summary>
        /// Only the length, unit, ToDesc and marking status columns change; PRNo, BMP, EMP,
        /// FromDesc and the GPS coordinates keep their stored values.
        /// </summary>
        private const string _UPDATE = @"UPDATE LMARK_LinearSegment 
                                       SET UserLength=@UserLength, UserLengthUnit=@UserLengthUnit, ToDesc=@ToDesc,
                                          CalculatedLength=@CalculatedLength, CalculatedLengthUnit=@CalculatedLengthUnit,
                                          MarkingStatus=@MarkingStatus
                                       WHERE ID=@ID;";

        protected override string Table { get { return _TABLE; } }

        public SegmentDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Both s.PR and s.Collect are dereferenced, so neither may be null. Although s is passed
        /// by ref, it is never reassigned; the new ID reaches the caller only through the returned
        /// copy.
        /// </summary>
        public Segment Create(ref Segment s)
        {
            // The column names differ from the property names: FromDesc stores FallsBetween and
            // ToDesc stores DirectionOfTravel, which PopulateSegment reverses on read.
            var result = DALUtilsAsync.Inline.GetScalar(ConnectionProvider, _CREATE, new object[]
            {
                "@PRNo", s.PR.PRNo,
                "@FWSegID", s.FWSegID,
                "@BMP", s.BMP,
                "@EMP", s.EMP,
                "@FromDesc", s.FallsBetween,
                "@ToDesc", s.DirectionOfTravel,
                "@Collect", s.Collect.ID,
                "@UserLength", s.UserLength,
                "@UserLengthUnit", s.UserLengthUnit,
                "@CalculatedLength", s.CalculatedLength,
                "@CalculatedLengthUnit", s.CalculatedLengthUnit,
                "@BGPSX", s.BGPSX,
                "@BGPSY", s.BGPSY,
                "@EGPSX", s.EGPSX,
                "@EGPSY", s.EGPSY,
                "@Archived", s.Archived,
                "@MarkingStatus", s.MarkingStatus
            });

            // The scalar is parsed through its string form, so a non-numeric result makes
            // int.Parse throw after the row has already been inserted.
            int segID = int.Parse(result.ToString());
            SetIsNew(segID);

            // Flags every segment on the same framework segment, the new row included, rather than
            // only the inserted one.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider,
                "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ",
                new object[] { "@FWSegID", s.FWSegID });

            // Every value in the returned segment comes from the input except the new ID; Collect
            // is not passed to this constructor.
            return new Segment(segID,
                s.FWSegID, s.PR.PRNo,
                s.BMP, s.EMP, s.FallsBetween, s.DirectionOfTravel,
                s.Archived,
                s.UserLength, s.UserLengthUnit, s.CalculatedLength, s.CalculatedLengthUnit,
                s.BGPSX, s.BGPSY, s.EGPSX, s.EGPSY, s.UID, s.MarkingStatus);
        }

        /// <summary>
        /// Copies the Location of the first segment on the route, taken in BMP order, into a new
        /// Segment and calls that object's own Create. If the route has no unarchived segments,
        /// First() throws InvalidOperationException.
        /// </summary>
        public Segment CreateTestSegment(PR pr)
        {
            Segment s = new Segment(RetrieveByPR(pr).First().Location);
            s.Create();
            return s;
        }

        /// <summary>
        /// The row is removed first, and then the remaining segments that share its FWSegID are
        /// flagged as updated.
        /// </summary>
        public void Delete(Segment seg)
        {
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM LMARK_LinearSegment WHERE ID=@ID ",
                new object[] { "@ID", seg.ID });

            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ",
                new object[] { "@FWSegID", seg.FWSegID });
        }

        /// <summary>
        /// If no unarchived, undeleted segment exists, indexing Rows[0] throws instead of returning
        /// null.
        /// </summary>
        public Segment First()
        {
            DataTable table = DALUtils.Inline.GetDataTable(ConnectionProvider, _FIRST);

            return PopulateSegment(table.Rows[0]);
        }

        /// <summary>
        /// Rows keep the order the query returned them in, so the list keeps the BMP ordering of
        /// the queries that have an ORDER BY.
        /// </summary>
        public SortableBindingList<Segment> PopulateList(DataTable table)
        {
            SortableBindingList<Segment> list = new SortableBindingList<Segment>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(PopulateSegment(row));
            }

            return list;
        }

        public SortableBindingList<Segment> Retrieve()
        {
            return PopulateList(DALUtils.Inline.GetDataTable(ConnectionProvider, RETRIEVE));
        }

        /// <summary>
        /// When joinWithShapeTable is false, segments lacking a shape row are included, every UID
        /// is -1 and the rows are unordered. When it is true, only segments with a shape row are
        /// returned, with real UIDs and in BMP order. Setting archived to true returns only
        /// archived rows, not all rows.
        /// </summary>
        public SortableBindingList<Segment> RetrieveByFrameworkSegment(IFrameworkSegment frameworkSegment,
            bool joinWithShapeTable, bool archived = false)
        {
            DataTable table;

            if (!joinWithShapeTable)
            {
                table = DALUtilsAsync.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_FW_SEG_ID, new object[] { "@FWSegID", frameworkSegment.FWSegID,
                                                                                                                    "@Archived", archived });
            }
            else
            {
                table = DALUtilsAsync.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_FW_SEG_ID_WITH_SHAPE_UID,
                    new object[] { "@FWSegID", frameworkSegment.FWSegID, "@Archived", archived });
            }

            return PopulateList(table);
        }

        /// <summary>
        /// Throws InvalidOperationException with the ID in its message when no unarchived row
        /// matches.
        /// </summary>
        public Segment RetrieveByID(int segmentID)
        {
            DataTable table = DALUtils.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_ID, new object[] { "@ID", segmentID });
            if (table.Rows.Count == 0) throw new InvalidOperationException("Segment not found in database for id: " + segmentID.ToString());

            return PopulateSegment(table.Rows[0]);
        }

        /// <summary>
        /// Because the query joins on the shape table, a segment with no TTK_PMarkL_FEA row is not
        /// returned here even if it is on the route.
        /// </summary>
        public SortableBindingList<Segment> RetrieveByPR(PR pr, bool archived=false)
        {
            DataTable table = DALUtils.Inline.GetDataTable(ConnectionProvider, _RETRIEVE_BY_PRNO,
                                                            new object[] { "@PRNo", pr.PRNo, "@Archived", archived });
            return PopulateList(table);
        }

        /// <summary>
        /// Resolves the ID first and then delegates, so a UID whose segment is archived fails
        /// inside RetrieveByID with InvalidOperationException.
        /// </summary>
        public Segment RetrieveByUID(int uid)
        {
            int segmentID =  int.Parse(DALUtils.Inline.GetScalar(ConnectionProvider, _RETRIEVE_ID_BY_UID, new object[] { "@UID", uid }).ToString());

            return RetrieveByID(segmentID);
        }

        public int RetrieveUID(Segment segment)
        {
            object uid = DALUtils.Inline.GetScalar(ConnectionProvider, "SELECT UID FROM TTK_PMarkL_FEA WHERE ID=@ID",
                new object[] { "@ID", segment.ID });

            // Only a null scalar is turned into a DataException carrying the segment ID in its
            // message.
            if (uid == null) throw new DataException("UID for id " + segment.ID.ToString() + " not found.");

            return int.Parse(uid.ToString());
        }

        /// <summary>
        /// Runs three steps in order: it writes the editable columns, marks this row through the
        /// base class's SetIsUpdated, and then flags every segment sharing its FWSegID, which again
        /// includes this row.
        /// </summary>
        public void Update(Segment s)
        {
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true, _UPDATE,
                                new object[] { "@ID", s.ID,
                                               "@UserLength", s.UserLength,
                                               "@UserLengthUnit", s.UserLengthUnit,
                                               "@CalculatedLength", s.CalculatedLength,
                                               "@CalculatedLengthUnit", s.CalculatedLengthUnit,
                                               "@ToDesc", s.DirectionOfTravel,
                                               "@MarkingStatus", s.MarkingStatus });

            SetIsUpdated(s.ID, true);

            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider,
                "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ",
                new object[] { "@FWSegID", s.FWSegID });
        }

        /// <summary>
        /// Each column is parsed from its string form, so the code does not depend on which numeric
        /// type the provider returns. Every column that the queries select must be present in the
        /// row, or the indexer throws.
        /// </summary>
        private Segment PopulateSegment(DataRow row)
        {
            int id = int.Parse(row["ID"].ToString());
            int fwSegID = int.Parse(row["FWSegID"].ToString());
            int prNo = int.Parse(row["PRNo"].ToString());
            string fromDesc = row["FromDesc"].ToString();
            
            DirectionOfTravel direction;
            // Only the strings "0", "1" and "-1" are cast to DirectionOfTravel. Anything else,
            // such as "2" or an empty value, becomes Unspecified instead of throwing.
            if (row["ToDesc"].ToString() != "0" && row["ToDesc"].ToString() != "1" && row["ToDesc"].ToString() != "-1") {
                direction = DirectionOfTravel.Unspecified;
            } else {
                direction = (DirectionOfTravel)int.Parse(row["ToDesc"].ToString());
            }

            bool archived = SharedUtils.ParseBool(row["Archived"].ToString());
            double bgpsX = double.Parse(row["BGPSX"].ToString());
            double bgpsY = double.Parse(row["BGPSY"].ToString());
            double egpsX = double.Parse(row["EGPSX"].ToString());
            double egpsY = double.Parse(row["EGPSY"].ToString());
            decimal bmp = decimal.Parse(row["BMP"].ToString());
            decimal emp = decimal.Parse(row["EMP"].ToString());
            // Rows from the non-joined queries carry the constant -1 here.
            int uid = int.Parse(row["UID"].ToString());
            decimal calculatedLength = decimal.Parse(row["CalculatedLength"].ToString());
            
            int cLUnit = Convert.ToInt32(row["CalculatedLengthUnit"]);
            // A stored unit of 0 is read as unit 2, so 0 maps to (SegmentLengthUnit)2, while 3
            // maps to (SegmentLengthUnit)3 unchanged. The user length unit below follows the same
            // rule.
            SegmentLengthUnit calcUnit = (SegmentLengthUnit)(cLUnit == 0 ? 2 : cLUnit);
            
            decimal userLength = decimal.Parse(row["UserLength"].ToString());
            int uLUnit = Convert.ToInt32(row["UserLengthUnit"]);
            SegmentLengthUnit userUnit = (SegmentLengthUnit)(uLUnit == 0 ? 2 : uLUnit);
            
            // The value is parsed as a short and then cast, so a number outside the short range
            // makes short.Parse throw.
            MarkingStatus markingStatus = (MarkingStatus)(short.Parse(row["MarkingStatus"].ToString()));

            return new Segment(id, fwSegID, prNo, bmp, emp, fromDesc, direction, archived,
                userLength, userUnit, calculatedLength, calcUnit, bgpsX, bgpsY, egpsX, egpsY, uid, markingStatus);
        }
    }
}
