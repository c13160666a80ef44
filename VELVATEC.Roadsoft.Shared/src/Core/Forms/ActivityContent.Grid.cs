using System;
using System.Windows.Input;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    public sealed partial class ActivityContent<T>
    {
        /// <summary>
        /// Lists the activities, every value row with an edit button (see PropertyCreated) and, for read/write users, a
        /// delete link per activity, handled as the list's HyperlinkDelete.
        /// </summary>
        protected override void InitializePropertyGrid(PropertyGrid smartPropertyGrid)
        {
            PropertyGrid = smartPropertyGrid;
            Func<T, ICommand> delete = null;
            if (Permissions == ModulePermissions.ReadWrite)
                delete = model => new WinCommand(o => SmartPropertyGridExtensions_HyperLinkClicked(this, new SPGExtensionsHyperlinkEventArgs(
                    smartPropertyGrid, null, SmartPropertyGridExtensions.PropertyTypeIDs.HyperlinkDelete, null, model)));
            ModelListGrid.Build(smartPropertyGrid, PropertyList, ModelCollection, ParentPropertyItemMap, AddInstanceDataAwareness, delete);
        }
    }
}
