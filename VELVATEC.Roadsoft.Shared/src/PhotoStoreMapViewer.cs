/*
 * A WinForms control that shows a set of photo-store files over a TatukGIS map. Files with a
 * location become point shapes in a scratch layer, and files without one are listed in a side list
 * box. SetLayers swaps in clones of the background layers, and SetPhotos then rebuilds the point
 * layer using the first background layer's coordinate system, so layers must be set before photos.
 * Selections made on the map or in the list box are turned back into PhotoStoreFile lists and
 * raised as SelectionChanged, while SelectPhotos works the other way under the
 * SelectionChangedShusher key. Visible-extent changes are debounced and reported through
 * PhotosInViewChanged.
 */
using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.WinForms.Rubberband;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.Shared.FileStore;
using VELVATEC.Roadsoft.Shared.Properties;
using VELVATEC.Tatuk;
using VELVATEC.Tatuk.Controls;

namespace VELVATEC.Roadsoft.Shared
{
	/// <summary>
	/// Makes SelectionChanged the event the designer wires up when the control is double-clicked.
	/// </summary>
	[DefaultEvent("SelectionChanged")]
	public class PhotoStoreMapViewer : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Names of the two string fields added to the point layer. The Guid field is the only link
		/// from a shape back to its PhotoStoreFile, through _PhotoShapeUIDsPSFiles.
		/// </summary>
		private const string ORIGINALFILENAME = "OriginalFilename";
		private const string GUID = "Guid";

		/// <summary>
		/// Property-grid category shared by all of this control's events.
		/// </summary>
		private const string CAT = "PhotoStore Map Viewer";

		#region Fields

		/// <summary>
		/// Source of album photos for the SetPhotos overloads that take an album ID or a
		/// PhotoStoreAlbumInfo. Both throw PhotoStoreException while it is null.
		/// </summary>
		private PhotoStoreManager _PSManager;
		/// <summary>
		/// Holds clones of the layers passed to SetLayers. SetPhotos projects photo locations with
		/// the coordinate system of its first layer.
		/// </summary>
		private MapLayersManager<MapLayer> _MapLayers;
		/// <summary>
		/// Point layer for the geotagged photos. It is replaced on every SetPhotos call, and the
		/// PhotoPointLayer setter does all hooking and unhooking.
		/// </summary>
		private ScratchMapLayer _PhotoPointLayer;

		/// <summary>
		/// Files whose Location equals Coordinate2D.Empty. This list is the list box's data source,
		/// so its indexes are the list box's indexes.
		/// </summary>
		private BindingList<PhotoStoreFile> _UnGeoTaggedFiles;

		/// <summary>
		/// Files that got a map shape. SelectPhotos looks a file up on the map only when it is in
		/// this list.
		/// </summary>
		private BindingList<PhotoStoreFile> _GeoTaggedFiles;
		/// <summary>
		/// Keyed by photo Guid and filled by SetPhotos. A Guid repeated among the input files makes
		/// Dictionary.Add throw, and a shape Guid missing here makes the lookups in the selection
		/// and extent handlers throw KeyNotFoundException.
		/// </summary>
		private Dictionary<Guid, UidPSFile> _PhotoShapeUIDsPSFiles;

		/// <summary>
		/// Last list given to PhotosInView. Changes are detected by reference, not by content.
		/// </summary>
		private IEnumerable<PhotoStoreFile> _PhotoPointsInViewList;

		/// <summary>
		/// Created lazily by the ViewerRubberband getter.
		/// </summary>
		private RectangleRubberband _ViewerRubberband;

		private IContainer components;
		private TableLayoutPanel _ViewerTableLayoutPanel;
		private GisToolstrip _GisToolstrip;
		private TGIS_ViewerWnd _Viewer;
		private TableLayoutPanel _UnGeoTaggedTableLayoutPanel;
		private Label label1;
		private ListBox _UnGeoTaggedListBox;
		private ToolStripButton _ZoomToPhotoExtentToolStripButton;

		#endregion Fields

		#region Events

		/// <summary>
		/// Raised when layers are added to the map-viewer.
		/// </summary>
		[Description("Raised when layers are added to the map-viewer.")]
		[Category(CAT)]
		public event MapLayersEventHandler LayersAdded;

		/// <summary>
		/// Raised when the layers on the map-viewer are cleared.
		/// </summary>
		[Description("Raised when the layers on the map-viewer are cleared.")]
		[Category(CAT)]
		public event EventHandler LayersCleared;

		/// <summary>
		/// Raised when the photos on the map are cleared.
		/// </summary>
		[Description("Raised when the photos on the map are cleared.")]
		[Category(CAT)]
		public event EventHandler PhotosCleared;

