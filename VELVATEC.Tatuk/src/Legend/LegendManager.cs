using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

using DALRINOR.MapComponent;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace DALRINOR.Common.Utils
{
	/// <summary>
	/// The legend of a map layer: an ordered list of items, each drawing the shapes its query selects with its own
	/// parameters (item n uses the layer's parameter section n + 1). Legends are saved to and loaded from files.
	/// </summary>
	public class LegendManager : BindingList<VectorLayerLegendParameters>, IDisposable
	{
		public const string LEGEND_FILE_EXTENSION = ".legend";
		const string LEGEND_FILE_FILTER = "Legend files (*" + LEGEND_FILE_EXTENSION + ")|*" + LEGEND_FILE_EXTENSION + "|All files (*.*)|*.*";
		static readonly string[] FEATURE_NAMES = { "Point", "Line", "Polygon", "Labels" };

		MapLayer _MapLayer;
		VectorType _LayerVectorType = VectorType.NotSet;
		string _FilePath;
		bool _Rebinding;
		bool _Disposed;

		public delegate void LegendEventHandler(object sender, LegendEventArgs e);

		public class LegendEventArgs : EventArgs
		{
			public LegendEventArgs(string name, string filePath)
			{
				Name = name;
				FilePath = filePath;
			}

			public string Name { get; private set; }

			public string FilePath { get; private set; }
		}

		public event LegendEventHandler Saved;

		public event EventHandler Loaded;

		public event EventHandler Cleared;

		public event EventHandler LegendItemsModified;

		/// <summary>The name of the saved legend (its file name); null while the legend is not saved.</summary>
		public string Name
		{
			get { return _FilePath == null ? null : Path.GetFileNameWithoutExtension(_FilePath); }
		}

		public MapLayer MapLayer
		{
			get { return _MapLayer; }
		}

		/// <summary>Which parameters of the items draw: points, lines or polygons. Taken from the layer when not set.</summary>
		public VectorType LayerVectorType
		{
			get
			{
				if (_LayerVectorType == VectorType.NotSet && _MapLayer != null)
					return _MapLayer.VectorTypes;
				return _LayerVectorType;
			}
			set { _LayerVectorType = value; }
		}

		#region Items

		/// <summary>Adds an item for <paramref name="query"/> styled like the layer, or returns the item the query already has.</summary>
		public VectorLayerLegendParameters AddQuery(LegendQuery query)
		{
			if (query == null)
				throw new ArgumentNullException("query");
			int index = IndexOf(query);
			if (index >= 0)
				return this[index];
			var item = new VectorLayerLegendParameters(query.Field, query.MinValue, query.MaxValue);
			if (_MapLayer != null && _MapLayer.IsOpen)
				item.CopyFrom(_MapLayer.VectorParameters);
			Add(item);
			return item;
		}

		public void Add_VLLP(VectorLayerLegendParameters item)
		{
			Add(item);
		}

		public bool Contains(LegendQuery query)
		{
			return IndexOf(query) >= 0;
		}

		public int IndexOf(LegendQuery query)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Query.Equals(query))
					return i;
			}
			return -1;
		}

		public void MoveUp_VLLP(VectorLayerLegendParameters item, ref int newIndex)
		{
			Move(item, -1, ref newIndex);
		}

		public void MoveDown_VLLP(VectorLayerLegendParameters item, ref int newIndex)
		{
			Move(item, 1, ref newIndex);
		}

		void Move(VectorLayerLegendParameters item, int step, ref int newIndex)
		{
			int index = IndexOf(item);
			newIndex = index;
			if (index < 0 || index + step < 0 || index + step >= Count)
				return;
			bool raise = RaiseListChangedEvents;
			RaiseListChangedEvents = false;
			try
			{
				Items.RemoveAt(index);
				Items.Insert(index + step, item);
			}
			finally
			{
				RaiseListChangedEvents = raise;
			}
			newIndex = index + step;
			Rebind();
			ResetBindings();
		}

		protected override void InsertItem(int index, VectorLayerLegendParameters item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			base.InsertItem(index, item);
			if (!_Rebinding && IsBindable)
			{
				if (index == Count - 1)
					item.BindToMapLayer(_MapLayer);
				else
					Rebind();
			}
		}

		protected override void RemoveItem(int index)
		{
			var item = this[index];
			if (item.IsBound)
				item.UnbindFromMapLayer();
			base.RemoveItem(index);
			foreach (var other in this.Where(o => o.IsBound))
				other.Reindex();
		}

		protected override void ClearItems()
		{
			UnbindAll();
			base.ClearItems();
		}

		/// <summary>Removes every item; the legend keeps its name.</summary>
		public void ClearLegendItems()
		{
			Clear();
			OnLegendItemsModified();
		}

		/// <summary>Removes every item and forgets the saved legend.</summary>
		public void ClearLegend()
		{
			Clear();
			_FilePath = null;
			Cleared?.Invoke(this, EventArgs.Empty);
			OnLegendItemsModified();
		}

		/// <summary>Tells listeners the items changed and redraws the layer.</summary>
		public void OnLegendItemsModified()
		{
			LegendItemsModified?.Invoke(this, EventArgs.Empty);
			if (_MapLayer != null)
				_MapLayer.Update();
		}

		/// <summary>The legend no longer matches its saved file: it becomes unnamed until saved again.</summary>
		public void Forget()
		{
			_FilePath = null;
		}

		/// <summary>Gives every item the label settings <paramref name="labels"/>, so labels show on all the legend's shapes.</summary>
		public void SetLabels(LabelParameters labels)
		{
			if (labels == null)
				throw new ArgumentNullException("labels");
			foreach (var item in this)
				FeatureParameters.CopyValues(labels, item.Labels);
		}

		/// <summary>
		/// Marks as hidden the items whose query finds no shape in the layer, and keeps them out of the printed legend.
		/// </summary>
		public void InspectForVisibility()
		{
			var vector = _MapLayer == null ? null : _MapLayer.TGISLayer as TGIS_LayerVector;
			if (vector == null)
				return;
			foreach (var item in this)
			{
				item.Hidden = vector.FindFirst(null, item.Query.QueryString) == null;
				if (item.Hidden && item.IsBound)
				{
					item.Point.ShowLegend = false;
					item.Line.ShowLegend = false;
					item.Polygon.ShowLegend = false;
				}
			}
		}

		#endregion

		#region Binding

		bool IsBindable
		{
			get { return _MapLayer != null && _MapLayer.IsOpen && _MapLayer.TGISLayer is TGIS_LayerVector; }
		}

		/// <summary>Draws the legend on <paramref name="mapLayer"/>: the items' sections are (re)created there in list order.</summary>
		public void BindToMapLayer(MapLayer mapLayer)
		{
			if (mapLayer == null)
				throw new ArgumentNullException("mapLayer");
			UnbindAll();
			_MapLayer = mapLayer;
			Rebind();
		}

		void Rebind()
		{
			if (!IsBindable)
				return;
			_Rebinding = true;
			try
			{
				UnbindAll();
				foreach (var item in this)
					item.BindToMapLayer(_MapLayer);
			}
			finally
			{
				_Rebinding = false;
			}
		}

		/// <summary>Unbinds the bound items, last section first, so the sections still to go keep their indexes.</summary>
		void UnbindAll()
		{
			foreach (var item in this.Where(i => i.IsBound).OrderByDescending(i => i.Index).ToList())
				item.UnbindFromMapLayer();
		}

		#endregion

		#region Copying

		/// <summary>An unbound copy of the legend (same name, items and styles).</summary>
		public LegendManager Clone()
		{
			var copy = new LegendManager();
			copy._FilePath = _FilePath;
			copy._LayerVectorType = LayerVectorType;
			foreach (var item in this)
				copy.Add(CopyItem(item));
			return copy;
		}

		public void ImportFromLegendManager(LegendManager other)
		{
			ImportFromLegendManager(other, null);
		}

		/// <summary>Takes over the items, name and type of <paramref name="other"/>; with <paramref name="labels"/> the items get those label settings.</summary>
		public void ImportFromLegendManager(LegendManager other, LabelParameters labels)
		{
			if (other == null)
				throw new ArgumentNullException("other");
			var items = other.Select(CopyItem).ToList();
			Clear();
			_FilePath = other._FilePath;
			_LayerVectorType = other.LayerVectorType;
			foreach (var item in items)
				Add(item);
			if (labels != null)
				SetLabels(labels);
			// A legend taken over with its file is that saved legend now: its listeners hear of it as of a save.
			if (_FilePath != null)
				Saved?.Invoke(this, new LegendEventArgs(Name, _FilePath));
			OnLegendItemsModified();
		}

		static VectorLayerLegendParameters CopyItem(VectorLayerLegendParameters item)
		{
			var copy = new VectorLayerLegendParameters(item.Query.Field, item.Query.MinValue, item.Query.MaxValue);
			copy.CopyFrom(item);
			copy.Hidden = item.Hidden;
			copy.MinVisibleScale = item.MinVisibleScale;
			copy.MaxVisibleScale = item.MaxVisibleScale;
			return copy;
		}

		#endregion

		#region Files

		/// <summary>Saves the legend to its file, asking for one when it has none.</summary>
		public void Save()
		{
			string path = _FilePath;
			if (string.IsNullOrEmpty(path))
			{
				using (var dialog = new SaveFileDialog { Filter = LEGEND_FILE_FILTER, DefaultExt = LEGEND_FILE_EXTENSION, AddExtension = true })
				{
					if (dialog.ShowDialog() != DialogResult.OK)
						return;
					path = dialog.FileName;
				}
			}
			Save(path);
		}

		void Save(string path)
		{
			var root = new XElement("Legend", new XAttribute("VectorType", LayerVectorType.ToString()));
			foreach (var item in this)
			{
				var query = item.Query;
				var element = new XElement("Item",
					new XAttribute("Hidden", item.Hidden),
					new XAttribute("MinScale", item.MinVisibleScale.ToString("R", CultureInfo.InvariantCulture)),
					new XAttribute("MaxScale", item.MaxVisibleScale.ToString("R", CultureInfo.InvariantCulture)),
					new XElement("Field",
						new XAttribute("Type", query.Field.Type.ToString()),
						new XAttribute("Name", query.Field.Name),
						new XAttribute("FriendlyName", query.Field.FriendlyName ?? string.Empty)),
					ValueElement("Min", query.MinValue));
				if (query.MaxValue != null)
					element.Add(ValueElement("Max", query.MaxValue));
				foreach (string featureName in FEATURE_NAMES)
					element.Add(FeatureElement(featureName, FeatureOf(item, featureName)));
				root.Add(element);
			}
			new XDocument(root).Save(path);
			_FilePath = path;
			Saved?.Invoke(this, new LegendEventArgs(Name, path));
		}

		/// <summary>Asks for a legend file and loads it.</summary>
		public void Load()
		{
			using (var dialog = new OpenFileDialog { Filter = LEGEND_FILE_FILTER, CheckFileExists = true })
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				Load(dialog.FileName);
			}
		}

		/// <summary>Replaces the items with those saved in <paramref name="path"/>.</summary>
		public void Load(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentNullException("path");
			if (!File.Exists(path))
				throw new FileNotFoundException("Legend file not found.", path);

			XElement root = XDocument.Load(path).Root;
			if (root == null || root.Name != "Legend")
				throw new InvalidDataException("'" + path + "' is not a legend file.");

			var items = new List<VectorLayerLegendParameters>();
			foreach (var element in root.Elements("Item"))
			{
				var fieldElement = element.Element("Field");
				var field = new LegendField(
					(LegendFieldType)Enum.Parse(typeof(LegendFieldType), (string)fieldElement.Attribute("Type")),
					(string)fieldElement.Attribute("Name"),
					(string)fieldElement.Attribute("FriendlyName"));
				var item = new VectorLayerLegendParameters(field, ReadValue(element.Element("Min")), ReadValue(element.Element("Max")));
				foreach (string featureName in FEATURE_NAMES)
					ReadFeature(element.Element(featureName), FeatureOf(item, featureName));
				item.Hidden = (bool)element.Attribute("Hidden");
				item.MinVisibleScale = double.Parse((string)element.Attribute("MinScale"), CultureInfo.InvariantCulture);
				item.MaxVisibleScale = double.Parse((string)element.Attribute("MaxScale"), CultureInfo.InvariantCulture);
				items.Add(item);
			}

			Clear();
			_LayerVectorType = (VectorType)Enum.Parse(typeof(VectorType), (string)root.Attribute("VectorType"));
			foreach (var item in items)
				Add(item);
			_FilePath = path;
			Loaded?.Invoke(this, EventArgs.Empty);
			OnLegendItemsModified();
		}

		/// <summary>The point, line, polygon and label settings of <paramref name="parameters"/> as text, written as a legend file writes an item's
		/// but from the layer's own parameters, whose sizes keep their sign (below zero pixels, above twips).</summary>
		public static string SaveParameters(VectorLayerParameters parameters)
		{
			return new XElement("Parameters", FEATURE_NAMES.Select(name => FeatureElement(name, (TGIS_ParamsFeature)FeatureOf(parameters, name)))).ToString();
		}

		/// <summary>Gives <paramref name="parameters"/> the settings <see cref="SaveParameters"/> wrote.</summary>
		public static void LoadParameters(string text, VectorLayerParameters parameters)
		{
			XElement root = XElement.Parse(text);
			foreach (string name in FEATURE_NAMES)
				ReadFeature(root.Element(name), (TGIS_ParamsFeature)FeatureOf(parameters, name));
		}

		/// <summary>Deletes the legend's saved file and empties the legend.</summary>
		public void Delete()
		{
			if (!string.IsNullOrEmpty(_FilePath) && File.Exists(_FilePath))
				File.Delete(_FilePath);
			ClearLegend();
		}

		static FeatureParameters FeatureOf(VectorLayerParameters item, string featureName)
		{
			switch (featureName)
			{
				case "Point": return item.Point;
				case "Line": return item.Line;
				case "Polygon": return item.Polygon;
				default: return item.Labels;
			}
		}

		static XElement ValueElement(string name, LegendValue value)
		{
			return new XElement(name, new XAttribute("Value", value.Value), new XAttribute("Description", value.ValueDescription));
		}

		static LegendValue ReadValue(XElement element)
		{
			return element == null ? null : new LegendValue((string)element.Attribute("Value"), (string)element.Attribute("Description"));
		}

		/// <summary>The feature's settings that convert to and from text (colours, sizes, styles, fonts ...).</summary>
		static IEnumerable<PropertyInfo> StoredProperties(object feature)
		{
			return feature.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.Name.EndsWith("Ole", StringComparison.Ordinal))
				.Where(p =>
				{
					TypeConverter converter = TypeDescriptor.GetConverter(p.PropertyType);
					return !typeof(System.Drawing.Image).IsAssignableFrom(p.PropertyType)
						&& converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string));
				});
		}

		static XElement FeatureElement(string name, object feature)
		{
			var element = new XElement(name);
			foreach (var property in StoredProperties(feature))
			{
				object value = property.GetValue(feature, null);
				if (value != null)
					element.Add(new XElement("Setting", new XAttribute("Name", property.Name),
						TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value)));
			}
			return element;
		}

		static void ReadFeature(XElement element, object feature)
		{
			if (element == null)
				return;
			var properties = StoredProperties(feature).ToDictionary(p => p.Name);
			foreach (var setting in element.Elements("Setting"))
			{
				if (properties.TryGetValue((string)setting.Attribute("Name"), out PropertyInfo property))
					property.SetValue(feature, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(setting.Value), null);
			}
		}

		#endregion

		public void Dispose()
		{
			if (_Disposed)
				return;
			_Disposed = true;
			UnbindAll();
			foreach (var item in this.ToList())
				item.Dispose();
			RaiseListChangedEvents = false;
			Items.Clear();
			_MapLayer = null;
		}
	}
}
