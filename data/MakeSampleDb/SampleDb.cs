using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using DALRINOR.Entity.Storage.SQLite;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.SampleData
{
    /// <summary>Writes rows into the sample database in one transaction, every value as a parameter.</summary>
    internal sealed class SampleDb : IDisposable
    {
        private readonly SQLiteConnection _Connection;
        private readonly SQLiteTransaction _Transaction;

        public SampleDb(SQLiteConnectionInfo connectionInfo)
        {
            _Connection = (SQLiteConnection)connectionInfo.CreateConnection();
            _Connection.Open();
            _Transaction = _Connection.BeginTransaction();
        }

        /// <summary>Inserts one row into <paramref name="table"/> from column/value pairs.</summary>
        public void Insert(string table, params object[] columnValues)
        {
            var columns = Enumerable.Range(0, columnValues.Length / 2).Select(i => (string)columnValues[2 * i]).ToList();
            string sql = "INSERT INTO [" + table + "] (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            using (var command = new SQLiteCommand(sql, _Connection, _Transaction))
            {
                for (int i = 0; i < columns.Count; i++)
                    command.Parameters.AddWithValue("@p" + i, columnValues[2 * i + 1] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        public void Execute(string sql)
        {
            using (var command = new SQLiteCommand(sql, _Connection, _Transaction))
                command.ExecuteNonQuery();
        }

        /// <summary>Turns the file back to a rollback journal (the SQL layers open it in WAL mode), so the database is one file.</summary>
        public static void LeaveWalMode(SQLiteConnectionInfo connectionInfo)
        {
            using (var connection = (SQLiteConnection)connectionInfo.CreateConnection())
            {
                connection.Open();
                using (var command = new SQLiteCommand("PRAGMA journal_mode = DELETE", connection))
                    command.ExecuteNonQuery();
            }
        }

        public void Commit()
        {
            _Transaction.Commit();
        }

        public void Dispose()
        {
            _Transaction.Dispose();
            _Connection.Dispose();
        }
    }

    /// <summary>
    /// A map layer of the sample in the program's SQL layer storage (ttkGISLayerSQL, L, L_FEA, L_GEO), created through
    /// <see cref="SqlMapLayer.CreateDBLayer(DALRINOR.Common.DB.PCL.IDBConnectionProvider, string, TGIS_ShapeType, TGIS_Extent, List{TGIS_FieldInfo})"/>
    /// as the program's own export does; the shapes are written when it is disposed.
    /// </summary>
    internal sealed class SampleLayer : IDisposable
    {
        /// <summary>The map's system (FW_VersionInfo.Projection): Michigan GeoRef, in meters, as the program's databases are.</summary>
        public const int MapEPSG = 3078;

        private static readonly ProjectionHelper Map = new ProjectionHelper(MapEPSG.ToString());

        private readonly TGIS_LayerSqlAbstract _Layer;
        private readonly TGIS_ShapeType _ShapeType;

        public SampleLayer(SQLiteConnectionInfo connectionInfo, string name, TGIS_ShapeType shapeType, TGIS_Extent extent, params TGIS_FieldInfo[] fields)
        {
            _ShapeType = shapeType;
            SqlMapLayer.CreateDBLayer(connectionInfo, name, shapeType, extent, fields.ToList());
            _Layer = SqlMapLayer.InstanceTGISLayer(connectionInfo, name);
            _Layer.Open();
        }

        public static TGIS_FieldInfo Number(string name) => new TGIS_FieldInfo { Name = name, FieldType = TGIS_FieldType.Number, Width = 10 };

        public static TGIS_FieldInfo Float(string name) => new TGIS_FieldInfo { Name = name, FieldType = TGIS_FieldType.Float, Width = 12, Decimal = 3 };

        public static TGIS_FieldInfo Text(string name, int width) => new TGIS_FieldInfo { Name = name, FieldType = TGIS_FieldType.String, Width = width };

        public static TGIS_FieldInfo Date(string name) => new TGIS_FieldInfo { Name = name, FieldType = TGIS_FieldType.Date, Width = 25 };

        /// <summary>The map extent holding the longitude/latitude box between two corners.</summary>
        public static TGIS_Extent MapExtent(Coordinate southWest, Coordinate northEast)
        {
            var corners = new[] { southWest, northEast, new Coordinate(southWest.Longitude, northEast.Latitude), new Coordinate(northEast.Longitude, southWest.Latitude) }
                .Select(ToMap).ToList();
            return new TGIS_Extent(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Max(p => p.X), corners.Max(p => p.Y));
        }

        private static TGIS_Point ToMap(Coordinate point)
        {
            double x = point.Longitude, y = point.Latitude;
            Map.Project(ref x, ref y);
            return new TGIS_Point(x, y);
        }

        /// <summary>Adds a shape through <paramref name="points"/> (longitude/latitude, projected onto the map) with field/value pairs; returns its UID.</summary>
        public int Add(IEnumerable<Coordinate> points, params object[] fieldValues)
        {
            var shape = _Layer.CreateShape(_ShapeType);
            shape.AddPart();
            foreach (var point in points)
                shape.AddPoint(ToMap(point));
            for (int i = 0; i + 1 < fieldValues.Length; i += 2)
                shape.SetField((string)fieldValues[i], fieldValues[i + 1]);
            return shape.Uid;
        }

        public int Add(Coordinate point, params object[] fieldValues) => Add(new[] { point }, fieldValues);

        public void Dispose()
        {
            _Layer.SaveAll();
            _Layer.Dispose();
        }
    }
}
