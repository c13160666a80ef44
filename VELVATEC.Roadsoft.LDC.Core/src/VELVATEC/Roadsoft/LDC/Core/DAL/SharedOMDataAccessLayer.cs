using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.FileStore.DAL;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary>
    /// The shared data layer of an LDC database (DALShared.OMDAL): framework segments, stored files, framework change
    /// requests and route details, each created on first use on this connection.
    /// </summary>
    public class SharedOMDataAccessLayer : DALBase, ISharedOMDataAccessLayer
    {
        private IFrameworkSegmentDAL _FrameworkSegment;
        private IFileStoreDAL _FileStoreDal;
        private IFWChangeDAL _FWChange;
        private IFWChangeContactInfoDAL _FWChangeContactInfo;
        private IPRDetailsDAL _PRDetails;

        public SharedOMDataAccessLayer(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public IFrameworkSegmentDAL FrameworkSegment => _FrameworkSegment ?? (_FrameworkSegment = new FrameworkSegmentDAL(ConnectionProvider));

        public IFileStoreDAL FileStoreDal => _FileStoreDal ?? (_FileStoreDal = new FileStoreDAL(ConnectionProvider));

        public IFWChangeDAL FWChange => _FWChange ?? (_FWChange = new FWChangeDAL(ConnectionProvider));

        public IFWChangeContactInfoDAL FWChangeContactInfo => _FWChangeContactInfo ?? (_FWChangeContactInfo = new FWChangeContactInfoDAL(ConnectionProvider));

        public IPRDetailsDAL PRDetails => _PRDetails ?? (_PRDetails = new PRDetailsDAL(ConnectionProvider));
    }
}
