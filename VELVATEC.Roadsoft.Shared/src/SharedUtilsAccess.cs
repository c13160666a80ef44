/*
 * Wraps the static SharedUtils layer-to-module lookup as an ISharedUtils instance that callers can
 * hold.
 */
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
  public class SharedUtilsAccess : ISharedUtils
  {
    public RoadsoftModuleType GetModuleForLayer(RoadsoftLayerType layer)
    {
      return SharedUtils.GetModuleForLayer(layer);
    }
  }
}
