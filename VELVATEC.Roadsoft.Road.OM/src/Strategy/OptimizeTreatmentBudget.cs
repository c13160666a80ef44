/*
 * Plain data record like the subtype budget, but also keyed by treatment, holding long minimum and
 * maximum budgets.
 */
namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class OptimizeTreatmentBudget
    {
        public int ID { get; set; }
        public int StrategyID { get; set; }
        public int SubtypeID { get; set; }
        public int TreatmentID { get; set; }
        public int Year { get; set; }
        public long MinBudget { get; set; }
        public long MaxBudget { get; set; }
    }
}
