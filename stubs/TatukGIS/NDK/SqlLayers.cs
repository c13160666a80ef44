// Stand-in for the TatukGIS DK.NET library: SQL layers. A layer named L keeps its attributes in table L_FEA
// (UID + one column per field), its geometry in L_GEO (UID, extent columns, WKB), its field definitions in
// table L, and a row in the ttkGISLayerSQL metatable (name, shapeType, extent).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using NetTopologySuite.IO;

namespace TatukGIS.NDK
{
    public abstract class TGIS_LayerSqlAbstract : TGIS_LayerVector
    {
        private const string MasterTable = "ttkGISLayerSQL";

        public Dictionary<string, string> SQLParameter { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string TableMaster => MasterTable;

        private string LayerName => SQLParameter.TryGetValue("LAYER", out var name) && !string.IsNullOrEmpty(name) ? name : Name;

        private string FeaTable => Quote(LayerName + "_FEA");
        private string GeoTable => Quote(LayerName + "_GEO");
        private string FieldTable => Quote(LayerName);

        protected abstract DbConnection CreateConnection();

        protected abstract string TypeName(TGIS_FieldInfo info);

        protected abstract string BlobType { get; }

        protected abstract string TableExistsSql { get; }

        private static string Quote(string identifier) => "[" + identifier.Replace("]", "]]") + "]";

        private DbConnection OpenConnection()
        {
            var connection = CreateConnection();
            connection.Open();
            foreach (var pair in SQLParameter.Where(p => p.Key.StartsWith("PRAGMA ", StringComparison.OrdinalIgnoreCase)))
            {
                string value = pair.Value;
                if (value.Any(c => !char.IsLetterOrDigit(c))) continue;
                Execute(connection, null, pair.Key + " = " + value);
            }
            return connection;
        }

        private static int Execute(DbConnection connection, DbTransaction tx, string sql, params object[] nameValues)
        {
            using (var command = Command(connection, tx, sql, nameValues)) return command.ExecuteNonQuery();
        }

        private static DbCommand Command(DbConnection connection, DbTransaction tx, string sql, params object[] nameValues)
        {
            var command = connection.CreateCommand();
            command.Transaction = tx;
            command.CommandText = sql;
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                var p = command.CreateParameter();
                p.ParameterName = (string)nameValues[i];
                p.Value = nameValues[i + 1] ?? DBNull.Value;
                command.Parameters.Add(p);
            }
            return command;
        }

        private bool TableExists(DbConnection connection, DbTransaction tx, string table)
        {
            using (var command = Command(connection, tx, TableExistsSql, "@name", table))
                return Convert.ToInt64(command.ExecuteScalar() ?? 0) > 0;
        }

        /// <summary>Creates the layer's tables (dropping any old ones) and registers it in the metatable.</summary>
        public override void Build(string path, TGIS_Extent extent, TGIS_ShapeType type)
        {
            base.Build(path, extent, type);
            Fields.Clear();
            using (var connection = OpenConnection())
            using (var tx = connection.BeginTransaction())
            {
                if (!TableExists(connection, tx, MasterTable))
                    Execute(connection, tx, $"CREATE TABLE {MasterTable} (name VARCHAR(255) NOT NULL PRIMARY KEY, shapeType INTEGER NOT NULL, xmin FLOAT, ymin FLOAT, xmax FLOAT, ymax FLOAT)");
                foreach (var table in new[] { LayerName + "_FEA", LayerName + "_GEO", LayerName })
                {
                    if (TableExists(connection, tx, table)) Execute(connection, tx, "DROP TABLE " + Quote(table));
                }
                Execute(connection, tx, $"CREATE TABLE {FieldTable} (name VARCHAR(255) NOT NULL PRIMARY KEY, fieldType INTEGER NOT NULL, width INTEGER NOT NULL, decimals INTEGER NOT NULL, position INTEGER NOT NULL)");
                Execute(connection, tx, $"CREATE TABLE {FeaTable} (UID INTEGER NOT NULL PRIMARY KEY)");
                Execute(connection, tx, $"CREATE TABLE {GeoTable} (UID INTEGER NOT NULL PRIMARY KEY, XMIN FLOAT, YMIN FLOAT, XMAX FLOAT, YMAX FLOAT, GEOMETRY {BlobType})");
                Execute(connection, tx, $"DELETE FROM {MasterTable} WHERE name = @name", "@name", LayerName);
                Execute(connection, tx, $"INSERT INTO {MasterTable} (name, shapeType, xmin, ymin, xmax, ymax) VALUES (@name, @type, @xmin, @ymin, @xmax, @ymax)",
                    "@name", LayerName, "@type", ShapeTypeCode(type), "@xmin", extent.XMin, "@ymin", extent.YMin, "@xmax", extent.XMax, "@ymax", extent.YMax);
                tx.Commit();
            }
        }

