#region USINGS

using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for Inspection.
    /// </summary>
    public interface IInspectionDAL : IDAL
    {
        /// <summary>
        /// Deletes the specified inspection from the DB.
        /// </summary>
        /// <param name="inspection">The inspection to be deleted.</param>
        void Delete(Inspection inspection, System.Data.Common.DbTransaction transction);

        /// <summary>
        /// Returns all Inspection records for the specified supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of all Inspection records for a support.</returns>
        DataTable GetInspections(int supportID);

        /// <summary>
        /// Returns all inspections from oldest to newst for a particular supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>DataTable of inspections.</returns>
        DataTable GetOldestFirst(int supportID, System.Data.Common.DbTransaction transaction);

        /// <summary>
        /// Returns Inspection records for the specified inspectionID.
        /// </summary>
        /// <param name="inspectionID">The inspectionID to filter by.</param>
        /// <returns>Data table of Inspection records for a inspection.</returns>
        DataTable GetInspection(int inspectionID);

        /// <summary>
        /// Gets the last inspection for a Support.
        /// </summary>
        /// <param name="supportID">The supportID.</param>
        /// <returns>The DataTable with last inspection.</returns>
        DataTable GetLastInspection(int supportID);

        /// <summary>
        /// Returns the priority (1,2 or 3) associated with the condition or 
        /// obstruction for the give sign type. (Mostly priority is based on sign type)
        /// </summary>
        /// <param name="conditionOrObstruction">The condition or obstruction value.</param>
        /// <param name="signType">The sign type value.</param>
        /// <returns>The priority based on the passed in values.</returns>
        short PriorityConvert(short conditionOrObstruction, byte signType);

        /// <summary>
        /// Returns the priority (1,2 or 3) associated with the condition or 
        /// obstruction for the give sign type. (Mostly priority is based on sign type)
        /// </summary>
        /// <param name="conditionOrObstruction">The condition or obstruction value.</param>
        /// <param name="signType">The sign type value.</param>
        /// <param name="transaction">The db transaction.</param>
        /// <returns>The priority based on the passed in values.</returns>
        short PriorityConvert(short conditionOrObstruction, byte signType, System.Data.Common.DbTransaction transaction);

        /// <summary>
        /// Returns the priority (1,2 or 3) associated with the condition or 
        /// obstruction for the give sign type. (Mostly priority is based on sign type)
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="signType">The sign type.</param>
        /// <returns>The priority based on the passed in values.</returns>
        short PriorityConvert(Condition condition, byte signType);

        /// <summary>
        /// Returns the priority (1,2 or 3) associated with the condition or 
        /// obstruction for the give sign type. (Mostly priority is based on sign type)
        /// </summary>
        /// <param name="obstruction">The obstruction.</param>
        /// <param name="signType">The sign type.</param>
        /// <returns>The priority based on the passed in values.</returns>
        short PriorityConvert(Obstruction obstruction, byte signType);

        /// <summary>
        /// Save the given Inspection. The Inspection should be a new record.
        /// </summary>
        /// <param name="inspection">The inspection to persist.</param>
        void Save(Inspection inspection, System.Data.Common.DbTransaction transaction);

        /// <summary>
        /// Sets the priorities for any work orders that trip the priority requirements.
        /// </summary>
        /// <param name="inspectionId">The ID of the inspection to set the priorities for.</param>
        /// <param name="conditionPriority">The priority to use for conditions.</param>
        /// <param name="obstrutionPriority">The priority to use for obstructions.</param>
        /// <param name="transaction">The db transaction.</param>
        void SetPriorities(int inspectionId, int? conditionPriority, int? obstrutionPriority, System.Data.Common.DbTransaction transaction);
        /// <summary>
        /// Returns the new inspection ID, which callers pass on to UpdateLastInspectionID on the
        /// support and sign.
        /// </summary>
        int Create(Inspection inspection);

        /// <summary>
        /// Clones the inspection for work order assets.
        /// </summary>
        /// <param name="inspectionID">The inspection identifier.</param>
        /// <param name="workOrderId">The work order identifier.</param>
        /// <param name="supportID">The support identifier.</param>
        void CloneInspectionForWorkOrderAssets(int inspectionID, int workOrderId, int supportID);
    }
}
