/*
 * Represents one ROAD_zlk_BaseSpec row as a sub-group lookup value whose group is a base material.
 * The material is resolved through Lookups.BaseMaterialLookup. Its ID is copied into SubGroupID
 * whenever the material is set, which keeps the two in step. SubGroupColumn names MatlID as the
 * database column that group ID maps to.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class BaseSpecificationLookupValue : SubGroupLookupValue
    {
        public const string TABLE = "ROAD_zlk_BaseSpec";
        public const string COLUMN = "MatlID";

        /// <summary>
        /// Created when the type is first used, which calls Lookups.BaseMaterialLookup.GetByID(0),
        /// so that lookup must be available by then.
        /// </summary>
        public static readonly BaseSpecificationLookupValue UndefinedValue = new BaseSpecificationLookupValue(0, "Undefined", 0, false);

        public BaseSpecificationLookupValue() { }
        public BaseSpecificationLookupValue(int id, string desc, int material, bool inactive) : base(id, desc, material, inactive)
        {
            // SubGroupID is taken from the resolved material's ID, not from the argument; a null
            // result from GetByID throws on the next line.
            _Material = Lookups.BaseMaterialLookup.GetByID(material);
            SubGroupID = _Material.ID;
            Inactive = inactive;
        }

        private BaseMaterialLookupValue _Material;

        [DisplayName("Material")]
        [Display(Order = 2)]
        public BaseMaterialLookupValue BaseMaterial
        {
            get { return _Material; }
            // Stores the material, copies its ID to SubGroupID, then raises the change. A null
            // value is stored but throws on reading its ID, so no notification follows.
            set
            {
                _Material = value;
                SubGroupID = _Material.ID;

                OnPropertyChanged("BaseMaterial");
            }
        }

        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>> {
                    new KeyValuePair<string, string>("ROAD_SurfaceDesign", "BaseSpecification")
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
            get { return Lookups.BaseSpecificationLookup; }
        }

        public override string SubGroupColumn
        {
            get { return COLUMN; }
        }

        public override string Table
        {
            get { return TABLE; }
        }

        /// <summary>
        /// Returns the description, so lists and bindings show text instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
