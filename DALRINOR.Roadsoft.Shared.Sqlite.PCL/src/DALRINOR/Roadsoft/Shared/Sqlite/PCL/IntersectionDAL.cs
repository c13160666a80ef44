/*
 * Reads one intersection point from FWIntersection by its point ID and keeps the resulting
 * Intersection in a dictionary shared by all IntersectionDAL instances. Each ID is read from the
 * database once, and the same object is returned after that.
 */
using System;
using System.Collections.Generic;
using System.Data;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;


namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// DataBase object which retrieves SQLite specific intersections
    /// </summary>
    public class IntersectionDAL : DALBase, IIntersectionSharedDAL
    {
        private const string RETRIEVE_BY_ID = @"SELECT 
      [PRNo]
      ,[PtID]
      ,[ptType]
      ,[GS]
      ,[MP]
      ,[Name]  FROM [FWIntersection] WHERE [PtID]=@ID";

        // Intersection cache
        private static readonly Dictionary<string, Intersection> _IntersectionCache = new Dictionary<string, Intersection>();


        #region IIntersectionSharedDAL Members

        public Intersection Retrieve(string id)
        {
            Intersection isect;

            if (!_IntersectionCache.TryGetValue(id, out isect))
            {
                // When no row has this point ID, Rows[0] throws and nothing is cached.
                DataRow row = DAL.Inline.GetDataTable(ConnectionProvider, RETRIEVE_BY_ID, "@ID", id).Rows[0];
                isect = new Intersection();
                isect.PRNo = row["PRNo"] == DBNull.Value ? -1 : (Int32)(Int64)row["PRNo"];
                isect.PtID = row["PtID"] == DBNull.Value ? string.Empty : row["PtID"].ToString();
                // The query returns the column as ptType, and DataRow name lookup falls back to a
                // case-insensitive match, so PtType finds it. A null type becomes 255, the byte
                // that unchecked (byte)(-1) gives.
                isect.PtType = row["PtType"] == DBNull.Value ? unchecked((byte)(-1)) : (byte)(Int64)row["PtType"];
                isect.GS = row["GS"] == DBNull.Value ? (byte)(0) : (byte)(Int64)row["GS"];
                // MP goes through its text form into decimal.Parse rather than through an unboxing
                // cast.
                isect.MP = row["MP"] == DBNull.Value ? -1 : decimal.Parse(row["MP"].ToSafeString());
                isect.Name = row["Name"] == DBNull.Value ? "" : (string)row["Name"];
                _IntersectionCache.Add(id, isect);
            }
            
            return isect;
        }

        #endregion

        #region constructors

        public IntersectionDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion
    }
}
