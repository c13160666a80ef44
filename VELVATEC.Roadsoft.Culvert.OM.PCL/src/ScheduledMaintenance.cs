using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// The maintenance or verification inspection planned for a culvert (its SM... columns): when (Year, Month),
    /// what activity, and the barrel material and culvert type the work will leave. Year 0, Month Undefined and
    /// lookup ID 0 are the empty values.
    /// </summary>
    public class ScheduledMaintenance : CulvertModelBase
    {
        private int _Year;
        private Month _Month;
        private ActivityLookupValue _Activity;
        private MaterialType _MaterialType;
        private MaterialSubtypeLookupValue _MaterialSubtype;
        private CulvertTypeLookupValue _CulvertType;

        public ScheduledMaintenance(int year, Month month, ActivityLookupValue activity, MaterialType materialType,
            MaterialSubtypeLookupValue materialSubtype, CulvertTypeLookupValue culvertType)
        {
            _Year = year;
            _Month = month;
            _Activity = activity;
            _MaterialType = materialType;
            _MaterialSubtype = materialSubtype;
            _CulvertType = culvertType;
        }

        public int Year { get => _Year; set => SetValue(ref _Year, value); }
        public Month Month { get => _Month; set => SetValue(ref _Month, value); }
        public ActivityLookupValue Activity { get => _Activity; set => SetValue(ref _Activity, value); }

        [DisplayName("Material Type")]
        public MaterialType MaterialType { get => _MaterialType; set => SetValue(ref _MaterialType, value); }

        [DisplayName("Material Subtype")]
        public MaterialSubtypeLookupValue MaterialSubtype { get => _MaterialSubtype; set => SetValue(ref _MaterialSubtype, value); }

        [DisplayName("Culvert Type")]
        public CulvertTypeLookupValue CulvertType { get => _CulvertType; set => SetValue(ref _CulvertType, value); }
    }
}
