using System;
using System.Collections.Generic;
using System.Linq;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Class responsible for listing available label fields on a MapLayer.
    /// </summary>
    [Serializable]
    public class LabelManager
    {
        /// <summary>
        /// A deserialized manager keeps its cached _LabelFieldList but has no layer to reload from.
        /// </summary>
        [NonSerialized]
        private MapLayer _MapLayer;
        private List<LabelField> _LabelFieldList;
        private string _UserLabelFieldName;

        /// <summary>
        /// Occurs when the label field for the map layer is changed.
        /// </summary>
        [field: NonSerialized]
        public event LabelChangedEventHandler LabelChanged;

        /// <summary>
        /// Event handler for LabelChanged
        /// </summary>
        /// <param name="sender">The LabelManager raising the event.</param>
        /// <param name="e">The event arguments holding the label field name.</param>
        public delegate void LabelChangedEventHandler(object sender, LabelChangedEventArgs e);

        private void OnLabelChanged(string labelFieldName)
        {
            var eventhandler = LabelChanged;
            if (eventhandler != null)
            {
                eventhandler(this, new LabelChangedEventArgs(labelFieldName));
            }
        }

        /// <summary>
        /// Gets a list of all available label fields on the specified MapLayer.
        /// </summary>
        /// <value>A list of LabelFields.</value>
        public List<LabelField> LabelFieldList
        {
            get
            {
                // Loaded once on first read and cached after that. Later field changes on the
                // layer are not picked up unless the list is reassigned.
                if (_LabelFieldList == null) { LoadLabelFields(); }
                return _LabelFieldList;
            }
            protected set
            {
                _LabelFieldList = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the user defined label field.
        /// </summary>
        /// <value>The label field name.</value>
        public string UserLabelFieldName
        {
            get { return _UserLabelFieldName; }
            set
            {
                // Assigning this does not raise LabelChanged. Only ApplyLabelFieldDataToLayer
                // raises it.
                if(value != _UserLabelFieldName)
                {
                    _UserLabelFieldName = value;
                }
            }
        }

        /// <summary>
        /// Event arguments container for the LabelChangedEventHandler
        /// <seealso cref="LabelChangedEventHandler" />
        /// </summary>
        /// <example>This shows how to sub this event
        /// <code>labelManager.LabelChanged += LabelManager_LabelChanged;
        ///        
        ///private void LabelManager_LabelChanged(object sender, LabelChangedEventArgs e)
        ///{
        ///  labelName = e.LabelFieldName;
        ///}</code>
        ///</example>
        public class LabelChangedEventArgs : EventArgs
        {
            private string _LabelFieldName;

            /// <summary>
            /// Initializes a new instance of the LabelChangedEventArgs class.
            /// Used to created a argument for the LabelChangedEventHandler
            /// </summary>
            /// <param name="labelFieldName">The name of the label field.</param>
            public LabelChangedEventArgs(string labelFieldName)
            {
                _LabelFieldName = labelFieldName;
            }

            /// <summary>
            /// Gets the name of the label field.
            /// </summary>
            public string LabelFieldName
            {
                get { return _LabelFieldName; }
            }
        }

        /// <summary>
        /// Creates an instance of LabelManager
        /// </summary>
        /// <param name="mapLayer">The MaplLayer that uses this LabelManager</param>
        public LabelManager(MapLayer mapLayer)
        {
            _MapLayer = mapLayer;
        }

        /// <summary>
        /// Applies the LabelField to the MapLayer by raising an event.
        /// </summary>
        /// <param name="labelFieldName">The name of the label field.</param>
        public virtual void ApplyLabelFieldDataToLayer(string labelFieldName)
        {
            // Only raises the event. Subscribers apply the field, and UserLabelFieldName is left
            // unchanged.
            OnLabelChanged(labelFieldName);
        }

        /// <summary>
        /// Drops the loaded LabelFields, so the next read loads the layer's fields as they are now.
        /// </summary>
        public void Refresh()
        {
            _LabelFieldList = null;
        }

        /// <summary>
        /// Loads the LabelFields for the MapLayer from the shape file.
        /// </summary>
        protected virtual void LoadLabelFields()
        {
            // Duplicate field names are kept. A layer with no fields yields a list holding only
            // the placeholder.
            var fieldInfoList = new List<LabelField>();
            foreach (TGIS_FieldInfo field in _MapLayer.GetFieldInfoList())
            {
                fieldInfoList.Add(new LabelField(field.Name));
            }
            if (fieldInfoList.Count == 0)
            {
                LabelFieldList = new List<LabelField>();
            }
            else
            {
                // The list is sorted by FriendlyName, which equals the field name here because no
                // friendly name is given.
                LabelFieldList = new List<LabelField>(from f in fieldInfoList orderby f.FriendlyName select f);
            }
            // The placeholder is inserted after sorting so it always stays at index 0. The
            // property is assigned first, so this read finds a non-null list and does not reload.
            LabelFieldList.Insert(0, LabelField.EMPTY);
        }
    }
}
