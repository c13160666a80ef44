using System;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	/// <summary>
	/// Searches the sign library (SIGN_MUTCD) by sign type, functional category and by code or
	/// description text.
	/// </summary>
	public partial class SignLibraryDAL : DALBase, ISignLibraryDAL
	{
		public SignLibraryDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

		/// <summary>
		/// Matches are ordered with the most-used codes first, by the count of SIGN rows with that
		/// MUTCD, and then by code. A limitRecords of zero or less returns every match.
		/// </summary>
		public DataTable GetLibraryItems(string signType, string searchString, int limitRecords, string functionalCategory = "ALL")
		{
			var result = new DataTable();
			result.Columns.Add("Code", typeof(string));
			result.Columns.Add("Description", typeof(string));
			result.Columns.Add("SignType", typeof(byte));
			result.Columns.Add("FuncCat", typeof(byte));
			result.Columns.Add("BackgroundColor", typeof(byte));
			result.Columns.Add("LegendColor", typeof(byte));
			result.Columns.Add("AuxColor1", typeof(byte));
			result.Columns.Add("AuxColor2", typeof(byte));
			result.Columns.Add("BoldSymbol", typeof(bool));
			result.Columns.Add("SheetShape", typeof(byte));
			result.Columns.Add("SignImage", typeof(object));

			//Setup the limit - for performance
			var sLimit = "";
			// The limit is appended to the SQL text and not passed as a parameter. It comes from
			// an int, so only digits can enter the query.
			if (limitRecords > 0)
			{
				sLimit = " LIMIT " + limitRecords.ToSafeString();
			}

			//Setup Search String Parameter to be used in searches
			var leftSearchStr = string.Empty;
			var globalSearchStr = string.Empty;
			// A search of "R1" gives "R1%", which matches codes that start with R1, and "%R1%",
			// which matches descriptions that contain R1. With a null or empty search both stay
			// empty, and the query's "= ''" checks then match every row.
			if (!searchString.IsNullOrEmpty())
			{
				leftSearchStr = searchString + "%";
				globalSearchStr = "%" + searchString + "%";
			}

			using (var con = ConnectionProvider.CreateConnection())
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandType = CommandType.Text;
					// The LIMIT sits inside the subquery, so it caps the number of distinct codes
					// after grouping and ranking. The outer join only adds their columns, and it
					// gives the outer rows no order of its own. Passing "ALL" as signType skips
					// the type filter, and as functionalCategory the category filter.
					cmd.CommandText = "SELECT SIGN_MUTCD.Code, SIGN_MUTCD.Description, SignType, [FuncCat],\r\n	[BackgroundColor], [LegendColor], [AuxColor1], [AuxColor2], [BoldSymbol], [SheetShape], \r\n   CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage\r\nFROM SIGN_MUTCD\r\n   INNER JOIN (SELECT SIGN_MUTCD.Code as i FROM SIGN_MUTCD \r\n	               LEFT JOIN SIGN ON SIGN_MUTCD.Code=SIGN.MUTCD\r\n                  INNER JOIN zlkSIGN_SignType on zlkSIGN_SignType.Code = [SignType]\r\n\t\t\t      WHERE (zlkSIGN_SignType.Description = @SignType OR @SignType = 'ALL')\r\n\t\t\t         AND ([FuncCat] IN (SELECT Code FROM zlkSIGN_FuncCat WHERE Description = @FuncCat) OR @FuncCat = 'ALL')\r\n\t\t\t         AND ((SIGN_MUTCD.Code like @CodeSearch OR @CodeSearch = '') OR (SIGN_MUTCD.Description like @DescSearch OR @DescSearch = ''))\r\n               GROUP BY SIGN_MUTCD.Code\r\n               ORDER BY COUNT(SIGN.MUTCD) DESC, SIGN_MUTCD.Code " + sLimit + ") AS Code ON SIGN_MUTCD.Code=Code.i";

					cmd.AddParameterWithValue("@SignType", signType);
					cmd.AddParameterWithValue("@FuncCat", functionalCategory);
					cmd.AddParameterWithValue("@CodeSearch", leftSearchStr);
					cmd.AddParameterWithValue("@DescSearch", globalSearchStr);

					using (DbDataReader dr = cmd.ExecuteReader())
					{
						result.Load(dr);
					}
				}
				con.Close();
			}

			return result;
		}
	}
}
