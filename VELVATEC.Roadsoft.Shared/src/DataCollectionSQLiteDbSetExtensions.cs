/*
 * Counts the rows flagged IsNew=1 in a DB set's table by appending that filter to the SQLite count
 * statement the language service builds.
 */
using System;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage.SQLite;

namespace VELVATEC.Roadsoft.Shared {
	public static class DataCollectionSQLiteDBSetExtensions {

		public static int CountNew(this IDBSet dbSet) {
			string cmd = SQLiteLanguageService.Current.Count(dbSet.EntityInitializer.Table) + " WHERE IsNew=1";
			// The scalar is read as a long and then cast to int.
			return (int)((DAL)DAL.Inline).GetScalar(dbSet.DBContext.ConnectionProvider, cmd).ToValueOrDefault<long>();
		}
	}
}
