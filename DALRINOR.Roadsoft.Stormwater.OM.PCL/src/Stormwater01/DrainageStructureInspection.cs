/*
 * Inspection for drainage structures that adds a water-test turbidity reading and a sediment depth
 * to the base inspection, each shown in a grid under its own group header. It also serves as an
 * associated model: hosts get blank records from DefaultModel, and Create and EndEdit save at
 * once.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Inspection")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public partial class DrainageStructureInspection : InspectionBase<DrainageStructureInspection, DrainageStructureWorkOrder>,
        IAssociatedModel<DrainageStructureInspection>, IAssociatedModel, INotifyPropertyChanged
    {
        private double _Turbidity;
        private double _SedimentBuildupDepth;

        public DrainageStructureInspection() : base(App.Stormwater.StructureDBContext.DrainageStructureInspection,
            App.Stormwater.StructureDBContext.DrainageStructure.ModuleSettings)
        {
        }


        /// <summary>
        /// Header property for a grouped grid; its constant text is the group title, and Turbidity
        /// points to it by name through Parent.
        /// </summary>
        [Display(Order = 5)]
        [DisplayName("Water Test Information")]
        [View(ViewType.GroupedGrid, PropertyGridAppendRule.Uncategorized)]
        public string WaterTestInformation => "Water Test Information";

        /// <summary>
        /// Same role for the cleanout group, which holds SedimentBuildupDepth.
        /// </summary>
        [Display(Order = 6)]
        [DisplayName("Cleanout Information")]
        [View(ViewType.GroupedGrid, PropertyGridAppendRule.Uncategorized)]
        public string CleanoutInformation => "Cleanout Information";

        /// <summary>
        /// Stored as a decimal with 4 digits after the point and up to 15 before; validation allows
        /// -1 through 999.
        /// </summary>
        [ReportConfiguration(DefaultIndex = 6)]
        [View(ViewType.Grid)]
        [Display(Order = 3)]
        [Column(nameof(Turbidity), SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [DisplayName("Turbidity")]
        [Description("Water test result in nephelometric turbidity units.")]
        [Range(-1d, 999d)]
        [Parent(nameof(WaterTestInformation))]
        public double Turbidity
        {
            get => _Turbidity;
            // Every assignment raises a change notification, even for an equal value.
            set
            {
                _Turbidity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same decimal storage and -1 to 999 range as Turbidity, grouped under the cleanout header
        /// rather than the water test one.
        /// </summary>
        [ReportConfiguration(DefaultIndex = 7)]
        [DisplayName("Sediment Depth (inches)")]
        [Display(Order = 5)]
        [View(ViewType.Grid)]
        [Column(nameof(SedimentBuildupDepth), SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [Range(-1d, 999d)]
        [Description("Measurement of sediment found inside this asset.")]
        [Parent(nameof(CleanoutInformation))]
        public double SedimentBuildupDepth
        {
            get => _SedimentBuildupDepth;
            set
            {
                _SedimentBuildupDepth = value;
                OnPropertyChanged();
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

        /// <summary>
        /// Returns a new inspection already put through DatabaseStateInitialized.
        /// </summary>
        public DrainageStructureInspection DefaultModel(int assocationID)
        {
            var baseShape = new DrainageStructureInspection();
            baseShape.DatabaseStateInitialized();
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
    }
}
