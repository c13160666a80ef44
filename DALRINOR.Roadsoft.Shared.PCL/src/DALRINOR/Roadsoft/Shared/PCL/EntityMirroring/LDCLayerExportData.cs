using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The SQL that moves an entity-mirror layer between the office database (SQL Server) and a
    /// field database (SQLite). Export: GetTablesQuery returns one result set per name in
    /// TableNames, in that order, to be written to the field table of that name; GetShapesQuery
    /// returns the layer's map features. Import: the field table comes back as a temp table
    /// (#LDC_schema.name); PreImportQuery updates the rows the office already has, ImportQuery
    /// inserts the others with their field IDs.
    /// </summary>
    public class LDCLayerExportData<T> where T : class, IMirrorableShapeEntity, new()
    {
        private readonly RoadsoftShapeDBSet<T> _ShapeDBSet;
        private Dictionary<string, string> _Selects;
        private List<string> _TableNames;

        public LDCLayerExportData(RoadsoftShapeDBSet<T> shapeDBSet)
        {
            _ShapeDBSet = shapeDBSet;
        }

        private static ISQLLanguageService Tsql => SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

        /// <summary>
        /// The selects of the layer's tables and of those carried along with it, keyed by field
        /// table name.
        /// </summary>
        private Dictionary<string, string> Selects => _Selects ?? (_Selects = _ShapeDBSet.BuildEntityMirrorExportTableList()
            .ToDictionary(kvp => FieldTableName(kvp.Key), kvp => kvp.Value));

        /// <summary>
        /// The field tables the export fills. The list may be added to; an added table is exported
        /// whole.
        /// </summary>
        public List<string> TableNames => _TableNames ?? (_TableNames = Selects.Keys.ToList());

        public string GetTablesQuery => string.Join(";\r\n", TableNames.Select(name => Selects.TryGetValue(name, out var select) ? select : "SELECT * FROM " + ServerTableName(name)));

        public string GetShapesQuery
        {
            get
            {
                var table = _ShapeDBSet.EntityInitializer.Table;
                var featureTable = "RSUser.[" + _ShapeDBSet.ShapeLayer.LayerDefaults.ShapeTable.Replace("]", "]]") + "_FEA]";
                return "SELECT fea.* FROM " + featureTable + " fea INNER JOIN " + Tsql.TableKey(table) + " e ON e.[ID]=fea.[ID]";
            }
        }

        public string PreImportQuery
        {
            get
            {
                var columns = StoredColumns().Where(c => c != KeyColumn).ToList();
                if (columns.Count == 0)
                {
                    return "SELECT 0";
                }
                return "UPDATE t SET " + string.Join(", ", columns.Select(c => "t.[" + c + "]=s.[" + c + "]"))
                       + " FROM " + TargetTable + " t INNER JOIN " + _ShapeDBSet.LDCTempTableName + " s ON t.[" + KeyColumn + "]=s.[" + KeyColumn + "]";
            }
        }

        public string ImportQuery
        {
            get
            {
                var columnList = string.Join(", ", StoredColumns().Select(c => "[" + c + "]"));
                return "SET IDENTITY_INSERT " + TargetTable + " ON;\r\n"
                       + "INSERT INTO " + TargetTable + " (" + columnList + ") SELECT " + columnList + " FROM " + _ShapeDBSet.LDCTempTableName
                       + " s WHERE NOT EXISTS (SELECT 1 FROM " + TargetTable + " t WHERE t.[" + KeyColumn + "]=s.[" + KeyColumn + "]);\r\n"
                       + "SET IDENTITY_INSERT " + TargetTable + " OFF";
            }
        }

        private string TargetTable => Tsql.TableKey(_ShapeDBSet.EntityInitializer.Table);

        private string KeyColumn => _ShapeDBSet.EntityInitializer.KeyPair.Value.Name;

        private IEnumerable<string> StoredColumns()
        {
            var initializer = _ShapeDBSet.EntityInitializer;
            return initializer.ColumnAttributes.Values.Select(c => c.Name)
                .Concat(initializer.RelationshipResolvers.OfType<RelationshipResolver>().Where(r => r.HostColumn != null).Select(r => r.HostColumn.Name))
                .Distinct();
        }

        /// <summary>
        /// [schema].[name] on the server is [schema.name] in a field database.
        /// </summary>
        private static string FieldTableName(string serverTableKey)
        {
            return "[" + serverTableKey.Replace("[", string.Empty).Replace("]", string.Empty) + "]";
        }

        private static string ServerTableName(string fieldTableName)
        {
            var parts = fieldTableName.Trim('[', ']').Split(new[] { '.' }, 2);
            return parts.Length == 2 ? "[" + parts[0] + "].[" + parts[1] + "]" : "[" + parts[0] + "]";
        }
    }
}
