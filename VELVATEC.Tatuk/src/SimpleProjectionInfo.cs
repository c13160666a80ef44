using System;
using System.Diagnostics;
using System.ComponentModel;

using TatukGeo = TatukGIS.NDK.TGIS_Utils;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// PropertyChanged is excluded below, so subscribers are never serialized with the data.
	/// </summary>
	[Serializable]
	public class SimpleProjectionInfo : INotifyPropertyChanged
	{
		public SimpleProjectionInfo()
		{
			// -1 marks "no EPSG". The fields are set directly, so no event fires and no lookup
			// runs.
			this._EPSG = -1;
			this._WKT = String.Empty;
		}

		public SimpleProjectionInfo(int epsg)
		{
			// Here _EPSG starts at 0, so passing 0 changes nothing and WKT stays null. An unknown
			// code throws VELVATECTatukException.
			this.EPSG = epsg;
		}

		public SimpleProjectionInfo(string wkt)
		{
			// Setting WKT never updates EPSG.
			this.WKT = wkt;
		}

		public string WKT
		{
			get { return this._WKT; }
			set 
			{
				if (this._WKT != value)
				{
					this._WKT = value;
					this.OnPropertyChanged("WKT");
				}
			}
		}

		int _EPSG;
		string _WKT;


		public int EPSG
		{
			get { return this._EPSG; }
			set 
			{
				if (this._EPSG != value)
				{
					this._EPSG = value;
					this.OnPropertyChanged("EPSG");
					// The EPSG event fires before the lookup, so if the lookup throws, EPSG
					// already holds the new value.
					this.SetWKTByEPSG(this._EPSG);
				}
			}
		}

		/// <summary>
		/// Converts an EPSG code to its WKT value and stores it in <see cref="WKT"/>.
		/// </summary>
		/// <param name="epsg">The EPSG value.</param>
		private void SetWKTByEPSG(int epsg)
		{
			// Get the coordinate system object by EPSG
			var coordSys = TatukGeo.CSProjectedCoordinateSystemList.ByEPSG(epsg);
			// The projected list is searched first and the geographic list is the fallback.
			if (coordSys == null)
			{
				coordSys = TatukGeo.CSGeographicCoordinateSystemList.ByEPSG(epsg);
				if (coordSys == null)
					throw new VELVATECTatukException("Unable to determine coordinate system WKT from specified EPSG (" + epsg.ToString() + ")");
			}

			var fullWkt = coordSys.FullWKT;

			Trace.WriteLine
			(
				String.Format("SetWKTByEPSG({0}) = [{1}]{2}",
					epsg, coordSys.GetType().Name, fullWkt),
				typeof(SimpleProjectionInfo).Name
			);

			this.WKT = fullWkt;
		}

		private void SetEPSGByWKT(string wkt)
		{
			// Get the coordinate system object by WKT
			var coordSys = TatukGeo.CSProjectedCoordinateSystemList.ByWKT(wkt);
			if (coordSys == null)
			{
				coordSys = TatukGeo.CSGeographicCoordinateSystemList.ByWKT(wkt);
				if (coordSys == null)
					throw new VELVATECTatukException("Unable to determine coordinate system EPSG from specified WKT (" + wkt + ")");
			}
			
			var epsg = coordSys.EPSG;

			Trace.WriteLine
			(
				String.Format("SetEPSGByWKT({0}) = [{1}]{2}",
					wkt, coordSys.GetType().Name, epsg),
				typeof(SimpleProjectionInfo).Name
			);

			this.WKT = coordSys.FullWKT;
		}

		/// <summary>
		/// "field:" applies the attribute to the event's backing delegate, which the event itself
		/// cannot take.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

}
