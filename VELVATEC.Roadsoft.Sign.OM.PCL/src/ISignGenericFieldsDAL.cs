using DALRINOR.Common.DB.PCL;

using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Abstraction for getting generic fields for signs.
    /// </summary>
    public interface ISignGenericFieldsDAL : IDAL
    {
        /// <summary>
        /// Gets the generic fields for the sign in numeric form
        /// </summary>
        DataTable GetGenericFields(int SignID, int SupportID);

        /// <summary>
        /// Saves the sign generic fields to the database
        /// </summary>
        void Save(SignGenericFields SignGenerics);
    }
}
