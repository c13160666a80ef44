/*
 * Reads street-name aliases of a road segment from ROAD_AliasSegment into DataTables, either one
 * alias picked by its ID and segment or every alias of a segment sorted by Name. Each read builds
 * the table's columns first, opens its own connection, runs a parameterized text query and loads
 * the reader into the prepared table, so callers get the same column set and types even when
 * nothing matches.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class AliasDAL : DALBase, IAliasDAL
    {
        public AliasDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public DataTable GetAlias(int id, int segmentID)
        {
            // Columns are declared before loading so an empty result still carries the schema;
            // DataTable.Load matches reader columns to these by name.
            DataTable res = new DataTable();
            res.Columns.Add("PDir", typeof(string));
            res.Columns.Add("SDir", typeof(string));
            res.Columns.Add("Name", typeof(string));
            res.Columns.Add("Type", typeof(string));
            res.Columns.Add("FullName", typeof(string));
            res.Columns.Add("IsDefault", typeof(bool));
            res.Columns.Add("IsUser", typeof(bool));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT PDir, SDir, Name, Type, FullName, IsDefault, IsUser
                                       FROM ROAD_AliasSegment
	                                    WHERE ID=@ID AND SegmentID=@SegmentID";
                    // Both keys must match, so an ID that belongs to another segment yields an
                    // empty table rather than that alias.
                    cmd.AddParameterWithValue("@ID", id);
                    cmd.AddParameterWithValue("@SegmentID", segmentID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        res.Load(rdr);
                    }
                }
                conn.Close();
            }
            return res;
        }

        public DataTable GetAliases(int segmentID)
        {
            DataTable res = new DataTable();
            res.Columns.Add("ID", typeof(int));
            res.Columns.Add("PDir", typeof(string));
            res.Columns.Add("SDir", typeof(string));
            res.Columns.Add("Name", typeof(string));
            res.Columns.Add("Type", typeof(string));
            res.Columns.Add("FullName", typeof(string));
            // These two names differ from GetAlias: the query renames IsDefault and IsUser to
            // fDefault and fUser, so Load fills these bool columns instead of adding new ones.
            res.Columns.Add("fDefault", typeof(bool));
            res.Columns.Add("fUser", typeof(bool));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT ID, PDir, SDir, Name, Type, FullName, IsDefault as 'fDefault', IsUser as 'fUser'
                                       FROM ROAD_AliasSegment
	                                    WHERE SegmentID=@SegmentID
                                       ORDER BY Name";
                    cmd.AddParameterWithValue("@SegmentID", segmentID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        res.Load(rdr);
                    }
                }
                conn.Close();
            }
            return res;
        }

        public int Save(Alias alias, int segmentID)
        {
            return -1;
        }
    }
}
