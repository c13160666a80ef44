/*
 * Process-wide holder for the driveway data access layer. Driveway's Load and Save dereference
 * OMDAL, so it must be set before either runs.
 */
namespace VELVATEC.Roadsoft.Driveway.OM
{
    public static class DAL
    {
        private static IDrivewayOMDataAccessLayer _DrivewayOMDAL;

        public static IDrivewayOMDataAccessLayer OMDAL
        {
            get { return _DrivewayOMDAL; }
            set
            {
                if (_DrivewayOMDAL != value)
                {
                    _DrivewayOMDAL = value;
                }
            }
        }
    }
}
