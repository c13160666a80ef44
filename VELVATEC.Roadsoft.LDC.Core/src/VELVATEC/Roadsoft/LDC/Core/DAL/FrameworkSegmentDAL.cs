/*
 * Every public read runs one of the SQL constants through Inline.GetDataTable on the base class's
 * ConnectionProvider and maps the rows with PopulateSegment, which builds a FrameworkPoint for
 * each end before the FrameworkSegment. List reads go through PopulateList into a
 * SortableBindingList. Single reads take the first row and throw when there is none. The query
 * constants share one select list and join set and differ only in their WHERE or LIMIT tail, so a
 * column change must be made in each of them to keep PopulateSegment's column names matching.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using System;
using System.Data;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary>
    /// Reads framework segments together with the intersection records at their begin point (bi)
    /// and end point (ei).
    /// </summary>
    public class FrameworkSegmentDAL : DALBase, IFrameworkSegmentDAL
    {

        /// <summary>
        /// These INNER JOINs drop any segment that lacks a route name, a TTK_FWSeg_FEA link, or
        /// either intersection. DISTINCT removes the repeats caused by multiple feature links.
        /// </summary>
        private const string _SELECT = @"SELECT DISTINCT FWSegMst.FWSegID, FWSegMst.PRNo, FWSegMst.BPT, FWSegMst.EPT, FWSegMst.BMP, FWSegMst.EMP, FWPRNames.Name, UID, 
               bi.PRNo AS BPRNo, 
               bi.PtType AS BPPT, 
               bi.GS AS BGS, 
               bi.MP AS BPMP, 
               bi.Name AS BName, 
               ei.PRNo AS EPRNo, 
               ei.PtType AS EPPT, 
               ei.GS AS EGS, 
               ei.MP AS EPMP, 
               ei.Name AS EName
            FROM FWSegMst 
               INNER JOIN FWPRNames ON FWPRNames.PRNo=FWSegMst.PRNo
               INNER JOIN TTK_FWSeg_FEA ON FWSegMst.FWSegID=TTK_FWSeg_FEA.FWSegID 
               INNER JOIN FWIntersection bi ON FWSegMst.BPT=bi.PtID
               INNER JOIN FWIntersection ei ON FWSegMst.EPT=ei.PtID ";

        /// <summary>
        /// Because of the inner joins, a segment present in FWSegMst but missing a route name,
        /// feature link or intersection returns no row here, and the single-segment Retrieve
        /// overloads then report it as not found.
        /// </summary>
        private const string _RETRIEVE_BY_ID = @"SELECT DISTINCT FWSegMst.FWSegID, FWSegMst.PRNo, FWSegMst.BPT, FWSegMst.EPT, FWSegMst.BMP, FWSegMst.EMP, FWPRNames.Name, UID, 
               bi.PRNo AS BPRNo, 
               bi.PtType AS BPPT, 
               bi.GS AS BGS, 
               bi.MP AS BPMP, 
               bi.Name AS BName, 
               ei.PRNo AS EPRNo, 
               ei.PtType AS EPPT, 
               ei.GS AS EGS, 
               ei.MP AS EPMP, 
               ei.Name AS EName
            FROM FWSegMst 
               INNER JOIN FWPRNames ON FWPRNames.PRNo=FWSegMst.PRNo
               INNER JOIN TTK_FWSeg_FEA ON FWSegMst.FWSegID=TTK_FWSeg_FEA.FWSegID 
               INNER JOIN FWIntersection bi ON FWSegMst.BPT=bi.PtID
               INNER JOIN FWIntersection ei ON FWSegMst.EPT=ei.PtID  WHERE FWSegMst.FWSegID=@FWSegID;";

        /// <summary>
        /// A route with no joinable segments gives an empty table, so Retrieve(PR) returns an empty
        /// list rather than failing.
        /// </summary>
        private const string _RETRIEVE_BY_PR = @"SELECT DISTINCT FWSegMst.FWSegID, FWSegMst.PRNo, FWSegMst.BPT, FWSegMst.EPT, FWSegMst.BMP, FWSegMst.EMP, FWPRNames.Name, UID, 
               bi.PRNo AS BPRNo, 
               bi.PtType AS BPPT, 
               bi.GS AS BGS, 
               bi.MP AS BPMP, 
               bi.Name AS BName, 
               ei.PRNo AS EPRNo, 
               ei.PtType AS EPPT, 
               ei.GS AS EGS, 
               ei.MP AS EPMP, 
               ei.Name AS EName
            FROM FWSegMst 
               INNER JOIN FWPRNames ON FWPRNames.PRNo=FWSegMst.PRNo
               INNER JOIN TTK_FWSeg_FEA ON FWSegMst.FWSegID=TTK_FWSeg_FEA.FWSegID 
               INNER JOIN FWIntersection bi ON FWSegMst.BPT=bi.PtID
               INNER JOIN FWIntersection ei ON FWSegMst.EPT=ei.PtID  WHERE FWSegMst.PRNo=@PRNO;";

        public FrameworkSegmentDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {

        }

        /// <summary>
        /// Keeps the table's row order, as nothing here sorts, and an empty table gives an empty
        /// list. A row that PopulateSegment cannot read throws, and no partial list is returned.
        /// </summary>
        public SortableBindingList<FrameworkSegment> PopulateList(DataTable frameworkSegs)
        {
            SortableBindingList<FrameworkSegment> segs = new SortableBindingList<FrameworkSegment>();
            foreach (DataRow row in frameworkSegs.Rows)
            {
                segs.Add(PopulateSegment(row));
            }
            return segs;
        }

        /// <summary>
        /// This expects the integer columns as Int64 and narrows them to int; values above int
        /// range are not checked.
        /// </summary>
        private FrameworkSegment PopulateSegment(DataRow row)
        {
            string BPT = row["BPT"].ToSafeString();
            string EPT = row["EPT"].ToSafeString();
            // The lower-case names "bmp" and "emp" still find the BMP and EMP columns because
            // DataRow's column lookup falls back to a case-insensitive match. Convert.ToDecimal
            // takes whatever numeric type the reader supplies (a double 1.25 becomes 1.25m) but
            // throws on a DB null.
            decimal bmp = Convert.ToDecimal(row["bmp"]);
            decimal emp = Convert.ToDecimal(row["emp"]);
            // Field<string> returns null for a DB null, whereas Field<Int64> throws on a DB null.
            string PRName = row.Field<string>("Name");

            // In an unchecked context a value past int range wraps rather than failing; for
            // example 4294967297 becomes 1.
            int FWSegID = (int)row.Field<Int64>("FWSegID");
            int PrNO = (int)row.Field<Int64>("PRNo");
            int UID = (int)row.Field<Int64>("UID");

            int BprNO = (int)row.Field<Int64>("BPRNo");
            // This reads the segment's BPT column again. Since bi was joined on
            // FWSegMst.BPT=bi.PtID, it equals the begin intersection's PtID.
            string BPT1 = row["BPT"].ToSafeString();
            int BPPT = (int)row.Field<Int64>("BPPT");
            int BGS = (int)row.Field<Int64>("BGS");
            decimal BMPT = Convert.ToDecimal(row["bpmp"]);
            string BName = row.Field<string>("BName");
            // Argument order is route number, point ID, point type, GS, measure point, then name.
            FrameworkPoint BIPt = new FrameworkPoint(BprNO, BPT1, BPPT, BGS, BMPT, BName);

            // The end point mirrors the begin point, using the ei columns and the segment's EPT.
            int EprNO = (int)row.Field<Int64>("EPRNo");
            string EPT1 = row["EPT"].ToSafeString();
            int EPPT = (int)row.Field<Int64>("EPPT");
            int EGS = (int)row.Field<Int64>("EGS");
            decimal EMPT = Convert.ToDecimal(row["epmp"]);
            string EName = row.Field<string>("EName");
            FrameworkPoint EIPt = new FrameworkPoint(EprNO, EPT1, EPPT, EGS, EMPT, EName);

            // The segment's own measure range (BMP/EMP) is kept separate from its end
            // intersections' measure points (BPMP/EPMP).
            return new FrameworkSegment(FWSegID, PrNO, BPT, EPT, bmp, emp, PRName, UID, BIPt, EIPt);

        }

        /// <summary>
        /// Takes the ID from an existing segment object. Unlike Retrieve(int), it checks the ID
        /// before querying.
        /// </summary>
        public FrameworkSegment Retrieve(IFrameworkSegment seg)
        {
            // Only negative IDs are rejected here, so zero passes through to the query.
            if (seg.FWSegID < 0)
            {
                throw new Exception("Framework Segment ID must be initialized.");
            }

            // Parameters are passed as alternating name/value entries in the object array.
            DataTable frameworkSegs = Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_ID, new object[] { "@FWSegID", seg.FWSegID });

            if (frameworkSegs.Rows.Count == 0)
                throw new Exception("Framework Segment ID not found.");

            // If the DISTINCT join yields several rows, only the first is used.
            DataRow row = frameworkSegs.Rows[0];

            return PopulateSegment(row);
        }

        /// <summary>
        /// Returns every segment that satisfies the joins, in whatever order SQLite yields them.
        /// </summary>
        public SortableBindingList<FrameworkSegment> Retrieve()
        {
            DataTable frameworkSegs = Inline.GetDataTable(this.ConnectionProvider, _SELECT);
            return PopulateList(frameworkSegs);
        }

        /// <summary>
        /// Only prno.PRNo is used, so a null prno throws before any query runs.
        /// </summary>
        public SortableBindingList<FrameworkSegment> Retrieve(PR prno)
        {
            DataTable frameworkSegs = Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_PR, new object[] { "@PRNO", prno.PRNo });
            return PopulateList(frameworkSegs);
        }

        /// <summary>
        /// There is no ID check here: a negative or zero ID simply runs the query and ends in "not
        /// found" when no row matches.
        /// </summary>
        public FrameworkSegment Retrieve(int fwSegID)
        {
            DataTable frameworkSegs = Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_ID, new object[] { "@FWSegID",fwSegID });

            if (frameworkSegs.Rows.Count == 0)
                throw new Exception("Framework Segment ID not found.");

            DataRow row = frameworkSegs.Rows[0];

            return PopulateSegment(row);
        }

        private const string RETRIEVE = @"SELECT DISTINCT FWSegMst.FWSegID, FWSegMst.PRNo, FWSegMst.BPT, FWSegMst.EPT, FWSegMst.BMP, FWSegMst.EMP, FWPRNames.Name, UID, 
               bi.PRNo AS BPRNo, 
               bi.PtType AS BPPT, 
               bi.GS AS BGS, 
               bi.MP AS BPMP, 
               bi.Name AS BName, 
               ei.PRNo AS EPRNo, 
               ei.PtType AS EPPT, 
               ei.GS AS EGS, 
               ei.MP AS EPMP, 
               ei.Name AS EName
            FROM FWSegMst 
               INNER JOIN FWPRNames ON FWPRNames.PRNo=FWSegMst.PRNo
               INNER JOIN TTK_FWSeg_FEA ON FWSegMst.FWSegID=TTK_FWSeg_FEA.FWSegID 
               INNER JOIN FWIntersection bi ON FWSegMst.BPT=bi.PtID
               INNER JOIN FWIntersection ei ON FWSegMst.EPT=ei.PtID ";

        /// <summary>
        /// LIMIT 1 has no ORDER BY, so SQLite decides which joinable segment comes back.
        /// </summary>
        private const string _RETRIEVE_FIRST =   @"SELECT DISTINCT FWSegMst.FWSegID, FWSegMst.PRNo, FWSegMst.BPT, FWSegMst.EPT, FWSegMst.BMP, FWSegMst.EMP, FWPRNames.Name, UID, 
               bi.PRNo AS BPRNo, 
               bi.PtType AS BPPT, 
               bi.GS AS BGS, 
               bi.MP AS BPMP, 
               bi.Name AS BName, 
               ei.PRNo AS EPRNo, 
               ei.PtType AS EPPT, 
               ei.GS AS EGS, 
               ei.MP AS EPMP, 
               ei.Name AS EName
            FROM FWSegMst 
               INNER JOIN FWPRNames ON FWPRNames.PRNo=FWSegMst.PRNo
               INNER JOIN TTK_FWSeg_FEA ON FWSegMst.FWSegID=TTK_FWSeg_FEA.FWSegID 
               INNER JOIN FWIntersection bi ON FWSegMst.BPT=bi.PtID
               INNER JOIN FWIntersection ei ON FWSegMst.EPT=ei.PtID  LIMIT 1;";

        public FrameworkSegment First()
        {
            DataTable frameworkSegs = Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_FIRST);

            // On an empty result, Rows[0] throws.
            return PopulateSegment(frameworkSegs.Rows[0]);
        }
    }
}
