/*
 * Holds a single process-wide point mark data access layer in a static field. It is read and
 * replaced through OMDAL, and nothing here creates it, so it stays null until a caller assigns
 * one.
 */
using System.Diagnostics;
using DALRINOR.Entity.View.Core;
using DALRINOR.Entity.Core;
using DALRINOR.Entity.Storage;
using System.Security.Cryptography;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public static class DAL
    {
        static IPointMarkOMDataAccessLayer _PointMarkOMDAL;
        public static IPointMarkOMDataAccessLayer OMDAL
        {
            [DebuggerStepThrough]
            get { return _PointMarkOMDAL; }
            // The field is left as it is only when it already holds a non-null layer equal to the
            // new value; assigning null clears it.
            [DebuggerStepThrough]
            set { if (_PointMarkOMDAL == null || _PointMarkOMDAL != value) { _PointMarkOMDAL = value; } }
        }
    }
}
