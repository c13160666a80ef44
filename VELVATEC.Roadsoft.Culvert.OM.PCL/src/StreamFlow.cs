using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Flow in the stream at the time of a survey (SMALLINT).
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<StreamFlow>))]
    public enum StreamFlow : short
    {
        Undefined,
        Dry,
        [Description("No Flow")]
        NoFlow,
        Low,
        Moderate,
        High,
        Flood
    }
}
