/*
 * Deletes driveways and reads their location data from the Driveway table. Delete physically
 * removes a row only when it is flagged IsNew=1, removes its custom-field rows if that table
 * exists, and otherwise marks the row IsDeleted=1. Both read methods filter out rows marked
 * IsDeleted, so soft-deleted driveways stop appearing. Each method opens and disposes its own
 * connection through the provider from DALBase.
 */
using System;
using System.Data;
using System.Data.Common;

using VELVATEC.Roadsoft.Driveway.OM;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public class DrivewayLocationDAL : DALBase, IDrivewayLocationDAL
    { 
        public DrivewayLocationDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// The two Driveway statements use opposite IsNew conditions, so a given row is hit by at
        /// most one of them. For example, a row with IsNew=1 is removed, and a row with IsNew=0
        /// stays with IsDeleted=1. A NULL IsNew matches neither condition in SQL. The three
        /// statements run as separate calls.
        /// </summary>
        public void Delete(int drivewayID)
        {
            DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider,
                true,
                "DELETE FROM Driveway WHERE ID=@DrivewayID AND IsNew=1 ", new object[] { "@DrivewayID", drivewayID });

            // Custom-field rows for the ID are removed whether the driveway was new or existing.
            // When the table is absent, the statement is skipped rather than failing.
            if (CommonDBUtils.TableExists(this.ConnectionProvider, "dbo.DrivewayCustomFields"))
                DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider,
                    true,
                    "DELETE FROM [dbo.DrivewayCustomFields] WHERE ID=@DrivewayID ", new object[] { "@DrivewayID", drivewayID });

            DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider,
                true,
                "UPDATE Driveway SET IsDeleted=1 WHERE ID=@DrivewayID AND IsNew=0 ", new object[] { "@DrivewayID", drivewayID });
        }


        /// <summary>
        /// All three joins are inner joins. A driveway with no matching FWIntersection row on both
        /// PtID and PRNo, no TTK_Driveway_FEA row, or no FWPRNames row therefore comes back as an
        /// empty table, just like an unknown ID.
        /// </summary>
        public DataTable GetDrivewayLocation(int drivewayID)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("PRNo", typeof(System.Int32));
            dt.Columns.Add("FWSegID", typeof(System.Int32));
            dt.Columns.Add("MP", typeof(System.Decimal));
            dt.Columns.Add("UID", typeof(System.Int32));
            dt.Columns.Add("RefMiles", typeof(System.Decimal));
            dt.Columns.Add("PtID", typeof(System.String));
            dt.Columns.Add("IntName", typeof(System.String));
            dt.Columns.Add("PRName", typeof(System.String));
            // The SQL aliases Long and Lat to Longitude and Latitude, and the two Name columns to
            // IntName and PRName, so the loaded values land in these declared columns.
            dt.Columns.Add("bGPS", typeof(System.Boolean));
            dt.Columns.Add("Longitude", typeof(System.Double));
            dt.Columns.Add("Latitude", typeof(System.Double));
            dt.Columns.Add("RSside", typeof(System.Int16));
            dt.Columns.Add("Address", typeof(int));

            using (DbConnection conn = this.ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand sqlCmd = conn.CreateCommand())
                {
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = @"SELECT Driveway.PRNo, Driveway.FWSegID, Driveway.MP, s.UID, Driveway.RefMiles, Driveway.PtID, 
                                          FWIntersection.Name as [IntName], FWPRNames.Name as PRName, 
                                          Driveway.bGPS, Driveway.Long as Longitude, Driveway.Lat as Latitude, Driveway.RSside,
                                          Driveway.sDesc, Driveway.Address
	                                    FROM Driveway 
		                                    INNER JOIN FWIntersection ON Driveway.PtID=FWIntersection.PtID AND Driveway.PRNo=FWIntersection.PRNo
			                                 INNER JOIN TTK_Driveway_FEA s ON Driveway.ID=s.ID
                                          INNER JOIN FWPRNames ON Driveway.PRNo=FWPRNames.PRNo
	                                    WHERE Driveway.ID=@ID AND IsDeleted=0 ";

                    sqlCmd.AddParameterWithValue("@ID", drivewayID);

                    using (DbDataReader reader = sqlCmd.ExecuteReader()) { dt.Load(reader); }
                }

                conn.Close();
            }

            return dt;
        }


        /// <summary>
        /// Rows come back in ascending MP order. For example, driveways at MP 1.2 and 0.4 on the
        /// same PR load as 0.4, then 1.2. A PR with no driveways that are not deleted yields an
        /// empty table with ID and MP columns.
        /// </summary>
        public DataTable GetDrivewayLocationsOnPr(int prno)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("MP", typeof(decimal));

            using (DbConnection conn = this.ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand sqlCmd = conn.CreateCommand())
                {
                    sqlCmd.CommandType = CommandType.Text;
                    sqlCmd.CommandText = "SELECT ID, MP, RSside FROM Driveway WHERE PRNo=@PRNo AND IsDeleted=0 ORDER BY MP";

                    sqlCmd.AddParameterWithValue("@PRNo", prno);

                    using (DbDataReader reader = sqlCmd.ExecuteReader()) { dt.Load(reader); }
                }

                conn.Close();
            }

            return dt;
        }
    }
}
