using DALRINOR.Common.Extensions.PCL;
using TatukGIS.NDK.WinForms;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;


namespace VELVATEC.Tatuk
{
	/// <summary>
	/// Used for tracking map layers in a Tatuk frame.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[Serializable]
	public class MapLayersManager<T>
		: INotifyPropertyChanged, IDisposable
		, IMapLayersCurrencyManager<T>
		where T : MapLayer
	{
		#region Fields
		private MapLayerBindingList<T> _MapLayers;
		private bool _ToggleSelectionsOnActiveLayerChanged;
		private T _ActiveLayer;
		#endregion

		#region Disposable Fields
		/// <summary>
		/// Disposal state is not serialized. A deserialized instance starts undisposed, with no
		/// lock object and the Disposing event not yet raised.
		/// </summary>
		[NonSerialized]
		private bool _Disposed;

		[NonSerialized]
		private bool _IsDisposing;

		[NonSerialized]
		protected Object _DisposeLock;

		[NonSerialized]
		private bool _OnDisposingRaised;
		#endregion Disposable Fields

		#region Constructors
		/// <summary>
		/// Instantiates a new instance of the MapLayersManager class.
		/// </summary>
		public MapLayersManager()
			: this(comparer: null) //Invalid operation exception if an IComparer is not passed to ctor when a sort is enabled.
		{

		}

		/// <summary>
		/// Instantiates a new instance of the MapLayersManager class.
		/// </summary>
		/// <param name="comparer"></param>
		public MapLayersManager(IComparer<T> comparer)
		{
			_MapLayers = new MapLayerBindingList<T>(comparer);
			_MapLayers.ListChanged += _MapLayers_ListChanged;
		}

		private void _MapLayers_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (ListChangedType.ItemAdded == e.ListChangedType)
			{
				// For ItemDeleted below, NewIndex is the position the removed item occupied.
				HandleLayerAdded(_MapLayers[e.NewIndex]);
			}
			else if (ListChangedType.ItemDeleted == e.ListChangedType)
			{
				HandleLayerRemoved(e.NewIndex);
			}
			else if (ListChangedType.ItemMoved == e.ListChangedType)
			{
				HandleLayerMoved(e.OldIndex, e.NewIndex);
			}
			// Raised for every list change type, including resets and item changes, after the
			// specific handler has run.
			OnPropertyChanged("MapLayers");
		} 
		#endregion

