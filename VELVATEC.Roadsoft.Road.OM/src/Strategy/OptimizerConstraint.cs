/*
 * Flattens three levels of long minimum and maximum budgets into one row, one for the strategy's
 * year, one per subtype and one per treatment, told apart by ST_ and TR_ prefixes.
 */
namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class OptimizerConstraint
    {
        public int ID { get; set; }
        public int StrategyID { get; set; }
        public int Year { get; set; }
        public long MinBudget { get; set; }
        public long MaxBudget { get; set; }
        public int SubTypeID { get; set; }
        public long ST_MinBudget { get; set; }
        public long ST_MaxBudget { get; set; }
        public int TreatmentID { get; set; }
        public long TR_MinBudget { get; set; }
        public long TR_MaxBudget { get; set; }
    }
}
