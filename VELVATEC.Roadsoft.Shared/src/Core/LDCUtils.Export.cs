using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The export steps the populate methods share: map layers copied from the office database into the field
    /// database, and the insert used by the framework load.
    /// </summary>
    public static partial class LDCUtils
    {
        private static Regex _InsertCommandRegEx;

        /// <summary>The map projection of the framework last exported (FW_VersionInfo.Projection of the office database).</summary>
        public static string MapProjection { get; private set; }

        /// <summary>
        /// <see cref="InsertDataToDatabase(DataTable, string, SQLiteTransaction)"/> that writes a failure to the trace log
        /// (when <paramref name="logException"/> is set) before passing it on.
        /// </summary>
        public static void InsertDataToDatabase(DataTable dataTable, string tableName, SQLiteTransaction transaction, bool logException)
        {
            try
            {
                InsertDataToDatabase(dataTable, tableName, transaction, false, false);
            }
            catch (Exception ex)
            {
                if (logException)
                    Trace.WriteLine(ex.ToString(), typeof(LDCUtils).Name);
                throw;
            }
        }

        /// <summary>
        /// Copies the map features that <paramref name="query"/> (a stored procedure name or an SQL text) returns from the
        /// office layer <paramref name="layerName"/> into the layer of that name in the field database. Each returned row
        /// names a feature by its UID and carries the attribute values the field layer keeps (the columns the office layer
        /// has as fields). <paramref name="isFiltered"/> and <paramref name="county"/> go to the query as @isFiltered and
        /// @county; run it on <paramref name="sqlConnection"/> when the query reads the session's #Filter table.
        /// A module layer (<paramref name="isModuleLayer"/>) already in the field database is added to; any other is
        /// created anew. False when the office layer cannot be opened.
        /// </summary>
        private static bool CreateShapes(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, string fwProjection, string query,
            string layerName, TGIS_ShapeType shapeType, bool forCloud = false, bool isFiltered = false, SqlConnection sqlConnection = null,
            int? county = null, bool isModuleLayer = false)
        {
            if (!SqlMapLayer.CanOpenLayer(rsConnectionInfo, layerName, out string failure))
            {
                Trace.WriteLine("CreateShapes: " + layerName + ": " + failure, typeof(LDCUtils).Name);
                return false;
            }

            using (DataTable features = ReadFeatures(rsConnectionInfo, sqlConnection, query, isFiltered, county))
            using (SqlMapLayer source = SqlMapLayer.Load(rsConnectionInfo, layerName))
            {
                var sourceLayer = (TGIS_LayerVector)source.TGISLayer;
                var shapes = features.Rows.Cast<DataRow>()
                    .Select(row => new { Row = row, Shape = sourceLayer.GetShape(System.Convert.ToInt32(row["UID"])) })
                    .Where(s => s.Shape != null)
                    .ToList();
                var fields = sourceLayer.Fields.Where(f => !f.Deleted && features.Columns.Contains(f.Name)).ToList();

                bool exists = SqlMapLayer.LayerExists(liteConnectionInfo, layerName);
                if (!(isModuleLayer && exists))
                {
                    if (exists)
                        SqlMapLayer.DeleteDBLayer(liteConnectionInfo, layerName);
                    TGIS_Extent extent = shapes.Count == 0 ? sourceLayer.Extent : shapes.Select(s => s.Shape.Extent).Aggregate(TGIS_Utils.GisMaxExtent);
                    if (Extent.Create(extent).IsEmptyExtent)
                        return true;
                    SqlMapLayer.CreateDBLayer(liteConnectionInfo, layerName, shapeType, extent, fields).Dispose();
                }

                using (SqlMapLayer target = SqlMapLayer.Load(liteConnectionInfo, layerName))
                {
                    var targetLayer = (TGIS_LayerVector)target.TGISLayer;
                    foreach (var feature in shapes)
                    {
                        TGIS_Shape added = targetLayer.AddShape(feature.Shape, false);
                        foreach (TGIS_FieldInfo field in fields)
                            added.SetField(field.Name, feature.Row[field.Name] is DBNull ? null : feature.Row[field.Name]);
                    }
                    targetLayer.SaveAll();
                }
            }
            return true;
        }

        private const string LayerDefaultsColumns = "ID, Name, DescriptiveName, ShapeTable, LegacyName, ShapeType, Color, Pattern, Style, Width, OutlineColor, OutlinePattern, "
            + "OutlineStyle, OutlineWidth, Transparency, LabelField, SortOrder, Hidden, Jurisdiction, LegacyShapeType, IsEntityMirrorModule, DefaultViewMember";

        /// <summary>
        /// Copies the office database's layer defaults into [dbo.zlkMAP_LayerDefaults] of the field database: the layers
        /// no module owns (framework, cities, townships ...) and those of <paramref name="modulesPopulated"/>, with
        /// those modules' rows of [dbo.zlk_Modules]. Layers of modules without data stay out.
        /// </summary>
        public static void PopulateLayerDefaults(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, List<RoadsoftModuleType> modulesPopulated)
        {
            var moduleIDs = new HashSet<int>(modulesPopulated.Select(m => (int)m.ID));
            using (DataTable modules = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(rsConnectionInfo, "SELECT ID, Name, DescriptiveName, LegacyName, LayerID, UserIcon FROM dbo.zlk_Modules"))
            using (DataTable layers = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(rsConnectionInfo, "SELECT " + LayerDefaultsColumns + " FROM dbo.zlkMAP_LayerDefaults"))
            {
                var moduleLayers = modules.Rows.Cast<DataRow>().Where(r => !(r["LayerID"] is DBNull)).ToLookup(r => System.Convert.ToInt32(r["LayerID"]), r => System.Convert.ToInt32(r["ID"]));
                foreach (DataRow module in modules.Rows.Cast<DataRow>().Where(r => !moduleIDs.Contains(System.Convert.ToInt32(r["ID"]))).ToList())
                    modules.Rows.Remove(module);
                foreach (DataRow layer in layers.Rows.Cast<DataRow>().ToList())
                {
                    var owners = moduleLayers[System.Convert.ToInt32(layer["ID"])].ToList();
                    if (owners.Count > 0 && !owners.Any(moduleIDs.Contains))
                        layers.Rows.Remove(layer);
                }

                using (var connection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        InsertDataToDatabase(layers, "[dbo.zlkMAP_LayerDefaults]", transaction);
                        InsertDataToDatabase(modules, "[dbo.zlk_Modules]", transaction);
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the office file store's documents and photos that are linked to features (FS_FileStore, FS_Features)
        /// into the field database, and each file as &lt;hash&gt;.FSF into the LDCFiles folder beside the database
        /// <paramref name="storagePathWithFilename"/> (its path without extension), where the LDC reads them. The rows take
        /// Status 0, which the LDC reads as "from the office" (1 is added in the LDC, 2 deleted there).
        /// </summary>
        public static void PopulateDocAssetStoreTable(SQLiteConnectionInfo liteConnectionInfo, SqlDBConnectionInfo rsConnectionInfo, string storagePathWithFilename)
        {
            string databasePath = storagePathWithFilename.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            string fileFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(databasePath), "LDCFiles");
            System.IO.Directory.CreateDirectory(fileFolder);

            const string linked = "EXISTS (SELECT 1 FROM dbo.FS_Features f WHERE f.FSID = fs.ID)";
            using (DataTable store = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(rsConnectionInfo,
                "SELECT fs.ID, fs.Hash, fs.OriginalFilename, fs.AddedDate, fs.AddedByRSUSer, fs.AddedByUser, fs.Comment, 0 AS Status FROM dbo.FS_FileStore fs WHERE " + linked))
            using (DataTable features = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(rsConnectionInfo, "SELECT FSID, ModuleID, FeatureID, 0 AS Status FROM dbo.FS_Features"))
            {
                foreach (DataRow row in store.Rows)
                {
                    string path = System.IO.Path.Combine(fileFolder, row["Hash"] + ".FSF");
                    if (System.IO.File.Exists(path))
                        continue;
                    object content = VELVATEC.Common.DB.DALUtils.Inline.GetScalar(rsConnectionInfo, "SELECT [File] FROM dbo.FS_FileStore WHERE ID=@ID", "@ID", row["ID"]);
                    if (content is byte[] bytes)
                        System.IO.File.WriteAllBytes(path, bytes);
                }

                using (var connection = new SQLiteConnection(liteConnectionInfo.ADONETConnectionString))
                {
                    connection.Open();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        InsertDataToDatabase(store, "FS_FileStore", transaction);
                        InsertDataToDatabase(features, FSFeaturesTable.TableName, transaction);
                        transaction.Commit();
                    }
                }
            }
        }

        private static DataTable ReadFeatures(SqlDBConnectionInfo rsConnectionInfo, SqlConnection sqlConnection, string query, bool isFiltered, int? county)
        {
            SqlConnection connection = sqlConnection ?? (SqlConnection)rsConnectionInfo.CreateConnection();
            try
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandType = query.Any(char.IsWhiteSpace) ? CommandType.Text : CommandType.StoredProcedure;
                    command.CommandText = query;
                    command.Parameters.Add("@isFiltered", SqlDbType.Bit).Value = isFiltered;
                    if (county.HasValue)
                        command.Parameters.Add("@county", SqlDbType.Int).Value = county.Value;
                    var table = new DataTable();
                    using (SqlDataReader reader = command.ExecuteReader())
                        table.Load(reader);
                    return table;
                }
            }
            finally
            {
                if (sqlConnection == null)
                    connection.Dispose();
            }
        }
    }

    /// <summary>The file store's link of files to features (FS_Features), which every module's export carries.</summary>
    public static class FSFeaturesTable
    {
        public const string TableName = "FS_Features";
    }

    /// <summary>The custom-field tables that travel with a layer from the office database to a field database.</summary>
    public static class LDCLayerExportData
    {
        /// <summary>
        /// Adds the custom-fields table of <paramref name="initializer"/>'s table ([schema.TableCustomFields], with ID, Guid
        /// and one column per active custom column) to <paramref name="tables"/> (its SQLite script, registered in
        /// zlkExportTables under <paramref name="layerName"/>), its name to <paramref name="tableQueries"/> and the SELECT
        /// that fills it to <paramref name="query"/>. The rows are those of the assets in <paramref name="filterTable"/>
        /// when <paramref name="isNetwork"/> is set, or those <paramref name="fromTables"/> joins in when given.
        /// </summary>
        public static void IncludeCustomFieldTables(IDBSet dbSet, string layerName, RoadsoftModuleType module, IEntityDBInitializer initializer,
            List<LDCTable> tables, List<string> tableQueries, StringBuilder query, string filterTable, bool isNetwork, string fromTables = null)
        {
            var customFields = CustomFieldTableInitializer.For(initializer.Table, SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql));
            var columns = new[] { "ID", "Guid" }.Concat(customFields.CustomColumns.Select(c => c.Name)).ToList();
            var liteInitializer = CustomFieldTableInitializer.For(initializer.Table, SQLiteLanguageService.Current);
            string liteName = liteInitializer.TableKey;
            string script = liteInitializer.CreateSqlScript
                + ";\r\nINSERT INTO zlkExportTables VALUES (1,'" + liteName.Trim('[', ']').Replace("'", "''") + "','" + layerName.Replace("'", "''") + "','')";
            tables.Add(new LDCTable(0, module, liteName, script));
            tableQueries.Add(liteName);

            string serverName = customFields.TableKey;
            string join = fromTables ?? (isNetwork ? " INNER JOIN " + filterTable + " ON " + serverName + ".ID=" + filterTable + ".ID " : string.Empty);
            query.Append("SELECT ").Append(string.Join(", ", columns.Select(c => serverName + ".[" + c + "]")))
                 .Append(" FROM ").Append(serverName).Append(join).AppendLine(";");
        }
    }
}

namespace VELVATEC.Roadsoft.Shared
{
    internal static class TGISShapeTypeExtensions
    {
        /// <summary>The map library's shape type of a layer default's shape type.</summary>
        public static TatukGIS.NDK.TGIS_ShapeType ToTatukShapeType(this DALRINOR.Roadsoft.Shared.PCL.TGISShapeType shapeType)
        {
            switch (shapeType)
            {
                case DALRINOR.Roadsoft.Shared.PCL.TGISShapeType.ShapePoint:
                    return TatukGIS.NDK.TGIS_ShapeType.Point;
                case DALRINOR.Roadsoft.Shared.PCL.TGISShapeType.Line:
                    return TatukGIS.NDK.TGIS_ShapeType.Arc;
                case DALRINOR.Roadsoft.Shared.PCL.TGISShapeType.Polygon:
                    return TatukGIS.NDK.TGIS_ShapeType.Polygon;
                default:
                    return TatukGIS.NDK.TGIS_ShapeType.Unknown;
            }
        }
    }
}
