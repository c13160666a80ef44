/*
 * Reads, checks, updates and deletes entries of the sign library table SIGN_MUTCD by code, and
 * reports how many SIGN rows and which supports use a code. Scalar queries and writes go through
 * the Inline helpers. Table-returning reads open their own connection and load a reader into a
 * DataTable whose columns are declared first. Most lookups compare the code with LIKE rather than
 * =, so in SQLite ASCII case is ignored and % or _ in the code act as wildcards; GetSupportIDs
 * matches exactly.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	public class SignLibraryItemDAL : DALBase, ISignLibraryItemDAL
	{
		public SignLibraryItemDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

		/// <summary>
		/// The LEFT JOIN keeps a matching code even when no sign uses it, and COUNT(SIGN.ID) skips
		/// the resulting NULL. An unused code therefore gives 0, and a code on three signs gives 3.
		/// </summary>
		public int CountOfSignsUsingCode(string mutcd)
		{
			var count = (long?)Inline.GetScalar(ConnectionProvider, true,
					@"SELECT COUNT(SIGN.ID) AS 'signCount'
            FROM [SIGN_MUTCD]
               LEFT JOIN [SIGN] ON [SIGN_MUTCD].[Code] = [SIGN].[MUTCD]
            WHERE [SIGN_MUTCD].[Code] Like @MUTCD",
					"@MUTCD", mutcd);

			// A null scalar becomes an empty string, which TryParse rejects, so the result stays
			// 0.
			int result = 0;
			int.TryParse(count.ToString(), out result);
			return result;
		}

		public void Delete(string mutcd)
		{
			Inline.ExecuteNonQuery(ConnectionProvider, true,
				@"DELETE FROM SIGN_MUTCD WHERE SIGN_MUTCD.Code Like @MUTCD ",
				"@MUTCD", mutcd);
		}

		public short GetMaxFunctionalCategory(int supportID)
		{
			return 0;
		}

		/// <summary>
		/// Declaring the columns before Load fixes their names and types, and the reader's values
		/// are placed into them by name. Code itself is not returned, and several rows can come
		/// back if the pattern matches several codes.
		/// </summary>
		public DataTable GetSignLibraryItem(string mutcd)
		{
			var result = new DataTable();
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

			using (var con = ConnectionProvider.CreateConnection())
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = @"SELECT SIGN_MUTCD.Description, SignType, FuncCat, BackgroundColor, LegendColor, AuxColor1, AuxColor2, BoldSymbol, SheetShape, 
                                       CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage
			                              FROM SIGN_MUTCD
                                       WHERE SIGN_MUTCD.Code like @mutcd";
					cmd.AddParameterWithValue("@mutcd", mutcd);

					using (DbDataReader dr = cmd.ExecuteReader())
					{
						result.Load(dr);
					}
				}
				con.Close();
			}

			return result;
		}

		/// <summary>
		/// The inner join with SIGN_Inspection keeps only supports that have at least one
		/// inspection row. DISTINCT collapses repeats from several signs or inspections on one
		/// support, and the IDs come back in ascending order.
		/// </summary>
		public DataTable GetSupportIDs(string mutcd)
		{
			var result = new DataTable();
			result.Columns.Add("SupportID", typeof(int));
			using (var con = ConnectionProvider.CreateConnection())
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = @"SELECT DISTINCT SIGN.SupportID
                                       FROM [SIGN]
                                          INNER JOIN SIGN_Inspection on SIGN_Inspection.SupportID = SIGN.SupportID
                                       WHERE SIGN.MUTCD = @MUTCD
                                       ORDER BY SIGN.SupportID";
					cmd.AddParameterWithValue("@MUTCD", mutcd);

					using (DbDataReader dr = cmd.ExecuteReader())
					{
						result.Load(dr);
					}
				}
				con.Close();
			}

			return result;
		}

		/// <summary>
		/// COUNT always yields one row, so the scalar is unboxed straight to long, and any count
		/// above 0 means the code exists.
		/// </summary>
		public bool MutcdExists(string mutcd)
		{
			var count = (long)Inline.GetScalar(ConnectionProvider, true,
					@"SELECT COUNT([SIGN_MUTCD].[Code]) AS 'mutcdExistsCount'
            FROM [SIGN_MUTCD]
            WHERE [SIGN_MUTCD].[Code] Like @MUTCD",
					"@MUTCD", mutcd);

			return count > 0;
		}

		/// <summary>
		/// Each field is wrapped in COALESCE, so a parameter that reaches SQL as NULL keeps the
		/// stored value and only supplied fields overwrite. IsUpdated is set to 1 in every case.
		/// </summary>
		public void Save(SignLibraryItem signLibraryItem, byte[] imageBytes)
		{
			Inline.ExecuteNonQuery(ConnectionProvider, true,
			@"UPDATE SIGN_MUTCD
		      SET [Description] = COALESCE(@Descr, [Description]),
			       [SignType] = COALESCE(@SignType, [SignType]),
			       [FuncCat] = COALESCE(@FuncCat, [FuncCat]),
			       [BackgroundColor] = COALESCE(@BackColor, [BackgroundColor]),
			       [LegendColor] = COALESCE(@LegColor, [LegendColor]),
			       [AuxColor1] = COALESCE(@AuxColor1, [AuxColor1]),
			       [AuxColor2] = COALESCE(@AuxColor2, [AuxColor2]),
			       [BoldSymbol] = COALESCE(@BoldSymbol, [BoldSymbol]),
			       [SheetShape] = COALESCE(@SheetShape, [SheetShape]),
                [IsUpdated] = 1
	         WHERE [Code] Like @MUTCD;",
			"@MUTCD", signLibraryItem.MUTCDCode,
			"@Descr", signLibraryItem.MUTCDDescription,
			"@SignType", signLibraryItem.Type,
			"@FuncCat", signLibraryItem.FunctionalCategory,
			"@BackColor", signLibraryItem.BackgroundColor,
			"@LegColor", signLibraryItem.LegendColor,
			"@AuxColor1", signLibraryItem.AuxColor1,
			"@AuxColor2", signLibraryItem.AuxColor2,
			"@BoldSymbol", signLibraryItem.BoldSymbol,
			"@SheetShape", signLibraryItem.SheetShape);

			// The image is written by a separate UPDATE that runs only when bytes are given, so
			// passing null keeps the current image instead of clearing it.
			if (imageBytes != null)
			{
				Inline.ExecuteNonQuery(ConnectionProvider, true,
					@"UPDATE SIGN_MUTCD
		               SET [SignImage] = @SignImage
	                  WHERE [Code] Like @MUTCD;",
					"@MUTCD", signLibraryItem.MUTCDCode,
					"@SignImage", imageBytes);
			}
		}

		public void UpdateNightPriority(string mutcd)
		{
		}

		public void UpdateSignPriority(string mutcd)
		{
		}

		public void UpdateSupportPriority(int supportID, short maxFunctionalCategory)
		{
		}
	}
}
