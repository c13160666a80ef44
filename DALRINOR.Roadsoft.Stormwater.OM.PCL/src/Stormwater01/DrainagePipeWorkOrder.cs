/*
 * Work order for drainage pipes that a host can create from a pipe: DefaultModel loads the pipe by
 * ID and seeds the new order from it, Create and EndEdit save at once, and DefaultOrder lists
 * newest entries first. A reason lookup is built once per type and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Work Order")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public partial class DrainagePipeWorkOrder : BaseShapeLayer.UtilityWorkOrderBase<DrainagePipeWorkOrder>,
        IAssociatedModel<DrainagePipeWorkOrder>, IAssociatedModel, INotifyPropertyChanged
    {
        private double _SedimentRemoved;
        private double _WaterRemoved;

        public DrainagePipeWorkOrder() : base(App.Stormwater.PipeDBContext.DrainagePipeWorkOrder,
            App.Stormwater.PipeDBContext.DrainagePipe.ModuleSettings)
        {
        }

        /// <summary>
        /// One lookup instance for the whole type, created on the first read of ReasonsLookup.
        /// </summary>
        private static EntityHostedLookup<DrainagePipeWorkOrder,
            WorkOrderBase<DrainagePipeWorkOrder>.ReasonRedirect> _ReasonsLookup;

        [Browsable(false)]
        public EntityHostedLookup<DrainagePipeWorkOrder, WorkOrderBase<DrainagePipeWorkOrder>.ReasonRedirect>
            ReasonsLookup
        {
            get
            {
                // Lazily built from the pipe context's keyed lookup helper for the "Reason" key on
                // this type; later reads reuse the same instance.
                if (_ReasonsLookup == null)
                    _ReasonsLookup = new EntityHostedLookup<DrainagePipeWorkOrder,
                        WorkOrderBase<DrainagePipeWorkOrder>.ReasonRedirect>(
                        App.Stormwater.PipeDBContext.EntityKeyedLookupHelper(typeof(DrainagePipeWorkOrder),
                            typeof(DrainagePipeWorkOrder), "Reason"));
                return _ReasonsLookup;
            }
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        public void Create()
        {
            Save();
        }

        public void EndEdit()
        {
            Save();
        }

        public DrainagePipeWorkOrder DefaultModel(int assocationID)
        {
            var baseShape = new DrainagePipeWorkOrder();
            baseShape.DatabaseStateInitialized();


            var lookups = new List<ITypeCategoryEntity>();

            // Loads the pipe by its ID and hands it, with an empty lookup list, to
            // PopulateWorkOrderItems to fill the new order's items from that pipe.
            var shortAssociated = App.Stormwater.PipeDBContext.DrainagePipe.Retrieve(assocationID);
            baseShape.PopulateWorkOrderItems(shortAssociated, lookups);

            return baseShape;
        }

        /// <summary>
        /// Non-generic entry point; forwards to the typed overload above.
        /// </summary>
        object IAssociatedModel.DefaultModel(int associationID)
        {
            return DefaultModel(associationID);
        }

        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Newest first by EntryDate: an entry made later comes before an earlier one, and ties
        /// keep their incoming order because OrderByDescending is stable.
        /// </summary>
        public override IEnumerable<DrainagePipeWorkOrder> DefaultOrder(IEnumerable<DrainagePipeWorkOrder> items)
        {
            return items.OrderByDescending(rt => rt.EntryDate);
        }
    }
}
