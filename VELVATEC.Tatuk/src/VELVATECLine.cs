using System;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// A line between two points.
	/// Mutable struct
	/// </summary>
	public struct VELVATECLine
	{
		/// <summary>
		/// How two touching lines share an endpoint: Inline when one line's A is the other's B,
		/// Reversed when both start or both end at the same point.
		/// </summary>
		public enum Relation
		{
			Unknown,
			Inline,
			Reversed
		};

		/// <summary>
		/// Implicit conversions let a line be passed straight to the TGIS_Utils calls below.
		/// </summary>
		public static implicit operator TatukGIS.NDK.TGIS_Line(VELVATECLine line)
		{
			return line.ToTGISLine();
		}

		public static implicit operator VELVATECLine(TatukGIS.NDK.TGIS_Line line)
		{
			return new VELVATECLine(line);
		}

		public static VELVATECLine Empty = new VELVATECLine(VELVATECPoint.Empty,VELVATECPoint.Empty);

		public VELVATECLine(VELVATECPoint a, VELVATECPoint b)
		{
			_A = a;
			_B = b;
			// NaN marks the length as not yet computed.
			_LengthCache = Double.NaN;
		}

		public VELVATECLine(TatukGIS.NDK.TGIS_Line tatukLine)
			:this(tatukLine.A,tatukLine.B){}

		private VELVATECPoint _A;
		private VELVATECPoint _B;

		public VELVATECPoint A
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _A;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				//reset lazy init variable and values
				_A = value;
				_LengthCache = Double.NaN;
			}
		}

		public VELVATECPoint B
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _B;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				_B = value;
				//reset lazy init variable and values
				_LengthCache = Double.NaN;
			}
		}

		/// <summary>
		/// Returns a new instance of TGIS_Line
		/// </summary>
		/// <returns>TGIS_Line</returns>
		public TatukGIS.NDK.TGIS_Line ToTGISLine()
		{
			TatukGIS.NDK.TGIS_Line line = new TGIS_Line();
			line.A = A;
			line.B = B;
			return line;
		}


		/// <summary>
		/// Returns a value indicating whether the lines endpoints touch.  Lines are
		///  considered touching if their endpoints are on the same point.  The line segments
		///  can overlap without touching
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public Boolean EndsTouch(VELVATECLine other)
		{
			// The initial value is overwritten and the relation is discarded.
			Relation eie = Relation.Inline;
			return EndsTouch(other, out eie);
		}

		/// <summary>
		/// Returns a value indicating whether the lines endpoints touch and describes their relationship.  
		/// </summary>
		/// <param name="other">VELVATECLine</param>
		/// <param name="relation">Inline, Reversed or Unknown</param>
		/// <returns>True if end points touch</returns>
		public Boolean EndsTouch(VELVATECLine other, out Relation relation)
		{
			// default to none
			relation = Relation.Unknown;

			//is reversed
			if ( _A.Equals(other._A) || _B.Equals(other._B) )
			{
				// Checked first, so an equal line yields Reversed and its reversed copy yields
				// Inline. Points must match exactly. Example: (0,0)->(1,0) with (1,0)->(2,0) is
				// Inline.
				relation = Relation.Reversed;
				return true;
			}
			//is inline
			if ( _A.Equals(other._B) || _B.Equals(other._A) )
			{
				relation = Relation.Inline;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the relationship between this line and another regarding how their
		/// end points are aligned
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public Relation GetRelation(VELVATECLine other)
		{
			Relation ret = Relation.Unknown;
			EndsTouch(other, out ret);
			return ret;
		}

		/// <summary>
		/// Tests if this line intersects another.  If this is true then intersectionPoint
		/// holds the crossing point, otherwise it is empty
		/// </summary>
		/// <param name="other"></param>
		/// <param name="intersectionPoint"></param>
		/// <returns>True if lines intersect</returns>
		public Boolean GetIntersectionPoint(VELVATECLine other, out VELVATECPoint intersectionPoint)
		{
			TGIS_Point pt = new TGIS_Point();
			// Both lines pass through the implicit conversion to TGIS_Line.
			if (TGIS_Utils.GisGetLinesCrossing(this, other, ref pt))
			{
				intersectionPoint = ((VELVATECPoint) pt);
				return true;
			}
			intersectionPoint = VELVATECPoint.Empty;
			return false;
		}

		public Boolean Intersects(VELVATECLine other)
		{
			return TGIS_Utils.GisIsLinesCommonPoint(this, other);
		}

		private double _LengthCache;
		
		public double GetLength()
		{
			// As this is a struct, the cache lives in the copy the call is made on; setting A or B
			// clears it.
			if( Double.IsNaN(_LengthCache) )
			{
				_LengthCache = TGIS_Utils.GisLineLength(_A, _B);
			}
			return _LengthCache;
		}

		/// <summary>
		/// Direction matters: a line and its reverse are not equal.
		/// </summary>
		public bool Equals(VELVATECPoint a, VELVATECPoint b)
		{
			return _A.Equals(a) && _B.Equals(b);
		}

		public override bool Equals(object obj)
		{
			if(obj is VELVATECLine)
			{
				VELVATECLine line = (VELVATECLine)obj;
				return Equals(line._A,line._B);
			}
			if(obj is TatukGIS.NDK.TGIS_Line)
			{
				TatukGIS.NDK.TGIS_Line tatuk = (TatukGIS.NDK.TGIS_Line)obj;
				return Equals((VELVATECPoint)tatuk.A,(VELVATECPoint)tatuk.B);
			}
			return false;
		}

		public Boolean Equals(VELVATECLine other)
		{
			return (object)other != null && (_A.Equals(other._A) && _B.Equals(other._B));
		}

		//since we are using our struct we need to explicitly define the == operator so
		//when we compare two shared lines we get true
		[System.Diagnostics.DebuggerStepThrough]
		public static Boolean operator ==(VELVATECLine lhs, VELVATECLine rhs)
		{

			// Same rule as Equals: A is compared with A, and B with B.
			return lhs.Equals(rhs._A,rhs._B);
		}
	
		[System.Diagnostics.DebuggerStepThrough]
		public static Boolean operator != (VELVATECLine lhs, VELVATECLine rhs)
		{
			return !( lhs == rhs );
		}


		[System.Diagnostics.DebuggerStepThrough]
		public override int GetHashCode()
		{
			return unchecked(_A.GetHashCode() * 397 ^ _B.GetHashCode());
		}

		[System.Diagnostics.DebuggerStepThrough]
		public override string ToString()
		{
			return string.Format("{0} -> {1}", A.ToString(), B.ToString());
		}
	}
}
