/*
 * A user control that edits one map layer through three tabs: rendering, labels and legend.
 * InitializeMapLayer must be called first. It binds the rendering and label panels to the layer,
 * loads a clone of the layer's legend manager into the legend panel, and records whether the layer
 * holds points, lines or polygons. Each Apply handler copies the panel's values onto the layer,
 * and the rendering and label handlers then call Update. Any exception in an Apply handler is
 * shown through DisplayException on the parent form.
 */
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Tabbed editor for one MapLayer; each tab writes to the layer only from its own Apply button.
    /// </summary>
    public class LayerPropertiesUI : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Stays null until InitializeMapLayer runs. An Apply click before then fails inside the
        /// handler's try and is shown as an error.
        /// </summary>
        private MapLayer _MapLayer = null;
        /// <summary>
        /// Each flag compares VectorTypes with a different value, so at most one of the three is
        /// true. The rendering handler reads them to choose which parameter set to copy.
        /// </summary>
        private bool _isLineLayer = false;
        private bool _isPointLayer = false;
        private bool _isPolyLayer = false;

        #endregion

        #region Private designer-signed fields

        private System.ComponentModel.IContainer components;
        private TabControl _LayerPropertiesTabControl;
        private TabPage _RenderingTabPage;
        private TableLayoutPanel _RenderingTableLayoutPanel;
        private Button _RenderApplyButton;
        private LayerRenderingUI _RenderingUI;
        private Panel _DividerPanelRender;

        private TabPage _LabelsTabPage;
        private TableLayoutPanel _LabelsTableLayoutPanel;
        private Panel _LabelsDivider;
        private Button _LabelApplyButton;
        private LayerLabelsUI _LabelsUI;


        private TabPage _LegendTabPage;
        private TableLayoutPanel _LegendTableLayoutPanel;
        private Button _LegendBuilderButton;
        private Button _LegendApplyButton;
        private LegendManagerUI _LegendUI;
        private Panel _LegendDivider;
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the inner tab control itself, so a caller can change its selected tab or its
        /// pages directly.
        /// </summary>
        public TabControl LayerPropertiesTabControl
        {
            get { return _LayerPropertiesTabControl; }
        }

        #endregion

        #region Constructor

        public LayerPropertiesUI()
        {
            // Must run before the lines below, because they use button and divider fields that are
            // created there.
            InitializeComponent();

            _RenderApplyButton.Image = Properties.Resources.accept;
            _LabelApplyButton.Image = Properties.Resources.accept;

            _LegendBuilderButton.Image = Properties.Resources.legend;
            _LegendApplyButton.Image = Properties.Resources.accept;

            // Replaces the designer's Left-only anchor so the dividers stretch across their row.
            _DividerPanelRender.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _LabelsDivider.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _LegendDivider.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            // Runs after the button images are assigned so they are scaled too.
            this.ScaleFormControlImages();
        }

        #endregion

        #region Private Events

        /// <summary>
        /// Order matters: the field name, then the parameter copy, then the field data, then the
        /// legend labels, then Update.
        /// </summary>
        private void _LabelApplyButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (new HushHelper(MapLayer.UpdateHushSync))
                {
                    var field = _LabelsUI.LabelParameters.Field;
                    // A field named "label" in any letter case clears UserLabelFieldName to empty.
                    // Any other value is stored exactly as given.
                    if (field.EqualsIgnoreCase("label"))
                        _MapLayer.LabelManager.UserLabelFieldName = string.Empty;
                    else _MapLayer.LabelManager.UserLabelFieldName = field;

                    // Copy into VectorParameters.Labels before the two calls below, because
                    // SetLabels reads those values back from the layer.
                    FeatureParameters.CopyValues(_LabelsUI.LabelParameters, _MapLayer.VectorParameters.Labels);

                    // Receives the field exactly as picked, even when it is "label" and the stored
                    // name was cleared above.
                    _MapLayer.LabelManager.ApplyLabelFieldDataToLayer(field);
                    // Passes the Labels values just copied, so the legend shows the new label
                    // settings.
                    _MapLayer.LegendManager.SetLabels(_MapLayer.VectorParameters.Labels);
                }
                // Update runs only after the HushHelper block is disposed, so every change made
                // inside the block is already set when it runs.
                _MapLayer.Update();
            }
            catch (Exception ex)
            {
                // The error is shown instead of rethrown. Writes made before the failure stay on
                // the layer, and Update does not run.
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Unlike the other Apply handlers, this one uses no HushHelper block and makes no Update
        /// call.
        /// </summary>
        private void _LegendApplyButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies the panel's edited clone into the layer's own legend manager. This is the
                // only point where legend-tab edits reach the layer.
                _MapLayer.LegendManager.ImportFromLegendManager(_LegendUI.LegendManager);
                // Apply the label field settings
                _MapLayer.LegendManager.SetLabels(_MapLayer.VectorParameters.Labels);
            }
            catch (Exception ex)
            {
                // A failure in SetLabels leaves the imported legend in place.
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// There is no try/catch here, so an exception from the builder is not routed through
        /// DisplayException.
        /// </summary>
        private void _LegendBuilderButton_Click(object sender, EventArgs e)
        {
            // Passes the panel's cloned legend manager, not the layer's own.
            LegendBuilderForm.ShowLegendBuilder(_MapLayer, _LegendUI.LegendManager, this.ParentForm);
        }

        /// <summary>
        /// Writes feature styles, the display name and selection settings, and then one Update.
        /// </summary>
        private void _RenderApplyButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (new HushHelper(MapLayer.UpdateHushSync))
                {
                    // Checked in the order point, polygon, line. Because at most one flag is true,
                    // at most one branch runs.
                    if (_isPointLayer)
                    {
                        FeatureParameters.CopyValues(_RenderingUI.VectorParameters.Point, _MapLayer.VectorParameters.Point);
                    }
                    else if (_isPolyLayer)
                    {
                        // Transparency is applied only for polygon layers.
                        _MapLayer.Transparency = _RenderingUI.LayerTransparency;
                        FeatureParameters.CopyValues(_RenderingUI.VectorParameters.Polygon, _MapLayer.VectorParameters.Polygon);
                    }
                    else if (_isLineLayer)
                    {
                        FeatureParameters.CopyValues(_RenderingUI.VectorParameters.Line, _MapLayer.VectorParameters.Line);
                    }

                    // A null or empty name keeps the current display name.
                    if (!string.IsNullOrEmpty(_RenderingUI.LayerDisplayName))
                    {
                        _MapLayer.DisplayName = _RenderingUI.LayerDisplayName;
                    }

                    //Update the selection settings of the map layer
                    _MapLayer.SelectionColor = _RenderingUI.SelectionColor;
                    // Selection settings are written for every layer, including non-vector layers
                    // where no branch above ran.
                    _MapLayer.SelectionOpacity = _RenderingUI.SelectionOpacity;
                    _MapLayer.SelectionWidth = _RenderingUI.SelectionWidth;
                }
                // Runs only if nothing inside the block threw.
                _MapLayer.Update();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called only from InitializeMapLayer. For a non-vector layer it does nothing, and the
        /// legend panel is left uninitialized.
        /// </summary>
        private void InitializeLegendPreviewLayer()
        {
            try
            {
                // Set up legend manager to view
                // NOTE: copy in all the fields - i can set the field name for classification
                // regardless of the picker only displaying the numeric fields.
                if (_MapLayer.Type == LayerType.Vector)
                {
                    // The cast relies on the Vector type check above. The first params section is
                    // what the legend manager starts from.
                    TGIS_ParamsSectionVector parms = (TGIS_ParamsSectionVector)((TGIS_LayerVector)_MapLayer).ParamsList[0];
                    // The legend tab edits a clone, so the layer's own legend changes only when
                    // the legend Apply imports it.
                    _LegendUI.InitializeLegendManager(_MapLayer.LegendManager.Clone(), parms);

                    // The clone's own layer serves as a preview target and is separate from
                    // _MapLayer.
                    TGIS_LayerVector previewLayer = (TGIS_LayerVector)_LegendUI.LegendManager.MapLayer;
                    // Copies every field regardless of type, so classification can name a field
                    // that the picker does not list.
                    foreach (var field in _MapLayer.GetFieldInfoList())
                    {
                        // Name, type, width and decimal count are copied so the preview layer's
                        // schema matches the source layer.
                        previewLayer.AddField(field.Name, field.FieldType, field.Width, field.Decimal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure and rethrows it, so InitializeMapLayer fails rather than
                // leaving a half-built preview unreported.
                throw new Exception("Exception while initializing legend preview layer.", ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Call this before any Apply button is used, because the handlers dereference _MapLayer. A
        /// null layer throws before any state changes.
        /// </summary>
        public void InitializeMapLayer(MapLayer maplayer)
        {
            if (maplayer == null)
            {
                throw new ArgumentNullException("maplayer");
            }
            // Assigned before the sub-panels are bound, because InitializeLegendPreviewLayer reads
            // _MapLayer.
            _MapLayer = maplayer;
            // The rendering and label panels receive the same layer instance that the Apply
            // handlers later write to.
            _RenderingUI.InitializeMapLayer(maplayer);
            _LabelsUI.InitializeMapLayer(maplayer);
            // If this throws, the rendering and label tabs are already bound to the layer but the
            // geometry flags are not yet set.
            InitializeLegendPreviewLayer();

            // Shape layers
            if (_MapLayer.Type == LayerType.Vector)
            {
                // These flags are set only for vector layers. For any other layer all three stay
                // false, and the rendering Apply then copies no feature parameters but still
                // applies the name and selection settings.
                _isPolyLayer = _MapLayer.VectorTypes == VectorType.Polygon;
                _isPointLayer = _MapLayer.VectorTypes == VectorType.Point;
                _isLineLayer = _MapLayer.VectorTypes == VectorType.Line;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// base runs first so Font already holds the new value when SetFontForAllControls passes it
        /// to the child controls.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            this.SetFontForAllControls();
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from a finalizer,
        /// and then lets the base release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Each tab is a three-row table: a 100% row for the editor panel, then auto-sized rows for
        /// the divider and the buttons. The rendering and legend tables use a second auto-sized
        /// column for the Apply button. The labels table has a single column. Layout is suspended
        /// while controls are added and resumed at the end, so the positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            _LayerPropertiesTabControl = new System.Windows.Forms.TabControl();
            _RenderingTabPage = new System.Windows.Forms.TabPage();
            _RenderingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _RenderingUI = new LayerRenderingUI();
            _DividerPanelRender = new System.Windows.Forms.Panel();
            _RenderApplyButton = new System.Windows.Forms.Button();
            _LabelsTabPage = new System.Windows.Forms.TabPage();
            _LabelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _LabelsDivider = new System.Windows.Forms.Panel();
            _LabelApplyButton = new System.Windows.Forms.Button();
            _LabelsUI = new LayerLabelsUI();
            _LegendTabPage = new System.Windows.Forms.TabPage();
            _LegendTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _LegendBuilderButton = new System.Windows.Forms.Button();
            _LegendApplyButton = new System.Windows.Forms.Button();
            _LegendUI = new LegendManagerUI();
            _LegendDivider = new System.Windows.Forms.Panel();
            _LayerPropertiesTabControl.SuspendLayout();
            _RenderingTabPage.SuspendLayout();
            _RenderingTableLayoutPanel.SuspendLayout();
            _LabelsTabPage.SuspendLayout();
            _LabelsTableLayoutPanel.SuspendLayout();
            _LegendTabPage.SuspendLayout();
            _LegendTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _LayerPropertiesTabControl
            // 
            _LayerPropertiesTabControl.Controls.Add(_RenderingTabPage);
            _LayerPropertiesTabControl.Controls.Add(_LabelsTabPage);
            _LayerPropertiesTabControl.Controls.Add(_LegendTabPage);
            _LayerPropertiesTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _LayerPropertiesTabControl.Location = new System.Drawing.Point(0, 0);
            _LayerPropertiesTabControl.Name = "_LayerPropertiesTabControl";
            _LayerPropertiesTabControl.SelectedIndex = 0;
            _LayerPropertiesTabControl.Size = new System.Drawing.Size(635, 354);
            _LayerPropertiesTabControl.TabIndex = 1;
            // 
            // _RenderingTabPage
            // 
            _RenderingTabPage.BackColor = System.Drawing.Color.Transparent;
            _RenderingTabPage.Controls.Add(_RenderingTableLayoutPanel);
            _RenderingTabPage.Location = new System.Drawing.Point(4, 22);
            _RenderingTabPage.Name = "_RenderingTabPage";
            _RenderingTabPage.Size = new System.Drawing.Size(627, 328);
            _RenderingTabPage.TabIndex = 0;
            _RenderingTabPage.Text = "Rendering";
            _RenderingTabPage.UseVisualStyleBackColor = true;
            // 
            // _RenderingTableLayoutPanel
            // 
            _RenderingTableLayoutPanel.AutoSize = true;
            _RenderingTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _RenderingTableLayoutPanel.ColumnCount = 2;
            _RenderingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _RenderingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _RenderingTableLayoutPanel.Controls.Add(_RenderingUI, 0, 0);
            _RenderingTableLayoutPanel.Controls.Add(_DividerPanelRender, 0, 1);
            _RenderingTableLayoutPanel.Controls.Add(_RenderApplyButton, 1, 2);
            _RenderingTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _RenderingTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            _RenderingTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _RenderingTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            _RenderingTableLayoutPanel.Name = "_RenderingTableLayoutPanel";
            _RenderingTableLayoutPanel.RowCount = 3;
            _RenderingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _RenderingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _RenderingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _RenderingTableLayoutPanel.Size = new System.Drawing.Size(627, 328);
            _RenderingTableLayoutPanel.TabIndex = 1;
            // 
            // _RenderingUI
            // 
            _RenderingUI.AutoSize = true;
            _RenderingUI.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _RenderingUI.BackColor = System.Drawing.SystemColors.Window;
            _RenderingTableLayoutPanel.SetColumnSpan(_RenderingUI, 2);
            _RenderingUI.Dock = System.Windows.Forms.DockStyle.Fill;
            _RenderingUI.LayerDisplayName = "";
            _RenderingUI.Location = new System.Drawing.Point(3, 3);
            _RenderingUI.Name = "_RenderingUI";
            _RenderingUI.Size = new System.Drawing.Size(621, 279);
            _RenderingUI.TabIndex = 17;
            // 
            // _DividerPanelRender
            // 
            _DividerPanelRender.Anchor = System.Windows.Forms.AnchorStyles.Left;
            _DividerPanelRender.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            _RenderingTableLayoutPanel.SetColumnSpan(_DividerPanelRender, 2);
            _DividerPanelRender.Location = new System.Drawing.Point(3, 288);
            _DividerPanelRender.Name = "_DividerPanelRender";
            _DividerPanelRender.Size = new System.Drawing.Size(60, 4);
            _DividerPanelRender.TabIndex = 18;

            // 
            // _RenderApplyButton
            // 
            _RenderApplyButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            _RenderApplyButton.AutoSize = true;
            _RenderApplyButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _RenderApplyButton.Location = new System.Drawing.Point(577, 298);
            _RenderApplyButton.Name = "_RenderApplyButton";
            _RenderApplyButton.Padding = new System.Windows.Forms.Padding(2);
            _RenderApplyButton.Size = new System.Drawing.Size(47, 27);
            _RenderApplyButton.TabIndex = 16;
            _RenderApplyButton.Text = "&Apply";
            _RenderApplyButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _RenderApplyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            _RenderApplyButton.UseVisualStyleBackColor = true;
            _RenderApplyButton.Click += _RenderApplyButton_Click;
            // 
            // _LabelsTabPage
            // 
            _LabelsTabPage.BackColor = System.Drawing.Color.Transparent;
            _LabelsTabPage.Controls.Add(_LabelsTableLayoutPanel);
            _LabelsTabPage.Location = new System.Drawing.Point(4, 22);
            _LabelsTabPage.Name = "_LabelsTabPage";
            _LabelsTabPage.Size = new System.Drawing.Size(627, 328);
            _LabelsTabPage.TabIndex = 1;
            _LabelsTabPage.Text = "Labels";
            _LabelsTabPage.UseVisualStyleBackColor = true;
            // 
            // _LabelsTableLayoutPanel
            // 
            _LabelsTableLayoutPanel.AutoSize = true;
            _LabelsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _LabelsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            _LabelsTableLayoutPanel.ColumnCount = 1;
            _LabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _LabelsTableLayoutPanel.Controls.Add(_LabelsDivider, 0, 1);
            _LabelsTableLayoutPanel.Controls.Add(_LabelApplyButton, 0, 2);
            _LabelsTableLayoutPanel.Controls.Add(_LabelsUI, 0, 0);
            _LabelsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _LabelsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _LabelsTableLayoutPanel.Name = "_LabelsTableLayoutPanel";
            _LabelsTableLayoutPanel.RowCount = 3;
            _LabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _LabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _LabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _LabelsTableLayoutPanel.Size = new System.Drawing.Size(627, 328);
            _LabelsTableLayoutPanel.TabIndex = 0;
            // 
            // _LabelsDivider
            // 
            _LabelsDivider.Anchor = System.Windows.Forms.AnchorStyles.Left;
            _LabelsDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            _LabelsDivider.Location = new System.Drawing.Point(3, 288);
            _LabelsDivider.Name = "_LabelsDivider";
            _LabelsDivider.Size = new System.Drawing.Size(60, 4);
            _LabelsDivider.TabIndex = 19;

            // 
            // _LabelApplyButton
            // 
            _LabelApplyButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            _LabelApplyButton.AutoSize = true;
            _LabelApplyButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _LabelApplyButton.Location = new System.Drawing.Point(577, 298);
            _LabelApplyButton.Name = "_LabelApplyButton";
            _LabelApplyButton.Padding = new System.Windows.Forms.Padding(2);
            _LabelApplyButton.Size = new System.Drawing.Size(47, 27);
            _LabelApplyButton.TabIndex = 2;
            _LabelApplyButton.Text = "&Apply";
            _LabelApplyButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _LabelApplyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            _LabelApplyButton.UseVisualStyleBackColor = true;
            _LabelApplyButton.Click += _LabelApplyButton_Click;
            // 
            // _LabelsUI
            // 
            _LabelsUI.BackColor = System.Drawing.SystemColors.Control;
            _LabelsUI.Dock = System.Windows.Forms.DockStyle.Fill;
            _LabelsUI.Location = new System.Drawing.Point(3, 3);
            _LabelsUI.Name = "_LabelsUI";
            _LabelsUI.Size = new System.Drawing.Size(621, 279);
            _LabelsUI.TabIndex = 20;
            // 
            // _LegendTabPage
            // 
            _LegendTabPage.BackColor = System.Drawing.Color.Transparent;
            _LegendTabPage.Controls.Add(_LegendTableLayoutPanel);
            _LegendTabPage.Location = new System.Drawing.Point(4, 22);
            _LegendTabPage.Name = "_LegendTabPage";
            _LegendTabPage.Size = new System.Drawing.Size(627, 328);
            _LegendTabPage.TabIndex = 2;
            _LegendTabPage.Text = "Legend";
            _LegendTabPage.UseVisualStyleBackColor = true;
            // 
            // _LegendTableLayoutPanel
            // 
            _LegendTableLayoutPanel.AutoSize = true;
            _LegendTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _LegendTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            _LegendTableLayoutPanel.ColumnCount = 2;
            _LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _LegendTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _LegendTableLayoutPanel.Controls.Add(_LegendBuilderButton, 0, 2);
            _LegendTableLayoutPanel.Controls.Add(_LegendApplyButton, 1, 2);
            _LegendTableLayoutPanel.Controls.Add(_LegendUI, 0, 0);
            _LegendTableLayoutPanel.Controls.Add(_LegendDivider, 0, 1);
            _LegendTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _LegendTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            _LegendTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _LegendTableLayoutPanel.Name = "_LegendTableLayoutPanel";
            _LegendTableLayoutPanel.RowCount = 3;
            _LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _LegendTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _LegendTableLayoutPanel.Size = new System.Drawing.Size(627, 328);
            _LegendTableLayoutPanel.TabIndex = 0;
            // 
            // _LegendBuilderButton
            // 
            _LegendBuilderButton.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            _LegendBuilderButton.AutoSize = true;
            _LegendBuilderButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _LegendBuilderButton.Location = new System.Drawing.Point(5, 294);
            _LegendBuilderButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            _LegendBuilderButton.Name = "_LegendBuilderButton";
            _LegendBuilderButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            _LegendBuilderButton.Size = new System.Drawing.Size(98, 31);
            _LegendBuilderButton.TabIndex = 9;
            _LegendBuilderButton.Text = "Legend &Builder";
            _LegendBuilderButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _LegendBuilderButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            _LegendBuilderButton.UseVisualStyleBackColor = true;
            _LegendBuilderButton.Click += _LegendBuilderButton_Click;
            // 
            // _LegendApplyButton
            // 
            _LegendApplyButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            _LegendApplyButton.AutoSize = true;
            _LegendApplyButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _LegendApplyButton.Location = new System.Drawing.Point(577, 298);
            _LegendApplyButton.Name = "_LegendApplyButton";
            _LegendApplyButton.Padding = new System.Windows.Forms.Padding(2);
            _LegendApplyButton.Size = new System.Drawing.Size(47, 27);
            _LegendApplyButton.TabIndex = 6;
            _LegendApplyButton.Text = "&Apply";
            _LegendApplyButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _LegendApplyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            _LegendApplyButton.UseVisualStyleBackColor = true;
            _LegendApplyButton.Click += _LegendApplyButton_Click;
            // 
            // _LegendUI
            // 
            _LegendUI.AutoSize = true;
            _LegendUI.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _LegendTableLayoutPanel.SetColumnSpan(_LegendUI, 2);
            _LegendUI.Dock = DockStyle.Fill;
            _LegendUI.Location = new System.Drawing.Point(3, 3);
            _LegendUI.Name = "_LegendUI";
            _LegendUI.Size = new System.Drawing.Size(621, 279);
            _LegendUI.TabIndex = 7;
            // 
            // _LegendDivider
            // 
            _LegendDivider.Anchor = System.Windows.Forms.AnchorStyles.Left;
            _LegendDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            _LegendTableLayoutPanel.SetColumnSpan(_LegendDivider, 2);
            _LegendDivider.Location = new System.Drawing.Point(1, 286);
            _LegendDivider.Margin = new System.Windows.Forms.Padding(1);
            _LegendDivider.Name = "_LegendDivider";
            _LegendDivider.Size = new System.Drawing.Size(60, 4);
            _LegendDivider.TabIndex = 8;

            // 
            // LayerPropertiesUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_LayerPropertiesTabControl);
            this.Name = "LayerPropertiesUI";
            this.Size = new System.Drawing.Size(635, 354);
            _LayerPropertiesTabControl.ResumeLayout(false);
            _RenderingTabPage.ResumeLayout(false);
            _RenderingTabPage.PerformLayout();
            _RenderingTableLayoutPanel.ResumeLayout(false);
            _RenderingTableLayoutPanel.PerformLayout();
            _LabelsTabPage.ResumeLayout(false);
            _LabelsTabPage.PerformLayout();
            _LabelsTableLayoutPanel.ResumeLayout(false);
            _LabelsTableLayoutPanel.PerformLayout();
            _LegendTabPage.ResumeLayout(false);
            _LegendTabPage.PerformLayout();
            _LegendTableLayoutPanel.ResumeLayout(false);
            _LegendTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
