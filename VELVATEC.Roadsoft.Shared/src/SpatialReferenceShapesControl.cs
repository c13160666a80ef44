/*
 * A WinForms user control that shows a spatial map selection in a property grid: a General
 * category with settings and clear links, the fields of the clicked shape, and for each visible
 * line layer the shapes that meet the buffered polygon, each with its field values. Hyperlink
 * clicks are routed by property Id, where negative SPGLink values are commands and shape UIDs mark
 * copy-to-clipboard links. Selecting a property flashes the shape named by its Id on the MapLayer
 * stored in its Tag. PopulateSmartPropertyGrid stores the selection and fills _MapLayerShapeUIDs,
 * both of which the link handlers read, so it has to run before those links are used.
 */
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Tatuk;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared
{
    public class SpatialReferenceShapesControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// The grid colors are set after SetStyle, so these values win over anything the style call
        /// sets.
        /// </summary>
        public SpatialReferenceShapesControl() : base()
        {
            InitializeComponent();

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            _SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            _SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            _SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            _SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.ControlText;
            _SmartPropertyGrid.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Grey;
        }

        #endregion Constructors

        #region Overrides

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Passes the new font on to the child controls, so the grid follows the control's
            // font.
            this.SetFontForAllControls(Font);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Private Enums

        /// <summary>
        /// Command links use these negative Ids; any other hyperlink carries a shape UID as its Id
        /// and falls through to the copy-to-clipboard branch.
        /// </summary>
        private enum SPGLink
        {
            CopyToClipboard = -1,
            ClearPoly = -2,
            ChangeSettings = -3,
            SelectMapLayerShapes = -4
        }

        #endregion Private Enums

        #region Private Fields

        /// <summary>
        /// Maps each visible MapLayer to the UIDs of its shapes found inside the buffer during the
        /// last populate. The SelectMapLayerShapes link reads this.
        /// </summary>
        private readonly Dictionary<MapLayer, IEnumerable<int>> _MapLayerShapeUIDs = new Dictionary<MapLayer, IEnumerable<int>>();
        private SpatialMapSelection _SpatialMapSelection = null;
        private System.ComponentModel.IContainer components = null;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        #endregion Private Fields

        #region Public Events

        public event EventHandler ShowSettingsRequested;

        #endregion Public Events

        #region Public Properties

        public SpatialMapSelection SpatialMapSelection
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _SpatialMapSelection;
            }
            set
            {
                if (_SpatialMapSelection != value)
                    _SpatialMapSelection = value;
            }
        }

        /// <summary>
        /// Decides which layers get a "Select ... shapes" link; when it is null, no layer gets one.
        /// </summary>
        public Func<MapLayer, bool> IsBuiltInSelectableLayerAction
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Copies the delegate into a local first, so a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        private void OnShowSettingsRequested()
        {
            EventHandler handler = ShowSettingsRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Routes a hyperlink click by the property's Id: clear the selection, show settings,
        /// select the layer's shapes, or copy a record.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Id == (int)SPGLink.ClearPoly)
                {
                    // Choosing Cancel, or closing the dialog, leaves the selection and the grid
                    // unchanged.
                    if (MessageBox.Show(this,
                        "Clear the current map spatial selection?",
                        "Clear Spatial Map Selection",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    _SpatialMapSelection.ClearBufferedPolyShape();
                    _SmartPropertyGrid.Clear();
                    _SmartPropertyGrid.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Grey;
                    // After clearing, the grid holds only the prompt category, just as
                    // PopulateSmartPropertyGrid shows when there is no shape.
                    _SmartPropertyGrid.AppendRootCategory(0, "Selection does not exist. Click on map to create a shape for comparison.");
                }
                else
                {
                    if (e.PropertyEnum.Property.Id == (int)SPGLink.ChangeSettings)
                    {
                        OnShowSettingsRequested();
                        return;
                    }
                    if (e.PropertyEnum.Property.Id == (int)SPGLink.SelectMapLayerShapes)
                    {
                        // PopulateSmartPropertyGrid stored the layer in the link's Tag; the UIDs
                        // come from that same populate.
                        MapLayer layer = (MapLayer)e.PropertyEnum.Property.Tag;
                        IEnumerable<int> uids = new List<int>();
                        _MapLayerShapeUIDs.TryGetValue(layer, out uids);
                        layer.SelectShapes(uids, true);
                        return;
                    }

                    //Copy shape row data of currently selected layer to Windows Clipboard.
                    //Property enumerators used in this file can be confusing. Be careful making changes in this code.

                    //handle any category that the item is in
                    PropertyEnumerator pe = e.PropertyEnum;
                    // The clicked copy link has the shape UID as its Id. The walk moves past the
                    // link and keeps appending "label = value" lines while the following
                    // properties share the Id of the first property after the link. Example: a
                    // link with Id 42 followed by rows with Id 42 "Name" and "Len", then a shape
                    // category with Id 57, gives "Name = ...", "Len = ..." and stops at 57.
                    System.Text.StringBuilder tab = new System.Text.StringBuilder();
                    int catcheck = pe.Property.Id;
                    pe.MoveNext();
                    int handler = pe.Property.Id;

                    //while the propertyenum has things from the current category
                    while (catcheck == handler)
                    {
                        tab.Append(pe.Property.DisplayName.ToSafeString() + " = " + pe.Property.Value.DisplayString + Environment.NewLine);
                        pe.MoveNext();
                        // At the end of the grid, the unequal sentinels -1 and 0 end the loop.
                        if (pe.Property == null)
                        {
                            catcheck = -1;
                            handler = 0;
                        }
                        else
                            catcheck = pe.Property.Id;
                    }
                    // The gathered text replaces whatever is on the clipboard.
                    Clipboard.SetText(tab.ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here and do not leave the event handler.
                ex.DisplayException();
            }
        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        private void _SmartPropertyGrid_PropertySelected(object sender, PropertySelectedEventArgs e)
        {
            try
            {
                PropertyEnumerator pe = e.PropertyEnum;

                // Categories and links without a Tag, such as the "Visible Shapes Within Buffer"
                // root, do nothing when selected.
                if (pe.Property.Tag == null) return;

                MapLayer selectedLayer = (MapLayer)pe.Property.Tag;
                int uid = pe.Property.Id;

                // For shape rows the Id is the shape UID, so this flashes that shape on the layer
                // stored in the Tag.
                selectedLayer.FlashShape(uid, 5, 70);
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Rebuilds the whole grid from the selection and keeps it for the link handlers. Any
        /// exception is shown to the user and leaves the grid as far as it was filled.
        /// </summary>
        public void PopulateSmartPropertyGrid(SpatialMapSelection sms)
        {
            try
            {
                // Clearing first means each call replaces the previous content and does not add to
                // it.
                _SmartPropertyGrid.Clear();
                _SmartPropertyGrid.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Grey;
                _SpatialMapSelection = sms;

                // Without a clicked shape the grid shows only a prompt, and the layer map from the
                // previous populate is kept.
                if (_SpatialMapSelection.CurrentShape == null)
                {
                    _SmartPropertyGrid.AppendRootCategory(0, "Selection does not exist. Click on map to create a shape for comparison.");
                    return;
                }

                // Stays 0 when there is no current layer, so the buffered-shape section is
                // skipped.
                int bufferedShapeUID = 0;

                if (_SpatialMapSelection.CurrentMapLayer != null)
                {
                    var tabCategory = _SmartPropertyGrid.AppendRootCategory(0, "General");
                    _SmartPropertyGrid.AppendHyperLinkProperty(tabCategory, (int)SPGLink.ChangeSettings, "Change Settings...", "Change Spatial Selection Info Settings");
                    // The clear link is offered only when there is a scratch layer that can be
                    // reverted.
                    if (_SpatialMapSelection.ScratchLayer != null)
                    {
                        _SmartPropertyGrid.AppendHyperLinkProperty(tabCategory, (int)SPGLink.ClearPoly, "Clear Spatial Map Selection", "Clear the current spatial selection from the map.");
                    }
                    tabCategory = _SmartPropertyGrid.AppendRootCategory(0, "Buffered Shape");
                    tabCategory.Property.Tag = _SpatialMapSelection.CurrentMapLayer;
                    // The copy link and every field row below use this UID as their Id, which is
                    // what lets the copy walk group them.
                    bufferedShapeUID = _SpatialMapSelection.CurrentShape.Uid;
                    _SmartPropertyGrid.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Grey;
                    PropertyEnumerator cmeenum = _SmartPropertyGrid.AppendSubCategory(tabCategory, 0, _SpatialMapSelection.CurrentMapLayer.DisplayName);
                    _SmartPropertyGrid.AppendHyperLinkProperty(cmeenum, bufferedShapeUID, "Copy Record To Clipboard...", "Copy Record to Clipboard").Property.Tag = _SpatialMapSelection.CurrentMapLayer;

                    // Rows of SelectedInfo, when there are any, are preferred: every cell of every
                    // row becomes a property under one subcategory. Otherwise the values are read
                    // from the clicked shape through the layer's field list.
                    if (_SpatialMapSelection.SelectedInfo.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow drow in _SpatialMapSelection.SelectedInfo.Rows)
                        {
                            foreach (System.Data.DataColumn dcol in _SpatialMapSelection.SelectedInfo.Columns)
                            {
                                var fieldValue = drow[dcol.ColumnName].ToSafeString();
                                SpatialShapeField scf = new SpatialShapeField(dcol.ColumnName, fieldValue, bufferedShapeUID, _SpatialMapSelection.CurrentMapLayer.Name);
                                _SmartPropertyGrid.AppendProperty(cmeenum, bufferedShapeUID, dcol.ColumnName, scf, "FieldValue", "").Property.Tag = _SpatialMapSelection.CurrentMapLayer;
                            }
                        }
                    }
                    else
                    {
                        foreach (TGIS_FieldInfo fi in _SpatialMapSelection.CurrentMapLayer.GetFieldInfoList())
                        {
                            var fieldValue = _SpatialMapSelection.CurrentShape.GetField(fi.NewName).ToSafeString();
                            SpatialShapeField scf = new SpatialShapeField(fi.NewName, fieldValue, bufferedShapeUID, _SpatialMapSelection.CurrentMapLayer.Name);
                            _SmartPropertyGrid.AppendProperty(cmeenum, bufferedShapeUID, fi.NewName, scf, "FieldValue", "").Property.Tag = _SpatialMapSelection.CurrentMapLayer;
                        }

                    }
                }

                // The Tag is set to null so that selecting the category flashes nothing.
                var allenum = _SmartPropertyGrid.AppendRootCategory(0, "Visible Shapes Within Buffer");

                allenum.Property.Tag = null;  //category can not be selected for editing or show grid
                // Emptied before the rebuild, so the select links see only the UIDs from this
                // populate.
                _MapLayerShapeUIDs.Clear();

                if (_SpatialMapSelection.BufferedShape != null)
                {
                    foreach (MapLayer ml in _SpatialMapSelection.VisibleMapLayers)
                    {
                        var shapeUids = new List<int>();
                        // Every visible layer gets an entry, even a non-line layer or one with no
                        // hits, which keeps an empty list.
                        _MapLayerShapeUIDs.Add(ml, shapeUids);
                        // Only line layers are searched against the buffer.
                        if (ml.VectorTypes == VectorType.Line)
                        {
                            var fi = ml.GetFieldInfoList();
                            // Searches within the buffer's extent with no SQL filter, using the
                            // DE-9IM pattern "T********", which matches shapes whose interior
                            // meets the buffer's interior.
                            TGIS_Shape s = ((TGIS_LayerVector)ml.TGISLayer).FindFirst(_SpatialMapSelection.BufferedShape.Extent, "", _SpatialMapSelection.BufferedShape, "T********", true);
                            PropertyEnumerator penum = null;
                            if (s != null)
                            {
                                // A layer subcategory is added only when at least one shape was
                                // found, so layers with no hits don't appear.
                                penum = _SmartPropertyGrid.AppendSubCategory(allenum, 0, ml.DisplayName);
                                penum.Property.Tag = ml;

                                // Only show the option to turn on shapes for native map settings.
                                if (
                                    (IsBuiltInSelectableLayerAction != null)
                                    && IsBuiltInSelectableLayerAction(ml)
                                    )
                                {
                                    PropertyEnumerator peenumhyperlink = _SmartPropertyGrid.AppendHyperLinkProperty(penum, (int)SPGLink.SelectMapLayerShapes, "Select " + ml.DisplayName + " shapes", "Select " + ml.DisplayName + " shapes");
                                    peenumhyperlink.Property.Tag = ml;
                                }
                                // FindNext continues the search started by FindFirst. Each hit
                                // becomes a subcategory whose Id is its UID, and its copy link and
                                // field rows share that Id.
                                while (s != null)
                                {
                                    PropertyEnumerator peenum1 = _SmartPropertyGrid.AppendSubCategory(penum, s.Uid, "Shape UID: " + s.Uid.ToSafeString());
                                    shapeUids.Add(s.Uid);
                                    peenum1.Property.Tag = ml;
                                    _SmartPropertyGrid.AppendHyperLinkProperty(peenum1, s.Uid, "Copy Record To Clipboard...", "Copy Record to Clipboard").Property.Tag = ml;
                                    foreach (TGIS_FieldInfo fieldInfo in fi)
                                    {
                                        var fieldValue = s.GetField(fieldInfo.NewName).ToSafeString();
                                        SpatialShapeField scf = new SpatialShapeField(fieldInfo.NewName, fieldValue, s.Uid, ml.Name);
                                        _SmartPropertyGrid.AppendProperty(peenum1, s.Uid, fieldInfo.NewName, scf, "FieldValue", "").Property.Tag = ml;
                                    }
                                    s = ((TGIS_LayerVector)ml.TGISLayer).FindNext();
                                    // Keeps the layer subcategory collapsed while its shapes are
                                    // added.
                                    _SmartPropertyGrid.ExpandProperty(penum, false);
                                }
                            }
                        }
                    }
                }

                // Adds a placeholder category when the grid ended up empty.
                if (!_SmartPropertyGrid.GetEnumerator().MoveNext())
                {
                    _SmartPropertyGrid.AppendRootCategory(0, "No Additional Information");
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer setup: docks the grid to fill the control and wires the selected,
        /// hyperlink-clicked and mouse-enter handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.ControlText;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(150, 150);
            this._SmartPropertyGrid.TabIndex = 26;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.PropertySelected += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertySelectedEventHandler(this._SmartPropertyGrid_PropertySelected);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // SpatialReferenceShapesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SmartPropertyGrid);
            this.Name = "SpatialReferenceShapesControl";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }

    /// <summary>
    /// Field Value object used to populate info shown on map Selection status change
    /// </summary>
    public class SpatialShapeField
    {
        /// <summary>
        /// Set only in the constructor and exposed through getters only, so each instance is
        /// immutable.
        /// </summary>
        private string _FieldValue;
        private string _FieldLabel;
        private string _LayerName;
        private int _UID;

        public SpatialShapeField(string fieldLabel, string fieldValue, int uid, string layername)
        {
            _FieldLabel = fieldLabel;
            _FieldValue = fieldValue;
            _LayerName = layername;
            _UID = uid;
        }

        public string FieldLabel
        {
            get
            {
                return _FieldLabel;
            }
        }

        /// <summary>
        /// The grid binds each row to this property by its name "FieldValue", and ReadOnly(true)
        /// keeps the shown values from being edited.
        /// </summary>
        [ReadOnly(true)]
        public string FieldValue
        {
            get
            {
                return _FieldValue;
            }
        }

        public string LayerName
        {
            get
            {
                return _LayerName;
            }
        }

        public int UID
        {
            get
            {
                return _UID;
            }
        }
    }
}
