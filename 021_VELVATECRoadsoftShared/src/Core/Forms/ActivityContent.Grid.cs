using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    public sealed partial class ActivityContent<T>
    {
        /// <summary>Lists the activities, every value row with an edit button (see PropertyCreated).</summary>
        protected override void InitializePropertyGrid(PropertyGrid smartPropertyGrid)
        {
            PropertyGrid = smartPropertyGrid;
            ModelListGrid.Build(smartPropertyGrid, PropertyList, ModelCollection, ParentPropertyItemMap, AddInstanceDataAwareness);
        }
    }
}
