using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// How a water velocity was measured (SMALLINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<MeasureWith>))]
    public enum MeasureWith : short
    {
        Undefined,
        [Description("Current Meter")]
        CurrentMeter,
        [Description("Estimated by Floating Object")]
        EstByFloatingObj
    }
}
