/*
 * Shared data access entry point. It exposes the data access objects for framework segments, the
 * file store, FW changes, their contact info and PR details.
 */
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.FileStore.DAL;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.Shared
{
    public interface ISharedOMDataAccessLayer : IDAL
    {
        IFrameworkSegmentDAL FrameworkSegment { get; }
        IFileStoreDAL FileStoreDal { get; }
        IFWChangeDAL FWChange { get; }
        IFWChangeContactInfoDAL FWChangeContactInfo { get; }
        IPRDetailsDAL PRDetails { get; }
    }
}
