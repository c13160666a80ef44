/*
 * Data-access contract for Segment records, with lookups by ID, uid, PR or framework segment and
 * RetrieveUID going from a segment to its uid. RetrieveByFrameworkSegment and RetrieveByPR default
 * archived to false, so callers that omit it pass false.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using System.Data;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ISegmentDAL : IDAL
    {
        /// <summary>
        /// Takes the segment by ref, so an implementation may replace the caller's variable.
        /// </summary>
        Segment Create(ref Segment segment);

        Segment CreateTestSegment(PR pr);

        void Delete(Segment segment);

        Segment First();

        SortableBindingList<Segment> PopulateList(DataTable segT);

        SortableBindingList<Segment> Retrieve();

        SortableBindingList<Segment> RetrieveByFrameworkSegment(IFrameworkSegment frameworkSegment, bool joinWithShapeTable, bool archived = false);

        Segment RetrieveByID(int segmentID);

        SortableBindingList<Segment> RetrieveByPR(PR prno, bool archived = false);

        Segment RetrieveByUID(int uid);

        int RetrieveUID(Segment segment);

        void Update(Segment segment);
    }
}
