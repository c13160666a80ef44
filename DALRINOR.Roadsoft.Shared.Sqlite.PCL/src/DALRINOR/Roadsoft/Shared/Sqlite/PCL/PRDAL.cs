/*
 * Looks up route names in FWPRNames for a set of PR numbers. It either returns new PR objects or
 * copies the names onto PR objects the caller already holds. It keeps its own connection provider
 * and builds the IN list from the numbers as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Roadsoft.Shared.PCL;
using System.Data;

namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// SQLite implementation of IPRDAL which retrieves data about a PR from
    /// the database.
    /// </summary>
    public class PRDAL
        : IPRDAL
    {
        #region fields
        private IDBConnectionProvider _ConnectionProvider;
        #endregion

        #region query templates

        readonly string GET_PRS = "SELECT prs.PRNo, prs.Name as [FullName] FROM FWPRNames prs WHERE prs.PRNo IN ";
        
        #endregion

        #region Construtors

        /// <summary>
        /// Initializes a new instance of the <see cref="PRDAL"/> class.
        /// </summary>
        /// <param name="connectionProvider">The connection provider used to
        /// establish Database connections.</param>
        public PRDAL(IDBConnectionProvider connectionProvider)
        {
            _ConnectionProvider = connectionProvider;
        }

        #endregion


        #region IPRDAL Members

        public IDBConnectionProvider ConnectionProvider
        {
            get
            {
                return _ConnectionProvider;
            }
        }

        public void LoadPRNames(IEnumerable<PR> prs)
        {
            // ToDictionary throws when two PRs share a PRNo. PRs with no name row keep their
            // current Name, and if FWPRNames holds several rows for one PRNo, the last one read
            // wins.
            Dictionary<int, PR> dictionary = prs.ToDictionary(kvp => kvp.PRNo, kvp => kvp);

            var prList = RetrivePRs(dictionary.Keys);
            foreach (var item in prList)
            {
                dictionary[item.PRNo].Name = item.Name;
            }
        }

        public IEnumerable<PR> RetrivePRs(IEnumerable<Int32> prs)
        {
            StringBuilder query = new StringBuilder(GET_PRS).Append("(");
            foreach (int pr in prs)
            {
                query.Append(pr).Append(", ");
            }
            // A length of exactly GET_PRS plus "(" means no number was added, so an empty input
            // returns an empty list without a query. For input 12 and 40, the text ends in "IN
            // (12, 40, " and becomes "IN (12, 40)" after the trim.
            if (query.Length == GET_PRS.Length + 1)
            {
                return new List<PR>();
            }
            // This removes the trailing ", ".
            query.Remove(query.Length - 2, 2).Append(")");

            var table = Inline.GetDataTable(ConnectionProvider, true, query.ToString());
            List<PR> list = new List<PR>();
            foreach (DataRow row in table.Rows)
            {
                // Column 0 is PRNo and column 1 is the name aliased FullName, in the order of the
                // SELECT.
                var item = new PR(int.Parse(row.ItemArray[0].ToString()), row.ItemArray[1].ToString());
                list.Add(item);
            }

            return list.AsEnumerable().Cast<PR>();
        }


        #endregion
    }
}
