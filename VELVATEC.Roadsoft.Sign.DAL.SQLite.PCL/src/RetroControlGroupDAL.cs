using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	/// <summary>
	/// Data access layer for the SIGN_RetroControlGroup table.
	/// </summary>
    public class RetroControlGroupDAL : DALBase, IRetroControlGroupDAL
	{
		/// <summary>
		/// Initializes a new instance of the RetroControlGroupDAL class.
		/// </summary>
        /// <param name="connectionProvider">The connection provider.</param>
        public RetroControlGroupDAL(IDBConnectionProvider connectionProvider)
             : base(connectionProvider)
		{

		}

        #region IRetroControlGroupDAL Members

		/// <summary>
		/// Deletes the specified RetroControlGroup.
		/// </summary>
        /// <param name="retroControlGroupID">The ID of retroControlGroup to delete.</param>
        public void Delete(int retroControlGroupID)
		{
			// This deletes the group without checking SignsAssigned; callers check that first if
			// needed.
			DAL.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [SIGN_RetroControlGroup] WHERE ID=@ID", "@ID", retroControlGroupID);
		}
        
		/// <summary>
		/// Get one RetroControlGroup (specified by the ID) and all of the information about it.
		/// </summary>
        /// <param name="retroControlGroupID">The ID of retroControlGroup to get.</param>
        /// <returns>A DataTable containing the desired retrocontrolgroup.</returns>
        public DataTable GetRetroControlGroup(int retroControlGroupID)
		{
			// The ID column is left out because the caller already has it. An empty table means no
			// group has that ID. Condition is loaded as a byte, so stored values must fit 0 to
			// 255.
			DataTable table = new DataTable();
			table.Columns.Add("Description", typeof(string));
			table.Columns.Add("Condition", typeof(byte));
			table.Columns.Add("Memo", typeof(string));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					comm.CommandText = "SELECT s.Description, s.Condition, s.Memo FROM SIGN_RetroControlGroup s WHERE s.ID=@ID";
					comm.AddParameterWithValue("@ID", retroControlGroupID);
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
		/// Get all of the RetroControlGroups.
		/// </summary>
        /// <returns>A DataTable containing all retrocontrolgroups available.</returns>
        public DataTable GetRetroControlGroups()
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Description", typeof(string));
			table.Columns.Add("Condition", typeof(byte));
			table.Columns.Add("Memo", typeof(string));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					// Sorted by description for display in lists.
					comm.CommandText = "SELECT s.ID, s.Description, s.Condition, s.Memo From SIGN_RetroControlGroup s ORDER BY s.Description ";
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
        /// Determines whether [SIGNS ASSIGNED] [the specified retro control group ID].
        /// </summary>
        /// <param name="retroControlGroupID">The ID of retroControlGroup to check for.</param>
        /// <returns>A nullable int of the signs assigned to this group.</returns>
        public int? SignsAssigned(int retroControlGroupID)
        {
            // Returns the ID of one SIGN_Retro row using this control group, or null if none do.
            // Despite the doc comment, this is not a count. The cast assumes the scalar comes back
            // as an int or null.
            return (int?)DAL.GetScalar( ConnectionProvider, true, "SELECT s.ID FROM SIGN_Retro s WHERE s.ControlGroupID=@ID", "@ID", retroControlGroupID);
        }

		/// <summary>
		/// Saves the specified RetroControlGroup.
		/// </summary>
        /// <param name="retroControlGroup">The retroControlGroup info.</param>
        public void Save(RetroControlGroup retroControlGroup)
		{

			// Parameters are bound by name, so listing Condition before Description does not
			// matter. An unknown ID changes no row and raises no error.
			DAL.ExecuteNonQuery(ConnectionProvider, true,
							   "UPDATE SIGN_RetroControlGroup\r\n" +
							   "            SET [Description] = @Description ,\r\n" +
							   "                [Condition] = @Condition ,\r\n" +
							   "                [Memo] = @Memo\r\n" +
							   "            WHERE [ID] = @ID",
							   "@ID", retroControlGroup.ID,
							   "@Condition", retroControlGroup.Condition,
							   "@Description", retroControlGroup.Description,
							   "@Memo", retroControlGroup.Memo);
		}
        
        #endregion
    }
}
