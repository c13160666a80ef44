/*
 * Single IDAL object exposing nine read-only DAL properties, so callers reach mark, segment,
 * shape, type, partial type, inspection, project, collection and default storage from one place.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface ILinearMarkOMDataAccessLayer : IDAL
    {
        ILinearMarkDAL LinearMark { get; }
        ISegmentDAL Segment { get; }
        ILinearMarkDataManagerDAL LinearMarkDataManager { get; }
        ILinearMarkTypeDAL LinearMarkType { get; }
        IInspectionDAL Inspection { get; }
        IProjectDAL Project { get; }
        IDataCollectDAL DataCollect { get; }
        ILinearDefaultDAL LinearDefault { get; }
        ILinearMarkTypePartialDAL LinearMarkTypePartial { get; }
    }
}
