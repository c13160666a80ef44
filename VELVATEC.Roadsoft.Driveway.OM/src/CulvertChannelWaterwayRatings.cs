using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft
{
    /// <summary>
    /// Condition scale shared by culvert, channel and waterway ratings (stored as SMALLINT). 0 means not rated;
    /// 1 (critical) to 9 (new) rate the element, lower being worse; No marks an element that does not apply and
    /// sorts above every rating.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<CulvertChannelWaterwayRatings>))]
    public enum CulvertChannelWaterwayRatings : short
    {
        [Description("Not Rated")]
        None = 0,
        [Browsable(false), Description("Not Rated")]
        Unrated = None,
        [Description("1 - Critical")]
        Critical = 1,
        [Description("2 - Serious")]
        Serious = 2,
        [Description("3 - Poor")]
        Poor = 3,
        [Description("4 - Marginal")]
        Marginal = 4,
        [Description("5 - Generally Fair")]
        GenerallyFair = 5,
        [Description("6 - Fair")]
        Fair = 6,
        [Description("7 - Generally Good")]
        GenerallyGood = 7,
        [Description("8 - Good")]
        Good = 8,
        [Description("9 - New")]
        New = 9,
        [Description("N - Not Applicable")]
        No = 10
    }
}
