using System.ComponentModel;
using System.Linq;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    /// <summary>
    /// The stored mark defaults (LMARK_LinearDefaults): for a mark type, the material, width, offset and recess a new
    /// mark of that type starts with.
    /// </summary>
    public class LinearMarkDefaultLookup : EnhancedLookup<LinearMarkDefaultLookupValue>
    {
        private const string _TABLE = "LMARK_LinearDefaults";

        /// <summary>
        /// Only rows not flagged deleted are read, ordered by name.
        /// </summary>
        public LinearMarkDefaultLookup()
            : base("SELECT ID, Name, Abbreviation, Description, UserDefined, MarkType, Material, Width, WidthUnit, Offset, OffsetUnit, OffsetSide, Recessed FROM "
                   + _TABLE, " WHERE IsDeleted=0 ORDER BY Name", DAL.OMDAL.ConnectionProvider)
        {
        }

        public override string Table => _TABLE;

        /// <summary>
        /// Gives the mark the material, measurements, offset side and recess stored for its type, if any are.
        /// </summary>
        public static void ApplyDefaultsIfExist(LinearMark mark)
        {
            // A null mark, or a mark with no type, is left as it is.
            if (mark?.MarkType == null)
                return;
            // The match is by type ID, not by reference. If several rows share a type, the first
            // in name order wins. Rows whose type is null are skipped.
            LinearMarkDefaultLookupValue defaults = Lookups.LinearDefaultLookup.FirstOrDefault(d => d.MarkType != null && d.MarkType.ID == mark.MarkType.ID);
            if (defaults == null)
                return;
            // A null material or offset side keeps the mark's current value. Width, the units,
            // offset and recess are always overwritten, zero included.
            if (defaults.Material != null)
                mark.Material = defaults.Material;
            mark.Width = defaults.Width;
            mark.WidthUnit = defaults.WidthUnit;
            mark.Offset = defaults.Offset;
            mark.OffsetUnit = defaults.OffsetUnit;
            if (defaults.OffsetSide != null)
                mark.OffsetSide = defaults.OffsetSide;
            mark.Recessed = defaults.Recessed;
        }

        public override LinearMarkDefaultLookupValue Create(ref LinearMarkDefaultLookupValue value)
        {
            // The caller's variable is replaced by the object the DAL returns, and that same
            // object is returned.
            value = DAL.OMDAL.LinearDefault.Create(value.Name, value.Abbreviation, value.Description, value.UserDefined, value.MarkType,
                value.Material, value.Width, value.WidthUnit, value.Offset, value.OffsetUnit, value.OffsetSide, value.Recessed);
            return value;
        }

        public override void Update(LinearMarkDefaultLookupValue value)
        {
            DAL.OMDAL.LinearDefault.Update(value);
        }

        public override void Delete(LinearMarkDefaultLookupValue value)
        {
            DAL.OMDAL.LinearDefault.Delete(value);
            // Only delete reloads the rows, so the cached list matches the table after the
            // removal.
            Refresh();
        }
    }

    /// <summary>
    /// A row of LMARK_LinearDefaults.
    /// </summary>
    public class LinearMarkDefaultLookupValue : EnhancedLookupValue
    {
        private LinearMarkType _MarkType;
        private MaterialLookupValue _Material;
        private int _Width;
        private WidthUnit _WidthUnit;
        private int _Offset;
        private OffsetUnit _OffsetUnit;
        private OffsetSideLookupValue _OffsetSide;
        private bool _Recessed;

        /// <summary>
        /// The unsaved row a new default starts from: the first mark type, material and offset side.
        /// </summary>
        private LinearMarkDefaultLookupValue()
            : base(DefaultID, string.Empty, string.Empty, string.Empty, true)
        {
            // Each of these is null when its lookup is empty.
            _MarkType = Lookups.LinearMarkTypeLookup.FirstOrDefault();
            _Material = Lookups.MaterialLookup.FirstOrDefault();
            _OffsetSide = Lookups.OffsetSideLookup.FirstOrDefault();
            // Width and offset start at 0, in inches and feet.
            _WidthUnit = WidthUnit.Inches;
            _OffsetUnit = OffsetUnit.Feet;
        }

        public LinearMarkDefaultLookupValue(int id, string name, string abbreviation, string description, bool userDefined,
            LinearMarkType markType, MaterialLookupValue material, int width, WidthUnit widthUnit, int offset, OffsetUnit offsetUnit,
            OffsetSideLookupValue offsetSide, bool recessed)
            : base(id, name, abbreviation, description, userDefined)
        {
            _MarkType = markType;
            _Material = material;
            _Width = width;
            _WidthUnit = widthUnit;
            _Offset = offset;
            _OffsetUnit = offsetUnit;
            _OffsetSide = offsetSide;
            _Recessed = recessed;
        }

        /// <summary>
        /// Builds a row as the lookup reads it, resolving the mark type, material and offset side codes.
        /// </summary>
        public LinearMarkDefaultLookupValue(int id, string name, string abbreviation, string description, bool userDefined,
            int markType, int material, int width, WidthUnit widthUnit, int offset, OffsetUnit offsetUnit, int offsetSide, bool recessed)
            : this(id, name, abbreviation, description, userDefined, Lookups.LinearMarkTypeLookup.GetByID(markType),
                Lookups.MaterialLookup.GetByID(material), width, widthUnit, offset, offsetUnit, Lookups.OffsetSideLookup.GetByID(offsetSide), recessed)
        {
        }

        [DisplayName("Mark Type")]
        public LinearMarkType MarkType { get => _MarkType; set => _MarkType = value; }

        [DisplayName("Material")]
        public MaterialLookupValue Material { get => _Material; set => _Material = value; }

        [DisplayName("Width")]
        public int Width { get => _Width; set => _Width = value; }

        [DisplayName("Width Unit")]
        public WidthUnit WidthUnit { get => _WidthUnit; set => _WidthUnit = value; }

        [DisplayName("Offset")]
        public int Offset { get => _Offset; set => _Offset = value; }

        [DisplayName("Offset Unit")]
        public OffsetUnit OffsetUnit { get => _OffsetUnit; set => _OffsetUnit = value; }

        [DisplayName("Offset Measured From")]
        public OffsetSideLookupValue OffsetSide { get => _OffsetSide; set => _OffsetSide = value; }

        [DisplayName("Recessed")]
        public bool Recessed { get => _Recessed; set => _Recessed = value; }

        /// <summary>
        /// Both point at the shared instance in Lookups, not at the lookup this row was read by.
        /// </summary>
        public override IEnhancedLookup Lookup => Lookups.LinearDefaultLookup;

        public override string Table => Lookups.LinearDefaultLookup.Table;
    }
}
