/*
 * Base dockable form for an LDC module plugin. Setting LDCManager finds the map layer for the
 * module that ImplementsModule reports and stores it as the plugin's SQL map layer, which
 * PluginLayer also exposes as a vector layer. Closing records the cancel flag for CancelableClose,
 * and the reset and lock delegates that subclasses set are run on the form's thread.
 */
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using TatukGIS.NDK;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class PluginDockContent : RSLDCBaseDockableForm
  {
    protected MethodInvoker ResetDelegate { get; set; }
    protected MethodInvoker LockDelegate { get; set; }

    private LDCManager _LDCManager;
    private LDCSqlMapLayer _PluginMapLayer;

    private bool _CloseCanceled;



    private PluginDockContent()
    {
    }

    public PluginDockContent(LDCManager ldcManager)
      : this()
    {
      // The constructor sets the manager, so the layer lookup already goes through a subclass's
      // ImplementsModule override.
      LDCManager = ldcManager;
    }

    public bool CloseCanceled
    {
      get { return _CloseCanceled; }
      protected set { if (_CloseCanceled != value) _CloseCanceled = value; }
    }



    public virtual RoadsoftModuleType ImplementsModule { get { return RoadsoftModuleType.Unspecified; } }


    protected virtual LDCManager LDCManager
    {
      get { return _LDCManager; }
      set
      {
        if (_LDCManager != value)
        {
          if (_LDCManager != null)
          {
            this.PluginMapLayer = null;
          }
          _LDCManager = value;
          if (_LDCManager != null)
          {
             // The chain runs from module to layer type to layer name to map layer, and the
             // explicit cast needs the found layer to be an LDCSqlMapLayer.
             MapLayer mapLayer = _LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(SharedUtils.GetLayerForModule(ImplementsModule))];
             this.PluginMapLayer = (LDCSqlMapLayer)mapLayer;
          }
        }

      }
    }



    protected TGIS_LayerVector PluginLayer { get { return (TGIS_LayerVector)(MapLayer)_PluginMapLayer; } }
    protected virtual LDCSqlMapLayer PluginMapLayer
    {
      get { return _PluginMapLayer; }
      set
      {
        if (_PluginMapLayer != value)
        {
          _PluginMapLayer = value;
        }
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      // This reads e.Cancel after the base handlers have run, so it catches a cancel set by any of
      // them.
      _CloseCanceled = e.Cancel;
    }

    /// <summary>
    /// Returns true if closing was cancelled during this Close call.
    /// </summary>
    public bool CancelableClose()
    {
      this.Close();
      return _CloseCanceled;
    }


    

    public void InvokeDockStateReset()
    {
      // When set, Invoke runs the delegate synchronously on the form's UI thread.
      if (ResetDelegate != null)
        this.Invoke(ResetDelegate);
    }

    public void InvokeDockLockState()
    {
      if (LockDelegate != null)
        this.Invoke(LockDelegate);
    }
  }
}
