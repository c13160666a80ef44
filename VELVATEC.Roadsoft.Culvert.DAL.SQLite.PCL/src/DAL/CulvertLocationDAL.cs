/*
 * Looks up culvert location records in the Culvert table and removes them. Delete runs a series of
 * separate statements that either drop or flag a culvert and clear its related custom-field and
 * FS_Features rows. Both read methods filter on IsDeleted=0, so culverts flagged by Delete drop
 * out of their results. Each method gets connections from the provider given to the constructor
 * and keeps no state of its own.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL.DAL
{
    public class CulvertLocationDAL : DALBase, ICulvertLocationDAL
    {
        public CulvertLocationDAL(IDBConnectionProvider connectionProvider) :
            base(connectionProvider)
        {
        }

        /// <summary>
        /// Culverts with IsNew=1 are removed outright, while those with IsNew=0 are only flagged
        /// IsDeleted=1. For a given row, at most one of the first two statements matches.
        /// </summary>
        public void Delete(int culvertID)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM Culvert WHERE ID=@CulvertID AND IsNew=1 ", "@CulvertID", culvertID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE Culvert SET IsDeleted=1 WHERE ID=@CulvertID AND IsNew=0 ", "@CulvertID", culvertID);
            // The custom-fields delete runs only when that table exists, so databases without it
            // skip this step instead of failing on a missing table.
            if (VELVATEC.Common.DB.CommonDBUtils.TableExists(ConnectionProvider, "dbo.CulvertCustomFields"))
                Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM [dbo.CulvertCustomFields] WHERE ID=@CulvertID ", "@CulvertID", culvertID);
            // FS_Features rows for this culvert with Status 1 are deleted, and those with Status 0
            // are set to Status 2. Rows with any other status are left unchanged.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM FS_Features WHERE FeatureID=@FeatureID AND ModuleID = 3 AND Status = 1", "@FeatureID", culvertID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE FS_Features SET Status = 2 WHERE FeatureID=@FeatureID AND ModuleID = 3 AND Status = 0", "@FeatureID", culvertID);
        }

        public DataTable GetCulvertLocation(int culvertID)
        {
            var table = new DataTable();
            table.Columns.Add("PRNo", typeof(int));
            table.Columns.Add("FWSegID", typeof(int));
            table.Columns.Add("MP", typeof(decimal));
            table.Columns.Add("UID", typeof(int));
            table.Columns.Add("RefMiles", typeof(decimal));
            table.Columns.Add("PtID", typeof(string));
            table.Columns.Add("IntName", typeof(string));
            table.Columns.Add("PRName", typeof(string));
            table.Columns.Add("bGPS", typeof(bool));
            table.Columns.Add("Longitude", typeof(double));
            table.Columns.Add("Latitude", typeof(double));
            table.Columns.Add("LongitudeEntrance", typeof(double));
            table.Columns.Add("LatitudeEntrance", typeof(double));
            table.Columns.Add("LongitudeExit", typeof(double));
            table.Columns.Add("LatitudeExit", typeof(double));
            table.Columns.Add("CityTwp", typeof(string));

            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // The inner joins drop the culvert entirely when it has no matching
                    // FWIntersection row (same PtID and PRNo), FWPRNames row or FWSegMst row. The
                    // left joins keep the culvert: UID stays null when TTK_Culvert_FEA has no
                    // match, and CityTwp becomes 'Other' when no ownership description is found.
                    // An unknown or soft-deleted ID yields an empty table that still has the
                    // declared columns.
                    command.CommandText =
@"SELECT Culvert.PRNo, Culvert.FWSegID, Culvert.MP, s.UID, Culvert.RefMiles, Culvert.PtID, 
                                          FWIntersection.Name as [IntName], FWPRNames.Name as PRName, 
                                          Culvert.bGPS, Culvert.Longitude, Culvert.Latitude, Culvert.LongitudeEntrance, Culvert.LatitudeEntrance, Culvert.LongitudeExit, Culvert.LatitudeExit,
                                          IFNULL(zlkROAD_Ownership.Description, 'Other') as CityTwp
	                                    FROM Culvert 
		                                    INNER JOIN FWIntersection ON Culvert.PtID=FWIntersection.PtID AND Culvert.PRNo=FWIntersection.PRNo
                                          INNER JOIN FWPRNames ON Culvert.PRNo=FWPRNames.PRNo
                                          INNER JOIN FWSegMst ON Culvert.FWSegID = FWSegMst.FWSegID
                                          LEFT JOIN TTK_Culvert_FEA s ON Culvert.ID=s.ID
                                          LEFT JOIN zlkROAD_Ownership ON FWSegMst.CityTwpL = zlkROAD_Ownership.Code
	                                    WHERE Culvert.ID=@ID AND IsDeleted=0 ";
                    command.AddParameterWithValue("@ID", culvertID);

                    using (var reader = command.ExecuteReader())
                        table.Load(reader);
                }
                connection.Close();
            }

            return table;
        }

        public DataTable GetCulvertLocations(int prno)
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("MP", typeof(decimal));

            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // Rows come back sorted by MP ascending. Culverts flagged by Delete are
                    // excluded here, and culverts that had IsNew=1 were already removed from the
                    // table.
                    command.CommandText = "SELECT ID, MP FROM Culvert WHERE PRNo=@PRNo AND IsDeleted=0 ORDER BY MP";
                    command.AddParameterWithValue("@PRNo", prno);

                    using (var reader = command.ExecuteReader())
                        table.Load(reader);
                }
                connection.Close();
            }

            return table;
        }
    }
}
