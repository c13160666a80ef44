/*
 * Data-access contract for Inspection records, extending IDAL: Create takes the date, framework
 * segment, condition, inspector, night flag, work priority and memo, and the Retrieve overloads
 * return sortable binding lists of all or filtered by condition, framework segment or segment.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using System;
using System.Data;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface IInspectionDAL : IDAL
    {
        Inspection Create(DateTime date, IFrameworkSegment fwSegID, ConditionLookupValue condition,
            string inspector, bool nightInspection, int workPriority, string memo);

        void Delete(Inspection inspection);

        SortableBindingList<Inspection> PopulateList(DataTable inspT);

        SortableBindingList<Inspection> Retrieve(ConditionLookupValue condition);

        SortableBindingList<Inspection> Retrieve(FrameworkSegment frameworkSegment);

        SortableBindingList<Inspection> Retrieve(Segment segment);

        SortableBindingList<Inspection> Retrieve();

        void Update(Inspection inspection);
    }
}
