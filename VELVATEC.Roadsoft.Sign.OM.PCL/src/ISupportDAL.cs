#region USINGS

using System.Data;
using System.Data.Common;

using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for Support.
    /// </summary>
    public interface ISupportDAL : IDAL
    {
        /// <summary>
        /// Reorders Sorting the signs for the Support from greatest to least.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        void ReorderSigns(int supportID);

        /// <summary>
        /// Deletes the support from the list.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        void Delete(int supportID);

        /// <summary>
        /// Archives the specified support ID.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        void Archive(int supportID);

        /// <summary>
        /// Returns the most recent LastInspectionID for the given Support as stored in the "Support" table.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of LastInspectionID.</returns>
        DataTable GetLastInspectionID(int supportID, System.Data.Common.DbTransaction transaction);

        /// <summary>
        /// Gets the maximum functional category.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        /// <returns>The maximum functional category.</returns>
        short GetMaxFunctionCategory(int supportID);

        /// <summary>
        /// Returns the Support record for the corresponding supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of all Support records.</returns>
        DataTable GetSupport(int supportID);

        /// <summary>
        /// Gets the supports by prno.
        /// </summary>
        /// <param name="prno">The prno.</param>
        /// <returns>Data table of the matching supports.</returns>
        DataTable GetSupports(int prno);

        /// <summary>
        /// Un-Archives the specified support ID.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        void UnArchive(int supportID);

        /// <summary>
        /// Should share the transaction that created the inspection, so the support's last
        /// inspection pointer and the inspection commit or roll back together.
        /// </summary>
        void UpdateLastInspectionID(int inspectionID, int supportID, System.Data.Common.DbTransaction transaction);
    }
}
