using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	/// <summary>
	/// Data access layer for the SIGN_RetroBlanketGroup table.
	/// </summary>
    public class RetroBlanketGroupDAL : DALBase, IRetroBlanketGroupDAL
	{
        public RetroBlanketGroupDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
	    {
		}

        #region IRetroBlanketGroupDAL Members

		/// <summary>
		/// Deletes the specified RetroBlanketGroup.
		/// </summary>
        /// <param name="retroBlanketGroupID">The ID of retroBlanketGroup to delete.</param>
		public void Delete(int retroBlanketGroupID)
		{
			// This deletes the group without checking SignsAssigned; callers check that first if
			// needed.
			DAL.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [SIGN_RetroBlanketGroup] WHERE ID=@ID", "@ID", retroBlanketGroupID);
		}
        
		/// <summary>
		/// Get one RetroBlanketGroup (specified by the ID) and all of the information about it.
		/// </summary>
        /// <param name="retroBlanketGroupID">The ID of retroBlanketGroup to get.</param>
        /// <returns>A DataTable containing the desired retroblanketgroup.</returns>
        public DataTable GetRetroBlanketGroup(int retroBlanketGroupID)
		{
			// The ID column is left out because the caller already has it. An empty table means no
			// group has that ID.
			DataTable table = new DataTable();
			table.Columns.Add("Description", typeof(string));
			table.Columns.Add("ReplacementYear", typeof(short));
			table.Columns.Add("Memo", typeof(string));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					comm.CommandText = "SELECT s.Description, s.ReplacementYear, s.Memo FROM SIGN_RetroBlanketGroup s WHERE s.ID=@ID";
					comm.AddParameterWithValue("@ID", retroBlanketGroupID);
					using (DbDataReader reader = comm.ExecuteReader())
					{
						table.Load(reader);
					}
				}
				conn.Close();
			}

			return table;
		}
        
		/// <summary>
		/// Get all of the RetroBlanketGroups.
		/// </summary>
        /// <returns>A DataTable containing all retroblanketgroups available.</returns>
        public DataTable GetRetroBlanketGroups()
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Description", typeof(string));
			table.Columns.Add("ReplacementYear", typeof(short));
			table.Columns.Add("Memo", typeof(string));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					// Sorted by description for display in lists.
					comm.CommandText = "SELECT s.ID, s.Description, s.ReplacementYear, s.Memo FROM SIGN_RetroBlanketGroup s ORDER BY s.Description";
					using (DbDataReader reader = comm.ExecuteReader())
					{
						table.Load(reader);
					}
				}
				conn.Close();
			}

			return table;
		}

        /// <summary>
        /// Determines whether [SIGNS ASSIGNED] [the specified retro blanket group ID].
        /// </summary>
        /// <param name="retroBlanketGroupID">The ID of the retroblanketgroup to check for.</param>
        public int? SignsAssigned(int retroBlanketGroupID)
        {
            // Returns the ID of any one matching SIGN_Retro row, or null if none match. Treat it
            // as an "is in use" test, not a count. The cast assumes the scalar comes back as an
            // int or null.
            return (int?)DAL.GetScalar( ConnectionProvider, true, "SELECT s.ID FROM SIGN_Retro s WHERE s.BlanketGroupID=@ID", "@ID", retroBlanketGroupID);
        }

		/// <summary>
		/// Saves the specified RetroBlanketGroup.
		/// </summary>
        /// <param name="retroBlanketGroup">The retroBlanketGroup info.</param>
        public void Save(RetroBlanketGroup retroBlanketGroup)
		{

			// The parameters are named, so the order they are passed in does not have to follow
			// the SQL. An unknown ID updates nothing.
			DAL.ExecuteNonQuery(ConnectionProvider, true,
							   "UPDATE SIGN_RetroBlanketGroup\r\n" +
							   "            SET [Description] = @Description ,\r\n" +
							   "                [ReplacementYear] = @ReplacementYear ,\r\n" +
							   "                [Memo] = @Memo\r\n" +
							   "            WHERE [ID] = @ID",
							   "@ID", retroBlanketGroup.ID,
							   "@ReplacementYear", retroBlanketGroup.ReplacementYear,
							   "@Description", retroBlanketGroup.Description,
							   "@Memo", retroBlanketGroup.Memo);
		}
        
        #endregion
    }
}
