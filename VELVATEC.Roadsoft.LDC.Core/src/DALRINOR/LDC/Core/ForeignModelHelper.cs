using System;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.LDC.Core;

namespace DALRINOR.LDC.Core
{
    /// <summary>
    /// Follows the sub-assets and activities edited in a module window: when one of the selected asset is added, saved
    /// or deleted, the module's map layer is redrawn, as the asset's map symbol may depend on them (e.g. whether a
    /// drainage structure is inspected).
    /// </summary>
    public sealed class ForeignModelHelper<T> : IDisposable where T : MirrorableShapeBaseModel<T>, new()
    {
        private readonly EntityMirrorPluginDockContent<T> _Content;
        private readonly EntityMirrorPluginManager<T> _Manager;

        public ForeignModelHelper(EntityMirrorPluginDockContent<T> content, EntityMirrorPluginManager<T> manager)
        {
            _Content = content;
            _Manager = manager;
            _Content.ForeignModelCreated += ForeignModelChanged;
            _Content.ForeignModelSaved += ForeignModelChanged;
            _Content.ForeignModelDeleted += ForeignModelChanged;
        }

        private void ForeignModelChanged(object sender, ForeignModelEventArgs e)
        {
            if (_Manager.CurrentModuleSelection == null)
                return;
            LDCManager.Current?.MapLayers[_Manager.RSLayerType.TatukLayerName]?.Update();
        }

        public void Dispose()
        {
            _Content.ForeignModelCreated -= ForeignModelChanged;
            _Content.ForeignModelSaved -= ForeignModelChanged;
            _Content.ForeignModelDeleted -= ForeignModelChanged;
        }
    }
}
