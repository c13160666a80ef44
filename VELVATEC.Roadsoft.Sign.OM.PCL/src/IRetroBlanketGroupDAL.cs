using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for RetroBlanketGroup.
    /// </summary>
    public interface IRetroBlanketGroupDAL : IDAL
    {
        /// <summary>
        /// Deletes the associated record from the db.
        /// </summary>
        /// <param name="retroBlanketGroupID">The ID of the entry to be deleted from the database.</param>
        void Delete(int retroBlanketGroupID);

        /// <summary>
        /// Returns the RetroBlanketGroup record corresponding to the retroBlanketGroupID.
        /// </summary>
        /// <param name="retroBlanketGroupID">The retroBlanketGroupID to filter by.</param>
        /// <returns>Data table of all RetroBlanketGroup records.</returns>
        DataTable GetRetroBlanketGroup(int retroBlanketGroupID);

        /// <summary>
        /// Returns all RetroBlanketGroup records.
        /// </summary>
        /// <returns>Data table of all RetroBlanketGroup records.</returns>
        DataTable GetRetroBlanketGroups();

        /// <summary>
        /// Returns all control signs assigned to the passed in blanket group.
        /// </summary>
        /// <param name="retroBlanketGroupID">The retro blanket group identifier.</param>
        /// <returns>Total signs assigned.</returns>
        int? SignsAssigned(int retroBlanketGroupID);

        /// <summary>
        /// Save the given RetroBlanketGroup. It can either be a new or existing record.
        /// </summary>
        /// <param name="retroBlanketGroup">The RetroBlanketGroup to persist.</param>
        void Save(RetroBlanketGroup retroBlanketGroup);
    }
}
