/*
 * Reads one surface type's description, abbreviation, user code and Paser value from the
 * zlkROAD_SurfaceType lookup table into a DataTable. Each call opens its own connection and
 * disposes it before returning.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class SurfaceTypeDAL : DALRINOR.Common.DB.PCL.DALBase
    {
        #region Constructor

        public SurfaceTypeDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion

        #region Methods

        public DataTable GetSurfaceType(int surfaceTypeID)
        {
            // The columns are declared before loading, so the caller gets this four-column schema
            // even when no row matches and the table is empty.
            DataTable dt = new DataTable();
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("Abbreviation", typeof(string));
            dt.Columns.Add("UserCode", typeof(int));
            dt.Columns.Add("Paser", typeof(byte));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();

                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT Description, Abbreviation, UserCode, Paser
                                       FROM zlkROAD_SurfaceType
	                                    WHERE Code=@SurfaceTypeID";
                    // The ID is bound as a parameter and compared with the Code column, not an ID
                    // column; every row whose Code equals it is loaded.
                    cmd.AddParameterWithValue("@SurfaceTypeID", surfaceTypeID);

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }

                // Closing is repeated by the enclosing using block's dispose, so the connection is
                // released even if the query throws before this line.
                connection.Close();
            }

            return dt;
        }

        #endregion
    }
}
