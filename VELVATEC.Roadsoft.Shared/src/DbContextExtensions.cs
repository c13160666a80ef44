using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared {
	/// <summary>
	/// Extensions for the DBContext
	/// </summary>
	public static class DBContextExtensions {
		/// <summary>
		/// Copies all the tables from one dbContext to another
		/// </summary>
		/// <param name="copyFrom">The dbContext containing the data to be copied to copyTo</param>
		/// <param name="copyTo">The dbContext to be populated with data from copyFrom</param>
		/// <param name="copyToTransaction">If this extension method is being run from within a sqlite transaction then the transaction may be supplied with this paramater.</param>
		public static void CopyTo(this DBContext copyFrom, DBContext copyTo, SQLiteTransaction copyToTransaction = null) {

			// Each source set is matched to the target set by table name, so the target context
			// must contain a set for every table in the source.
			foreach(IDBSet ldcSource in copyFrom.DBSets) {
				IDBSet ldcTarget = copyTo.GetDBSet(ldcSource.EntityInitializer.Table);
				// The whole source table is loaded into memory before it is inserted.
				var source = ((DAL)DAL.Inline).GetDataTable(copyFrom.ConnectionProvider, ldcSource.SelectString);

				// When a transaction is supplied, inserts join it, and committing or rolling back
				// is left to the caller.
				if(copyToTransaction != null) {
					LDCUtils.InsertDataToDatabase(source, ldcTarget.EntityInitializer.TableKey, copyToTransaction, false, true);
				} else {
					// Without a transaction, each table gets its own connection and transaction,
					// so a failure partway leaves earlier tables already handled.
					using(var cn = new SQLiteConnection(copyTo.ConnectionProvider.ADONETConnectionString)) {
						cn.Open();

						// The transaction is committed here once InsertDataToDatabase has
						// inserted the rows.
						using(var tran = cn.BeginTransaction()) {
							LDCUtils.InsertDataToDatabase(source, ldcTarget.EntityInitializer.TableKey, tran, false, true);
							tran.Commit();
						}
					}
				}
			}
		}

		/// <summary>
		/// modType is not used; the scripts come only from this context's sets and the
		/// includeInExportTable flag.
		/// </summary>
		public static List<LDCTable> CreateTableCreators(this DBContext dbContext, RoadsoftModuleType modType, bool includeInExportTable = false) {
			var mexportTables = LDCExportTables.CreateExportTables(includeInExportTable, dbContext.DBSets.ToArray());
			return mexportTables.CreateTableScripts;
		}
	}
}
