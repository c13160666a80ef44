/*
 * Holds a road segment's traffic volume, design volume, estimated flag and percent commercial
 * traffic, and remembers whether any of them was edited so that Save writes only when needed.
 * Every property setter goes through OnPropertyChanged, which notifies listeners and also sets the
 * shared _DataChanged flag. The constructor writes fields directly, so a freshly built object
 * reports no change. Save reads and then clears that flag, so the expected order is to construct,
 * edit through the properties, and then call Save with the segment ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class TrafficVolume : INotifyPropertyChanged, IEquatable<TrafficVolume>
    {
        private decimal _Commercial;
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        private LowMediumHighVolume _Volume;
        private LowMediumHighVolume _VolumeDesign;
        private bool _VolumeIsEstimated;
        /// <summary>
        /// Set true by every OnPropertyChanged call and cleared only by Save. It starts false, so
        /// values passed to the constructor count as unchanged.
        /// </summary>
        private bool _DataChanged = false;
        private bool _readOnly;


        /// <summary>
        /// The setter does not check the 0 to 100 Range itself and stores any decimal it is given.
        /// </summary>
        [DisplayName("% Commercial")]
        [Description("Right of way for the segment.")]
        [Display(Order = 3)]
        [View(ViewType.views_editmodel, PropertyGridAppendRule.None, 3)]
        [Range(0.0, 100.0)]
        public decimal Commercial
        {
            [DebuggerStepThrough()]
            get { return this._Commercial; }
            set
            {
                if (_Commercial != value)
                {
                    _Commercial = value;
                    OnPropertyChanged("Commercial");
                }
            }
        }

        [Browsable(false)]
        public string CommercialString
        {
            [DebuggerStepThrough()]
            get { return Commercial.ToString(); }
            // Text that decimal.TryParse rejects under the current culture is ignored and raises
            // nothing. A parsed value goes through Commercial, which notifies only when the value
            // differs, and then "Commercial" is raised again regardless. So entering "12.5" while
            // Commercial is already 12.5 still marks DataChanged.
            set
            {
                decimal CommValue = 0;
                if (decimal.TryParse(value, out CommValue))
                {
                    Commercial = CommValue;
                    OnPropertyChanged("Commercial");
                }
            }
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
        }

        [Browsable(false)]
        public bool DataChanged
        {
            [DebuggerStepThrough()]
            get { return this._DataChanged; }
        }

        [DisplayName("Traffic Volume")]
        [Description("")]
        [Display(Order = 1)]
        [View(ViewType.all, PropertyGridAppendRule.None, 3)]
        [LookupProperty("LowMediumHighVolumes", false)]
        public LowMediumHighVolume Volume
        {
            [DebuggerStepThrough()]
            get { return this._Volume; }
            set
            {
                if (_Volume != value)
                {
                    _Volume = value;
                    OnPropertyChanged("Volume");
                }
            }
        }

        /// <summary>
        /// The LookupProperty attributes on Volume and VolumeDesign name this property by string,
        /// so its name must stay the same as those strings.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LowMediumHighVolume> LowMediumHighVolumes
        {
            // Lazily yields every enum value in the order Enum.GetValues returns them, starting a
            // fresh enumeration on each read.
            get
            {
                foreach (LowMediumHighVolume Volume in Enum.GetValues(typeof(LowMediumHighVolume)))
                    yield return Volume;
            }
        }

        [DisplayName("Road Design")]
        [Description("")]
        [Display(Order = 2)]
        [View(ViewType.all, PropertyGridAppendRule.None, 3)]
        [LookupProperty("LowMediumHighVolumes", false)]
        public LowMediumHighVolume VolumeDesign
        {
            [DebuggerStepThrough()]
            get { return this._VolumeDesign; }
            set
            {
                if (_VolumeDesign != value)
                {
                    _VolumeDesign = value;
                    OnPropertyChanged("VolumeDesign");
                }
            }
        }

        [Browsable(false)]
        public bool VolumeIsEstimated
        {
            [DebuggerStepThrough()]
            get { return this._VolumeIsEstimated; }
            set
            {
                if (_VolumeIsEstimated != value)
                {
                    _VolumeIsEstimated = value;
                    OnPropertyChanged("VolumeIsEstimated");
                }
            }
        }

        /// <summary>
        /// The bytes are cast to the enum without a range check, so a byte with no named member
        /// still becomes a value. Fields are assigned directly, which leaves DataChanged false and
        /// raises no events.
        /// </summary>
        public TrafficVolume(byte trafficVolume, bool trafficVolumeEstimated, byte trafficVolumeDesign, decimal commercial, bool readOnly)
        {
            _Volume = (LowMediumHighVolume)trafficVolume;
            _VolumeIsEstimated = trafficVolumeEstimated;
            _VolumeDesign = (LowMediumHighVolume)trafficVolumeDesign;
            _Commercial = commercial;
            _readOnly = readOnly;
        }

        /// <summary>
        /// Calls the DAL only when an edit was recorded, and then clears the flag whether or not a
        /// write happened. If SaveTrafficVolume throws, the reset is skipped and the object stays
        /// marked as changed.
        /// </summary>
        public void Save(int segmentID)
        {
            if(_DataChanged)
                DAL.OMDAL.Segment.SaveTrafficVolume(segmentID, this);
            _DataChanged = false;
        }

        /// <summary>
        /// Listeners are notified before the flag is set, so a handler that reads DataChanged
        /// during the first edit still sees false.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            _DataChanged = true;
        }

        // INotifyPropertyChanged Members

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // The explicit interface accessors forward to the public event, so subscribers through
            // either path share one delegate list.
            [DebuggerStepThrough()]
            add { PropertyChanged += value; }
            [DebuggerStepThrough()]
            remove { PropertyChanged -= value; }
        }

        #region IEquatable<TrafficVolume> Members

        public override bool Equals(object obj)
        {
            return Equals(obj as TrafficVolume);
        }

        /// <summary>
        /// Compares only Volume, VolumeIsEstimated and VolumeDesign; Commercial and ReadOnly do not
        /// affect equality. The GetType check makes an instance of a derived type unequal to a base
        /// instance holding the same values.
        /// </summary>
        public bool Equals(TrafficVolume other)
        {
            if ((object)other == null) return false;
            if (GetType() != other.GetType()) return false;

            return (Volume == other.Volume && VolumeIsEstimated == other.VolumeIsEstimated && VolumeDesign == other.VolumeDesign);
        }

        public static bool operator ==(TrafficVolume lhs, TrafficVolume rhs)
        {
            // Casting to object avoids calling this operator again. Two nulls compare equal, and a
            // null left side against a non-null right side is unequal.
            if ((object)lhs == null) return (object)rhs == null;
            return lhs.Equals(rhs);
        }

        public static bool operator !=(TrafficVolume lhs, TrafficVolume rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Commercial and the estimated flag are left out of the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("TrafficVolume: {0}, TrafficVolumeDesign: {1}", _Volume.ToString(), _VolumeDesign.ToString());
        }
    }
}
