/*
 * Dock host for a module. It exposes its module type and dock state, raises an event when the
 * state changes, and reacts to map layer selection changes.
 */
using DALRINOR.Roadsoft.Shared.PCL;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.Shared
{
    public interface IModuleDockParent
    {
        RoadsoftModuleType Module { get; }
        DockState DockState { get; }

        event System.EventHandler DockStateChanged;

        void UpdateSelectedGrid_OnMapLayerSelectionChanged(object sender, System.EventArgs e);
    }
}
