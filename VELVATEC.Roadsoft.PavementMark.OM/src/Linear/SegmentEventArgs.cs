/*
 * Event data that carries the Segment an event concerns; the property can be set after
 * construction.
 */
using System;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear {
    public class SegmentEventArgs : EventArgs {
        public Segment Segment { get; set; }

        public SegmentEventArgs(Segment segment) {
            this.Segment = segment;
        }
    }
}
