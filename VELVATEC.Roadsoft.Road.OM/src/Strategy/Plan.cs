/*
 * Records one treatment for one surface subtype in one strategy year, with lane-mile and cost
 * values; Subtype and Treatment are looked up by ID in the owning Strategy's lists.
 */
using System.Linq;
namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class Plan
    {
        #region constructor
        /// <summary>
        /// Strategy must be non-null; StrategyID is copied once, so later changes to either are not
        /// kept in sync.
        /// </summary>
        public Plan(Road.OM.Strategy.Strategy strategy)
        {
            this.Strategy = strategy;
            this.StrategyID = strategy.StrategyID;
        }
        #endregion

        public int ID { get; set; }
        public int StrategyID { get; set; }
        public Road.OM.Strategy.Strategy Strategy { get; set; }
        public Road.OM.Strategy.SurfaceSubtype Subtype { get { return Strategy.SubTypes.Where(x => x.ID == SubTypeID).FirstOrDefault(); } }
        public int SubTypeID { get; set; }
        public int TreatmentID { get; set; }
        /// <summary>
        /// Re-queried on each access; both TreatmentID and SubTypeID must match, otherwise null.
        /// </summary>
        public Road.OM.Strategy.Treatment Treatment { get { return Strategy.Treatments.Where(x => x.TreatmentID == TreatmentID && x.SubTypeID == SubTypeID).FirstOrDefault(); } }
        public int Year { get; set; }
        public decimal LaneMiles { get; set; }
        public decimal Applied { get; set; }
        public decimal Remaining { get; set; }
        public decimal CostPerLaneMile { get; set; }
        public bool Projects { get; set; }
        public int ProjectID { get; set; }
        public bool Optimized { get; set; }

        public int TreatmentType { get; set; }

        public override string ToString()
        {
            // Year is 1-based, so BaseYear 2020 with Year 3 gives 2022; throws if either lookup
            // finds nothing.
            return string.Format("Year: {0}, Subtype: {1}, Treatment: {2}", Strategy.BaseYear + Year - 1, Subtype.RoadOM.Description, Treatment.Name);
        }
    }
}
