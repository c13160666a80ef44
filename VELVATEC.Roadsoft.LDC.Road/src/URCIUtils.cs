using System;
using System.Collections.Generic;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// The unsurfaced road condition index (URCI) arithmetic: sample area, distress density (percent of the sample
    /// area), the deduct value of each distress read off its deduct curve, and the URCI from the total deduct value
    /// corrected for the number q of deducts above 5.
    /// </summary>
    public static class URCIUtils
    {
        private const double FEET_PER_MILE = 5280.0;

        /// <summary>
        /// Densities (percent) at which the deduct curves are given; values between them are read on a log scale.
        /// </summary>
        private static readonly double[] CurveDensities = { 0.1, 1, 10, 100 };

        /// <summary>
        /// Deduct values at <see cref="CurveDensities"/> for each distress: low, medium and high severity.
        /// </summary>
        private static readonly Dictionary<URCI_DistressType, double[][]> DeductCurves = new Dictionary<URCI_DistressType, double[][]>
        {
            { URCI_DistressType.ImproperCrossSection, new[] { new double[] { 0, 2, 12, 22 }, new double[] { 1, 5, 25, 40 }, new double[] { 2, 10, 35, 50 } } },
            { URCI_DistressType.InadequateRoadsideDrainage, new[] { new double[] { 0, 3, 12, 22 }, new double[] { 2, 8, 25, 38 }, new double[] { 4, 14, 35, 50 } } },
            { URCI_DistressType.Corrugations, new[] { new double[] { 0, 2, 10, 25 }, new double[] { 1, 6, 22, 45 }, new double[] { 3, 12, 35, 62 } } },
            { URCI_DistressType.Potholes, new[] { new double[] { 1, 7, 33, 55 }, new double[] { 3, 15, 50, 80 }, new double[] { 6, 25, 65, 95 } } },
            { URCI_DistressType.Rutting, new[] { new double[] { 0, 4, 15, 30 }, new double[] { 1, 8, 28, 45 }, new double[] { 3, 14, 40, 60 } } },
            { URCI_DistressType.LooseAggregate, new[] { new double[] { 0, 2, 8, 15 }, new double[] { 1, 5, 15, 28 }, new double[] { 2, 10, 25, 40 } } },
        };

        /// <summary>
        /// Dust is rated by severity alone (the cloud behind the vehicle), whatever its extent.
        /// </summary>
        private static readonly double[] DustDeducts = { 2, 4, 15 };

        public static double GetAreaInSquareFeet(short width, decimal bmp, decimal emp)
        {
            return width * (double)Math.Abs(emp - bmp) * FEET_PER_MILE;
        }

        public static double GetDensity(short area, double quantity)
        {
            return area <= 0 ? 0 : Math.Round(quantity / area * 100.0, 1);
        }

        public static short GetDeductValue(URCI_DistressType distressType, URCI_Severity severity, short area, double quantity)
        {
            return GetDeductValue(distressType, severity, area <= 0 ? 0 : quantity / area * 100.0);
        }

        public static short GetDeductValue(URCI_DistressType distressType, URCI_Severity severity, double density)
        {
            if (severity == URCI_Severity.Und)
                return 0;
            int level = (int)severity - 1;
            if (distressType == URCI_DistressType.Dust)
                return (short)DustDeducts[level];
            if (!DeductCurves.TryGetValue(distressType, out double[][] curves) || density <= 0)
                return 0;

            double[] curve = curves[level];
            double value;
            if (density <= CurveDensities[0])
            {
                value = curve[0] * density / CurveDensities[0];
            }
            else if (density >= CurveDensities[CurveDensities.Length - 1])
            {
                value = curve[curve.Length - 1];
            }
            else
            {
                int i = 0;
                while (density > CurveDensities[i + 1])
                    i++;
                double t = (Math.Log10(density) - Math.Log10(CurveDensities[i])) / (Math.Log10(CurveDensities[i + 1]) - Math.Log10(CurveDensities[i]));
                value = curve[i] + t * (curve[i + 1] - curve[i]);
            }
            return (short)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// URCI = 100 - corrected deduct value; the correction for q deducts above 5 follows the correction curves
        /// (q of 0 or 1 needs none). The description is the URCI rating scale's band.
        /// </summary>
        public static void GetURCIValues(short totalDeductValue, short qValue, out short urci, out string description)
        {
            double cdv;
            switch (qValue)
            {
                case 0:
                case 1: cdv = totalDeductValue; break;
                case 2: cdv = 0.80 * totalDeductValue - 2.4; break;
                case 3: cdv = 0.75 * totalDeductValue - 6; break;
                case 4: cdv = 0.70 * totalDeductValue - 8; break;
                case 5: cdv = 0.66 * totalDeductValue - 9; break;
                default: cdv = 0.63 * totalDeductValue - 10; break;
            }
            cdv = Math.Max(0, Math.Min(100, Math.Min(cdv, totalDeductValue)));
            urci = (short)Math.Round(100 - cdv, MidpointRounding.AwayFromZero);
            description = GetRatingDescription(urci);
        }

        private static string GetRatingDescription(short urci)
        {
            if (urci > 85) return "Excellent";
            if (urci > 70) return "Very Good";
            if (urci > 55) return "Good";
            if (urci > 40) return "Fair";
            if (urci > 25) return "Poor";
            if (urci > 10) return "Very Poor";
            return "Failed";
        }

        /// <summary>
        /// The stored severity: L, M or H (an unknown severity is stored as null).
        /// </summary>
        public static string GetDBSeverity(URCI_Severity severity)
        {
            switch (severity)
            {
                case URCI_Severity.Low: return "L";
                case URCI_Severity.Med: return "M";
                case URCI_Severity.High: return "H";
                default: return null;
            }
        }
    }
}
