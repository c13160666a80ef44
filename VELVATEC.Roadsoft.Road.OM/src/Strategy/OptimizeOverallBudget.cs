namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    /// <summary>
    /// Yearly minimum and maximum budget of a whole strategy.
    /// </summary>
    public class OptimizeOverallBudget
    {
        public int ID { get; set; }
        public int StrategyID { get; set; }
        public int Year { get; set; }
        public long MinBudget { get; set; }
        public long MaxBudget { get; set; }
    }
}
