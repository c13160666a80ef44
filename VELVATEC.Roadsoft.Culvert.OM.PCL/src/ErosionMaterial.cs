using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// What is eroding at an erosion site (CULV_StreamCrossingErosion.MaterialEroded, SMALLINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ErosionMaterial>))]
    public enum ErosionMaterial : short
    {
        Undefined,
        Soil,
        Sand,
        Gravel,
        [Description("Road Fill")]
        RoadFill,
        [Description("Road Surface")]
        RoadSurface,
        Other
    }
}
