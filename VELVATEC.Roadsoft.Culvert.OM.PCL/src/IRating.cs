/*
 * Culvert rating record with change notification; the channel, culvert and waterway ratings all
 * share the CulvertChannelWaterwayRatings type, alongside date, inspector and memo.
 */
using System;
using System.ComponentModel;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IRating : INotifyPropertyChanged {
        CulvertChannelWaterwayRatings ChannelRating { get; set; }
        CulvertChannelWaterwayRatings CulvertRating { get; set; }
        DateTime Date { get; set; }
        string Memo { get; set; }
        string Inspector { get; set; }
        CulvertChannelWaterwayRatings WaterwayRating { get; set; }
    }
}
