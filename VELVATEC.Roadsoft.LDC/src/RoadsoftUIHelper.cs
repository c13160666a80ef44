using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.RoadsoftUIHelper;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// The Roadsoft user-interface helper the entity-mirror architecture was initialized with (null before that).
    /// </summary>
    internal static class RoadsoftUIHelper
    {
        internal static IRoadsoftUIHelper Helper => EntityMirrorArchitecture.UserInterfaceHelper as IRoadsoftUIHelper;
    }
}
