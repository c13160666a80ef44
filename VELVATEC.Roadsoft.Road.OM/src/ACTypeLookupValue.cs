/*
 * Describes one row of the ROAD_zlk_ACType lookup table: an ID, a description and an inactive
 * flag. It is tied to the shared Lookups.ACTypeLookup. It lists three ROAD_SurfaceDesign columns
 * as dependencies and caps descriptions at 50 characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class ACTypeLookupValue : InactiveLookupValue
    {
        public const string TABLE = "ROAD_zlk_ACType";
        /// <summary>
        /// SQL fragment with a leading space so it can be appended to a query. The CASE ranks the
        /// 'Undefined' row 2 and every other row 1, so 'Undefined' sorts last.
        /// </summary>
        public const string ORDERING = " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END";

        public ACTypeLookupValue() { }
        public ACTypeLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        /// <summary>
        /// Shorthand for an active entry: inactive is passed as false.
        /// </summary>
        public ACTypeLookupValue(int id, string desc) : base(id, desc, false) { }

        /// <summary>
        /// A new list is built on every read, so a caller that edits it changes no shared copy.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "WearingACType"),
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "IntermediateACType"),
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "LevelingACType"),
                };
            }
        }

        /// <summary>
        /// The override exists only to attach this attribute; keep its 50 equal to
        /// DescriptionMaxLength.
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
            get { return Lookups.ACTypeLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
