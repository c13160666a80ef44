/*
 * Fulfils the surface subtype data-access interface on the shared connection-provider base, but
 * each of its four operations throws NotImplementedException, so no subtype is ever read or
 * written here.
 */
using System;
using VELVATEC.Roadsoft.Road.OM;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class SurfaceSubtypeDAL : DALBase, VELVATEC.Roadsoft.Road.OM.ISurfaceSubtypeDAL
    {
        #region Constructors

        public SurfaceSubtypeDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion

        public SurfaceSubtype Insert(SurfaceSubtype surfaceSubtype)
        {
            throw new NotImplementedException("Insert should only be called from Roadsoft.");
        }

        /// <summary>
        /// A missing or unknown ID does not produce null: every call throws, so callers cannot use
        /// this method to test whether a subtype exists.
        /// </summary>
        public SurfaceSubtype LoadFromID(int subtypeID)
        {
            throw new NotImplementedException("This is not coded in the LDC.");
        }

        public void Update(SurfaceSubtype surfaceSubtype)
        {
            throw new NotImplementedException("Update should only be called from Roadsoft.");
        }

        public void Delete(SurfaceSubtype surfaceSubtype)
        {
            throw new NotImplementedException("Delete should only be called from Roadsoft.");
        }
    }
}
