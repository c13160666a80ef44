/*
 * Describes one sub-base specification entry, which belongs to a sub-base material. The
 * four-argument constructor and the SubBaseMaterial setter both set the material object and the
 * inherited SubGroupID together, and COLUMN names MatlID as the group column. The constructor
 * resolves the material through the shared Lookups.SubBaseMaterialLookup, so that lookup must be
 * usable before an entry is built that way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SubBaseSpecificationLookupValue: SubGroupLookupValue
    {
        public SubBaseSpecificationLookupValue() { }
        public SubBaseSpecificationLookupValue(int id, string desc, int material, bool inactive) :base(id, desc, material, inactive) {
            // Resolving the code to the full material object here lets SubBaseMaterial return it
            // without another lookup. SubGroupID is then taken from the resolved object's ID.
            _Material = Lookups.SubBaseMaterialLookup.GetByID(material);
            SubGroupID = _Material.ID;
            Inactive=inactive;
        }

        /// <summary>
        /// Created during type initialization with code 0 and material 0, so the material lookup's
        /// GetByID(0) runs before this field is first read.
        /// </summary>
        public static readonly SubBaseSpecificationLookupValue UndefinedValue =new SubBaseSpecificationLookupValue(0,"Undefined",0,false);
        public const string TABLE = "ROAD_zlk_SubBaseSpec";
        public const string COLUMN = "MatlID";

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SubBaseSpecification"),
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
            get { return Lookups.SubBaseSpecificationLookup; }
        }

        private SubBaseMaterialLookupValue _Material;
        [DisplayName("Material")]
        [Display(Order=2)]
        public SubBaseMaterialLookupValue SubBaseMaterial
        {
            get{ return _Material; }
            // The value must be non-null, because its ID is read to update SubGroupID before
            // PropertyChanged is raised.
            set
            {
                _Material = value;
                SubGroupID = _Material.ID;
                OnPropertyChanged("SubBaseMaterial");
            }
        }

        public override string SubGroupColumn => COLUMN;

        public override string Table => TABLE;

        public override string ToString()
        {
            return Description;
        }
    }
}
