using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Enumerates the Weekday that various records were created on;
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<Weekday>))]
    public enum Weekday :short
    {
        /// <summary>
        /// Day of creation is unknown.
        /// </summary>
        [Description("Unknown")]
        Unknown = 0,
        /// <summary>
        /// Sunday
        /// </summary>
        [Description("Sunday")]
        Sunday = 1,
        /// <summary>
        /// Monday
        /// </summary>
        [Description("Monday")]
        Monday,
        /// <summary>
        /// Tuesday
        /// </summary>
        [Description("Tuesday")]
        Tuesday,
        /// <summary>
        /// Wednesday
        /// </summary>
        [Description("Wednesday")]
        Wednesday,
        /// <summary>
        /// Thursday
        /// </summary>
        [Description("Thursday")]
        Thursday,
        /// <summary>
        /// Friday
        /// </summary>
        [Description("Friday")]
        Friday,
        /// <summary>
        /// Saturday
        /// </summary>
        [Description("Saturday")]
        Saturday
    }
}
