using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Queries of the entity-mirror sets: the temp-table name of an import and the selection read from a map layer's feature table
    /// (RSUser.&lt;ShapeTable&gt;_FEA, whose UID is the map shape and ID the entity).
    /// </summary>
    public static class ShapeDBSetExtensions
    {
        /// <summary>
        /// The temp table a field table arrives in on import: [#LDC_schema.name].
        /// </summary>
        public static string LDCImportTempTableName(this TableAttribute table)
        {
            return "[#LDC_" + (string.IsNullOrEmpty(table.Schema) ? string.Empty : table.Schema + ".") + table.Name + "]";
        }

        /// <summary>
        /// The entity row of one map shape, with its UID and route number.
        /// </summary>
        public static DataTable RetrieveSelectionInfoRawTable<T>(this RoadsoftShapeDBSet<T> dbSet, int uid) where T : class, IMirrorableShapeEntity, new()
        {
            return DALUtils.Inline.GetDataTable(dbSet.ConnectionProvider, SelectionQuery(dbSet) + " WHERE fea.[UID]=@UID", "@UID", uid);
        }

        /// <summary>
        /// The entity rows of the shapes selected on the map in a session, with their UIDs and
        /// route numbers.
        /// </summary>
        public static DataTable RetrieveSelectionInfoRawTable<T>(this RoadsoftShapeDBSet<T> dbSet, Guid sessionID) where T : class, IMirrorableShapeEntity, new()
        {
            return DALUtils.Inline.GetDataTable(dbSet.ConnectionProvider, SelectionQuery(dbSet) + SessionFilter(dbSet), "@SessionID", sessionID.ToString(), "@LayerID", (int)dbSet.RoadsoftLayerType.ID);
        }

        /// <summary>
        /// As the session overload, narrowed to one route. With includeAll, every shape of the
        /// layer on the route is returned and IsSelectedOnMap tells the selected ones.
        /// </summary>
        public static DataTable RetrieveSelectionInfoRawTable<T>(this RoadsoftShapeDBSet<T> dbSet, PR pr, Guid sessionID, bool includeAll) where T : class, IMirrorableShapeEntity, new()
        {
            var selected = "EXISTS (SELECT 1 FROM " + SelectionTable(dbSet) + " sel WHERE sel.[SessionID]=@SessionID AND sel.[LayerID]=@LayerID AND sel.[UID]=fea.[UID])";
            var sql = includeAll
                ? SelectionQuery(dbSet, ", CASE WHEN " + selected + " THEN 1 ELSE 0 END AS IsSelectedOnMap") + " WHERE ref.[CorridorID]=@PRNo"
                : SelectionQuery(dbSet) + " WHERE ref.[CorridorID]=@PRNo AND " + selected;
            var table = DALUtils.Inline.GetDataTable(dbSet.ConnectionProvider, sql, "@PRNo", pr.PRNo, "@SessionID", sessionID.ToString(), "@LayerID", (int)dbSet.RoadsoftLayerType.ID);
            if (includeAll && table.Columns.Contains("IsSelectedOnMap"))
            {
                var flags = new DataColumn("Selected", typeof(bool));
                table.Columns.Add(flags);
                foreach (DataRow row in table.Rows)
                {
                    row[flags] = Convert.ToInt32(row["IsSelectedOnMap"]) == 1;
                }
                table.Columns.Remove("IsSelectedOnMap");
                flags.ColumnName = "IsSelectedOnMap";
            }
            return table;
        }

        private static bool IsSQLite(IDBSet dbSet) => dbSet.ConnectionProvider.LanguageService?.Implementation == SqlImplementation.SQLite;

        private static string FeatureTable<T>(RoadsoftShapeDBSet<T> dbSet) where T : class, IMirrorableShapeEntity, new()
        {
            var name = dbSet.ShapeLayer.LayerDefaults.ShapeTable.Replace("]", "]]") + "_FEA";
            return IsSQLite(dbSet) ? "[" + name + "]" : "RSUser.[" + name + "]";
        }

        /// <summary>
        /// Map selections, one row per selected shape: SessionID, LayerID, UID.
        /// </summary>
        private static string SelectionTable(IDBSet dbSet) => IsSQLite(dbSet) ? "[RSUser.MapSelection]" : "RSUser.[MapSelection]";

        private static string SessionFilter<T>(RoadsoftShapeDBSet<T> dbSet) where T : class, IMirrorableShapeEntity, new()
        {
            return " WHERE EXISTS (SELECT 1 FROM " + SelectionTable(dbSet) + " sel WHERE sel.[SessionID]=@SessionID AND sel.[LayerID]=@LayerID AND sel.[UID]=fea.[UID])";
        }

        /// <summary>
        /// The entity's columns, the feature UID and the route number (PRNo, 0 without a
        /// reference), from the entity table joined to the layer's feature table and to the
        /// entity's point, line or polygon reference.
        /// </summary>
        private static string SelectionQuery<T>(RoadsoftShapeDBSet<T> dbSet, string extraColumns = "") where T : class, IMirrorableShapeEntity, new()
        {
            var network = SharedDAL.OM?.Network;
            IDBSet referenceSet;
            switch (dbSet.ShapeLayer.LinearReferenceType)
            {
                case LinearReferenceType.SegmentWithinLink:
                case LinearReferenceType.SegmentSpanningLinks:
                    referenceSet = network?.LineSingleLinkReference;
                    break;
                case LinearReferenceType.Polygon:
                    referenceSet = network?.PolygonReference;
                    break;
                default:
                    referenceSet = network?.PointReference;
                    break;
            }
            var entityTable = dbSet.EntityInitializer.TableKey;
            var sql = "SELECT e.*, fea.[UID] AS UID, COALESCE(ref.[CorridorID], 0) AS PRNo" + extraColumns
                      + " FROM " + entityTable + " e INNER JOIN " + FeatureTable(dbSet) + " fea ON fea.[ID]=e.[ID]";
            var referenceTable = referenceSet?.EntityInitializer.TableKey;
            if (referenceTable == null)
            {
                return sql.Replace("COALESCE(ref.[CorridorID], 0)", "0");
            }
            return sql + " LEFT JOIN " + referenceTable + " ref ON ref.[AssetID]=e.[ID] AND ref.[LayerTypeID]=" + (int)dbSet.RoadsoftLayerType.ID + " AND ref.[IsDeleted]=0";
        }
    }
}
