using System;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// The lookups of one module; the lookup editor lists them and finds the values of a lookup
    /// value type.
    /// </summary>
    public interface ILookupManager
    {
        RoadsoftModuleType ModuleType { get; }
        object[] FindValuesByType(Type type);
    }
}
