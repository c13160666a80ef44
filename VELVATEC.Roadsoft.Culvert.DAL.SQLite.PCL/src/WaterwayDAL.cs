/*
 * Stores waterway names in the CULV_Water table. It lists them sorted by name, checks whether a
 * name already exists, and checks whether any Culvert row still points at a waterway. It deletes
 * waterways by ID and saves by either renaming an existing row or inserting a new one. Every
 * method runs parameterized SQL through Inline, using the connection provider given to the
 * constructor.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    public class WaterwayDAL : DALBase, IWaterwayDAL
    {
        public WaterwayDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        public void Delete(short id)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM CULV_Water WHERE ID=@ID",
                                                                        "@ID", id);
        }

        /// <summary>
        /// Returns true when at least one Culvert row holds this ID in its Waterway column.
        /// </summary>
        public bool InUse(short id)
        {
            return (Inline.GetDataTable(ConnectionProvider, true, @"SELECT ID FROM Culvert WHERE Waterway=@ID", 1,
                                                                          "@ID", id).Rows.Count > 0);
        }

        public bool IsDuplicate(string name, short id)
        {
            return (Inline.GetDataTable(ConnectionProvider, true, @"SELECT Name FROM CULV_Water WHERE Name=@Name", 1,
                                                                                "@Name", name).Rows.Count > 0);
        }

        public DataTable GetWaterways()
        {
            return Inline.GetDataTable(ConnectionProvider, true,
                @"SELECT s.ID,  s.Name FROM CULV_Water s  ORDER BY s.Name ");
        }

        public short Save(Waterway waterway)
        {
            if (waterway == null) { throw new ArgumentNullException("waterway", "Parameter 'waterway' can not be null."); }

            // A stored waterway (ID above 0) is renamed in place.
            if (waterway.ID > 0)
            {
                Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE CULV_Water SET Name=@Name WHERE ID=@ID",
                    "@Name", waterway.Name, "@ID", waterway.ID);
                return waterway.ID;
            }

            // A new row gets its ID from the database. It is then read back by looking up the row
            // with the same name, and that row's ID cell is turned into text and parsed to a
            // short. For example, a stored 7 becomes "7" and then 7.
            Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"INSERT INTO CULV_Water (Name) VALUES (@Name)",
                    "@Name", waterway.Name);

            return Int16.Parse(Inline.GetDataTable(ConnectionProvider, true,
                @"SELECT ID FROM CULV_Water WHERE Name=@Name", 1,
                    "@Name", waterway.Name)
                        .Rows[0]["ID"].ToSafeString());
        }
    }
}
