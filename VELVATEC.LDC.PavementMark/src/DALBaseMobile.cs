/*
 * Base for data-access classes whose table carries IsNew, IsUpdated and IsDeleted flag columns.
 * Subclasses name the table through Table. Each helper splices that name into its SQL and passes
 * the row ID as a parameter.
 */
using DALRINOR.Common.DB.PCL;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.LDC.PavementMark
{
	public abstract class DALBaseMobile : DALBase
	{
		protected abstract string Table { get; }
		


		protected DALBaseMobile(IDBConnectionProvider connectionProvider)
		      : base(connectionProvider)
		{

		}

		protected void SetIsUpdated(int id, bool val = true)
		{
			var UPDATE = "UPDATE " + Table + " SET IsUpdated=@IsUpdated WHERE ID=@ID;";
			Inline.ExecuteNonQuery(ConnectionProvider, UPDATE, "@IsUpdated", val, "@ID", id);
		}

		protected void SetIsDeleted(int id, bool val = true)
		{
			if(val)
			{
				// A row still flagged IsNew is removed outright, so the UPDATE that follows finds
				// nothing for that ID; passing false only clears the flag.
				var DELETE_NEW = "DELETE FROM  " + Table + " WHERE ID=@ID AND IsNew=1 ";
				Inline.ExecuteNonQuery(ConnectionProvider, true, DELETE_NEW, "@ID", id);
			}

			var UPDATE = "UPDATE " + Table + " SET IsDeleted=@IsDeleted WHERE ID=@ID;";
			Inline.ExecuteNonQuery(ConnectionProvider, UPDATE, "@IsDeleted", val, "@ID", id);
		}

		protected void SetIsNew(int id)
		{
			var UPDATE = "UPDATE " + Table + " SET IsNew=@IsNew WHERE ID=@ID;";
			Inline.ExecuteNonQuery(ConnectionProvider, UPDATE, "@IsNew", true, "@ID", id);
		}
	}
}
