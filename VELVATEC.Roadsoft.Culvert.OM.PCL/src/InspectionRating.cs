using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Rating of one inspected culvert element (CULV_Inspection, TINYINT); NotRated (0) is an element left out of
    /// the inspection.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<InspectionRating>))]
    public enum InspectionRating : byte
    {
        [Description("Not Rated")]
        NotRated,
        Good,
        Fair,
        Poor,
        Critical,
        [Description("Not Applicable")]
        NotApplicable
    }
}
