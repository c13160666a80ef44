/*
 * Describes one entry of the ROAD_zlk_SubgrdTreat lookup, with an inactive flag and a description
 * of 1–50 characters. The two-argument constructor sets the flag to false. It binds to
 * Lookups.SubgradeTreatmentLookup and lists ROAD_SurfaceDesign.SubgradeTreatment as its one
 * dependency.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SubgradeTreatmentLookupValue: InactiveLookupValue
    {
        public SubgradeTreatmentLookupValue() { }
        public SubgradeTreatmentLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        public SubgradeTreatmentLookupValue(int id, string desc) : base(id, desc, false) { }

        public const string TABLE = "ROAD_zlk_SubgrdTreat";

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SubgradeTreatment"),
                           };
            }
        }

        /// <summary>
        /// Keep this equal to DescriptionMaxLength below; validation rejects an empty description.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Description {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength => 50;

        public override IEnhancedLookup Lookup {
            get { return Lookups.SubgradeTreatmentLookup; }
        }

        public override string Table => TABLE;
    }
}
