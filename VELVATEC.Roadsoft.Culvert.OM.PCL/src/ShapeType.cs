using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Barrel shape of a culvert (Culvert.ShapeType, TINYINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ShapeType>))]
    public enum ShapeType : byte
    {
        Undefined,
        Round,
        Elliptical,
        [Description("Pipe Arch")]
        PipeArch,
        Arch,
        Box,
        Other,
        Unknown
    }
}
