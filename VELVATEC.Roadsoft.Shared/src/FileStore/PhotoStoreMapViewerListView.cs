/*
 * Combines a photo list view and a map viewer in one split control, keeps their photos and
 * selection in step, and re-raises their events as its own. Callers load content through SetPhotos
 * or SetLayers, which pass the data to the children. The list view is later refilled with the
 * photos the map reports in view, using the label, checked and tag makers stored by the last full
 * SetPhotos. Most child events reach private handlers and are forwarded through OnX methods, which
 * drop the event while its hush key is held. The public clear and select methods hold that key
 * while they drive the children, then raise one event themselves, so subscribers get one
 * notification per call.
 */
using System;
using System.Collections.Generic; 
using System.IO;
using System.Windows.Forms; 
using System.ComponentModel;

using VELVATEC.Tatuk;
using DALRINOR.Common.PCL; 

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public class PhotoStoreMapViewerListView : UserControl, INotifyPropertyChanged
	{
		#region Constructor ~
		public PhotoStoreMapViewerListView()
		{
			InitializeComponent();
		}
		#endregion

		#region Private fields ~
		/// <summary>
		/// Property-grid category shared by this control's events and designer properties.
		/// </summary>
		private const string CAT = "PhotoStore Map & ListView";

		/// <summary>
		/// Label, checked and tag makers from the last full SetPhotos call. They are reused
		/// whenever the map's in-view photos refill the list view, and they are null until
		/// SetPhotos has run.
		/// </summary>
		private Func<PhotoStoreListViewItem, string> _LVILabelMaker;
		private Func<PhotoStoreListViewItem, bool> _LVICheckedDecider;
		private Func<PhotoStoreListViewItem, object> _LVITagMaker;

		//These are the lock-keys used with the HushHelper - while a key is hushed,
		//the corresponding event is not raised
		private object _LayersAddedHusher = new object(); 
		private object _LayersClearedHusher = new object(); 
		private object _PhotosClearedHusher = new object(); 
		private object _PhotosAddedHusher = new object(); 
		private object _SelectionChangedHusher = new object();
		private object _PhotoInViewChangedHusher = new object(); 

		/// <summary>
		/// Held while one child's selection is copied to the other, so that child's echoed
		/// SelectionChanged is ignored instead of bouncing back.
		/// </summary>
		private object _SelectionChangedRoundRobinStopper = new object(); 

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer _RootSplitContainer;
		private PhotoStoreListView _PSListView;
		private PhotoStoreMapViewer _PSViewer;

		#endregion

		#region Events ~

		#region Event LayersAdded ~
		[Description("Raised when layers are added to the map-viewer.")]
		[Category(CAT)]
		public event MapLayersEventHandler LayersAdded;

		private void OnLayersAdded(IEnumerable<MapLayer> layers)
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_LayersAddedHusher))
				return;

			// The args object is built only when LayersAdded has subscribers.
			if (LayersAdded != null)
			{
				MapLayersEventArgs e = new MapLayersEventArgs(layers);
				LayersAdded(this, e);
			}
		}
		#endregion

		#region Event LayersCleared ~
		[Description("Raised when the layers are cleared.")]
		[Category(CAT)]
		public event EventHandler LayersCleared;

		private void OnLayersCleared()
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_LayersClearedHusher))
				return;

			OnEventHandlerEvent(LayersCleared);
		}
		#endregion

		#region Event PhotoCleared ~
		[Description("Raised when the photos are cleared.")]
		[Category(CAT)]
		public event EventHandler PhotosCleared;

		private void OnPhotosCleared()
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_PhotosClearedHusher))
				return;

			OnEventHandlerEvent(PhotosCleared);
		}
		#endregion

		#region Event PhotosAdded ~
		[Description("Raised when new photos are added.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler PhotosAdded;

		private void OnPhotosAdded(IEnumerable<IPhotoStoreFile> psFiles)
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_PhotosAddedHusher))
				return;

			OnPhotoStoreMapViewerEvent(PhotosAdded, psFiles);
		}
		#endregion

		#region Event SelectionChanged ~
		 
		[Description("Raised when the user changes the selection on the viewer.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler SelectionChanged;

		private void OnSelectionChanged(IEnumerable<IPhotoStoreFile> psFiles)
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_SelectionChangedHusher))
				return;

			OnPhotoStoreMapViewerEvent(SelectionChanged, psFiles);
		}
		#endregion

		#region Event PhotosInViewChanged ~
		[Description("Raised when the maps visible extent has changed, and the visible PhotoStoreFile points has changed.")]
		[Category(CAT)]
		public event PhotoStoreFilesEventHandler PhotosInViewChanged;

		private void OnPhotosInViewChanged(IEnumerable<IPhotoStoreFile> psFiles)
		{
			//we ignore the event while it is hushed
			if (HushHelper.IsKeyHushed(_PhotoInViewChangedHusher))
				return;

			OnPhotoStoreMapViewerEvent(PhotosInViewChanged, psFiles);
		}
		#endregion

		#region OnEvent Method ~
		/// <summary>
		/// The event delegate arrives as a parameter, so the null check and the call use the same
		/// captured value even if a handler unsubscribes in between.
		/// </summary>
		private void OnEventHandlerEvent(EventHandler handlers)
		{
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shared by the PhotosAdded, SelectionChanged and PhotosInViewChanged paths. It passes the
		/// caller's enumerable on to PhotoStoreFilesEventArgs.
		/// </summary>
		private void OnPhotoStoreMapViewerEvent(PhotoStoreFilesEventHandler handlers, IEnumerable<IPhotoStoreFile> files)
		{
			if (handlers != null)
			{
				var e = new PhotoStoreFilesEventArgs(files);
				handlers(this, e);
			}
		}
		#endregion ~ OnEvent Method

		#endregion ~ Events

		#region Private event handlers ~
		//The child controls' events are handled here and redirected to our own OnEvent() methods
		private void _PSListView_PhotosAdded(object sender, PhotoStoreFilesEventArgs args)
		{
			// Additions in the list view go through OnPhotosAdded, so they are dropped while
			// _PhotosAddedHusher is held.
			OnPhotosAdded(args.Files);
		}
		private void _PSListView_PhotosCleared(object sender, EventArgs e)
		{
			// PhotosCleared from either child ends up as the same event here, which is why
			// ClearPhotos hushes it while clearing both.
			OnPhotosCleared();
		 
		}
		private void _PSViewer_LayersAdded(object sender, MapLayersEventArgs args)
		{
			OnLayersAdded(args.Layers);
		}
		private void _PSViewer_LayersCleared(object sender, EventArgs e)
		{
			OnLayersCleared();
		} 
		/// <summary>
		/// When the map's visible photos change, the list view is rebuilt to show only those
		/// photos, using the makers saved by the last SetPhotos.
		/// </summary>
		private void _PSViewer_PhotosInViewChanged(object sender, PhotoStoreFilesEventArgs args)
		{
			//We set the list view 
			_PSListView.SetPhotos(args.Files, _LVILabelMaker, _LVICheckedDecider, _LVITagMaker);
			// This calls OnPhotoStoreMapViewerEvent directly rather than OnPhotosInViewChanged, so
			// _PhotoInViewChangedHusher has no effect on this path.
			OnPhotoStoreMapViewerEvent(PhotosInViewChanged, args.Files);
		}
		private void _PSViewer_PhotosAdded(object sender, PhotoStoreFilesEventArgs args)
		{
			// This also calls OnPhotoStoreMapViewerEvent directly, so additions on the map side
			// are raised even while _PhotosAddedHusher is held. Only additions in the list view
			// honour that key.
			OnPhotoStoreMapViewerEvent(PhotosAdded, args.Files);
		}
		private void _PSViewer_PhotosCleared(object sender, EventArgs e)
		{
			OnPhotosCleared();
		}
		/// <summary>
		/// Both children use this handler. A click in the list (sender _PSListView) selects the
		/// same photos on the map. If the map then raises its own SelectionChanged, that call
		/// re-enters here, finds the stopper held and returns. The selection therefore crosses once
		/// and the outer event fires once.
		/// </summary>
		private void _PSViewerListView_SelectionChanged(object sender, PhotoStoreFilesEventArgs args)
		{
			 
			//don't inifinite loop!
			if( HushHelper.IsKeyHushed( _SelectionChangedRoundRobinStopper )) return; 

			using (new HushHelper(_SelectionChangedRoundRobinStopper))
			{ 
				//Map the event to the proper view-handler...
				if (sender == _PSListView)
				{
					_PSViewer.SelectPhotos(args.Files);
				}
				else
				{
					_PSListView.SelectPhotos(args.Files);  
				}
				//The roundrobin selection event is hushed - because we don't want to infinite loop between the
				//two while propogating the selection events.  Then process the OnSelCh
				OnSelectionChanged(args.Files);
			}
		}

		private void _PS_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property changes from either child are re-raised under the same property name, with
			// this control as the sender.
			OnPropertyChanged(e.PropertyName);
		}

		#endregion

		#region public properties that expose the ListView, which exposes the PhotoStoreMapViewer' ~
		[Description("Specifies the header text for the geo-ref'd group - assuming ShowGroups is true.")]
		[Category(CAT)]
		[DefaultValue("Georeferenced Photos")]
		public string GeoRefedGroupHeaderText
		{
			// These designer properties keep no state here: they read and write the list view's
			// own settings, so the child holds the only copy of each value.
			get { return _PSListView.GeoRefedGroupHeaderText; }
			set { _PSListView.GeoRefedGroupHeaderText = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category(CAT)]
		public PhotoStoreListView ListView { get { return _PSListView; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		[Browsable( false )]
		public MapLayersManager<MapLayer> MapLayersManager { get { return _PSViewer.MapLayersManager; } }

		[Description("Specifies the header text for the non-geo-ref'd group - assuming ShowGroups is true.")]
		[Category(CAT)]
		[DefaultValue("Non-Georeferenced Photos")]
		public string NonRefedGroupHeaderText
		{
			get { return _PSListView.NonRefedGroupHeaderText; }
			set { _PSListView.NonRefedGroupHeaderText = value; }
		} 

		public IEnumerable<PhotoStoreFile> PhotosInView { get { return _PSViewer.PhotosInView; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public PhotoStoreManager PSManager
		{
			// The map viewer holds the manager. The album-based SetPhotos overloads read it
			// through this property and throw if it is null.
			get { return _PSViewer.PSManager; }
			set { _PSViewer.PSManager = value; }
		}

		[Description("Indicates whether items in the ListView will have check boxes.")]
		[Category(CAT)]
		[DefaultValue(false)]
		public bool ShowCheckboxes
		{
			get { return _PSListView.CheckBoxes; }
			// The checked state of each item comes from the checkedDecider given to SetPhotos,
			// which defaults to false.
			set { _PSListView.CheckBoxes = value; }
		}

		[Description("Indicates whether the items in the ListView will be divided into geo-tagged/non-tagged groups.")]
		[Category(CAT)]
		public bool ShowGroups
		{
			get { return _PSListView.ShowGroups; }
			set { _PSListView.ShowGroups = value; }
		}

		[Description("Indicates whether the non-geotagged group will be displayed first in the ListView - ShowGroups is true!")]
		[Category(CAT)]
		public bool ShowNonTaggedGroupFirst
		{
			get { return _PSListView.ShowNonTaggedGroupFirst; }
			set { _PSListView.ShowNonTaggedGroupFirst = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		[Browsable( false )]
		public TatukGIS.NDK.TGIS_Viewer Viewer { get { return _PSViewer.Viewer; } }

		#endregion ~ Properties

		#region Public methods ~

		#region ClearLayers ~
		/// <summary>
		/// The viewer's own LayersCleared is dropped while it clears, and then one LayersCleared is
		/// raised here, whether or not the viewer raised one.
		/// </summary>
		public void ClearLayers()
		{
			//we hush the layers cleared event when we do this from here
			using (new HushHelper(_LayersClearedHusher)) _PSViewer.ClearLayers();
			OnLayersCleared();
		}
		#endregion

		#region ClearPhotos ~
		/// <summary>
		/// PhotosCleared from either child would reach subscribers through its own handler, so
		/// clearing both could notify them twice. With the key held, both are dropped and a single
		/// event is raised afterwards.
		/// </summary>
		public void ClearPhotos()
		{
			//we hush the photos cleared event when we do this from here
			using (new HushHelper(_PhotosClearedHusher)) { _PSViewer.ClearPhotos(); _PSListView.ClearPhotos(); }
			OnPhotosCleared();
		}
		#endregion

		#region GetListViewItem ~
		//Returns the item in the ListView for the a given PS file
		//Or null if not in the list
		public PhotoStoreListViewItem GetListViewItem(IPhotoStoreFile psFile)
		{
			return _PSListView.GetListViewItem(psFile);
		}
		#endregion

		#region SelectFile ~
		public void SelectPhotos(IEnumerable<IPhotoStoreFile> psFiles)
		{
			// By default the list scrolls so that the last selected photo is visible.
			SelectPhotos(psFiles, true);
		}

		/// <summary>
		/// Pushes the selection to both children with SelectionChanged hushed. Anything they raise
		/// while updating passes through the shared selection handler, whose OnSelectionChanged
		/// call is dropped. One SelectionChanged carrying psFiles is then raised at the end.
		/// </summary>
		public void SelectPhotos(IEnumerable<IPhotoStoreFile> psFiles, bool ensureLastIsVisible)
		{
			//we hush the photosSelChanged event when we do this from here
			using (new HushHelper(_SelectionChangedHusher)) 
			{	_PSViewer.SelectPhotos(psFiles);
				_PSListView.SelectPhotos(psFiles, ensureLastIsVisible);
			}
			OnSelectionChanged(psFiles);
		}
		#endregion

		#region SetLayers ~
		public void SetLayers( IEnumerable< MapLayer > mapLayers )
		{
			// Passes null as the visible extent.
			SetLayers( mapLayers, null );
		}
		/// <summary>
		/// Any LayersAdded the viewer raises during this call is dropped, and none is raised
		/// afterwards, so setting layers through this method produces no LayersAdded from this
		/// control.
		/// </summary>
		public void SetLayers(IEnumerable<MapLayer> mapLayers, Extent visibleExtent)
		{
			//hush the events we generate from here
			using (new HushHelper(_LayersAddedHusher)) 
			{
				_PSViewer.SetLayers(mapLayers, visibleExtent);
			}
		}
		#endregion

		#region SetPhotos ~
		//Overloaded methods that set defaults
		public void SetPhotos( int albumID )
		{
			// Loading the album needs PSManager. Without it a PhotoStoreException is thrown before
			// either child is touched.
			if( PSManager == null ) throw new PhotoStoreException( "No PSManager specified" );

			var files = PSManager.GetPhotos( albumID );

			SetPhotos( files );
		}
		public void SetPhotos( PhotoStoreAlbumInfo albumInfo )
		{
			// The argument is checked before the manager, so a null albumInfo gives
			// ArgumentNullException even when PSManager is also null.
			if( albumInfo == null ) throw new ArgumentNullException( "albumInfo", "Parameter 'albumInfo' can not be null." );
			if( PSManager == null ) throw new PhotoStoreException( "No PSManager specified" );

			var files = PSManager.GetPhotos( albumInfo.ID );

			SetPhotos( files );
		}
		public void SetPhotos( PhotoStoreAlbum album )
		{
			if( album == null ) throw new ArgumentNullException( "album", "Parameter 'album' can not be null." );

			// Reads the photos from the album itself, so no PSManager is needed. The cast selects
			// the single-argument overload, which applies the default makers.
			SetPhotos( (IEnumerable< IPhotoStoreFile >)album.Photos );
		}

		/// <summary>
		/// Default makers: the label is the original file name without folder or extension, so
		/// "photos/bridge_01.jpg" shows as "bridge_01". No item starts checked, and the tag is the
		/// file's GUID as a string.
		/// </summary>
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles )
		{
			SetPhotos( psFiles,
						psLVI => Path.GetFileNameWithoutExtension( psLVI.PhotoStoreFile.OriginalFilename ),
						psLVI => false,
						psLVI => psLVI.PhotoStoreFile.GUID.ToString() );
		}
		/// <summary>
		/// Each remaining overload replaces one or two makers, fills the rest with the defaults
		/// above and calls the four-maker version.
		/// </summary>
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, string > labelMaker )
		{
			 SetPhotos( psFiles,
						labelMaker,
						psLVI => false,
						psLVI => psLVI.PhotoStoreFile.GUID.ToString() );
		}
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, bool > checkedDecider )
		{
			 SetPhotos( psFiles,
						psLVI => Path.GetFileNameWithoutExtension( psLVI.PhotoStoreFile.OriginalFilename ),
						checkedDecider,
						psLVI => psLVI.PhotoStoreFile.GUID.ToString() );
		}
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, object > tagMaker )
		{
			 SetPhotos( psFiles,
						psLVI => Path.GetFileNameWithoutExtension( psLVI.PhotoStoreFile.OriginalFilename ),
						psLVI => false,
						tagMaker );
		}
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, string > labelMaker, Func< PhotoStoreListViewItem, object > tagMaker )
		{
			 SetPhotos( psFiles,
						labelMaker,
						psLVI => false,
						tagMaker );
		}
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, string > labelMaker, Func< PhotoStoreListViewItem, bool > checkedDecider )
		{
			 SetPhotos( psFiles,
						labelMaker,
						checkedDecider,
						psLVI => psLVI.PhotoStoreFile.GUID.ToString() );
		}
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, bool > checkedDecider, Func< PhotoStoreListViewItem, object > tagMaker )
		{
			 SetPhotos( psFiles,
						psLVI => Path.GetFileNameWithoutExtension( psLVI.PhotoStoreFile.OriginalFilename ),
						checkedDecider,
						tagMaker );
		}
		/// <summary>
		/// The makers are stored before the viewer loads, so a PhotosInViewChanged raised during
		/// _PSViewer.SetPhotos already refills the list with the new makers. The list is then set
		/// to the full psFiles, so it ends up showing every photo, not only those in view.
		/// </summary>
		public void SetPhotos( IEnumerable< IPhotoStoreFile > psFiles, Func< PhotoStoreListViewItem, string > labelMaker, Func< PhotoStoreListViewItem, bool > checkedDecider, Func< PhotoStoreListViewItem, object > tagMaker )
		{
			//keep the lvi makers as PSMapViewerListView fields
			_LVILabelMaker   = labelMaker;
			_LVICheckedDecider = checkedDecider;
			_LVITagMaker    = tagMaker;

			//Sets the photos on the map viewer
			_PSViewer.SetPhotos(psFiles);

			_PSListView.SetPhotos(psFiles, _LVILabelMaker, _LVICheckedDecider, _LVITagMaker);
		}
		#endregion ~ SetPhotos
		#endregion

		#region Implement INotifyPropertyChanged ~
		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copies the delegate to a local before the null check, so a handler removed in
			// between cannot cause a NullReferenceException.
			PropertyChangedEventHandler handlers = PropertyChanged;
			if (handlers != null) handlers(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion ~ Implement INotifyPropertyChanged

		#region Inherited Methods ~
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal. The base Control
			// disposal handles the child controls in Controls.
			if( disposing )
				if( components != null )
					components.Dispose();
 
			base.Dispose( disposing );
		}
		#endregion ~ Inherited Methods ~

		#region Component Designer generated code ~
		/// <summary>
		/// Places the list view in the upper panel and the map in the lower panel of a horizontal
		/// split, then wires the children's events to the handlers above. Both SelectionChanged
		/// events share one handler. Only the map supplies PhotosInViewChanged, LayersAdded and
		/// LayersCleared.
		/// </summary>
		private void InitializeComponent()
		{
			this._RootSplitContainer = new System.Windows.Forms.SplitContainer();
			this._PSListView = new PhotoStoreListView();
			this._PSViewer = new PhotoStoreMapViewer();
			((System.ComponentModel.ISupportInitialize)(this._RootSplitContainer)).BeginInit();
			this._RootSplitContainer.Panel1.SuspendLayout();
			this._RootSplitContainer.Panel2.SuspendLayout();
			this._RootSplitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// _RootSplitContainer
			// 
			this._RootSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._RootSplitContainer.Location = new System.Drawing.Point(0, 0);
			this._RootSplitContainer.Name = "_RootSplitContainer";
			this._RootSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// _RootSplitContainer.Panel1
			// 
			this._RootSplitContainer.Panel1.Controls.Add(this._PSListView);
			// 
			// _RootSplitContainer.Panel2
			// 
			this._RootSplitContainer.Panel2.Controls.Add(this._PSViewer);
			this._RootSplitContainer.Size = new System.Drawing.Size(257, 396);
			this._RootSplitContainer.SplitterDistance = 188;
			this._RootSplitContainer.TabIndex = 0;
			// 
			// _PSListView
			// 
			this._PSListView.AllowDrop = true;
			this._PSListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._PSListView.HideSelection = false;
			this._PSListView.Location = new System.Drawing.Point(0, 0);
			this._PSListView.Name = "_PSListView";
			this._PSListView.ShowGroups = false;
			this._PSListView.ShowNonTaggedGroupFirst = false;
			this._PSListView.Size = new System.Drawing.Size(257, 188);
			this._PSListView.TabIndex = 0;
			this._PSListView.UseCompatibleStateImageBehavior = false;
			this._PSListView.PhotosCleared += new System.EventHandler(this._PSListView_PhotosCleared);
			this._PSListView.PhotosAdded += new PhotoStoreFilesEventHandler(this._PSListView_PhotosAdded);
			this._PSListView.SelectionChanged += new PhotoStoreFilesEventHandler(this._PSViewerListView_SelectionChanged);
			this._PSListView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this._PS_PropertyChanged);
			// 
			// _PSViewer
			// 
			this._PSViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._PSViewer.Location = new System.Drawing.Point(0, 0);
			this._PSViewer.Name = "_PSViewer";
			this._PSViewer.Size = new System.Drawing.Size(257, 204);
			this._PSViewer.TabIndex = 0;
			this._PSViewer.LayersAdded += new MapLayersEventHandler(this._PSViewer_LayersAdded);
			this._PSViewer.LayersCleared += new System.EventHandler(this._PSViewer_LayersCleared);
			this._PSViewer.PhotosCleared += new System.EventHandler(this._PSViewer_PhotosCleared);
			this._PSViewer.PhotosAdded += new PhotoStoreFilesEventHandler(this._PSViewer_PhotosAdded);
			this._PSViewer.SelectionChanged += new PhotoStoreFilesEventHandler(this._PSViewerListView_SelectionChanged);
			this._PSViewer.PhotosInViewChanged += new PhotoStoreFilesEventHandler(this._PSViewer_PhotosInViewChanged);
			this._PSViewer.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this._PS_PropertyChanged);
			// 
			// PhotoStoreMapViewerListView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._RootSplitContainer);
			this.Name = "PhotoStoreMapViewerListView";
			this.Size = new System.Drawing.Size(257, 396);
			this._RootSplitContainer.Panel1.ResumeLayout(false);
			this._RootSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._RootSplitContainer)).EndInit();
			this._RootSplitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion ~ Component Designer generated code
	}
}
