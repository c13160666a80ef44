/*
 * Measurement units; Undefined is 0, which makes it the default value.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public enum Unit
    {
        Undefined,
        Inches, 
        Feet,
        Millimeters,
        Meters
    }
}
