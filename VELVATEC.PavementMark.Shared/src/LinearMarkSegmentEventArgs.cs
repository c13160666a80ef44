/*
 * Event data for a change of selected segment. It carries the previous segment, the new segment
 * and the SegmentChangeInitiatorEnum value that started the change, and each stays settable after
 * construction.
 */
using System;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public class LinearMarkSegmentEventArgs : EventArgs
    {
        public LinearMarkSegmentEventArgs(Segment previousseg, Segment segm, 
            LinearMarkDataManagerBase.SegmentChangeInitiatorEnum sender)
        {
            PreviousSegment = previousseg;
            Segment = segm;
            Sender = sender;
        }
        public Segment PreviousSegment { get; set; }
        public Segment Segment { get; set; }
        public LinearMarkDataManagerBase.SegmentChangeInitiatorEnum Sender { get; set;}
    }
}
