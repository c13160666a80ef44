using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// One erosion site noted in a stream crossing survey (CULV_StreamCrossingErosion). Sizes of -1 are not
    /// measured; the survey screen inserts new sites and this class edits stored ones.
    /// </summary>
    public class StreamCrossingErosion : INotifyPropertyChanged
    {
        /// <summary>
        /// Fields are written directly, so building an item raises no PropertyChanged.
        /// </summary>
        public StreamCrossingErosion(int id, int surveyID, decimal depth, bool isReachingStream, decimal length, ErosionLocation location,
            ErosionMaterial materialEroded, decimal width)
        {
            ID = id;
            SurveyID = surveyID;
            _Depth = depth;
            _IsReachingStream = isReachingStream;
            _Length = length;
            _Location = location;
            _MaterialEroded = materialEroded;
            _Width = width;
        }

        private decimal _Depth;
        private bool _IsReachingStream;
        private decimal _Length;
        private ErosionLocation _Location;
        private ErosionMaterial _MaterialEroded;
        private decimal _Width;

        public int ID { get; }

        public int SurveyID { get; }

        [Range(-1d, 999d)]
        public decimal Depth
        {
            get { return _Depth; }
            set
            {
                // The equality check stops repeated events, for example when Save sets -1 to -1
                // again.
                if (_Depth == value) { return; }
                _Depth = value;
                OnPropertyChanged();
                // The text form is derived from Depth, so views bound to DepthString need their
                // own notice.
                OnPropertyChanged(nameof(DepthString));
            }
        }

        public string DepthString
        {
            get => Depth.ToString();
            set
            {
                decimal val;
                // Text that does not parse is ignored and Depth keeps its value. Decimal.TryParse
                // uses the current culture. The Range attribute is not checked here.
                if (!Decimal.TryParse(value, out val)) { return; }
                Depth = val;
            }
        }

        public bool IsReachingStream
        {
            get { return _IsReachingStream; }
            set
            {
                if (_IsReachingStream == value) { return; }
                _IsReachingStream = value;
                OnPropertyChanged();
            }
        }

        [Range(-1d, 999d)]
        public decimal Length
        {
            get { return _Length; }
            set
            {
                if (_Length == value) { return; }
                _Length = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LengthString));
            }
        }

        public string LengthString
        {
            get => Length.ToString();
            set
            {
                decimal val;
                if (!Decimal.TryParse(value, out val)) { return; }
                Length = val;
            }
        }

        public ErosionLocation Location
        {
            get { return _Location; }
            set
            {
                if (_Location == value) { return; }
                _Location = value;
                OnPropertyChanged();
            }
        }

        public ErosionMaterial MaterialEroded
        {
            get { return _MaterialEroded; }
            set
            {
                if (_MaterialEroded == value) { return; }
                _MaterialEroded = value;
                OnPropertyChanged();
            }
        }

        [Range(-1d, 999d)]
        public decimal Width
        {
            get { return _Width; }
            set
            {
                if (_Width == value) { return; }
                _Width = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(WidthString));
            }
        }

        public string WidthString
        {
            get => Width.ToString();
            set
            {
                decimal val;
                if (!Decimal.TryParse(value, out val)) { return; }
                Width = val;
            }
        }

        /// <summary>
        /// Negative sizes are stored as -1 (not measured).
        /// </summary>
        public void Save()
        {
            // Any negative size, such as -2.5, is set to -1 through the setters, which raise
            // change events for it.
            if (Depth < 0) { Depth = -1; }
            if (Length < 0) { Length = -1; }
            if (Width < 0) { Width = -1; }

            DAL.OMDAL.StreamCrossingErosion.Save(this);
        }

        /// <summary>
        /// The attribute applies to the event's backing field, so handlers are not serialized with
        /// the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
