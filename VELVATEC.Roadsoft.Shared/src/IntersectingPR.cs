/*
 * Defines two PR subclasses: IntersectingPR carries a fixed milepoint, and PRDetails holds
 * settable BMP and EMP values.
 */
using System.Collections.Generic;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.Shared
{
    public class IntersectingPR : PR
    {
        private decimal _Milepoint;
        public decimal Milepoint => _Milepoint;
        public IntersectingPR(int prno, string name, decimal milepoint) : base(prno, name)
        {
            _Milepoint = milepoint;
        }
    }
    public class PRDetails : PR
    {
        private decimal _BMP;
        private decimal _EMP;
        private List<IntersectingPR> _IntersectingPRs;
        public List<IntersectingPR> IntersectingPRs => _IntersectingPRs;
        public decimal EMP { get => _EMP; set => _EMP = value; }
        public decimal BMP { get => _BMP; set => _BMP = value; }
        public PRDetails(int prno, string name) : base(prno, name)
        {
            // The intersecting list is loaded once, during construction, through the data-access
            // layer, before BMP and EMP are set.
            _IntersectingPRs = DALShared.OMDAL.PRDetails.GetIntersectingPRs(this);
        }
    }
}