		#region Properties
		/// <summary>
		/// Caller will need to manage event registration with this property.
		/// </summary>
		public T ActiveLayer
		{
			get { return _ActiveLayer; }
			set
			{
				if (_ActiveLayer != value)
				{
					var previousActiveLayer = _ActiveLayer;
					_ActiveLayer = value;
					// Selections are toggled only for a live new layer, with toggling enabled and
					// no move in progress. The previous layer is hidden only in that case, so
					// clearing the active layer leaves its selections as they were.
					if (_ActiveLayer != null && !_ActiveLayer.IsDisposing && !_ActiveLayer.IsDisposed
						&& _ToggleSelectionsOnActiveLayerChanged && !_MapLayers.IsMoving)
					{
						if (previousActiveLayer != null && !previousActiveLayer.IsDisposing && !previousActiveLayer.IsDisposed)
							previousActiveLayer.ToggleSelectionsVisible(false);
						_ActiveLayer.ToggleSelectionsVisible(true);
					}
					// ActiveLayerChanged fires before PropertyChanged. It carries the new and
					// previous layers, and either may be null.
					OnActiveLayerChanged(_ActiveLayer, previousActiveLayer);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The list of map layers.
		/// </summary>
		public MapLayerBindingList<T> MapLayers { get { return _MapLayers; } }

		/// <summary>
		/// Gets or sets if the map layers should be displayed in their ordered layer purpose.
		/// </summary>
		public bool OrderLayersByType
		{
			get { return _MapLayers.OrderByType; }
			set
			{
				if (_MapLayers.OrderByType != value)
				{
					_MapLayers.OrderByType = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets if the selectable features on the ActiveMapLayer will be toggled automatically.
		/// </summary>
		public bool ToggleSelectionsOnActiveLayerChanged
		{
			get { return _ToggleSelectionsOnActiveLayerChanged; }
			set
			{
				if (_ToggleSelectionsOnActiveLayerChanged != value)
				{
					_ToggleSelectionsOnActiveLayerChanged = value;
					OnPropertyChanged();
				}
			}
		} 
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds all the map layers to the viewer.
		/// </summary>
		/// <param name="viewer"></param>
		public void AddLayersToViewer(TGIS_ViewerWnd viewer)
		{
			_MapLayers.AddLayersToViewer(viewer);
		} 
		#endregion

		#region Protected Methods
		/// <summary>
		/// Invoked by _MapLayers_ListChanged to sync the viewer with the layers. 
		/// </summary>
		/// <param name="mapLayer"></param>
		protected virtual void HandleLayerAdded(T mapLayer)
		{
			// Sets the field, not the property, so the first added layer becomes active without
			// ActiveLayerChanged, PropertyChanged or a selection toggle.
			if (_ActiveLayer == null)
				_ActiveLayer = mapLayer;
		}

		/// <summary>
		/// Invoked by _MapLayers_ListChanged when the layers are reordered.
		/// </summary>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		protected virtual void HandleLayerMoved(int fromIndex, int toIndex)
		{
		}

		/// <summary>
		/// Invoked by _MapLayers_ListChanged to sync the viewer with the layers. 
		/// </summary>
		/// <param name="removedItemIndex"></param>
		protected virtual void HandleLayerRemoved(int removedItemIndex)
		{
			//If there are other layers, make the previous (or else the first) one active.
			int index = removedItemIndex - 1;
			// Example: removing index 2 activates index 1, and removing index 0 with layers left
			// activates the new index 0. An empty list clears the active layer. It is reassigned
			// even when the removed layer was not the active one.
			if (index < 0 && _MapLayers.Count > 0)
				index = 0;

			if (index < 0)
				ActiveLayer = null;
			else
				ActiveLayer = _MapLayers[index];
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs after the <see cref="ActiveLayer"/> has been changed.
		/// </summary>
		[field: NonSerialized]
		public event ActiveLayerChangedEventHandler<T> ActiveLayerChanged;

		/// <summary>
		/// Raises the ActiveLayerChanged event.
		/// </summary>
		/// <param name="activeLayer"></param>
		/// <param name="previousActiveLayer"></param>
		protected virtual void OnActiveLayerChanged(T activeLayer, T previousActiveLayer)
		{
			var handler = this.ActiveLayerChanged;
			if(handler != null)
			{
				var eventArgs = new ActiveLayerChangedEventArgs<T>(activeLayer, previousActiveLayer);
				handler(this, eventArgs);
			}
		}

		#endregion

		#region IMapLayersCurrencyManager<MT> Explicit Members
		IEnumerable<T> IMapLayersCurrencyManager<T>.MapLayers { get { return this.MapLayers; } }
		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// The View Model property changed event.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged Members

		#region IDisposable

		/// <summary>
		/// Occurs after this instance has been disposed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler Disposed;

		/// <summary>
		/// Indicates if this instance has been disposed.
		/// </summary>
		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		/// <summary>
		/// Occurs before this instance has been disposed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler Disposing;

		/// <summary>
		/// Indicates if this instance is currently being disposed.
		/// </summary>
		[Browsable(false)]
		public bool IsDisposing
		{
			get { return _IsDisposing; }
			protected set { _IsDisposing = value; }
		}

		/// <summary>
		/// Calls Dispose and finalizes the garbage collector.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path does any work; Dispose(false) does nothing.
			if (disposing)
			{
				// Checked before taking the lock; a repeated call returns at once.
				if (true.Equals(_Disposed))
					return;

				// Creates the lock object on first use only, because the field is not serialized
				// and no constructor sets it.
				Interlocked.CompareExchange(ref _DisposeLock, new object(), null);

				lock (_DisposeLock)
				{
					_IsDisposing = true;

					// Disposing is raised at most once per instance, guarded by
					// _OnDisposingRaised.
					OnDisposing();

					// Exceptions from disposing the list are traced and swallowed, so the instance
					// is still marked disposed and Disposed is still raised.
					try
					{
						if (_MapLayers != null)
							_MapLayers.Dispose();
						_MapLayers = null;
					}
					catch (Exception exc)
					{
						Trace.WriteLine("Swallowed exception (" + exc.GetType().Name + ") trying to dispose of the map layers list: " + exc.ToHumanReadableString(), typeof(MapLayersManager<T>).Name);
					}

					_Disposed = true;
					_IsDisposing = false;

					OnDisposed();
				}
			}
		}

		/// <summary>
		/// Raises the Disposed event.
		/// </summary>
		protected virtual void OnDisposed()
		{
			var handler = this.Disposed;
			if (null != handler) handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the Disposing event.
		/// </summary>
		protected virtual void OnDisposing()
		{
			if (_OnDisposingRaised) return;
			var handler = this.Disposing;
			if (null != handler) handler(this, EventArgs.Empty);
			_OnDisposingRaised = true;
		}

		#endregion IDisposable

		#region Serialization Support
		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			// Reattaches the ListChanged handler after deserialization so adds, removes and moves
			// are handled again. The manager's own events are not serialized and start with no
			// subscribers.
			if (_MapLayers != null)
				_MapLayers.ListChanged += _MapLayers_ListChanged;
		}
		#endregion
	}
}
