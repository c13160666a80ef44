/*
 * Byte scale with Undefined 0, then Low 1, Medium 2 and High 3.
 */
namespace VELVATEC.Roadsoft.Road.OM
{
    public enum LowMediumHighVolume : byte
    {
        Undefined,
        Low,
        Medium,
        High
    }
}
