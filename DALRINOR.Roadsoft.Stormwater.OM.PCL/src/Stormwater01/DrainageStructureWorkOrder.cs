/*
 * Work order for drainage structures that adds cleanout quantities, sediment in cubic yards and
 * water in gallons, grouped under a cleanout header. A host can create one from a structure:
 * DefaultModel loads the structure by ID and seeds the order from it, Create and EndEdit save at
 * once, and DefaultOrder lists newest entries first. A reason lookup is built once and shared by
 * every instance.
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
    public partial class DrainageStructureWorkOrder : BaseShapeLayer.UtilityWorkOrderBase<DrainageStructureWorkOrder>,
        IAssociatedModel<DrainageStructureWorkOrder>, IAssociatedModel, INotifyPropertyChanged
    {
        private double _SedimentRemoved;
        private double _WaterRemoved;

        public DrainageStructureWorkOrder() : base(App.Stormwater.StructureDBContext.DrainageStructureWorkOrder,
            App.Stormwater.StructureDBContext.DrainageStructure.ModuleSettings)
        {
        }


        /// <summary>
        /// Group header whose constant text titles the cleanout section; both quantity properties
        /// refer to it through Parent by nameof, so they must stay in step with its name.
        /// </summary>
        [Display(Order = 13)]
        [DisplayName("Cleanout Information")]
        [View(ViewType.GroupedGrid, PropertyGridAppendRule.Uncategorized)]
        public string CleanoutInformation => "Cleanout Information";

        /// <summary>
        /// Stored as a decimal with 4 digits after the point and up to 15 before; validation
        /// accepts -1 through 9999.
        /// </summary>
        [ReportConfiguration(DefaultIndex = 9)]
        [View(ViewType.Grid)]
        [Display(Order = 2)]
        [Column(nameof(SedimentRemoved), SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [DisplayName("Sediment Removed (cubic yards)")]
        [Abbreviation("Sed. Rmv. (cu yd)")]
        [Description("Total cubic yards of sediment removed while completing this work order.")]
        [Range(-1d, 9999d)]
        [Parent(nameof(CleanoutInformation))]
        public double SedimentRemoved
        {
            get => _SedimentRemoved;
            // Each assignment raises a change notice, even for an equal value.
            set
            {
                _SedimentRemoved = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same storage and -1 to 9999 range as SedimentRemoved, measured in gallons.
        /// </summary>
        [ReportConfiguration(DefaultIndex = 10)]
        [View(ViewType.Grid)]
        [Display(Order = 3)]
        [Column(nameof(WaterRemoved), SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [DisplayName("Water Removed (gal)")]
        [Abbreviation("Wat. Rmv. (gal)")]
        [Description("Total gallons of water removed while completing this work order.")]
        [Range(-1d, 9999d)]
        [Parent(nameof(CleanoutInformation))]
        public double WaterRemoved
        {
            get => _WaterRemoved;
            set
            {
                _WaterRemoved = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shared by all instances and created on the first read of ReasonsLookup.
        /// </summary>
        private static EntityHostedLookup<DrainageStructureWorkOrder, ReasonRedirect> _ReasonsLookup;

        [Browsable(false)]
        public EntityHostedLookup<DrainageStructureWorkOrder, ReasonRedirect> ReasonsLookup
        {
            get
            {
                // Built from the structure context's keyed lookup helper for the "Reason" key on
                // this type; later reads reuse the same instance.
                if (_ReasonsLookup == null)
                    _ReasonsLookup =
                        new EntityHostedLookup<DrainageStructureWorkOrder, ReasonRedirect>(
                            App.Stormwater.StructureDBContext.EntityKeyedLookupHelper(typeof(DrainageStructureWorkOrder),
                                typeof(DrainageStructureWorkOrder), "Reason"));
                return _ReasonsLookup;
            }
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        /// <summary>
        /// Saves immediately, as EndEdit does; BeginEdit and CancelEdit keep nothing between calls.
        /// </summary>
        public void Create()
        {
            Save();
        }

        public void EndEdit()
        {
            Save();
        }

        public DrainageStructureWorkOrder DefaultModel(int assocationID)
        {
            var baseShape = new DrainageStructureWorkOrder();
            baseShape.DatabaseStateInitialized();


            var lookups = new List<ITypeCategoryEntity>();

            // Loads the structure by ID and passes it, with an empty lookup list, to
            // PopulateWorkOrderItems to fill the new order from it.
            var shortAssociated = App.Stormwater.StructureDBContext.DrainageStructure.Retrieve(assocationID);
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

        public override IEnumerable<DrainageStructureWorkOrder> DefaultOrder(
            IEnumerable<DrainageStructureWorkOrder> items)
        {
            // Newest EntryDate first: a later entry precedes an earlier one, and ties keep their
            // incoming order because OrderByDescending is stable.
            return items.OrderByDescending(rt => rt.EntryDate);
        }
    }
}
