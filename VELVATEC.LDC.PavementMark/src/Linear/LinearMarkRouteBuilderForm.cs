/*
 * Lets the user build a route for linear mark collection by picking connected framework segments
 * on a cloned map layer, then packages those segments as a new layer and a Route. Map clicks, and
 * smart-select circle drags, find a segment and toggle it through ProcessMapSelection. Adding a
 * segment goes through IsValidSelection and removing one goes through IsValidDeselection and
 * DeselectShape. The route list, the two end-shape UIDs and the last PRNo are shared state that
 * every add, remove and clear keeps in step. The caller shows the form as a dialog and, on
 * DialogResult.OK, reads Route and RecorderSnapLayer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.LDC.PavementMark.Properties;
using Control = System.Windows.Forms.Control;
using GpsSnapHelper = VELVATEC.Roadsoft.Shared.GpsSnapHelper;
using VELVATEC.Tatuk;
using DALRINOR.Common.WinForms.Rubberband;

namespace VELVATEC.LDC.PavementMark.Linear
{
	public class LinearMarkRouteBuilderForm : RSLDCBaseForm
	{
		#region Enums

		private enum SelectModes
		{
			[Description("Select By Framework Segment")]
			FWSeg = 0,
			[Description("Single PRNo")]
			PRNo,
			[Description("Deselect By Framework Segment")]
			DeselectFWSeg
		}
		#endregion


		private readonly LinearMarkDataManager _LMDataManager;
		/// <summary>
		/// Holds UIDs of the segments on the route in the order they were accepted. A whole-PR pick
		/// adds them sorted by BMP. This order is copied as-is into the recorder layer and the
		/// Route.
		/// </summary>
		private Dictionary<int, TGIS_Shape> _FWShapes;

		private TGIS_LayerVector _FWLayerVector;
		private MapLayer _FrameworkSegLayer;
		private SortableBindingList<FrameworkSegment> _FrameworkSegments;

		private ScratchMapLayer _RecorderSnapLayer;
        private Route _Route;
		private VELVATEC.Tatuk.CircleRubberband _CircleRubberband;
		private List<int> _RouteList;
		private int _LastPRNo;
		/// <summary>
		/// UIDs of the two shapes at the open ends of the route chain, or -1 when the route is
		/// empty. For a single-segment route both hold the same UID. New segments may attach only
		/// to these, and only these may be removed.
		/// </summary>
		private int _EndShapeUID1 = -1;
		private int _EndShapeUID2 = -1;

		/// <summary>
		/// Null until the Collect Data button succeeds. It then holds a new layer with copies of
		/// the route shapes and their fields.
		/// </summary>
		public ScratchMapLayer RecorderSnapLayer
		{
			get { return _RecorderSnapLayer; }
		}

		public Route Route
		{
			get
			{
				return _Route;
			}
		}

		public LinearMarkRouteBuilderForm(LinearMarkDataManager lmDataManager, TGIS_Extent visibleExtent)
		{
			try
			{
				// The layer clone must exist before InitializeViewer runs, because that method
				// styles the clone and adds it to _Viewer. The clone is used so that restyling
				// selected segments here leaves the main map's layer unchanged.
				InitializeComponent();
				#region Setting Images
				_SelectButton.Image = Roadsoft.Shared.Properties.Resources.cursor;
				_PanButton.Image = Roadsoft.Shared.Properties.Resources.pan_big;
				_ZoomButton.Image = Roadsoft.Shared.Properties.Resources.zoom_fit_big;
				_ZoomExButton.Image = Roadsoft.Shared.Properties.Resources.zoom_in_big;
				_ZoomOutButton.Image = Roadsoft.Shared.Properties.Resources.zoom_out_big;
				_ZoomToFullExtentButton.Image = Roadsoft.Shared.Properties.Resources.Zoom_to_Full_Extent_Big;
				_ZoomToGPSButton.Image = Roadsoft.Shared.Properties.Resources.zoom_gps_big;
				_SelectEntirePR.Image = Properties.Resources.selectPR;
				_ClearSelectionButton.Image = Roadsoft.Shared.Properties.Resources.delete;
				_UseRouteButton.Image = Roadsoft.Shared.Properties.Resources.accept;
				_InformationButton.Image = Properties.Resources.info;
				#endregion

				_RouteList = new List<int>();

				_LMDataManager = lmDataManager;

				#region Setting/Initializing the Main Viewer and MapLayer and Draw the MapLayer
				_FrameworkSegLayer = (MapLayer)_LMDataManager.LDCManager.MapLayers[
					   SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)].Clone();

				_FWLayerVector = _FrameworkSegLayer.TGISLayer as TGIS_LayerVector; //gets the TatukGIS reference

				InitializeViewer(visibleExtent);
				#endregion

				// The smart-select circle draws on its own cloned scratch layer, added to this
				// viewer. Its radius comes from the shared smart-select settings.
				var tempMapLayer = (ScratchMapLayer)_LMDataManager.LDCManager.SmartSelectMapLayer.Clone();
				tempMapLayer.AddLayerToViewer(_Viewer);
				_CircleRubberband = VELVATEC.Tatuk.CircleRubberband.LocationModeFactory(_Viewer, tempMapLayer, MouseButtons.Left, this._LMDataManager.LDCManager.Settings.SmartSelectSettings.Radius);
			}
			catch (Exception e)
			{
				// The error is shown and the form stays open, so later handlers may run on a
				// partly set-up form.
				CommonUtils.DisplayException(e);
			}
		}



		#region Private Methods

		/// <summary>
		/// Selects by prno.
		/// </summary>
		/// <param name="prno"></param>
		private void AddPRNoToRoute(int prno)
		{
			// A PRNo of 0 means nothing is selected yet. ClearSelection resets it to 0, so a
			// cleared route also shows this message.
			if (_LastPRNo == 0)
			{
				MessageBox.Show(this, "Please make a selection in order to select the entire PR.", "Please Make Selection", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			if (_LastPRNo == 0)
			{
				MessageBox.Show(this, "Please make a selection in order to select the entire PR.", "Please Make Selection", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// ClearSelection sets _LastPRNo to 0, but prno was already passed in, so the PR picked
			// earlier is still used. Segments are sorted by BMP so that each one, once the first
			// is placed, can attach to the current end. A segment that touches no end gets the
			// invalid-segment message and is left out.
			ClearSelection();
			List<int > fwSegIds = _FrameworkSegments.Where(seg => seg.PR.PRNo == prno).OrderBy(seg => seg.BMP).Select(seg => seg.UID).ToList();
			foreach (var fwSegID in fwSegIds)
			{
				TGIS_Shape shp1 = (TGIS_Shape)_FWLayerVector.GetShape(fwSegID);
				// skipUpdate defers the redraw, so the whole PR costs a single layer Update after
				// the loop.
				AddToRoute(shp1, true );
			}
			_FrameworkSegLayer.Update();
		}

		/// <summary>
		/// Returns false, after a message, when the route is not empty and the shape does not join
		/// an open end. IsValidSelection has already moved the matching end UID to this shape. The
		/// first shape is accepted without any connection check.
		/// </summary>
		private bool AddToRoute(TGIS_Shape shape, bool skipUpdate )
		{
			//make sure the selected polyline is on the current route, and that it can be joined wit the other shape end-to-end
			if (_RouteList.Count > 0 && 
				!IsValidSelection(shape))
			{
				MessageBox.Show(this, "Segment is invalid. Select a segment that is connected to one end of the route.", "Invalid Segment.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			_RouteList.Add(shape.Uid);
			FormatShapeSelected(shape.MakeEditable());

			if (!skipUpdate)
				_FrameworkSegLayer.Update(); //this updates the Polyline symbology
			//if this is the first shape, set LastPrNo and EndShapeUIDs
			if (_RouteList.Count == 1)
			{
				// The first shape seeds both ends, because a one-segment route can grow from
				// either side.
				_LastPRNo = System.Convert.ToInt32(shape.GetField("PRNo"));
				_EndShapeUID1 = shape.Uid;
				_EndShapeUID2 = shape.Uid;
			}

			_UseRouteButton.Enabled = _RouteList.Count > 0;
			return true;
		}

		private void ClearSelection()
		{
			foreach (var uid in _RouteList)
			{
				TGIS_Shape shp1 = _FWLayerVector.GetShape(uid);
				FormatShapeIsStandard(shp1.MakeEditable());
			}

			//clear the collection RouteList of all UID
			_EndShapeUID1 = -1;
			_EndShapeUID2 = -1;
			_RouteList.Clear();

			_LastPRNo = 0;
			_FrameworkSegLayer.Update();
		}

		private bool DeselectShape(TGIS_Shape deselectedShape)
		{
			if (_RouteList.Contains(deselectedShape.Uid))
			{
				_RouteList.Remove(deselectedShape.Uid);
			}
			//remove formatting so it appears as normal
			FormatShapeIsStandard(deselectedShape);

			//if we clear one segment, but there are still more on the route, set which one is the end segment, otherwise run the ClearSelection method. 
			if (_RouteList.Count > 0)
			{
				foreach (var i in _RouteList)
				{
					// Any route shape that touches the removed end becomes the new end on the same
					// side. Example: route A-B-C with ends A and C; removing C finds B touching C,
					// so _EndShapeUID2 becomes B.
					if (_FWLayerVector.GetShape(i).Intersect(deselectedShape))
					{
						if (_EndShapeUID1 == deselectedShape.Uid)
						{
							_EndShapeUID1 = i;
						}
						else
						{
							_EndShapeUID2 = i;
						}
					}
				}
			}
			else
			{
				// The last segment was removed, so this resets the ends and _LastPRNo as well.
				ClearSelection();
			}
			return true; //always will return true since ClearSelection will run anyways.
		}

		/// <summary>
		/// The standard style is black with width -1, matching the layer defaults set in
		/// InitializeViewer. Segments restyled with it look the same as segments that were never
		/// picked.
		/// </summary>
		private void FormatShapeIsStandard(TGIS_Shape shp)
		{
			shp.MakeEditable();

			shp.Params.Line.Color = Color.Black;
			shp.Params.Line.OutlineColor = Color.Black;
			shp.Params.Line.OutlineWidth = -1;
			shp.Params.Line.Width = -1;
		}

		/// <summary>
		/// The selected style is red with width -4, against -1 for standard. Only Params on the
		/// editable shape change, so the clone alone is restyled.
		/// </summary>
		private void FormatShapeSelected(TGIS_Shape shp)
		{
			shp.MakeEditable();

			shp.Params.Line.Color = Color.Red;
			shp.Params.Line.OutlineColor = System.Drawing.Color.Black;
			shp.Params.Line.OutlineWidth = -1;
			shp.Params.Line.Width = -4;
		}

		/// <summary>
		/// Labels show the Name field along the line. Every segment of the retrieved
		/// FrameworkSegment list is reset to standard style, because the clone may carry per-shape
		/// styling from the main map. The visible extent is applied last, after the layer is in the
		/// viewer.
		/// </summary>
		private void InitializeViewer(TGIS_Extent visibleExtent)
		{
			_Viewer.Mode = TGIS_ViewerMode.Select;
			_Viewer.AutoCenter = false;
			_Viewer.BackColor = Color.Beige;

			//Adding extra layers and still being apart of the ScratchMapLayer, make sure _FrameworkSegLayer layer is clone of the original,
			//that it has its own styling, and that it has a TGIS Layer
			//Creating cloned layer of the layer in the main MapLayersManager...
			_FWLayerVector = _FrameworkSegLayer.TGISLayer as TGIS_LayerVector; //gets the TatukGIS reference

			//-----------creating and formatting layer symbology
			_FrameworkSegLayer.VectorParameters.Labels.Visible = true;
			_FrameworkSegLayer.VectorParameters.Labels.Alignment = TGIS_LabelAlignment.Follow;
			_FrameworkSegLayer.VectorParameters.Labels.Allocator = true;
			_FrameworkSegLayer.VectorParameters.Labels.ColorOle = 65793;

			_FrameworkSegLayer.VectorParameters.Labels.Duplicates = false;
			_FrameworkSegLayer.VectorParameters.Labels.Field = "Name";
			_FrameworkSegLayer.VectorParameters.Labels.FontColor = Color.Black;
			_FrameworkSegLayer.VectorParameters.Labels.OutlineColorOle = 65793;
			_FrameworkSegLayer.VectorParameters.Labels.OutlineWidth = 0;
			_FrameworkSegLayer.VectorParameters.Labels.OutlineStyle = LineStyle.Solid;
			_FrameworkSegLayer.VectorParameters.Labels.Pattern = Pattern.Solid;
			_FrameworkSegLayer.VectorParameters.Labels.Position = default(TGIS_LabelPositions);

			_FrameworkSegLayer.VectorParameters.Line.Color = Color.Black;
			_FrameworkSegLayer.VectorParameters.Line.Width = -1;
			_FrameworkSegLayer.VectorParameters.Line.OutlineWidth = -1;
			_FrameworkSegLayer.VectorParameters.Line.OutlineColor = Color.Black;

			//Adding layer to Viewer and manage it (so that its accessible to the ScratchLayerManager)
			_FrameworkSegLayer.AddLayerToViewer(_Viewer);
			_FrameworkSegLayer.Visible = true;
			_FrameworkSegLayer.Update();

			//-----------set every Framework Segment to the default style
			_FrameworkSegments = FrameworkSegment.Retrieve();
			foreach (FrameworkSegment seg in _FrameworkSegments)
			{
				// The code looks up shapes by FrameworkSegment.UID, so layer UIDs and segment UIDs
				// must match for GetShape to find the right line.
				int uid = seg.UID; // Shape with FWSegID (not FWLayerVector.UID)

				TGIS_Shape shp1 = _FWLayerVector.GetShape(uid);
				FormatShapeIsStandard(shp1.MakeEditable()); // black/defaults
			}

			_Viewer.VisibleExtent = visibleExtent;
		}

		/// <summary>
		/// Only an end shape may be removed, so the route never splits into two pieces. A middle
		/// segment returns false and leaves the route unchanged.
		/// </summary>
		private bool IsValidDeselection(int uid)
		{
			if (_EndShapeUID1 == uid || _EndShapeUID2 == uid)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether this surface is a valid next segment on the route.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <returns></returns>
		private bool IsValidSelection(TGIS_Shape shape)
		{
			// The flags record which end shape a touching route segment is (UID1 or UID2). The
			// counters record how many route segments touch each endpoint of the new shape.
			bool firstPointOnCurrentRoute = false;
			bool lastPointOnCurrentRoute = false;
			//these two dictionaries contain the number of shapes that intersect the firstPnt/lastPnt of the added segment 
			Dictionary<TGIS_Shape, int> intersectedShapesFirstPntDict;
			Dictionary<TGIS_Shape, int> intersectedShapesLastPntDict;

			//create points at the ends of the original shape 
			var firstPnt = new TGIS_ShapePoint();
			// Single-point shapes at the candidate's two ends let the layer find route segments
			// meeting exactly there.
			var lastPnt = new TGIS_ShapePoint();
			firstPnt.AddPart();
			lastPnt.AddPart();
			firstPnt.AddPoint(shape.GetFirstPoint());
			lastPnt.AddPoint(shape.GetLastPoint());

			//retrieves the shapes that instersect with the original shape along with the number of intersections
			intersectedShapesFirstPntDict = _FrameworkSegLayer.GetIntersectingShapes(firstPnt, 1, "FWSegID");
			// Only the dictionary keys (the shapes) are read below; the counts are not used.
			intersectedShapesLastPntDict = _FrameworkSegLayer.GetIntersectingShapes(lastPnt, 1, "FWSegID");

			//these will contain the number of shapes selected on the route that intersect with the firstPnt/lastPnt
			int firstPointsOnCurrentRoute = 0;
			int lastPointsOnCurrentRoute = 0;
			//check if any of the shapes in the dictionary are on the selected route, add them to the int...
			foreach (var intersection in intersectedShapesFirstPntDict)
			{
				foreach (var endUID in _RouteList)
				{
					if (intersection.Key.Uid == endUID)
					{
						firstPointsOnCurrentRoute++;
						if (endUID == _EndShapeUID1)
							firstPointOnCurrentRoute = true;
						if (endUID == _EndShapeUID2)
							lastPointOnCurrentRoute = true;
					}
				}
			}

			foreach (var intersection in intersectedShapesLastPntDict)
			{
				foreach (var endUID in _RouteList)
				{
					if (intersection.Key.Uid == endUID)
					{
						lastPointsOnCurrentRoute++;
						if (endUID == _EndShapeUID1)
							firstPointOnCurrentRoute = true;
						if (endUID == _EndShapeUID2)
							lastPointOnCurrentRoute = true;
					}
				}
			}

			// Accept only when exactly one endpoint touches exactly one route segment, and that
			// segment is an end. Example: route A-B with ends A and B; candidate C whose last
			// point meets B gives first=0, last=1, lastPointOnCurrentRoute=true, so _EndShapeUID2
			// becomes C. A candidate touching both A and B (counts 1 and 1) is rejected. So is one
			// touching only a middle segment, because neither flag is set.
			if (firstPointsOnCurrentRoute == 0 && lastPointsOnCurrentRoute == 1 && (firstPointOnCurrentRoute || lastPointOnCurrentRoute))
			{
				//set to end UID that doesn't have a connection, so we only check that one, hence the ints for booleans
				if (firstPointOnCurrentRoute) _EndShapeUID1 = shape.Uid;
				else if (lastPointOnCurrentRoute) _EndShapeUID2 = shape.Uid;
				_LastPRNo = System.Convert.ToInt32(shape.GetField("PRNo"));
				return true;
			}
			else if (firstPointsOnCurrentRoute == 1 && lastPointsOnCurrentRoute == 0 && (firstPointOnCurrentRoute || lastPointOnCurrentRoute))
			{
				//set to end UID that doesn't have a connection, so we only check that one, hence the ints for booleans
				if (firstPointOnCurrentRoute) _EndShapeUID1 = shape.Uid;
				else if (lastPointOnCurrentRoute) _EndShapeUID2 = shape.Uid;
				_LastPRNo = System.Convert.ToInt32(shape.GetField("PRNo"));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clicking a segment already on the route tries to remove it; otherwise it tries to add
		/// it. Removal of a non-end segment fails with no message.
		/// </summary>
		private void ProcessMapSelection(TGIS_Shape shape)
		{
			//if selection is coming from the Map click, then add/remove segment depending if it is in the RouteList
			if (_RouteList.Contains(shape.Uid))
			{
				RemoveFromRoute(shape);
				_FrameworkSegLayer.Update();
				return;
			}
			AddToRoute(shape, false);
			_FrameworkSegLayer.Update();
		}

		private bool RemoveFromRoute(TGIS_Shape shape)
		{
			if (!_RouteList.Contains(shape.Uid))
			{
				MessageBox.Show(this, "Segment is not on the current route.", "Segment Not Found On Route.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			if (IsValidDeselection(shape.Uid) && DeselectShape(shape))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Exactly one of the four mode buttons is checked when the viewer is in one of those
		/// modes.
		/// </summary>
		private void SetMapModeToolbarButtons()
		{
			_SelectButton.Checked = _Viewer.Mode == TGIS_ViewerMode.Select;
			_PanButton.Checked = _Viewer.Mode == TGIS_ViewerMode.Drag;
			_ZoomButton.Checked = _Viewer.Mode == TGIS_ViewerMode.Zoom;
			_ZoomExButton.Checked = _Viewer.Mode == TGIS_ViewerMode.ZoomEx;
		}

		private void ZoomOut()
		{
			if (_Viewer.IsEmpty) return;

			var csr = Cursor;
			try
			{
				Cursor = Cursors.WaitCursor;
				// Halving Zoom shows twice the map area around the current view.
				_Viewer.Zoom = _Viewer.Zoom / 2.0;
			}
			finally
			{
				Cursor = csr;
			}
		}

		private void ZoomtoFullExtent()
		{
			if (_Viewer.IsEmpty) return;

			Cursor csr = Cursor;
			try
			{
				Cursor = Cursors.WaitCursor;
				// Zooms to the extent of the main map's framework layer rather than the clone. The
				// two cover the same shapes, since the clone is taken from it.
				_Viewer.VisibleExtent =
					_LMDataManager.LDCManager.MapLayers[
						SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)].TGISLayer.Extent;
			}
			finally
			{
				Cursor = csr;
			}
		}

		private void ZoomToGPS()
		{
			if (_Viewer.IsEmpty) return;

			Cursor csr = Cursor;
			try
			{
				Cursor = Cursors.WaitCursor;
				// After zooming to the GPS shape, ZoomOut halves the zoom to show more of the area
				// around it.
				TatukUtils.ZoomTo(((GpsSnapHelper)_LMDataManager.LDCManager.GPSHelper).ScratchLayer,
					new[] { (_LMDataManager.LDCManager.GPSHelper as GpsSnapHelper).GpsShape.Uid }, 75);
				ZoomOut();
			}
			finally
			{
				Cursor = csr;
			}
		}

		#endregion

		#region Events

		private void ClearSelectionButton_Click(object sender, EventArgs e)
		{
			try
			{
				ClearSelection();
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}

		private void CreateRouteButton_Click(object sender, EventArgs e)
		{
			// Without this check an empty Route and layer could be returned.
			if (_RouteList.Count == 0)
			{
				MessageBox.Show(this, "Please select a valid Route for collection.", "Select Route", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			try
			{
				_RecorderSnapLayer = new ScratchMapLayer();
				var tempLayerVector = _RecorderSnapLayer.TGISLayer as TGIS_LayerVector;
				if (tempLayerVector != null)
				{
					// The new layer takes the main viewer's EPSG, so its shapes match the
					// coordinate system of the main map they will be used on.
					_RecorderSnapLayer.TGISLayer.SetCSByEPSG(_LMDataManager.LDCManager.MainMapViewer.CS.EPSG);
					tempLayerVector.AddField("FWSegID", TGIS_FieldType.Number, 15, 0);
					tempLayerVector.AddField("PRNo", TGIS_FieldType.Number, 15, 0);
					tempLayerVector.AddField("BMP", TGIS_FieldType.Float, 15, 3);
					tempLayerVector.AddField("EMP", TGIS_FieldType.Float, 15, 3);
					tempLayerVector.AddField("Name", TGIS_FieldType.String, 255, 0);

					foreach (int uid in _RouteList)
					{
						TGIS_Shape shp1 = _FWLayerVector.GetShape(uid);
						var name = (string)shp1.GetField("Name");
						var fwSegId = System.Convert.ToInt32(shp1.GetField("FWSegID"));
						var prno = System.Convert.ToInt32(shp1.GetField("PRNo"));
						var bmp = System.Convert.ToDecimal(shp1.GetField("BMP"));
						var emp = System.Convert.ToDecimal(shp1.GetField("EMP"));

						// AddShape copies the geometry into the new layer. The five fields are
						// then set one by one from the source shape. BMP and EMP are read as
						// decimals to fit the float fields with 3 decimals.
						TGIS_Shape shp2 = tempLayerVector.AddShape(shp1);
						shp2.SetField("FWSegID", fwSegId);
						shp2.SetField("PRNo", prno);
						shp2.SetField("BMP", bmp);
						shp2.SetField("EMP", emp);
						shp2.SetField("Name", name);
					}
				}

				// Route and RecorderSnapLayer are set before DialogResult, so they are ready when
				// the caller's ShowDialog returns OK. If the layer cast failed, the Route holds an
				// empty layer.
				_Route = new Route(_RecorderSnapLayer,_RouteList);
				DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}

		private void InformationButton_Click(object sender, EventArgs e)
		{
			try
			{
				string message = "";
				message += "Route Building?" + Environment.NewLine;
				message += "Route building is how the LDC will know on what roads it should be collecting linear mark information." + Environment.NewLine;
				message += Environment.NewLine;
				message += "Why?" + Environment.NewLine;
				message += "Because in some areas roads are parallel and physically close, and it is possible for the GPS to snap to the wrong road, the LDC uses route information to keep the GPS snapped to the correct road." + Environment.NewLine;
				message += Environment.NewLine;
				message += "Results?" + Environment.NewLine;
				// The button caption is read at run time so the text matches the visible button.
				message += "When a route is completed and you proceed to the linear mark recorder form by pressing the '" + _UseRouteButton.Text + "' button you will remove previously collected linear mark data on the framework segment(s) unless you toggle the setting to Append. The default is to Replace." + Environment.NewLine;
				message += Environment.NewLine;
				MessageBox.Show(this, message, "Route Building Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}

		#region Map Tool-Strip Button Events

		/// <summary>
		/// Every map toolbar button shares this handler, which dispatches on sender. The four mode
		/// buttons also refresh the checked states. An unknown sender throws, and the error is
		/// shown owned by this form.
		/// </summary>
		private void MapToolBar_Button_Click(object sender, EventArgs e)
		{
			try
			{
				if (sender == _SelectButton)
				{

					_Viewer.Mode = TGIS_ViewerMode.Select;
					SetMapModeToolbarButtons();
				}
				else if (sender == _PanButton)
				{
					_Viewer.Mode = TGIS_ViewerMode.Drag;
					SetMapModeToolbarButtons();
				}
				else if (sender == _ZoomButton)
				{
					_Viewer.Mode = TGIS_ViewerMode.Zoom;
					SetMapModeToolbarButtons();
				}
				else if (sender == _ZoomExButton)
				{
					_Viewer.Mode = TGIS_ViewerMode.ZoomEx;
					SetMapModeToolbarButtons();
				}
				else if (sender == _ZoomOutButton)
				{
					ZoomOut();
				}
				else if (sender == _ZoomToFullExtentButton)
				{
					ZoomtoFullExtent();
				}
				else if (sender == _ZoomToGPSButton)
				{
					ZoomToGPS();
				}
				else if (sender == _SelectEntirePR)
				{
					AddPRNoToRoute(_LastPRNo);
				}
				else
				{
					throw new NotImplementedException("Unknown map-mode button has been pressed.");
				}
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception, this);
			}
		}
		#endregion

		#region Viewer/Map Events

		private void LinearMarkViewer_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// The right button is ignored, so it never starts a selection or a rubberband.
				if (e.Button == MouseButtons.Right)
				{
					return;
				}
				if (_Viewer.Mode == TatukGIS.NDK.TGIS_ViewerMode.Select)
				{
					// With smart select on, the mouse-down only anchors the circle. The segment is
					// chosen in _Viewer_MouseUp.
					if (_LMDataManager.LDCManager.Settings.SmartSelectSettings.Enabled)
					{
						_CircleRubberband.Enabled = true;
						Point mouselocation = TGIS_Utils.Point(e.X, e.Y);
						this._CircleRubberband.PointAlt = mouselocation;
					}
					else
					{
						TGIS_Point ptgPos = _Viewer.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));
						// The code treats Zoom as pixels per map unit, so 5 / Zoom is 5 pixels in
						// map units. Example: Zoom 0.5 gives a tolerance of 10 map units.
						double fWpixels = 5 / _Viewer.Zoom; //5 pixel threshold
						TGIS_Shape tempShape1 = _FWLayerVector.Locate(ptgPos, fWpixels);

						if (tempShape1 == null) return;
						ProcessMapSelection(tempShape1); //will also add to the route list
					}
				}
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}
		#endregion

		#region Using Smart Select Rubber band

		private void _Viewer_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (_CircleRubberband.Enabled)
				{
					_CircleRubberband.PointAlt = TGIS_Utils.Point(e.X, e.Y);

					TGIS_Point mouseUpPoint = _Viewer.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));

					TGIS_LayerVector layer = _FWLayerVector;
					double minDistance = -1;
					int selectedID = -1;
					TGIS_Shape radius = _CircleRubberband.LastCircle;
					// A click with no drag leaves a circle with no area. Buffering it by 3 pixels
					// in map units gives the spatial query something to intersect.
					if (radius.Area() <= 0)
					{
						double pixelsToMapUnits = TatukUtils.PixelsToMapUnits(_Viewer, 3);
						radius = TatukUtils.TatukTopology.MakeBuffer(radius, pixelsToMapUnits, 12, true);
					}
					// The DE-9IM pattern "T********" keeps only shapes whose interior meets the
					// circle's interior, within the circle's extent.
					TGIS_LayerVectorEnumerator enumerator = layer.Loop(radius.Extent, "", radius, "T********", true).GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							TGIS_Shape current = (TGIS_Shape)enumerator.Current;
							double distance = current.Distance(mouseUpPoint, 200.0);
							// The first shape seeds minDistance, because -1 marks that none has
							// been seen yet. After that, only strictly closer shapes replace the
							// pick, so ties keep the earlier one.
							if (minDistance < 0.0)
							{
								minDistance = distance;
								selectedID = current.Uid;
							}
							if (distance < minDistance)
							{
								minDistance = distance;
								selectedID = current.Uid;
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					// selectedID stays -1 when the circle caught nothing, so no selection is made.
					if (selectedID > 0)
					{
						TGIS_Shape selectedShape = layer.GetShape(selectedID);
						ProcessMapSelection(selectedShape); //will also add to the route list
					}

					// Turning the rubberband off means a later mouse-up without a new mouse-down
					// in Select mode does nothing here.
					_CircleRubberband.Enabled = false;
				}
			}
			catch (Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}
		#endregion
		#region Select By ComboBox

		private void SelectByComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
		}
		#endregion

		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel _MainTableLayoutPanel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _Viewer;
		private System.Windows.Forms.ToolStrip _MapToolStrip;
		private System.Windows.Forms.ToolStripButton _SelectButton;
		private System.Windows.Forms.ToolStripButton _PanButton;
		private System.Windows.Forms.ToolStripButton _ZoomButton;
		private System.Windows.Forms.ToolStripButton _ZoomExButton;
		private System.Windows.Forms.ToolStripSeparator _toolStripSeparator;
		private System.Windows.Forms.ToolStripButton _ZoomOutButton;
		private System.Windows.Forms.ToolStripButton _ZoomToFullExtentButton;
		private System.Windows.Forms.ToolStripButton _ZoomToGPSButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton _ClearSelectionButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton _UseRouteButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton _InformationButton;
		private System.Windows.Forms.ToolStripButton _SelectEntirePR;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires the viewer's MouseDown and MouseUp to the selection handlers. Every map-mode and
		/// zoom button, plus _SelectEntirePR, uses MapToolBar_Button_Click, while Clear, Use Route
		/// and Information have their own handlers.
		/// </summary>
		private void InitializeComponent()
		{
			TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem unknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearMarkRouteBuilderForm));
			this._MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._Viewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this._MapToolStrip = new System.Windows.Forms.ToolStrip();
			this._SelectButton = new System.Windows.Forms.ToolStripButton();
			this._PanButton = new System.Windows.Forms.ToolStripButton();
			this._ZoomButton = new System.Windows.Forms.ToolStripButton();
			this._ZoomExButton = new System.Windows.Forms.ToolStripButton();
			this._toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this._ZoomOutButton = new System.Windows.Forms.ToolStripButton();
			this._ZoomToFullExtentButton = new System.Windows.Forms.ToolStripButton();
			this._ZoomToGPSButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._SelectEntirePR = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this._ClearSelectionButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._UseRouteButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this._InformationButton = new System.Windows.Forms.ToolStripButton();
			this._MainTableLayoutPanel.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this._MapToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _MainTableLayoutPanel
			// 
			this._MainTableLayoutPanel.ColumnCount = 1;
			this._MainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._MainTableLayoutPanel.Controls.Add(this._Viewer, 0, 1);
			this._MainTableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 0, 0);
			this._MainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._MainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._MainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._MainTableLayoutPanel.Name = "_MainTableLayoutPanel";
			this._MainTableLayoutPanel.RowCount = 2;
			this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._MainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._MainTableLayoutPanel.Size = new System.Drawing.Size(1000, 666);
			this._MainTableLayoutPanel.TabIndex = 0;
			// 
			// _Viewer
			// 
			this._Viewer.BackColor = System.Drawing.SystemColors.Window;
			this._Viewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._Viewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERVED.";
			unknownCoordinateSystem.DescriptionEx = null;
			unknownCoordinateSystem.ReversedCoordinates = false;
			this._Viewer.CS = unknownCoordinateSystem;
			this._Viewer.Cursor = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
			this._Viewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
			this._Viewer.Device = TatukGIS.NDK.TGIS_Device.Window;
			this._Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._Viewer.FullPaint = true;
			this._Viewer.Location = new System.Drawing.Point(3, 59);
			this._Viewer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._Viewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Default;
			this._Viewer.Name = "_Viewer";
			this._Viewer.PrinterModeForceBitmap = false;
			this._Viewer.PrinterTileSize = 2700;
			this._Viewer.PrintFooter = null;
			this._Viewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Viewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
			this._Viewer.PrintSubtitle = null;
			this._Viewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Viewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
			this._Viewer.PrintTitle = null;
			this._Viewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Viewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
			this._Viewer.RotationAngle = 0D;
			this._Viewer.ScaleAsFloat = 1D;
			this._Viewer.ScaleAsText = "1:1";
			this._Viewer.SelectionColor = System.Drawing.Color.White;
			this._Viewer.SelectionPattern = ((System.Drawing.Bitmap)(resources.GetObject("_Viewer.SelectionPattern")));
			this._Viewer.Size = new System.Drawing.Size(994, 603);
			this._Viewer.TabIndex = 2;
			this._Viewer.TemporaryScaleInternal = 0D;
			this._Viewer.View3D = false;
			this._Viewer.ViewportOffset = new System.Drawing.Point(0, 0);
			this._Viewer.Zoom = 0D;
			this._Viewer.ZoomEx = 0D;
			this._Viewer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LinearMarkViewer_MouseDown);
			this._Viewer.MouseUp += new System.Windows.Forms.MouseEventHandler(this._Viewer_MouseUp);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this._MapToolStrip);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(1000, 55);
			this.flowLayoutPanel1.TabIndex = 1;
			// 
			// _MapToolStrip
			// 
			this._MapToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this._MapToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
			this._MapToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this._SelectButton,
				this._PanButton,
				this._ZoomButton,
				this._ZoomExButton,
				this._toolStripSeparator,
				this._ZoomOutButton,
				this._ZoomToFullExtentButton,
				this._ZoomToGPSButton,
				this.toolStripSeparator1,
				this._SelectEntirePR,
				this.toolStripSeparator4,
				this._ClearSelectionButton,
				this.toolStripSeparator2,
				this._UseRouteButton,
				this.toolStripSeparator3,
				this._InformationButton});
			this._MapToolStrip.Location = new System.Drawing.Point(0, 0);
			this._MapToolStrip.Name = "_MapToolStrip";
			this._MapToolStrip.Padding = new System.Windows.Forms.Padding(1);
			this._MapToolStrip.Size = new System.Drawing.Size(695, 41);
			this._MapToolStrip.Stretch = true;
			this._MapToolStrip.TabIndex = 3;
			// 
			// _SelectButton
			// 
			this._SelectButton.Checked = true;
			this._SelectButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this._SelectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._SelectButton.Margin = new System.Windows.Forms.Padding(1);
			this._SelectButton.Name = "_SelectButton";
			this._SelectButton.Size = new System.Drawing.Size(36, 37);
			this._SelectButton.ToolTipText = "Select Features";
			this._SelectButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _PanButton
			// 
			this._PanButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._PanButton.Margin = new System.Windows.Forms.Padding(1);
			this._PanButton.Name = "_PanButton";
			this._PanButton.Size = new System.Drawing.Size(36, 37);
			this._PanButton.ToolTipText = "Pan";
			this._PanButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _ZoomButton
			// 
			this._ZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomButton.Margin = new System.Windows.Forms.Padding(1);
			this._ZoomButton.Name = "_ZoomButton";
			this._ZoomButton.Size = new System.Drawing.Size(36, 37);
			this._ZoomButton.ToolTipText = "Zoom to Target";
			this._ZoomButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _ZoomExButton
			// 
			this._ZoomExButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomExButton.Margin = new System.Windows.Forms.Padding(1);
			this._ZoomExButton.Name = "_ZoomExButton";
			this._ZoomExButton.Size = new System.Drawing.Size(36, 37);
			this._ZoomExButton.ToolTipText = "Zoom In";
			this._ZoomExButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _toolStripSeparator
			// 
			this._toolStripSeparator.Name = "_toolStripSeparator";
			this._toolStripSeparator.Size = new System.Drawing.Size(6, 39);
			this._toolStripSeparator.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
			// 
			// _ZoomOutButton
			// 
			this._ZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._ZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomOutButton.Margin = new System.Windows.Forms.Padding(1);
			this._ZoomOutButton.Name = "_ZoomOutButton";
			this._ZoomOutButton.Size = new System.Drawing.Size(36, 37);
			this._ZoomOutButton.ToolTipText = "Zoom Out";
			this._ZoomOutButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _ZoomToFullExtentButton
			// 
			this._ZoomToFullExtentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._ZoomToFullExtentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomToFullExtentButton.Margin = new System.Windows.Forms.Padding(1);
			this._ZoomToFullExtentButton.Name = "_ZoomToFullExtentButton";
			this._ZoomToFullExtentButton.Size = new System.Drawing.Size(36, 37);
			this._ZoomToFullExtentButton.ToolTipText = "Zoom to Full Extent";
			this._ZoomToFullExtentButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// _ZoomToGPSButton
			// 
			this._ZoomToGPSButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._ZoomToGPSButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomToGPSButton.Margin = new System.Windows.Forms.Padding(1);
			this._ZoomToGPSButton.Name = "_ZoomToGPSButton";
			this._ZoomToGPSButton.Size = new System.Drawing.Size(36, 37);
			this._ZoomToGPSButton.ToolTipText = "Zoom to GPS";
			this._ZoomToGPSButton.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
			this.toolStripSeparator1.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
			// 
			// _SelectEntirePR
			// 
			this._SelectEntirePR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._SelectEntirePR.DoubleClickEnabled = true;
			this._SelectEntirePR.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._SelectEntirePR.Name = "_SelectEntirePR";
			this._SelectEntirePR.Size = new System.Drawing.Size(36, 36);
			this._SelectEntirePR.Text = "toolStripButton1";
			this._SelectEntirePR.ToolTipText = "Select the entire PR";
			this._SelectEntirePR.Click += new System.EventHandler(this.MapToolBar_Button_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
			// 
			// _ClearSelectionButton
			// 
			this._ClearSelectionButton.BackColor = System.Drawing.SystemColors.Control;
			this._ClearSelectionButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ClearSelectionButton.Margin = new System.Windows.Forms.Padding(1);
			this._ClearSelectionButton.Name = "_ClearSelectionButton";
			this._ClearSelectionButton.Size = new System.Drawing.Size(121, 37);
			this._ClearSelectionButton.Text = "Clear Selection";
			this._ClearSelectionButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this._ClearSelectionButton.ToolTipText = "Clear Selection";
			this._ClearSelectionButton.Click += new System.EventHandler(this.ClearSelectionButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
			// 
			// _UseRouteButton
			// 
			this._UseRouteButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._UseRouteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._UseRouteButton.Name = "_UseRouteButton";
			this._UseRouteButton.Size = new System.Drawing.Size(160, 36);
			this._UseRouteButton.Text = "Collect Data On Route";
			this._UseRouteButton.ToolTipText = "Use Route";
			this._UseRouteButton.Click += new System.EventHandler(this.CreateRouteButton_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
			// 
			// _InformationButton
			// 
			this._InformationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._InformationButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._InformationButton.Name = "_InformationButton";
			this._InformationButton.Size = new System.Drawing.Size(36, 36);
			this._InformationButton.Text = "toolStripButton1";
			this._InformationButton.ToolTipText = "Information for Data Collection";
			this._InformationButton.Click += new System.EventHandler(this.InformationButton_Click);
			// 
			// LinearMarkRouteBuilderForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1000, 666);
			this.Controls.Add(this._MainTableLayoutPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "LinearMarkRouteBuilderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Route Selection";
			this._MainTableLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this._MapToolStrip.ResumeLayout(false);
			this._MapToolStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

	}
}
