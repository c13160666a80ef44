using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>A three-step condition rating (stored as a small integer; 0 when not rated).</summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<GoodFairPoorRating>))]
    public enum GoodFairPoorRating : short
    {
        [Description("Undefined")]
        Undefined = 0,
        [Description("Good")]
        Good = 1,
        [Description("Fair")]
        Fair = 2,
        [Description("Poor")]
        Poor = 3
    }
}
