using System.Diagnostics;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public partial class SignSQLiteDataAccessLayer
    {
        private SignGenericFieldsDAL _SignGenericFieldsDAL;
        /// <summary>
        /// The DAL is created on first read and reused after; both generic DALs share this layer's
        /// ConnectionProvider.
        /// </summary>
        public ISignGenericFieldsDAL SignGenericFields { [DebuggerStepThrough] get => _SignGenericFieldsDAL ?? (_SignGenericFieldsDAL = new SignGenericFieldsDAL(ConnectionProvider)); }

        private SuppGenericFieldsDAL _SuppGenericFieldsDAL;
        public ISuppGenericFieldsDAL SuppGenericFields { [DebuggerStepThrough] get => _SuppGenericFieldsDAL ?? (_SuppGenericFieldsDAL = new SuppGenericFieldsDAL(ConnectionProvider)); }
    }
}
