/*
 * Holds the data access layer whose ConnectionProvider the lookups and RoadSplitUtilities read
 * through OMDAL. It must be assigned before any of them build a query.
 */
using System.Diagnostics;

namespace VELVATEC.Roadsoft.Road.OM
{
    public static class DAL
    {
        static IRoadOMDataAccessLayer _RoadOMDAL;

        public static IRoadOMDataAccessLayer OMDAL
        {
            [DebuggerStepThrough]
            get
            {
                return _RoadOMDAL;
            }
            [DebuggerStepThrough]
            set
            {
                // Assigns only when the new value differs; the check has no other effect here.
                if (_RoadOMDAL != value)
                {
                    _RoadOMDAL = value;
                }
            }
        }
    }
}
