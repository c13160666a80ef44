/*
 * Carries a PointMark as event data. The constructor stores the marking, and the public property
 * lets any holder of these arguments read or replace it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public class UpdatePointMarkEventArgs : EventArgs
    {

        private PointMark _PointMark;


        public UpdatePointMarkEventArgs(PointMark pointMark)
        {
            _PointMark = pointMark;
        }


        public PointMark PointMark
        {
            [DebuggerStepThrough] get { return _PointMark; }
            set
            {
                if (_PointMark != value)
                {
                    _PointMark = value;
                }
            }
        }
    }
}
