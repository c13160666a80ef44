/*
 * Edit-and-create content for activity models that gives a button editor to every grid property
 * created with a non-null value. The PropertyGrid setter moves the PropertyCreated handler from
 * the old grid to the new one. Dispose clears it so the handler is detached before base disposal.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.Shared.Properties;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    /// <summary>
    /// Content for edit and create mode.
    /// </summary>
    public sealed partial class ActivityContent<T> : ModelListContent<T> where T : IRoadsoftActivity<T>, new()
    {
        public ActivityContent(IRelationshipResolver pi, IRoadsoftModuleSettings settings) : base(pi,settings)
        {

        }

        #region PropertyGrid

        private PropertyGrid _PropertyGrid;

        /// <summary>
        /// Unhooking before rehooking means reassigning a grid never leaves a stale or duplicate
        /// subscription.
        /// </summary>
        private PropertyGrid PropertyGrid
        {
            get
            {
                return _PropertyGrid;
            }
            set
            {
                if (_PropertyGrid != null)
                    _PropertyGrid.PropertyCreated -= PropertyCreated;

                _PropertyGrid = value;
                if (_PropertyGrid != null)
                    _PropertyGrid.PropertyCreated += PropertyCreated;
            }
        }

        private void PropertyCreated(object sender, PropertyCreatedEventArgs e)
        {
            SetPropertyToFeelButton(e.PropertyEnum);
        }


        /// <summary>
        /// Properties whose Value is null keep their default editor.
        /// </summary>
        private void SetPropertyToFeelButton(PropertyEnumerator propEnum)
        {
            if (propEnum.Property.Value != null)
            {
                propEnum.Property.Feel = PropertyGrid.GetRegisteredFeel("button");
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Going through the setter detaches PropertyCreated from the current grid.
            PropertyGrid = null;

            base.Dispose(disposing);
        }

        private PropertyMetaData _CustomFieldEditor;
    }
}
