using System.Data;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	public partial class SignLibraryDAL
	{
		/// <summary>
		/// The library codes that have an image, in code order, with the columns of GetLibraryItems.
		/// </summary>
		public DataTable GetLibraryImageItems()
		{
			// Columns and types are fixed here to match GetLibraryItems; Load then fills them by
			// column name.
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
			result.Columns.Add("SignImage", typeof(byte[]));

			using (var con = ConnectionProvider.CreateConnection())
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandType = CommandType.Text;
					// Codes without an image are left out, so the table can come back with no
					// rows.
					cmd.CommandText = @"SELECT Code, Description, SignType, FuncCat, BackgroundColor, LegendColor, AuxColor1, AuxColor2, BoldSymbol, SheetShape, SignImage
					                    FROM SIGN_MUTCD
					                    WHERE SignImage IS NOT NULL
					                    ORDER BY Code";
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
