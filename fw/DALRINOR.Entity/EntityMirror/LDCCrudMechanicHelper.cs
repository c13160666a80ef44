using System.Collections.Generic;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage.SQLite
{
    /// <summary>
    /// Makes the tables of entity-mirror sets keep the change flags the data collection exports by: a new row is
    /// IsNew and IsUpdated, a changed row IsUpdated, a deleted row that came from the server is kept as IsDeleted.
    /// Views are not altered; they track the flags only when they show all of them.
    /// </summary>
    public static class LDCCrudMechanicHelper
    {
        private static readonly string[] _Flags = { "IsNew", "IsUpdated", "IsDeleted", "IsAdjusted" };

        public static void InitializeLDCCrudMechanics(IEnumerable<IDBSet> dbSets)
        {
            foreach (var set in dbSets)
            {
                if (!(set.EntityInitializer is EntityDBInitializer initializer) || initializer is LookupInitializer || initializer.KeyPair.Key == null)
                    continue;
                var provider = set.ConnectionProvider;
                var language = initializer.LanguageService;
                if (!DBContextManager.TableExists(provider, language, initializer.Table))
                    continue;
                var existing = DBContextManager.ColumnNames(provider, language, initializer.Table);
                if (DBContextManager.IsView(provider, language, initializer.Table))
                {
                    initializer.SetTracksDataCollectChanges(provider, _Flags.All(existing.Contains));
                    continue;
                }
                foreach (var flag in _Flags.Where(f => !existing.Contains(f)))
                {
                    DALUtils.Inline.ExecuteNonQuery(provider, "ALTER TABLE " + initializer.TableKey + " ADD "
                        + language.CreateColumnDefinition(new ColumnAttribute(flag, SqlDbType.Bit), "0"));
                }
                initializer.SetTracksDataCollectChanges(provider, true);
            }
        }
    }
}