		/// <summary>
		/// Raised when new photos are added.
		/// </summary>
		[Description("Raised when new photos are added.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler PhotosAdded;

		/// <summary>
		/// Raised when the user changes the selection on the viewer.
		/// </summary>
		[Description("Raised when the user changes the selection on the viewer.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler SelectionChanged;

		/// <summary>
		/// Raised when the maps visible extent has changed, and the visible PhotoStoreFile points has changed.
		/// </summary>
		[Description("Raised when the maps visible extent has changed, and the visible PhotoStoreFile points has changed.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler PhotosInViewChanged;

		/// <summary>
		/// Copies the delegate to a local first, so the null check and the call see the same
		/// handler list.
		/// </summary>
		private void OnLayersAdded(IEnumerable<MapLayer> layers)
		{
			MapLayersEventHandler handlers = LayersAdded;
			if (handlers != null)
			{
				MapLayersEventArgs args = new MapLayersEventArgs(layers);
				handlers(this, args);
			}
		}

		private void OnLayersCleared()
		{
			EventHandler handlers = LayersCleared;
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}

		private void OnPhotosCleared()
		{
			EventHandler handlers = PhotosCleared;
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared raiser for the three PhotoStoreFilesEventHandler events. The caller passes the
		/// event itself, and a null value means there are no subscribers.
		/// </summary>
		private void OnPhotoStoreMapViewerEvent(PhotoStoreFilesEventHandler handlers, IEnumerable<IPhotoStoreFile> files)
		{
			if (handlers != null)
			{
				PhotoStoreFilesEventArgs args = new PhotoStoreFilesEventArgs(files);
				handlers(this, args);
			}
		}

		/// <summary>
		/// Key object checked by OnSelectionChanged and _PhotoPointLayer_SelectionChanged. The
		/// using blocks that create a HushHelper with it wrap selection changes made by code rather
		/// than by the user.
		/// </summary>
		private object SelectionChangedShusher = new object();

		/// <summary>
		/// Returns without raising while the key is hushed.
		/// </summary>
		private void OnSelectionChanged(IEnumerable<PhotoStoreFile> files)
		{
			if (HushHelper.IsKeyHushed(SelectionChangedShusher))
				return;

			OnPhotoStoreMapViewerEvent(SelectionChanged, files);
		}

		#endregion Events

		#region Constructors

		/// <summary>
		/// Instantiates a new instance of PhotoStoreMapViewer.
		/// </summary>
		public PhotoStoreMapViewer()
		{
			// Must run first, because every following line uses controls that InitializeComponent
			// creates.
			InitializeComponent();

			//weird that I can't do this in the designer
			_ZoomToPhotoExtentToolStripButton.Image = Resources.image;

			// Lets the toolstrip buttons act on this control's map.
			_GisToolstrip.Viewer = this._Viewer;

			_MapLayers = new MapLayersManager<MapLayer>();
			_MapLayers.OrderLayersByType = false;
			_MapLayers.ToggleSelectionsOnActiveLayerChanged = true;

			_UnGeoTaggedFiles = new BindingList<PhotoStoreFile>();
			// Binding makes list box index i refer to _UnGeoTaggedFiles[i], which the click
			// handler and SelectPhotos rely on.
			_UnGeoTaggedListBox.DataSource = _UnGeoTaggedFiles;

			_GeoTaggedFiles = new BindingList<PhotoStoreFile>();
			_PhotoShapeUIDsPSFiles = new Dictionary<Guid, UidPSFile>();
		}

		#endregion Constructors

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		private BindingList<PhotoStoreFile> GeoTaggedFiles
		{
			get { return _GeoTaggedFiles; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public MapLayersManager<MapLayer> MapLayersManager
		{
			get { return _MapLayers; }
			// Disposes the previous manager before replacing it. In the code shown, only Dispose
			// assigns this property, setting it to null.
			private set
			{
				if (_MapLayers != value)
				{
					if (_MapLayers != null)
					{
						_MapLayers.Dispose();
					}

					_MapLayers = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		private BindingList<PhotoStoreFile> UnGeoTaggedFiles
		{
			get { return _UnGeoTaggedFiles; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private ScratchMapLayer PhotoPointLayer
		{
			get { return _PhotoPointLayer; }
			// Assigning a layer is itself a reset. The old layer is unhooked, removed from the map
			// and disposed, and PhotosCleared is raised. The new layer is added to the viewer,
			// given its two fields and point style, and hooked for selection changes.
			set
			{
				if (_PhotoPointLayer != value)
				{
					if (_PhotoPointLayer != null)
					{
						_PhotoPointLayer.SelectionChanged -= _PhotoPointLayer_SelectionChanged;
						_PhotoPointLayer.RemoveLayerFromMap();
						_PhotoPointLayer.Dispose();

						OnPhotosCleared();
					}

					_PhotoPointLayer = value;

					if (_PhotoPointLayer != null)
					{
						_PhotoPointLayer.AddLayerToViewer(_Viewer);
						// Cast to the TatukGIS vector layer type, so that AddField can be called
						// on it.
						TGIS_LayerVector layer = (TGIS_LayerVector)_PhotoPointLayer;
						layer.AddField(ORIGINALFILENAME, TGIS_FieldType.String, 50, 0);
						layer.AddField(GUID, TGIS_FieldType.String, 255, 0);
						layer.SaveAll();
						_PhotoPointLayer.VectorParameters.Point.Style = PointStyle.Image;
						_PhotoPointLayer.VectorParameters.Point.Size = -8;
						_PhotoPointLayer.VectorParameters.Point.Color = Color.DeepSkyBlue;
						_PhotoPointLayer.VectorParameters.Point.OutlineWidth = -1;
						_PhotoPointLayer.VectorParameters.Point.OutlineColor = Color.Wheat;
						_PhotoPointLayer.SelectionChanged += _PhotoPointLayer_SelectionChanged;
						// Makes the selection info table carry every selected record, because
						// _PhotoPointLayer_SelectionChanged maps each row of it back to a file.
						_PhotoPointLayer.SelectionInfoLimit = MapLayer.ALL_SELECTION_INFO_RECORDS;
						DataTable dt = _PhotoPointLayer.SelectionInfoDataTable;
					}
				}
			}
		}

		public IEnumerable<PhotoStoreFile> PhotosInView
		{
					get { return _PhotoPointsInViewList; }
			// Each run of the extent handler builds a new list, so the reference check passes and
			// PhotosInViewChanged fires every time, even when the contents are the same.
			private set
			{
				if (_PhotoPointsInViewList != value)
				{
					_PhotoPointsInViewList = value;

					//raise the event
					OnPhotoStoreMapViewerEvent(PhotosInViewChanged, _PhotoPointsInViewList);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PhotoStoreManager"/> associated with this PhotoStoreMapViewer.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PhotoStoreManager PSManager
		{
			get { return _PSManager; }
			set
			{
				if (_PSManager != value)
				{
					_PSManager = value;
				}
			}
		}

		/// <summary>
		/// Gets the map-viewer -- read-only.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public TGIS_Viewer Viewer
		{
			get { return _Viewer; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private RectangleRubberband ViewerRubberband
		{
			// Assigns through the setter rather than the field, so the Finished handler gets
			// attached. The rubberband reacts to the left mouse button.
			get {
				if (_ViewerRubberband == null)
					ViewerRubberband = new RectangleRubberband(this._Viewer, MouseButtons.Left);

				return _ViewerRubberband;
			}
			set {
				if (_ViewerRubberband != value)
				{
					if (_ViewerRubberband != null)
					{
						_ViewerRubberband.Finished -= _ViewerRubberband_Finished;
						_ViewerRubberband.Dispose();
					}

					_ViewerRubberband = value;

					if (_ViewerRubberband != null)
					{
						_ViewerRubberband.Finished += _ViewerRubberband_Finished;
					}
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Pairs a point shape's Uid with the file it was created from.
		/// </summary>
		private class UidPSFile
		{
			public UidPSFile(int uid, PhotoStoreFile psFile)
			{
				this.UID = uid;
				this.PSFile = psFile;
			}

			public int UID { get; private set; }
			public PhotoStoreFile PSFile { get; private set; }
		}

		/// <summary>
		/// Leaves the toolstrip in Pan mode. Selecting PointSelectButton first goes through the
		/// ButtonToggled path, where the rubberband is created on first access.
		/// </summary>
		private void PhotoStoreMapViewer_Load(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;
			_GisToolstrip.CurrentButton = GisToolstripButtons.PointSelectButton;
			_GisToolstrip.CurrentButton = GisToolstripButtons.PanButton;
		}

		private void _GisToolstrip_ButtonToggled(ToolStripButton button, GisToolstripButtons buttonType)
		{
			if (this.DesignMode)
				return;

			// The rubberband selects only while point-select mode is active, and it is disabled in
			// every other mode.
			this.ViewerRubberband.Enabled = (buttonType == GisToolstripButtons.PointSelectButton);
		}

		/// <summary>
		/// Translates the map layer's current selection into files. It reads the Guid field of each
		/// selection-info row and looks the file up in _PhotoShapeUIDsPSFiles. The list box
		/// selection is then cleared, so only the map selection is reported.
		/// </summary>
		private void _PhotoPointLayer_SelectionChanged(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;

			if (HushHelper.IsKeyHushed(SelectionChangedShusher))
				return;

			List<PhotoStoreFile> selected = (from rw in this._PhotoPointLayer.SelectionInfoDataTable.AsEnumerable()
											let guid = Guid.Parse((string)rw[GUID])
											select _PhotoShapeUIDsPSFiles[guid].PSFile).ToList();

			_UnGeoTaggedListBox.SelectedIndex = -1;
			
			OnSelectionChanged(selected);
		}

		private void _UnGeoTaggedListBox_Click(object sender, EventArgs e)
		{
			// Key under which DelayedEventHandler tracks this list box's pending call.
			const string UNGEOTAGGEDLISTBOXGUID = "Clicken";

			//needed for repeated firing events
			if (DelayedEventHandler.DelayedEvent(this._UnGeoTaggedListBox, UNGEOTAGGEDLISTBOXGUID))
				return;

			// The block is given the current SynchronizationContext. When it runs, it reads
			// whatever the list box selection is at that moment.
			DelayedEventHandler.DelayedEvent(this._UnGeoTaggedListBox, UNGEOTAGGEDLISTBOXGUID, SynchronizationContext.Current, 751, delegate() {
				//get the selection into a list
				List<PhotoStoreFile> psFiles = new List<PhotoStoreFile>(_UnGeoTaggedListBox.SelectedIndices.Count);
				// Valid because the list box is bound to _UnGeoTaggedFiles: for example, selected
				// indices 0 and 2 give _UnGeoTaggedFiles[0] and [2].
				foreach (Int32 i in _UnGeoTaggedListBox.SelectedIndices)
				{
					psFiles.Add(_UnGeoTaggedFiles[i]);
				}

				//clear any selections
				using (new HushHelper(SelectionChangedShusher))
				{
					// Hushed so the map's SelectionChanged handler does not run. That handler
					// would set the list box's SelectedIndex to -1, wiping the selection just
					// read, and raise an empty selection.
					this.PhotoPointLayer.ClearSelections();
				}

				//have the PSMV fire the SelectionChanged event
				OnSelectionChanged(psFiles);
			});
		}

		private void _ViewerRubberband_Finished(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;

			if (PhotoPointLayer == null)
				return;

			// Converts the dragged screen rectangle to map coordinates. A plain click produces an
			// empty extent, which is buffered so it can still hit a nearby point.
			Extent bounds = Extent.Create(_Viewer.ScreenToMapRect(this.ViewerRubberband.LastRectangle));

			//if the bounds are empty, buffer it
			if (bounds.IsEmpty())
				bounds.Buffer(_Viewer, 6);

			// Uses whatever rectangle the rubberband last finished.
			PhotoPointLayer.SelectShapes(bounds, true);
		}

		private void _Viewer_VisibleExtentChange(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;

			//needed for repeated firing events
			const string VEC = "PSMV_VEC";

			// A true result ends this call, so a burst of extent changes ends up in one scheduled
			// run of the block below.
			if (DelayedEventHandler.DelayedEvent(this._Viewer, VEC))
				return;

			//have to make this a delayed event to allow the ZoomToExtentToolStripButton_Click event to fire
			DelayedEventHandler.DelayedEvent(this._Viewer, VEC, SynchronizationContext.Current, 500, delegate() {
				//get the extent
				if (PhotoPointLayer == null)
					return;

				// Loops over only the shapes inside the current visible extent and maps each one's
				// Guid field back to its file.
				TGIS_LayerVector layer = (TGIS_LayerVector)PhotoPointLayer;
				List<Guid> guids = new List<Guid>();
				foreach (TGIS_Shape shape in layer.Loop(_Viewer.VisibleExtent))
				{
					object o = shape.GetField(GUID);
					Guid g = Guid.Parse(o.ToSafeString());
					guids.Add(g);
				}

				List<PhotoStoreFile> files = guids.Select(g => _PhotoShapeUIDsPSFiles[g].PSFile).ToList();

				// Un-geotagged files have no position, so they always count as in view. For
				// example, 3 points in view plus 2 listed files give 5 entries, with the geotagged
				// ones first.
				files.AddRange(_UnGeoTaggedFiles);

				PhotosInView = files;
			}, true);// end of delayed event...
		}

		/// <summary>
		/// Clears the layers from the map and the <see cref="PhotoStoreFile"/> objects from the list.
		/// </summary>
		public void ClearLayers()
		{
			// Runs the full SetLayers path with an empty array: every layer is removed, and
			// LayersAdded is raised with no layers before LayersCleared.
			this.SetLayers(new MapLayer[0]);
			OnLayersCleared();
		}

		/// <summary>
		/// Clears all <see cref="PhotoStoreFile"/> objects from the map-viewer.
		/// </summary>
		public void ClearPhotos()
		{
			// The empty SetPhotos call replaces the point layer and raises PhotosAdded with no
			// files. When a previous layer existed, PhotosCleared fires from the setter and then
			// again here.
			this.SetPhotos(new PhotoStoreFile[0]);
			OnPhotosCleared();
		}

		/// <summary>
		/// Selects the PSFiles on the map and in the list.
		/// </summary>
		/// <param name="psFiles"></param>
		public void SelectPhotos(IEnumerable<IPhotoStoreFile> psFiles)
		{
			if (psFiles == null)
				throw new ArgumentNullException("files", "Parameter 'files' can not be null.");

			using (new HushHelper(this.SelectionChangedShusher))
			{
				// Only capacity hints. Count() walks the sequence, so a lazy sequence is
				// enumerated three times in this method.
				List<Int32> scratchPhotoLayerUIDs = new List<int>(psFiles.Count() / 2);
				List<Int32> photoListBoxIndexes = new List<Int32>((psFiles.Count() / 2));

				TGIS_LayerVector layer = (TGIS_LayerVector)PhotoPointLayer;

				// Each item is cast to PhotoStoreFile, so other IPhotoStoreFile types throw
				// InvalidCastException. Files found in neither list are skipped.
				foreach (PhotoStoreFile psFile in psFiles)
				{
					//_UnGeoTaggedFiles all exist in the listbox
					if (_UnGeoTaggedFiles.Contains(psFile))
					{
						int index = _UnGeoTaggedFiles.IndexOf(psFile);
						photoListBoxIndexes.Add(index);
					}
					else if (_GeoTaggedFiles.Contains(psFile))
					{
						//get the shape in the map
						string sql = "Guid='" + psFile.GUID.ToString() + "'";
						// Searches the layer's whole extent with a filter on the Guid field. A
						// geotagged file without a shape is treated as an error.
						TGIS_Shape shape = layer.FindFirst(layer.Extent, sql);
						if (shape == null)
						{
							throw new PhotoStoreException("PSFile " + psFile.GUID.ToString() + " was expected on the map, but could not be found.");
						}
						scratchPhotoLayerUIDs.Add(shape.Uid);
					}
				}

				//clear any selected photos
				_UnGeoTaggedListBox.ClearSelected();
				this.PhotoPointLayer.ClearSelections();

				//select any in scratch
				if (scratchPhotoLayerUIDs.Count > 0)
				{
					// Matching shapes are selected and then flashed.
					this.PhotoPointLayer.SelectShapes(scratchPhotoLayerUIDs, true);
					this.PhotoPointLayer.FlashShapes(scratchPhotoLayerUIDs, 1, 100);
				}

				//select any in the list
				if (photoListBoxIndexes.Count > 0)
				{
					photoListBoxIndexes.ForEach(delegate(Int32 i) { _UnGeoTaggedListBox.SelectedIndices.Add(i); });
				}
			}
		}

		/// <summary>
		/// Resets the layers displayed in the map-viewer.
		/// </summary>
		/// <param name="mapLayers">The MapLayers displayed in the viewer.</param>
		public void SetLayers(IEnumerable<MapLayer> mapLayers)
		{
			this.SetLayers(mapLayers, null);
		}

		/// <summary>
		/// Resets the layers displayed in the map-viewer, and sets the map-viewers Extent to the specified value.
		/// </summary>
		/// <param name="mapLayers">The MapLayers displayed in the viewer.</param>
		/// <param name="visibleExtent">The extent to zoom into.</param>
		public void SetLayers(IEnumerable<MapLayer> mapLayers, Extent visibleExtent)
		{
			if (mapLayers == null)
				throw new ArgumentNullException("mapLayers", "Parameter 'mapLayers' can not be null.");

			// The viewer is locked during the swap and unlocked and updated in finally, even if
			// cloning or adding a layer throws. The photo point layer is not part of _MapLayers,
			// so it stays on the map.
			try
			{
				_Viewer.Lock();
				_Viewer.FullExtent();

				foreach (MapLayer ml in _MapLayers.MapLayers)
					ml.RemoveLayerFromMap();

				_MapLayers.MapLayers.Clear();

				foreach (MapLayer ml in mapLayers)
				{
					// Clones are stored, so the caller's layers are never attached to this viewer.
					// LayersAdded still receives the caller's originals.
					MapLayer c = (MapLayer)ml.Clone();
					_MapLayers.MapLayers.Add(c);
				}

				_MapLayers.AddLayersToViewer(_Viewer);
				// With a null extent, the only zoom applied is the FullExtent call made before the
				// swap.
				if (visibleExtent != null)
					_Viewer.VisibleExtent = (TGIS_Extent)visibleExtent;
			}
			finally
			{
				_Viewer.Unlock();
				_Viewer.Update();
			}

			OnLayersAdded(mapLayers);
		}

		/// <summary>
		/// Sets the <see cref="PhotoStoreFile"/>'s specified with the Album ID on the MapLayers.
		/// </summary>
		/// <param name="albumID">The Album ID.</param>
		public void SetPhotos(Int32 albumID)
		{
			if (_PSManager == null)
				throw new PhotoStoreException("No PSManager specified");

			// The album ID is passed to the manager unchecked; the work is done by the IEnumerable
			// overload.
			IEnumerable<IPhotoStoreFile> psFiles = _PSManager.GetPhotos(albumID);
			this.SetPhotos(psFiles);
		}

		/// <summary>
		/// Sets the <see cref="PhotoStoreFile"/>'s specified with the Album ID on the MapLayers.
		/// </summary>
		/// <param name="albumInfo">The album Info.</param>
		public void SetPhotos(PhotoStoreAlbumInfo albumInfo)
		{
			if (albumInfo == null)
				throw new ArgumentNullException("albumInfo", "Parameter 'albumInfo' can not be null.");

			if (_PSManager == null)
				throw new PhotoStoreException("No PSManager specified");

			IEnumerable<IPhotoStoreFile> psFiles = _PSManager.GetPhotos(albumInfo.ID);
			this.SetPhotos(psFiles);
		}

		/// <summary>
		/// Sets the <see cref="PhotoStoreFile"/>'s specified with the Album ID on the MapLayers.
		/// </summary>
		/// <param name="album">The <see cref="PhotoStoreAlbum"/>.</param>
		public void SetPhotos(PhotoStoreAlbum album)
		{
			if (album == null)
				throw new ArgumentNullException("album", "Parameter 'album' can not be null.");

			// Goes straight to the IEnumerable overload, so the PSManager is not needed here.
			SetPhotos(album.Photos);
		}

		/// <summary>
		/// Sets the <see cref="PhotoStoreFile"/>'s displayed.
		/// </summary>
		/// <param name="psFiles"></param>
		public void SetPhotos(IEnumerable<IPhotoStoreFile> psFiles)
		{
			if (psFiles == null)
				throw new ArgumentNullException("psFiles", "Parameter 'psFiles' can not be null.");

			// The panel stays hidden while the lists are rebuilt, and is shown at the end only if
			// any file lacks a location.
			_UnGeoTaggedTableLayoutPanel.Visible = false;

			UnGeoTaggedFiles.Clear();
			GeoTaggedFiles.Clear();

			_PhotoShapeUIDsPSFiles.Clear();

			//recreate the layer...
			PhotoPointLayer = new ScratchMapLayer();

			TGIS_LayerVector layer = (TGIS_LayerVector)PhotoPointLayer;

			// First() throws InvalidOperationException when no background layer is set, so
			// SetLayers must have been called with at least one layer before any SetPhotos
			// overload, ClearPhotos included.
			VELVATEC.Tatuk.ProjectionHelper ps = new ProjectionHelper(MapLayersManager.MapLayers.First().TGISLayer.CS);

			try
			{
				layer.Lock();

				// List-change notifications are paused during the bulk add. ResetBindings in the
				// finally block refreshes the list box once.
				UnGeoTaggedFiles.RaiseListChangedEvents = false;

				foreach (PhotoStoreFile o in psFiles)
				{
					if (o.Location == Coordinate2D.Empty)
					{
						UnGeoTaggedFiles.Add(o);
					}
					else
					{
						GeoTaggedFiles.Add(o);


						Double x = o.Location.X;
						Double y = o.Location.Y;

						// Converts the stored location in place into the map's coordinate system
						// before the point is created.
						ps.Project(ref x, ref y);

						// Creates one single-part point per file, writes both fields, and records
						// the Guid-to-shape link that the selection and extent code depend on.
						TGIS_Shape shape = layer.CreateShape((TGIS_ShapeType)TGIS_ShapeType.Point);
						shape.AddPart();
						shape.AddPoint(TGIS_Utils.GisPoint(x, y));
						shape.SetField(ORIGINALFILENAME, o.OriginalFilename);
						shape.SetField(GUID, o.GUID.ToString());
						_PhotoShapeUIDsPSFiles.Add(o.GUID, new UidPSFile(shape.Uid, o));
					}
				}

				_UnGeoTaggedTableLayoutPanel.Visible = UnGeoTaggedFiles.Count > 0;
			}
			finally
			{
				layer.Unlock();
				// Hushed so that rebinding the list box and clearing its selection raise no
				// SelectionChanged.
				using (new HushHelper(SelectionChangedShusher))
				{
					UnGeoTaggedFiles.RaiseListChangedEvents = true;
					UnGeoTaggedFiles.ResetBindings();
					_UnGeoTaggedListBox.SelectedIndex = -1;
				}
			}

			//zoom to the photo extent
			PhotoPointLayer.TGISLayer.RecalcExtent();
			_Viewer.VisibleExtent = PhotoPointLayer.TGISLayer.Extent;

			//raise the event...
			OnPhotoStoreMapViewerEvent(PhotosAdded, psFiles);
		}

		#endregion Methods

		/// <summary>
		/// Applies NonSerialized to the event's backing field.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handlers = PropertyChanged;
			if (handlers != null)
				handlers(this, new PropertyChangedEventArgs(propertyName));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				// Each teardown step has its own try/catch that writes to Trace, so one failure
				// does not stop the rest. Clearing the photo layer here also raises PhotosCleared.
				try { ViewerRubberband = null; } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to set the ViewerRubberband to null: " + ex.ToHumanReadableString(), typeof(PhotoStoreMapViewer).Name); }
				try { PhotoPointLayer = null; } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to set the PhotoLayer to null: " + ex.ToHumanReadableString(), typeof(PhotoStoreMapViewer).Name); }
				try { MapLayersManager = null; } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to dispose of the MapLayersManager: " + ex.ToHumanReadableString(), typeof(PhotoStoreMapViewer).Name); }
			}

			base.Dispose(disposing);
		}
		
		private void _ZoomToPhotoExtentToolStripButton_Click(object sender, EventArgs e)
		{
			if (_PhotoPointLayer == null)
				return;
			// The layer extent is converted through Extent and back to TGIS_Extent before the
			// viewer is zoomed to it and repainted.
			Extent extent = (Extent)_PhotoPointLayer.TGISLayer.Extent;
			_Viewer.VisibleExtent = (TGIS_Extent)extent;
			_Viewer.Update();
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout: the toolstrip sits above the map in column 0, and the un-geotagged
		/// panel spans both rows of column 1, starting hidden. The list box allows multi-extended
		/// selection, and the three handlers used above are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem unknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoStoreMapViewer));
			this._ViewerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._GisToolstrip = new VELVATEC.Tatuk.Controls.GisToolstrip();
			this._Viewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
			this._UnGeoTaggedTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this._UnGeoTaggedListBox = new System.Windows.Forms.ListBox();
			this._ZoomToPhotoExtentToolStripButton = new System.Windows.Forms.ToolStripButton();
			this._ViewerTableLayoutPanel.SuspendLayout();
			this._GisToolstrip.SuspendLayout();
			this._UnGeoTaggedTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _ViewerTableLayoutPanel
			// 
			this._ViewerTableLayoutPanel.ColumnCount = 2;
			this._ViewerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._ViewerTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._ViewerTableLayoutPanel.Controls.Add(this._GisToolstrip, 0, 0);
			this._ViewerTableLayoutPanel.Controls.Add(this._Viewer, 0, 1);
			this._ViewerTableLayoutPanel.Controls.Add(this._UnGeoTaggedTableLayoutPanel, 1, 0);
			this._ViewerTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ViewerTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._ViewerTableLayoutPanel.Name = "_ViewerTableLayoutPanel";
			this._ViewerTableLayoutPanel.RowCount = 2;
			this._ViewerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ViewerTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._ViewerTableLayoutPanel.Size = new System.Drawing.Size(440, 549);
			this._ViewerTableLayoutPanel.TabIndex = 0;
			// 
			// _GisToolstrip
			// 
			this._GisToolstrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._GisToolstrip.CurrentButton = VELVATEC.Tatuk.Controls.GisToolstripButtons.None;
			this._GisToolstrip.Dock = System.Windows.Forms.DockStyle.None;
			this._GisToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._ZoomToPhotoExtentToolStripButton});
			this._GisToolstrip.Location = new System.Drawing.Point(0, 0);
			this._GisToolstrip.Name = "_GisToolstrip";
			this._GisToolstrip.Size = new System.Drawing.Size(267, 25);
			this._GisToolstrip.TabIndex = 1;
			this._GisToolstrip.Text = "gisToolstrip1";
			this._GisToolstrip.Viewer = null;
			this._GisToolstrip.ButtonToggled += new VELVATEC.Tatuk.Controls.GisToolstripButtonToggleEventHandler(this._GisToolstrip_ButtonToggled);
			// 
			// _Viewer
			// 
			this._Viewer.BackColor = System.Drawing.SystemColors.Window;
			this._Viewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._Viewer.Copyright = "TatukGIS Developer Kernel. $Rev: 9994 $ $Copyright (c)1997-2000 TATUK, (c)2000-2009 TatukGIS. ALL RIGHTS RESERVED. $";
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
			this._Viewer.Device = TatukGIS.NDK.TGIS_Device.Gdi;
			this._Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._Viewer.FullPaint = true;
			this._Viewer.Location = new System.Drawing.Point(3, 28);
			this._Viewer.Mode = TatukGIS.NDK.TGIS_ViewerMode.Select;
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
			this._Viewer.SelectionPattern = null;
			this._Viewer.Size = new System.Drawing.Size(261, 518);
			this._Viewer.TabIndex = 0;
			this._Viewer.TemporaryScaleInternal = 0D;
			this._Viewer.View3D = false;
			this._Viewer.ViewportOffset = new System.Drawing.Point(0, 0);
			this._Viewer.ZoomEx = 15.047123889803848D;
			this._Viewer.VisibleExtentChange += new System.EventHandler(this._Viewer_VisibleExtentChange);
			// 
			// _UnGeoTaggedTableLayoutPanel
			// 
			this._UnGeoTaggedTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this._UnGeoTaggedTableLayoutPanel.AutoSize = true;
			this._UnGeoTaggedTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._UnGeoTaggedTableLayoutPanel.ColumnCount = 1;
			this._UnGeoTaggedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._UnGeoTaggedTableLayoutPanel.Controls.Add(this.label1, 0, 0);
			this._UnGeoTaggedTableLayoutPanel.Controls.Add(this._UnGeoTaggedListBox, 0, 1);
			this._UnGeoTaggedTableLayoutPanel.Location = new System.Drawing.Point(270, 3);
			this._UnGeoTaggedTableLayoutPanel.Name = "_UnGeoTaggedTableLayoutPanel";
			this._UnGeoTaggedTableLayoutPanel.RowCount = 2;
			this._ViewerTableLayoutPanel.SetRowSpan(this._UnGeoTaggedTableLayoutPanel, 2);
			this._UnGeoTaggedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._UnGeoTaggedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._UnGeoTaggedTableLayoutPanel.Size = new System.Drawing.Size(167, 543);
			this._UnGeoTaggedTableLayoutPanel.TabIndex = 2;
			this._UnGeoTaggedTableLayoutPanel.Visible = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(131, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Non Geo-Located Photos:";
			// 
			// _UnGeoTaggedListBox
			// 
			this._UnGeoTaggedListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this._UnGeoTaggedListBox.FormattingEnabled = true;
			this._UnGeoTaggedListBox.Location = new System.Drawing.Point(3, 16);
			this._UnGeoTaggedListBox.Name = "_UnGeoTaggedListBox";
			this._UnGeoTaggedListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._UnGeoTaggedListBox.Size = new System.Drawing.Size(161, 524);
			this._UnGeoTaggedListBox.TabIndex = 1;
			this._UnGeoTaggedListBox.Click += new System.EventHandler(this._UnGeoTaggedListBox_Click);
			// 
			// _ZoomToPhotoExtentToolStripButton
			// 
			this._ZoomToPhotoExtentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._ZoomToPhotoExtentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._ZoomToPhotoExtentToolStripButton.Name = "_ZoomToPhotoExtentToolStripButton";
			this._ZoomToPhotoExtentToolStripButton.Size = new System.Drawing.Size(23, 22);
			this._ZoomToPhotoExtentToolStripButton.Text = "toolStripButton1";
			this._ZoomToPhotoExtentToolStripButton.ToolTipText = "Zoom To Photos Extent";
			this._ZoomToPhotoExtentToolStripButton.Click += new System.EventHandler(this._ZoomToPhotoExtentToolStripButton_Click);
			// 
			// PhotoStoreMapViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._ViewerTableLayoutPanel);
			this.Name = "PhotoStoreMapViewer";
			this.Size = new System.Drawing.Size(440, 549);
			this.Load += new System.EventHandler(this.PhotoStoreMapViewer_Load);
			this._ViewerTableLayoutPanel.ResumeLayout(false);
			this._ViewerTableLayoutPanel.PerformLayout();
			this._GisToolstrip.ResumeLayout(false);
			this._GisToolstrip.PerformLayout();
			this._UnGeoTaggedTableLayoutPanel.ResumeLayout(false);
			this._UnGeoTaggedTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
