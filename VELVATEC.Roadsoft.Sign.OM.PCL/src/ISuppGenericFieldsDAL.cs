using DALRINOR.Common.DB.PCL;

using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Abstraction for getting generic fields for sign supports.
    /// </summary>
    public interface ISuppGenericFieldsDAL : IDAL
    {
        /// <summary>
        /// Gets the generic fields for the support in numeric form
        /// </summary>
        DataTable GetGenericFields(int supportID);

        /// <summary>
        /// Saves the support generic fields to the database
        /// </summary>
        void Save(SuppGenericFields SuppGenerics);
    }
}
