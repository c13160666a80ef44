using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.LinearPavementMark.OM;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    /// <summary>
    /// One longitudinal marking (a line) on a segment (LMARK_Linear). Marks are ordered across the road by
    /// <see cref="LtoROffset"/>, 0 being the leftmost as seen in the segment's current direction of travel; turning the
    /// direction around mirrors that order and swaps asymmetric mark types (e.g. solid/dashed becomes dashed/solid).
    /// </summary>
    public class LinearMark : INotifyPropertyChanged
    {
        /// <summary>
        /// The width of the line and its offset from the offset side.
        /// </summary>
        public class Measurements
        {
            public Measurements(decimal width, decimal offset)
            {
                Width = width;
                Offset = offset;
            }

            public decimal Width { get; set; }

            public decimal Offset { get; set; }
        }

        private LinearMarkType _MarkType;
        private MaterialLookupValue _Material;
        private WidthUnit _WidthUnit;
        private OffsetUnit _OffsetUnit;
        private OffsetSideLookupValue _OffsetSide;
        private string _Memo;
        private int _LtoROffset;
        private readonly Measurements _Measurements;
        private bool _Recessed;
        private DirectionOfTravel? _CurrentDirection;

        public LinearMark(int id, int segmentID, WidthUnit widthUnit, OffsetUnit offsetUnit, OffsetSideLookupValue offsetSide,
            string memo, int lToROffset, MaterialLookupValue material, LinearMarkType markType, Measurements measurements, bool recessed)
        {
            ID = id;
            SegmentID = segmentID;
            _WidthUnit = widthUnit;
            _OffsetUnit = offsetUnit;
            _OffsetSide = offsetSide;
            _Memo = memo;
            _LtoROffset = lToROffset;
            _Material = material;
            _MarkType = markType;
            _Measurements = measurements ?? new Measurements(0, 0);
            _Recessed = recessed;
        }

        [Browsable(false)]
        public int ID { get; }

        private LinearMarkCustomFieldsAddOn _CustomFields;

        /// <summary>The mark's custom fields, read on first use through the module's custom-fields context.</summary>
        public LinearMarkCustomFieldsAddOn CustomFields => _CustomFields ?? (_CustomFields = LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields.Retrieve(ID));

        [Browsable(false)]
        public int SegmentID { get; }

        [DisplayName("Mark Type")]
        public LinearMarkType MarkType { get => _MarkType; set => Set(ref _MarkType, value); }

        [DisplayName("Material")]
        public MaterialLookupValue Material { get => _Material; set => Set(ref _Material, value); }

        [DisplayName("Width")]
        public decimal Width
        {
            get => _Measurements.Width;
            set
            {
                if (_Measurements.Width == value)
                    return;
                _Measurements.Width = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Width Unit")]
        public WidthUnit WidthUnit { get => _WidthUnit; set => Set(ref _WidthUnit, value); }

        [DisplayName("Offset")]
        public decimal Offset
        {
            get => _Measurements.Offset;
            set
            {
                if (_Measurements.Offset == value)
                    return;
                _Measurements.Offset = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Offset Unit")]
        public OffsetUnit OffsetUnit { get => _OffsetUnit; set => Set(ref _OffsetUnit, value); }

        [DisplayName("Offset Measured From")]
        public OffsetSideLookupValue OffsetSide { get => _OffsetSide; set => Set(ref _OffsetSide, value); }

        [DisplayName("Recessed")]
        public bool Recessed { get => _Recessed; set => Set(ref _Recessed, value); }

        [DisplayName("Memo")]
        public string Memo { get => _Memo; set => Set(ref _Memo, value); }

        /// <summary>
        /// Position of the mark across the road, 0 being the leftmost.
        /// </summary>
        [Browsable(false)]
        public int LtoROffset => _LtoROffset;

        /// <summary>
        /// How many marks the segment has; mirroring the order maps position p to count - 1 - p.
        /// </summary>
        [Browsable(false)]
        public int SegmentMarkListCount { get; set; }

        /// <summary>
        /// A new mark of the default type and material on the segment, stored at once.
        /// </summary>
        public static LinearMark Create(Segment segment)
        {
            LinearMark template = Default();
            return DAL.OMDAL.LinearMark.Create(segment, template.MarkType, template.Material, template.WidthUnit, template.OffsetSide,
                template.OffsetUnit, string.Empty, 0, new Measurements(template.Width, template.Offset), template.Recessed);
        }

        /// <summary>
        /// An unsaved mark (ID -1) with the first type, material and offset side and no measurements.
        /// </summary>
        public static LinearMark Default()
        {
            return DAL.OMDAL.LinearMark.Default();
        }

        public static SortableBindingList<LinearMark> Retrieve(Segment segment)
        {
            return DAL.OMDAL.LinearMark.RetrieveBySegment(segment);
        }

        public static SortableBindingList<LinearMark> Retrieve(LinearMarkType markType)
        {
            return DAL.OMDAL.LinearMark.RetrieveByType(markType);
        }

        public static void Delete(LinearMark mark)
        {
            DAL.OMDAL.LinearMark.Delete(mark);
        }

        /// <summary>
        /// Deletes every mark of the segment.
        /// </summary>
        public static void Delete(Segment segment)
        {
            DAL.OMDAL.LinearMark.Delete(segment);
        }

        /// <summary>
        /// Checks the mark data layer against the database on a test segment: creates a mark, finds it by segment,
        /// changes and reloads it, deletes it and checks that it is gone.
        /// </summary>
        public static void TestDAL(Segment segment)
        {
            ILinearMarkDAL dal = DAL.OMDAL.LinearMark;
            LinearMark template = dal.Default();
            LinearMark mark = dal.Create(segment, template.MarkType, template.Material, template.WidthUnit, template.OffsetSide,
                template.OffsetUnit, "Test mark", 0, new Measurements(4, 1), false);
            try
            {
                if (dal.RetrieveBySegment(segment).All(m => m.ID != mark.ID))
                    throw new LinearMarkOMException("A created mark was not found on its segment.");
                mark.Memo = "Test mark updated";
                dal.Update(mark);
                LinearMark reloaded = dal.RetrieveBySegment(segment).First(m => m.ID == mark.ID);
                if (reloaded.Memo != mark.Memo)
                    throw new LinearMarkOMException("An updated mark did not keep its memo.");
            }
            finally
            {
                dal.Delete(mark);
            }
            if (dal.RetrieveBySegment(segment).Any(m => m.ID == mark.ID))
                throw new LinearMarkOMException("A deleted mark is still on its segment.");
        }

        public void Save()
        {
            DAL.OMDAL.LinearMark.Update(this);
        }

        /// <summary>
        /// Gives the mark a type and takes note of the segment's direction of travel and mark count.
        /// </summary>
        public void SetType(LinearMarkType markType, DirectionOfTravel directionOfTravel, int count)
        {
            MarkType = markType;
            SetCurrentDirection(directionOfTravel, count);
        }

        /// <summary>
        /// Takes note of the segment's direction of travel; when it turns around from the one noted before, the mark
        /// moves to its mirrored position and an asymmetric type is swapped.
        /// </summary>
        public void SetCurrentDirection(DirectionOfTravel directionOfTravel, int count)
        {
            if (_CurrentDirection.HasValue && _CurrentDirection.Value != directionOfTravel)
            {
                FlipLToR(count);
                InvertAsymmetricMarkTypes();
            }
            _CurrentDirection = directionOfTravel;
            SegmentMarkListCount = count;
        }

        public void SetLeftToRightOffset(int lToROffset, int count)
        {
            SegmentMarkListCount = count;
            if (_LtoROffset == lToROffset)
                return;
            _LtoROffset = lToROffset;
            OnPropertyChanged(nameof(LtoROffset));
        }

        /// <summary>
        /// Moves the mark to its mirrored position among count marks.
        /// </summary>
        public void FlipLToR(int count)
        {
            SetLeftToRightOffset(count - 1 - _LtoROffset, count);
        }

        /// <summary>
        /// A type whose left and right lines differ reads the other way round from the opposite direction: the mark
        /// takes the type with the two lines swapped, when there is one.
        /// </summary>
        public void InvertAsymmetricMarkTypes()
        {
            if (_MarkType?.LeftPartial == null || _MarkType.RightPartial == null || _MarkType.LeftPartial.ID == _MarkType.RightPartial.ID)
                return;
            LinearMarkType mirrored = Lookups.LinearMarkTypeLookup.FirstOrDefault(t =>
                t.LeftPartial != null && t.RightPartial != null && t.IsDouble == _MarkType.IsDouble
                && t.LeftPartial.ID == _MarkType.RightPartial.ID && t.RightPartial.ID == _MarkType.LeftPartial.ID);
            if (mirrored != null)
                MarkType = mirrored;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
