using VELVATEC.Roadsoft.Shared.FileStore.DAL;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    public partial class FileStoreManager
    {
        /// <summary>The file store data access of the open database.</summary>
        private static IFileStoreDAL FileStoreDal => DALShared.OMDAL.FileStoreDal;
    }

    public partial class FileStoreFile
    {
        private static IFileStoreDAL FileStoreDal => DALShared.OMDAL.FileStoreDal;
    }
}
