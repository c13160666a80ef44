/*
 * Holds one planner filter's settings: a planner ID, a filter ID, a number of years, an inflation
 * rate and an evaluation date. Each property's setter writes its backing field only when the new
 * value differs from the stored one.
 */
using System;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class PlannerFilter
    {
        private int _PlannerID;
        public int PlannerID { get { return _PlannerID; } set { if(_PlannerID != value) { _PlannerID = value; } } }

        private string _PlanName;

        /// <summary>
        /// FilterID is a short, unlike the int PlannerID, so only values in the 16-bit range fit.
        /// </summary>
        private short _FilterID;
        public short FilterID { get { return _FilterID; } set { if (_FilterID != value) { _FilterID = value; } } }

        private int _Years;
        public int Years { get { return _Years; } set { if (_Years != value) { _Years = value; } } }

        private decimal _Inflation;
        public decimal Inflation { get { return _Inflation; } set { if (_Inflation != value) { _Inflation = value; } } }

        private DateTime _EvalDate;
        public DateTime EvalDate { get { return _EvalDate; } set { if (_EvalDate != value) { _EvalDate = value; } } }
    }
}
