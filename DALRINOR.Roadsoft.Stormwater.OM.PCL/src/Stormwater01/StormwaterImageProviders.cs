using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// Each provider takes the module images filed under its asset's name, plus the shared module
    /// icon.
    /// </summary>
    public sealed class DrainageStructureImageProvider : ImageProvider
    {
        public DrainageStructureImageProvider() : base(StormwaterImageResources.ModuleImages("Drainage Structure"), StormwaterImageResources.ModuleIcon)
        {
        }
    }

    public sealed class DrainagePipeImageProvider : ImageProvider
    {
        public DrainagePipeImageProvider() : base(StormwaterImageResources.ModuleImages("Drainage Pipe"), StormwaterImageResources.ModuleIcon)
        {
        }
    }

    public sealed class DrainageBasinImageProvider : ImageProvider
    {
        public DrainageBasinImageProvider() : base(StormwaterImageResources.ModuleImages("Drainage Basin"), StormwaterImageResources.ModuleIcon)
        {
        }
    }
}
