/*
 * Mutable, serializable point of two doubles that converts implicitly to and from TatukGIS
 * TGIS_Point and from Coordinate2D. Equality compares X and Y exactly, with a NaN coordinate
 * matching only NaN. The object overload also accepts a boxed TGIS_Point, and == and != route to
 * the same comparison. GetPoints flattens every part of a shape into one array.
 */
using System;
using System.Collections.Generic;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	[Serializable]
	public struct VELVATECPoint
	{
		public static implicit operator TatukGIS.NDK.TGIS_Point(VELVATECPoint point)
		{
			return point.ToTGISPoint();
		}

		public static implicit operator VELVATECPoint(TatukGIS.NDK.TGIS_Point tatukPoint)
		{
			return new VELVATECPoint(tatukPoint.X, tatukPoint.Y);
		}


		public static implicit operator VELVATECPoint(Coordinate2D coord2dPoint)
		{
			return new VELVATECPoint(coord2dPoint.X, coord2dPoint.Y);
		}
		/// <summary>
		/// creates an array of points from a TGIS_Shape
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		public static VELVATECPoint[] GetPoints(TatukGIS.NDK.TGIS_Shape shape)
		{
			if (shape == null)
				throw new ArgumentNullException("shape");

			List<VELVATECPoint> points = new List<VELVATECPoint>();
			// Parts are read in index order and the points within each part in order, so a shape
			// with parts of 3 and 2 points yields 5 entries with the part boundaries lost.
			for (int i = 0; i < shape.GetNumParts(); i++)
			{
				for (int j = 0; j < shape.GetPartSize(i); j++)
				{
					VELVATECPoint point = new VELVATECPoint(shape.GetPoint(i, j));
					points.Add(point);
				}
			}

			return points.ToArray();
		}

		/// <summary>
		/// Empty is the point (0,0), so a real point at the origin equals it.
		/// </summary>
		public static VELVATECPoint Empty = new VELVATECPoint(0.0f, 0.0f);

		public VELVATECPoint(double x, double y)
		{
			_X = x;
			_Y = y;
		}

		public VELVATECPoint(TatukGIS.NDK.TGIS_Point tatukPoint)
		{
			_X = tatukPoint.X;
			_Y = tatukPoint.Y;
		}

		private double _X;
		private double _Y;

		public double X
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _X; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _X = value; }
		}

		public double Y
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Y; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _Y = value; }
		}

		public TatukGIS.NDK.TGIS_Point ToTGISPoint()
		{
			return TatukGIS.NDK.TGIS_Utils.GisPoint(_X, _Y);
		}

		public bool Equals(double x, double y)
		{
			// Each coordinate matches only if both are NaN or both are equal by double.Equals; for
			// example, (NaN,2) equals (NaN,2) but not (NaN,3).
			bool thisIsNaNX = double.IsNaN(_X);
			bool thisIsNaNY = double.IsNaN(_Y);

			bool result = false;

			if (thisIsNaNX)
			{
				result = double.IsNaN(x);
			}
			else
			{
				result = _X.Equals(x);
			}
			if (thisIsNaNY)
			{
				result = result && double.IsNaN(y);
			}
			else
			{
				result = result && _Y.Equals(y);
			}
			return result;
		}

		public bool Equals(VELVATECPoint other)
		{
			return this.Equals(other.X, other.Y);
		}

		public bool Equals(TatukGIS.NDK.TGIS_Point other)
		{
			return this.Equals(other.X, other.Y);
		}

		public override bool Equals(object obj)
		{
			if (obj is VELVATECPoint)
			{
				VELVATECPoint point = (VELVATECPoint)obj;
				return this.Equals(point.X, point.Y);
			}

			if (obj is TatukGIS.NDK.TGIS_Point)
			{
				TatukGIS.NDK.TGIS_Point point = (TatukGIS.NDK.TGIS_Point)obj;
				return this.Equals(point.X, point.Y);
			}

			return false;
		}

		public static bool operator ==(VELVATECPoint lvp1, VELVATECPoint lvp2)
		{
			if ((object)lvp1 == null || (object)lvp2 == null)
			{
				return ((object)lvp1 == null && (object)lvp2 == null);
			}
			return lvp1.Equals(lvp2);
		}

		public static bool operator !=(VELVATECPoint lvp1, VELVATECPoint lvp2)
		{
			return !(lvp1 == lvp2);
		}

		public override int GetHashCode()
		{
			// XOR of the two hashes, so (1,2) and (2,1) share a hash while still comparing
			// unequal.
			return _X.GetHashCode() ^ _Y.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0},{1}", _X, _Y);
		}
	}

}
