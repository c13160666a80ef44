/*
 * Custom point asset entity, mapped to the Point table with its own map layer. On top of
 * PointAssetBase it adds power user tracking, lazy point reference creation and a simple edit
 * session. The constructor binds it to the CustomPoint set of the global DBContext, copies
 * App.Application's power user flag and then follows its changes. BeginEdit opens a session that
 * EndEdit saves or CancelEdit reverts; both do nothing without a prior BeginEdit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Custom.OM.PCL.Properties;
using DALRINOR.Entity.View.Core;
using DALRINOR.Entity.Core;


namespace DALRINOR.Roadsoft.Custom.OM.PCL
{

    [Table("Point", "CustomModule", TableAttribute.InheritanceRule.DoNotInherit, IsDataCollectEditable = true)]
    [DisplayName("Custom Point")]
    [MapShapeLayer(typeof(CustomPointMapLayer), ImageSource = "DefaultIcon",
        LinearReferenceType = LinearReferenceType.Point, AllowGeoReferenceOnly = true)]
    [LinearNetworkComponent(LinearNetworkComponentAttribute.LinearNetworkComponentType.Nodes)]
    public sealed class CustomPoint : PointAssetBase<CustomPoint, CustomPointProject, CustomPointWorkOrder, CustomPointInspection>, ILinkableNode, IAssociatedModel<CustomPoint>
    {


        /// <summary>
        /// Custom fields show only when the base allows them and the user is a power user.
        /// </summary>
        public override bool DisplayCustomFields => base.DisplayCustomFields && IsPowerUser;

        [Browsable(false)]
        public IEnumerable<INodeEdgeLink> NodeEdgeLinks { get; }

        [DALRINOR.Common.Extensions.PCL.ReadOnly]
        [Browsable(false)]
        [SubCategoryModel("PointReferenceCategoryName", false)]
        [Foreign("ShapeReferenceRelationship", "PointReference", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.GetSetLinkedID| ForeignAttribute.RelationshipFeature.LinkInMemory| ForeignAttribute.RelationshipFeature.RetrieveLoad| ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        [TwoKey("ID", "AssetID", "1000", "LayerTypeID")]
        public override PointReference PointReference
        {
            get
            {
                // On first access, creates an empty point reference on the set's network, so reads
                // never start from a null LinearReference. The cast assumes the set's network is a
                // RoadsoftNetwork.
                if (LinearReference == null)
                    LinearReference = new PointReference((RoadsoftNetwork) DBSet.Network);
                return base.PointReference;
            }
            set { base.PointReference = value; }
        }

        private bool _InEdit = false;

        /// <summary>
        /// Requires App.Application to be set, because its IsPowerUser is read here.
        /// </summary>
        public CustomPoint() : base(App.CustomPoint.DBContext.CustomPoint)
        {

            IsPowerUser = App.Application.IsPowerUser;
            App.Application.PowerUserStatusChanged += Application_PowerUserStatusChanged;
        }
        
        public void AddNode(INodeEdgeLink node)
        {
            throw new System.NotImplementedException();
        }

        public void BeginEdit()
        {
            _InEdit = true;
        }

        public void CancelEdit()
        {
            if (_InEdit)
            {
                // Revert restores the saved values, and IsDirty is then cleared explicitly so the
                // reverted point is not treated as changed.
                this.Revert();
                this.IsDirty = false;
                _InEdit = false;
            }

        }

        public void Create()
        {
            throw new System.NotImplementedException();
        }

        public INodeEdgeLink CreateNode()
        {
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// The association ID is ignored and a fresh point is returned; the explicit interface
        /// version below does the same with a typed result.
        /// </summary>
        public object DefaultModel(int associationID)
        {
            return new CustomPoint();
        }

        public IEnumerable<CustomPoint> DefaultOrder(IEnumerable<CustomPoint> enumerable)
        {
            // Newest first by ID: IDs 3, 7, 5 come back as 7, 5, 3. Because this is LINQ, the sort
            // runs only when the result is enumerated.
            return enumerable.OrderByDescending(c => c.ID);
        }

        public void EndEdit()
        {
            if (_InEdit)
            {
                this.Save();
                _InEdit = false;
            }
        }

        public void FireIsDirtyPropertyChanged()
        {
            // Lets outside code raise the IsDirty notification by name without setting the
            // property.
            OnPropertyChanged("IsDirty");
        }

        public event EventHandler IsDirtyChanged;

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        CustomPoint IAssociatedModel<CustomPoint>.DefaultModel(int assocationID)
        {
            return new CustomPoint();
        }

        void Application_PowerUserStatusChanged(object sender, EventArgs e)
        {
            // Keeps this point's flag equal to the application's whenever that status changes,
            // which in turn feeds DisplayCustomFields.
            IsPowerUser = App.Application.IsPowerUser;
        }

    }
}
