/*
 * Edits one map layer's label settings against a throwaway preview layer that is drawn in an
 * embedded viewer. InitializeMapLayer copies the map layer's label and point parameters into the
 * preview layer, binds each control to the preview labels, and builds one sample point, polygon or
 * line shape to carry a label. After that, control edits pass through the bindings into the
 * preview labels, and their PropertyChanged handler swaps the sample field or text and redraws the
 * viewer. The _SuppressRenderEvents flag is shared by every handler. It is raised during setup and
 * disposal so that changes made by the code itself neither redraw nor rewrite the position. The
 * edited values are exposed through LabelParameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.BindingLists;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using VELVATEC.Common.DB;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Settings panel for one map layer's labels. Every control is bound to the labels of a private
    /// preview layer, not to the map layer itself, so edits show on the sample shape in the preview
    /// viewer. Call InitializeMapLayer before the panel is used.
    /// </summary>
    public class LayerLabelsUI : UserControl
    {
        #region Fields

        /// <summary>
        /// Layer whose settings seed the preview. The code in this class only reads from it and
        /// never writes the edited labels back.
        /// </summary>
        private MapLayer _MapLayer;

        /// <summary>
        /// Null until InitializeMapLayer runs with a vector layer. A new one is created on each
        /// such call.
        /// </summary>
        private ScratchMapLayer _PreviewLayer;
        /// <summary>
        /// Checked at the top of the position, property-changed and parse handlers. Raised for the
        /// whole of InitializeMapLayer and again in Dispose.
        /// </summary>
        private bool _SuppressRenderEvents;
        /// <summary>
        /// These three flags are assigned only for vector layers and pick which sample shape
        /// CreatePreviewShape draws. If VectorTypes matches none of them, all stay false and no
        /// shape is drawn.
        /// </summary>
        private bool _isLineLayer;
        private bool _isPointLayer;
        private bool _isPolyLayer;
        private List<string> LabelColumnPrefix;
#pragma warning disable IDE1006 // Naming Styles
        private IContainer components;
        private TableLayoutPanel _LabelsTableLayoutPanel;
        private TGIS_ViewerWnd _PreviewViewer;
        private System.Windows.Forms.TabControl _LabelsTabControl;
        private System.Windows.Forms.TabPage _LabelMainTabPage;
        private TableLayoutPanel _LabelMainTableLayoutPanel;
        private Label _LabelFieldLabel;
        private ComboBox _LabelFieldCombobox;
        private Button _LabelFontColorButton;
        private Button _LabelFontButton;
        private Label _LabelFontColorLabel;
        private Button _LabelFillColorButton2;
        private CheckBox _LabelVisiblCheckbox;
        private TabPage _LabelPositionTabPage;
        private TableLayoutPanel _LabelPositionTableLayoutPanel;
        private Label _LabelAlignmentLabel;
        private ComboBox _LabelAlignmentCombobox;
        private ComboBox _LabelPositionCombobox;
        private Label _LabelPositionLabel;
        private CheckBox _LabelFlowCheckbox;
        private CheckBox _LabelAllocatorCheckbox;
        private CheckBox _LabelDuplicatesCheckbox;
        private TabPage _LabelOutlineTabPage;
        private TableLayoutPanel _LabelOutlineTableLayoutPanel;
        private ComboBox _LabelOutlineStyleCombobox;
        private NumericUpDown _LabelOutlineWidthUpDown;
        private Label _LabelOutlineWidthLabel;
        private Label _LabelPatternLabel;
        private ComboBox _LabelPatternCombobox;
        private Button _LabelFillColorButton;
        private Label _LabelOutlineStyleLabel;
        private Button _LabelOutlineColorButton;
        private ToolTip _BalloonKnotToolTips;
        private ToolTip _ToolTip;
        private OpenFileDialog openFileDialog1;
        private Label label1;
        private Label label2;
        private string _LabelText = "This is A Label";
#pragma warning restore IDE1006 // Naming Styles

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only builds the controls. Nothing is bound until InitializeMapLayer supplies a layer.
        /// </summary>
        public LayerLabelsUI()
        {
            InitializeComponent();

            // The font button shows this image before its text, as set by its TextImageRelation in
            // the designer.
            _LabelFontButton.Image = Properties.Resources.font;

            LabelColumnPrefix = new List<string> { "LABEL_" };

            // Runs after the font image is assigned so that image is scaled as well.
            Utilities.ScaleFormControlImages(this);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Null before InitializeMapLayer, and also after it when the map layer is not vector.
        /// </summary>
        public ScratchMapLayer PreviewLayer => _PreviewLayer;

        /// <summary>
        ///   Gets this instance's current <see cref="LabelParameters"/>
        /// </summary>
        public LabelParameters LabelParameters
        {
            get
            {
                // Null until a preview layer exists and is open.
                return _PreviewLayer == null || !_PreviewLayer.IsOpen
                    ? null
                    : _PreviewLayer.VectorParameters.Labels;
            }
        }

        #endregion Properties

        #region Event Handling - Buttons

        /// <summary>
        /// Shared by all colour buttons. The chosen colour is only set on the button's BackColor,
        /// and the button's binding pushes it into the labels.
        /// </summary>
        private void _LabelColorButton_Click(object sender, EventArgs e)
        {
            // Attached in the designer to the text colour, outline colour and both fill colour
            // buttons.
            try
            {
                var labelButton = (Button)sender;
                // Seeding the dialog with the button's current colour means cancelling leaves the
                // bound label colour unchanged.
                var colorDialog = new ColorDialog { Color = labelButton.BackColor };
                if (colorDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                labelButton.BackColor = colorDialog.Color;
            }
            catch (Exception ex)
            {
                // Errors are shown on the parent form instead of escaping the click event.
                ex.DisplayException(ParentForm);
            }
        }

        private void _LabelFontButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog writes straight to the labels. The font button's Format handler then
                // rebuilds its caption from the new font.
                var fontDialog = new FontDialog { Font = _PreviewLayer.VectorParameters.Labels.Font };
                // Cancel leaves the current font in place.
                if (fontDialog.ShowDialog(this) != DialogResult.OK)
                { return; }
                _PreviewLayer.VectorParameters.Labels.Font = fontDialog.Font;
            }
            catch (Exception ex)
            {
                ex.DisplayException(ParentForm);
            }
        }

        #endregion Event Handling

        #region Event Handling

        private void _LabelPositionChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped while the panel is being set up or disposed, so that setting up the
                // combobox selection cannot overwrite the layer's position.
                if (_SuppressRenderEvents)
                    return;

                // Recombines the chosen position with the Flow flag. For this reason both the
                // combobox and the Flow checkbox route to this handler.
                TGIS_LabelPositions position = (TGIS_LabelPositions)_LabelPositionCombobox.SelectedValue;
                if (_LabelFlowCheckbox.Checked)
                    position = position | TGIS_LabelPositions.Flow;

                _PreviewLayer.VectorParameters.Labels.Position = position;
            }
            catch (Exception ex)
            {
                ex.DisplayException(ParentForm);
            }
        }

        /// <summary>
        /// Subscribed to the preview labels' PropertyChanged in InitializeMapLayer, after all
        /// bindings are in place.
        /// </summary>
        private void LabelPreviewLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Responds only to Alignment and Field changes. Every other bound property just
                // triggers the Update below.
                if (_SuppressRenderEvents)
                    return;

                // Property names are compared case-insensitively, so "alignment" and "Alignment"
                // both match.
                if (e.PropertyName.Equals("Alignment", StringComparison.OrdinalIgnoreCase))
                {
                    // Multi-line sample text goes with the Left, Center and Right alignments.
                    // Follow and Single use a single word.
                    LabelAlignment newAlignment = (LabelAlignment)(TGIS_LabelAlignment)_LabelAlignmentCombobox.SelectedValue;

                    // An alignment outside these five cases leaves the previous sample text in
                    // place.
                    switch (newAlignment)
                    {
                        case LabelAlignment.Follow:
                            _LabelText = "Label";
                            break;

                        case LabelAlignment.Single:
                            _LabelText = "Label";
                            break;

                        case LabelAlignment.Left:
                        case LabelAlignment.Center:
                        case LabelAlignment.Right:
                            _LabelText = "Multiple\nLine";
                            break;
                    }

                    // Reapplies the selected field to the sample shape before the viewer is
                    // redrawn.
                    AddUpdateLabelToPreviewShape();
                    // Follow disables the position combobox and the whole outline tab.
                    ToggleLabelControls(newAlignment);
                }
                else if (e.PropertyName.Equals("Field", StringComparison.OrdinalIgnoreCase))
                {
                    AddUpdateLabelToPreviewShape();
                }
                // Runs for every property that gets past the guard, so font, colour, outline and
                // checkbox edits also refresh the preview.
                _PreviewViewer.Update();
            }
            catch (Exception ex)
            {
                ex.DisplayException(ParentForm);
            }
        }

        private void _LabelsTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_LabelsTabControl.SelectedTab == _LabelOutlineTabPage)
            {
                _LabelOutlineTabPage.PointToClient(Cursor.Position);
                TGIS_LabelAlignment labelAlignment = _PreviewLayer.VectorParameters.Labels.Alignment;
            }
        }

        /// <summary>
        /// Runs when the width travels from the labels to the spinner. NumericUpDown.Value is
        /// decimal, so the stored int has to be converted here.
        /// </summary>
        private void upDownBinding_Format(object sender, ConvertEventArgs e)
        {
            // Any other target type is left to the default conversion.
            if (e.DesiredType != typeof(decimal))
                return;
            // The spinner shows the magnitude of the stored width: a stored -3 shows 3, and a
            // stored 3 also shows 3.
            e.Value = (decimal)Math.Abs((int)e.Value);
        }

        /// <summary>
        /// Runs when the spinner value travels back to OutlineWidth. The spinner's designer range
        /// is 0 to 25, so stored widths run from 0 down to -25.
        /// </summary>
        private void upDownBinding_Parse(object sender, ConvertEventArgs e)
        {
            if (_SuppressRenderEvents)
                return;

            // Writes the spinner value back negated: a displayed 3 is stored as -3. The display
            // cast also means an integer is expected in the stored value.
            e.Value = (int)(decimal)e.Value * -1;
        }

        #endregion Event Handling

        #region Methods

        /// <summary>
        /// Reads the field from the combobox. Because ValueMember is FieldName, SelectedValue is
        /// the field name, not the friendly name shown.
        /// </summary>
        private void AddUpdateLabelToPreviewShape()
        {
            // A SelectedIndex of -1 means nothing is selected. In that case the preview shape is
            // left unchanged.
            if (_LabelFieldCombobox.SelectedIndex == -1)
                return;
            string field = (string)_LabelFieldCombobox.SelectedValue;
            AddUpdateLabelToPreviewShape(field);
        }

        /// <summary>
        /// Clears every field on the preview layer and then adds the chosen one. The shape's value
        /// is the field name itself, so the preview label shows that name. A null or empty field
        /// leaves the layer with no fields.
        /// </summary>
        private void AddUpdateLabelToPreviewShape(string field)
        {
            // Fields are managed through the vector layer API of the scratch layer.
            TGIS_LayerVector layerVector = (TGIS_LayerVector)_PreviewLayer;
            // Clearing first keeps the layer at one field at most, so switching fields never piles
            // up old columns.
            layerVector.Fields.Clear();
            if (!string.IsNullOrEmpty(field))
            {
                layerVector.AddField(field, TGIS_FieldType.String, 255, 0);
                // GetLastUid finds the sample shape made by CreatePreviewShape, which is the only
                // shape the preview layer is given.
                layerVector.GetShape(layerVector.GetLastUid()).SetField(field, field);
            }
        }

        /// <summary>
        /// Builds the single sample shape inside a fixed square extent. The shape kind follows the
        /// vector type flags set in InitializeMapLayer.
        /// </summary>
        private void CreatePreviewShape()
        {
            TGIS_LayerVector tgis_LayerVector = (TGIS_LayerVector)_PreviewLayer;
            // The extent is fixed at ±180 on both axes so FullExtent frames each sample shape the
            // same way. The polygon is inset to ±150, and the line runs corner to corner.
            tgis_LayerVector.Extent = Extent.Create(-180, 180, -180, 180);
            // Only the first matching flag produces a shape. The flags are set from VectorTypes by
            // exact comparison, so at most one of them is true.
            if (_isPointLayer)
            {
                // Each branch creates the shape, locks its extent while points are added, opens
                // one part and unlocks at the end.
                TGIS_Shape tgis_Shape = tgis_LayerVector.CreateShape(TGIS_ShapeType.Point);
                tgis_Shape.Lock(TGIS_Lock.Extent);
                tgis_Shape.AddPart();
                // A single point at the origin, the centre of the ±180 extent.
                tgis_Shape.AddPoint(TGIS_Utils.GisPoint(0.0, 0.0));
                tgis_Shape.Unlock();
                return;
            }
            if (_isPolyLayer)
            {
                TGIS_Shape tgis_Shape2 = tgis_LayerVector.CreateShape(TGIS_ShapeType.Polygon);
                tgis_Shape2.Lock(TGIS_Lock.Extent);
                tgis_Shape2.AddPart();
                // Four corners of a square 300 units per side centred on the origin, which leaves
                // a 30-unit margin to the extent on each side.
                tgis_Shape2.AddPoint(TGIS_Utils.GisPoint(-150.0, -150.0));
                tgis_Shape2.AddPoint(TGIS_Utils.GisPoint(150.0, -150.0));
                tgis_Shape2.AddPoint(TGIS_Utils.GisPoint(150.0, 150.0));
                tgis_Shape2.AddPoint(TGIS_Utils.GisPoint(-150.0, 150.0));
                tgis_Shape2.Unlock();
                return;
            }
            if (_isLineLayer)
            {
                // A two-point line from the bottom-left corner of the extent to the top-right
                // corner.
                TGIS_Shape tgis_Shape3 = tgis_LayerVector.CreateShape(TGIS_ShapeType.Arc);
                tgis_Shape3.Lock(TGIS_Lock.Extent);
                tgis_Shape3.AddPart();
                tgis_Shape3.AddPoint(TGIS_Utils.GisPoint(-180.0, -180.0));
                tgis_Shape3.AddPoint(TGIS_Utils.GisPoint(180.0, 180.0));
                tgis_Shape3.Unlock();
            }
        }

        private void _LabelFieldCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            var combobox = (ComboBox)sender;
            _LabelText = combobox.SelectedItem.ToString();
        }

        /// <summary>
        /// Copies the map layer's label and point settings into a fresh preview layer, binds every
        /// control to it and draws a sample shape. Throws ArgumentNullException on null. A layer
        /// that is not vector gets no preview layer, so LabelParameters then returns null.
        /// </summary>
        public void InitializeMapLayer(MapLayer maplayer)
        {
            // The panel keeps the layer, so null is rejected before any state changes.
            if (maplayer == null)
                throw new ArgumentNullException(nameof(maplayer));

            _MapLayer = maplayer;
            // Flags are only assigned here for vector layers.
            if (_MapLayer.Type == LayerType.Vector)
            {
                _isPolyLayer = _MapLayer.VectorTypes == VectorType.Polygon;
                _isPointLayer = _MapLayer.VectorTypes == VectorType.Point;
                _isLineLayer = _MapLayer.VectorTypes == VectorType.Line;
            }
            try
            {
                // Set before the early return so the finally block always resets it. While it is
                // set, the bindings added below can push initial values without re-rendering or
                // rewriting the position.
                _SuppressRenderEvents = true;
                if (_MapLayer.Type != LayerType.Vector)
                    return;

                // The scratch layer is added to this panel's own viewer, so the sample never
                // appears on the real map.
                _PreviewLayer = ScratchMapLayer.Create();
                _PreviewLayer.AddLayerToViewer(_PreviewViewer);

                // The 'allocator' accepts and 'refines' labels if they do not overlap with previously shown labels.
                // Otherwise, if 'allocator' is OFF, all labels will be shown and will overlap with each other
                // if they are not all precisely placed by hand.
                _PreviewLayer.VectorParameters.Labels.Allocator = false;

                // We also want the preview map layer's label & point values to match the actual map layer's current settings.
                FeatureParameters.CopyValues(_MapLayer.VectorParameters.Labels, _PreviewLayer.VectorParameters.Labels);
                // Point settings are copied too, so the sample point uses the same symbol settings
                // as the real layer.
                FeatureParameters.CopyValues(_MapLayer.VectorParameters.Point, _PreviewLayer.VectorParameters.Point);

                // Setup the label combobox to show the label fields
                _LabelFieldCombobox.DisplayMember = "FriendlyName";
                // With these members set, the list shows friendly names while SelectedValue and
                // the Field binding work with field names.
                _LabelFieldCombobox.ValueMember = "FieldName";
                _LabelFieldCombobox.DataSource = _MapLayer.LabelManager.LabelFieldList;
                // Any field other than the layer's default label field is replaced with the label
                // manager's user label field name before the combobox is bound to it.
                if (!_PreviewLayer.VectorParameters.Labels.Field.EqualsIgnoreCase(_MapLayer.DefaultLabelFieldName))
                    _PreviewLayer.VectorParameters.Labels.Field = _MapLayer.LabelManager.UserLabelFieldName;
                // Bound after Field has been normalized, so the combobox first selects the field
                // that the preview will use.
                _LabelFieldCombobox.DataBindings.Add("SelectedValue", _PreviewLayer.VectorParameters.Labels, "Field", false, DataSourceUpdateMode.OnPropertyChanged);

                // Setup other label controls
                _LabelVisiblCheckbox.DataBindings.Add("Checked", _PreviewLayer.VectorParameters.Labels, "Visible", false, DataSourceUpdateMode.OnPropertyChanged);
                // Formatting is off and Font does not convert to button text, so the Format
                // handler below supplies the caption. Font changes reach the labels only through
                // the font button's click handler.
                var fontbinding = new Binding("Text", _PreviewLayer.VectorParameters.Labels, "Font");
                fontbinding.Format += (sender, e) =>
                {
                    // Only the string conversion used for the button text is rewritten, for
                    // example "Arial Bold, 10 pt".
                    if (e.DesiredType != typeof(string))
                        return;
                    e.Value = string.Format("{0} {1}, {2} pt", _PreviewLayer.VectorParameters.Labels.Font.Name, _PreviewLayer.VectorParameters.Labels.Font.Style, _PreviewLayer.VectorParameters.Labels.Font.Size);
                };
                _LabelFontButton.DataBindings.Add(fontbinding);
                // OnPropertyChanged means the BackColor set by the colour click handler is written
                // to FontColor at once.
                _LabelFontColorButton.DataBindings.Add("BackColor", _PreviewLayer.VectorParameters.Labels, "FontColor", false, DataSourceUpdateMode.OnPropertyChanged);
                // This button and _LabelFillColorButton are both bound to Color, so they always
                // show the same fill.
                _LabelFillColorButton2.DataBindings.Add("BackColor", _PreviewLayer.VectorParameters.Labels, "Color", false, DataSourceUpdateMode.OnPropertyChanged);
                // The description list is rebuilt as KeyValuePair items with TGIS_LabelAlignment
                // values, so SelectedValue has the same type as the labels' Alignment property the
                // combobox is bound to.
                var alignmentList = BindingListHelper.GenerateEnumerationDescriptionBindingList<LabelAlignment>();
                var alignmentBindingList = new System.ComponentModel.BindingList<KeyValuePair<string, TGIS_LabelAlignment>>();
                foreach (var alignment in alignmentList)
                {
                    var newlabelalignment = new KeyValuePair<string, TGIS_LabelAlignment>(alignment.Key, (TGIS_LabelAlignment)alignment.Value);
                    alignmentBindingList.Add(newlabelalignment);
                }
                _LabelAlignmentCombobox.DataSource = alignmentBindingList;
                _LabelAlignmentCombobox.DisplayMember = "Key";
                _LabelAlignmentCombobox.ValueMember = "Value";
                _LabelAlignmentCombobox.DataBindings.Add("SelectedValue", _PreviewLayer.VectorParameters.Labels, "Alignment", false, DataSourceUpdateMode.OnPropertyChanged);
                _LabelFieldCombobox.SelectedItem?.ToString();

                // Handle the label position values.
                // Use the 'flow' checkbox if that flag is set in LabelPosition, and
                // then remove it so that the value bound to the 'position' combobox
                // is still a part of the combo box.
                var position = _PreviewLayer.VectorParameters.Labels.Position;
                // Flow is a flag OR-ed onto a position value. It is split off here so the combobox
                // can find the plain value; _LabelPositionChanged ORs it back on when saving.
                _LabelFlowCheckbox.Checked = ((int)position & (int)TGIS_LabelPositions.Flow) == (int)TGIS_LabelPositions.Flow;
                // Example: a stored value of X|Flow ticks the checkbox and leaves X to search for
                // in the position list.
                if (_LabelFlowCheckbox.Checked)
                    position &= ~TGIS_LabelPositions.Flow;

                // Loop through each LabelPosition and add to the combobox itemsource.
                // Also look if one of them matches the PreviewLayer's current Position value;
                // if so, then select that the itemsource that has that value.
                var positionList = BindingListHelper.GenerateEnumerationDescriptionBindingList<LabelPosition>();
                // Values are cast to TGIS_LabelPositions so they can be compared with the stripped
                // position and written back by _LabelPositionChanged.
                var positionBindingList = new System.ComponentModel.BindingList<KeyValuePair<string, TGIS_LabelPositions>>();
                var newlabelpositionindex = 0;
                foreach (var labelposition in positionList)
                {
                    var newlabelposition = new KeyValuePair<string, TGIS_LabelPositions>(labelposition.Key, (TGIS_LabelPositions)labelposition.Value);
                    positionBindingList.Add(newlabelposition);
                    // The last matching entry wins. If no entry matches the stripped position,
                    // index 0 stays selected.
                    if (newlabelposition.Value == position)
                        newlabelpositionindex = positionBindingList.Count - 1;
                }
                _LabelPositionCombobox.DataSource = positionBindingList;
                _LabelPositionCombobox.DisplayMember = "Key";
                _LabelPositionCombobox.ValueMember = "Value";
                // Setting the index raises SelectedIndexChanged, but _SuppressRenderEvents is
                // still true. Without that guard the layer's position would be overwritten, and
                // Flow dropped, before the user touches anything.
                _LabelPositionCombobox.SelectedIndex = newlabelpositionindex;

                // These two checkboxes write straight into the labels, including the Allocator
                // value that was turned off above and then overwritten by the copy.
                _LabelAllocatorCheckbox.DataBindings.Add("Checked", _PreviewLayer.VectorParameters.Labels, "Allocator", false, DataSourceUpdateMode.OnPropertyChanged);
                _LabelDuplicatesCheckbox.DataBindings.Add("Checked", _PreviewLayer.VectorParameters.Labels, "Duplicates", false, DataSourceUpdateMode.OnPropertyChanged);

                // Bind the outline styles combobox
                var linelist = BindingListHelper.GenerateEnumerationDescriptionBindingList<LineStyle>();
                _LabelOutlineStyleCombobox.DataSource = linelist;
                _LabelOutlineStyleCombobox.DisplayMember = "Key";
                _LabelOutlineStyleCombobox.ValueMember = "Value";
                // The outline style values come straight from the description list with no cast,
                // unlike the alignment and position lists.
                _LabelOutlineStyleCombobox.DataBindings.Add("SelectedValue", _PreviewLayer.VectorParameters.Labels, "OutlineStyle", false, DataSourceUpdateMode.OnPropertyChanged);

                // Bind the outline colors and widths
                _LabelOutlineColorButton.DataBindings.Add("BackColor", _PreviewLayer.VectorParameters.Labels, "OutlineColor", false, DataSourceUpdateMode.OnPropertyChanged);
                // Formatting is enabled so the Format and Parse handlers below run. The layer
                // stores the width with its sign flipped from what the spinner shows.
                var upDownBinding = _LabelOutlineWidthUpDown.DataBindings.Add("Value", _PreviewLayer.VectorParameters.Labels, "OutlineWidth", true, DataSourceUpdateMode.OnPropertyChanged);
                // Format and Parse together keep the spinner positive while the layer holds the
                // negated width. For example, choosing 4 stores -4, and -4 shows as 4.
                upDownBinding.Format += upDownBinding_Format;
                upDownBinding.Parse += upDownBinding_Parse;

                // Bind outline patterns
                var linestylelist = BindingListHelper.GenerateEnumerationDescriptionBindingList<Pattern>();
                _LabelPatternCombobox.DataSource = linestylelist;
                _LabelPatternCombobox.DisplayMember = "Key";
                _LabelPatternCombobox.ValueMember = "Value";
                _LabelPatternCombobox.DataBindings.Add("SelectedValue", _PreviewLayer.VectorParameters.Labels, "Pattern", false, DataSourceUpdateMode.OnPropertyChanged);

                // Bound to the same Color property as _LabelFillColorButton2, so editing either
                // button updates both through the labels.
                _LabelFillColorButton.DataBindings.Add("BackColor", _PreviewLayer.VectorParameters.Labels, "Color", false, DataSourceUpdateMode.OnPropertyChanged);

                // Subscribed only after every binding is in place, so only user edits reach the
                // preview handler.
                _PreviewLayer.VectorParameters.Labels.PropertyChanged += LabelPreviewLayer_PropertyChanged;

                // The shape must exist before the field is added, because
                // AddUpdateLabelToPreviewShape writes to the shape found by GetLastUid.
                CreatePreviewShape();
                // Uses the Field value after the replacement above, so the sample label shows the
                // same field the combobox selected.
                AddUpdateLabelToPreviewShape(_PreviewLayer.VectorParameters.Labels.Field);
                // Sets the initial enabled state of the position and outline controls from the
                // copied alignment. The property handler is not involved, because nothing has
                // changed yet.
                ToggleLabelControls((LabelAlignment)_PreviewLayer.VectorParameters.Labels.Alignment);
                // Zooms to the fixed ±180 extent set in CreatePreviewShape, so every sample shape
                // is framed the same way.
                _PreviewViewer.FullExtent();
            }
            catch (Exception ex)
            {
                // Wraps any setup failure so the caller sees it as a failure of the label preview.
                // The original exception is kept as the inner exception.
                throw new Exception("Exception while setting up label preview rendering", ex);
            }
            finally
            {
                // Runs on success, on the early return for non-vector layers and after the wrapped
                // exception, so the handlers are never left disabled.
                _SuppressRenderEvents = false;
            }
        }

        /// <summary>
        /// Follow disables the position combobox and the outline panel. Any other alignment
        /// re-enables them and sets the position tooltip.
        /// </summary>
        private void ToggleLabelControls(LabelAlignment alignment)
        {
            if (alignment == LabelAlignment.Follow)
            {
                if (_LabelsTabControl.SelectedTab == _LabelPositionTabPage)
                {
                    var point = new Point(_LabelPositionCombobox.Location.X + _LabelPositionCombobox.Width,
                                          _LabelPositionCombobox.Location.Y + _LabelPositionCombobox.Height / 2);
                }
                _LabelPositionCombobox.Enabled = false;
                _LabelOutlineTableLayoutPanel.Enabled = false;
            }
            else
            {
                // SetToolTip replaces any earlier text for the same control, so calling this on
                // every non-Follow change does not stack tooltips.
                _ToolTip.SetToolTip(_LabelPositionCombobox, "Text position within the 'label bounding box.'");
                _LabelPositionCombobox.Enabled = true;
                _LabelOutlineTableLayoutPanel.Enabled = true;
            }
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// The base handler runs first so this control has the new parent font before
        /// SetFontForAllControls is applied to the child controls.
        /// </summary>
        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            this.SetFontForAllControls();
            // The tab control has a font set explicitly at design time, so it does not inherit the
            // parent's font and has to be updated by hand.
            _LabelsTabControl.Font = this.Parent.Font;
        }

        #endregion Event Handlers

        #region Methods - Disposer Pattern

        /// <summary>
        /// The component container, which holds the two tooltips, is disposed before the preview
        /// layer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Set before the preview layer is disposed, so that any property change it raises
                // is ignored by the handlers above.
                _SuppressRenderEvents = true;
                try
                {
                    // The preview layer is null when InitializeMapLayer was never called or was
                    // called only with non-vector layers.
                    if (_PreviewLayer != null)
                        _PreviewLayer.Dispose();
                }
                catch (Exception exception)
                {
                    // A failure while disposing the preview layer is only traced, so that
                    // base.Dispose still runs.
                    Trace.WriteLine($"Swallowed exception ({exception.GetType().Name}) disposing of Render Preview Layer: {exception.ToHumanReadableString()}", typeof(LayerLabelsUI).Name);
                }
            }
            // Called whether or not disposing is true, so the base control always releases its own
            // resources.
            base.Dispose(disposing);
        }

        #endregion Methods - Disposer Pattern

        #region Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem tgis_CSUnknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            this._LabelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelsTabControl = new System.Windows.Forms.TabControl();
            this._LabelMainTabPage = new System.Windows.Forms.TabPage();
            this._LabelMainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelFieldLabel = new System.Windows.Forms.Label();
            this._LabelFieldCombobox = new System.Windows.Forms.ComboBox();
            this._LabelFontButton = new System.Windows.Forms.Button();
            this._LabelFontColorLabel = new System.Windows.Forms.Label();
            this._LabelVisiblCheckbox = new System.Windows.Forms.CheckBox();
            this._LabelFillColorButton2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._LabelFontColorButton = new System.Windows.Forms.Button();
            this._LabelPositionTabPage = new System.Windows.Forms.TabPage();
            this._LabelPositionTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelAlignmentLabel = new System.Windows.Forms.Label();
            this._LabelAlignmentCombobox = new System.Windows.Forms.ComboBox();
            this._LabelPositionCombobox = new System.Windows.Forms.ComboBox();
            this._LabelPositionLabel = new System.Windows.Forms.Label();
            this._LabelFlowCheckbox = new System.Windows.Forms.CheckBox();
            this._LabelAllocatorCheckbox = new System.Windows.Forms.CheckBox();
            this._LabelDuplicatesCheckbox = new System.Windows.Forms.CheckBox();
            this._LabelOutlineTabPage = new System.Windows.Forms.TabPage();
            this._LabelOutlineTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelOutlineStyleCombobox = new System.Windows.Forms.ComboBox();
            this._LabelOutlineWidthUpDown = new System.Windows.Forms.NumericUpDown();
            this._LabelOutlineWidthLabel = new System.Windows.Forms.Label();
            this._LabelPatternLabel = new System.Windows.Forms.Label();
            this._LabelPatternCombobox = new System.Windows.Forms.ComboBox();
            this._LabelFillColorButton = new System.Windows.Forms.Button();
            this._LabelOutlineStyleLabel = new System.Windows.Forms.Label();
            this._LabelOutlineColorButton = new System.Windows.Forms.Button();
            this._PreviewViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._BalloonKnotToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this._LabelsTableLayoutPanel.SuspendLayout();
            this._LabelsTabControl.SuspendLayout();
            this._LabelMainTabPage.SuspendLayout();
            this._LabelMainTableLayoutPanel.SuspendLayout();
            this._LabelPositionTabPage.SuspendLayout();
            this._LabelPositionTableLayoutPanel.SuspendLayout();
            this._LabelOutlineTabPage.SuspendLayout();
            this._LabelOutlineTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._LabelOutlineWidthUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // _LabelsTableLayoutPanel
            // 
            this._LabelsTableLayoutPanel.ColumnCount = 2;
            this._LabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this._LabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this._LabelsTableLayoutPanel.Controls.Add(this._LabelsTabControl, 0, 0);
            this._LabelsTableLayoutPanel.Controls.Add(this._PreviewViewer, 1, 0);
            this._LabelsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LabelsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LabelsTableLayoutPanel.Name = "_LabelsTableLayoutPanel";
            this._LabelsTableLayoutPanel.RowCount = 1;
            this._LabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelsTableLayoutPanel.Size = new System.Drawing.Size(568, 291);
            this._LabelsTableLayoutPanel.TabIndex = 1;
            // 
            // _LabelsTabControl
            // 
            this._LabelsTabControl.Controls.Add(this._LabelMainTabPage);
            this._LabelsTabControl.Controls.Add(this._LabelPositionTabPage);
            this._LabelsTabControl.Controls.Add(this._LabelOutlineTabPage);
            this._LabelsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LabelsTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LabelsTabControl.Location = new System.Drawing.Point(3, 3);
            this._LabelsTabControl.Name = "_LabelsTabControl";
            this._LabelsTabControl.SelectedIndex = 0;
            this._LabelsTabControl.Size = new System.Drawing.Size(372, 285);
            this._LabelsTabControl.TabIndex = 0;
            this._LabelsTabControl.SelectedIndexChanged += new System.EventHandler(this._LabelsTabControl_SelectedIndexChanged);
            // 
            // _LabelMainTabPage
            // 
            this._LabelMainTabPage.BackColor = System.Drawing.Color.Transparent;
            this._LabelMainTabPage.Controls.Add(this._LabelMainTableLayoutPanel);
            this._LabelMainTabPage.Location = new System.Drawing.Point(4, 22);
            this._LabelMainTabPage.Name = "_LabelMainTabPage";
            this._LabelMainTabPage.Size = new System.Drawing.Size(364, 259);
            this._LabelMainTabPage.TabIndex = 0;
            this._LabelMainTabPage.Text = "Label";
            // 
            // _LabelMainTableLayoutPanel
            // 
            this._LabelMainTableLayoutPanel.ColumnCount = 5;
            this._LabelMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelMainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFieldLabel, 0, 0);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFieldCombobox, 1, 0);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFontButton, 1, 1);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFontColorLabel, 0, 1);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelVisiblCheckbox, 4, 0);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFillColorButton2, 3, 2);
            this._LabelMainTableLayoutPanel.Controls.Add(this.label2, 2, 2);
            this._LabelMainTableLayoutPanel.Controls.Add(this.label1, 0, 2);
            this._LabelMainTableLayoutPanel.Controls.Add(this._LabelFontColorButton, 1, 2);
            this._LabelMainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LabelMainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LabelMainTableLayoutPanel.Name = "_LabelMainTableLayoutPanel";
            this._LabelMainTableLayoutPanel.RowCount = 4;
            this._LabelMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelMainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelMainTableLayoutPanel.Size = new System.Drawing.Size(364, 259);
            this._LabelMainTableLayoutPanel.TabIndex = 0;
            // 
            // _LabelFieldLabel
            // 
            this._LabelFieldLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelFieldLabel.AutoSize = true;
            this._LabelFieldLabel.Location = new System.Drawing.Point(29, 7);
            this._LabelFieldLabel.Name = "_LabelFieldLabel";
            this._LabelFieldLabel.Size = new System.Drawing.Size(32, 13);
            this._LabelFieldLabel.TabIndex = 2;
            this._LabelFieldLabel.Text = "Field:";
            // 
            // _LabelFieldCombobox
            // 
            this._LabelMainTableLayoutPanel.SetColumnSpan(this._LabelFieldCombobox, 3);
            this._LabelFieldCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LabelFieldCombobox.FormattingEnabled = true;
            this._LabelFieldCombobox.Location = new System.Drawing.Point(67, 3);
            this._LabelFieldCombobox.Name = "_LabelFieldCombobox";
            this._LabelFieldCombobox.Size = new System.Drawing.Size(164, 21);
            this._LabelFieldCombobox.TabIndex = 0;
            // 
            // _LabelFontButton
            // 
            this._LabelFontButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelFontButton.AutoSize = true;
            this._LabelFontButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LabelFontButton.BackColor = System.Drawing.Color.Transparent;
            this._LabelMainTableLayoutPanel.SetColumnSpan(this._LabelFontButton, 3);
            this._LabelFontButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LabelFontButton.Location = new System.Drawing.Point(67, 30);
            this._LabelFontButton.Name = "_LabelFontButton";
            this._LabelFontButton.Size = new System.Drawing.Size(54, 23);
            this._LabelFontButton.TabIndex = 4;
            this._LabelFontButton.Text = "Font";
            this._LabelFontButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._LabelFontButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._LabelFontButton.UseVisualStyleBackColor = false;
            this._LabelFontButton.Click += new System.EventHandler(this._LabelFontButton_Click);
            // 
            // _LabelFontColorLabel
            // 
            this._LabelFontColorLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelFontColorLabel.AutoSize = true;
            this._LabelFontColorLabel.Location = new System.Drawing.Point(30, 35);
            this._LabelFontColorLabel.Name = "_LabelFontColorLabel";
            this._LabelFontColorLabel.Size = new System.Drawing.Size(31, 13);
            this._LabelFontColorLabel.TabIndex = 3;
            this._LabelFontColorLabel.Text = "Font:";
            // 
            // _LabelVisiblCheckbox
            // 
            this._LabelVisiblCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelVisiblCheckbox.AutoSize = true;
            this._LabelVisiblCheckbox.Location = new System.Drawing.Point(237, 5);
            this._LabelVisiblCheckbox.Name = "_LabelVisiblCheckbox";
            this._LabelVisiblCheckbox.Size = new System.Drawing.Size(56, 17);
            this._LabelVisiblCheckbox.TabIndex = 1;
            this._LabelVisiblCheckbox.Text = "Visible";
            this._LabelVisiblCheckbox.UseVisualStyleBackColor = true;
            // 
            // _LabelFillColorButton2
            // 
            this._LabelFillColorButton2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelFillColorButton2.BackColor = System.Drawing.Color.White;
            this._LabelFillColorButton2.Location = new System.Drawing.Point(151, 59);
            this._LabelFillColorButton2.Name = "_LabelFillColorButton2";
            this._LabelFillColorButton2.Size = new System.Drawing.Size(23, 23);
            this._LabelFillColorButton2.TabIndex = 23;
            this._LabelFillColorButton2.UseVisualStyleBackColor = false;
            this._LabelFillColorButton2.Click += new System.EventHandler(this._LabelColorButton_Click);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(96, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Fill Color:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "Text Color:";
            // 
            // _LabelFontColorButton
            // 
            this._LabelFontColorButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelFontColorButton.BackColor = System.Drawing.Color.White;
            this._LabelFontColorButton.Location = new System.Drawing.Point(67, 59);
            this._LabelFontColorButton.Name = "_LabelFontColorButton";
            this._LabelFontColorButton.Size = new System.Drawing.Size(23, 23);
            this._LabelFontColorButton.TabIndex = 5;
            this._LabelFontColorButton.UseVisualStyleBackColor = false;
            this._LabelFontColorButton.Click += new System.EventHandler(this._LabelColorButton_Click);
            // 
            // _LabelPositionTabPage
            // 
            this._LabelPositionTabPage.BackColor = System.Drawing.Color.Transparent;
            this._LabelPositionTabPage.Controls.Add(this._LabelPositionTableLayoutPanel);
            this._LabelPositionTabPage.Location = new System.Drawing.Point(4, 22);
            this._LabelPositionTabPage.Name = "_LabelPositionTabPage";
            this._LabelPositionTabPage.Size = new System.Drawing.Size(364, 259);
            this._LabelPositionTabPage.TabIndex = 1;
            this._LabelPositionTabPage.Text = "Position";
            // 
            // _LabelPositionTableLayoutPanel
            // 
            this._LabelPositionTableLayoutPanel.ColumnCount = 3;
            this._LabelPositionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelPositionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelPositionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelAlignmentLabel, 0, 0);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelAlignmentCombobox, 1, 0);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelPositionCombobox, 1, 1);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelPositionLabel, 0, 1);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelFlowCheckbox, 1, 2);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelAllocatorCheckbox, 1, 3);
            this._LabelPositionTableLayoutPanel.Controls.Add(this._LabelDuplicatesCheckbox, 1, 4);
            this._LabelPositionTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LabelPositionTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LabelPositionTableLayoutPanel.Name = "_LabelPositionTableLayoutPanel";
            this._LabelPositionTableLayoutPanel.RowCount = 6;
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelPositionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelPositionTableLayoutPanel.Size = new System.Drawing.Size(364, 259);
            this._LabelPositionTableLayoutPanel.TabIndex = 0;
            // 
            // _LabelAlignmentLabel
            // 
            this._LabelAlignmentLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelAlignmentLabel.AutoSize = true;
            this._LabelAlignmentLabel.Location = new System.Drawing.Point(3, 7);
            this._LabelAlignmentLabel.Name = "_LabelAlignmentLabel";
            this._LabelAlignmentLabel.Size = new System.Drawing.Size(56, 13);
            this._LabelAlignmentLabel.TabIndex = 21;
            this._LabelAlignmentLabel.Text = "Alignment:";
            // 
            // _LabelAlignmentCombobox
            // 
            this._LabelAlignmentCombobox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelAlignmentCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LabelAlignmentCombobox.FormattingEnabled = true;
            this._LabelAlignmentCombobox.Location = new System.Drawing.Point(65, 3);
            this._LabelAlignmentCombobox.Name = "_LabelAlignmentCombobox";
            this._LabelAlignmentCombobox.Size = new System.Drawing.Size(182, 21);
            this._LabelAlignmentCombobox.TabIndex = 20;
            // 
            // _LabelPositionCombobox
            // 
            this._LabelPositionCombobox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelPositionCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LabelPositionCombobox.FormattingEnabled = true;
            this._LabelPositionCombobox.Location = new System.Drawing.Point(65, 30);
            this._LabelPositionCombobox.Name = "_LabelPositionCombobox";
            this._LabelPositionCombobox.Size = new System.Drawing.Size(182, 21);
            this._LabelPositionCombobox.TabIndex = 8;
            this._LabelPositionCombobox.SelectedIndexChanged += new System.EventHandler(this._LabelPositionChanged);
            // 
            // _LabelPositionLabel
            // 
            this._LabelPositionLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelPositionLabel.AutoSize = true;
            this._LabelPositionLabel.Location = new System.Drawing.Point(12, 34);
            this._LabelPositionLabel.Name = "_LabelPositionLabel";
            this._LabelPositionLabel.Size = new System.Drawing.Size(47, 13);
            this._LabelPositionLabel.TabIndex = 4;
            this._LabelPositionLabel.Text = "Position:";
            // 
            // _LabelFlowCheckbox
            // 
            this._LabelFlowCheckbox.AutoSize = true;
            this._LabelFlowCheckbox.Location = new System.Drawing.Point(65, 57);
            this._LabelFlowCheckbox.Name = "_LabelFlowCheckbox";
            this._LabelFlowCheckbox.Size = new System.Drawing.Size(150, 17);
            this._LabelFlowCheckbox.TabIndex = 22;
            this._LabelFlowCheckbox.Text = "Dynamic Label Positioning";
            this._LabelFlowCheckbox.UseVisualStyleBackColor = true;
            this._LabelFlowCheckbox.CheckedChanged += new System.EventHandler(this._LabelPositionChanged);
            // 
            // _LabelAllocatorCheckbox
            // 
            this._LabelAllocatorCheckbox.AutoSize = true;
            this._LabelAllocatorCheckbox.Location = new System.Drawing.Point(65, 80);
            this._LabelAllocatorCheckbox.Name = "_LabelAllocatorCheckbox";
            this._LabelAllocatorCheckbox.Size = new System.Drawing.Size(93, 17);
            this._LabelAllocatorCheckbox.TabIndex = 23;
            this._LabelAllocatorCheckbox.Text = "Avoid Overlap";
            this._LabelAllocatorCheckbox.UseVisualStyleBackColor = true;
            // 
            // _LabelDuplicatesCheckbox
            // 
            this._LabelDuplicatesCheckbox.AutoSize = true;
            this._LabelDuplicatesCheckbox.Location = new System.Drawing.Point(65, 103);
            this._LabelDuplicatesCheckbox.Name = "_LabelDuplicatesCheckbox";
            this._LabelDuplicatesCheckbox.Size = new System.Drawing.Size(104, 17);
            this._LabelDuplicatesCheckbox.TabIndex = 24;
            this._LabelDuplicatesCheckbox.Text = "Allow Duplicates";
            this._LabelDuplicatesCheckbox.UseVisualStyleBackColor = true;
            // 
            // _LabelOutlineTabPage
            // 
            this._LabelOutlineTabPage.BackColor = System.Drawing.Color.Transparent;
            this._LabelOutlineTabPage.Controls.Add(this._LabelOutlineTableLayoutPanel);
            this._LabelOutlineTabPage.Location = new System.Drawing.Point(4, 22);
            this._LabelOutlineTabPage.Name = "_LabelOutlineTabPage";
            this._LabelOutlineTabPage.Size = new System.Drawing.Size(364, 259);
            this._LabelOutlineTabPage.TabIndex = 2;
            this._LabelOutlineTabPage.Text = "Outline";
            // 
            // _LabelOutlineTableLayoutPanel
            // 
            this._LabelOutlineTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LabelOutlineTableLayoutPanel.ColumnCount = 4;
            this._LabelOutlineTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelOutlineTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelOutlineTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LabelOutlineTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelOutlineStyleCombobox, 1, 0);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelOutlineWidthUpDown, 1, 1);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelOutlineWidthLabel, 0, 1);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelPatternLabel, 0, 2);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelPatternCombobox, 1, 2);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelFillColorButton, 2, 2);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelOutlineStyleLabel, 0, 0);
            this._LabelOutlineTableLayoutPanel.Controls.Add(this._LabelOutlineColorButton, 2, 0);
            this._LabelOutlineTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LabelOutlineTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LabelOutlineTableLayoutPanel.Name = "_LabelOutlineTableLayoutPanel";
            this._LabelOutlineTableLayoutPanel.RowCount = 4;
            this._LabelOutlineTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelOutlineTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelOutlineTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LabelOutlineTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LabelOutlineTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._LabelOutlineTableLayoutPanel.Size = new System.Drawing.Size(364, 259);
            this._LabelOutlineTableLayoutPanel.TabIndex = 0;
            // 
            // _LabelOutlineStyleCombobox
            // 
            this._LabelOutlineStyleCombobox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelOutlineStyleCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LabelOutlineStyleCombobox.FormattingEnabled = true;
            this._LabelOutlineStyleCombobox.Location = new System.Drawing.Point(97, 4);
            this._LabelOutlineStyleCombobox.Name = "_LabelOutlineStyleCombobox";
            this._LabelOutlineStyleCombobox.Size = new System.Drawing.Size(154, 21);
            this._LabelOutlineStyleCombobox.TabIndex = 17;
            // 
            // _LabelOutlineWidthUpDown
            // 
            this._LabelOutlineWidthUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelOutlineWidthUpDown.Location = new System.Drawing.Point(97, 32);
            this._LabelOutlineWidthUpDown.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this._LabelOutlineWidthUpDown.Name = "_LabelOutlineWidthUpDown";
            this._LabelOutlineWidthUpDown.ReadOnly = true;
            this._LabelOutlineWidthUpDown.Size = new System.Drawing.Size(49, 20);
            this._LabelOutlineWidthUpDown.TabIndex = 19;
            this._LabelOutlineWidthUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _LabelOutlineWidthLabel
            // 
            this._LabelOutlineWidthLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelOutlineWidthLabel.AutoSize = true;
            this._LabelOutlineWidthLabel.Location = new System.Drawing.Point(53, 35);
            this._LabelOutlineWidthLabel.Name = "_LabelOutlineWidthLabel";
            this._LabelOutlineWidthLabel.Size = new System.Drawing.Size(38, 13);
            this._LabelOutlineWidthLabel.TabIndex = 12;
            this._LabelOutlineWidthLabel.Text = "Width:";
            // 
            // _LabelPatternLabel
            // 
            this._LabelPatternLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelPatternLabel.AutoSize = true;
            this._LabelPatternLabel.Location = new System.Drawing.Point(3, 63);
            this._LabelPatternLabel.Name = "_LabelPatternLabel";
            this._LabelPatternLabel.Size = new System.Drawing.Size(88, 13);
            this._LabelPatternLabel.TabIndex = 20;
            this._LabelPatternLabel.Text = "Fill Pattern/Color:";
            // 
            // _LabelPatternCombobox
            // 
            this._LabelPatternCombobox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelPatternCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LabelPatternCombobox.FormattingEnabled = true;
            this._LabelPatternCombobox.Location = new System.Drawing.Point(97, 59);
            this._LabelPatternCombobox.Name = "_LabelPatternCombobox";
            this._LabelPatternCombobox.Size = new System.Drawing.Size(154, 21);
            this._LabelPatternCombobox.TabIndex = 21;
            // 
            // _LabelFillColorButton
            // 
            this._LabelFillColorButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelFillColorButton.BackColor = System.Drawing.Color.White;
            this._LabelFillColorButton.Location = new System.Drawing.Point(257, 58);
            this._LabelFillColorButton.Name = "_LabelFillColorButton";
            this._LabelFillColorButton.Size = new System.Drawing.Size(23, 23);
            this._LabelFillColorButton.TabIndex = 22;
            this._LabelFillColorButton.UseVisualStyleBackColor = false;
            this._LabelFillColorButton.Click += new System.EventHandler(this._LabelColorButton_Click);
            // 
            // _LabelOutlineStyleLabel
            // 
            this._LabelOutlineStyleLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._LabelOutlineStyleLabel.AutoSize = true;
            this._LabelOutlineStyleLabel.Location = new System.Drawing.Point(29, 8);
            this._LabelOutlineStyleLabel.Name = "_LabelOutlineStyleLabel";
            this._LabelOutlineStyleLabel.Size = new System.Drawing.Size(62, 13);
            this._LabelOutlineStyleLabel.TabIndex = 10;
            this._LabelOutlineStyleLabel.Text = "Style/Color:";
            // 
            // _LabelOutlineColorButton
            // 
            this._LabelOutlineColorButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LabelOutlineColorButton.BackColor = System.Drawing.Color.Black;
            this._LabelOutlineColorButton.Location = new System.Drawing.Point(257, 3);
            this._LabelOutlineColorButton.Name = "_LabelOutlineColorButton";
            this._LabelOutlineColorButton.Size = new System.Drawing.Size(23, 23);
            this._LabelOutlineColorButton.TabIndex = 13;
            this._LabelOutlineColorButton.UseVisualStyleBackColor = false;
            this._LabelOutlineColorButton.Click += new System.EventHandler(this._LabelColorButton_Click);
            // 
            // _PreviewViewer
            // 
            this._PreviewViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._PreviewViewer.BackColor = System.Drawing.SystemColors.Window;
            this._PreviewViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._PreviewViewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERV" +
    "ED.";
            tgis_CSUnknownCoordinateSystem.DescriptionEx = null;
            tgis_CSUnknownCoordinateSystem.ReversedCoordinates = false;
            this._PreviewViewer.CS = tgis_CSUnknownCoordinateSystem;
            this._PreviewViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.Device = TatukGIS.NDK.TGIS_Device.WINGDI;
            this._PreviewViewer.FullPaint = true;
            this._PreviewViewer.Location = new System.Drawing.Point(381, 3);
            this._PreviewViewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.SINGLE;
            this._PreviewViewer.Name = "_PreviewViewer";
            this._PreviewViewer.PrinterModeForceBitmap = false;
            this._PreviewViewer.PrinterTileSize = 1024;
            this._PreviewViewer.PrintFooter = null;
            this._PreviewViewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F);
            this._PreviewViewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._PreviewViewer.PrintSubtitle = null;
            this._PreviewViewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this._PreviewViewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._PreviewViewer.PrintTitle = null;
            this._PreviewViewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this._PreviewViewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._PreviewViewer.RotationAngle = 0D;
            this._PreviewViewer.ScaleAsFloat = 1D;
            this._PreviewViewer.ScaleAsText = "1:1";
            this._PreviewViewer.SelectionColor = System.Drawing.Color.White;
            this._PreviewViewer.SelectionPattern = null;
            this._PreviewViewer.Size = new System.Drawing.Size(184, 166);
            this._PreviewViewer.TabIndex = 1;
            this._PreviewViewer.TemporaryScaleInternal = 0D;
            this._PreviewViewer.View3D = false;
            this._PreviewViewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._PreviewViewer.ZoomEx = 15.047123889803848D;
            // 
            // _BalloonKnotToolTips
            // 
            this._BalloonKnotToolTips.IsBalloon = true;
            this._BalloonKnotToolTips.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this._BalloonKnotToolTips.ToolTipTitle = "Notice:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // LayerLabelsUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._LabelsTableLayoutPanel);
            this.Name = "LayerLabelsUI";
            this.Size = new System.Drawing.Size(568, 291);
            this._LabelsTableLayoutPanel.ResumeLayout(false);
            this._LabelsTabControl.ResumeLayout(false);
            this._LabelMainTabPage.ResumeLayout(false);
            this._LabelMainTableLayoutPanel.ResumeLayout(false);
            this._LabelMainTableLayoutPanel.PerformLayout();
            this._LabelPositionTabPage.ResumeLayout(false);
            this._LabelPositionTableLayoutPanel.ResumeLayout(false);
            this._LabelPositionTableLayoutPanel.PerformLayout();
            this._LabelOutlineTabPage.ResumeLayout(false);
            this._LabelOutlineTableLayoutPanel.ResumeLayout(false);
            this._LabelOutlineTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._LabelOutlineWidthUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
