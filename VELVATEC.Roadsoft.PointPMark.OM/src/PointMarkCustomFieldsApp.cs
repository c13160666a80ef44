/*
 * Holds the static database context that PointMarkCustomFieldsAddOn reads. It stays null until
 * Initialize builds it from a connection provider, and each later call replaces it.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using VELVATEC.Roadsoft.PointPMark.OM;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public class PointMarkCustomFieldsApp
    {

        public static PointMarkDBContext DBContext { get; private set; }

        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            DBContext = new PointMarkDBContext(connectionProvider);
        }
    }
}
