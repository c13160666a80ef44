/*
 * Holds the map annotation currently selected in the Logistics Data Collector and raises data,
 * selection and property change events when it is replaced. It listens for the manager's shortcut
 * keys while the map annotation module is active: Ctrl+Return saves the current annotation and
 * Ctrl+A adds a new one. Adding and relocating share one flow. Both require a GPS-referenced road,
 * show the point-edit dialog, save the annotation record to the database, then write a matching
 * point shape with the record's fields into the map annotation layer and select it. The
 * constructor subscribes to the shortcut event, and Detach removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.LDC.Core
{
	/// <summary>
	/// Module Data Management Class for Map Annotations
	/// </summary>
	/// <project>Logistics Data Collector</project>
	/// <date>Jan. 16, 2015 10:41 PM</date>
	public class MapAnnotationDataManager : IModuleDataManager, INotifyPropertyChanged
	{
		#region Variables

		internal const string NO_ANNOTATION_SELECTED = "No Map Annotation Selected";
		internal const string NO_SEG_SELECTION = "No GPS specified segment selected";

		/// <summary>
		/// Starts null unless passed to the constructor. CurrentData and
		/// AdjustMapAnnotationLocation dereference it without a null check, so a selection must
		/// exist before they are used.
		/// </summary>
		private MapAnnotation _CurrentMapAnnotation = null;
		private LDCManager _LDCManager = null;

		#endregion

		#region Constructor

		public MapAnnotationDataManager(LDCManager ldcManager)
		{
			_LDCManager = ldcManager;
			// The handler stays attached to the manager until Detach is called.
			_LDCManager.ShortCutKeyPressed += OnShortCutKeyEvent;
		}

		public MapAnnotationDataManager(MapAnnotation mapAnnotation, LDCManager ldcManager)
			: this(ldcManager)
		{
			// Assigned to the field directly, so no change events fire during construction.
			_CurrentMapAnnotation = mapAnnotation;
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// File Manager for Map Annotation
		/// </summary>
		public LDCPhotoStoreManager FileManager
		{
			// Always returns null; map annotations expose no file manager here.
			get { return null; }
		}

		/// <summary>
		/// The currently selected map annotation for this data manager
		/// </summary>
		public MapAnnotation CurrentMapAnnotation
		{
			get { return _CurrentMapAnnotation; }
			set
			{
				// CheckForChanges runs against the outgoing annotation before it is replaced; its
				// body is empty.
				CheckForChanges();
				_CurrentMapAnnotation = value;
				// Events fire in this order: CurrentDataChanged, then
				// MapAnnotationSelectionChanged, then PropertyChanged.
				OnMapAnnotationSelectionChanged();
				OnPropertyChanged("CurrentMapAnnotation");
			}
		}

		/// <summary>
		/// Current Working LDCManager
		/// </summary>
		public LDCManager LDCManager
		{
			get { return this._LDCManager; }
			set
			{
				// Reassigns only when a different instance is given; the shortcut subscription
				// made in the constructor stays on the original manager.
				if (!ReferenceEquals(this._LDCManager, value))
					this._LDCManager = value;
			}
		}

		/// <summary>
		/// The module type for this data manager
		/// </summary>
		public RoadsoftModuleType ModuleType
		{
			get { return RoadsoftModuleType.MapAnnotation; }
		}

		/// <summary>
		/// Current data in this data manager
		/// </summary>
		public int CurrentData
		{
			// Throws a NullReferenceException when no annotation is selected.
			get { return _CurrentMapAnnotation.ID; }
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when the current data for this data manager changes
		/// </summary>
		public event EventHandler CurrentDataChanged;

		/// <summary>
		/// Occurs when a map annotation is selected in this data manager
		/// </summary>
		public event EventHandler MapAnnotationSelectionChanged;

		/// <summary>
		/// Fires the Map Annotation Selection Changed event
		/// </summary>
		private void OnMapAnnotationSelectionChanged()
		{
			// Each handler list is copied to a local before the null check, so a handler removed
			// concurrently cannot cause a null call.
			EventHandler eh = CurrentDataChanged;

			if (eh != null)
				eh.Invoke(this, EventArgs.Empty);

			eh = MapAnnotationSelectionChanged;

			if (eh != null)
				eh.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Save event triggered to save ModuleDataManager data
		/// </summary>
		public event EventHandler SaveEvent;

		/// <summary>
		/// Fires the Save event
		/// </summary>
		private void OnSave()
		{
			EventHandler oh = SaveEvent;

			if (oh != null)
				oh.Invoke(this, EventArgs.Empty);
		}

		#endregion Events

		/// <summary>
		/// Stops answering the manager's shortcut keys, once the window that owned this data manager has let it go.
		/// </summary>
		internal void Detach()
		{
			// Removes the handler added in the constructor from the manager currently held in the
			// field.
			_LDCManager.ShortCutKeyPressed -= OnShortCutKeyEvent;
		}

		private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
		{
			// Keys pressed while any other module is active are ignored.
			if (e.CurrentModule.Equals("MapAnnotationModuleDockParent"))
			{
				// Both shortcuts need Control held; Ctrl+Return is a no-op when nothing is
				// selected.
				if (e.Control)
				{
					switch (e.KeyCode)
					{
						case Keys.Return:
							if (CurrentMapAnnotation != null)
							{
								CurrentMapAnnotation.Save();
							}
							break;
						case Keys.A:
							AddNewMapAnnotation();
							break;
					}
				}
			}
		}

		internal void AddNewMapAnnotation()
		{
			try
			{
				// When the GPS point is not referenced to a PR of at least 1, the method returns
				// without showing a dialog or saving anything.
				if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
					return;

				// The GPS position is captured before the dialog and stored on the record; the map
				// shape comes from the dialog instead.
				double longitude = LDCManager.GPSHelper.Position.Longitude;
				double latitude = LDCManager.GPSHelper.Position.Latitude;

				MapLayerBindingList<MapLayer> layers = new MapLayerBindingList<MapLayer>();

				// copy the current scratch map layer to another layer
				layers.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());

				// Candidate segments come from snap-layer shapes that intersect the GPS shape
				// within MaxAddAssetDistance, and they are passed to the dialog.
				Dictionary<TGIS_Shape, int> selectedShapes = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");
				ReferencedPoint linearReferenceData = null;
				TGIS_Shape newShape = null;

				MapPointEdit.ShapeLayerConfiguration config = new MapPointEdit.ShapeLayerConfiguration(true, LinearReferenceOffsetOption.Unknown,
						new TGIS_ParamsMarker { Size = -30, Symbol = LDCManager.ActiveLayer.VectorParameters.Point.Symbol })
				{
					ShapePresentationReference = LinearReferenceType.WithOffset,
					Text = "Map Annotation Location"
				};

				using (MapPointEdit frmMapPoint = new MapPointEdit(LDCManager, layers, selectedShapes, RoadsoftLayerType.MapAnnotation, config))
				{
					// Cancelling the dialog leaves both the database and the map unchanged.
					if (frmMapPoint.ShowDialog() != DialogResult.OK)
						return;

					linearReferenceData = frmMapPoint.LinearReferenceData;
					// The shape is copied before the dialog is disposed at the end of the using
					// block.
					newShape = frmMapPoint.NewShape.CreateCopy();
				}

				bool success = false;
				// The database record is saved before the shape is added. If the save fails, no
				// shape is added; if the shape step fails, the saved record remains.
				MapAnnotation newAnnotation = new MapAnnotation();

				try
				{
					newAnnotation.CreatedBy = LDCManager.Settings.WorkCrew;
					newAnnotation.FWSegID = linearReferenceData.FWSegID;
					newAnnotation.Latitude = (decimal)latitude;
					newAnnotation.Longitude = (decimal)longitude;
					newAnnotation.MP = linearReferenceData.Milepoint;
					newAnnotation.Notes = "";
					newAnnotation.PRNo = linearReferenceData.PR.PRNo;
					// Looks up the road name from FWPRNames using the PR number chosen in the
					// dialog.
					newAnnotation.RoadName = GetRoadName(linearReferenceData.PR.PRNo);
					newAnnotation.Title = "";

					newAnnotation.Save();
					success = true;
				}
				catch (System.Exception ex)
				{
					throw new LDCCoreException("Error adding new Map Annotation. Map Annotation not saved.", ex);
				}

				//Add to Map Database

				if (success)
				{
					try
					{
						// The shape returned by AddShape is the one held by the layer, so the
						// fields below are written on it rather than on the dialog's copy.
						newShape = (TGIS_ShapePoint)((TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer).AddShape(newShape);

						// The ID field ties the map shape to the saved annotation record.
						newShape.SetField("ID", newAnnotation.ID);
						newShape.SetField("PRNo", newAnnotation.PRNo);
						newShape.SetField("RoadName", newAnnotation.RoadName);
						newShape.SetField("MP", newAnnotation.MP);
						newShape.SetField("CreatedBy", newAnnotation.CreatedBy);
						newShape.SetField("CreatedDate", newAnnotation.CreatedDate);
						newShape.SetField("Notes", newAnnotation.Notes);
						newShape.SetField("Title", newAnnotation.Title);

						// SaveAll writes the new shape and its fields to the layer's storage.
						LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer.SaveAll();
					}
					catch (System.Exception ex)
					{
						throw new LDCCoreException("Error adding Map Annotation shape. Map Annotation shape not saved.", ex);
					}
				}

				// Clears the existing selection, selects the new shape by its Uid, and refreshes
				// the active layer.
				if (success)
				{
					//Clear the selections
					LDCManager.ActiveLayer.ClearSelections(false);

					//Select the shape in the Map Subview
					LDCManager.ActiveLayer.SelectShape(newShape.Uid);

					LDCManager.ActiveLayer.Update();
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		internal void AdjustMapAnnotationLocation()
		{
			try
			{
				if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
					return;

				double longitude = LDCManager.GPSHelper.Position.Longitude;
				double latitude = LDCManager.GPSHelper.Position.Latitude;

				MapLayerBindingList<MapLayer> layers = new MapLayerBindingList<MapLayer>();

				// copy the current scratch map layer to another layer
				layers.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());

				Dictionary<TGIS_Shape, int> selectedShapes = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");
				ReferencedPoint linearReferenceData = null;
				TGIS_Shape newShape = null;

				MapPointEdit.ShapeLayerConfiguration config = new MapPointEdit.ShapeLayerConfiguration(true, LinearReferenceOffsetOption.Unknown,
						new TGIS_ParamsMarker { Size = -30, Symbol = LDCManager.ActiveLayer.VectorParameters.Point.Symbol })
				{
					ShapePresentationReference = LinearReferenceType.WithOffset,
					Text = "Map Annotation Location"
				};

				using (MapPointEdit frmMapPoint = new MapPointEdit(LDCManager, layers, selectedShapes, RoadsoftLayerType.MapAnnotation, config))
				{
					if (frmMapPoint.ShowDialog() != DialogResult.OK)
						return;

					linearReferenceData = frmMapPoint.LinearReferenceData;
					newShape = frmMapPoint.NewShape.CreateCopy();
				}

				bool success = false;

				try
				{
					// Only location fields are overwritten; ID, CreatedBy, CreatedDate, Notes and
					// Title keep their saved values.
					_CurrentMapAnnotation.FWSegID = linearReferenceData.FWSegID;
					_CurrentMapAnnotation.Latitude = (decimal)latitude;
					_CurrentMapAnnotation.Longitude = (decimal)longitude;
					_CurrentMapAnnotation.MP = linearReferenceData.Milepoint;
					_CurrentMapAnnotation.PRNo = linearReferenceData.PR.PRNo;
					_CurrentMapAnnotation.RoadName = GetRoadName(linearReferenceData.PR.PRNo);

					_CurrentMapAnnotation.Save();
					success = true;
				}
				catch (System.Exception ex)
				{
					throw new LDCCoreException("Error adjusting Map Annotation. Map Annotation adjust not saved.", ex);
				}

				//Add to Map Database

				if (success)
				{
					try
					{
						((TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer).Delete(_CurrentMapAnnotation.UID);
						// The old shape has just been deleted by the annotation's UID, so the
						// layer keeps one shape for this annotation rather than gaining a second.
						newShape = (TGIS_ShapePoint)((TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer).AddShape(newShape);

						// All fields are rewritten from the current annotation, including those
						// the adjustment left unchanged.
						newShape.SetField("ID", _CurrentMapAnnotation.ID);
						newShape.SetField("PRNo", _CurrentMapAnnotation.PRNo);
						newShape.SetField("RoadName", _CurrentMapAnnotation.RoadName);
						newShape.SetField("MP", _CurrentMapAnnotation.MP);
						newShape.SetField("CreatedBy", _CurrentMapAnnotation.CreatedBy);
						newShape.SetField("CreatedDate", _CurrentMapAnnotation.CreatedDate);
						newShape.SetField("Notes", _CurrentMapAnnotation.Notes);
						newShape.SetField("Title", _CurrentMapAnnotation.Title);

						LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer.SaveAll();
					}
					catch (System.Exception ex)
					{
						success = false;
						throw new LDCCoreException("Error adjusting Map Annotation shape. Map Annotation shape adjust not saved.", ex);
					}
				}

				if (success)
				{
					//Clear the selections
					LDCManager.ActiveLayer.ClearSelections(false);

					//Select the shape in the Map Subview
					LDCManager.ActiveLayer.SelectShape(newShape.Uid);

					LDCManager.ActiveLayer.Update();
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		private void CheckForChanges()
		{
		}

		private string GetRoadName(int prno)
		{
			// PRNo is passed as the @PRNo parameter rather than concatenated into the SQL text.
			var sql = "SELECT Name FROM FWPRNames WHERE PRNo=@PRNo ";
			// Uses the first returned row's Name; with no matching row, Rows[0] throws.
			return Inline.GetDataTable(this.LDCManager.ConnectionInfo, sql, "@PRNo", prno).Rows[0]["Name"].ToSafeString();
		}

		public bool HasSelection()
		{
			// True whenever an annotation is set, whether or not it has been saved.
			return _CurrentMapAnnotation != null;
		}


		#region IModuleDataManager Members

		/// <summary>
		/// Intentionally empty for map annotations.
		/// </summary>
		void IModuleDataManager.UpdateFeature()
		{
		}

		#endregion

		#region INotifyPropertyChanged Members

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copies the delegate before the null check so a concurrent unsubscribe cannot leave a
			// null invocation.
			PropertyChangedEventHandler h = PropertyChanged;
			if (h != null)
				h(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
