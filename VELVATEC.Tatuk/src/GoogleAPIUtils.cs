/*
 * Builds pieces of Google Maps request text from TatukGIS data. CalculateZoomLevel maps the
 * viewer's scale denominator onto a table of 21 halving scales. GetMarkerString and GetPathString
 * look up shapes by uid on a vector layer and convert their points to WGS through the viewer's
 * coordinate system. They then append "&markers=" or "&path=" parameters, each point written as
 * latitude before longitude in degrees, and return an empty string when no uids are given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Utility methods used for creating Google Maps URL
    /// </summary>
    public static class GoogleAPIUtils
    {
        /// <summary>
        /// Calculates the Google Maps zoom level for the specified map viewer
        /// </summary>
        /// <returns>Zoom level between 0 and 21</returns>
        /// <exception cref="ArgumentNullException">Thrown when viewer is null.</exception>
        public static int CalculateZoomLevel(TGIS_Viewer viewer)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer");
            }

            // ScaleAsFloat is a ratio such as 1/50000, so its inverse is the scale denominator,
            // here 50000; the cast truncates any fraction.
            int currentScale = (int)(1.0 / viewer.ScaleAsFloat);
            // Each entry is half the previous one, so entry n is 409600000 / 2^n.
            int[] zoomArray = new int[] {409600000, 204800000, 102400000, 51200000,   25600000,
                                          12800000,   6400000,   3200000,   1600000,     800000,
                                            400000,    200000,    100000,     50000,      25000,
                                             12500,      6250,      3125,      1562,        781,
                                               390 };
            int zoomLevel = 0;
            // Counts the entries the current scale does not exceed and stops at the first smaller
            // one. For 50000, entries 409600000 down to 50000 itself give 14, then 25000 breaks
            // the loop. A scale above the first entry gives 0, and one of 390 or less gives 21.
            foreach (int zoomScale in zoomArray)
            {
                if (currentScale > zoomScale) { break; }
                zoomLevel++;
            }

            return zoomLevel;
        }

        public static string GetMarkerString(IEnumerable<int> uids, TGIS_LayerAbstract layer, TGIS_Viewer viewer)
        {
            // The cast throws InvalidCastException for a layer that is not a vector layer.
            TGIS_LayerVector vector = (TGIS_LayerVector)layer;
            string result = String.Empty;

            foreach (int uid in uids)
            {
                // Only each shape's first point becomes a marker.
                TGIS_Point ptPT = vector.GetShape(uid).GetFirstPoint();
                // The WGS result is in radians, hence the multiply by RADIANS_TO_DEGREES below.
                TGIS_Point ptGG = viewer.CS.ToWGS(ptPT);

                // %7C is the URL-encoded "|". Y goes before X, and the format pads to three
                // integer digits and six decimals, e.g. 4.5 gives "004.500000" and -4.5 gives
                // "-004.500000"; InvariantCulture keeps "." as the decimal separator.
                result += String.Format("&markers=color:blue%7Csize=tiny%7C{0},{1}",
                                        (ptGG.Y * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture),
                                        (ptGG.X * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture));
            }

            return result;
        }

        public static string GetPathString(IEnumerable<int> uids, TGIS_LayerAbstract layer, TGIS_Viewer viewer)
        {
            TGIS_LayerVector vector = (TGIS_LayerVector)layer;
            string result = String.Empty;

            foreach (int uid in uids)
            {
                // The simplification tolerance shrinks as viewer.Zoom grows: Zoom 2 gives 4.0 and
                // Zoom 16 gives 0.5.
                TGIS_Shape shp = vector.GetShape(uid).Simplify(8.0 / viewer.Zoom, true);
                // Each shape gets its own "&path=" parameter, and all of its parts go into that
                // one value.
                result += "&path=";

                for (int pNdx = 0; pNdx < shp.GetNumParts(); pNdx++)
                {
                    TGIS_Point ptPT1 = shp.GetPoint(pNdx, 0);

                    TGIS_Point ptGG1 = viewer.CS.ToWGS(ptPT1);
                    // Every part after the first is joined to the previous part's points with "|".
                    result += String.Format((pNdx > 0 ? "|" : "") + "{0},{1}",
                                            (ptGG1.Y * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture),
                                            (ptGG1.X * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture));

                    // Middle points run from index 1 to size-2, and the last point is written
                    // separately below. A two-point part writes just its two ends, while a
                    // one-point part writes point 0 twice.
                    for (int ptNdx = 1; ptNdx < (shp.GetPartSize(pNdx) - 1); ptNdx++)
                    {
                        ptPT1 = shp.GetPoint(pNdx, ptNdx);

                        TGIS_Point ptGG = viewer.CS.ToWGS(ptPT1);
                        result += String.Format("|{0},{1}",
                                                (ptGG.Y * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture),
                                                (ptGG.X * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture));
                    }

                    ptPT1 = shp.GetPoint(pNdx, shp.GetPartSize(pNdx) - 1);
                    ptGG1 = viewer.CS.ToWGS(ptPT1);
                    result += String.Format("|{0},{1}",
                                            (ptGG1.Y * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture),
                                            (ptGG1.X * TatukUtils.RADIANS_TO_DEGREES).ToString("000.000000", CultureInfo.InvariantCulture));
                }
            }

            return result;
        }
    }
}
