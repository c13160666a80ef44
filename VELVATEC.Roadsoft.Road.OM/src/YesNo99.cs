using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// A yes/no answer of the MDOT MIRE data, stored as a byte; 99 marks an answer that is not known.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<YesNo99>))]
    public enum YesNo99 : byte
    {
        [Description("No")]
        No = 0,
        [Description("Yes")]
        Yes = 1,
        [Description("Unknown")]
        Unknown = 99
    }
}
