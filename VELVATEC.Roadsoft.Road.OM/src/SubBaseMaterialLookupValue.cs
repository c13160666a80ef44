/*
 * Describes one entry of the ROAD_zlk_SubBaseMatl lookup. It is built on InactiveLookupValue, so
 * each entry carries an inactive flag, which the two-argument constructor sets to false. Each
 * material lazily builds a SubBaseSpecificationLookup filtered by its own ID and keeps it until
 * RefreshSubBaseSpecificationLookup replaces it. Its dependencies include
 * ROAD_zlk_SubbaseSpec.MatlID, the column that the specification query filters on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SubBaseMaterialLookupValue: InactiveLookupValue
    {
        public SubBaseMaterialLookupValue() { }
        public SubBaseMaterialLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        public SubBaseMaterialLookupValue(int id, string desc) : base(id, desc, false) { }

        public const string TABLE = "ROAD_zlk_SubBaseMatl";

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SubBaseMaterial"),
                               new KeyValuePair<string, string>("ROAD_zlk_SubbaseSpec", "MatlID"),
                           };
            }
        }

        [StringLength(50, MinimumLength = 1)]
        public override string Description {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength => 50;

        public override IEnhancedLookup Lookup {
            get { return Lookups.SubBaseMaterialLookup; }
        }

        /// <summary>
        /// Cache for the specification lookup; it stays null until the first read.
        /// </summary>
        private SubBaseSpecificationLookup _SubBaseSpecificationLookup;
        [Browsable(false)]
        public SubBaseSpecificationLookup SubBaseSpecificationLookup {
            get
            {
                // Built from the current ID on the first read and reused afterwards. A later
                // change of ID is not reflected until RefreshSubBaseSpecificationLookup runs.
                if (null == _SubBaseSpecificationLookup)
                    _SubBaseSpecificationLookup = new SubBaseSpecificationLookup(ID);
                return _SubBaseSpecificationLookup;
            }
        }

        public override string Table => TABLE;

        public void RefreshSubBaseSpecificationLookup()
        {
            // Builds a new lookup for the current ID in place of the cached one, whether or not
            // one existed before.
            _SubBaseSpecificationLookup = new SubBaseSpecificationLookup(ID);
        }
    }
}
