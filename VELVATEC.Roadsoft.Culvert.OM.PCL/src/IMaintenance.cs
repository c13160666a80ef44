/*
 * Maintenance record with change notification; CulvertID is read-only while activity, activity
 * type, authorization, crew and memo are settable.
 */
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IMaintenance : INotifyPropertyChanged {
        int CulvertID { get; }
        ActivityLookupValue Activity { get; set; }
        ActivityTypeLookupValue ActivityType { get; set; }
        WorkAuthorizationLookupValue Authorization { get; set; }
        string Crew { get; set; }
        string Memo { get; set; }
    }
}
