namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Facts about the open framework that the modules need without a reference to the program;
    /// the framework version object registers itself here when it is built or loaded.
    /// </summary>
    public static class SharedRoadsoftUtils
    {
        private const double FeetPerMile = 5280;
        private const double SquareFeetPerSquareYard = 9;
        private const double LaneWidthFeet = 12;

        public static IFWVersionInfo FWVersionInfo { get; private set; }

        public static bool IsMichigan => FWVersionInfo != null && FWVersionInfo.IsMichigan;

        public static void Initialize(IFWVersionInfo versionInfo)
        {
            FWVersionInfo = versionInfo;
        }

        /// <summary>
        /// Cost of a treatment per lane mile. Widths are in feet, unit costs per square yard; the
        /// road is taken to carry one lane per 12 feet of width. A road without width gives -1,
        /// which marks the treatment as not applicable.
        /// </summary>
        public static double GetCostPerLaneMile(double roadWidth, double surfaceCost, double leftShoulderWidth, double rightShoulderWidth, double shoulderCost)
        {
            if (roadWidth <= 0)
            {
                return -1;
            }
            double lanes = System.Math.Max(1, System.Math.Round(roadWidth / LaneWidthFeet));
            double surfaceYards = roadWidth * FeetPerMile / SquareFeetPerSquareYard;
            double shoulderYards = (leftShoulderWidth + rightShoulderWidth) * FeetPerMile / SquareFeetPerSquareYard;
            return (surfaceYards * surfaceCost + shoulderYards * shoulderCost) / lanes;
        }
    }
}
