/*
 * Routine maintenance data access for both maintenance records and their KindInformation entries,
 * each with its own store and delete call: DeleteFromDatabase removes a record, while Delete
 * removes a kind.
 */
using DALRINOR.Common.DB.PCL;
using System;
using System.Collections.Generic;

namespace VELVATEC.Roadsoft.Road.OM
{
    public interface IRoutineMaintenanceDAL : IDAL
    {
        RoutineMaintenance LoadByID(Int32 ID);
        RoutineMaintenance.KindInformation GetKindByID(Int32 id);

        void Store(RoutineMaintenance routineMaintenance);

        void Store(RoutineMaintenance routineMaintenance, Guid SessionId);

        /// <summary>
        /// Segment here is this namespace's road segment type, while GetSegments and the last
        /// GetAllRoutineMaintenance overload use the nested RoutineMaintenance.Segment type
        /// instead.
        /// </summary>
        void Store(RoutineMaintenance routineMaintenance, Segment segment);

        void Store(RoutineMaintenance routineMaintenance, List<int> omSegmentIds);

        void DeleteFromDatabase(RoutineMaintenance routineMaintenance);

        void Store(RoutineMaintenance.KindInformation routineMaintenanceKind);

        void Delete(RoutineMaintenance.KindInformation kind);

        IEnumerable<RoutineMaintenance> GetAllRoutineMaintenance();

        IEnumerable<RoutineMaintenance.KindInformation> GetAllKinds();

        IEnumerable<RoutineMaintenance.Segment> GetSegments(Int32 ID);

        IEnumerable<RoutineMaintenance> GetAllRoutineMaintenance(RoutineMaintenance.Segment segment);
    }
}
