using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// The entity context of the point marking custom fields ([dbo.PMARK_PointCustomFields]).
    /// </summary>
    public class PointMarkDBContext : DBContext
    {
        public DBSet<PointMarkCustomFieldsAddOn> PointMarkCustomFields { get; set; }

        public PointMarkDBContext(IDBConnectionProvider connectionProvider)
            : base(connectionProvider, connectionProvider.LanguageService)
        {
        }
    }
}
