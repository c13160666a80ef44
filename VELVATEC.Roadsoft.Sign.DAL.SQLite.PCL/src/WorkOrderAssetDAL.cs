/*
 * Lists the assets of one support that a work order item can cover, and the ones a given item
 * already covers. The support itself counts as an asset with SignID 0. GetPotentialWorkOrderAssets
 * adds that row labelled 'Support', and GetWorkOrderAssets reads the stored SIGN_WOSuppSign
 * entries.
 */
using System.Data;
using System.Data.Common;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public class WorkOrderAssetDAL : DALBase, IWorkOrderAssetDAL
    {
        public WorkOrderAssetDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        public DataTable GetPotentialWorkOrderAssets(int supportID)
        {
            DataTable data = new DataTable();
            data.Columns.Add("SignID", typeof(int));
            data.Columns.Add("SupportID", typeof(int));
            data.Columns.Add("MUTCD", typeof(string));

            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                // The first half lists the support's signs whose IsDeleted is '0'. The second half
                // adds one row for the support itself with SignID 0 and MUTCD 'Support', and only
                // when the support row exists. UNION drops rows that are duplicated across the two
                // halves.
                cmd.CommandText = @"SELECT SIGN.ID as 'SignID', SIGN.SupportID, SIGN.MUTCD
                                       FROM SIGN
	                                    WHERE SIGN.SupportID=@SupportID AND IsDeleted='0'
                                       UNION
                                       SELECT 0 AS 'SignID', SIGN_Support.ID AS 'SupportID', 'Support' AS 'MUTCD'
                                       FROM SIGN_Support 
	                                    WHERE SIGN_Support.ID=@SupportID";
                cmd.AddParameterWithValue("@SupportID", supportID);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }

        public DataTable GetWorkOrderAssets(int workOrderID, int supportID)
        {
            DataTable data = new DataTable();
            data.Columns.Add("SignID", typeof(int));
            data.Columns.Add("SupportID", typeof(int));
            data.Columns.Add("MUTCD", typeof(string));
            data.Columns.Add("WorkType", typeof(short));

            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                // Filters by both the work order item and the support. The left join keeps entries
                // that match no sign, such as a SignID of 0, and their MUTCD comes back null.
                cmd.CommandText = @"SELECT SIGN_WOSuppSign.SignID, SIGN_WOSuppSign.SupportID, Sign.MUTCD, SIGN_WOSuppSign.WorkType 
	                                    FROM SIGN_WOSuppSign 
		                                    LEFT OUTER JOIN SIGN ON SIGN_WOSuppSign.SignID=SIGN.ID AND SIGN_WOSuppSign.SupportID=SIGN.SupportID
	                                    WHERE SIGN_WOSuppSign.WOItemID=@WorkOrderID AND SIGN_WOSuppSign.SupportID=@SupportID";
                cmd.AddParameterWithValue("@WorkOrderID", workOrderID);
                cmd.AddParameterWithValue("@SupportID", supportID);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }
    }
}
