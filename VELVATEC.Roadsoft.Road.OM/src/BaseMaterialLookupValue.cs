/*
 * Represents one ROAD_zlk_BaseMat row and holds a cached list of base specifications filtered to
 * this material. The list is built lazily from ID the first time BaseSpecificationLookup is read.
 * It is kept until RefreshBaseSpecificationLookup replaces it, so a later change to ID or to
 * ROAD_zlk_BaseSpec is not seen until refresh is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class BaseMaterialLookupValue : InactiveLookupValue
    {
        public const string TABLE = "ROAD_zlk_BaseMatl";

        public BaseMaterialLookupValue() { }
        public BaseMaterialLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        public BaseMaterialLookupValue(int id, string desc) : base(id, desc, false) { }

        private BaseSpecificationLookup _BaseSpecificationLookup;

        /// <summary>
        /// Hidden from property grids. The ?? returns the cached lookup, or stores and returns a
        /// new one built for the current ID when none exists yet.
        /// </summary>
        [Browsable(false)]
        public BaseSpecificationLookup BaseSpecificationLookup
        {
            get { return _BaseSpecificationLookup ?? (_BaseSpecificationLookup = new BaseSpecificationLookup(ID)); }
        }

        /// <summary>
        /// The ROAD_zlk_BaseSpec.MatlID entry is the column BaseSpecificationLookup filters on for
        /// this material's ID.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "BaseMaterial"),
                    new KeyValuePair<string, string>("ROAD_zlk_BaseSpec", "MatlID"),
                };
            }
        }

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
            get { return Lookups.BaseMaterialLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }

        /// <summary>
        /// Replaces the cached lookup with one built from the current ID, so the next read
        /// re-queries with that value.
        /// </summary>
        public void RefreshBaseSpecificationLookup()
        {
            _BaseSpecificationLookup = new BaseSpecificationLookup(ID);
        }
    }
}
