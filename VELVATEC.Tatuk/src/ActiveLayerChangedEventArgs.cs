using System;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// A strongly typed event arg containing a new and old active layer.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ActiveLayerChangedEventArgs<T> : EventArgs
		where T : MapLayer
	{
		/// <summary>
		/// Both layers may be null. The single-argument constructor leaves the previous layer null,
		/// and the manager passes a null active layer when the list empties.
		/// </summary>
		private readonly T _PreviousMapLayer;
		private readonly T _ActiveLayer;

		/// <summary>
		/// Instantiates a new instance of the ActiveLayerChangedEventArgs class.
		/// </summary>
		/// <param name="activeLayer"></param>
		public ActiveLayerChangedEventArgs(T activeLayer)
			: this(activeLayer, (T)null)
		{
		}

		/// <summary>
		/// Instantiates a new instance of the ActiveLayerChangedEventArgs class.
		/// </summary>
		/// <param name="activeLayer"></param>
		/// <param name="previousActiveLayer"></param>
		public ActiveLayerChangedEventArgs(T activeLayer, T previousActiveLayer)
		{
			// The references are stored exactly as given, with no null or disposal check.
			_ActiveLayer = activeLayer;
			_PreviousMapLayer = previousActiveLayer;
		}

		/// <summary>
		/// The currently ActiveMapLayer instance.
		/// </summary>
		public T ActiveLayer { get { return this._ActiveLayer; } }

		/// <summary>
		/// The previously ActiveMapLayer instance.
		/// </summary>
		public T PreviousMapLayer { get { return this._PreviousMapLayer; } }
	}
}
