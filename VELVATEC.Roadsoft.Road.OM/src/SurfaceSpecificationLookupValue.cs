/*
 * Describes one entry of the ROAD_zlk_SurfSpec lookup, with an inactive flag and a description of
 * 1–50 characters, bound to Lookups.SurfaceSpecificationLookup. It lists three ROAD_SurfaceDesign
 * columns as dependencies. ORDERING supplies a sort that places placeholder rows last.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SurfaceSpecificationLookupValue: InactiveLookupValue
    {
        public SurfaceSpecificationLookupValue() { }
        public SurfaceSpecificationLookupValue(int id, string desc, bool inactive) : base(id, desc, inactive) { }
        public SurfaceSpecificationLookupValue(int id, string desc) : base(id, desc, false) { }

        public const string TABLE = "ROAD_zlk_SurfSpec";
        /// <summary>
        /// Normal rows sort first, then 'Unknown', then 'Undefined'. There is no Description key at
        /// the end, so the order within each group is left to the database.
        /// </summary>
        public const string ORDERING = " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END";


        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                // The surface, intermediate and leveling specification columns of
                // ROAD_SurfaceDesign are all listed against this one lookup.
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SurfaceSpecification"),
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "IntermediateSpecification"),
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "LevelingSpecification"),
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
            get { return Lookups.SurfaceSpecificationLookup; }
        }

        public override string Table => TABLE;
    }
}
