/*
 * Describes a maintenance record for a point marking that raises property-change notifications,
 * with a read-only marking ID, an editable work date, type, memo and crew, and two settable flags.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using System.Data.SqlTypes;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public interface IMaintenance
        : INotifyPropertyChanged
    {

        int PMarkID { get; }
        DateTime WorkDate { get; set; }
        WorkTypeLookupValue WorkType { get; set; }
        string Memo { get; set; }
        string Crew { get; set; }
        bool IsUpdated { get; set; }
        bool IsNew { get; set; }
    }
}
