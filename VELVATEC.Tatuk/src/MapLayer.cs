using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;

using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.MapComponent;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// Base of the program's map layers: wraps one TatukGIS layer, opens it (subclasses say from where), puts it on a
	/// viewer, and keeps the layer's styling (<see cref="VectorParameters"/>, <see cref="LegendManager"/>,
	/// <see cref="LabelManager"/>) and selection.
	/// </summary>
	[Serializable]
	public abstract class MapLayer : INotifyPropertyChanged, IDisposable, ICloneable, IEquatable<MapLayer>
	{
		public const int ALL_SELECTION_INFO_RECORDS = -1;
		public const string SELECTIONINFO_UIDCOLUMN = "uid";

		/// <summary>Hush key: while hushed, <see cref="Update"/> does not redraw and selection-driven UI stays still.</summary>
		public static readonly object UpdateHushSync = new object();

		/// <summary>
		/// Exact metres in an international mile, so 3218.688 m is 2 miles.
		/// </summary>
		const double METERS_PER_MILE = 1609.344;
		const string DEFAULT_LABEL_FIELD = "Label";

		int _ID;
		string _Name;
		string _DisplayName;
		LayerType _Type;
		VectorType _VectorTypes;
		bool _IsOpen;
		bool _IsOpening;
		int _Transparency = 100;
		int _Contrast;
		bool _Visible = true;
		Color _SelectionColor = Color.Yellow;
		short _SelectionOpacity = 100;
		byte _SelectionWidth = 2;
		bool _SelectionOutlineOnly;
		bool _SelectionsVisible = true;
		int _SelectionInfoLimit = ALL_SELECTION_INFO_RECORDS;
		string _CustomSelectionInfoMenuItemText;
		string _ScopeFilter;
		string _DefaultLabelFieldName;
		readonly List<int> _SelectedUIDs = new List<int>();
		[NonSerialized] ReadOnlyCollection<int> _SelectedUIDsView;
		[NonSerialized] TGIS_LayerAbstract _TGISLayer;
		[NonSerialized] VectorLayerParameters _VectorParameters;
		[NonSerialized] LegendManager _LegendManager;
		[NonSerialized] LabelManager _LabelManager;
		[NonSerialized] DataTable _SelectionInfoDataTable;
		[NonSerialized] List<ThreadStart> _PendingViewerWork;
		[NonSerialized] bool _Disposed;
		[NonSerialized] bool _IsDisposing;
		[NonSerialized] protected object _DisposeLock;

		protected MapLayer()
		{
		}

		#region Conversions

		public static implicit operator TGIS_LayerVector(MapLayer mapLayer)
		{
			return mapLayer == null ? null : mapLayer.TGISLayer as TGIS_LayerVector;
		}

		#endregion

		#region Identity and state

		[Browsable(false)]
		public int ID
		{
			get { return _ID; }
			protected set { _ID = value; }
		}

		[Browsable(false)]
		public string Name
		{
			get { return _Name; }
			set
			{
				if (_Name != value)
				{
					_Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public string DisplayName
		{
			get { return _DisplayName; }
			set
			{
				if (_DisplayName != value)
				{
					_DisplayName = value;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		[Browsable(false)]
		public LayerType Type
		{
			get { return _Type; }
			protected internal set { _Type = value; }
		}

		[Browsable(false)]
		public VectorType VectorTypes
		{
			get { return _VectorTypes; }
			protected internal set
			{
				if (_VectorTypes != value)
				{
					_VectorTypes = value;
					OnPropertyChanged("VectorTypes");
				}
			}
		}

		/// <summary>The wrapped TatukGIS layer; replacing it (or clearing it) closes this layer until it is opened again.</summary>
		[Browsable(false)]
		public TGIS_LayerAbstract TGISLayer
		{
			get { return _TGISLayer; }
			set
			{
				if (ReferenceEquals(_TGISLayer, value))
					return;
				_TGISLayer = value;
				// The cached selection table belongs to the old layer; the next read rebuilds it.
				_SelectionInfoDataTable = null;
				if (value == null)
					_IsOpen = false;
			}
		}

		[Browsable(false)]
		public bool IsOpen
		{
			// A layer that has been cleared reads as closed, even if the flag is still set.
			get { return _IsOpen && _TGISLayer != null; }
			protected internal set
			{
				if (_IsOpen != value)
				{
					_IsOpen = value;
					OnPropertyChanged("IsOpen");
				}
			}
		}

		[Browsable(false)]
		public bool IsOpening
		{
			get { return _IsOpening; }
			protected internal set { _IsOpening = value; }
		}

		[Browsable(false)]
		public bool IsOnViewer
		{
			get { return _TGISLayer != null && _TGISLayer.Viewer != null; }
		}

		[Browsable(false)]
		public TGIS_ParamsList ParamsList
		{
			get
			{
				var vector = _TGISLayer as TGIS_LayerVector;
				return vector == null ? null : vector.ParamsList;
			}
		}

		#endregion

		#region Styling

		[Browsable(false)]
		public VectorLayerParameters VectorParameters
		{
			get
			{
				// When the layer is not open, the parameters are created unbound; OnOpened binds
				// them later. LegendManager below works the same way.
				if (_VectorParameters == null)
					_VectorParameters = new VectorLayerParameters(IsOpen ? this : null);
				return _VectorParameters;
			}
		}

		[Browsable(false)]
		public LegendManager LegendManager
		{
			get
			{
				if (_LegendManager == null)
				{
					_LegendManager = new LegendManager();
					if (IsOpen)
						_LegendManager.BindToMapLayer(this);
				}
				return _LegendManager;
			}
		}

		[Browsable(false)]
		public LabelManager LabelManager
		{
			get
			{
				if (_LabelManager == null)
					_LabelManager = new LabelManager(this);
				return _LabelManager;
			}
		}

		/// <summary>The label field the layer had when it was opened, else the layer's "Label" field if it has one.</summary>
		[Browsable(false)]
		public string DefaultLabelFieldName
		{
			get
			{
				if (!string.IsNullOrEmpty(_DefaultLabelFieldName))
					return _DefaultLabelFieldName;
				var vector = _TGISLayer as TGIS_LayerVector;
				int index = vector == null ? -1 : vector.FindField(DEFAULT_LABEL_FIELD);
				return index < 0 ? null : vector.FieldInfo(index).Name;
			}
		}

		public bool Visible
		{
			get { return _Visible; }
			set
			{
				if (_Visible != value)
				{
					_Visible = value;
					ApplyVisible();
					OnPropertyChanged("Visible");
				}
			}
		}

		/// <summary>Opacity in percent (0 transparent, 100 opaque).</summary>
		public int Transparency
		{
			// The getter reads the live layer when there is one, so the setter compares against
			// what is shown. _Transparency holds the value until OnOpened applies it. Values are
			// clamped to 0..100, so 150 becomes 100.
			get { return _TGISLayer != null ? _TGISLayer.Transparency : _Transparency; }
			set
			{
				int newValue = Math.Max(0, Math.Min(100, value));
				if (Transparency != newValue)
				{
					_Transparency = newValue;
					if (_TGISLayer != null)
						_TGISLayer.Transparency = newValue;
					OnPropertyChanged("Transparency");
				}
			}
		}

		/// <summary>Contrast (-100 to 100) of a raster layer.</summary>
		public int Contrast
		{
			get { return _Contrast; }
			set
			{
				int newValue = Math.Max(-100, Math.Min(100, value));
				if (_Contrast != newValue)
				{
					_Contrast = newValue;
					OnPropertyChanged("Contrast");
				}
			}
		}

		/// <summary>Attribute query that limits the shapes the layer shows and selects; empty shows all.</summary>
		[Browsable(false)]
		public string ScopeFilter
		{
			get { return _ScopeFilter; }
			set
			{
				if (_ScopeFilter != value)
				{
					_ScopeFilter = value;
					ApplyScopeFilter();
					OnPropertyChanged("ScopeFilter");
				}
			}
		}

		public Color SelectionColor
		{
			get { return _SelectionColor; }
			set
			{
				if (_SelectionColor != value)
				{
					_SelectionColor = value;
					ApplySelectionSettings();
					OnPropertyChanged("SelectionColor");
				}
			}
		}

		/// <summary>Opacity of the selection in percent.</summary>
		public short SelectionOpacity
		{
			get { return _SelectionOpacity; }
			set
			{
				// Math.Max returns an int already within 0..100, so the cast back to short cannot
				// overflow.
				short newValue = (short)Math.Max(0, Math.Min(100, (int)value));
				if (_SelectionOpacity != newValue)
				{
					_SelectionOpacity = newValue;
					ApplySelectionSettings();
					OnPropertyChanged("SelectionOpacity");
				}
			}
		}

		public byte SelectionWidth
		{
			get { return _SelectionWidth; }
			set
			{
				if (_SelectionWidth != value)
				{
					_SelectionWidth = value;
					ApplySelectionSettings();
					OnPropertyChanged("SelectionWidth");
				}
			}
		}

		public bool SelectionOutlineOnly
		{
			get { return _SelectionOutlineOnly; }
			set
			{
				if (_SelectionOutlineOnly != value)
				{
					_SelectionOutlineOnly = value;
					ApplySelectionSettings();
					OnPropertyChanged("SelectionOutlineOnly");
				}
			}
		}

		void ApplyVisible()
		{
			var list = ParamsList;
			// Only the first parameter section's visibility is switched.
			if (list != null && list.Count > 0)
				list[0].Visible = _Visible;
			Update();
		}

		void ApplyScopeFilter()
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			// Every shape is unhidden first, so that clearing or changing the filter brings back
			// shapes an earlier filter hid. Hidden shapes are skipped by selection and by
			// GetIntersectingShapes.
			foreach (TGIS_Shape shape in vector.Loop())
				shape.IsHidden = false;
			if (!string.IsNullOrEmpty(_ScopeFilter))
			{
				var inScope = new HashSet<int>(vector.Loop(null, _ScopeFilter).Select(s => s.Uid));
				foreach (TGIS_Shape shape in vector.Loop())
					shape.IsHidden = !inScope.Contains(shape.Uid);
			}
			Update();
		}

		void ApplySelectionSettings()
		{
			// These selection settings belong to the viewer, so the last layer that applies them
			// sets the look for every layer on that viewer.
			var viewer = _TGISLayer == null ? null : _TGISLayer.Viewer as TGIS_ViewerWnd;
			if (viewer == null)
				return;
			viewer.SelectionColor = _SelectionColor;
			viewer.SelectionTransparency = _SelectionOpacity;
			viewer.SelectionWidth = _SelectionWidth;
			viewer.SelectionOutlineOnly = _SelectionOutlineOnly;
			Update();
		}

		#endregion

		#region Opening

		public abstract bool CanOpen();

		public abstract void OpenLayer();

		/// <summary>Raised once the layer has been opened.</summary>
		[field: NonSerialized]
		public event EventHandler Opened;

		/// <summary>Called by the subclasses when their TatukGIS layer is open: applies the layer's kept settings to it.</summary>
		protected internal virtual void OnOpened()
		{
			// The kept settings are applied before Opened is raised, so handlers see a styled
			// layer.
			if (_TGISLayer != null)
				_TGISLayer.Transparency = _Transparency;

			if (_TGISLayer is TGIS_LayerVector vector)
			{
				if (_VectorParameters == null)
					_VectorParameters = new VectorLayerParameters(this);
				else
					_VectorParameters.BindToMapLayer(this);
				// A layer without a label field shows the label field list's "no labels" entry, as Apply stores it.
				if (string.IsNullOrEmpty(vector.Params.Labels.Field))
					vector.Params.Labels.Field = LabelField.EMPTY.FieldName;
				// This is captured after the "no labels" substitution, so a layer with no label
				// field keeps that entry as its default.
				_DefaultLabelFieldName = vector.Params.Labels.Field;
				if (_LegendManager != null)
					_LegendManager.BindToMapLayer(this);
				ApplyVisible();
				if (!string.IsNullOrEmpty(_ScopeFilter))
					ApplyScopeFilter();
			}

			Opened?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Viewer

		[field: NonSerialized]
		public event EventHandler AddedToViewer;

		/// <summary>Opens the layer if needed and puts it on top of the viewer's layers.</summary>
		public void AddLayerToViewer(TGIS_Viewer viewer)
		{
			if (viewer == null)
				throw new ArgumentNullException("viewer");
			// OpenLayer is not called again while an open is in progress. The overload below
			// throws if no TatukGIS layer exists yet.
			if (!IsOpen && !IsOpening)
				OpenLayer();
			AddLayerToViewer(viewer, -1);
		}

		/// <summary>Puts the layer on the viewer at <paramref name="position"/> in its drawing order (bottom is 0; -1 is the top).</summary>
		public virtual void AddLayerToViewer(TGIS_Viewer viewer, int position)
		{
			if (viewer == null)
				throw new ArgumentNullException("viewer");
			if (_TGISLayer == null)
				throw new MapLayerException("The layer is not open; it can not be added to a viewer.", this);

			// If the layer is already on this viewer, nothing happens: it is not repositioned,
			// AddedToViewer is not raised and queued work is not run. If it is on another viewer,
			// it is removed from that one first.
			if (_TGISLayer.Viewer != null)
			{
				if (ReferenceEquals(_TGISLayer.Viewer, viewer))
					return;
				RemoveLayerFromMap();
			}

			var viewerWnd = viewer as TGIS_ViewerWnd;
			if (viewerWnd == null)
				throw new NotSupportedException("Layers can only be added to a " + typeof(TGIS_ViewerWnd).Name + ".");

			// Removal deletes by name, so a layer added without a name gets the map layer's name
			// or a new GUID as 32 hex digits.
			if (string.IsNullOrEmpty(_TGISLayer.Name))
				_TGISLayer.Name = string.IsNullOrEmpty(_Name) ? Guid.NewGuid().ToString("N") : _Name;
			viewerWnd.Add(_TGISLayer);

			// The target is clamped to the top index. With 5 layers, the new one at index 4 and
			// position 1, this calls Move(3); position 9 clamps to 4, so no move.
			if (position >= 0)
			{
				int index = viewer.Items.IndexOf(_TGISLayer);
				int target = Math.Min(position, viewer.Items.Count - 1);
				if (index >= 0 && target != index)
					_TGISLayer.Move(index - target);
			}

			ApplySelectionSettings();
			OnAddedToViewer();
		}

		protected virtual void OnAddedToViewer()
		{
			AddedToViewer?.Invoke(this, EventArgs.Empty);

			if (_PendingViewerWork != null)
			{
				// The queue is detached before it runs, so work queued during the run goes to a
				// new list instead of the one being enumerated. AddedToViewer is raised before
				// this work.
				var work = _PendingViewerWork;
				_PendingViewerWork = null;
				foreach (var action in work)
					action();
			}
		}

		/// <summary>Takes the layer off its viewer; the layer stays open.</summary>
		public void RemoveLayerFromMap()
		{
			if (!IsOnViewer)
				return;
			var viewer = _TGISLayer.Viewer;
			viewer.Delete(_TGISLayer.Name);
			// The viewer may already be disposed during shutdown.
			if (!viewer.IsDisposed)
				viewer.Update();
		}

		/// <summary>Runs <paramref name="work"/> now when the layer is on a viewer, otherwise as soon as it is added to one.</summary>
		protected void RunOnlyIfOnViewer(ThreadStart work)
		{
			if (work == null)
				throw new ArgumentNullException("work");
			if (IsOnViewer)
			{
				work();
				return;
			}
			if (_PendingViewerWork == null)
				_PendingViewerWork = new List<ThreadStart>();
			_PendingViewerWork.Add(work);
		}

		/// <summary>Redraws the layer's viewer, unless updates are hushed through <see cref="UpdateHushSync"/>.</summary>
		public void Update()
		{
			if (!IsOnViewer || HushHelper.IsKeyHushed(UpdateHushSync))
				return;
			var viewer = _TGISLayer.Viewer;
			if (viewer.IsDisposed)
				return;
			// The whole visible extent is invalidated so the cached drawing is rebuilt.
			viewer.InvalidateExtent(viewer.VisibleExtent, true);
			viewer.Update();
		}

		public TGIS_CSUnits GetUnits()
		{
			if (_TGISLayer == null)
				throw new MapLayerException("The layer is not open.", this);
			// Projected units are used when known. A geographic system gives degrees, and anything
			// else gives metres.
			var projected = _TGISLayer.CS as TGIS_CSProjectedCoordinateSystem;
			if (projected != null && projected.Units != null)
				return projected.Units;
			if (_TGISLayer.CS is TGIS_CSGeographicCoordinateSystem)
				return TatukUtils.UnitsDegrees;
			return TatukUtils.UnitsMeters;
		}

		public void ZoomTo(int uid)
		{
			TatukUtils.ZoomTo(this, new[] { uid });
		}

		public void ZoomTo(IEnumerable<int> uids, int pixelBuffer)
		{
			TatukUtils.ZoomTo(this, uids, pixelBuffer);
		}

		public void ZoomToSelection()
		{
			TatukUtils.ZoomTo(this, SelectedUIDs);
		}

		public void ZoomToSelection(int pixelBuffer)
		{
			TatukUtils.ZoomTo(this, SelectedUIDs, pixelBuffer);
		}

		public void CenterMapTo(int uid)
		{
			TatukUtils.CenterTo(this, new[] { uid });
		}

		public void FlashShape(int uid)
		{
			FlashShapes(new List<int> { uid });
		}

		public void FlashShape(int uid, int times, int delay)
		{
			FlashShapes(new List<int> { uid }, times, delay);
		}

		public void FlashShapes(List<int> uids)
		{
			FlashShapes(uids, 3, 100);
		}

		/// <summary>Toggles the shapes' highlight <paramref name="times"/> times, <paramref name="delay"/> milliseconds apart, leaving their selection as it was.</summary>
		public void FlashShapes(List<int> uids, int times, int delay)
		{
			if (uids == null)
				throw new ArgumentNullException("uids");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null || !IsOnViewer)
				return;
			var shapes = uids.Select(vector.GetShape).Where(s => s != null).ToList();
			if (shapes.Count == 0)
				return;
			var viewer = _TGISLayer.Viewer as System.Windows.Forms.Control;
			// The shapes are toggled times × 2, so each one ends in its starting state. This
			// blocks the calling thread for about times × 2 × delay ms, which is 600 ms with the
			// defaults. Refresh paints at once because the thread sleeps between toggles.
			for (int i = 0; i < times * 2; i++)
			{
				foreach (var shape in shapes)
					shape.IsSelected = !shape.IsSelected;
				if (viewer != null && !viewer.IsDisposed)
					viewer.Refresh();
				// A negative delay is treated as 0.
				Thread.Sleep(Math.Max(0, delay));
			}
		}

		#endregion

		#region Shapes and fields

		public TGIS_Shape GetShape(int uid)
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			return vector == null ? null : vector.GetShape(uid);
		}

		public void DeleteShape(int uid)
		{
			DeleteShape(uid, true);
		}

		/// <summary>Deletes the shape; with <paramref name="save"/> the change is written to the layer's storage at once.</summary>
		public void DeleteShape(int uid, bool save)
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				throw new MapLayerException("The layer is not an open vector layer.", this);
			// The UID leaves the selection before the shape is deleted, so the rebuilt selection
			// info never refers to it.
			if (_SelectedUIDs.Remove(uid))
				OnSelectionChanged();
			vector.Delete(uid);
			if (save)
				vector.SaveAll();
			Update();
		}

		public void SaveAll()
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector != null)
				vector.SaveAll();
		}

		public TGIS_FieldInfo[] GetFieldInfoList()
		{
			return TatukUtils.GetFieldInfoList(this).ToArray();
		}

		public List<LegendField> GetLegendFieldList()
		{
			var fields = new List<LegendField>();
			foreach (var field in GetFieldInfoList())
			{
				LegendFieldType type;
				switch (field.FieldType)
				{
					case TGIS_FieldType.Number:
						// A Number with decimals is Numeric, otherwise Int. Boolean is Attribute,
						// and every other type is Value.
						type = field.Decimal > 0 ? LegendFieldType.Numeric : LegendFieldType.Int;
						break;
					case TGIS_FieldType.Float:
						type = LegendFieldType.Numeric;
						break;
					case TGIS_FieldType.Boolean:
						type = LegendFieldType.Attribute;
						break;
					default:
						type = LegendFieldType.Value;
						break;
				}
				fields.Add(new LegendField(type, field.Name));
			}
			return fields;
		}

		/// <summary>
		/// The distinct values of <paramref name="field"/> over the layer's shapes, sorted. More than
		/// <see cref="LegendValue.VALUE_LIST_LIMIT"/> values are cut to that many, with <see cref="LegendValue.LimitedValue"/> first.
		/// </summary>
		public BindingList<LegendValue> GetLegendFieldValueList(LegendField field)
		{
			if (field == null)
				throw new ArgumentNullException("field");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				throw new MapLayerException("The layer is not an open vector layer.", this);

			// Text values are distinct ignoring case, so "Main" and "MAIN" leave one entry,
			// whichever came first.
			var values = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
			bool numeric = field.Type == LegendFieldType.Int || field.Type == LegendFieldType.Numeric;
			var numbers = new SortedSet<double>();
			foreach (TGIS_Shape shape in vector.Loop())
			{
				object value = shape.GetField(field.Name);
				if (value == null || value is DBNull)
					continue;
				// Numeric fields are parsed so they sort by value (2 before 10). Values that do
				// not parse fall into the text list, which comes after all numbers.
				if (numeric && double.TryParse(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture),
					System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double number))
					numbers.Add(number);
				else
					values.Add(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
			}

			var texts = numbers.Select(n => n.ToString(System.Globalization.CultureInfo.InvariantCulture)).Concat(values).ToList();
			var list = new BindingList<LegendValue>();
			// Over the limit, the LimitedValue marker comes first, followed by the first
			// VALUE_LIST_LIMIT values in sorted order.
			if (texts.Count > LegendValue.VALUE_LIST_LIMIT)
			{
				list.Add(LegendValue.LimitedValue);
				texts = texts.Take(LegendValue.VALUE_LIST_LIMIT).ToList();
			}
			foreach (var text in texts)
				list.Add(new LegendValue(text));
			return list;
		}

		/// <summary>
		/// The layer's shapes that lie within <paramref name="distance"/> (layer units) of <paramref name="shape"/>, each with
		/// the integer value of its <paramref name="fieldName"/> field.
		/// </summary>
		public Dictionary<TGIS_Shape, int> GetIntersectingShapes(TGIS_Shape shape, double distance, string fieldName)
		{
			if (shape == null)
				throw new ArgumentNullException("shape");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				throw new MapLayerException("The layer is not an open vector layer.", this);

			var found = new Dictionary<TGIS_Shape, int>();
			TGIS_Extent extent = shape.Extent;
			// The search extent grows by distance on every side. For example, (0,0)-(10,5) with
			// distance 2 becomes (-2,-2)-(12,7).
			var search = TGIS_Utils.GisExtent(extent.XMin - distance, extent.YMin - distance, extent.XMax + distance, extent.YMax + distance);
			// A distance of 0 or less tests the shape itself; a null buffer also falls back to the
			// shape.
			var buffer = distance > 0 ? TatukUtils.TatukTopology.MakeBuffer(shape, distance, 8, true) : shape;
			foreach (TGIS_Shape candidate in vector.Loop(search))
			{
				if (candidate.IsHidden || !(buffer ?? shape).Intersect(candidate))
					continue;
				// With no field name, the value is the UID. A null value becomes 0, and text that
				// is not numeric makes Convert.ToInt32 throw.
				object value = string.IsNullOrEmpty(fieldName) ? candidate.Uid : candidate.GetField(fieldName);
				found[candidate] = value == null || value is DBNull ? 0 : System.Convert.ToInt32(value);
			}
			return found;
		}

		#endregion

		#region Selection

		[field: NonSerialized]
		public event EventHandler SelectionChanged;

		[field: NonSerialized]
		public event CustomSelectionInfoActionRequestedEventHandler CustomSelectionInfoActionRequested;

		/// <summary>The UIDs of the selected shapes, in the order they were selected (the same collection object every time).</summary>
		[Browsable(false)]
		public ReadOnlyCollection<int> SelectedUIDs
		{
			get
			{
				// AsReadOnly wraps the list without copying, so the same view shows later changes.
				// The getter syncs first, so a plain read can raise SelectionChanged.
				if (_SelectedUIDsView == null)
					_SelectedUIDsView = _SelectedUIDs.AsReadOnly();
				SyncSelectionFromShapes();
				return _SelectedUIDsView;
			}
		}

		/// <summary>The attributes of the selected shapes (at most <see cref="SelectionInfoLimit"/> rows) with a <see cref="SELECTIONINFO_UIDCOLUMN"/> column.</summary>
		[Browsable(false)]
		public DataTable SelectionInfoDataTable
		{
			get
			{
				if (_SelectionInfoDataTable == null)
					_SelectionInfoDataTable = BuildSelectionInfoDataTable();
				return _SelectionInfoDataTable;
			}
		}

		[Browsable(false)]
		public int SelectionInfoLimit
		{
			get { return _SelectionInfoLimit; }
			set
			{
				if (_SelectionInfoLimit != value)
				{
					_SelectionInfoLimit = value;
					RefreshSelectionInfo();
				}
			}
		}

		/// <summary>Text of the selection-info menu item that raises <see cref="CustomSelectionInfoActionRequested"/>; empty hides it.</summary>
		[Browsable(false)]
		public string CustomSelectionInfoMenuItemText
		{
			get { return _CustomSelectionInfoMenuItemText; }
			set { _CustomSelectionInfoMenuItemText = value; }
		}

		/// <summary>Centreline miles of the selected shapes.</summary>
		[Browsable(false)]
		public decimal RoadSelectionMiles
		{
			get { return SelectedMiles(null); }
		}

		/// <summary>Lane miles of the selected shapes (length times the shape's Lanes field).</summary>
		[Browsable(false)]
		public decimal RoadSelectionLaneMiles
		{
			get { return SelectedMiles("Lanes"); }
		}

		decimal SelectedMiles(string multiplierField)
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null || _SelectedUIDs.Count == 0)
				return 0m;
			// If the Lanes field is missing, lane miles are 0. Only arcs count, and a null Lanes
			// value counts the arc as 0.
			if (multiplierField != null && vector.FindField(multiplierField) < 0)
				return 0m;
			TGIS_CSUnits units = GetUnits();
			double miles = 0;
			foreach (int uid in SelectedUIDs)
			{
				var shape = vector.GetShape(uid);
				if (shape == null || shape.ShapeType != TGIS_ShapeType.Arc)
					continue;
				double factor = 1;
				if (multiplierField != null)
				{
					object value = shape.GetField(multiplierField);
					factor = value == null || value is DBNull ? 0 : System.Convert.ToDouble(value);
				}
				// Layer units are converted to base units and then to miles. For example, a 5280
				// ft arc with Lanes = 2 gives 1609.344 m, which is 1 mile, times 2 = 2.00.
				miles += units.ToBase(shape.Length()) / METERS_PER_MILE * factor;
			}
			// Math.Round on a decimal rounds half to even, so 1.125 becomes 1.12.
			return Math.Round((decimal)miles, 2);
		}

		public void SelectShape(int uid)
		{
			SelectShape(uid, false);
		}

		/// <summary>Selects the shape; with <paramref name="clearPrevious"/> it becomes the only selected shape.</summary>
		public void SelectShape(int uid, bool clearPrevious)
		{
			SelectShapes(new[] { uid }, clearPrevious);
		}

		public void SelectShapes(IEnumerable<int> uids, bool clearPrevious)
		{
			if (uids == null)
				throw new ArgumentNullException("uids");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			// Sync happens first, so a clearPrevious also clears shapes selected in the viewer.
			SyncSelectionFromShapes();
			if (clearPrevious)
				ClearSelectionCore();
			foreach (int uid in uids)
			{
				var shape = vector.GetShape(uid);
				// Missing, hidden and already selected UIDs are skipped, so the list has no
				// duplicates and keeps its order. SelectionChanged is raised even when nothing was
				// added.
				if (shape == null || shape.IsHidden || _SelectedUIDs.Contains(uid))
					continue;
				_SelectedUIDs.Add(uid);
				if (_SelectionsVisible)
					shape.IsSelected = true;
			}
			OnSelectionChanged();
			Update();
		}

		/// <summary>Selects the shapes that touch <paramref name="extent"/>.</summary>
		public void SelectShapes(Extent extent, bool clearPrevious)
		{
			if (extent == null)
				throw new ArgumentNullException("extent");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			var uids = vector.Loop((TGIS_Extent)extent).Select(s => s.Uid).ToList();
			SelectShapes(uids, clearPrevious);
		}

		public void DeselectShape(int uid)
		{
			// If the shape no longer exists, only its UID is dropped.
			var shape = GetShape(uid);
			if (shape != null)
				DeselectShape(shape);
			else if (_SelectedUIDs.Remove(uid))
				OnSelectionChanged();
		}

		public void DeselectShape(TGIS_Shape shape)
		{
			if (shape == null)
				throw new ArgumentNullException("shape");
			SyncSelectionFromShapes();
			shape.IsSelected = false;
			if (_SelectedUIDs.Remove(shape.Uid))
			{
				OnSelectionChanged();
				Update();
			}
		}

		/// <summary>Selects the unselected shapes among <paramref name="uids"/> and deselects the selected ones.</summary>
		public void ToggleShapeSelect(params int[] uids)
		{
			if (uids == null)
				throw new ArgumentNullException("uids");
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			SyncSelectionFromShapes();
			foreach (int uid in uids)
			{
				var shape = vector.GetShape(uid);
				if (_SelectedUIDs.Remove(uid))
				{
					if (shape != null)
						shape.IsSelected = false;
				}
				else if (shape != null && !shape.IsHidden)
				{
					_SelectedUIDs.Add(uid);
					shape.IsSelected = _SelectionsVisible;
				}
			}
			OnSelectionChanged();
			Update();
		}

		public void ClearSelections()
		{
			ClearSelections(true);
		}

		/// <summary>Deselects every shape; <paramref name="update"/> redraws the viewer afterwards.</summary>
		public void ClearSelections(bool update)
		{
			SyncSelectionFromShapes();
			// Nothing was selected, so no event is raised and nothing is redrawn.
			if (_SelectedUIDs.Count == 0)
				return;
			ClearSelectionCore();
			OnSelectionChanged();
			if (update)
				Update();
		}

		void ClearSelectionCore()
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector != null)
			{
				foreach (int uid in _SelectedUIDs)
				{
					var shape = vector.GetShape(uid);
					if (shape != null)
						shape.IsSelected = false;
				}
			}
			_SelectedUIDs.Clear();
		}

		/// <summary>Shows or hides the selection on the map; the selection itself is kept.</summary>
		public void ToggleSelectionsVisible(bool visible)
		{
			// Sync has to happen before the flag changes. Once _SelectionsVisible is false,
			// SyncSelectionFromShapes stops reading the shapes, and a sync after hiding would find
			// every UID deselected and drop it.
			SyncSelectionFromShapes();
			_SelectionsVisible = visible;
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			foreach (int uid in _SelectedUIDs)
			{
				var shape = vector.GetShape(uid);
				if (shape != null)
					shape.IsSelected = visible;
			}
			if (visible)
				ApplySelectionSettings();
			Update();
		}

		/// <summary>Asks the program for its own action on the shape (the selection-info custom menu item).</summary>
		public void CustomSelectionActionRequested(int uid)
		{
			CustomSelectionInfoActionRequested?.Invoke(this, new CustomSelectionInfoActionRequestedEventArgs(uid));
		}

		/// <summary>Takes in selections made on the shapes directly (e.g. by clicking in the viewer).</summary>
		void SyncSelectionFromShapes()
		{
			var vector = _TGISLayer as TGIS_LayerVector;
			if (vector == null || !_SelectionsVisible)
				return;
			// Syncing is skipped while the selection is hidden, because IsSelected then no longer
			// reflects it. This pass drops UIDs whose shape is gone or deselected. It then appends
			// newly selected shapes in layer order, walking the whole layer on every call.
			bool changed = _SelectedUIDs.RemoveAll(uid => { var s = vector.GetShape(uid); return s == null || !s.IsSelected; }) > 0;
			foreach (TGIS_Shape shape in vector.Loop())
			{
				if (shape.IsSelected && !_SelectedUIDs.Contains(shape.Uid))
				{
					_SelectedUIDs.Add(shape.Uid);
					changed = true;
				}
			}
			if (changed)
				OnSelectionChanged();
		}

		protected virtual void OnSelectionChanged()
		{
			// The table is rebuilt before the event, so handlers read the new selection.
			RefreshSelectionInfo();
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		void RefreshSelectionInfo()
		{
			// The table is only rebuilt once it has been read at least once.
			if (_SelectionInfoDataTable == null)
				return;
			_SelectionInfoDataTable = BuildSelectionInfoDataTable();
			OnPropertyChanged("SelectionInfoDataTable");
		}

		DataTable BuildSelectionInfoDataTable()
		{
			if (!IsOpen || Type != LayerType.Vector)
				return new DataTable(Name);
			DataTable table = TatukUtils.GetDataTable(this, true);
			table.TableName = Name;
			var vector = (TGIS_LayerVector)_TGISLayer;
			foreach (int uid in _SelectedUIDs.ToList())
			{
				// The limit counts rows actually added; UIDs with no shape do not count. -1 means
				// no limit.
				if (_SelectionInfoLimit != ALL_SELECTION_INFO_RECORDS && table.Rows.Count >= _SelectionInfoLimit)
					break;
				var shape = vector.GetShape(uid);
				if (shape == null)
					continue;
				DataRow row = table.NewRow();
				foreach (DataColumn column in table.Columns)
				{
					if (column.ColumnName.Equals(SELECTIONINFO_UIDCOLUMN, StringComparison.OrdinalIgnoreCase))
					{
						row[column] = uid;
						continue;
					}
					object value = shape.GetField(column.ColumnName);
					try
					{
						// A value that cannot convert to the column type becomes DBNull instead of
						// failing the whole table.
						row[column] = value == null ? DBNull.Value : System.Convert.ChangeType(value, column.DataType, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
					{
						row[column] = DBNull.Value;
					}
				}
				table.Rows.Add(row);
			}
			// Rows are left Unchanged, so consumers see no pending edits.
			table.AcceptChanges();
			return table;
		}

		#endregion

		#region Copying and equality

		public abstract object Clone();

		/// <summary>Copies this layer's settings (names, styling, legend, selection look) into <paramref name="copy"/>.</summary>
		protected void CreateDeepCopy(MapLayer copy)
		{
			if (copy == null)
				throw new ArgumentNullException("copy");
			copy._Name = _Name;
			copy._DisplayName = _DisplayName;
			copy._Type = _Type;
			copy._VectorTypes = _VectorTypes;
			// The property is used rather than the field, so the copy gets the live transparency.
			copy._Transparency = Transparency;
			copy._Contrast = _Contrast;
			copy._Visible = _Visible;
			copy._SelectionColor = _SelectionColor;
			copy._SelectionOpacity = _SelectionOpacity;
			copy._SelectionWidth = _SelectionWidth;
			copy._SelectionOutlineOnly = _SelectionOutlineOnly;
			copy._SelectionInfoLimit = _SelectionInfoLimit;
			copy._CustomSelectionInfoMenuItemText = _CustomSelectionInfoMenuItemText;
			copy._ScopeFilter = _ScopeFilter;
			if (_VectorParameters != null)
			{
				copy.VectorParameters.CopyFrom(_VectorParameters);
			}
			// An empty legend is not cloned, and the copy keeps its lazy one. The selection, the
			// ID and the selection visibility are not copied.
			if (_LegendManager != null && _LegendManager.Count > 0)
			{
				copy._LegendManager = _LegendManager.Clone();
				if (copy.IsOpen)
					copy._LegendManager.BindToMapLayer(copy);
			}
		}

		public abstract bool Equals(MapLayer other);

		public override bool Equals(object obj)
		{
			return Equals(obj as MapLayer);
		}

		public override int GetHashCode()
		{
			// The hash depends only on the type, so it stays stable while names and settings
			// change. Layers of one type all share it.
			return GetType().GetHashCode();
		}

		public override string ToString()
		{
			return GetType().Name + ": " + DisplayName;
		}

		#endregion

		#region INotifyPropertyChanged

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region IDisposable

		[field: NonSerialized]
		public event EventHandler Disposed;

		[field: NonSerialized]
		public event EventHandler Disposing;

		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		[Browsable(false)]
		public bool IsDisposing
		{
			get { return _IsDisposing; }
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A finalizer call does nothing, and re-entry during disposal is ignored.
			if (!disposing || _Disposed || _IsDisposing)
				return;
			// The lock is created on the first dispose. CompareExchange gives racing threads the
			// same object.
			Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
			lock (_DisposeLock)
			{
				_IsDisposing = true;
				// Disposing is raised before teardown, while the layer is still usable.
				Disposing?.Invoke(this, EventArgs.Empty);
				try
				{
					if (_LegendManager != null)
						_LegendManager.Dispose();
					if (_VectorParameters != null)
						_VectorParameters.Dispose();
					// The layer is removed by name while it still exists, and only then disposed.
					RemoveLayerFromMap();
					if (_TGISLayer != null)
						_TGISLayer.Dispose();
				}
				catch (Exception ex)
				{
					// A failure is logged, and the layer is still marked disposed.
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") disposing map layer '" + _Name + "': " + ex.Message, typeof(MapLayer).Name);
				}
				_LegendManager = null;
				_VectorParameters = null;
				_TGISLayer = null;
				_IsOpen = false;
				_Disposed = true;
				_IsDisposing = false;
			}
			Disposed?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
