using System.ComponentModel;
using System.Runtime.CompilerServices;
using VELVATEC.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// A line being placed on one framework segment: the segment's milepoints (bottom = beginning intersection, top =
    /// ending intersection) and the line's current ends, in miles. While <see cref="DraggingLine"/> is on, the line keeps
    /// <see cref="LockedLength"/> and moves as a whole. The distance texts follow <see cref="Units"/>.
    /// </summary>
    public class LineReferenceData : INotifyPropertyChanged
    {
        private double _CurrentBottomMP;
        private double _CurrentTopMP;
        private bool _DraggingLine;
        private string _CurrentPointID;
        private GlobalLengthUnit _Units = GlobalLengthUnit.Feet;

        public LineReferenceData(int fwSegID, double segmentBottomMP, double segmentTopMP, string begPointID, string endPointID)
        {
            FWSegID = fwSegID;
            SegmentBottomMP = segmentBottomMP;
            SegmentTopMP = segmentTopMP;
            BegPointID = begPointID;
            EndPointID = endPointID;
            _CurrentPointID = begPointID;
            _CurrentBottomMP = segmentBottomMP;
            _CurrentTopMP = segmentTopMP;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int FWSegID { get; }

        public double SegmentBottomMP { get; }

        public double SegmentTopMP { get; }

        /// <summary>The length of the framework segment.</summary>
        public double MaxLength => SegmentTopMP - SegmentBottomMP;

        public string BegPointID { get; }

        public string EndPointID { get; }

        /// <summary>The intersection (begin or end point of the segment) the line is referenced from.</summary>
        public string CurrentPointID
        {
            get => _CurrentPointID;
            set => SetField(ref _CurrentPointID, value);
        }

        public double CurrentBottomMP
        {
            get => _CurrentBottomMP;
            set => SetField(ref _CurrentBottomMP, value);
        }

        public double CurrentTopMP
        {
            get => _CurrentTopMP;
            set => SetField(ref _CurrentTopMP, value);
        }

        public double Length => CurrentTopMP - CurrentBottomMP;

        /// <summary>Turning it on locks the current length: both ends then move together.</summary>
        public bool DraggingLine
        {
            get => _DraggingLine;
            set
            {
                if (value)
                    LockedLength = Length;
                SetField(ref _DraggingLine, value);
            }
        }

        public double LockedLength { get; private set; }

        /// <summary>From the referenced intersection to the nearer end of the line.</summary>
        public double ReferenceDistance => CurrentPointID == EndPointID ? SegmentTopMP - CurrentTopMP : CurrentBottomMP - SegmentBottomMP;

        public GlobalLengthUnit Units
        {
            get => _Units;
            set => SetField(ref _Units, value);
        }

        public double SegBotToCurBotDistance => CurrentBottomMP - SegmentBottomMP;

        public double SegBotToCurTopDistance => CurrentTopMP - SegmentBottomMP;

        public string SegBotToCurBottomDistanceString => FormatDistance(SegBotToCurBotDistance);

        public string SegBotToCurTopDistanceString => FormatDistance(SegBotToCurTopDistance);

        public string SegTopToCurBotDistanceString => FormatDistance(SegmentTopMP - CurrentBottomMP);

        public string SegTopToCurTopDistanceString => FormatDistance(SegmentTopMP - CurrentTopMP);

        /// <summary>Miles shown in <see cref="Units"/>: whole feet, or miles to a thousandth.</summary>
        public string FormatDistance(double miles) =>
            Units == GlobalLengthUnit.Miles ? miles.ToString("0.000") + " mi" : (miles * 5280).ToString("0") + " ft";

        private void SetField<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
