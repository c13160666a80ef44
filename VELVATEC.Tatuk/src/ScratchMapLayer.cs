using System;
using System.ComponentModel;

using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// Serializable, but each deserialized copy receives a fresh ID in OnDeserialized.
	/// </summary>
	[Serializable]
	public class ScratchMapLayer : MapLayer, INotifyPropertyChanged, IEquatable<ScratchMapLayer>
	{
		#region Fields

		/// <summary>
		/// The count of the current Scratch Layers created in this Scratch Map Layer.
		/// </summary>
		static int _CurrentScratchID = 0;

		/// <summary>
		/// Constants for limiting the vector types exposed in ScratchMapLayer.
		/// </summary>
		public const VectorType EXPOSED_VECTORTYPES = VectorType.Point | VectorType.Line | VectorType.Polygon;

		bool _IsPrivate = false;

		#endregion

		#region Factory Methods

		/// <summary>
		/// Creates a new, non-private ScratchMapLayer.
		/// </summary>
		/// <returns>A new ScratchMapLayer object.</returns>
		public static ScratchMapLayer Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Creates a new ScratchMapLayer.
		/// </summary>
		/// <param name="isPrivateScratchLayer">true if the Scratch layer is a private local Scratch layer; otherwise, false.</param>
		/// <returns>A new ScratchMapLayer object representing the Scratch variant.</returns>
		public static ScratchMapLayer Create(bool isPrivateScratchLayer)
		{
			return new ScratchMapLayer(isPrivateScratchLayer);
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ScratchMapLayer"/> class.
		/// </summary>
		public ScratchMapLayer()
			: this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScratchMapLayer"/> class.
		/// </summary>
		/// <param name="isPrivateScratchLayer">
		/// If set to <c>true</c>, the layer created is a private Scratch Layer; otherwise create the Global Scratch Layer.
		/// </param>
		public ScratchMapLayer(bool isPrivateScratchLayer)
			: base()
		{
			// Pre-increment, so the first layer gets ID 1. Equality, hashing, Name and DisplayName
			// all derive from this ID.
			this.ID = ++_CurrentScratchID;

			_IsPrivate = isPrivateScratchLayer;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is private.
		/// </summary>
		/// <value><c>true</c> if this instance is private; otherwise, <c>false</c>.</value>
		public bool IsPrivate
		{
			get { return this._IsPrivate; }
		}

		/// <summary>
		/// This hides the base member, so it applies only through a ScratchMapLayer reference. Both
		/// paths reach the same base property.
		/// </summary>
		public new VectorType VectorTypes
		{
			get
			{
				return base.VectorTypes;
			}

			set
			{
				base.VectorTypes = value;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Adds the unmanaged GIS layer to an MapViewer (creating it first) which will render the layer during Paint events.
		/// </summary>
		/// <param name="viewer">The MapViewer to add the layer to.</param>
		/// <param name="position">An explicit layer position.</param>
		public override void AddLayerToViewer(TatukGIS.NDK.TGIS_Viewer viewer, int position)
		{
			if (viewer == null)
				throw new ArgumentNullException("viewer");

			// Before we add the layer, set its extent to the viewer's extent
			this.TGISLayer.Extent = viewer.Extent;

			// Actually call the base method to deal with MapLayer requirements.
			base.AddLayerToViewer(viewer, position);
		}

		public override bool CanOpen()
		{
			// We always create these layers, they don't have to "come" from anywhere
			// See: ScratchMapLayer.OpenLayer()
			return true;
		}

		/// <summary>
		/// Creates an identical/deep-copy of this <see cref="ScratchMapLayer"/>.
		/// </summary>
		/// <returns>an exact duplicate of this <see cref="ScratchMapLayer"/>.</returns>
		public override object Clone()
		{
			// Built through the constructor, so the copy takes a new ID from the counter before
			// CreateDeepCopy runs.
			var ml = new ScratchMapLayer();
			this.CreateDeepCopy(ml);

			return ml;
		}

		public override void OpenLayer()
		{
			// Repeat calls do nothing once the layer is open.
			if (this.IsOpen)
				return;

			// For example, ID 3 gives Name "_Scratch3" and DisplayName "Scratch Layer (3)".
			this.Name = "_Scratch" + this.ID.ToString();
			this.DisplayName = "Scratch Layer (" + ID.ToString() + ")";

			// The GIS layer starts empty. Nothing is read from storage.
			this.TGISLayer = new TatukGIS.NDK.TGIS_LayerVector();

			this.Type = LayerType.Vector;

			// This is the same set as EXPOSED_VECTORTYPES.
			this.VectorTypes = VectorType.Point | VectorType.Line | VectorType.Polygon; // Support all vector types for our scratch layer

			// IsOpen is set before OnOpened, so handlers already see the layer as open.
			this.IsOpen = true;

			this.OnOpened();
		}

		/// <summary>
		/// Specialized version of Equals to test <see cref="ScratchMapLayer"/> equality.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to test equality against.</param>
		/// <returns>
		///   <c>true</c> if this ScratchMapLayer and the specified <see cref="System.Object"/> are equal; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or a non-ScratchMapLayer object becomes null here and compares unequal.
			return this.Equals(obj as ScratchMapLayer);
		}

		/// <summary>
		/// Specialized version of Equals to test <see cref="MapLayer"/> equality.
		/// </summary>
		/// <param name="other">The <see cref="MapLayer"/> to test equality against.</param>
		/// <returns>
		///   <c>true</c> if this ScratchMapLayer and the specified <see cref="MapLayer"/> are equal; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(MapLayer other)
		{
			return this.Equals(other as ScratchMapLayer);
		}

		/// <summary>
		/// Tests <see cref="ScratchMapLayer"/> equality by ID.
		/// </summary>
		/// <param name="mapLayer">The <see cref="ScratchMapLayer"/> to test equality against.</param>
		/// <returns>
		///   <c>true</c> if both layers have the same ID; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ScratchMapLayer mapLayer)
		{
			// Only the ID is compared, so layer contents play no part. GetHashCode uses the same
			// ID to stay consistent.
			if (!ReferenceEquals(mapLayer, null))
				return this.ID.Equals(mapLayer.ID);

			return false;
		}

		bool IEquatable<ScratchMapLayer>.Equals(ScratchMapLayer other)
		{
			return this.Equals(other);
		}

		/// <summary>
		/// Provides the hashing strategy for this object.
		/// </summary>
		/// <returns>an hash (Int32) representing this object.</returns>
		public override int GetHashCode()
		{
			return this.ID.GetHashCode();
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "ScratchMapLayer: " + this.ID.ToString();
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator ==(ScratchMapLayer lhs, ScratchMapLayer rhs)
		{
			// Two nulls are equal. A null on the left and an instance on the right are not.
			if (ReferenceEquals(lhs, null))
				return ReferenceEquals(rhs, null);

			return lhs.Equals(rhs);
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public static bool operator !=(ScratchMapLayer lhs, ScratchMapLayer rhs)
		{
			return !(lhs == rhs);
		}
		#endregion

		/// <summary>
		/// Assigns a new ID to each deserialized copy.
		/// </summary>
		/// <param name="context"></param>
		[System.Runtime.Serialization.OnDeserialized]
		void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// Each new serialized copy gets a new ID
			this.ID = ++_CurrentScratchID;
		}
	}
}
