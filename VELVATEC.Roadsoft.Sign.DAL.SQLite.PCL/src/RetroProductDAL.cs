/*
 * Loads sheeting products into DataTables that have a fixed column schema, and writes edits back
 * with one UPDATE. GetRetroProduct and GetRetroProducts each take a new connection from the shared
 * ConnectionProvider, run one SELECT, load the reader into a table built beforehand and close the
 * connection. Save passes its SQL and name/value parameter pairs to DALUtils. No state is kept
 * between calls, so the methods can be called in any order.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Reads and updates retroreflective sheeting products in SIGN_RetroProduct.
    /// </summary>
    public class RetroProductDAL : DALBase, IRetroProductDAL
    {
        public RetroProductDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Returns at most the product with this ID; an unknown ID gives an empty table with the
        /// declared columns.
        /// </summary>
        public DataTable GetRetroProduct(short retroProductID)
        {
            // The column types are fixed before Load, and Load matches the reader's columns to
            // them by name. An empty result still carries this schema.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(short));
            dt.Columns.Add("RetroType", typeof(short));
            dt.Columns.Add("Manufacturer", typeof(string));
            dt.Columns.Add("BrandName", typeof(string));
            dt.Columns.Add("SeriesNumber", typeof(string));
            dt.Columns.Add("Warranty", typeof(short));
            dt.Columns.Add("CurrentLotNumber", typeof(string));
            dt.Columns.Add("Memo", typeof(string));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT s.ID, s.RetroType, s.Manufacturer, s.BrandName, s.SeriesNumber, s.Warranty, s.CurrentLotNumber, s.Memo 
	                                    FROM SIGN_RetroProduct s
                                       WHERE s.ID=@ID";
                    // The ID is bound as a short, which matches the type of the ID column declared
                    // above.
                    cmd.AddParameterWithValue("@ID", retroProductID);
                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        dt.Load(dr);
                    }
                }
                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Lists all products sorted by manufacturer, brand and series for display in that order.
        /// </summary>
        public DataTable GetRetroProducts()
        {
            // This schema is the same as the one in GetRetroProduct, so rows from either method
            // can be handled the same way. When a column is added, both lists and both SELECTs
            // have to change together.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(short));
            dt.Columns.Add("RetroType", typeof(short));
            dt.Columns.Add("Manufacturer", typeof(string));
            dt.Columns.Add("BrandName", typeof(string));
            dt.Columns.Add("SeriesNumber", typeof(string));
            dt.Columns.Add("Warranty", typeof(short));
            dt.Columns.Add("CurrentLotNumber", typeof(string));
            dt.Columns.Add("Memo", typeof(string));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The INNER JOIN to SIGN_RetroType returns none of that table's columns. It
                    // still drops any product whose RetroType has no matching row there, so such a
                    // product is missing from this list even though GetRetroProduct returns it by
                    // ID.
                    cmd.CommandText = @"SELECT s.ID, s.RetroType, s.Manufacturer, s.BrandName, s.SeriesNumber, s.Warranty, s.CurrentLotNumber, s.Memo
                                       FROM SIGN_RetroProduct s INNER JOIN SIGN_RetroType t ON t.ID=s.RetroType
                                       ORDER BY s.Manufacturer, s.BrandName, s.SeriesNumber ";
                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        dt.Load(dr);
                    }
                }
                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Overwrites every listed column for the row with this ID, unlike the measurement save, so
        /// null properties clear the stored values.
        /// </summary>
        public void Save(RetroProduct retroProduct)
        {
            // The WHERE clause matches only on ID, so an ID with no stored row changes nothing.
            // RetroType is written from the nested object's ID, so that object has to be set
            // before Save is called.
            DALRINOR.Common.DB.PCL.DALUtils.DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
            @"UPDATE SIGN_RetroProduct
              SET [BrandName] = @BrandName ,
                  [CurrentLotNumber] = @CurrentLotNumber ,
                  [Manufacturer] = @Manufacturer ,
                  [Memo] = @Memo ,
                  [RetroType] = @RetroType ,
                  [SeriesNumber] = @SeriesNumber ,
			         [Warranty] = @Warranty
              WHERE [ID] = @ID",
                "@ID", retroProduct.ID,
                "@BrandName", retroProduct.BrandName,
                "@CurrentLotNumber", retroProduct.CurrentLotNumber,
                "@Manufacturer", retroProduct.Manufacturer,
                "@Memo", retroProduct.Memo,
                "@RetroType", retroProduct.RetroType.ID,
                "@SeriesNumber", retroProduct.SeriesNumber,
                "@Warranty", retroProduct.Warranty);
        }
    }
}
