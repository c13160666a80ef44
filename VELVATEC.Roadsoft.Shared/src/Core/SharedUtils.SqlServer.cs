using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using DALRINOR.Entity.Storage.TSQL;
using VELVATEC.Common.DB;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Desktop-side helpers of the import of LDC data into the Roadsoft (SQL Server) database.
    /// </summary>
    public static partial class SharedUtils
    {
        /// <summary>IDs of the rows of <paramref name="dataTable"/> (e.g. dbo.Culvert) that have no shape in RSUser.<paramref name="shapeTable"/>.</summary>
        public static List<int> GetListOfIDsToRebuild(SqlDBConnectionInfo connectionInfo, string dataTable, string shapeTable)
        {
            using (var table = DALUtils.Inline.GetDataTable(connectionInfo, MissingShapesQuery(dataTable, shapeTable)))
                return table.AsEnumerable().Select(r => System.Convert.ToInt32(r["ID"])).ToList();
        }

        /// <summary>Framework segment IDs (FWSegID) of the road segments that have no shape in the road segment layer.</summary>
        public static List<int> GetListOfSegmentShapesToRebuild(SqlTransaction transaction)
        {
            using (var table = DALUtils.Inline.GetDataTable(transaction, "SELECT DISTINCT d.FWSegID FROM dbo.ROAD_Segment d WHERE NOT EXISTS (SELECT 1 FROM RSUser.TTK_RptSeg_FEA s WHERE s.ID = d.ID)"))
                return table.AsEnumerable().Select(r => System.Convert.ToInt32(r["FWSegID"])).ToList();
        }

        private static string MissingShapesQuery(string dataTable, string shapeTable)
        {
            return "SELECT d.ID FROM " + dataTable + " d WHERE NOT EXISTS (SELECT 1 FROM RSUser." + shapeTable + " s WHERE s.ID = d.ID)";
        }

        /// <summary>The IDs as an XML list for the stored procedures, e.g. &lt;FWSEGS&gt;&lt;fwseg&gt;12&lt;/fwseg&gt;&lt;/FWSEGS&gt;.</summary>
        public static string CreateXmlIDString(IEnumerable<int> ids, string rootName, string elementName)
        {
            return new XElement(rootName, ids.Select(id => new XElement(elementName, id))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Splits road segment <paramref name="segmentID"/> at milepoint <paramref name="mp"/>: the segment keeps the part
        /// before the split and a copy of its row takes the part after it; both ends at the split get
        /// <paramref name="splitDescription"/>.
        /// </summary>
        public static void SplitSegment(SqlTransaction transaction, int segmentID, double mp, string splitDescription)
        {
            int newSegmentID;
            using (var command = transaction.Connection.CreateCommand())
            {
                command.Transaction = transaction;
                var fields = CommonDBUtils.GetCSVTableFields(transaction, "ROAD_Segment").Replace("[ID],", "");
                command.CommandText = "INSERT INTO ROAD_Segment (" + fields + ") SELECT " + fields + " FROM ROAD_Segment WHERE ID=@SegmentID; SELECT CAST(SCOPE_IDENTITY() AS INT)";
                command.Parameters.AddWithValue("@SegmentID", segmentID);
                newSegmentID = System.Convert.ToInt32(command.ExecuteScalar());
            }
            DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_Segment SET EMP=@MP, ToDesc=@SplitDescription WHERE ID=@SegmentID",
                "@MP", mp, "@SplitDescription", splitDescription, "@SegmentID", segmentID);
            DALUtils.Inline.ExecuteNonQuery(transaction, "UPDATE ROAD_Segment SET BMP=@MP, FromDesc=@SplitDescription WHERE ID=@SegmentID",
                "@MP", mp, "@SplitDescription", splitDescription, "@SegmentID", newSegmentID);
        }
    }
}
