/*
 * Inspection for drainage pipes that also serves as an associated model, so a host can create
 * blank records and save them through the edit hooks.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Inspection")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public partial class DrainagePipeInspection : InspectionBase<DrainagePipeInspection, DrainagePipeWorkOrder>,
        IAssociatedModel<DrainagePipeInspection>, IAssociatedModel, INotifyPropertyChanged
    {
        public DrainagePipeInspection() : base(App.Stormwater.PipeDBContext.DrainagePipeInspection,
            App.Stormwater.PipeDBContext.DrainagePipe.ModuleSettings)
        {
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        /// <summary>
        /// Persists at once through Save, as EndEdit does; BeginEdit and CancelEdit keep no state,
        /// so nothing is buffered between them.
        /// </summary>
        public void Create()
        {
            Save();
        }

        public void EndEdit()
        {
            Save();
        }

        /// <summary>
        /// Returns a new inspection after running DatabaseStateInitialized on it, so a host gets a
        /// record in its initial database state.
        /// </summary>
        public DrainagePipeInspection DefaultModel(int assocationID)
        {
            var baseShape = new DrainagePipeInspection();
            baseShape.DatabaseStateInitialized();
            return baseShape;
        }

        /// <summary>
        /// Non-generic interface entry point; forwards to the typed overload so both return the
        /// same kind of record.
        /// </summary>
        object IAssociatedModel.DefaultModel(int associationID)
        {
            return DefaultModel(associationID);
        }

        public event EventHandler IsDirtyChanged;
    }
}
