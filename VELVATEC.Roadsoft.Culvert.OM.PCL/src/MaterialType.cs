using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Barrel material of a culvert (Culvert.MaterialType, TINYINT). Undefined is a culvert not yet described; None
    /// is what is read for a culvert that does not exist; the inspection screens rate the barrel by this material.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<MaterialType>))]
    public enum MaterialType : byte
    {
        Undefined,
        Concrete,
        [Description("Corrugated Metal")]
        CorrugatedMetal,
        Plastic,
        Masonry,
        Timber,
        Other,
        Unknown,
        None
    }
}
