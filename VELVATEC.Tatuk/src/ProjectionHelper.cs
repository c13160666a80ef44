/*
 * Holds a coordinate system inside an otherwise unused vector layer and converts points between
 * WGS84 degrees and that system. Both constructors choose an EPSG or WKT setup and read Units from
 * the resulting system, and the EPSG and WKT getters read back from the layer.
 */
using System;

using TatukGeo = TatukGIS.NDK.TGIS_Utils;

namespace VELVATEC.Tatuk
{

	public class ProjectionHelper
	{
		TatukGIS.NDK.TGIS_LayerVector _ScratchLayer;

		public ProjectionHelper(TatukGIS.NDK.TGIS_CSCoordinateSystem cs)
		{
			_ScratchLayer = new TatukGIS.NDK.TGIS_LayerVector();
			// EPSG codes below 0 or at or above 7000000 fall back to the WKT, and an empty WKT
			// throws. A code of 0 still goes to SetCSByEPSG.
			if (cs.EPSG < 0 || cs.EPSG >= 7000000)
			{
				if (String.IsNullOrEmpty(cs.FullWKT))
				{
					throw new System.ArgumentNullException("Invalid WKT specification.");
				}
				else
				{
					_ScratchLayer.SetCSByWKT(cs.FullWKT);
				}
			}
			else
			{
				_ScratchLayer.SetCSByEPSG(cs.EPSG);
			}

			if (cs is TatukGIS.NDK.TGIS_CSProjectedCoordinateSystem)
			{
				Units = (cs as TatukGIS.NDK.TGIS_CSProjectedCoordinateSystem).Units;
			}
			else if (cs is TatukGIS.NDK.TGIS_CSGeographicCoordinateSystem)
			{
				Units = (cs as TatukGIS.NDK.TGIS_CSGeographicCoordinateSystem).Units;
			}
		}

		public ProjectionHelper(string prjOrEPSG)
		{
			_ScratchLayer = new TatukGIS.NDK.TGIS_LayerVector();

			int iResult = 0;
			// A failed parse leaves iResult at 0, so WKT text takes the WKT path. For example,
			// "4326" goes to SetCSByEPSG, while "0" or "-5" go to SetCSByWKT.
			int.TryParse(prjOrEPSG, out iResult);

			if (iResult > 0 && iResult < 7000000)
			{
				_ScratchLayer.SetCSByEPSG(iResult);
			}
			else
			{
				_ScratchLayer.SetCSByWKT(prjOrEPSG);
			}

			// If the system is neither projected nor geographic, Units keeps its default.
			var cs = _ScratchLayer.CS;
			if (cs is TatukGIS.NDK.TGIS_CSProjectedCoordinateSystem)
			{
				Units = (cs as TatukGIS.NDK.TGIS_CSProjectedCoordinateSystem).Units;
			}
			else if (cs is TatukGIS.NDK.TGIS_CSGeographicCoordinateSystem)
			{
				Units = (cs as TatukGIS.NDK.TGIS_CSGeographicCoordinateSystem).Units;
			}
		}

		public int EPSG
		{
			get { return this._ScratchLayer.CS.EPSG; }
		}

		public TatukGIS.NDK.TGIS_CSUnits Units
		{
			get;
			private set;
		}

		public string WKT
		{
			get { return this._ScratchLayer.CS.FullWKT; }
		}

		public void Project(ref double x, ref double y)
		{
			// Input is degrees, converted to radians before FromWGS.
			TatukGIS.NDK.TGIS_Point p = TatukGeo.GisPoint(Convert.Degrees.ToRadians(x), Convert.Degrees.ToRadians(y));
			TatukGIS.NDK.TGIS_Point pt = _ScratchLayer.CS.FromWGS(p);
			x = pt.X;
			y = pt.Y;
		}

		public void Unproject(ref double x, ref double y)
		{
			TatukGIS.NDK.TGIS_Point p = TatukGeo.GisPoint(x, y);
			var pt = _ScratchLayer.CS.ToWGS(p);
			// ToWGS yields radians, so both axes are converted back to degrees.
			pt.X = Convert.Radians.ToDegrees(pt.X);
			pt.Y = Convert.Radians.ToDegrees(pt.Y);
			x = pt.X;
			y = pt.Y;
		}
	}

}
