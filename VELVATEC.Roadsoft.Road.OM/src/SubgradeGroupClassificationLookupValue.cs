/*
 * Pairs a value type and a lookup for subgrade group classifications, each of which belongs to a
 * subgrade soil system. The value keeps its soil system object and the inherited SubGroupID in
 * step, and names SoilSysID as the group column. The lookup loads, sorted by description, either
 * all rows or only the rows for one soil system plus those with code 0.
 * SubgradeSoilSystemLookupValue builds the filtered form for its own code.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SubgradeGroupClassificationLookupValue: SubGroupLookupValue
    {
        public SubgradeGroupClassificationLookupValue() { }
        public SubgradeGroupClassificationLookupValue(int id, string desc, int soilSystem, bool inactive) :base(id, desc, soilSystem, inactive) {
            // Resolved through the shared soil system lookup, which must be usable before this
            // constructor runs. SubGroupID then comes from the resolved object.
            _SoilSystem = Lookups.SubgradeSoilSystemLookup.GetByID(soilSystem);
            Inactive = inactive;
            SubGroupID = _SoilSystem.ID;
        }

        public const string TABLE = "ROAD_zlk_SubgrdGrpCls";
        public const string COLUMN = "SoilSysID";

        private SubgradeSoilSystemLookupValue _SoilSystem;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SubgradeGroupClass"),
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
            get { return Lookups.SubgradeGroupClassificationLookup; }
        }

        [DisplayName("Soil System")]
        [Display(Order=2)]
        public SubgradeSoilSystemLookupValue SubgradeSoilSystem
        {
            get{ return _SoilSystem; }
            // The value must be non-null, because its ID feeds SubGroupID before the change is
            // announced.
            set
            {
                _SoilSystem = value;
                SubGroupID = _SoilSystem.ID;
                OnPropertyChanged("SubgradeSoilSystem");
            }
        }

        public override string SubGroupColumn => COLUMN;

        public override string Table => TABLE;

        public override string ToString()
        {
            return Description;
        }
    }

    public class SubgradeGroupClassificationLookup : Lookup<SubgradeGroupClassificationLookupValue>
    {
        /// <summary>
        /// For soil system 2 the filter is SoilSysID=2 OR SoilSysID=0, so rows whose SoilSysID is 0
        /// appear under every soil system.
        /// </summary>
        public SubgradeGroupClassificationLookup(int soilSystem)
        : base("SELECT Code, Description, SoilSysID, Inactive FROM ROAD_zlk_SubgrdGrpCls WHERE SoilSysID=" + soilSystem + " OR SoilSysID=0 ORDER BY Description", DAL.OMDAL.ConnectionProvider)
        { }

        public SubgradeGroupClassificationLookup()
        : base("SELECT Code, Description, SoilSysID, Inactive FROM ROAD_zlk_SubgrdGrpCls ORDER BY Description", DAL.OMDAL.ConnectionProvider) { }
    }
}
