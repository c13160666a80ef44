/*
 * Schema names passed to Table attributes on stormwater entity classes.
 */
namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater
{
    public static class StormwaterSchemaVersion
    {
        public const string ONE = "Stormwater01";
        public const string TWO = "Stormwater02";
    }
}
