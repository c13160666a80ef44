/*
 * Holds one process-wide data access layer; assigning an instance also installs the T-SQL and
 * SQLite language services.
 */
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;

namespace VELVATEC.Roadsoft.Shared
{
    public static class DALShared
    {
        private static ISharedOMDataAccessLayer _OMDAL;
        public static ISharedOMDataAccessLayer OMDAL
        {
            get { return _OMDAL; }
            set
            {
                // Reassigning the same instance skips the installs, but while the field is null
                // every assignment, even of null, runs them again.
                if (_OMDAL == null || _OMDAL != value)
                {
                    _OMDAL = value;
                    TsqlLanguageService.Install();
                    SQLiteLanguageService.Install();
                }
            }
        }
    }
}
