using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.LDC.Core
{
    /// <summary>A plug-in manager of an entity-mirror module: the module's shape data and its map layer type.</summary>
    public interface IEntityMirrorRoadsoftModuleManager
    {
        IRoadsoftShapeDBSet ShapeDBSet { get; }
        RoadsoftLayerType RSLayerType { get; }
    }

    /// <summary>The asset currently selected in a module window.</summary>
    public interface IModuleSelection<T>
    {
        T CurrentModuleSelection { get; }
    }
}