        /// <summary>Adds the field's column; UID is the key column every layer already has.</summary>
        protected override void OnFieldAdded(TGIS_FieldInfo info)
        {
            if (string.Equals(info.Name, "UID", StringComparison.OrdinalIgnoreCase))
            {
                Fields.Remove(info);
                return;
            }
            if (!IsOpened) return;
            using (var connection = OpenConnection())
            using (var tx = connection.BeginTransaction())
            {
                Execute(connection, tx, $"ALTER TABLE {FeaTable} ADD {Quote(info.Name)} {TypeName(info)} NULL");
                Execute(connection, tx, $"INSERT INTO {FieldTable} (name, fieldType, width, decimals, position) VALUES (@name, @type, @width, @decimals, @position)",
                    "@name", info.Name, "@type", (int)info.FieldType, "@width", info.Width, "@decimals", info.Decimal, "@position", Fields.Count);
                tx.Commit();
            }
        }

        /// <summary>Metatable code of a shape type: 2 point, 3 multipoint, 4 arc, 5 polygon.</summary>
        private static int ShapeTypeCode(TGIS_ShapeType type)
        {
            if (type.HasFlag(TGIS_ShapeType.Polygon)) return 5;
            if (type.HasFlag(TGIS_ShapeType.Arc)) return 4;
            if (type.HasFlag(TGIS_ShapeType.MultiPoint)) return 3;
            return type.HasFlag(TGIS_ShapeType.Point) ? 2 : 0;
        }

        private static TGIS_ShapeType ShapeTypeOf(int code) =>
            code == 5 ? TGIS_ShapeType.Polygon : code == 4 ? TGIS_ShapeType.Arc : code == 3 ? TGIS_ShapeType.MultiPoint : code == 2 ? TGIS_ShapeType.Point : TGIS_ShapeType.Unknown;

