/*
 * Planar point geometry built on three methods. CalculateAngleInRadians measures the acute angle
 * between the lines from a snap point to two other points, and IsOutsidePR compares that angle
 * with a small threshold. CreateEndPoint lengthens a segment shorter than MINIMUM_DRIVEWAY_LENGTH
 * to that length, keeping its direction.
 */
using System;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.Shared
{
    public static class DrivewayShapeUtils
    {
        /// <summary>
        /// Read on each CreateEndPoint call, so changing it affects every later result; it is in
        /// the units of the point coordinates.
        /// </summary>
        public static double MINIMUM_DRIVEWAY_LENGTH = 25.0;
        public static bool IsOutsidePR(TGIS_Point snapPoint, TGIS_Point offsetPoint, TGIS_Point gpsPoint)
        {
            // True only when the angle is strictly above 0.0174533 radians.
            return CalculateAngleInRadians(snapPoint, offsetPoint, gpsPoint) > 0.0174533;
        }

        public static double CalculateAngleInRadians(TGIS_Point snapPoint, TGIS_Point offsetPoint, TGIS_Point gpsPoint)
        {
            var alpha = 0.0;
            var dX = gpsPoint.X - snapPoint.X;
            var dY = gpsPoint.Y - snapPoint.Y;

            alpha = Math.Atan2(dY, dX);
            // Atan2 returns a value in [-π, π], so one addition of π folds each direction into [0,
            // π], and opposite directions count as the same line.
            while (alpha < 0)
                alpha += Math.PI;

            var alpha1 = 0.0;
            dX = offsetPoint.X - snapPoint.X;
            dY = offsetPoint.Y - snapPoint.Y;
            alpha1 = Math.Atan2(dY, dX);
            while (alpha1 < 0)
                alpha1 += Math.PI;
            // With |alpha − alpha1| in [0, π], this gives the acute angle, from 0 to π/2; for
            // example, directions 0 and 3π/4 give π/2 − |3π/4 − π/2| = π/4.
            return (Math.PI / 2) - Math.Abs(Math.Abs(alpha - alpha1) - (Math.PI / 2));
        }

        public static TGIS_Point CreateEndPoint(TGIS_Point startPoint, TGIS_Point endPoint)
        {
            var vectorLength = Math.Sqrt(Math.Pow(endPoint.X - startPoint.X, 2) + Math.Pow(endPoint.Y - startPoint.Y, 2));
            var xProportion = (endPoint.X - startPoint.X) / vectorLength;
            var yProportion = (endPoint.Y - startPoint.Y) / vectorLength;
            // For example, start (0,0) and end (3,4) have length 5 and proportions 0.6 and 0.8, so
            // the result is (15,20); identical points divide 0 by 0 and give NaN coordinates.
            if (vectorLength < MINIMUM_DRIVEWAY_LENGTH)
            {
                return new TGIS_Point(MINIMUM_DRIVEWAY_LENGTH * xProportion + startPoint.X, MINIMUM_DRIVEWAY_LENGTH * yProportion + startPoint.Y);
            }
            else
            { 
                return endPoint; 
            }
        }
    }
}
