/*
 * Reads sign code (MUTCD) rows and sign type lookup rows from the database into DataTables. Each
 * method first declares the table's columns. It then opens its own connection from the inherited
 * ConnectionProvider, runs one text query and loads the reader into the prepared table. Callers
 * therefore get the same column names and types even when no rows match. The methods share no
 * state beyond the provider, so they can be called in any order.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	/// <summary>
	/// Data access layer for the MUTCD (SIGN_MUTCD and zlkSIGN_SignType tables).
	/// </summary>
	public class MUTCDDAL : DALBase, IMUTCDDAL
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MUTCDDAL"/> class.
		/// </summary>
        /// <param name="connectionProvider">The connection provider.</param>
        public MUTCDDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
		{
		}

		/// <summary>
		/// Gets a data table containing the MUTCD information.
		/// </summary>
		/// <param name="code">a specified mutcd code.</param>
		/// <returns>a data table containing the MUTCD data.</returns>
		public DataTable GetMUTCD(string code)
		{
			// The declared columns fix the names and .NET types that callers read back, for
			// example SignType as byte. Load fills them by matching the query's column names, so
			// an empty result still has all twelve columns.
			DataTable mutcdTable = new DataTable();
			mutcdTable.Columns.Add("Code", typeof(string));
			mutcdTable.Columns.Add("Description", typeof(string));
			mutcdTable.Columns.Add("SignPic", typeof(string));
			mutcdTable.Columns.Add("SignType", typeof(byte));
			mutcdTable.Columns.Add("FuncCat", typeof(byte));
			// SignImage is typed object, so whatever the image column yields, including DBNull,
			// can be stored without conversion.
			mutcdTable.Columns.Add("SignImage", typeof(object));
			mutcdTable.Columns.Add("BackgroundColor", typeof(byte));
			mutcdTable.Columns.Add("LegendColor", typeof(byte));
			mutcdTable.Columns.Add("AuxColor1", typeof(byte));
			mutcdTable.Columns.Add("AuxColor2", typeof(byte));
			mutcdTable.Columns.Add("BoldSymbol", typeof(bool));
			mutcdTable.Columns.Add("SheetShape", typeof(byte));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
                    // Casting NULL still gives NULL, so the CASE returns either the stored image
                    // or NULL. The AS SignImage alias keeps the result landing in the declared
                    // SignImage column.
                    comm.CommandText = "SELECT Code, Description, SignPic, SignType, FuncCat, \r\n" +
                                    "     CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage, BackgroundColor, LegendColor, \r\n" +
                                    "     AuxColor1, AuxColor2, BoldSymbol, SheetShape\r\n" +
                                    "  FROM SIGN_MUTCD\r\n" +
                                    "  WHERE Code Like @mutcd";
					// The code is matched with LIKE, so a caller may pass % or _ wildcards; for
					// example "R1-%" returns every code beginning with R1-. A code that itself
					// contains _ also matches any single character in that position.
					comm.AddParameterWithValue("@mutcd", code);
					using (DbDataReader reader = comm.ExecuteReader())
					{
						mutcdTable.Load(reader);
					}
				}
				conn.Close();
			}

			return mutcdTable;
		}

		/// <summary>
		/// Gets a data table containing all of the MUTCD codes of the specified type.
		/// </summary>
		/// <param name="signType">a sign type.</param>
		/// <returns>a data table containing all of the MUTCD data.</returns>
		public DataTable GetMUTCDs(byte signType)
		{
			DataTable mutcdTable = new DataTable();
			mutcdTable.Columns.Add("Code", typeof(string));
			mutcdTable.Columns.Add("Description", typeof(string));
			mutcdTable.Columns.Add("SignPic", typeof(string));
			mutcdTable.Columns.Add("SignType", typeof(byte));
			mutcdTable.Columns.Add("FuncCat", typeof(byte));
			mutcdTable.Columns.Add("SignImage", typeof(object));
			mutcdTable.Columns.Add("BackgroundColor", typeof(byte));
			mutcdTable.Columns.Add("LegendColor", typeof(byte));
			mutcdTable.Columns.Add("AuxColor1", typeof(byte));
			mutcdTable.Columns.Add("AuxColor2", typeof(byte));
			mutcdTable.Columns.Add("BoldSymbol", typeof(bool));
			mutcdTable.Columns.Add("SheetShape", typeof(byte));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
                    comm.CommandText = "SELECT Code, Description, SignPic, SignType, FuncCat, \r\n" +
                                    "     CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage, BackgroundColor, LegendColor, \r\n" +
                                    "     AuxColor1, AuxColor2, BoldSymbol, SheetShape\r\n" +
                                    "  FROM SIGN_MUTCD\r\n" +
                                    "  WHERE SignType = @type";
					// Unlike GetMUTCD, this is an exact match on the numeric sign type. It returns
					// every code of that type, or an empty table with the full schema.
					comm.AddParameterWithValue("@type", signType);
					using (DbDataReader reader = comm.ExecuteReader())
					{
						mutcdTable.Load(reader);
					}
				}
				conn.Close();
			}

			return mutcdTable;
		}

		/// <summary>
		/// Gets the sign type codes from the database.
		/// </summary>
		/// <returns>a data table containing the sign types.</returns>
		public DataTable GetSignTypes()
		{
            DataTable signTable = new DataTable();
            signTable.Columns.Add("Value", typeof(byte));
            signTable.Columns.Add("ValueDescription", typeof(string));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
                    // Code and Description are renamed to Value and ValueDescription so that Load
                    // places them in the two declared columns. There is no ORDER BY, so row order
                    // is whatever the database returns.
                    comm.CommandText = "SELECT lkp.Code AS Value, lkp.Description AS ValueDescription \r\n" +
                                       "                       FROM zlkSIGN_SignType AS lkp";
					using (DbDataReader reader = comm.ExecuteReader())
					{
						signTable.Load(reader);
					}
				}
				conn.Close();
			}

			return signTable;
		}
    }
}
