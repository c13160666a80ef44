/*
 * Declares the enumerations of the road object model: project status, segment kind, URCI distress
 * and severity, and treatment type. Some members carry Description or Abbreviation attributes for
 * display text.
 */
using DALRINOR.Common.Extensions.PCL;
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public enum ProjectStatus
    {
        Undefined,
        Scheduled,
        InProgress,
        OnHold,
        Completed,
        /// <summary>
        /// Members take implicit values from 0, so Planned is 5 even though it follows Completed,
        /// and reordering the members would change every later numeric value.
        /// </summary>
        Planned
    }

    public enum SegmentType
    {
        Roadsoft,
        LDC,
        Mobile
    }

    //URCI Distresses
    [TypeConverter(typeof(EnumDescriptionTypeConverter<URCI_DistressType>))]
    public enum URCI_DistressType
    {
        Undefined=0,
        [Description("Improper Cross Section")]
        ImproperCrossSection=81,
        [Description("Inadequate Roadside Drainage")]
        InadequateRoadsideDrainage=82,
        Corrugations=83,
        Dust=84,
        Potholes=85,
        [Description("Ruts")]
        Rutting=86,
        [Description("Loose Aggregate")]
        LooseAggregate=87
    }

    /// <summary>
    /// Byte-backed, so any added member must fit in 0 to 255.
    /// </summary>
    public enum TreatmentType : byte
    {
        [Abbreviation("None")]
        None=0,
        [Abbreviation("Recon")]
        Reconstruction=1,
        [Abbreviation("Rehab")]
        Rehabilitation=2,
        [Abbreviation("Prev Maint")]
        PreventiveMaintenance=3
    }

    public enum URCI_Severity
    {
        Und=0, //unknown
        Low=1, 
        Med=2, //medium
        High=3
    }
}
