/*
 * Runs a legend editor for one vector layer: a grid lists a LegendManager's items, a property grid
 * edits the selected item's line, point or polygon style, and a small TatukGIS viewer shows that
 * style on one sample shape. InitializeLegendManager must run first; it sets the layer-type flags,
 * rebuilds the preview layer, binds the manager to the grid and stores the defaults for new items.
 * Selecting a row sets CurrentVllp, which hooks the item's PropertyChanged so each edit is
 * mirrored into _VlpCopy and redrawn. _STFUSelectionChanged mutes the grid's selection handler
 * while code changes the grid.
 */
namespace VELVATEC.Tatuk
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;

    using TatukGIS.NDK;

    using VisualHint.SmartPropertyGrid;

    using DALRINOR.Common;
    using DALRINOR.Common.Utils;
    using DALRINOR.Common.WinForms;

    public partial class LegendManagerUI : UserControl
    {
        #region Private variables

        /// <summary>
        /// Scratch layer inside _PreviewViewer that holds the single sample shape; it is recreated
        /// by InitializeLegendManager and disposed there or in Dispose.
        /// </summary>
        private ScratchMapLayer _PreviewLayer;
        /// <summary>
        /// The three layer-type flags are set together from LegendManager.LayerVectorType. Every
        /// style branch tests them in line, point, polygon order, and a branch whose flag is not
        /// set does nothing.
        /// </summary>
        private bool _isLineLayer;
        private bool _isPointLayer;
        private bool _isPolyLayer;
        /// <summary>
        /// While true, _ItemsGrid_CurrentCellChanged returns at once. Code sets it around
        /// data-source changes, removals and moves, then calls the handler once by hand after
        /// clearing it.
        /// </summary>
        private bool _STFUSelectionChanged; // To prevent _ItemsGrid from barfing.

        /// <summary>
        /// Backing field for CurrentVllp; assign through the property so event hooks and the
        /// preview stay in step.
        /// </summary>
        private VectorLayerLegendParameters _CurrentVllp;
        /// <summary>
        /// Parameters object built over _PreviewLayer; the selected item's style is copied into it
        /// so the preview draws that item. It is created on first selection and disposed on
        /// reinitialisation or Dispose.
        /// </summary>
        private VectorLayerParameters _VlpCopy;
        /// <summary>
        /// Owned by this control: the LegendManager setter disposes the previous instance when a
        /// different one is assigned.
        /// </summary>
        private LegendManager _LegendManager;

        /// <summary>
        /// Default vector style supplied to InitializeLegendManager; AddItemToLegend and
        /// AutoIncrementLegendItemSizes read it, so both need initialisation first.
        /// </summary>
        private TGIS_ParamsSectionVector _DefaultParameters;

        #endregion

        #region Public properties

        public LegendManagerUI()
        {
            // Creates every control, so it must come before the image assignments below.
            InitializeComponent();

            // Button images are assigned here at run time; the context menu items already get
            // theirs in InitializeComponent.
            _LegendLoadButton.Image = Properties.Resources.folder_page;
            _LegendClearButton.Image = Properties.Resources.clear;
            _LegendSaveButton.Image = Properties.Resources.page_save;

            _LegendItemsApplySameColorButton.Image = Properties.Resources.LineColorHS;
            _LegendItemsApplyRandomColorsButton.Image = Properties.Resources.color_swatch;
            _LegendItemsIncrementSizesButton.Image = Properties.Resources.List_NumberedRTLHS;
            _LegendItemsDeleteSelectedButton.Image = Properties.Resources.DeleteHS;
            _LegendItemsClearButton.Image = Properties.Resources.clear;

            _SortUpButton.Image = Properties.Resources.arrow_up;
            _SortDownButton.Image = Properties.Resources.arrow_down;

            _ApplyPropertyToAllButton.Image = Properties.Resources.multiple;

            _LegendSaveButton.Image = Properties.Resources.page_save;
            _LegendDeleteButton.Image = Properties.Resources.DeleteHS;
        }

        /// <summary>
        /// The setter is protected; callers outside the class go through InitializeLegendManager.
        /// </summary>
        public LegendManager LegendManager
        {
            get { return this._LegendManager; }
            protected set
            {
                // Assigning the same reference again is ignored, so the current manager is not
                // disposed by a repeat assignment.
                if (!ReferenceEquals(this._LegendManager, value))
                {
                    if (this._LegendManager != null)
                    {
                        this._LegendManager.Dispose();
                        this._LegendManager = null;
                    }
                    // Selection is cleared and the grid detached before the new manager is bound,
                    // so no row or event hook refers to the old manager.
                    this.CurrentVllp = null;
                    this._ItemsGrid.DataSource = null;
                    this._LegendManager = value;
                    if (this._LegendManager != null)
                    {
                        // Binding needs _PreviewLayer, which InitializeLegendManager creates
                        // before it assigns this property.
                        this._LegendManager.BindToMapLayer(this._PreviewLayer);
                        // Setting DataSource can raise CurrentCellChanged while binding is in
                        // progress; the flag ignores those calls, and the handler then runs once
                        // with the final state.
                        this._STFUSelectionChanged = true;
                        this._ItemsGrid.DataSource = this._LegendManager;
                        this._STFUSelectionChanged = false;
                        this._ItemsGrid_CurrentCellChanged(null, EventArgs.Empty);
                    }
                }
            }
        }

        private VectorLayerLegendParameters CurrentVllp
        {
            get { return this._CurrentVllp; }
            set
            {
                // A repeat assignment of the same item skips the unhook and rehook, so the
                // PropertyChanged handler is never attached twice.
                if (!ReferenceEquals(this._CurrentVllp, value))
                {
                    this._SelectedItemPropertiesGrid.SelectedObject = null;
                    // The handler is only attached once _VlpCopy exists, so only then is there a
                    // hook to remove. The section unhooked follows the flags as they are now,
                    // which must match those in force when it was hooked.
                    if (this._CurrentVllp != null && this._VlpCopy != null)
                    {
                        if (this._isLineLayer)
                        {
                            this._CurrentVllp.Line.PropertyChanged -= this.VLLP_FeatureParameters_PropertyChanged;
                        }
                        else if (this._isPointLayer)
                        {
                            this._CurrentVllp.Point.PropertyChanged -= this.VLLP_FeatureParameters_PropertyChanged;
                        }
                        else if (this._isPolyLayer)
                        {
                            this._CurrentVllp.Polygon.PropertyChanged -= this.VLLP_FeatureParameters_PropertyChanged;
                        }
                    }
                    this._CurrentVllp = value;
                    if (this._CurrentVllp != null)
                    {
                        if (this._VlpCopy == null)
                        {
                            // Built lazily on the first selection, over the current preview layer.
                            this._VlpCopy = new VectorLayerParameters(this._PreviewLayer);
                        }

                        if (this._isLineLayer)
                        {
                            this._SelectedItemPropertiesGrid.SelectedObject = this._CurrentVllp.Line;
                            // Copying before subscribing loads the whole item style into the
                            // preview copy; the handler then keeps it current one property at a
                            // time.
                            FeatureParameters.CopyValues(this._CurrentVllp.Line, this._VlpCopy.Line);
                            this._CurrentVllp.Line.PropertyChanged += this.VLLP_FeatureParameters_PropertyChanged;
                        }
                        else if (this._isPointLayer)
                        {
                            this._SelectedItemPropertiesGrid.SelectedObject = this._CurrentVllp.Point;
                            FeatureParameters.CopyValues(this._CurrentVllp.Point, this._VlpCopy.Point);
                            this._CurrentVllp.Point.PropertyChanged += this.VLLP_FeatureParameters_PropertyChanged;
                        }
                        else if (this._isPolyLayer)
                        {
                            this._SelectedItemPropertiesGrid.SelectedObject = this._CurrentVllp.Polygon;
                            FeatureParameters.CopyValues(this._CurrentVllp.Polygon, this._VlpCopy.Polygon);
                            this._CurrentVllp.Polygon.PropertyChanged += this.VLLP_FeatureParameters_PropertyChanged;
                        }
                        else
                        {
                            // With no layer-type flag set, the preview copy is replaced by a fresh
                            // one over the preview layer and nothing is shown for editing.
                            if (this._VlpCopy != null)
                            {
                                this._VlpCopy.Dispose();
                                this._VlpCopy = new VectorLayerParameters(this._PreviewLayer);
                            }
                            this._SelectedItemPropertiesGrid.SelectedObject = null;
                        }
                    }
                    // Redraws the preview on every selection change, including clearing to null.
                    this._PreviewViewer.Update();
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Copies the property focused in the property grid onto the same style section of every
        /// legend item, after a yes/no prompt.
        /// </summary>
        private void _ApplyPropertyToAllButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SelectedItemPropertiesGrid.SelectedObject == null)
                {
                    return;
                }
                // The focused row may be a category heading with no Property, in which case
                // nothing is applied.
                PropertyEnumerator pe = this._SelectedItemPropertiesGrid.SelectedPropertyEnumerator;
                if (pe.Property == null)
                {
                    return;
                }
                String name = pe.Property.Name;
                if (String.IsNullOrEmpty(name))
                {
                    return;
                }

                // The value is read once and the same object is set on every item. A null value
                // makes the ToString call below throw, which the catch reports.
                object val = pe.Property.Value.GetValue();
                if (MessageBox.Show(this, String.Format("Apply {0} to {1} for all Items in the legend?", val.ToString(), name), "Apply Selected Property", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                foreach (VectorLayerLegendParameters vllp in this._LegendManager)
                {
                    FeatureParameters fp = null;
                    if (this._isLineLayer)
                    {
                        fp = vllp.Line;
                    }
                    else if (this._isPointLayer)
                    {
                        fp = vllp.Point;
                    }
                    else if (this._isPolyLayer)
                    {
                        fp = vllp.Polygon;
                    }
                    // Reflection finds the property by name on each item's own runtime type, so it
                    // also works if an item's FeatureParameters is a subclass.
                    fp.GetType().GetProperty(pe.Property.Name).SetValue(fp, val, null);
                }
                this._LegendManager.OnLegendItemsModified();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Turns the grid's current row into CurrentVllp and refreshes which toolbar and menu
        /// actions are enabled.
        /// </summary>
        private void _ItemsGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this._STFUSelectionChanged) { return; }
            try
            {
                if (this._ItemsGrid.CurrentCell == null)
                {
                    this.CurrentVllp = null;
                    return;
                }
                // The row index is used as the index into the manager; this relies on the grid
                // being bound straight to _LegendManager so row order and list order match.
                this.CurrentVllp = this._LegendManager[this._ItemsGrid.CurrentCell.RowIndex];
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this.ParentForm);
            }
            // Runs even after an exception has been shown, so enabled states still reflect the
            // grid.
            this.ToggleItemsGridContextMenu();
        }

        /// <summary>
        /// One handler serves each matching pair of context-menu item and toolbar button; the
        /// sender decides the action, and an unknown sender does nothing.
        /// </summary>
        private void _ItemsGridContextMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender == this._LegendItemsApplyRandomColorsMenuItem || sender == this._LegendItemsApplyRandomColorsButton)
                {
                    this.ApplyRandomColorsToAllLegendItems();
                }
                else if (sender == this._LegendItemsApplySameColorMenuItem || sender == this._LegendItemsApplySameColorButton)
                {
                    this.ApplySelectedColorToAllLegendItems();
                }
                else if (sender == this._LegendItemsClearMenuItem || sender == this._LegendItemsClearButton)
                {
                    // Selection is dropped before clearing so the property grid and the
                    // PropertyChanged hook let go of an item being removed.
                    this.CurrentVllp = null;
                    this._LegendManager.ClearLegendItems();
                    this.ToggleItemsGridContextMenu();
                }
                else if (sender == this._LegendItemsDeleteSelectedMenuItem || sender == this._LegendItemsDeleteSelectedButton)
                {
                    this.DeleteSelectedLegendItem();
                }
                else if (sender == this._LegendItemsIncrementSizesMenuItem || sender == this._LegendItemsIncrementSizesButton)
                {
                    this.AutoIncrementLegendItemSizes();
                }
                else if (sender == this._LegendItemsEditQueryText)
                {
                    this.EditSelectedQueryText();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _LegendClearButton_Click(object sender, EventArgs e)
        {
            // The confirmation runs outside the try; only the clear itself is guarded.
            if (MessageBox.Show(this, "Clear all current Legend criteria?", "Clear Legend", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            try
            {
                this._LegendManager.ClearLegend();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _LegendDeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.LegendManager.Delete();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _LegendLoadButton_Click(object sender, EventArgs e)
        {
            try
            {
                // After loading, the labels from the bound map layer are reapplied to the manager
                // and that layer is redrawn.
                this.LegendManager.Load();

                this.LegendManager.SetLabels(this.LegendManager.MapLayer.VectorParameters.Labels);
                this.LegendManager.MapLayer.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _LegendSaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.LegendManager.Save();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _SortUpButton_Click(object sender, EventArgs e)
        {
            this.SortField(true);
        }

        private void _SortDownButton_Click(object sender, EventArgs e)
        {
            this.SortField(false);
        }

        /// <summary>
        /// Mirrors one edited property of the selected item into the preview copy by name, then
        /// redraws the preview, refreshes the property grid and reports the legend as modified.
        /// </summary>
        private void VLLP_FeatureParameters_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FeatureParameters fp = null;
            FeatureParameters fpc = null;
            if (this._isLineLayer)
            {
                fp = this._CurrentVllp.Line;
                fpc = this._VlpCopy.Line;
            }
            else if (this._isPointLayer)
            {
                fp = this._CurrentVllp.Point;
                fpc = this._VlpCopy.Point;
            }
            else if (this._isPolyLayer)
            {
                fp = this._CurrentVllp.Polygon;
                fpc = this._VlpCopy.Polygon;
            }
            // Both lookups use the event's property name, so the item and the copy must expose a
            // property with that name; the value object is shared, not cloned.
            PropertyInfo pi = fp.GetType().GetProperty(e.PropertyName);
            PropertyInfo pic = fpc.GetType().GetProperty(e.PropertyName);
            object objVal = pi.GetValue(fp, null);
            pic.SetValue(fpc, objVal, null);
            this._PreviewViewer.Update();
            this._SelectedItemPropertiesGrid.Refresh();
            this._LegendManager.OnLegendItemsModified();


            this._LegendManager.Forget();
        }

        /// <summary>
        /// Adds one legend item for a query and returns its index in the manager. A query already
        /// present is not added again; its existing index is returned.
        /// </summary>
        private int AddItemToLegend(LegendQuery query)
        {
            if (this._LegendManager.Contains(query))
            {
                return this._LegendManager.IndexOf(query);
            }
            // A new item gets a random colour and takes width, size, patterns and styles from
            // _DefaultParameters for its layer type, cast to this library's enums.
            var vllp = new VectorLayerLegendParameters(query.Field, query.MinValue, query.MaxValue);
            if (this._isLineLayer)
            {
                vllp.Line.Color = TatukUtils.GetRandomKnownColor();
                vllp.Line.Width = this._DefaultParameters.Line.Width;
                vllp.Line.Pattern = (Pattern)this._DefaultParameters.Line.Pattern;
                vllp.Line.Style = (LineStyle)this._DefaultParameters.Line.Style;
                vllp.Line.OutlinePattern = (Pattern)this._DefaultParameters.Line.OutlinePattern;
                vllp.Line.OutlineStyle = (LineStyle)this._DefaultParameters.Line.OutlineStyle;
                vllp.Line.OutlineWidth = this._DefaultParameters.Line.OutlineWidth;
            }
            else if (this._isPointLayer)
            {
                vllp.Point.Color = TatukUtils.GetRandomKnownColor();
                vllp.Point.Size = this._DefaultParameters.Marker.Size;
                vllp.Point.Pattern = (Pattern)this._DefaultParameters.Marker.Pattern;
                vllp.Point.Style = (PointStyle)this._DefaultParameters.Marker.Style;
                vllp.Point.OutlinePattern = (Pattern)this._DefaultParameters.Marker.OutlinePattern;
                vllp.Point.OutlineStyle = (LineStyle)this._DefaultParameters.Marker.OutlineStyle;
                vllp.Point.OutlineWidth = this._DefaultParameters.Marker.OutlineWidth;
            }
            else if (this._isPolyLayer)
            {
                vllp.Polygon.Color = TatukUtils.GetRandomKnownColor(true);
                vllp.Polygon.OutlineWidth = this._DefaultParameters.Area.OutlineWidth;
                vllp.Polygon.Pattern = (Pattern)this._DefaultParameters.Area.Pattern;
                vllp.Polygon.OutlinePattern = (Pattern)this._DefaultParameters.Area.OutlinePattern;
                vllp.Polygon.OutlineStyle = (LineStyle)this._DefaultParameters.Area.OutlineStyle;
                vllp.Polygon.OutlineWidth = this._DefaultParameters.Area.OutlineWidth;
            }

            this._LegendManager.Add_VLLP(vllp);
            this._LegendManager.OnLegendItemsModified();
            // Looks the item up again because the returned index is its position after Add_VLLP.
            return this._LegendManager.IndexOf(vllp);
        }

        /// <summary>
        /// Adds several queries as items, selects the last row and then runs the selection handler
        /// once.
        /// </summary>
        public void AddItemsToLegend(params LegendQuery[] items)
        {
            try
            {
                // Set before the adds so each new row does not fire selection handling; the
                // finally clears it on every path.
                this._STFUSelectionChanged = true;
                // Only the first new query's field is compared with the field of the first
                // existing item. On a mismatch the return skips the trailing refresh calls below;
                // if the legend is empty the check is skipped.
                if (this.LegendManager.Any() && this.LegendManager[0].Query.Field != items[0].Field)
                {
                    MessageBox.Show("A Legend can only contain one Legend Field.", "Invalid Legend", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                foreach (LegendQuery lq in items)
                {
                    this.AddItemToLegend(lq);
                }
                if (_ItemsGrid.Rows.Count > 0)
                {
                    // Column 0 of the last row becomes current, so the final item ends up
                    // selected.
                    _ItemsGrid.CurrentCell = _ItemsGrid[0, _ItemsGrid.Rows.Count - 1];
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
            finally
            {
                this._STFUSelectionChanged = false;
            }
            // Runs after the try completes or after a caught exception, but not after the
            // field-mismatch return.
            this._ItemsGrid_CurrentCellChanged(null, EventArgs.Empty);
            this.ToggleItemsGridContextMenu();
            this._LegendManager.OnLegendItemsModified();
        }

        /// <summary>
        /// Copies the selected item's colour for this layer type onto every item. Black is used if
        /// no layer-type flag is set.
        /// </summary>
        private void ApplySelectedColorToAllLegendItems()
        {
            if (this._ItemsGrid.CurrentCell == null)
            {
                return;
            }
            try
            {
                VectorLayerLegendParameters vllp = this._LegendManager[this._ItemsGrid.CurrentCell.RowIndex];
                Color color = Color.Black;
                if (this._isLineLayer)
                {
                    color = vllp.Line.Color;
                }
                else if (this._isPointLayer)
                {
                    color = vllp.Point.Color;
                }
                else if (this._isPolyLayer)
                {
                    color = vllp.Polygon.Color;
                }
                foreach (VectorLayerLegendParameters v in this._LegendManager)
                {
                    if (this._isLineLayer)
                    {
                        v.Line.Color = color;
                    }
                    else if (this._isPointLayer)
                    {
                        v.Point.Color = color;
                    }
                    else if (this._isPolyLayer)
                    {
                        v.Polygon.Color = color;
                    }
                }
                this._LegendManager.OnLegendItemsModified();
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this.ParentForm);
            }
        }

        private void ApplyRandomColorsToAllLegendItems()
        {
            if(this._LegendManager.Count == 0)
            {
                return;
            }
            // Asks for one colour per item; the count is cast to short, and the polygon flag is
            // passed through to the colour helper.
            Color[] ca = TatukUtils.GetRandomColors((short) this._LegendManager.Count, this._isPolyLayer);
            int count = 0;
            // Walks the returned colours and writes the nth one to item n, matching by position.
            foreach (Color c in ca)
            {
                if (this._isLineLayer)
                {
                    this._LegendManager[count].Line.Color = c;
                }
                else if (this._isPointLayer)
                {
                    this._LegendManager[count].Point.Color = c;
                }
                else if (this._isPolyLayer)
                {
                    this._LegendManager[count].Polygon.Color = c;
                }
                count++;
            }
            this._LegendManager.OnLegendItemsModified();
        }

        private void AutoIncrementLegendItemSizes()
        {
            if(this._LegendManager.Count == 0)
            {
                return;
            }

            // The start value is picked from the default width, marker size or area outline width;
            // it stays -1 when no layer-type flag is set, and then no item is written.
            Int32 outlineWidthStart = -1;
            if (this._isLineLayer)
            {
                outlineWidthStart = this._DefaultParameters.Line.Width;
            }
            else if (this._isPointLayer)
            {
                outlineWidthStart = this._DefaultParameters.Marker.Size;
            }
            else if (this._isPolyLayer)
            {
                outlineWidthStart = this._DefaultParameters.Area.OutlineWidth;
            }

            for (int i = 0; i < this._LegendManager.Count; i++)
            {
                VectorLayerLegendParameters vllp = this._LegendManager[i];

                if (this._isLineLayer)
                {
                    vllp.Line.Width = outlineWidthStart;
                }
                else if (this._isPointLayer)
                {
                    vllp.Point.Size = outlineWidthStart;
                }
                else if (this._isPolyLayer)
                {
                    vllp.Polygon.OutlineWidth = outlineWidthStart;
                }
                outlineWidthStart--;
            }

            this._LegendManager.OnLegendItemsModified();
        }

        /// <summary>
        /// Puts one sample shape on the preview layer that matches the layer type and zooms the
        /// viewer to it.
        /// </summary>
        private void CreatePreviewShape()
        {
            TGIS_LayerVector previewLayer = this._PreviewLayer;
            // Fixed square extent so the sample shapes below, all within ±180, stay inside it.
            previewLayer.Extent = Extent.Create(-180, 180, -180, 180);

            if (this._isPointLayer)
            {
                TGIS_Shape previewShape;
                previewShape = previewLayer.CreateShape(TGIS_ShapeType.Point);
                // Each shape's points are added between Lock and Unlock on the extent.
                previewShape.Lock(TGIS_Lock.Extent);
                previewShape.AddPart();
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, 0));
                previewShape.Unlock();
            }
            else if(this._isPolyLayer)
            {
                TGIS_Shape previewShape;
                previewShape = previewLayer.CreateShape(TGIS_ShapeType.Polygon);
                previewShape.Lock(TGIS_Lock.Extent);
                previewShape.AddPart();
                // Square with corners at ±150, inset from the ±180 extent so the outline stays
                // visible.
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(-150,-150));
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(150,-150));
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(150,150));
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(-150,150));
                previewShape.Unlock();
            }
            else
            {
                TGIS_Shape previewShape;
                // Line layers, and any layer with no point or polygon flag, get an arc drawn
                // corner to corner across the extent.
                previewShape = previewLayer.CreateShape(TGIS_ShapeType.Arc);
                previewShape.Lock(TGIS_Lock.Extent);
                previewShape.AddPart();
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(-180,-180));
                previewShape.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(180,180));
                previewShape.Unlock();
            }
            this._PreviewViewer.FullExtent();
        }

        /// <summary>
        /// Removes the selected item after confirmation, then selects the first visible row if any
        /// item remains.
        /// </summary>
        private void DeleteSelectedLegendItem()
        {
            if(this._ItemsGrid.CurrentCell == null)
            {
                return;
            }
            try
            {
                // The item is taken from the row's bound object rather than by index.
                VectorLayerLegendParameters vllp = this._ItemsGrid.CurrentCell.OwningRow.DataBoundItem as VectorLayerLegendParameters;
                if (
                    MessageBox.Show(this,
                                    String.Format("Delete the selected Legend Item:{0}?", vllp.Query.ToString()),
                                    "Delete Legend Item", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.No)
                {
                    return;
                }
                this._STFUSelectionChanged = true;
                this._LegendManager.Remove(vllp);
                this._STFUSelectionChanged = true;
                // The current cell is cleared first so nothing points at the removed row while a
                // new current cell is chosen.
                this._ItemsGrid.CurrentCell = null;
                if (this._LegendManager.Count > 0)
                {
                    this._ItemsGrid.CurrentCell = this._ItemsGrid.FirstDisplayedCell;
                }
                this._STFUSelectionChanged = false;
                // With the flag cleared, one explicit call loads the new current row, or null,
                // into CurrentVllp.
                this._ItemsGrid_CurrentCellChanged(null, EventArgs.Empty);
                this.ToggleItemsGridContextMenu();
                this._LegendManager.OnLegendItemsModified();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Edits the label of the selected item through an input box, then repaints the grid so the
        /// new label shows.
        /// </summary>
        private void EditSelectedQueryText()
        {
            if (this._ItemsGrid.CurrentCell == null)
            {
                return;
            }
            try
            {
                VectorLayerLegendParameters vllp = this._ItemsGrid.CurrentCell.OwningRow.DataBoundItem as VectorLayerLegendParameters;
                this._EditButton_Click(vllp);
                // _EditButton_Click sets the flag before changing the label, and it is cleared
                // here so later grid selections are handled again.
                this._STFUSelectionChanged = false;
                this._ItemsGrid.Refresh();
                this._LegendManager.OnLegendItemsModified();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Prompts for a new label and, if it is accepted, stores it in the query's
        /// MinValue.ValueDescription.
        /// </summary>
        private void _EditButton_Click(VectorLayerLegendParameters selectedItem)
        {
            try
            {
                if (selectedItem != null)
                {
                    string currentQueryText = selectedItem.Query.ValueString;

                    // Checks the input box text while it is open: blank or whitespace-only text is
                    // refused, and so is trimmed text over 50 characters. For example, a
                    // 51-character label keeps the box open and shows the length message.
                    InputBoxValidatingHandler validator = delegate(DALRINOR.Common.WinForms.InputBoxValidatingArgs args)
                    {
                        if (string.IsNullOrEmpty(args.Text.Trim()))
                        {
                            args.Cancel = true;
                            args.Message = "Must specify a Item Label.";
                            return;
                        }
                        else if (args.Text.Trim().Length > 50)
                        {
                            args.Cancel = true;
                            args.Message = "Selected Item Label cannot be longer than 50 characters.";
                        }
                    };
                    
                    // Cancel leaves the item unchanged; otherwise the out argument replaces
                    // currentQueryText with the text entered.
                    if (InputBoxForm.Show("Specify Selected Item Label", "Please specify a new name for the Selected Item Label.", currentQueryText, validator, out currentQueryText) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                    if (String.IsNullOrEmpty(currentQueryText.Trim()))
                    {
                        MessageBox.Show(this, "Selected Item Label cannot be empty.", "Edit Selected Item Label", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                             
                   
                    // Entering the same text as the current ValueString is refused with a message,
                    // so an unchanged label is never written.
                    if (selectedItem.Query.ValueString.Equals(currentQueryText))
                    {
                        MessageBox.Show(this, "A Selected Item Label already exists with this name.", "Duplicate Selected Item Label", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                    this._STFUSelectionChanged = true;
                    selectedItem.Query.MinValue.ValueDescription = currentQueryText;
                }
                else
                {
                    MessageBox.Show(this, "Edit Selected Item Label.", "Edit Selected Item Label", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Prepares the control for one layer's legend: drops hidden items, builds a fresh preview
        /// layer, binds the manager and stores the default style.
        /// </summary>
        public void InitializeLegendManager(LegendManager legendManager, TGIS_ParamsSectionVector defaultParameters)
        {
            // The selected item is dropped while the old layer-type flags still apply, and the
            // preview copy is released with the preview layer it was built on.
            this.CurrentVllp = null;
            if (this._VlpCopy != null)
            {
                this._VlpCopy.Dispose();
                this._VlpCopy = null;
            }
            // The flags are compared by equality against three values, so a type matching none
            // leaves all three false and style branches elsewhere do nothing.
            this._isPolyLayer = (legendManager.LayerVectorType == VectorType.Polygon);
            this._isPointLayer = (legendManager.LayerVectorType == VectorType.Point);
            this._isLineLayer = (legendManager.LayerVectorType == VectorType.Line);
            if (this._PreviewLayer != null)
            {
                this._PreviewLayer.Dispose();
                this._PreviewLayer = null;
            }
            // The new preview layer must exist before the LegendManager assignment below, which
            // binds the manager to it.
            this._PreviewLayer = ScratchMapLayer.Create();
            this._PreviewLayer.AddLayerToViewer(this._PreviewViewer);
            // Walks backwards so each RemoveAt only shifts items already checked. For example,
            // with three items where 1 and 2 are hidden, i=2 and then i=1 are removed and item 0
            // is untouched.
            for (var i = legendManager.Count - 1; i >= 0; i--)
            {
                if (legendManager[i].Hidden)
                {
                    legendManager.RemoveAt(i);
                }
            }
            this.LegendManager = legendManager;
            this._PreviewViewer.FullExtent();
            // The sample shape is added after the manager is bound; CreatePreviewShape ends by
            // zooming to it.
            this.CreatePreviewShape();
            this.ToggleItemsGridContextMenu();
            // Stored last; nothing before this point in the method reads _DefaultParameters.
            this._DefaultParameters = defaultParameters;
        }

        /// <summary>
        /// Enables actions by item count and selection. Random colours, clear, size and sort need
        /// at least one item; same-colour needs a selection and at least two items; delete needs a
        /// selection. With one selected item, same-colour is disabled and the rest are enabled.
        /// </summary>
        private void ToggleItemsGridContextMenu()
        {
            var isSelectedCell = (this._ItemsGrid.CurrentCell != null);

            this._LegendItemsApplyRandomColorsMenuItem.Enabled = (this._LegendManager.Count > 0);
            this._LegendItemsApplyRandomColorsButton.Enabled = this._LegendItemsApplyRandomColorsMenuItem.Enabled;

            this._LegendItemsApplySameColorMenuItem.Enabled = isSelectedCell && (this._LegendManager.Count > 1);
            this._LegendItemsApplySameColorButton.Enabled = this._LegendItemsApplySameColorMenuItem.Enabled;

            this._LegendItemsClearMenuItem.Enabled = (this._LegendManager.Count > 0);
            this._LegendItemsClearButton.Enabled = this._LegendItemsClearMenuItem.Enabled;

            this._LegendItemsDeleteSelectedMenuItem.Enabled = isSelectedCell;
            this._LegendItemsDeleteSelectedButton.Enabled = this._LegendItemsDeleteSelectedMenuItem.Enabled;

            this._LegendItemsIncrementSizesMenuItem.Enabled = (this._LegendManager.Count > 0);
            this._LegendItemsIncrementSizesButton.Enabled = this._LegendItemsIncrementSizesMenuItem.Enabled;

            this._SortDownButton.Enabled = (this._LegendManager.Count > 0);
            this._SortUpButton.Enabled = (this._LegendManager.Count > 0);
        }
        #endregion

        #region Protected methods

        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            // Keeps the third-party property grid's font in step with the parent's.
            this._SelectedItemPropertiesGrid.Font = this.Parent.Font;
        }

        /// <summary>
        /// Moves the selected item one place up or down in the manager and keeps the moved item
        /// selected.
        /// </summary>
        private void SortField(bool moveUp)
        {
            if (this._ItemsGrid.CurrentCell == null)
            {
                return;
            }
            try
            {
                VectorLayerLegendParameters vllp = this._ItemsGrid.CurrentCell.OwningRow.DataBoundItem as VectorLayerLegendParameters;
                this._STFUSelectionChanged = true;
                int newIndex = 0;
                if (moveUp)
                {
                    // The manager writes an index into newIndex; the decrement, or the increment
                    // for moving down, gives the row selected next.
                    this._LegendManager.MoveUp_VLLP(vllp, ref newIndex);
                    newIndex--;
                }
                else
                {
                    this._LegendManager.MoveDown_VLLP(vllp, ref newIndex);
                    newIndex++;
                }
                this._STFUSelectionChanged = true;
                // A negative index selects row 0. For example, if 0 comes back from MoveUp_VLLP
                // the decrement gives -1 and row 0 is chosen. An index at or past Count, such as
                // Count-1 plus one after moving down, leaves the current cell as it is.
                if (this._LegendManager.Count > 0 && newIndex < 0)
                {
                    this._ItemsGrid.CurrentCell = this._ItemsGrid[0, 0];
                }
                else if (this._LegendManager.Count > 0 && newIndex < this._LegendManager.Count)
                {
                    this._ItemsGrid.CurrentCell = _ItemsGrid[0, newIndex];
                }
                this._STFUSelectionChanged = false;
                // One explicit call after the flag is cleared loads the newly current row into
                // CurrentVllp.
                this._ItemsGrid_CurrentCellChanged(null, EventArgs.Empty);
                this.ToggleItemsGridContextMenu();
                this._LegendManager.OnLegendItemsModified();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }
        #endregion
    }
}
