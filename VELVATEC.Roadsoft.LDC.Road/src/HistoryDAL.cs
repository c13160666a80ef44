/*
 * Gives the history data-access interface a form that touches no database: the constructor only
 * passes the connection provider to DALBase, and both delete and save throw
 * NotImplementedException.
 */
using System;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class HistoryDAL : DALBase, IHistoryDAL
    {
        public HistoryDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int id)
        {
            throw new NotImplementedException("History Delete is not implemented for LDC.");
        }

        public int Save(History history)
        {
            throw new NotImplementedException("History Save is not implemented for LDC.");
        }
    }
}
