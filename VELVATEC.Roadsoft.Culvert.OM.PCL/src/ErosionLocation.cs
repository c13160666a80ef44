using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Where an erosion site lies at a crossing (CULV_StreamCrossingErosion.Location, SMALLINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ErosionLocation>))]
    public enum ErosionLocation : short
    {
        /// <summary>
        /// Members are stored as their SMALLINT numbers. Undefined is 0, the value an unset or
        /// empty column reads as, and inserting or reordering members changes what stored rows
        /// mean.
        /// </summary>
        Undefined,
        /// <summary>
        /// The text shown in lists comes from Description through EnumDescriptionTypeConverter.
        /// </summary>
        [Description("Inlet Left")]
        InletLeft,
        [Description("Inlet Right")]
        InletRight,
        [Description("Outlet Left")]
        OutletLeft,
        [Description("Outlet Right")]
        OutletRight,
        [Description("Road Approach Left")]
        RoadApproachLeft,
        [Description("Road Approach Right")]
        RoadApproachRight,
        [Description("Road Surface")]
        RoadSurface
    }
}
