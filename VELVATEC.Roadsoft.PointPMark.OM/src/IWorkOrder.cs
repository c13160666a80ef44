/*
 * Describes a work order tied to a point marking that raises property-change notifications. It
 * pairs a read-only marking ID with editable activity, status, priority, entry and completion
 * dates, several text fields and a string UserWorkOrderID.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using System.Diagnostics.CodeAnalysis;

namespace VELVATEC.Roadsoft.PointPMark.OM
{

    /// <summary>
    /// Interface implemented by WorkOrder activity associated with a point marking
    /// </summary>
    public interface IWorkOrder : INotifyPropertyChanged
    {

        /// <summary>
        /// This is the only get-only member, so the work order's link to its point marking cannot
        /// be changed through this interface.
        /// </summary>
        int PointMarkID { get; }
        ActivityLookupValue Activity { get; set; }
        StatusWorkOrder Status { get; set; }
        PriorityWorkOrder Priority { get; set; }
        DateTime DateEntered { get; set; }
        DateTime DateCompleted { get; set; }
        String DescriptionShort { get; set; }
        String Description { get; set; }
        String AuthorizedBy { get; set; }
        String AssignedTo { get; set; }
        String Comments { get; set; }
        String UserWorkOrderID { get; set; }
    }
}
