/*
 * Shows the map annotations currently selected on an annotation layer in a read-only grid and lets
 * the user edit, save, relocate or delete the one picked in the grid through a property grid. Load
 * subscribes to the layer's SelectionChanged with _Loading set, and Shown fills the grid and
 * clears _Loading, so layer events and zooming stay off until the first fill is done. Each layer
 * selection change rebuilds the grid list, and each grid row change first offers to save pending
 * edits, then shows that row's annotation and zooms to it. A red Save button marks unsaved edits,
 * and FormClosing removes the layer handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using System.Drawing;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Entity.Storage.TSQL;
using System.Drawing.Design;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Roadsoft.Shared.FWChangeRequest;


namespace VELVATEC.Roadsoft.Shared
{
    public partial class MapAnnotationListForm : RSLDCBaseForm
    {
        /// <summary>
        /// Raised by OnEditPoint with the annotation ID when the user confirms the "Edit
        /// Location..." link; handlers get a PointEventArgs.
        /// </summary>
        public event PointEventHandler EditPointEvent;

        /// <summary>
        /// The annotation shown in the property grid and acted on by Save, Apply to Map and the
        /// hyperlinks; null when nothing is selected or after a delete.
        /// </summary>
        private MapAnnotation _MapAnnotation;

        private MapLayer _MapAnnotationLayer;

        /// <summary>
        /// Rows bound to the grid, rebuilt by PopulateForm; null until the first PopulateForm,
        /// which is why the grid handler checks for null.
        /// </summary>
        private List<MapAnnotation> _RequestList;

        private bool _IsLDC;

        /// <summary>
        /// Same object as _MapAnnotationLayer, cast once so shape search, field edits, deletes and
        /// SaveAll can be done on the vector layer.
        /// </summary>
        private TGIS_LayerVector _MapAnnotationLayerVector;

        private TGIS_Viewer _Viewer;

        private SqlDBConnectionInfo _ConnectionInfo;

        /// <summary>
        /// True from Form_Load until Form_Shown finishes; while set, layer selection events are
        /// ignored and ZoomToShape does nothing.
        /// </summary>
        private bool _Loading = false;

        public MapAnnotationListForm(MapLayer mapAnnotationLayer, TGIS_Viewer viewer, 
            SqlDBConnectionInfo connectionInfo)
        {
            InitializeComponent();
            Bitmap cancel = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _CloseButton.Image = cancel;
            _SaveButton.Image = Properties.Resources.disk;
            _ApplyToMapButton.Image = Properties.Resources.map_go;
            Utilities.SetDataGridViewDefaults(_ChangeRequestsDataGridView);
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _ConnectionInfo = connectionInfo;
            _MapAnnotationLayer = mapAnnotationLayer;
            // The cast throws if the layer passed in is not a TGIS_LayerVector, so the form cannot
            // be built for any other layer type.
            _MapAnnotationLayerVector = (TGIS_LayerVector)mapAnnotationLayer;
            _Viewer = viewer;
            // Only the designer columns are shown; they bind to MapAnnotation members through
            // their DataPropertyName.
            _ChangeRequestsDataGridView.AutoGenerateColumns = false;            
        }

        /// <summary>
        /// Passes the annotation ID, not the layer UID, to subscribers; nothing happens when no
        /// handler is attached.
        /// </summary>
        private void OnEditPoint(int id)
        {
            PointEventArgs e = new PointEventArgs(id);
            if (this.EditPointEvent != null)
            {
                this.EditPointEvent(e);
            }
        }        

        private void _ApplyToMapButton_Click(object sender, EventArgs e)
        {
            if (_MapAnnotation == null)
            {
                return;
            }
            // Flashes by layer UID; does not zoom, unlike ZoomToShape.
            _MapAnnotationLayer.FlashShape(_MapAnnotation.UID);
        }

        private void _ChangeRequestsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs before _MapAnnotation is replaced, so the unsaved-changes prompt refers to
                // the row being left, not the new one.
                CheckForChanges();
                if (_ChangeRequestsDataGridView.SelectedRows.Count < 1)
                {
                    return;
                }

                if (_RequestList == null)
                {
                    return;
                }

                // With an empty list _MapAnnotation keeps its value; PopulateSmartPropertyGrid
                // then shows the "No map annotations selected" placeholder.
                if (_RequestList.Count > 0)
                {
                    _MapAnnotation = (MapAnnotation)_ChangeRequestsDataGridView.SelectedRows[0].DataBoundItem;
                }
                PopulateSmartPropertyGrid();
                ZoomToShape();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Unhooks the layer handler, which keeps the layer from calling into this form
                // after it closes.
                _MapAnnotationLayer.SelectionChanged -= MapAnnotationLayer_SelectionChanged;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                _Loading = true;
                // Subscribed while _Loading is true, so selection changes before the first
                // PopulateForm in Form_Shown are dropped.
                _MapAnnotationLayer.SelectionChanged += MapAnnotationLayer_SelectionChanged;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void MapAnnotationLayer_SelectionChanged(object sender, EventArgs e)
        {
            // No try/catch here; PopulateForm and ZoomToShape each catch and display their own
            // exceptions.
            if (_Loading)
            {
                return;
            }

            PopulateForm();
            // fromMap = true zooms to every selected shape and flashes the current one.
            ZoomToShape(true);            
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            try
            {
                PopulateForm();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
            finally
            {
                // Cleared in finally so layer events and zooming are enabled even if the first
                // fill fails; grid selection events raised during that fill have already returned
                // from ZoomToShape early.
                _Loading = false;
            }
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            if (_MapAnnotation == null)
            {
                return;
            }
            // Clears the unsaved-changes marker (red, bold) set by
            // _SmartPropertyGrid_PropertyChanged.
            _SaveButton.ForeColor = SystemColors.ControlText;
            _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);
            _MapAnnotation.Save();
            // Looks up the layer shape by its ID attribute over the whole layer extent, e.g. ID 42
            // gives the query "ID=42"; if none matches, only the database record is saved.
            TGIS_Shape a = _MapAnnotationLayerVector.FindFirst(_MapAnnotationLayerVector.Extent, "ID=" + _MapAnnotation.ID);
            
            if (a != null)
            {
                a.SetField("ID", _MapAnnotation.ID);
                a.SetField("PRNo", _MapAnnotation.PRNo);
                a.SetField("RoadName", _MapAnnotation.RoadName);
                a.SetField("MP", _MapAnnotation.MP);
                a.SetField("CreatedBy", _MapAnnotation.CreatedBy);
                a.SetField("CreatedDate", _MapAnnotation.CreatedDate);
                a.SetField("Notes", _MapAnnotation.Notes);
                a.SetField("Title", _MapAnnotation.Title);
                // Writes the copied attribute values back to the layer store, then redraws the
                // viewer.
                _MapAnnotationLayerVector.SaveAll();
                _Viewer.Update();
            }
        }

        private async void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Tags are set on the two hyperlink properties in PopulateSmartPropertyGrid; any
                // other tag is ignored.
                switch (e.PropertyEnum.Property.Tag.ToString())
                {
                    case "Delete":
                        if (MessageBox.Show("Delete map annotation from database?", "Delete Map Annotation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return;
                        }
                        // Removes the shape from the layer by UID and persists the layer before
                        // deleting the database record.
                        _MapAnnotationLayerVector.Delete(_MapAnnotation.UID);
                        _MapAnnotationLayerVector.SaveAll();
                        _MapAnnotation.Delete();
                        _MapAnnotation = null;
                        _Viewer.Update();
                        // Rebuilds the grid from the layer's current selection now that
                        // _MapAnnotation is null.
                        PopulateForm();
                        break;
                    case "Location":
                        if (MessageBox.Show("Edit the map annotation location?", "Edit Location", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            OnEditPoint(_MapAnnotation.ID);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            // Red foreground doubles as the dirty flag that CheckForChanges tests.
            _SaveButton.ForeColor = Color.Red;
            _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Bold);
        }

        private void _SmartPropertyGrid_PropertySelected(object sender, PropertySelectedEventArgs e)
        {
            // Resizes the comment area to fit the newly selected property's description.
            _SmartPropertyGrid.AdjustComments(true);
        }

        private void _CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
            
        #region Methods

        /// <summary>
        /// Prompts only when an annotation with ID of 1 or more is loaded and the Save button is
        /// red. Yes calls Save on the record only; unlike the Save button, it copies no fields to
        /// the layer shape and leaves the button styling as is.
        /// </summary>
        public void CheckForChanges()
        {
            if (_MapAnnotation == null || _MapAnnotation.ID < 1)
            {
                return;
            }

            if (_SaveButton.ForeColor == Color.Red)
            {
                if (MessageBox.Show(this, "Changes have not been saved. Save changes?", "Unsaved Changes", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    _MapAnnotation.Save();
                }
            }
        }

        private void PopulateForm()
        {           
            try
            {
                // Turns the layer's selected UIDs into a one-column table, the input
                // MapAnnotation.GetListFromDT takes.
                DataTable tbl = new DataTable();
                tbl.Columns.Add("UID", typeof(int));
                foreach (int uid in _MapAnnotationLayer.SelectedUIDs)
                {
                    DataRow row = tbl.NewRow();
                    // DataRow column lookup falls back to a case-insensitive match, so "Uid"
                    // resolves to the "UID" column.
                    row["Uid"] = uid;
                    tbl.Rows.Add(row);
                }
                // Starts empty so the grid and PopulateSmartPropertyGrid always see a non-null
                // list; GetListFromDT is skipped when nothing is selected.
                _RequestList = new List<MapAnnotation>();
                if (tbl.Rows.Count > 0)
                {
                    _RequestList = MapAnnotation.GetListFromDT(tbl);
                }
                
                // For a non-empty list, binding raises the grid's SelectionChanged, which picks
                // _MapAnnotation and fills the property grid.
                _ChangeRequestsDataGridView.DataSource = _RequestList;
                if (_RequestList.Count == 0)
                {
                    _MapAnnotation = null;
                    PopulateSmartPropertyGrid();
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
            
        }

        /// <summary>
        /// Requires _RequestList to be non-null and, when it has rows, _MapAnnotation to be set;
        /// otherwise member access throws.
        /// </summary>
        private void PopulateSmartPropertyGrid()
        {
            _SmartPropertyGrid.Clear();
            if (_RequestList.Count == 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No map annotations selected");
            }
            else
            {                
                PropertyEnumerator categoryEnumerator = _SmartPropertyGrid.AppendRootCategory(0, "Map Annotation Data");

                _SmartPropertyGrid.AppendHyperLinkProperty(categoryEnumerator, -2,
                    "Edit Location...", "Edit the location of the map annotation.").Property.Tag = "Location";

                string label;
                string description;
                // Gets the display label and description for the member picked by the lambda; each
                // pair is reused for the next AppendProperty call.
                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.CreatedBy);
                // CreatedBy, CreatedDate, Latitude, Longitude, PRNo and MP are shown read-only;
                // only RoadName, Title and Notes can be edited.
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The creator of the map annotation.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.CreatedDate);
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "Date and time when the map annotation was created.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.Latitude);
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The latitude of the map annotation.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.Longitude);
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The longitude of the map annotation.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.PRNo);
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The PR number on which the map annotation is referenced.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.MP);
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The milepoint where the map annotation is located.")
                    .Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.RoadName);
                // Rejects road names longer than 100 characters.
                _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "The name of the road on which the map annotation is referenced.")
                    .Property.Value.Validator = new PropertyValidatorStringLength(100);

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.Title);
                PropertyEnumerator propertyEnumerator = _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0, label, _MapAnnotation, description, "A title for the map annotation.");
                propertyEnumerator.Property.Value.Validator = new PropertyValidatorStringLength(100);
                propertyEnumerator.Property.Look = new PropertyMultilineEditLook();
                // Title uses a multiline look at twice the normal row height and the same
                // 100-character limit.
                propertyEnumerator.Property.HeightMultiplier = 2;

                SharedUtils.SmartPropertyGridInformation(out label, out description, () => _MapAnnotation.Notes);
                // Notes gets a text-box editor and a multiline look ten rows tall, with no length
                // validator.
                propertyEnumerator = _SmartPropertyGrid.AppendProperty(categoryEnumerator, 0,
                    label, _MapAnnotation, description, "A description of the map annotation.",
                    new Attribute[] { new EditorAttribute(typeof(TextBoxEditor), typeof(UITypeEditor)) });
                propertyEnumerator.Property.Look = new PropertyMultilineEditLook();
                propertyEnumerator.Property.HeightMultiplier = 10;

                // Appended under the parent of the last property, i.e. the same "Map Annotation
                // Data" category, after the Notes field.
                _SmartPropertyGrid.AppendHyperLinkProperty(_SmartPropertyGrid.LastProperty.Parent, -1,
                    "Delete annotation...", "Delete the map annotation from the database.").Property.Tag = "Delete";

                // A freshly loaded annotation has no pending edits, so the dirty marker is
                // cleared.
                _SaveButton.ForeColor = SystemColors.ControlText;
                _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);

                _SmartPropertyGrid.AdjustComments(true);
            }
        }


        private void ZoomToShape(bool fromMap = false)
        {
            // Skipped during the first load so binding the grid does not move the map.
            if (_Loading)
            {
                return;
            }

            if (_MapAnnotation == null)
            {
                return;
            }
            try
            {
                List<int> uids = new List<int>();
                // From the grid only the chosen row's UID is framed; from the map, every selected
                // shape is framed and the current one flashed.
                if (fromMap == false)
                {
                    uids.Add(_MapAnnotation.UID);
                }
                else
                {
                    foreach (int uid in _MapAnnotationLayer.SelectedUIDs)
                    {
                        uids.Add(uid);
                    }
                }
                Extent extent = TatukUtils.GetExtent(_MapAnnotationLayer, uids, 50, false);
                // Moves the viewer to the computed extent around the chosen shapes.
                _Viewer.VisibleExtent = extent;
                if (fromMap)
                {
                    _MapAnnotationLayer.FlashShape(_MapAnnotation.UID);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
