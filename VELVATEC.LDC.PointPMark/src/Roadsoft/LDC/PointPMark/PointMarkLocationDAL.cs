/*
 * Deletes point marks and reads their location data from PMARK_Point, joined with the FW road
 * tables. Delete removes a point mark outright when IsNew=1 and otherwise marks it IsDeleted=1.
 * GetPointMarkLocation returns one point's PRNo, segment, intersection, reference, coordinates and
 * city/township. GetPointMarkLocations lists the IDs and MP values of all point marks with a given
 * PRNo.
 */
namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    using System.Data;
    using System.Data.Common;
    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.Extensions.PCL;
    using VELVATEC.Roadsoft.PointPMark.OM;

    public class PointMarkLocationDAL : DALBase, IPointMarkLocationDAL
    {
        public PointMarkLocationDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int pointMarkID)
        {
            // Only rows with IsNew=1 are physically removed, and the IsNew=0 update below covers
            // the rest, so a row whose IsNew is 0 or 1 is handled by exactly one of the two
            // statements.
            DALUtils.Inline.ExecuteNonQuery(base.ConnectionProvider, true, "DELETE FROM PMARK_Point WHERE ID=@PMarkID AND IsNew=1 ", "@PMarkID", pointMarkID);
            // The custom-fields delete runs only when that table exists. It is keyed by ID alone,
            // so it runs whatever the point's IsNew value is.
            if (VELVATEC.Common.DB.CommonDBUtils.TableExists(base.ConnectionProvider, "dbo.PMARK_PointCustomFields"))
                DALUtils.Inline.ExecuteNonQuery(base.ConnectionProvider, true, "DELETE FROM [dbo.PMARK_PointCustomFields] WHERE ID=@PMarkID ", "@PMarkID", pointMarkID);
            // Rows that are not new are kept but flagged IsDeleted=1.
            DALUtils.Inline.ExecuteNonQuery(base.ConnectionProvider, true, "UPDATE PMARK_Point SET IsDeleted=1 WHERE ID=@PMarkID AND IsNew=0 ", "@PMarkID", pointMarkID);
        }

        public  DataTable GetPointMarkLocation(int pointMarkID)
        {
            // Columns are declared first so the result has these names and types even when the
            // joins return no row.
            var table = new DataTable();
            table.Columns.Add("PRNo", typeof(int));
            table.Columns.Add("FWSegID", typeof(int));
            table.Columns.Add("MP", typeof(decimal));
            table.Columns.Add("UID", typeof(int));
            table.Columns.Add("RefMiles", typeof(decimal));
            table.Columns.Add("PtID", typeof(string));
            table.Columns.Add("IntName", typeof(string));
            table.Columns.Add("PRName", typeof(string));
            table.Columns.Add("MarkType", typeof(int));
            table.Columns.Add("UserReference", typeof(decimal));
            table.Columns.Add("UserRefUnit", typeof(int));
            table.Columns.Add("GPS", typeof(bool));
            table.Columns.Add("Longitude", typeof(double));
            table.Columns.Add("Latitude", typeof(double));
            table.Columns.Add("CityTwp", typeof(string));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The inner joins drop the point entirely when there is no matching
                    // FWIntersection row (matched on both PtID and PRNo), FWPRNames row or
                    // FWSegMst row, which gives an empty table. The left joins leave UID null when
                    // there is no TTK_PMarkP_FEA row, and IFNULL sets CityTwp to 'Other' when the
                    // segment's CityTwpL code has no ownership description.
                    cmd.CommandText =
                        @"SELECT PMARK_Point.PRNo, PMARK_Point.FWSegID, PMARK_Point.MP, s.UID, PMARK_Point.RefMiles, PMARK_Point.PtID, 
                                          FWIntersection.Name as IntName, FWPRNames.Name as PRName, PMARK_Point.MarkType, PMARK_Point.UserReference, 
                                          PMARK_Point.UserRefUnit, PMARK_Point.GPS, PMARK_Point.Longitude, PMARK_Point.Latitude, 
                                          IFNULL(owner.Description,'Other') as CityTwp
                                         FROM PMARK_Point 
		                                    INNER JOIN FWIntersection ON PMARK_Point.PtID=FWIntersection.PtID AND PMARK_Point.PRNo=FWIntersection.PRNo
			                                 LEFT JOIN TTK_PMarkP_FEA s ON PMARK_Point.ID=s.ID
                                          INNER JOIN FWPRNames ON PMARK_Point.PRNo=FWPRNames.PRNo
                                          INNER JOIN FWSegMst ON PMARK_Point.FWSegID = FWSegMst.FWSegID
                                          LEFT JOIN zlkROAD_Ownership owner ON FWSegMst.CityTwpL = owner.Code
	                                    WHERE PMARK_Point.ID=@ID ";
                    cmd.AddParameterWithValue("@ID", pointMarkID);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        table.Load(rdr);
                    }
                }
                connection.Close();
            }
            return table;
        }

        public DataTable GetPointMarkLocations(int prno)
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("MP", typeof(decimal));
            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Rows come back in ascending MP order for the given PRNo.
                    cmd.CommandText = "SELECT ID, MP FROM PMARK_Point WHERE PRNo=@PRNo ORDER BY MP";
                    cmd.AddParameterWithValue("@PRNo", prno);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        table.Load(rdr);
                    }
                }
                connection.Close();
            }
            return table;
        }
    }
}
