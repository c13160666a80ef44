using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    internal sealed partial class SubAssetContent<T>
    {
        protected override void InitializePropertyGrid(PropertyGrid smartPropertyGrid)
        {
            // Grid layout comes from ModelListGrid, built from the property list, the models, the
            // parent item map and the instance-data callback.
            ModelListGrid.Build(smartPropertyGrid, PropertyList, ModelCollection, ParentPropertyItemMap, AddInstanceDataAwareness);
        }
    }
}
