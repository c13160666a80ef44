using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SignCondition.
    /// </summary>
    public interface ISignConditionDAL : IDAL
    {
        /// <summary>
        /// Returns SignCondition records for the inspectionID, supportID and signID.
        /// </summary>
        /// <param name="inspectionID">The inspectionID to filter by.</param>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <param name="signID">The signID to filter by.</param>
        /// <returns>Data table of SignCondition records.</returns>
        DataTable GetSignCondition(int inspectionID, int supportID, int signID);

        /// <summary>
        /// Returns SignCondition records for the inspectionID.
        /// </summary>
        /// <param name="inspectionID">The inspection ID to filter by.</param>
        /// <returns>Data table of SignCondition records.</returns>
        DataTable GetSignConditions(int inspectionID);

        /// <summary>
        /// Save the given SignCondition. It can either be a new or existing record.
        /// </summary>
        /// <param name="signCondition">The SignCondition to persist.</param>
        void Save(SignCondition signCondition, System.Data.Common.DbTransaction transaction);
    }
}
