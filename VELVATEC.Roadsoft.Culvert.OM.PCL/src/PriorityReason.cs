/*
 * Reason for a priority flag; the zero default is Undefined.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public enum PriorityReason
    {
        Undefined,
        FishPassage,
        Erosion,
        Other
    }
}
