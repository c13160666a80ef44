/*
 * Represents one ROAD_zlk_BaseTreat row for the lookup framework: an ID, a description of 1 to 50
 * characters and an inactive flag. It is bound to the shared Lookups.BaseTreatmentLookup, with
 * ROAD_SurfaceDesign.BaseTreatment as its one dependency.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class BaseTreatmentLookupValue : InactiveLookupValue
    {
        public const string TABLE = "ROAD_zlk_BaseTreat";

        public BaseTreatmentLookupValue() { }
        public BaseTreatmentLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        /// <summary>
        /// Shorthand for an active entry: inactive is false.
        /// </summary>
        public BaseTreatmentLookupValue(int id, string desc) : base(id, desc, false) { }

        /// <summary>
        /// Rebuilt on each read; holds one table and column pair.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>> 
                {
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "BaseTreatment")
                };
            }
        }

        /// <summary>
        /// The override only adds this attribute; its 50 must match DescriptionMaxLength below.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }

        public override int DescriptionMaxLength
        {
            get
            {
                return 50;
            }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.BaseTreatmentLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
