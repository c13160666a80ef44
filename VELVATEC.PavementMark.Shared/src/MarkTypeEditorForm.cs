/*
 * Lets the user browse, add, edit, delete and save linear mark types, with a preview of the
 * selected type drawn on a sample road segment. The row picked in the left grid becomes
 * _CurrentType, and PopulateSmartPropertyGrid rebuilds the property grid for it while
 * DisplaySegment redraws the preview. Edits in the property grid change the bound LinearMarkType
 * objects in place, paint that row's Description cell orange-red and start a timer that flashes
 * the Save button. Save writes every type in the bound lookup, resets the cell colors and stops
 * the flashing. Static events tell other code when a type was added, edited or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using VELVATEC.Tatuk;
using VisualHint.SmartPropertyGrid;
using HushHelper = DALRINOR.Common.PCL.HushHelper;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public partial class MarkTypeEditorForm : RSLDCBaseForm
    {
        /// <summary>
        /// The one segment every preview is drawn along; it is taken once at construction and
        /// reused on each redraw.
        /// </summary>
        private readonly Segment _DefaultSegment;

        /// <summary>
        /// Field ids and the names of the properties shown for them in the
        /// smart property grid.
        /// </summary>
        private readonly Dictionary<Field, string> _FieldNames = new Dictionary<Field, string>();

        /// <summary>
        /// Our current cell background color.
        /// </summary>
        private Color _DGVCellBackColor;

        /// <summary>
        /// Map layer clone.
        /// </summary>
        private readonly MapLayer _MapLayer;

        /// <summary>
        /// Root category of the property grid; every property and hyperlink is appended under it,
        /// and it is replaced on each rebuild.
        /// </summary>
        private PropertyEnumerator _CatEnum;

        /// <summary>
        /// Right-line subcategory, kept so it can be shown or hidden when IsDouble changes without
        /// rebuilding the grid.
        /// </summary>
        private PropertyEnumerator _CatEnumRightLine;

        private PropertyEnumerator _CatEnumSingleLine;

        private ColorDialog _ColorDialog;

        /// <summary>
        /// Current type.
        /// </summary>
        private LinearMarkType _CurrentType;

        /// <summary>
        /// Our segment viewer layer where we draw the segment.
        /// </summary>
        private ScratchMapLayer _LinearMarkSegmentLayer;

        /// <summary>
        /// Passed on to the color lookup editor opened from the Manage Colors link.
        /// </summary>
        private ModulePermissions _Permissions;

        /// <summary>
        /// Set when the form starts closing so SelectionChanged ignores any selection change raised
        /// while the lookup is refreshed on close.
        /// </summary>
        private bool _Closing;

        /// <summary>
        /// Sets up controls and handlers here, binds the grid on Load, and defers the first grid
        /// build and preview to Shown, when the viewer is on screen.
        /// </summary>
        public MarkTypeEditorForm(MapLayer mapLayer, ModulePermissions permissions)
        {
            _Permissions = permissions;
            InitializeComponent();

            _AddNewButton.Image = Roadsoft.Shared.Properties.Resources.add;
            CancelButton.Image = Roadsoft.Shared.Properties.Resources.cancel;
            _SaveAllButton.Image = Roadsoft.Shared.Properties.Resources.accept;

            // The grid style is set before any property is added, since PopulateSmartPropertyGrid
            // only appends to it.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            // DisplaySegment looks up segment shapes by UID on this clone, so the clone must hold
            // the default segment's shape.
            _MapLayer = mapLayer.Clone() as MapLayer;

            //we need them all to apply colors and changes.
            _MapLayer.ScopeFilter = string.Empty;

            // Taken after the clone is made; the preview throws "Shape not found" later if this
            // segment's UID has no arc shape in the cloned layer.
            _DefaultSegment = Segment.First();
            _MarkTypeDataGridView.SetDataGridViewDefaults();

            _LinearMarkViewer.AutoCenter = false;

            _LinearMarkViewer.SelectionOutlineOnly = false;

            _LinearMarkViewer.SelectionWidth = 0;

            _LinearMarkViewer.SelectionTransparency = 50;

            _LinearMarkViewer.SelectionColor = Color.Transparent;

            _LinearMarkViewer.BackColor = Color.DimGray;

            _ColorDialog = new ColorDialog();

            // Added here, after InitializeComponent, because only InPlaceCtrlVisible is wired in
            // the designer code.
            _SmartPropertyGrid.PropertyChanged += _SmartPropertyGrid_PropertyChanged;
            _SmartPropertyGrid.HyperLinkPropertyClicked += _SmartPropertyGrid_HyperLinkPropertyClicked;

            Load += (s, e) =>
                {
                    try
                    {
                        // While hushed, SelectionChanged sees IsKeyHushed and returns early, so
                        // binding and selecting row 0 do not build the grid before the form is
                        // shown; _CurrentType is set by hand instead.
                        using (new HushHelper(_MarkTypeDataGridView))
                        {
                            _MarkTypeDataGridView.DataSource = Lookups.LinearMarkTypeLookup;
                            // An empty lookup makes this indexer throw; the catch below shows the
                            // error and _CurrentType stays null.
                            _MarkTypeDataGridView.Rows[0].Selected = true;
                            // The unedited back color is recorded before any change; edited rows
                            // are painted orange-red and both AllAreSaved and the save reset
                            // compare against this value.
                            _DGVCellBackColor = _MarkTypeDataGridView.Rows[0].Cells[0].Style.BackColor;

                            _CurrentType = _MarkTypeDataGridView.SelectedRows[0].DataBoundItem as LinearMarkType;
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.DisplayException(ex, this);
                    }
                };

            Shown += (s, e) =>
                {
                    try
                    {
                        // PopulateSmartPropertyGrid ignores its argument and reads _CurrentType,
                        // which the Load handler set.
                        PopulateSmartPropertyGrid(_CurrentType);
                        DisplaySegment(_DefaultSegment, _CurrentType);
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.DisplayException(ex, this);
                    }
                };

            Closing += (sender, args) =>
                {
                    // Set before the refresh so the selection changes it can cause do not rebuild
                    // the grid or redraw a viewer that is closing.
                    _Closing = true;
                    // Re-reading the lookup on close drops any unsaved in-memory edits from the
                    // shared LinearMarkTypeLookup objects.
                    Lookups.LinearMarkTypeLookup.Refresh();
                };
        }

        /// <summary>
        /// Alias for the cloned layer, used where the preview reads segment shapes.
        /// </summary>
        private MapLayer _LinearMarkMapLayer => _MapLayer;

        /// <summary>
        /// Static, so listeners get notice from any instance; the raise methods pass a null sender
        /// and EventArgs.Empty.
        /// </summary>
        public static event EventHandler MarkTypeAdded;

        public static event EventHandler MarkTypeEdited;

        public static event EventHandler MarkTypeDeleted;

        /// <summary>
        /// Returns false as soon as any row's Description cell differs from the recorded default
        /// color, that is, when some row was edited since the last save; an empty grid gives true.
        /// </summary>
        private bool AllAreSaved()
        {
            // all of the rows should be back color.
            foreach (DataGridViewRow row in _MarkTypeDataGridView.Rows)
            {
                if (row.Cells["Description"].Style.BackColor != _DGVCellBackColor)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the selected type only after the user confirms, no linear mark uses it, and it
        /// is user defined or one of the two No Passing Zone entries, the same test that decides
        /// whether the Delete Mark Type link is shown.
        /// </summary>
        private void DeleteMarkType()
        {
            const string message = "Deleting a mark type is final, after being deleted it will no longer exist in the database, continue?";
            const string title = "Delete Mark Type?";

            // Answering No leaves everything unchanged; only an explicit Yes goes on to the checks
            // below.
            if (DialogResult.No == MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            {
                return;
            }

            var mt = _MarkTypeDataGridView.SelectedRows[0].DataBoundItem as LinearMarkType;

            if (mt == null)
            {
                throw new ArgumentNullException();
            }

            // first we need to make sure it isn't in use by any linear marks.  if it is, cancel, and let the user know as much.
            var marksWithType = LinearMark.Retrieve(mt);

            // Any mark found with this type blocks the delete, so stored marks never refer to a
            // deleted type.
            if (marksWithType.Count > 0)
            {
                MessageBox.Show(this, "Mark type is in use by a linear mark, cannot delete", "Mark In Use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //this one removes it from the database.
            if (mt.UserDefined || mt.Description == "No Passing Zone:Right" || mt.Description == "No Passing Zone:Left")
            {
                mt.Delete();
                // The lookup is refreshed and rebound so the deleted row disappears; rebinding
                // raises DataSourceChanged, which hides all columns but Description again.
                Lookups.LinearMarkTypeLookup.Refresh();
                
                _MarkTypeDataGridView.DataSource = Lookups.LinearMarkTypeLookup;
                OnMarkTypeDeleted();
                return;
            }
           
            // Built-in entries reach this message only after passing the in-use check, so a
            // built-in type in use gets the in-use warning instead.
            MessageBox.Show(mt.Description + " is a built-in entry.  Built-in entries cannot be deleted.", "Cannot Delete", MessageBoxButtons.OK);
            
        }
        
        /// <summary>
        /// Resets the current type's image to the default after confirmation; the change lives on
        /// the in-memory type and reaches the database only when Save runs.
        /// </summary>
        private void DeleteImage()
        {
            const string message = "Deleting an image is final, after being deleted it will no longer exist in the database, continue?";
            const string title = "Delete Image?";

            if (DialogResult.No == MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            {
                return;
            }

            _CurrentType.Image = LinearMarkResources.DefaultLinearMarkTypeImage;
        }

        /// <summary>
        /// Display the given mark type drawn along the given segment.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="mt"></param>
        private void DisplaySegment(Segment segment, LinearMarkType mt)
        {
            // Holds the scratch layer's vector layer; it stays null if the cast fails, and then
            // styling and drawing are skipped but the zoom still runs.
            TGIS_LayerVector layerV;

            // The scratch layer is created and styled once on first use; later calls reuse it and
            // only revert its shapes.
            if (_LinearMarkSegmentLayer == null)
            {
                _LinearMarkSegmentLayer = new ScratchMapLayer();

                _LinearMarkSegmentLayer.AddLayerToViewer(_LinearMarkViewer);

                layerV = _LinearMarkSegmentLayer.TGISLayer as TGIS_LayerVector;

                if (layerV != null)
                {
                    // A transparent line with a dim gray outline on the gray viewer background
                    // shows the bare road; the widths are given as the library's negative values.
                    layerV.Params.Line.Color = Color.Transparent;

                    layerV.Params.Line.OutlineColor = Color.DimGray;

                    layerV.Params.Line.OutlineWidth = -1;

                    layerV.Params.Line.OutlinePattern = TGIS_BrushStyle.Solid;

                    layerV.Params.Line.Width = -4;
                }
            }
            else
            {
                //set every section to use the default mark stuff.
                layerV = _LinearMarkSegmentLayer.TGISLayer as TGIS_LayerVector;

                if (layerV != null)
                {
                    // Drops shapes drawn for the previous type so marks of two types are never
                    // shown at once.
                    layerV.RevertShapes();
                }
            }

            // load the segment into the layer.
            var shp = ((TGIS_LayerVector)_LinearMarkMapLayer.TGISLayer).GetShape(segment.UID) as TGIS_ShapeArc;

            if (shp == null)
            {
                // A segment without an arc shape in the cloned layer cannot be drawn, so this
                // throws and the calling handler shows the error.
                throw new Exception("Shape not found");
            }

            if (layerV != null)
            {
                // ShowMark draws the mark type along the arc into the scratch layer, with 25 as
                // its numeric argument.
                LinearMarkDisplay.ShowMark(mt, shp, layerV, 25d);
            }

            // center the segment on in the display.
            _LinearMarkViewer.FullExtent();
            // FullExtent first resets the view, then ZoomTo frames only this shape with 40 as its
            // margin argument, so the segment is centered whatever was shown before.
            _LinearMarkSegmentLayer.ZoomTo(new[] { shp.Uid }, 40);
            _LinearMarkSegmentLayer.Update();
        }

        /// <summary>
        /// Populate the grid with the description values.
        /// </summary>
        /// <param name="mt"></param>
        private void PopulateSmartPropertyGrid(LinearMarkType mt)
        {
            // The argument is overwritten, so the grid always reflects _CurrentType; callers must
            // set _CurrentType before calling.
            mt = _CurrentType; // call this in case we're doing a rebuild after saving or deleting a color.

            //first clear the grid out.
            _SmartPropertyGrid.Clear();
            // _FieldNames.Add throws on a duplicate key, so the map is emptied along with the grid
            // before every rebuild.
            _FieldNames.Clear();

            _SmartPropertyGrid.CommentsVisibility = true;
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.CommentsHeight = 70;

            string categoryDescription, comments;
            var descriptionAttribute = Attribute.GetCustomAttributes(typeof(LinearMarkType))
                .OfType<DisplayNameAttribute>()
                .FirstOrDefault();
            // The root category is titled with the type's DisplayName attribute if present, else
            // the plain class name.
            categoryDescription = descriptionAttribute == null ? typeof(LinearMarkType).Name : descriptionAttribute.DisplayName;
            _CatEnum = _SmartPropertyGrid.AppendRootCategory(0, categoryDescription);

            // Same test as DeleteMarkType, so the link is offered only for types that method would
            // delete.
            if (mt.UserDefined || mt.Description == "No Passing Zone:Right" || mt.Description == "No Passing Zone:Left")
            {
                _SmartPropertyGrid.AppendHyperLinkProperty(
                                                           _CatEnum,
                                                           (int)Field.DeleteType,
                                                           "Delete Mark Type",
                                                           "Delete's the mark type, if it's not currently in use by any linear marks.");
            }

            #region General Settings

            // SmartPropertyGridInformation returns the label and comment text for the property
            // named by the lambda; the label goes to the grid and the comment is both shown and
            // stored in _FieldNames.
            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => mt.LineQuantity);
            var quantityEnum = _SmartPropertyGrid.AppendProperty(_CatEnum, (int)Field.LineQuantity, categoryDescription, mt, comments, null);
            // Built-in types are shown but locked: every value property gets this same ReadOnly
            // check when UserDefined is false.
            if (!mt.UserDefined)
            {
                quantityEnum.Property.Value.ReadOnly = true;
            }

            _FieldNames.Add(Field.LineQuantity, comments);

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => mt.Description);
            var mtDescription = _SmartPropertyGrid.AppendProperty(_CatEnum, (int)Field.Description, categoryDescription, mt, comments, null);
            _FieldNames.Add(Field.Description, comments);
            if (!mt.UserDefined)
            {
                mtDescription.Property.Value.ReadOnly = true;
            }

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => mt.Abbreviation);
            var mtAbbreviation = _SmartPropertyGrid.AppendProperty(_CatEnum, (int)Field.Abbreviation, categoryDescription, mt, comments, null);
            _FieldNames.Add(Field.Abbreviation, comments);
            if (!mt.UserDefined)
            {
                mtAbbreviation.Property.Value.ReadOnly = true;
            }

            

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => mt.Image);
            var mtImage = _SmartPropertyGrid.AppendProperty(_CatEnum, (int) Field.Image, categoryDescription, mt,
                comments, "Image should be a png sized approximately 32 by 32 pixels.");
            _FieldNames.Add( Field.Image, comments);
            if (!mt.UserDefined)
            {
                mtImage.Property.Value.ReadOnly = true;
                // Read-only alone still leaves the image editor button, so built-in types also get
                // the "none" feel to remove it.
                mtImage.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("none");
            }

            if (mt.UserDefined)
            {
                _SmartPropertyGrid.AppendHyperLinkProperty(
                    _CatEnum,
                    (int) Field.DeleteImage,
                    "Delete Image",
                    "Removes the image from this mark type.");
            }

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => mt.DisplayPriority);
            var mtDisplayPriority = _SmartPropertyGrid.AppendProperty(_CatEnum, (int) Field.DisplayPriority,
                categoryDescription, mt, comments, null);
            _FieldNames.Add(Field.DisplayPriority, comments);
            if (!mt.UserDefined)
            {
                mtDisplayPriority.Property.Value.ReadOnly = true;
            }

            #endregion

            #region Left Line Settings

            // The left line uses the Single ids in the grid, so property-change events report
            // SingleLineStyle and SingleColor, while _FieldNames records these entries under the
            // LeftLineStyle and LeftColor keys.
            var singleLineCat = _CatEnumSingleLine =
                _SmartPropertyGrid.AppendSubCategory(_CatEnum, (int) Field.SingleLineSubCategory, "Line Properties");

            var lp = mt.LeftPartial;

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => lp.LineStyle);
            var leftLineStyleEnum = _SmartPropertyGrid.AppendProperty(singleLineCat, (int)Field.SingleLineStyle, categoryDescription,
                                                           lp, comments, null,
                                                           new PropertyValueDisplayedAsAttribute(false, Lookups.LineStyleLookup.ToArray()));
            _FieldNames.Add(Field.LeftLineStyle, comments);
            if (!mt.UserDefined)
            {
                leftLineStyleEnum.Property.Value.ReadOnly = true;
            }

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => lp.Color);
            var leftLineColorEnum = _SmartPropertyGrid.AppendProperty(singleLineCat, (int)Field.SingleColor, categoryDescription, lp,
                                                             comments, null,
                                                             new PropertyValueDisplayedAsAttribute(false, Lookups.ColorLookup.ToArray()));
            _FieldNames.Add(Field.LeftColor, comments);
            if (!mt.UserDefined)
            {
                leftLineColorEnum.Property.Value.ReadOnly = true;
            }

            #endregion

            #region Right Line Settings

            var rightLineCat = _CatEnumRightLine = _SmartPropertyGrid.AppendSubCategory(
                                                                                        _CatEnum,
                                                                                        (int)Field.RightLineSubCategory,
                                                                                        "Right Line Properties");

            // The right line is added for every type and hidden below when the type is not double.
            var rp = mt.RightPartial;

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => rp.LineStyle);
            var rightLineStyleEnum = _SmartPropertyGrid.AppendProperty(
                                                                       rightLineCat,
                                                                       (int)Field.RightLineStyle,
                                                                       categoryDescription,
                                                                       rp,
                                                                       comments,
                                                                       null,
                                                                       new PropertyValueDisplayedAsAttribute(false, Lookups.LineStyleLookup.ToArray()));
            if (!mt.UserDefined)
            {
                rightLineStyleEnum.Property.Value.ReadOnly = true;
            }

            _FieldNames.Add(Field.RightLineStyle, comments);

            SharedUtils.SmartPropertyGridInformation(out categoryDescription, out comments, () => rp.Color);
            var rightLineColorEnum = _SmartPropertyGrid.AppendProperty(
                                                                       rightLineCat,
                                                                       (int)Field.RightColor,
                                                                       categoryDescription,
                                                                       rp,
                                                                       comments,
                                                                       null,
                                                                       new PropertyValueDisplayedAsAttribute(false, Lookups.ColorLookup.ToArray()));
            _FieldNames.Add(Field.RightColor, comments);
            if (!mt.UserDefined)
            {
                rightLineColorEnum.Property.Value.ReadOnly = true;
            }

            #endregion

            // Added for all types, built-in or not, since it edits the shared color lookup rather
            // than this type.
            _SmartPropertyGrid.AppendHyperLinkProperty(
                                                       _CatEnum,
                                                       (int)Field.EditColors,
                                                       "Manage Colors",
                                                       "Manage colors that can be applied to a linear mark type.");
            // Shows the right-line subcategory only for double types; PropertyChanged calls this
            // again when LineQuantity flips.
            _SmartPropertyGrid.ShowProperty(_CatEnumRightLine, mt.IsDouble);
        }

        /// <summary>
        /// Add new button, we need to add a new description to the values in the combo based on user input.
        /// </summary>
        private void _AddNewButton_Click(object sender, EventArgs e)
        {
            // Validates a new description, rejects duplicates, creates a type from the defaults
            // and selects it.
            try
            {
                string newLinearMarkName;

                DialogResult result = InputBoxForm.Show(
                                                        "New Description",
                                                        "Please specify a description for this new mark type.",
                                                        "",
                                                        v =>
                                                            {
                                                                // Validation runs inside the input box; setting
                                                                // Cancel with a Message keeps the dialog open until
                                                                // the text passes all three checks.
                                                                if (string.IsNullOrEmpty(v.Text.Trim()))
                                                                {
                                                                    v.Cancel = true;
                                                                    v.Message = "Must specify a description.";
                                                                    return;
                                                                }

                                                                // The limit applies to the trimmed text, for example
                                                                // "  Edge Line  " counts as 9 characters.
                                                                if (v.Text.Trim().Length > 50)
                                                                {
                                                                    v.Cancel = true;
                                                                    v.Message =
                                                                        "Description cannot be longer than 50 characters.";
                                                                    return;
                                                                }

                                                                if (v.Text.Contains("'"))
                                                                {
                                                                    v.Cancel = true;
                                                                    v.Message =
                                                                        "Description cannot contain quote symbol.";
                                                                }
                                                            }, out newLinearMarkName);

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                // Exact, case-sensitive match on the returned text, so "edge line" and "Edge Line"
                // count as different.
                if (
                    Lookups.LinearMarkTypeLookup.FirstOrDefault(
                                                                lk => lk.Description == newLinearMarkName) != null)
                {
                    MessageBox.Show("The description already exists, please make it unique."
                                    , "Description already exists", MessageBoxButtons.OK);
                    return;
                }

                var defaultSetup = LinearMarkType.Default();

                //and initialize a new mark type using defaults.
                var d = newLinearMarkName.Substring(0, newLinearMarkName.Count() >= 50 ? 50 : newLinearMarkName.Count());
                // Caps the abbreviation at 20 characters, for example a 30-character name keeps
                // its first 20 and a 12-character name is used whole.
                var a = newLinearMarkName.Substring(0, newLinearMarkName.Count() >= 20 ? 20 : newLinearMarkName.Count());

                // Every setting besides the names, including UserDefined and the two line
                // partials, comes from LinearMarkType.Default().
                LinearMarkType.Create(
                                               d,
                                               a,
                                               newLinearMarkName,
                                               defaultSetup.UserDefined,
                                               defaultSetup.DisplayPriority,
                                               defaultSetup.SafetyPriority,
                                               defaultSetup.LeftPartial,
                                               defaultSetup.RightPartial,
                                               defaultSetup.IsDouble,
                defaultSetup.Image);

                //select the last row cuz thats the new one.
                _MarkTypeDataGridView.Rows[_MarkTypeDataGridView.Rows.Count - 1].Selected = true;

                OnMarkTypeAdded();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Runs on each rebind: hides every column except Description and sizes each to the grid
        /// width minus two pixels.
        /// </summary>
        private void _MarkTypeDataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn col in _MarkTypeDataGridView.Columns)
                {
                    col.Visible = (col.Name.Equals("Description"));
                    col.Width = _MarkTypeDataGridView.Width - 2;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Makes the newly selected row the current type and rebuilds the property grid and
        /// preview, unless the form is closing, nothing is selected, or the grid is hushed.
        /// </summary>
        private void _MarkTypeDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_Closing)
                {
                    return;
                }

                if (_MarkTypeDataGridView.SelectedRows.Count == 0)
                {
                    return; //Nothing to do.
                }

                if (HushHelper.IsKeyHushed(_MarkTypeDataGridView))
                {
                    return; //We're hushed, do nothing.
                }

                var mt = _MarkTypeDataGridView.SelectedRows[0].DataBoundItem as LinearMarkType;
                if (mt == null)
                {
                    // A selected row not bound to a LinearMarkType is treated as an error and
                    // reported by the catch.
                    throw new NullReferenceException();
                }

                _CurrentType = mt;

                //build the smart property grid.
                PopulateSmartPropertyGrid(_CurrentType);

                //934--move the segment to its start position.
                DisplaySegment(_DefaultSegment, _CurrentType);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// We saved them all.
        /// </summary>
        private void _SaveAllButton_Click(object sender, EventArgs e)
        {
            try
            {
                //check to make sure the description is unique
                if (_MarkTypeDataGridView.SelectedRows.Count == 1)
                {
                    LinearMarkType selectedRowMT = _MarkTypeDataGridView.SelectedRows[0].DataBoundItem as LinearMarkType;

                    // Finds the first type whose description equals the selected one; if that type
                    // has another ID, two rows share the description and nothing is saved.
                    LinearMarkType mt = Lookups.LinearMarkTypeLookup.FirstOrDefault(lk => lk.Description == selectedRowMT.Description);

                    if (mt != null && mt.ID != selectedRowMT.ID)
                    {
                        MessageBox.Show("The description already exists, please make it unique."
                                        , "Description already exists", MessageBoxButtons.OK);
                        return;
                    }
                }

                // Saving goes through the grid's DataSource, so it must still be the
                // LinearMarkTypeLookup bound on Load or after a delete.
                var col = _MarkTypeDataGridView.DataSource as LinearMarkTypeLookup;
                if (col == null)
                {
                    throw new ArgumentNullException();
                }

                // Every type is saved, not just the orange-red ones, so edits to any row are
                // written in one pass.
                foreach (var mt in col)
                {
                    mt.Save();
                }

                //loop through and revert to standard cell back color.
                foreach (DataGridViewRow row in _MarkTypeDataGridView.Rows)
                {
                    row.Cells["Description"].Style.BackColor = _DGVCellBackColor; //change the color of the cell..
                }

                //and stop and revert to default look for the button.
                _SaveAllTimer.Stop();
                // Stopping the timer can leave the button on either style mid-flash, so it is
                // forced back to Standard here.
                _SaveAllButton.FlatStyle = FlatStyle.Standard;

                Lookups.LinearMarkTypeLookup.Refresh();

                // _CurrentType is saved again after the refresh; it is the object picked before
                // the refresh.
                _CurrentType.Save();

                OnMarkTypeEdited();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Control to make the save button flash.
        /// </summary>
        private void _SaveAllTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_SaveAllButton.FlatStyle == FlatStyle.Standard)
                {
                    _SaveAllButton.FlatStyle = FlatStyle.Flat;
                }
                else
                {
                    _SaveAllButton.FlatStyle = FlatStyle.Standard;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Dispatches link clicks by the Field id given to each hyperlink when the grid was built.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Id == (int)Field.EditColors)
                {
                    EnhancedLookupTableEditForm.ShowDialogSingleModule(Lookups.Instance().ModuleType.Name, Lookups.ColorLookup, _Permissions);
                    //rebuild the entire property grid
                    PopulateSmartPropertyGrid(_CurrentType);
                }

                if ( e.PropertyEnum.Property.Id == (int)Field.DeleteType)
                {
                    DeleteMarkType();
                }

                if (e.PropertyEnum.Property.Id == (int)Field.DeleteImage)
                {
                    DeleteImage();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Labels the button of every UI type editor shown in the grid "Edit".
        /// </summary>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            if (e.InPlaceCtrl is PropInPlaceUITypeEditor)
            {
                (e.InPlaceCtrl as PropInPlaceUITypeEditor).ButtonText = "Edit";
            }
        }

        /// <summary>
        /// Marks the selected row unsaved, starts the flashing, updates the line partial names or
        /// line quantity as needed, and redraws the preview.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, PropertyEventArgs e)
        {
            try
            {
                _SaveAllTimer.Start();

                var mt = _MarkTypeDataGridView.SelectedRows[0].DataBoundItem as LinearMarkType;

                // The row is painted before the null check, so it is marked unsaved even if the
                // check then throws.
                _MarkTypeDataGridView.SelectedRows[0].Cells["Description"].Style.BackColor = Color.OrangeRed;

                if (mt == null)
                {
                    throw new NullReferenceException();
                }

                //color or line style was changed.  rebuild the image.

                if (e.PropertyEnum.Property.Id == (int)Field.RightLineStyle || e.PropertyEnum.Property.Id == (int)Field.RightColor ||
                    e.PropertyEnum.Property.Id == (int)Field.LeftLineStyle || e.PropertyEnum.Property.Id == (int)Field.LeftColor ||
                    e.PropertyEnum.Property.Id == (int)Field.SingleColor || e.PropertyEnum.Property.Id == (int)Field.SingleLineStyle)
                {
                    string newDescriptionRight;

                    //col or linestyle can be retrieved from the mt, build a new Description
                    if (mt.RightPartial.LineStyle.LineStyle != LineStyle.None)
                    {
                        newDescriptionRight = mt.RightPartial.Color.Name + "-" + LineStyle.Solid.ToString();
                    }
                    else
                    {
                        newDescriptionRight = mt.RightPartial.Color.Name + "-" + LineStyle.None.ToString();
                    }

                    // Name, Description and Abbreviation of the partial all get the same text.
                    mt.RightPartial.Name = newDescriptionRight;
                    mt.RightPartial.Description = newDescriptionRight;
                    mt.RightPartial.Abbreviation = newDescriptionRight;

                    string newDescriptionLeft;

                    //col or linestyle can be retrieved from the mt, build a new Description
                    if (mt.LeftPartial.LineStyle.LineStyle != LineStyle.None)
                    {
                        newDescriptionLeft = mt.LeftPartial.Color.Name + "-" + LineStyle.Solid.ToString();
                    }
                    else
                    {
                        newDescriptionLeft = mt.LeftPartial.Color.Name + "-" + LineStyle.None.ToString();
                    }

                    mt.LeftPartial.Name = newDescriptionLeft;
                    mt.LeftPartial.Description = newDescriptionLeft;
                    mt.LeftPartial.Abbreviation = newDescriptionLeft;
                }
                else if (e.PropertyEnum.Property.Id == (int)Field.LineQuantity)
                {
                    //this one is a checkbox, and we need to update the sub categories.
                    mt.IsDouble = !mt.IsDouble;

                    _SmartPropertyGrid.ShowProperty(_CatEnumRightLine, mt.IsDouble); //show.
                }

                // An image change does not alter the drawn mark, so only other properties trigger
                // a redraw.
                if (e.PropertyEnum.Property.Id != (int)Field.Image)
                {
                    DisplaySegment(_DefaultSegment, mt);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        /// <summary>
        /// Reads the handler into a local before testing it, so a listener removed in between
        /// cannot cause a null call.
        /// </summary>
        private static void OnMarkTypeAdded()
        {
            var handler = MarkTypeAdded;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        private static void OnMarkTypeDeleted()
        {
            var handler = MarkTypeDeleted;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        private static void OnMarkTypeEdited()
        {
            var handler = MarkTypeEdited;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closes the form without saving; the Closing handler then refreshes the lookup.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Members for editing the smart property grid.
        /// </summary>
        private enum Field
        {
            LineQuantity = -1,
            Description = -2,
            Abbreviation = -3,
            LeftLineStyle = -4,
            LeftColor = -5,
            RightLineStyle = -6,
            RightColor = -7,
            DeleteType = -8,
            EditColors = -9,
            LeftLineSubCategory = -10,
            RightLineSubCategory = -11,
            SingleLineSubCategory = -12,
            SingleLineStyle = -13,
            SingleColor = -14,
            Image = -15,
            DisplayPriority = -16,
            DeleteImage = -17
        }
    }
}
