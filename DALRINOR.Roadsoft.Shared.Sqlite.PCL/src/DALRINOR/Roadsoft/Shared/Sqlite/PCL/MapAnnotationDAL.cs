/*
 * Stores map annotations in the SQLite MapAnnotation table, flagging rows with IsNew, IsUpdated
 * and IsDeleted, and reads each one together with the UID of its TTK_MapAnnotation_FEA feature
 * row. Insert and RetrieveList only obtain IDs. They then build each annotation with the
 * MapAnnotation(int) constructor, which loads it through GetMapAnnotation on SharedDAL.OM's
 * MapAnnotationDAL. A list of n annotations therefore costs one ID query plus n row queries.
 * Deleted annotations stay in the table with IsDeleted=1 unless they are still flagged IsNew.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Common.Extensions.PCL;


namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// DataBase object which retrieves SQLite specific MapAnnotation object
    /// </summary>
    public class MapAnnotationDAL : DALBase, IMapAnnotationDAL
    {
        /// <summary>
        /// Soft-deleted rows are left out, and the newest annotations come first.
        /// </summary>
        public const string _RETRIEVELIST = "SELECT ID FROM MapAnnotation WHERE IsDeleted=0 ORDER BY CreatedDate DESC;";
        /// <summary>
        /// A new row starts with IsNew=1 and IsUpdated=1. The trailing SELECT returns the rowid
        /// SQLite just gave the row, and Insert reads it as the scalar result. last_insert_rowid is
        /// per connection, so both statements must run in this one command.
        /// </summary>
        private const string _INSERT = @"INSERT INTO MapAnnotation (PRNo,MP,RoadName,FWSegID,CreatedBy,CreatedDate,Notes,Title,Latitude,Longitude,IsUpdated,IsNew)
                                                   VALUES (@PRNo,@MP,@RoadName,@FWSegID,@CreatedBy,@CreatedDate,@Notes,@Title,@Latitude,@Longitude,1,1);
                                                SELECT last_insert_rowid() AS [ID]";
        /// <summary>
        /// Every column is written back, CreatedDate included, and IsUpdated is set to 1; IsNew is
        /// left as it is.
        /// </summary>
        private const string _UPDATE = @"UPDATE MapAnnotation SET PRNo=@PRNo,MP=@MP,RoadName=@RoadName,FWSegID=@FWSegID,CreatedBy=@CreatedBy,CreatedDate=@CreatedDate,
                                          Notes=@Notes,Title=@Title,Latitude=@Latitude,Longitude=@Longitude,IsUpdated=1  
                                       WHERE ID=@ID;";
       
        #region constructors

        public MapAnnotationDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #endregion


        private List<MapAnnotation> PopulateList(DataTable table)
        {
            List<MapAnnotation> list = new List<MapAnnotation>();
            foreach (DataRow row in table.Rows)
            {
                MapAnnotation mapAnnotation = PopulateMapAnnotation(row);
                list.Add(mapAnnotation);
            }
            return list;
        }

        private MapAnnotation PopulateMapAnnotation(DataRow row)
        {
            // Each row only supplies an ID; the constructor runs a further query for the
            // annotation's fields.
            return new MapAnnotation(Int32.Parse(row["ID"].ToSafeString()));               
        }

        #region IMapAnnotationDAL Members

        public MapAnnotation Insert(MapAnnotation mapAnnotation)
        {
            // The returned annotation is a fresh object read back from the database under the new
            // ID, not the object passed in; MapAnnotation.Save keeps only its ID.
            return new MapAnnotation(Int32.Parse(DAL.Inline.GetScalar(ConnectionProvider,_INSERT,
                "@PRNo",mapAnnotation.PRNo,
                "@MP",mapAnnotation.MP,
                "@RoadName",mapAnnotation.RoadName,
                "@FWSegID",mapAnnotation.FWSegID,
                "@CreatedBy",mapAnnotation.CreatedBy,
                "@CreatedDate",mapAnnotation.CreatedDate,
                "@Notes",mapAnnotation.Notes,
                "@Title",mapAnnotation.Title,
                "@Latitude",mapAnnotation.Latitude,
                "@Longitude",mapAnnotation.Longitude
                ).ToString()));
            
        }

        public DataTable GetMapAnnotation(int mapAnnotationID)
        {
            DataTable dt = new DataTable();
            // The columns are declared before Load so the table has them, UID included, even when
            // no row matches. In that case the MapAnnotation constructor sees zero rows and keeps
            // just the ID.
            dt.Columns.Add("ID",typeof(Int32));
            dt.Columns.Add("PRNo",typeof(Int32));
            dt.Columns.Add("MP",typeof(decimal));
            dt.Columns.Add("RoadName", typeof(String));
            dt.Columns.Add("FWSegID",typeof(Int32));
            dt.Columns.Add("CreatedBy",typeof(string));
            dt.Columns.Add("CreatedDate",typeof(DateTime));
            dt.Columns.Add("Notes",typeof(string));
            dt.Columns.Add("Title",typeof(string));
            dt.Columns.Add("Latitude",typeof(double));
            dt.Columns.Add("Longitude",typeof(double));
            dt.Columns.Add("UID",typeof(Int32));
            using (DbConnection dbconn = ConnectionProvider.CreateConnection())
            {
                dbconn.Open();
                using (DbCommand dbcmd = dbconn.CreateCommand())
                {
                    dbcmd.CommandType = CommandType.Text;
                    // The LEFT JOIN keeps annotations that have no feature row, and their UID
                    // comes back null. A row marked IsDeleted=1 returns nothing, so it cannot be
                    // loaded.
                    dbcmd.CommandText = @"SELECT m.ID,m.PRNo,m.MP,m.RoadName,m.FWSegID,m.CreatedBy,m.CreatedDate,m.Notes,m.Title,m.Latitude,m.Longitude,f.UID
                                       FROM MapAnnotation m
                                          LEFT JOIN TTK_MapAnnotation_FEA f ON m.ID=f.ID
                                       WHERE m.ID=@ID AND IsDeleted=0 ";
                    dbcmd.AddParameterWithValue("@ID", mapAnnotationID);                    
                    using (DbDataReader reader = dbcmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
                dbconn.Close();
            }
            return dt;
        }

        public List<MapAnnotation> RetrieveList()
        {
            DataTable table = DAL.Inline.GetDataTable(this.ConnectionProvider, _RETRIEVELIST);
            return this.PopulateList(table);
        }

        public List<MapAnnotation> RetrieveListFromDT(DataTable table)
        {
            throw new NotImplementedException("Retrieve List from datatable is not implemented.");
        }

        public void Update(MapAnnotation mapAnnotation)
        {

            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider,_UPDATE
                , "@ID", mapAnnotation.ID
                , "@PRNo", mapAnnotation.PRNo
                , "@MP", mapAnnotation.MP
                , "@RoadName", mapAnnotation.RoadName
                , "@FWSegID", mapAnnotation.FWSegID
                , "@CreatedBy", mapAnnotation.CreatedBy
                , "@CreatedDate", mapAnnotation.CreatedDate
                , "@Notes", mapAnnotation.Notes
                , "@Title", mapAnnotation.Title
                , "@Latitude", mapAnnotation.Latitude
                , "@Longitude", mapAnnotation.Longitude);
        }

        public void Delete(MapAnnotation mapAnnotation) 
        {
            // For a row still flagged IsNew, the first statement removes it and the second then
            // matches nothing. Any other row stays in the table with IsDeleted=1, which hides it
            // from RetrieveList and GetMapAnnotation.
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, "DELETE FROM MapAnnotation WHERE ID=@ID AND IsNew=1;",
                "@ID", mapAnnotation.ID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, "UPDATE MapAnnotation SET IsDeleted=1 WHERE ID=@ID;",
                "@ID", mapAnnotation.ID);
        }

        #endregion
    }
}
