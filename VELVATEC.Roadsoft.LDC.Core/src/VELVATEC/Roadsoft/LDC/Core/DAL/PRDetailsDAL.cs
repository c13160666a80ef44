using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary>Reads from FWIntersection which routes cross a route, and where.</summary>
    public class PRDetailsDAL : DALBase, IPRDetailsDAL
    {
        /// <summary>
        /// Another route crosses at every intersection point (PtID) the route shares with it; the measure point is the
        /// one on the given route.
        /// </summary>
        private const string INTERSECTING_PRS = @"SELECT other.PRNo, IFNULL(n.Name, '') AS Name, own.MP
                                                    FROM FWIntersection own
                                                         INNER JOIN FWIntersection other ON other.PtID=own.PtID AND other.PRNo<>own.PRNo
                                                         LEFT JOIN FWPRNames n ON n.PRNo=other.PRNo
                                                   WHERE own.PRNo=@PRNo
                                                   ORDER BY own.MP, other.PRNo";

        public PRDetailsDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public List<IntersectingPR> GetIntersectingPRs(PRDetails details)
        {
            var list = new List<IntersectingPR>();
            using (DataTable table = Inline.GetDataTable(ConnectionProvider, INTERSECTING_PRS, "@PRNo", details.PRNo))
            {
                foreach (DataRow row in table.Rows)
                    list.Add(new IntersectingPR(Convert.ToInt32(row["PRNo"]), row["Name"].ToString(), Convert.ToDecimal(row["MP"])));
            }
            return list;
        }
    }
}
