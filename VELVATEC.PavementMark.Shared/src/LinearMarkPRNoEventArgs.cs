/*
 * Event data for a change of PR. It carries the previous PR, the new PR and the
 * SegmentChangeInitiatorEnum value that started the change, and all three stay settable after
 * construction.
 */
using System;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public class LinearMarkPRNoEventArgs : EventArgs
    {
        public LinearMarkPRNoEventArgs(PR previousPR, PR pr, LinearMarkDataManagerBase.SegmentChangeInitiatorEnum sender)
        {
            PreviousPR = previousPR;
            PR = pr;
            Sender = sender;
        }

        public PR PR { get; set; }
        public PR PreviousPR { get; set; }
        public LinearMarkDataManagerBase.SegmentChangeInitiatorEnum Sender { get; set; }
    }
}
