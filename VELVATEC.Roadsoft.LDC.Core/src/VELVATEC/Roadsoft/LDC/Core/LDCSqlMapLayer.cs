/*
 * A SQL-backed map layer that works out its Roadsoft layer type once, from the layer name, when it
 * is constructed. For township layers it can build a default legend, with one randomly coloured
 * polygon style per FIPSCODE read from the layer's feature table. Two instances are equal when
 * they share a connection and have the same layer name, ignoring case. Clone rebuilds the layer
 * from its connection and name, reopens it if the source is open, and then deep-copies the
 * remaining state.
 */
using System;
using System.ComponentModel;
using System.Threading;
using DALRINOR.Common.DB.PCL;
using DALRINOR.MapComponent;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
	/// <summary>
	/// The LDC implementation of a SqlMapLayer.
	/// </summary>
	[Serializable]
	public class LDCSqlMapLayer : SqlMapLayer, INotifyPropertyChanged, IEquatable<LDCSqlMapLayer>
	{
		#region Variables
		/// <summary>
		/// Set once in the constructor from the layer name; there is no setter.
		/// </summary>
		private RoadsoftLayerType _LayerType;
		#endregion Variables

		#region Constructor

		/// <summary>
		/// Intializes a new LDCSqlMapLayer.
		/// </summary>
		/// <param name="connectionInfo">Contains the properties necessary to connect to a database.</param>
		/// <param name="layerName">Name of the database layer.</param>
		public LDCSqlMapLayer(IDBConnectionProvider connectionInfo, string layerName)
			: base(connectionInfo, layerName)
		{
			_LayerType = SharedUtils.GetLayerForTatukLayerName(layerName);
		}

		#endregion Constructor

		#region Properties

		public RoadsoftLayerType LayerType
		{
			get { return _LayerType; }
		}

		#endregion Properties

		#region Methods

		public void ApplyDefaultLegend()
		{
			// Only township layers get a default legend; every other type returns without touching
			// LegendManager.
			if (this.LayerType != RoadsoftLayerType.Township)
				return;

			// The work is wrapped in a delegate so RunOnlyIfOnViewer decides whether it runs.
			ThreadStart ts = () =>
			{
				// The feature table is named by appending "_FEA" to the layer name, e.g. layer
				// "Townships" reads "Townships_FEA".
				string sql = @"SELECT FIPSCODE, Name FROM " + LayerName + "_FEA";

				using (var dt = Inline.GetDataTable(ConnectionInfo, sql, null))
				{
					// With no rows the legend is left as it was, and LayerVectorType is not set.
					if (dt.Rows.Count == 0)
						return;

					// A single Value field keyed on FIPSCODE is shared by every query added below
					// and is labelled with the layer type's name.
					LegendField field = new LegendField(LegendFieldType.Value, "FIPSCODE", LayerType.ToString());

					foreach (System.Data.DataRow row in dt.Rows)
					{
						string code = row["FIPSCODE"].ToSafeString();

						// Rows with a blank code get no legend entry.
						if (string.IsNullOrEmpty(code))
							continue;

						LegendValue value = new LegendValue(code, row["Name"].ToString());
						LegendQuery query = new LegendQuery(field, value);
						// Each code adds one query, and its returned parameters are styled with a
						// random colour and an outline width of -1.
						var parameters = this.LegendManager.AddQuery(query);

						parameters.Polygon.Color = TatukUtils.GetRandomColor(true);
						parameters.Polygon.OutlineWidth = -1;
					}

					// Reached only when at least one row was read.
					this.LegendManager.LayerVectorType = VectorType.Polygon;
				}
			};

			RunOnlyIfOnViewer(ts);
		}

		public override bool CanOpen()
		{
			string failureMessage = string.Empty;
			// The failure message is discarded; callers that need it use the overload below.
			return CanOpen(out failureMessage);
		}

		public bool CanOpen(out string failureMessage)
		{
			return SqlMapLayer.CanOpenLayer(ConnectionInfo, LayerName, out failureMessage);
		}

		public override object Clone()
		{
			LDCSqlMapLayer copy = new LDCSqlMapLayer(ConnectionInfo, LayerName);
			// The copy is opened before CreateDeepCopy runs, so it is already open when the state
			// is copied.
			if (IsOpen)
				copy.OpenLayer();
			CreateDeepCopy(copy);
			return copy;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LDCSqlMapLayer);
		}

		public override bool Equals(MapLayer other)
		{
			return Equals(other as LDCSqlMapLayer);
		}

		public bool Equals(LDCSqlMapLayer mapLayer)
		{
			// The cast to object avoids calling the overloaded ==, which calls back into this
			// method and would recurse.
			if ((object)mapLayer == null)
				return false;

			// A layer named "Township" equals one named "TOWNSHIP" on an equal connection.
			return (ConnectionInfo.Equals(mapLayer.ConnectionInfo) && LayerName.Equals(mapLayer.LayerName, StringComparison.OrdinalIgnoreCase));
		}

		public override int GetHashCode()
		{
			// The base hash already covers the layer name ignoring case, as Equals compares it.
			return base.GetHashCode();
		}

		///So the log viewer can read it with some semblance of clarity
		public override string ToString()
		{
			// Produces, e.g., "LDCSqlMapLayer: Towns (Township on <connection text>)".
			return string.Format("LDCSqlMapLayer: {0} ({1} on {2})", DisplayName, LayerName, ConnectionInfo.ToString());
		}

		public static bool operator ==(LDCSqlMapLayer lhs, LDCSqlMapLayer rhs)
		{
			// Two nulls are equal, and null is never equal to an instance.
			if ((object)lhs == null)
				return (object)rhs == null;

			return lhs.Equals(rhs);
		}

		public static bool operator !=(LDCSqlMapLayer lhs, LDCSqlMapLayer rhs)
		{
			// Defined as the exact negation of ==.
			return !(lhs == rhs);
		}

		#endregion Methods
	}
}
