#region USINGS

using System.Data;
using DALRINOR.Common.DB.PCL;
using System.Data.Common;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for Sign.
    /// </summary>
    public interface ISignDAL : IDAL
    {
        /// <summary>
        /// Reorders Ordering the signs for the support.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        void Reorder(int supportID, int ordering = 0, int? signID = null);

        /// <summary>
        /// Deletes the sign from the list.
        /// </summary>
        /// <param name="signID">The sign identifier.</param>
        /// <param name="supportID">The support identifier.</param>
        void Delete(int signID, int supportID);

        /// <summary>
        /// Archives the specified sign ID.
        /// </summary>
        /// <param name="signID">The sign identifier.</param>
        /// <param name="supportID">The support identifier.</param>
        void Archive(int signID, int supportID);

        /// <summary>
        /// Un-Archives the specified sign ID.
        /// </summary>
        /// <param name="signID">The sign identifier.</param>
        /// <param name="supportID">The support identifier.</param>
        void UnArchive(int signID, int supportID);

        /// <summary>
        /// Returns the weighting data used to rank a sign on its support.
        /// </summary>
        DataTable GetCategoryWeight(int supportID, int signID);
        /// <summary>
        /// Takes a transaction so the read sees rows written earlier in the same inspection save
        /// before that save commits.
        /// </summary>
        DataTable GetLastInspectionID(int supportID, int signID, System.Data.Common.DbTransaction transaction);

        /// <summary>
        /// Returns the Sign record for the specified signID and supportID.
        /// </summary>
        /// <param name="signID">The signID to filter by.</param>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of the Sign record.</returns>
        DataTable GetSign(int signID, int supportID);

        /// <summary>
        /// Gets the mutcd.
        /// </summary>
        /// <param name="signID">The sign identifier.</param>
        /// <returns>The MUTCD value</returns>
        MUTCD GetMUTCD(int signID);

        /// <summary>
        /// Gets all sign DT for a support.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        /// <returns>The signs in a DT.</returns>
        DataTable GetSigns(int supportID);
        /// <summary>
        /// Run inside the same transaction as the inspection save, so the sign never points at an
        /// inspection that was rolled back.
        /// </summary>
        void UpdateLastInspectionID(int inspectionID, int supportID, int signID, System.Data.Common.DbTransaction transaction);
    }
}
