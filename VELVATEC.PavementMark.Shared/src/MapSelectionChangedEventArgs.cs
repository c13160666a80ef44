/*
 * Event data carrying the binding list of segments checked on the map, so handlers can read or
 * replace the list that came with the event.
 */
using System;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public class MapSelectionChangedEventArgs : EventArgs
    {
        public MapSelectionChangedEventArgs(SortableBindingList<Segment> checkedSegments)
        {
            CheckedSegments = checkedSegments;
        }

        public SortableBindingList<Segment> CheckedSegments { get; set; }
    }
}
