using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for RetroControlGroup.
    /// </summary>
    public interface IRetroControlGroupDAL : IDAL
    {
        /// <summary>
        /// Deletes the associated record from the db.
        /// </summary>
        /// <param name="retroControlGroupID">The ID of the entry ot be deleted from the database.</param>
        void Delete(int retroControlGroupID);

        /// <summary>
        /// Returns all the retro control group records for the passed in retroControlGroupID.
        /// </summary>
        /// <param name="retroControlGroupID">The retro control group identifier.</param>
        /// <returns>All retro control group records.</returns>
        DataTable GetRetroControlGroup(int retroControlGroupID);

        /// <summary>
        /// Returns all RetroControlGroups.
        /// </summary>
        /// <returns>Data table of all RetroControlGroups.</returns>
        DataTable GetRetroControlGroups();

        /// <summary>
        /// Returns all control signs assigned to the passed in control blanket group.
        /// </summary>
        /// <param name="retroControlGroupID">The retro control group identifier.</param>
        /// <returns>Total signs assigned.</returns>
        int? SignsAssigned(int retroControlGroupID);

        /// <summary>
        /// Save the given RetroControlGroup. It can either be a new or existing record.
        /// </summary>
        /// <param name="retroControlGroup">The RetroControlGroup to persist.</param>
        void Save(RetroControlGroup retroControlGroup);

    }
}
