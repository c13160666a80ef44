using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// A drainage basin: the area whose runoff the stormwater network collects, placed by its
    /// reference point on the road network.
    /// </summary>
    [Table("DrainageBasin", Stormwater.StormwaterSchemaVersion.ONE, TableAttribute.InheritanceRule.DoNotInherit, IsDataCollectEditable = true)]
    [DisplayName("Drainage Basin")]
    [MapShapeLayer(typeof(DrainageBasinMapLayer), ImageSource = "basin16png", LinearReferenceType = LinearReferenceType.Polygon, AllowGeoReferenceOnly = true, IsLDCSupported = true)]
    public sealed class DrainageBasin : RoadsoftAssetBase<DrainageBasin, DrainageBasinProject, DrainageBasinWorkOrder, DrainageBasinInspection>,
        IPolygonAsset, IAssociatedModel<DrainageBasin>
    {
        /// <summary>
        /// Set by BeginEdit. CancelEdit and EndEdit do nothing unless it is set.
        /// </summary>
        private bool _InEdit;

        public DrainageBasin() : base(App.Stormwater.BasinDBContext.DrainageBasin)
        {
        }

        [DALRINOR.Common.Extensions.PCL.ReadOnly]
        [Browsable(false)]
        [SubCategoryModel("PolygonReferenceCategoryName", false)]
        [Foreign("ShapeReferenceRelationship", "PolygonReference", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.GetSetLinkedID | ForeignAttribute.RelationshipFeature.LinkInMemory | ForeignAttribute.RelationshipFeature.RetrieveLoad | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        [TwoKey("ID", "AssetID", "41", "LayerTypeID")]
        public PolygonReference PolygonReference
        {
            get
            {
                // Creates an empty polygon reference when there is none, so callers get null only
                // if LinearReference holds some other type.
                if (LinearReference == null)
                    LinearReference = new PolygonReference();
                return LinearReference as PolygonReference;
            }
            set
            {
                // Null is accepted here; the next read replaces it with a new empty reference.
                LinearReference = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler IsDirtyChanged;

        public void BeginEdit()
        {
            _InEdit = true;
        }

        public void CancelEdit()
        {
            // A cancel without a BeginEdit does not revert.
            if (!_InEdit)
                return;
            Revert();
            _InEdit = false;
        }

        public void EndEdit()
        {
            if (!_InEdit)
                return;
            // Save comes before the flag is cleared, so if Save throws, the basin stays in edit.
            Save();
            _InEdit = false;
        }

        public DrainageBasin DefaultModel(int associationID)
        {
            var basin = new DrainageBasin();
            basin.DatabaseStateInitialized();
            return basin;
        }

        public IEnumerable<DrainageBasin> DefaultOrder(IEnumerable<DrainageBasin> items)
        {
            // Highest ID first.
            return items.OrderByDescending(basin => basin.ID);
        }

        public bool IsValid(out string reason)
        {
            // Every basin is valid, and the reason is empty.
            reason = "";
            return true;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // IsDirty is read before and after the base call, so IsDirtyChanged is raised only
            // when a property change flips it.
            bool wasDirty = IsDirty;
            base.OnPropertyChanged(propertyName);
            if (wasDirty != IsDirty)
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        public class DrainageBasinMapLayer : MapShapeLayerAttribute.MapLayerDefinition<DrainageBasinMapLayer>
        {
            public DrainageBasinMapLayer() : base(Default)
            {
            }

            /// <summary>
            /// A new provider is built on each read.
            /// </summary>
            public override ImageProvider ImageProvider => new DrainageBasinImageProvider();

            /// <summary>
            /// Layer 41 of module 27, drawn as polygons.
            /// </summary>
            private static LayerDefaultLookupValue Default => new LayerDefaultLookupValue(41, "Drainage Basin", "Drainage Basin", "TTK_Storm_DrainageBasin", "DrainageBasin",
                TGISShapeType.Polygon, 0x00FFFF, 0, 0, 1, 0x808000, 0, 0, 2, 50, "AssetType", 0, false, false, 5, DefaultViewMember.Pipe) { ModuleID = 27 };
        }
    }
}
