/*
 * Same short values 0 to 10 and Description texts as PavementPaserRatings, with names that spell
 * out word and number, so a value converts between them by a cast through short, e.g. FairMinus
 * (6) becomes Fair_6. No NA alias exists here.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<PavementPaserRatings_RALLANEX>))]
	public enum PavementPaserRatings_RALLANEX : short
    {
        [Description("0 - Not Rated")]
        NotRated_0 = 0,
        [Description("1 - Poor")]
        Poor_1 = 1,
        [Description("2 - Poor")]
        Poor_2 = 2,
        [Description("3 - Poor")]
        Poor_3 = 3,
        [Description("4 - Poor")]
        Poor_4 = 4,
        [Description("5 - Fair")]
        Fair_5 = 5,
        [Description("6 - Fair")]
        Fair_6 = 6,
        [Description("7 - Fair")]
        Fair_7 = 7,
        [Description("8 - Good")]
        Good_8 = 8,
        [Description("9 - Good")]
        Good_9 = 9,
        [Description("10 - Good")]
        Good_10 = 10
    }
}
