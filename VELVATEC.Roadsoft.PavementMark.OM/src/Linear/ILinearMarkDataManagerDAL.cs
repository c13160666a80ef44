/*
 * Data-access contract for segment shapes: both create methods return an int, DeleteShape takes an
 * Int32 uid, and GetLinearMarkPRNoData returns a PRSortableBindingList.
 */
using DALRINOR.Common.DB.PCL;
using System;
using VELVATEC.Roadsoft.PavementMark.TempObjectsFromRS;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearMarkDataManagerDAL : IDAL
    {
        Int32 CreateShapeFromFrameworkShape(int uid, Segment newSegment);

        void DeleteShape(Int32 uid);

        PRSortableBindingList GetLinearMarkPRNoData();

        int CreateShape(Segment seg);
    }
}
