/*
 * Wraps a Road.OM.Treatment held in TreatmentOM for use within a strategy and surface subtype.
 * Most members read straight through to TreatmentOM, while StrategyID, SubTypeID, Cost, BaseCost
 * and Use are held here. TreatmentGridName builds a one-line label from the wrapped fields and
 * Cost. Equality rests on TreatmentID and SubTypeID, and the class also serves as its own
 * IEqualityComparer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Road.OM.Strategy
{
    public class Treatment : IEquatable<Treatment>, IEqualityComparer<Treatment>
    {
        public int StrategyID { get; set; }
        public int SubTypeID { get; set; }

        public Road.OM.Treatment TreatmentOM { get; set; }

        /// <summary>
        /// These reads have no null check, so TreatmentOM must be set before any of them,
        /// TreatmentGridName, Equals or hashing is used.
        /// </summary>
        public string Name { get { return TreatmentOM.Name; } }
        public string Type { get { return TreatmentOM.Type; } }
        public byte MinTrig { get { return TreatmentOM.MinTrig; } }
        public byte MaxTrig { get { return TreatmentOM.MaxTrig; } }
        public byte Reset { get { return TreatmentOM.Reset; } }
        public string NewSurf { get { return TreatmentOM.NewSurf; } }
        public double Surface { get { return TreatmentOM.Surface; } }
        public double Shoulder { get { return TreatmentOM.Shoulder; } }
        /// <summary>
        /// Cost is a double held here, apart from the decimal BaseCost, and it is the value the
        /// grid label shows.
        /// </summary>
        public double Cost { get; set; } 

        /// <summary>
        /// The TAMC-named members read the RALLANEX-named fields of TreatmentOM.
        /// </summary>
        public string TAMCclass { get { return TreatmentOM.RALLANEXClass; } }

        public string TAMCtreatment { get { return TreatmentOM.RALLANEXTreatment; } }

        public int RALLANEXLifeExpectancy { get { return TreatmentOM.RALLANEXLifeExpectancy; } }
        public int TreatmentID { get { return TreatmentOM.ID; } }
        public int TypeCode { get { return TreatmentOM.TypeCode; } }
        public int TAMCclassCode { get { return TreatmentOM.RALLANEXClassCode; } }
        public int TAMCtreatmentCode { get { return TreatmentOM.RALLANEXTreatmentCode; } }

        public bool Archived { get { return TreatmentOM.Archived; } }

        public decimal BaseCost { get; set; }

        public bool Use { get; set; }

        public string TreatmentGridName
        {
            get
            {
                // C0 is currency with no decimals in the current culture, e.g. Cost 12345.6 gives
                // "$12,346" under en-US.
                string CostPerLaneMile = string.Format("{0:C0}", Cost);
              // TypeCode is cast to TreatmentType for the abbreviation; e.g. Name "Overlay",
              // MinTrig 3, MaxTrig 5, Reset 8 and Cost 12345.6 give "Overlay | " plus the
              // abbreviation, then " | Range: (3-5) => 8 | Cost/LnMi: $12,346".
              return this.Name + " | " +  DALRINOR.Common.PCL.PortableUtils.GetAbbreviation((TreatmentType)this.TypeCode) +
                  " | Range: (" + this.MinTrig.ToString() + "-" + this.MaxTrig.ToString() + ") => " + this.Reset.ToString() + 
                  " | Cost/LnMi: " + CostPerLaneMile;
            }

            // Assignments are dropped; the getter always rebuilds the text from current values.
            set { }
        }

        //--------------------------------------------------------------------------------------
        public bool Equals(Treatment other)
        {
            // StrategyID, Cost, BaseCost and Use are ignored, so one treatment under the same
            // subtype in two strategies compares equal; TreatmentID reads TreatmentOM.ID on both
            // sides.
            if (other != null && TreatmentID == other.TreatmentID && SubTypeID == other.SubTypeID)
                return true;

            return false;
        }

        public override bool Equals(object obj)
        {
            // as gives null for null or any other type, which the typed Equals turns into false.
            var item = obj as Treatment;

            return Equals(item);
        }

        public bool Equals(Treatment x, Treatment y)
        {
            // x must not be null, since the call is made on it.
            return x.Equals(y);
        }

        public int GetHashCode(Treatment obj)
        {
            // Only the treatment id feeds the hash, so the same treatment under different subtypes
            // shares a hash but stays unequal.
            return obj.TreatmentOM.ID;
        }

        public override int GetHashCode()
        {
            // Delegates to the comparer form, so both hash paths agree.
            return GetHashCode(this);
        }
    }
}
