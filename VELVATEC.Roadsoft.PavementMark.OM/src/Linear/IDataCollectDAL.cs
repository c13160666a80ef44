/*
 * Data-access contract for DataCollect records, extending IDAL: Create takes a collection date,
 * notes and work crew, Delete and Update take an existing record, and the lookups return one
 * record or a sortable binding list of all, by framework segment, by segment or between two dates.
 */
using DALRINOR.Common.DB.PCL;
using System;
using System.Data;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface IDataCollectDAL : IDAL
    {
        DataCollect Create(DateTime collectionDate, string notes, string workCrew);

        void Delete(DataCollect collect);

        DataCollect First();

        /// <summary>
        /// Builds a list from a DataTable the caller already holds, where the Retrieve overloads
        /// take only filters.
        /// </summary>
        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<DataCollect> PopulateList(DataTable collectT);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<DataCollect> Retrieve();

        DataCollect Retrieve(int id);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<DataCollect> Retrieve(FrameworkSegment fwseg);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<DataCollect> Retrieve(Segment segment);

        DALRINOR.Common.WinForms.BindingLists.SortableBindingList<DataCollect> Retrieve(DateTime start, DateTime end);

        void Update(DataCollect collect);

        DataCollect CurrentOrDefault();
    }
}
