/*
 * Data-access contract for LinearMark records: Create places a mark on a segment with its type,
 * material, width and offset units, offset side, memo, lToROffset, measurements and recessed flag;
 * retrievals return sortable binding lists of all, by type, by segment, or through RetrieveAmount
 * with an int limit, and Delete takes a mark or a segment.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using System;
using System.Data;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearMarkDAL : IDAL
    {
        LinearMark Create(Segment segment, LinearMarkType markType, MaterialLookupValue material,
            WidthUnit widthUnit, OffsetSideLookupValue offsetSide, OffsetUnit offsetUnit,
            string memo, int lToROffset, LinearMark.Measurements meas, Boolean recessed);

        SortableBindingList<LinearMark> Retrieve();

        SortableBindingList<LinearMark> RetrieveByType(LinearMarkType type);

        SortableBindingList<LinearMark> RetrieveBySegment(Segment segment);

        SortableBindingList<LinearMark> RetrieveAmount(int limit);

        void Update(LinearMark lpm);

        void Delete(LinearMark mark);

        void Delete(Segment segment);

        LinearMark Default();

        SortableBindingList<LinearMark> PopulateList(DataTable markT);
    }
}
