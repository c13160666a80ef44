/*
 * Adds measured length, its unit and a read-only per-foot cost to the link and segment contracts
 * for water lines.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    public interface IWaterLinkAsset : ILinkAsset, ISegment
    {
        decimal CostPerLinealFoot { get; }
        double MeasuredLength { get; set; }
        LengthUnitLookupValue MeasuredLengthUnit { get; set; }
    }
}
