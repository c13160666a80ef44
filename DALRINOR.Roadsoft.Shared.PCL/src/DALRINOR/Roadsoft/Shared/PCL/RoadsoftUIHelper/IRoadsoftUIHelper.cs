namespace DALRINOR.Roadsoft.Shared.PCL.RoadsoftUIHelper
{
    /// <summary>
    /// Marks the program's user-interface helper, the one the entity-mirror modules are given.
    /// </summary>
    public interface IRoadsoftUIHelper
    {
    }
}
