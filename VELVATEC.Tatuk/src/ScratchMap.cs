using System;
using System.ComponentModel;

using DALRINOR.Entity.Storage;
using DALRINOR.Common.WinForms;

using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
	public partial class ScratchMap : DALRINORBaseForm
	{
		bool _disposed = false;

		BindingList<MapLayer> _MapLayersList = null;

		/// <summary>
		/// Initializes a new blank instance of the <see cref="ScratchMap"/> class.
		/// </summary>
		public ScratchMap()
			: this(new MapLayer[0])
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScratchMap"/> class with the specified <paramref name="mapLayer"/>.
		/// </summary>
		/// <param name="mapLayer">The starting map layer for this ScatchMap.</param>
		public ScratchMap(MapLayer mapLayer)
			: this(new MapLayer[] { mapLayer })
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScratchMap"/> class with the specified <paramref name="mapLayers"/>.
		/// </summary>
		/// <param name="mapLayers">The initial set of map layers for this ScatchMap.</param>
		public ScratchMap(System.Collections.Generic.IEnumerable<MapLayer> mapLayers)
		{
			this.InitializeComponent();

			this._MapLayersList = new BindingList<MapLayer>();
			this._MapLayersList.AllowNew = true;
			// RemoveLayer detaches a layer from the map but leaves it in this list.
			this._MapLayersList.AllowRemove = false;
			this._MapLayersList.RaiseListChangedEvents = true;
			// The handler is attached before the initial layers are added, so each starting layer
			// reaches the viewer.
			this._MapLayersList.ListChanged += new ListChangedEventHandler(_MapLayersList_ListChanged);

			// The form stays hidden and acts as an off-screen host for the viewer.
			this.Visible = false;

			foreach (var ml in mapLayers)
			{
				this._MapLayersList.Add(ml);
			}
		}

		/// <summary>
		/// List of MapLayers in this ScratchMap.
		/// </summary>
		public BindingList<MapLayer> MapLayers
		{
			get { return this._MapLayersList; }
		}

		/// <summary>
		/// Returns the embedded viewer for this ScratchMap.
		/// </summary>
		public TatukGIS.NDK.WinForms.TGIS_ViewerWnd Viewer
		{
			get { return this._MapViewer; }
		}

		void _MapLayersList_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Only additions are handled. Clear's Reset and other change types are ignored.
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				_MapLayersList[e.NewIndex].AddLayerToViewer(this._MapViewer);
			}
		}

		#region Public Layer Methods

		/// <summary>
		/// Removes the layer from this <see cref="ScratchMap"/>.
		/// </summary>
		/// <param name="mapLayer">The map layer to remove.</param>
		public void RemoveLayer(MapLayer mapLayer)
		{
			// A layer that was never added throws ArgumentException.
			if (!this._MapLayersList.Contains(mapLayer))
				throw new ArgumentException(String.Format("{0} is not in the MapLayers list!", mapLayer.ToString()), "mapLayer");

			mapLayer.RemoveLayerFromMap();
		}

		#endregion

		#region IDisposable Pattern

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The lock and the _disposed flag make repeated Dispose calls skip the cleanup.
				lock (this)
				{
					if (!this._disposed)
					{
						if (this.components != null)
						{
							this.components.Dispose();
						}

						if (this._MapLayersList != null)
						{
							// Each layer is detached first, then the handler is removed before
							// Clear empties the list.
							foreach (MapLayer ml in this._MapLayersList)
							{
								ml.RemoveLayerFromMap();
							}

							this._MapLayersList.ListChanged -= new ListChangedEventHandler(_MapLayersList_ListChanged);
							this._MapLayersList.Clear();
						}
						this._MapLayersList = null;

						// Names are collected first and deleted afterwards, because deleting while
						// indexing Items would shift the remaining indices. This also removes
						// viewer layers that never came from the list.
						var layersToDelete = new System.Collections.Generic.List<string>();
						for (int i = 0; i < this._MapViewer.Items.Count; i++)
						{
							var l = (TatukGIS.NDK.TGIS_LayerAbstract)this._MapViewer.Items[i];

							layersToDelete.Add(l.Name);
						}

						foreach (var layerNameToDelete in layersToDelete)
						{
							this._MapViewer.Delete(layerNameToDelete);
						}
					}

					this._disposed = true;
				}
			}

			// The base is always called, whether or not disposing is true.
			base.Dispose(disposing);
		}

		#endregion
	}
}
