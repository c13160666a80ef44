using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.BaseShapeLayer;
using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    /// <summary>
    /// A line asset of the user's own kind along one framework segment (layer "Custom Line", 2000).
    /// </summary>
    [Table("Line", "CustomModule", TableAttribute.InheritanceRule.DoNotInherit, IsDataCollectEditable = true)]
    [DisplayName("Custom Line")]
    [MapShapeLayer(typeof(CustomLineMapLayer), ImageSource = "DefaultIcon", LinearReferenceType = LinearReferenceType.Line, AllowGeoReferenceOnly = true,
        OffsetOptions = LinearReferenceOffsetOption.All)]
    [LinearNetworkComponent(LinearNetworkComponentAttribute.LinearNetworkComponentType.Edges)]
    public sealed class CustomLine : NetworkAssetBase<CustomLine, CustomLineProject, CustomLineWorkOrder, CustomLineInspection>, IAssociatedModel<CustomLine>
    {
        private bool _InEdit;

        /// <summary>
        /// App.Application must exist before a line is created. The subscription keeps the line
        /// reachable from it until Dispose.
        /// </summary>
        public CustomLine() : base(App.CustomLine.DBContext.CustomLine)
        {
            IsPowerUser = App.Application.IsPowerUser;
            App.Application.PowerUserStatusChanged += Application_PowerUserStatusChanged;
        }

        /// <summary>
        /// Custom fields are shown only to power users.
        /// </summary>
        public override bool DisplayCustomFields => base.DisplayCustomFields && IsPowerUser;

        /// <summary>
        /// The "2000" in the TwoKey must match the layer value and ModuleID in CustomLineMapLayer.
        /// </summary>
        [DALRINOR.Common.Extensions.PCL.ReadOnly]
        [Browsable(false)]
        [SubCategoryModel("LineReferenceCategoryName", false)]
        [Foreign("ShapeReferenceRelationship", "LineReference", ForeignAttribute.TableAttributeSource.OtherTable,
            LeafKeyPropertyName = "AssetID",
            OneToOneForeignColumnName = "AssetID",
            CreateForeignKey = false,
            Actions = ForeignAttribute.RelationalAction.DependencyEmbedExpand)]
        [TwoKey("ID", "AssetID", "2000", "LayerTypeID", true, true, false, true)]
        public override LineSingleLinkReference LineReference
        {
            get => base.LineReference;
            set => base.LineReference = value;
        }

        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Edits are not nested: a second BeginEdit changes nothing, and one EndEdit or CancelEdit
        /// ends the edit.
        /// </summary>
        public void BeginEdit()
        {
            _InEdit = true;
        }

        /// <summary>
        /// Without a prior BeginEdit this does nothing.
        /// </summary>
        public void CancelEdit()
        {
            if (!_InEdit)
                return;
            Revert();
            _InEdit = false;
        }

        /// <summary>
        /// Ending an edit saves the line; without a prior BeginEdit nothing is saved.
        /// </summary>
        public void EndEdit()
        {
            if (!_InEdit)
                return;
            Save();
            _InEdit = false;
        }

        public CustomLine DefaultModel(int associationID)
        {
            return new CustomLine();
        }

        public IEnumerable<CustomLine> DefaultOrder(IEnumerable<CustomLine> items)
        {
            // Newest first, by descending ID.
            return items.OrderByDescending(line => line.ID);
        }

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        public override void Dispose()
        {
            // Unsubscribing lets App.Application drop its reference to the line.
            App.Application.PowerUserStatusChanged -= Application_PowerUserStatusChanged;
            base.Dispose();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // IsDirtyChanged fires only when a property change flips IsDirty, not on every change.
            bool wasDirty = IsDirty;
            base.OnPropertyChanged(propertyName);
            if (wasDirty != IsDirty)
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Application_PowerUserStatusChanged(object sender, EventArgs e)
        {
            IsPowerUser = App.Application.IsPowerUser;
        }
    }

    public class CustomLineMapLayer : MapShapeLayerAttribute.MapLayerDefinition<CustomLineMapLayer>
    {
        /// <summary>
        /// The layer value 2000 and ModuleID equal the "2000" in the TwoKey on CustomLine.LineReference.
        /// </summary>
        private static LayerDefaultLookupValue Default => new LayerDefaultLookupValue(2000, "Custom Line", "Custom Line", "GALBETIA_Custom_Line", "DALRINOR_CustomLine",
            TGISShapeType.Line, System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue), 0, 0, 3, System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black), 0, 0, 1, 100,
            "AssetType", 0, false, false, (short)3, DefaultViewMember.Pipe) { ModuleID = 2000 };

        /// <summary>
        /// Each read returns a new image provider.
        /// </summary>
        public override ImageProvider ImageProvider => new CustomLineImageProvider();

        public CustomLineMapLayer() : base(Default)
        {
        }
    }

    [DisplayName("Inspection")]
    [Table("LineInspection", "CustomModule", IsDataCollectEditable = true)]
    public class CustomLineInspection : InspectionBase<CustomLineInspection, CustomLineWorkOrder>
    {
        /// <summary>
        /// The sets come from App.CustomLine.DBContext, which must be ready before any inspection
        /// is created; the work order and project constructors need it too.
        /// </summary>
        public CustomLineInspection() : base(App.CustomLine.DBContext.Inspection, App.CustomLine.DBContext.CustomLine.ModuleSettings)
        {
        }
    }

    [DisplayName("Work Order")]
    [Table("LineWorkOrder", "CustomModule", IsDataCollectEditable = true)]
    public class CustomLineWorkOrder : UtilityWorkOrderBase<CustomLineWorkOrder>
    {
        public CustomLineWorkOrder() : base(App.CustomLine.DBContext.WorkOrder, App.CustomLine.DBContext.CustomLine.ModuleSettings)
        {
        }
    }

    [DisplayName("Project")]
    [Table("LineProject", "CustomModule")]
    public class CustomLineProject : UtilityProjectBase<CustomLineProject>
    {
        public CustomLineProject() : base(PlaceHolder(), App.CustomLine.DBContext.CustomLine.ModuleSettings)
        {
        }
    }
}
