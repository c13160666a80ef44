/*
 * Gives the ADT data-access interface a form that does no database work here: the constructor only
 * hands the connection provider to DALBase, and delete, duplicate check and save each throw
 * NotImplementedException, so callers must not reach them.
 */
using System;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class ADTDAL : DALBase, IADTDAL
    {
        public ADTDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int id)
        {
            throw new NotImplementedException("ADT Delete is not implemented for LDC.");
        }

        public bool IsDuplicate(ADT adt)
        {
            throw new NotImplementedException("ADT IsDuplicate is not implemented for LDC.");
        }

        public int Save(ADT adt)
        {
            throw new NotImplementedException("ADT Save is not implemented for LDC.");
        }
    }
}
