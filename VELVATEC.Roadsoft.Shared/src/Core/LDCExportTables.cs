using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The tables of a set of entity sets as they travel from the office database (SQL Server) to a field database
    /// (SQLite): the field tables to create (<see cref="CreateTableScripts"/>), their names (<see cref="TableNames"/>)
    /// and the query whose result sets, one per name and in the same order, fill them (<see cref="GetTablesQuery"/>).
    /// </summary>
    public class LDCExportTables
    {
        private readonly List<IEntityDBInitializer> _Tables;
        private readonly bool _IncludeInExportTable;

        private LDCExportTables(bool includeInExportTable, IEnumerable<IDBSet> dbSets)
        {
            _IncludeInExportTable = includeInExportTable;
            _Tables = dbSets.Select(s => s.EntityInitializer).Where(i => i != null).ToList();
        }

        /// <summary>
        /// The export of the tables of <paramref name="dbSets"/>; with <paramref name="includeInExportTable"/> each
        /// created table is also registered in zlkExportTables, so its new and changed rows go back to the office.
        /// </summary>
        public static LDCExportTables CreateExportTables(bool includeInExportTable, params IDBSet[] dbSets)
        {
            return new LDCExportTables(includeInExportTable, dbSets);
        }

        private static ISQLLanguageService Tsql => SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

        /// <summary>Field table names ([schema.name]) in the order of the result sets of <see cref="GetTablesQuery"/>.</summary>
        public List<string> TableNames => _Tables.Select(t => SQLiteLanguageService.Current.TableKey(t.Table)).ToList();

        /// <summary>One SELECT of every row per table, against the office database.</summary>
        public string GetTablesQuery => string.Join(";\r\n", _Tables.Select(t => "SELECT * FROM " + Tsql.TableKey(t.Table)));

        /// <summary>The SQLite scripts that create the field tables.</summary>
        public List<LDCTable> CreateTableScripts
        {
            get
            {
                var scripts = new List<LDCTable>();
                foreach (var table in _Tables)
                {
                    var initializer = EntityDBInitializer.For(table.Type, SQLiteLanguageService.Current);
                    string name = SQLiteLanguageService.Current.TableKey(table.Table);
                    string script = initializer.CreateSqlScript;
                    if (_IncludeInExportTable)
                        script += ";\r\nINSERT INTO zlkExportTables VALUES (1,'" + name.Trim('[', ']').Replace("'", "''") + "','" + table.Type.Name.Replace("'", "''") + "','')";
                    scripts.Add(new LDCTable(0, DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Unspecified, name, script));
                }
                return scripts;
            }
        }
    }
}
