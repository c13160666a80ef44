/*
 * Wraps a Road.OM.SurfaceSubtype held in RoadOM and adds strategy settings: StrategyID, rating and
 * Rsl ranges, mileage and Use. The read-only members pass through to RoadOM and fall back to null
 * or 0 when it is unset. Equality rests on ID and SurfTypeID only, and the class also serves as
 * its own IEqualityComparer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class SurfaceSubtype : IEquatable<SurfaceSubtype>, IEqualityComparer<SurfaceSubtype>
    {
        public Road.OM.SurfaceSubtype RoadOM { get; set; }

        public string Surface { get { return RoadOM?.SurfaceType; } }
        public string Subtype { get { return RoadOM?.Description; } }

        /// <summary>
        /// With RoadOM null, all three widths read 0.
        /// </summary>
        public decimal RoadWidth { get { return RoadOM?.DefaultRoadWidth ?? 0; } }

        public decimal LShldrWidth { get { return RoadOM?.DefaultLeftShoulderWidth ?? 0; } }

        public decimal RShldrWidth { get { return RoadOM?.DefaultRightShoulderWidth ?? 0; } }

        public int SurfTypeID { get { return RoadOM?.SurfTypeID ?? 0; } }

        public int ID { get { return RoadOM?.ID ?? 0; } }
        public int StrategyID { get; set; }

        public int CurveID { get { return RoadOM?.CurveID ?? 0; } }
        public int MinRsl { get; set; }
        public int MaxRsl { get; set; }

        public int MinRating { get; set; }

        public int MaxRating { get; set; }

        public decimal LaneMiles { get; set; }

        public decimal Miles { get; set; }

        public bool Use { get; set; }



        //--------------------------------------------------------------------------------------
        public bool Equals(SurfaceSubtype other)
        {
            // StrategyID, ranges, mileage and Use are ignored, so ID 5 with SurfTypeID 2 in
            // strategy 1 equals ID 5 with SurfTypeID 2 in strategy 3; two wrappers without RoadOM
            // both read 0 and 0 and so compare equal.
            if (other != null && ID == other.ID && SurfTypeID == other.SurfTypeID)
                return true;

            return false;
        }

        public override bool Equals(object obj)
        {
            // as gives null for null or any other type, which the typed Equals turns into false.
            var item = obj as SurfaceSubtype;

            return Equals(item);
        }

        public bool Equals(SurfaceSubtype x, SurfaceSubtype y)
        {
            // x must not be null, since the call is made on it.
            return x.Equals(y);
        }

        public int GetHashCode(SurfaceSubtype obj)
        {
            // Reads RoadOM.ID directly, so RoadOM must be set before the object is hashed, e.g. as
            // a set member; equal items share an ID and so a hash, while items that differ only in
            // SurfTypeID collide but stay unequal.
            return obj.RoadOM.ID;
        }

        public override int GetHashCode()
        {
            // Delegates to the comparer form, so both hash paths agree.
            return GetHashCode(this);
        }
    }

    


    
}
