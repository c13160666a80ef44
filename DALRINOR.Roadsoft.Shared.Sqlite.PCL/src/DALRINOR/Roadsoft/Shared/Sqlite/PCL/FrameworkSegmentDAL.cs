/*
 * Reads one framework segment row from the SQLite FWSegMst table by segment ID and turns it into a
 * FrameworkSegmentData. The result is kept in a cache shared by every FrameworkSegmentDAL
 * instance. Retrive fills the cache the first time an ID is asked for and returns the same object
 * after that. ResetSegment drops one entry so that the next Retrive reads the row again.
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
    /// DataBase object which retrieves SQLite specific framework segments
    /// </summary>
    public class FrameworkSegmentDAL : DALBase, IFrameworkSegmentSharedDAL
    {
        /// <summary>
        /// CityTwp is read from the CityTwpL column under a second name, so the two fields always
        /// get the same value.
        /// </summary>
        private const string RETRIEVE_BY_ID = @"SELECT 
      [FWSegMST].[FWSegID]
      ,[FWSegMST].[PRNo]
      ,[FWSegMST].[BPT]
      ,[FWSegMST].[EPT]
      ,[FWSegMST].[FromDesc]
      ,[FWSegMST].[ToDesc]
      ,[FWSegMST].[Bmp]
      ,[FWSegMST].[Emp]
      ,[FWSegMST].[CountyL]
      ,[FWSegMST].[CountyR]
      ,[FWSegMST].[CityTwpL]
      ,[FWSegMST].[CityTwpR]
      ,[FWSegMST].[CityTwpL] AS CityTwp
        FROM [FWSegMst] 
        WHERE [FWSegMST].[FWSegID]=@ID";

        // Framework Segment cache
        private static readonly Dictionary<int, FrameworkSegmentData> _SegmentCache = new Dictionary<int, FrameworkSegmentData>();

        #region IFrameworkSegmentSharedDAL Members

        public FrameworkSegmentData Retrive(int id)
        {
            FrameworkSegmentData segment;

            if (!_SegmentCache.TryGetValue(id, out segment))
            {
                // When no row has this ID, Rows[0] throws and nothing is added to the cache.
                DataRow row = DAL.Inline.GetDataTable(ConnectionProvider, RETRIEVE_BY_ID, "@ID", id).Rows[0];
                segment = new FrameworkSegmentData();
                // SQLite hands back integers boxed as Int64 and reals as double, and unboxing
                // needs the exact boxed type, hence the two-step casts. A null column becomes -1
                // for numbers and an empty string for text.
                segment.PRNo = row["PRNo"] == DBNull.Value ? -1 : (Int32)(Int64)row["PRNo"];
                segment.ID = row["FWSegID"] == DBNull.Value ? -1 : (Int32)(Int64)row["FWSegID"];
                segment.BPT = row["BPT"] == DBNull.Value ? "" : row["BPT"].ToSafeString();
                segment.EPT = row["EPT"] == DBNull.Value ? "" : row["EPT"].ToSafeString();
                segment.FromDesc = row["FromDesc"] == DBNull.Value ? "" : (string)row["FromDesc"];
                segment.ToDesc = row["ToDesc"] == DBNull.Value ? "" : (string)row["ToDesc"];
                segment.Bmp = row["Bmp"] == DBNull.Value ? -1 : (decimal)(double)row["Bmp"];
                segment.Emp = row["Emp"] == DBNull.Value ? -1 : (decimal)(double)row["Emp"];
                segment.CountyL = row["CountyL"] == DBNull.Value ? -1 : (Int32)(Int64)row["CountyL"];
                segment.CountyR = row["CountyR"] == DBNull.Value ? -1 : (Int32)(Int64)row["CountyR"];
                segment.CityTwpL = row["CityTwpL"] == DBNull.Value ? -1 : (Int32)(Int64)row["CityTwpL"];
                segment.CityTwpR = row["CityTwpR"] == DBNull.Value ? -1 : (Int32)(Int64)row["CityTwpR"];
                segment.CityTwp = row["CityTwp"] == DBNull.Value ? -1 : (Int32)(Int64)row["CityTwp"];
                // The cached object is returned to every caller, so a change one caller makes to
                // it is seen by later callers until ResetSegment removes it.
                _SegmentCache.Add(id, segment);
            }

            return segment;
        }

        public void ResetSegment(int id)
        {
            if (_SegmentCache.ContainsKey(id))
            {
                _SegmentCache.Remove(id);
            }
        }
        #endregion

        #region constructors

        public FrameworkSegmentDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion
    }
}
