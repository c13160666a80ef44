/*
 * Work order record with change notification and a read-only CulvertID. Both dates are
 * non-nullable DateTime values, and StatusWorkOrder and PriorityWorkOrder define aliases, so
 * Active equals Open and Routine equals Normal.
 */
using System;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IWorkOrder : INotifyPropertyChanged {
        int CulvertID { get; }
        ActivityLookupValue Activity { get; set; }
        StatusWorkOrder Status { get; set; }
        PriorityWorkOrder Priority { get; set; }
        DateTime DateEntered { get; set; }
        DateTime DateCompleted { get; set; }
        string DescriptionShort { get; set; }
        string Description { get; set; }
        string AuthorizedBy { get; set; }
        string AssignedTo { get; set; }
        string Comments { get; set; }
        string UserWorkOrderID { get; set; }
    }
}
