using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Material of one span of a stream crossing (CULV_StreamCrossingSpan.Material, SMALLINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<CulvertMaterial>))]
    public enum CulvertMaterial : short
    {
        Undefined,
        Concrete,
        [Description("Corrugated Metal")]
        CorrugatedMetal,
        Plastic,
        Stone,
        Timber,
        Other,
        Unknown
    }
}
