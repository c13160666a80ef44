/*
 * Reports the module type and wraps the base map layer property so that the selection handler
 * follows the layer. The setter detaches _URCISampleLayer_SelectionChanged from the old layer
 * before replacing it and attaches it to the new one. A swapped-out layer is never left
 * subscribed, and null is accepted on either side.
 */
using System.Diagnostics;
using System.Windows.Forms;
namespace VELVATEC.Roadsoft.LDC.Road
{
	partial class URCISampleModuleDockParent
    {
        public override DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType ImplementsModule
        {
            get
            {
                return DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.URCISample;
            }
        }

        protected override Core.LDCSqlMapLayer PluginMapLayer
        {
            [DebuggerStepThrough]
            get
            {
                return base.PluginMapLayer;
            }
            set
            {
                if (PluginMapLayer != null)
                {
                    PluginMapLayer.SelectionChanged -= _URCISampleLayer_SelectionChanged;
                }
                base.PluginMapLayer = value;
                if (PluginMapLayer != null)
                {
                    PluginMapLayer.SelectionChanged += _URCISampleLayer_SelectionChanged;
                }
            }
        }
    }
}
