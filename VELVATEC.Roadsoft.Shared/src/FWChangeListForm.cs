/*
 * Lists the stored framework map correction requests in a grid, shows the selected one in a
 * property grid for editing, and draws its image with an outline and title label on a GIS viewer.
 * When the form is first shown, PopulateForm loads and binds the list. Each grid selection change
 * first offers to save pending edits, then sets _FWChange and rebuilds the property grid, which
 * binds by property name straight to that object. Property edits paint the Save button red and
 * bold, and that colour is the unsaved-changes flag CheckForChanges reads. Hyperlink rows tagged
 * "Submit" or "Delete" drive the async upload and deletion. One scratch layer holds the outlines
 * and labels of every request put on the map, and closing the form removes it with the image
 * layers.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Tatuk;
using DALRINOR.Roadsoft.FWChangeRequestUploader;
using DALRINOR.Roadsoft.Shared.FWChangeRequest;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using DALRINOR.Common.WinForms.BindingLists;
using System.ComponentModel;
using System.Drawing.Design;
using DALRINOR.Common.Utils;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.WinForms;
using DALRINOR.Common.PCL.Gui;
using System.IO;
using System.Linq.Expressions;
using System.Drawing;

namespace VELVATEC.Roadsoft.Shared
{
   public partial class FWChangeListForm : RSLDCBaseForm
   {
      #region Members
      /// <summary>
      /// The request shown in the property grid and acted on by the buttons; null when the list is
      /// empty or right after a delete, and most handlers return early in that case.
      /// </summary>
      OM.FWChange _FWChange;
      /// <summary>
      /// Bound as the grid's DataSource and replaced on every PopulateForm, so selected rows hand
      /// back these same objects.
      /// </summary>
      SortableBindingList<OM.FWChange> _RequestList;
      /// <summary>
      /// True only through the LDC constructor; it hides the Submit link and the contact rows in
      /// the property grid.
      /// </summary>
      bool _IsLDC;
      /// <summary>
      /// -1 for LDC users; otherwise used to load contact info when a request is submitted.
      /// </summary>
      int _RSUserInfoID;
      string _RSVersion;
      private TGIS_Viewer _Viewer;
      /// <summary>
      /// Holds outline polygons tagged by the numeric field ID and label points tagged by LabelID,
      /// both set to the request's ID, so they can be found again by attribute query.
      /// </summary>
      private ScratchMapLayer _OutlineLayer;
      #endregion

      #region Constructors
      /// <summary>
      /// Constructor for a RoadSoft user.
      /// </summary>
      /// <param name="rsUserInfoID"></param>
      public FWChangeListForm(TGIS_Viewer viewer, int rsUserInfoID, string rsVersion) :
         this(viewer, false, rsUserInfoID, rsVersion)
      {
      }

      /// <summary>
      /// Constructor for a LDC user.
      /// </summary>
      public FWChangeListForm(TGIS_Viewer viewer) :
         this(viewer, true, -1, string.Empty)
      {
      }

      /// <summary>
      /// Both public constructors end here; the LDC one passes isLDC true, user ID -1 and an empty
      /// version string.
      /// </summary>
      private FWChangeListForm(TGIS_Viewer viewer, bool isLDC, int rsUserInfoID, string rsVersion)
      {
         // Must run before the following lines, which set images and styles on the controls it
         // creates.
         InitializeComponent();

         _SubmitAllButton.Image = Properties.Resources.transmit_blue;
         _CloseButton.Image = Properties.Resources.cancel;
         _SaveButton.Image = Properties.Resources.disk;
         _ApplyToMapButton.Image = Properties.Resources.map_go;
         _RemoveFromMapButton.Image = Properties.Resources.map_delete;

         _ChangeRequestsDataGridView.SetDataGridViewDefaults();
         _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

         _IsLDC = isLDC;
         _RSVersion = rsVersion;
         _Viewer = viewer;
         _RSUserInfoID = rsUserInfoID;
         // Keeps the grid to the seven designer columns, each bound through its DataPropertyName,
         // rather than one column per FWChange property.
         _ChangeRequestsDataGridView.AutoGenerateColumns = false;

         // The layer is added to the viewer at construction and only removed in Form_FormClosing.
         _OutlineLayer = new ScratchMapLayer();
         _OutlineLayer.AddLayerToViewer(_Viewer);
         // ID and LabelID are the keys for the queries in GetOutlinePoly, DeleteOutlineShape and
         // the Save handler; "label" supplies the label text through Labels.Field.
         _OutlineLayer.TGISLayer.AddField("ID", TGIS_FieldType.Number, 0, 0);
         _OutlineLayer.TGISLayer.AddField("LabelID", TGIS_FieldType.Number, 0, 0);
         _OutlineLayer.TGISLayer.AddField("label", TGIS_FieldType.String, 255, 0);
         _OutlineLayer.TGISLayer.Params.Labels.Field = "label";
         _OutlineLayer.TGISLayer.Params.Labels.Alignment = TGIS_LabelAlignment.Center;
         _OutlineLayer.TGISLayer.Params.Labels.Position = TGIS_LabelPositions.BottomCenter;
         _OutlineLayer.TGISLayer.Params.Labels.Visible = true;
      }
      #endregion

      #region Event Handlers
      /// <summary>
      /// Opens the selected request's image on the viewer if it is not there yet, draws its outline
      /// and zooms to it.
      /// </summary>
      private void _ApplyToMapButton_Click(object sender, EventArgs e)
      {
         if (_FWChange == null)
            return;
        
         try
         {
            var imageLayer = _FWChange.GetMapLayer();
            if (_Viewer != null && !_Viewer.IsDisposed)
            {
               // Layers are looked up by file name, so clicking again reuses the layer already on
               // the viewer instead of adding it twice.
               TGIS_LayerAbstract imageLayerViewer = _Viewer.Get(imageLayer.Filename);
               if (imageLayerViewer == null)
               {
                  // The layer is added and styled only if it opened; the lookup is then repeated
                  // to get the viewer's own layer object.
                  imageLayer.OpenLayer();
                  if (imageLayer.CanOpen())
                  {
                     imageLayer.AddLayerToViewer(_Viewer);
                     imageLayer.Visible = true;
                     imageLayer.Contrast = 50;
                  }
                  imageLayerViewer = _Viewer.Get(imageLayer.Filename);
               }
               // Returns the outline already drawn for this request, or builds one from the image
               // layer's extent.
               TGIS_ShapePolygon outlinePoly = GetOutlinePoly(imageLayerViewer);
               _Viewer.Update();
               if (outlinePoly != null)
               {
                  // The outline is the image extent grown by a buffer of 8, so zooming to it keeps
                  // the border in view; without an outline the view falls back to the image
                  // extent.
                  _Viewer.VisibleExtent = outlinePoly.Extent;
               }
               else
               {
                  _Viewer.VisibleExtent = imageLayer.TGISLayer.Extent;
               }
            }
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      /// <summary>
      /// Shows the bool IsSubmitted column as "Yes" or "No"; every other cell keeps the grid's
      /// default formatting.
      /// </summary>
      void _ChangeRequestsDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
      {
         try
         {
            if (e.ColumnIndex == _gcolIsSubmitted.Index && e.Value is bool)
            {
               bool isSubmitted = (bool)e.Value;
               e.Value = isSubmitted ? "Yes" : "No";
               // Tells the grid the value is final, so it does no further conversion of the
               // replaced string.
               e.FormattingApplied = true;
            }
         }
         catch (Exception ex)
         {
            // Formatting runs for each painted cell, so failures go to the trace output and
            // painting carries on without a dialog.
            System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") applying grid cell formatting: " + ex.ToString(), typeof(FWChangeListForm).Name);
         }
      }

      /// <summary>
      /// Runs on every change of grid selection, including those that follow rebinding.
      /// </summary>
      private void _ChangeRequestsDataGridView_SelectionChanged(object sender, EventArgs e)
      {
         try
         {
            // Runs before _FWChange is replaced, so the save prompt concerns the request being
            // left.
            CheckForChanges();
            if (_ChangeRequestsDataGridView.SelectedRows.Count < 1)
               return;
            if (_RequestList == null)
               return;
            // MultiSelect is off, so SelectedRows holds at most one row; its DataBoundItem is the
            // listed object itself, and edits made in the property grid change that object.
            if (_RequestList.Count > 0)
               _FWChange = (OM.FWChange)_ChangeRequestsDataGridView.SelectedRows[0].DataBoundItem;
            PopulateSmartPropertyGrid();
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      /// <summary>
      /// Takes every listed request's image off the viewer without refreshing each time
      /// (updateViewer false), then removes the scratch layer and refreshes once.
      /// </summary>
      private void Form_FormClosing(object sender, FormClosingEventArgs e)
      {
         try
         {
            foreach (OM.FWChange change in _RequestList)
               RemoveLayer(change.ImageName, false);
            _OutlineLayer.RemoveLayerFromMap();
            _Viewer.Update();
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      private void Form_Shown(object sender, EventArgs e)
      {
         try
         {
            // The list is first loaded here, once the form is on screen, and any error is shown
            // with this form as owner.
            PopulateForm();
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      private void _RemoveFromMapButton_Click(object sender, EventArgs e)
      {
         if (_FWChange == null)
            return;

         // Passing true also deletes the request's outline and label shapes.
         RemoveLayer(_FWChange.ImageName, true);
         _Viewer.Update();
      }
      
      /// <summary>
      /// Saves the selected request only if Title and SubmissionDescription are both non-empty; the
      /// first empty field shows a message and nothing is written.
      /// </summary>
      private void _SaveButton_Click(object sender, EventArgs e)
      {
         if (_FWChange == null)
            return;

         if (_FWChange.Title.Length == 0)
         {
            MessageBox.Show(this, "Please enter a title.", "Enter Title", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
         }

         if (_FWChange.SubmissionDescription.Length == 0)
         {
            MessageBox.Show(this, "Please enter a submission description.", "Enter Submission Description", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
         }

         // Resets the red, bold look set by _SmartPropertyGrid_PropertyChanged, which clears the
         // unsaved flag CheckForChanges tests.
         _SaveButton.ForeColor = SystemColors.ControlText;
         _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);
         _FWChange.Save();

         // Finds the label point whose LabelID is this request's ID and updates its text so the
         // map shows the new title; if the request is not on the map, nothing changes.
         TGIS_Shape shape = _OutlineLayer.TGISLayer.FindFirst(_OutlineLayer.TGISLayer.Extent, "LabelID=" + _FWChange.ID.ToString());
         if (shape != null)
         {
            shape.SetField("label", _FWChange.Title);
            shape.Params.Labels.Value = _FWChange.Title;
            _Viewer.Update();
         }
      }

      private void _SubmitAllButton_Click(object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Dispatches on the Tag strings set in PopulateSmartPropertyGrid; as an async void handler
      /// it catches its own exceptions, including those raised after the await.
      /// </summary>
      private async void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
      {
         try
         {
            string propertyID = e.PropertyEnum.Property.Id.ToString();
            switch (e.PropertyEnum.Property.Tag.ToString())
            {
               case "Submit":
                  // Contact info is loaded for this user and edited in the dialog; any result
                  // other than OK stops before anything is uploaded.
                  OM.FWChangeContactInfo contactInfo = new OM.FWChangeContactInfo(_RSUserInfoID);
                  using (FWChangeSubmitForm form = new FWChangeSubmitForm(contactInfo))
                  {
                     if (form.ShowDialog(this) != DialogResult.OK)
                        return;
                  }
                  
                  // The entered contact details are copied field by field into the request's own
                  // ContactInfo so they go out with the upload.
                  _FWChange.ContactInfo.ID = contactInfo.ID;
                  _FWChange.ContactInfo.FirstName = contactInfo.FirstName;
                  _FWChange.ContactInfo.LastName = contactInfo.LastName;
                  _FWChange.ContactInfo.Email = contactInfo.Email;
                  _FWChange.ContactInfo.Employer = contactInfo.Employer;
                  
                  // Only after a successful upload are the contact info saved, the request marked
                  // submitted with a UTC time and saved, and the grid rebuilt, which makes Title
                  // and Description read-only and adds the submission rows.
                  if (await SubmitToCloud(_FWChange))
                  {
                     _FWChange.ContactInfo.Save();
                     _FWChange.IsSubmitted = true;
                     _FWChange.SubmissionDate = DateTime.UtcNow;
                     _FWChange.Save();
                     PopulateSmartPropertyGrid();
                     MessageBox.Show(this, "Data submitted to the cloud.", "Submission Successful", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  }
                  else
                  {
                     MessageBox.Show(this, "Submission was unsuccessful.", "Submission Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  }
                  break;

               case "Delete":
                  // Answering No leaves the request and the map untouched.
                  if (MessageBox.Show("Delete map correction request from database?", "Delete Map Correction Request", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                     break;

                  // Runs before Delete and before _FWChange is cleared, because RemoveLayer
                  // deletes outline shapes by _FWChange.ID.
                  RemoveLayer(_FWChange.ImageName, true);
                  _FWChange.Delete();
                  _FWChange = null;
                  // Reloads the list from storage so the deleted request leaves the grid.
                  PopulateForm();
                  break;

               case "Resubmit":
                  break;
            }
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      /// <summary>
      /// Any edit marks the form dirty by making Save red and bold; CheckForChanges compares
      /// against this exact colour.
      /// </summary>
      private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
      {
         _SaveButton.ForeColor = System.Drawing.Color.Red;
         _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Bold);
      }

      private void _SmartPropertyGrid_PropertySelected(object sender, VisualHint.SmartPropertyGrid.PropertySelectedEventArgs e)
      {
         _SmartPropertyGrid.AdjustComments(true);
      }

      private void _CloseButton_Click(object sender, EventArgs e)
      {
         this.Close();
      }
      #endregion

      #region Methods
      /// <summary>
      /// Offers to save when the Save button carries the red dirty marker; it does nothing when no
      /// request is selected or its ID is below 1.
      /// </summary>
      public void CheckForChanges()
      {
         if (_FWChange == null || _FWChange.ID < 1)
            return;

         if (_SaveButton.ForeColor == System.Drawing.Color.Red && MessageBox.Show(this, "Changes have not been saved. Save changes?", "Unsaved Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
         {
            // Saves without the title and description checks the Save button applies; answering No
            // leaves the red marker for PopulateSmartPropertyGrid to reset.
            _FWChange.Save();
         }
      }

      /// <summary>
      /// Returns the polygon tagged with this request's ID if one exists; only polygons get the ID
      /// field, so the cast does not meet a label point.
      /// </summary>
      private TGIS_ShapePolygon GetOutlinePoly(TGIS_LayerAbstract layer)
      {
         TGIS_Shape labelShape = _OutlineLayer.TGISLayer.FindFirst(_OutlineLayer.TGISLayer.Extent, "ID=" + _FWChange.ID.ToString());
         if (labelShape != null)
         {
            return (TGIS_ShapePolygon)labelShape;
         }

         // The temporary rectangle runs (XMin,YMin), (XMin,YMax), (XMax,YMax), (XMax,YMin); for an
         // extent of x 100..200 and y 50..80 the label point is (100,80), the top-left corner.
         TGIS_ShapePolygon scratchShape = (TGIS_ShapePolygon)_OutlineLayer.TGISLayer.CreateShape(TGIS_ShapeType.Polygon);
         scratchShape.AddPart();
         TGIS_Point point = TGIS_Utils.GisPoint(layer.Extent.XMin, layer.Extent.YMin);
         scratchShape.AddPoint(point);
         TGIS_Point labelPoint = TGIS_Utils.GisPoint(layer.Extent.XMin, layer.Extent.YMax);
         scratchShape.AddPoint(labelPoint);
         point = TGIS_Utils.GisPoint(layer.Extent.XMax, layer.Extent.YMax);
         scratchShape.AddPoint(point);
         point = TGIS_Utils.GisPoint(layer.Extent.XMax, layer.Extent.YMin);
         scratchShape.AddPoint(point);

         _Viewer.Update();

         // Buffers the rectangle by 8 map units, so the example becomes roughly x 92..208 and y
         // 42..88, outside the image edge.
         TGIS_ShapePolygon polyBuffer = (TGIS_ShapePolygon)new TGIS_Topology().MakeBuffer(scratchShape, 8);
         // Adds a copy to the scratch layer and keeps the layer-owned shape, so the styling and ID
         // below apply to what is drawn.
         polyBuffer = (TGIS_ShapePolygon)_OutlineLayer.TGISLayer.AddShape(polyBuffer.CreateCopy());
         polyBuffer.Params.Area.OutlineWidth = -3;
         polyBuffer.Params.Area.OutlinePattern = TGIS_BrushStyle.Solid;
         polyBuffer.Params.Area.OutlineColor = System.Drawing.Color.DodgerBlue;
         polyBuffer.Params.Area.OutlineStyle = TGIS_PenStyle.Solid;
         polyBuffer.Params.Area.Pattern = TGIS_BrushStyle.Clear; // make transparent
         polyBuffer.Params.Area.Color = System.Drawing.Color.DodgerBlue;
         polyBuffer.SetField("ID", _FWChange.ID);

         // A point shape with a zero-size marker, so only its label text shows; LabelID links it
         // to the request for later title updates and deletion.
         TGIS_ShapePoint labelShapePoint = (TGIS_ShapePoint)_OutlineLayer.TGISLayer.CreateShape(TGIS_ShapeType.Point);
         labelShapePoint.AddPart();
         labelShapePoint.AddPoint(labelPoint);
         labelShapePoint.Params.Marker.Size = 0; // make marker invisible
         labelShapePoint.Params.Marker.OutlineWidth = 0; // make marker pen transparent
         labelShapePoint.SetField("label", _FWChange.Title);
         labelShapePoint.SetField("LabelID", _FWChange.ID);
         labelShapePoint.Params.Labels.Value = _FWChange.Title;
         labelShapePoint.Params.Labels.AssignSizeToFont(11);
         labelShapePoint.Params.Labels.AssignStyleToFont(System.Drawing.FontStyle.Bold);
         labelShapePoint.Params.Labels.Color = System.Drawing.Color.LightGoldenrodYellow;
         labelShapePoint.Params.Labels.OutlineBackcolor = System.Drawing.Color.DarkGray;
         labelShapePoint.Params.Labels.OutlineWidth = -1;
         labelShapePoint.Params.Labels.OutlineColor = System.Drawing.Color.Black;
         labelShapePoint.Params.Labels.OutlineStyle = TGIS_PenStyle.Solid;
         labelShapePoint.Params.Labels.Pattern = TGIS_BrushStyle.Solid;
         labelShapePoint.Params.Labels.FontColor = System.Drawing.Color.Black;

         // The unbuffered rectangle was created on the scratch layer, so it is deleted to leave
         // only the buffer and the label.
         scratchShape.Delete();
         return polyBuffer;

      }

      /// <summary>
      /// Deletes every polygon whose ID and every label point whose LabelID equals id; two queries
      /// are needed because each shape carries only one of the two fields.
      /// </summary>
      private void DeleteOutlineShape(int id)
      {
         TGIS_Shape shape = _OutlineLayer.TGISLayer.FindFirst(_OutlineLayer.TGISLayer.Extent, "ID=" + id.ToString());
         // FindFirst and FindNext walk the matches of one query, deleting each as it goes.
         while (shape != null)
         {
            shape.Delete();
            shape = _OutlineLayer.TGISLayer.FindNext();
         }

         TGIS_Shape labelShape = _OutlineLayer.TGISLayer.FindFirst(_OutlineLayer.TGISLayer.Extent, "LabelID=" + id.ToString());
         while (labelShape != null)
         {
            labelShape.Delete();
            labelShape = _OutlineLayer.TGISLayer.FindNext();
         }
      }

      /// <summary>
      /// Reloads all requests from storage and rebinds the grid; an empty list clears _FWChange,
      /// since the property grid is then built without it.
      /// </summary>
      private void PopulateForm()
      {
         try
         {
            if (_IsLDC)
               _SubmitAllButton.Visible = false;

            _RequestList = new SortableBindingList<OM.FWChange>();
            _RequestList = OM.FWChange.GetList();
            _ChangeRequestsDataGridView.DataSource = _RequestList;
            if (_RequestList.Count == 0)
               _FWChange = null;
            // With a non-empty list this reads _FWChange, which must already hold a request by
            // this point.
            PopulateSmartPropertyGrid();
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      /// <summary>
      /// Clears and rebuilds the whole grid for _FWChange; an empty list shows only a "No requests
      /// found" category.
      /// </summary>
      private void PopulateSmartPropertyGrid()
      {
         _SmartPropertyGrid.Clear();

         if (_RequestList.Count == 0)
         {
            _SmartPropertyGrid.AppendRootCategory(0, "No requests found");
            return;
         }

         PropertyEnumerator rootEnum = _SmartPropertyGrid.AppendRootCategory(0, "Framework Map Correction Request Data");
         PropertyEnumerator pEnum;

         string displayName;
         string propertyName;

         // Note: Change Request stuff
         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.CreatedDate);
         // SmartPropertyGridInformation reads the display and property names from the lambda, and
         // AppendProperty binds to that property of _FWChange by name.
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "Date and time when the request was created.");
         pEnum.Property.Value.ReadOnly = true;

         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.FrameworkVersion);
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "The current framework base map version.");
         pEnum.Property.Value.ReadOnly = true;

         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.Latitude);
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "The latitude for the center point of the image.");
         pEnum.Property.Value.ReadOnly = true;

         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.Longitude);
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "The longitude for the center point of the image.");
         pEnum.Property.Value.ReadOnly = true;

         // The PR number and road name rows appear only when PRNo is not null.
         if (_FWChange.PRNo != null)
         {
            SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.PRNo);
            pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "The PR number for the selected PR.");
            pEnum.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.RoadName);
            pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "The road name for the selected PR.");
            pEnum.Property.Value.ReadOnly = true;
         }
         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.Title);
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "This title is submitted with the framework base map correction request to the Center for Shared Solutions (CSS) [required].");
         // Title is limited to 100 characters and, like the description below, locked once the
         // request is submitted.
         pEnum.Property.Value.Validator = new PropertyValidatorStringLength(100);
         pEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
         pEnum.Property.Font = new System.Drawing.Font(pEnum.Property.Font, FontStyle.Bold);
         pEnum.Property.Value.ReadOnly = _FWChange.IsSubmitted;

         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.SubmissionDescription);
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "This description is used to indicate a summary of what needs to be changed/updated and is submitted with the framework base map correction request to the Center for Shared Solutions (CSS) [required].", new Attribute[] { new EditorAttribute(typeof(TextBoxEditor), typeof(UITypeEditor)) });
         pEnum.Property.Look = new VisualHint.SmartPropertyGrid.PropertyMultilineEditLook();
         pEnum.Property.HeightMultiplier = 4;
         pEnum.Property.BackColor = System.Drawing.Color.LightGoldenrodYellow;
         pEnum.Property.Font = new System.Drawing.Font(pEnum.Property.Font, FontStyle.Bold);
         pEnum.Property.Value.ReadOnly = _FWChange.IsSubmitted;

         SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.PersonalNotes);
         // Personal notes stay editable whether or not the request was submitted.
         pEnum = _SmartPropertyGrid.AppendProperty(rootEnum, 0, displayName, _FWChange, propertyName, "Personal notes are not submitted with the framework base map correction request to the Center for Shared Solutions (CSS).", new Attribute[] { new EditorAttribute(typeof(TextBoxEditor), typeof(UITypeEditor)) });
         pEnum.Property.Look = new VisualHint.SmartPropertyGrid.PropertyMultilineEditLook();
         pEnum.Property.HeightMultiplier = 4;

         PropertyEnumerator submittedRootEnum;

         if (_FWChange.IsSubmitted)
         {
            submittedRootEnum = _SmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Submission Data");

            SharedUtils.SmartPropertyGridInformation(out displayName, out propertyName, () => _FWChange.SubmissionDate);
            pEnum = _SmartPropertyGrid.AppendProperty(submittedRootEnum, 0, displayName, _FWChange, propertyName, "The date the request was submitted to the developers of the Framework Map.");
            pEnum.Property.Value.ReadOnly = true;
         }
         else
            submittedRootEnum = _SmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Request has not been submitted");

         // Submitted requests show who sent them; unsubmitted ones get the Submit link; LDC users
         // get neither.
         if (_FWChange.IsSubmitted && !_IsLDC)
         {
            pEnum = _SmartPropertyGrid.AppendManagedProperty(submittedRootEnum, 0, "Submitted By", typeof(string), _FWChange.ContactInfo.FullName, "The name of the contact that submitted the request.");
            pEnum.Property.Value.ReadOnly = true;
            pEnum = _SmartPropertyGrid.AppendProperty(submittedRootEnum, 0, "Agency", _FWChange.ContactInfo, "Employer", "The name of the submitting agency.");
            pEnum.Property.Value.ReadOnly = true;
            pEnum = _SmartPropertyGrid.AppendProperty(submittedRootEnum, 0, "Email", _FWChange.ContactInfo, "Email", "The contact email of the person submitting the request.");
            pEnum.Property.Value.ReadOnly = true;
         }
         else if (!_IsLDC)
         {
            pEnum = _SmartPropertyGrid.AppendHyperLinkProperty(submittedRootEnum, -1, "Submit Request...", "Submit the correction request to the Center for Shared Solutions (CSS).");
            pEnum.Property.Tag = "Submit";
         }

         // The Delete link is added under the parent of the most recently appended property.
         pEnum = _SmartPropertyGrid.AppendHyperLinkProperty(_SmartPropertyGrid.LastProperty.Parent, -1, "Delete Request...", "Delete the request from the database.");
         pEnum.Property.Tag = "Delete";

         // A freshly built grid holds no unsaved edits, so the dirty marker on Save is cleared.
         _SaveButton.ForeColor = SystemColors.ControlText;
         _SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);
         _SmartPropertyGrid.AdjustComments(true);
      }

      /// <summary>
      /// Takes the image file staging-path\imageName.jpg off the viewer; when that file does not
      /// exist, nothing at all happens.
      /// </summary>
      private void RemoveLayer(string imageName, bool updateViewer)
      {
         try
         {
            string filename = Path.Combine(FWChangeUtils.TemporaryStagingPath, imageName + ".jpg");
            if (File.Exists(filename))
            {
               if (_Viewer != null && !_Viewer.IsDisposed && _Viewer.Get(filename) != null)
               {
                  _Viewer.Delete(filename);
               }

               // Only with updateViewer set are outline and label shapes deleted, keyed by the
               // selected request's ID, and the viewer refreshed.
               if (updateViewer)
               {
                  DeleteOutlineShape(_FWChange.ID);
                  _Viewer.Update();
               }
            }
         }
         catch (Exception ex)
         {
            ex.DisplayException(this);
         }
      }

      /// <summary>
      /// Converts the request with this form's version string and uploads it while a progress
      /// indicator is shown.
      /// </summary>
      private async System.Threading.Tasks.Task<bool> SubmitToCloud(OM.FWChange fwChange)
      {
         bool isSuccessful = false;
         try
         {
            FWChangeRequestInfo info = fwChange.ConvertToRequestInfo(_RSVersion);
            using (ProgressHelper ph = new ProgressHelper("Uploading FW Correction Request to CSS...", this))
            {
               var r = await FWChangeRequestService.Upload(info);
               isSuccessful = r;
            }
         }
         catch (Exception ex)
         {
            // Any conversion or upload error is shown here and reported to the caller as false.
            ex.DisplayException(this);
         }
         return isSuccessful;
      }
      #endregion
   }
}
