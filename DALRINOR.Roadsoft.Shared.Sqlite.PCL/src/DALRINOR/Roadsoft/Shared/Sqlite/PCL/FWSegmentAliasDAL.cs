using System.Collections.Generic;
using System.Data;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// DataBase object which retrieves SQLite specific framework segment aliases
    /// </summary>
    public class FWSegmentAliasDAL : DALBase, IFWSegmentAliasDAL
    {
        /// <summary>
        /// The alias is found through the segment's PRNo, so every segment on the same route gets
        /// the same name.
        /// </summary>
        private const string RETRIEVE_BY_ID = @"SELECT 
       [FWSegID]
      ,[Name]
        FROM [FWPRNames] 
           INNER JOIN FWSegMst ON FWSegMst.PRNo=FWPRNames.PRNo
        WHERE FWSegMst.FWSegID=@ID";

        // FWSegmentAlias Cache
        private readonly Dictionary<int, FWSegmentAlias> _SegmentAliasCache = new Dictionary<int, FWSegmentAlias>();

        #region IFWSegmentAliasDAL Members

        public FWSegmentAlias Retrive(int fwSegID)
        {
            FWSegmentAlias alias;
            // Cached per segment ID in a dictionary owned by this instance and its database,
            // and never cleared here.
            if (!_SegmentAliasCache.TryGetValue(fwSegID, out alias))
            {
                // Only the first name is used when a route has several rows; with no match,
                // no alias is returned.
                DataTable table = DAL.Inline.GetDataTable(ConnectionProvider, RETRIEVE_BY_ID, "@ID", fwSegID);
                if (table.Rows.Count == 0)
                {
                    return null;
                }
                DataRow row = table.Rows[0];
                alias = new FWSegmentAlias
                {
                    Name = row["Name"].ToString()
                };
                _SegmentAliasCache.Add(fwSegID, alias);
            }

            return alias;
        }

        #endregion

        #region constructors

        public FWSegmentAliasDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion


    }
}