        /// <summary>Loads the layer's fields and shapes from the database.</summary>
        public override void Open()
        {
            if (string.IsNullOrEmpty(Name)) Name = LayerName;
            using (var connection = OpenConnection())
            {
                TGIS_ShapeType type;
                using (var command = Command(connection, null, $"SELECT shapeType, xmin, ymin, xmax, ymax FROM {MasterTable} WHERE name = @name", "@name", LayerName))
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read()) throw new InvalidOperationException("Layer '" + LayerName + "' is not registered in " + MasterTable + ".");
                    type = ShapeTypeOf(Convert.ToInt32(reader[0]));
                    base.Build(Path, new TGIS_Extent(ToDouble(reader[1]), ToDouble(reader[2]), ToDouble(reader[3]), ToDouble(reader[4])), type);
                }
                Fields.Clear();
                using (var command = Command(connection, null, $"SELECT name, fieldType, width, decimals FROM {FieldTable} ORDER BY position"))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        Fields.Add(new TGIS_FieldInfo { Name = reader.GetString(0), FieldType = (TGIS_FieldType)Convert.ToInt32(reader[1]), Width = Convert.ToInt32(reader[2]), Decimal = Convert.ToInt32(reader[3]) });
                }
                var shapes = new Dictionary<int, TGIS_Shape>();
                var wkb = new WKBReader();
                using (var command = Command(connection, null, $"SELECT UID, GEOMETRY FROM {GeoTable}"))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var shape = TGIS_Shape.CreateEmpty(type);
                        if (!reader.IsDBNull(1)) Geo.FromGeometry(wkb.Read((byte[])reader[1]), shape);
                        shapes[Convert.ToInt32(reader[0])] = shape;
                    }
                }
                ReadFeatures(connection, uid => shapes.TryGetValue(uid, out var shape) ? shape : null);
                foreach (var pair in shapes) Attach(pair.Value, pair.Key, false);
            }
            IsOpened = true;
        }

        /// <summary>Reads the attribute table as it is now (the program also changes it with its own SQL) into the unchanged shapes; true when it found new columns.</summary>
        protected internal override bool ReadAttributes()
        {
            if (!IsOpened) return false;
            bool added;
            using (var connection = OpenConnection())
                added = ReadFeatures(connection, uid => GetShape(uid) is TGIS_Shape shape && !shape.IsModified ? shape : null);
            Changed();
            return added;
        }

        private bool ReadFeatures(DbConnection connection, Func<int, TGIS_Shape> shapeOf)
        {
            bool added = false;
            using (var command = Command(connection, null, $"SELECT * FROM {FeaTable}"))
            using (var reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    if (string.Equals(name, "UID", StringComparison.OrdinalIgnoreCase) || Fields.Any(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))) continue;
                    Type type = reader.GetFieldType(i);
                    Fields.Add(new TGIS_FieldInfo
                    {
                        Name = name,
                        FieldType = type == typeof(bool) ? TGIS_FieldType.Boolean : type == typeof(DateTime) ? TGIS_FieldType.Date
                            : type == typeof(double) || type == typeof(float) || type == typeof(decimal) ? TGIS_FieldType.Float
                            : type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte) ? TGIS_FieldType.Number : TGIS_FieldType.String
                    });
                    added = true;
                }
                while (reader.Read())
                {
                    var shape = shapeOf(Convert.ToInt32(reader["UID"]));
                    if (shape == null) continue;
                    foreach (var field in Fields) shape.Values[field.Name] = TGIS_FieldInfo.Coerce(field, reader[field.Name]);
                }
            }
            return added;
        }

        private static double ToDouble(object value) => value == null || value is DBNull ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        /// <summary>Writes deleted, new and changed shapes in one transaction; changed shapes update only the fields set on them.</summary>
        protected override void SaveChanges(IList<TGIS_Shape> changed)
        {
            if (changed.Count == 0) return;
            var writer = new WKBWriter();
            using (var connection = OpenConnection())
            using (var tx = connection.BeginTransaction())
            {
                foreach (var shape in changed)
                {
                    if (shape.IsDeleted)
                    {
                        if (shape.IsNewShape) continue;
                        Execute(connection, tx, $"DELETE FROM {FeaTable} WHERE UID = @uid", "@uid", shape.Uid);
                        Execute(connection, tx, $"DELETE FROM {GeoTable} WHERE UID = @uid", "@uid", shape.Uid);
                        continue;
                    }
                    var fields = shape.IsNewShape ? Fields.Where(f => !f.Deleted).ToList() : Fields.Where(f => !f.Deleted && shape.DirtyFields.Contains(f.Name)).ToList();
                    var args = new List<object> { "@uid", shape.Uid };
                    for (int i = 0; i < fields.Count; i++) args.AddRange(new[] { "@f" + i, shape.Values.TryGetValue(fields[i].Name, out var v) ? v : null });
                    if (shape.IsNewShape)
                    {
                        string columns = string.Concat(fields.Select(f => ", " + Quote(f.Name)));
                        string values = string.Concat(fields.Select((f, i) => ", @f" + i));
                        Execute(connection, tx, $"INSERT INTO {FeaTable} (UID{columns}) VALUES (@uid{values})", args.ToArray());
                    }
                    else if (fields.Count > 0)
                    {
                        string sets = string.Join(", ", fields.Select((f, i) => Quote(f.Name) + " = @f" + i));
                        Execute(connection, tx, $"UPDATE {FeaTable} SET {sets} WHERE UID = @uid", args.ToArray());
                    }
                    if (shape.IsNewShape || shape.GeometryDirty)
                    {
                        var extent = shape.Extent;
                        object geometry = shape.GetNumPoints() == 0 ? null : writer.Write(shape.Geometry);
                        Execute(connection, tx, $"DELETE FROM {GeoTable} WHERE UID = @uid", "@uid", shape.Uid);
                        Execute(connection, tx, $"INSERT INTO {GeoTable} (UID, XMIN, YMIN, XMAX, YMAX, GEOMETRY) VALUES (@uid, @xmin, @ymin, @xmax, @ymax, @geo)",
                            "@uid", shape.Uid, "@xmin", extent.XMin, "@ymin", extent.YMin, "@xmax", extent.XMax, "@ymax", extent.YMax, "@geo", geometry);
                    }
                }
                var layerExtent = Extent;
                Execute(connection, tx, $"UPDATE {MasterTable} SET xmin = @xmin, ymin = @ymin, xmax = @xmax, ymax = @ymax WHERE name = @name",
                    "@xmin", layerExtent.XMin, "@ymin", layerExtent.YMin, "@xmax", layerExtent.XMax, "@ymax", layerExtent.YMax, "@name", LayerName);
                tx.Commit();
            }
        }
    }

    /// <summary>SQL layer in an SQLite file named by SQLParameter["Sqlite"] (a path or a connection string).</summary>
    public class TGIS_LayerSqlSqlite : TGIS_LayerSqlAbstract
    {
        protected override DbConnection CreateConnection()
        {
            string source = SQLParameter.TryGetValue("Sqlite", out var s) ? s : string.Empty;
            string cs = source.Contains("=") ? source : new System.Data.SQLite.SQLiteConnectionStringBuilder { DataSource = source }.ConnectionString;
            return new System.Data.SQLite.SQLiteConnection(cs);
        }

        protected override string TypeName(TGIS_FieldInfo info)
        {
            switch (info.FieldType)
            {
                case TGIS_FieldType.Number when info.Decimal == 0: return "INTEGER";
                case TGIS_FieldType.Number:
                case TGIS_FieldType.Float: return "REAL";
                case TGIS_FieldType.Boolean: return "BOOLEAN";
                case TGIS_FieldType.Date: return "DATETIME";
                default: return "VARCHAR(" + Math.Max(1, info.EffectiveWidth) + ")";
            }
        }

        protected override string BlobType => "BLOB";

        protected override string TableExistsSql => "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
    }

    /// <summary>SQL layer over an ADO.NET provider (SQLParameter["Provider"], connection string in SQLParameter["ADONET"]).</summary>
    public class TGIS_LayerSqlAdoNet : TGIS_LayerSqlAbstract
    {
        protected override DbConnection CreateConnection()
        {
            string provider = SQLParameter.TryGetValue("Provider", out var p) && !string.IsNullOrEmpty(p) ? p : "System.Data.SqlClient";
            var factory = provider == "System.Data.SqlClient" ? System.Data.SqlClient.SqlClientFactory.Instance : DbProviderFactories.GetFactory(provider);
            var connection = factory.CreateConnection();
            connection.ConnectionString = SQLParameter.TryGetValue("ADONET", out var cs) ? cs : string.Empty;
            return connection;
        }

        protected override string TypeName(TGIS_FieldInfo info)
        {
            switch (info.FieldType)
            {
                case TGIS_FieldType.Number when info.Decimal == 0: return "BIGINT";
                case TGIS_FieldType.Number:
                case TGIS_FieldType.Float: return "FLOAT";
                case TGIS_FieldType.Boolean: return "BIT";
                case TGIS_FieldType.Date: return "DATETIME";
                default: return "NVARCHAR(" + (info.EffectiveWidth > 0 && info.EffectiveWidth <= 4000 ? info.EffectiveWidth.ToString(CultureInfo.InvariantCulture) : "MAX") + ")";
            }
        }

        protected override string BlobType => "VARBINARY(MAX)";

        protected override string TableExistsSql => "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @name";
    }
}
