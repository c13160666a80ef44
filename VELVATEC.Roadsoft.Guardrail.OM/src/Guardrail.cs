using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// The inventory of one guardrail (a Grail row) on top of its location. Every setter marks the record changed;
    /// <see cref="Save"/> writes the row and the user-defined fields.
    /// </summary>
    public class Guardrail : GuardrailLocation
    {
        private string _UserGrailID;
        private decimal _LengthUser;
        private Unit _LengthUnit;
        private PurposeLookupValue _Purpose;
        private GuardrailTypeLookupValue _GuardrailType;
        private string _TopRailHeight;
        private decimal _Clearance;
        private Unit _ClearanceUnit;
        private decimal _PostSpacing;
        private Unit _PostSpacingUnit;
        private DateTime _DateBuilt;
        private DateTime _DateInventoried;
        private SideOfStreet _SideOfStreet;
        private EndLookupValue _ApproachEnd;
        private EndLookupValue _DepartingEnd;
        private bool _IsApproachFlared;
        private bool _IsDepartingFlared;
        private string _Description;
        private string _Memo;
        private decimal _LateralOffset;
        private Unit _OffsetUnit;
        private decimal _RailHeight;
        private Unit _HeightUnit;
        private bool _HasReflectors;
        private short _ReflectorCount;
        private GenericFields _GenericFields;
        private GuardrailCustomFieldsAddOn _CustomFields;

        /// <summary>
        /// The base constructor runs first and sets ID, which Load needs; constructing a Guardrail
        /// reads the database.
        /// </summary>
        public Guardrail(int id)
            : base(id)
        {
            Load();
        }

        private void Load()
        {
            using (DataTable dataTable = DAL.OMDAL.Guardrail.GetGuardrail(ID))
            {
                // With several rows the last one wins; with none the fields keep their defaults
                // and the lookups fall back below.
                foreach (DataRow row in dataTable.Rows)
                {
                    // Goes through the private setter, not Set, so no change is signalled.
                    LengthCalculated = row["CalcLength"].ToValueOrDefault<decimal>();
                    _UserGrailID = row["UserID"].ToSafeString();
                    _LengthUser = row["UserLength"].ToValueOrDefault<decimal>();
                    _LengthUnit = row["LengthUnit"].ToValueOrDefault<Unit>();
                    _Purpose = Lookups.PurposeLookup.GetByID(row["Purpose"].ToValueOrDefault<short>());
                    _TopRailHeight = row["TopRailHt"].ToSafeString();
                    _Clearance = row["Clearance"].ToValueOrDefault<decimal>();
                    _ClearanceUnit = row["ClearanceUnit"].ToValueOrDefault<Unit>();
                    _PostSpacing = row["PostSpace"].ToValueOrDefault<decimal>();
                    _PostSpacingUnit = row["PostSpaceUnit"].ToValueOrDefault<Unit>();
                    _DateBuilt = row["DateBuilt"].ToValueOrDefault<DateTime>();
                    _SideOfStreet = row["SideOfSt"].ToValueOrDefault<SideOfStreet>();
                    _ApproachEnd = Lookups.EndLookup.GetByID(row["AppEndType"].ToValueOrDefault<short>());
                    _DepartingEnd = Lookups.EndLookup.GetByID(row["DepEndType"].ToValueOrDefault<short>());
                    _IsApproachFlared = row["bAppFlare"].ToValueOrDefault<bool>();
                    _IsDepartingFlared = row["bDepFlare"].ToValueOrDefault<bool>();
                    _Description = row["sDesc"].ToSafeString();
                    _Memo = row["Memo"].ToSafeString();
                    _DateInventoried = row["DateInventoried"].ToValueOrDefault<DateTime>();
                    _LateralOffset = row["LateralOffset"].ToValueOrDefault<decimal>();
                    _OffsetUnit = row["OffsetUnit"].ToValueOrDefault<Unit>();
                    _RailHeight = row["RailHeight"].ToValueOrDefault<decimal>();
                    _HeightUnit = row["HeightUnit"].ToValueOrDefault<Unit>();
                    _HasReflectors = row["HasReflectors"].ToValueOrDefault<bool>();
                    _ReflectorCount = row["ReflectorCount"].ToValueOrDefault<short>();
                    // The guardrail type ID is read as a byte, the other lookup IDs as short.
                    _GuardrailType = Lookups.GuardrailTypeLookup.GetByID(row["GuardrailType"].ToValueOrDefault<byte>());
                }
            }
            // Each lookup still null (no row read, or GetByID gave null) falls back to the entry
            // with ID 0.
            _Purpose = _Purpose ?? Lookups.PurposeLookup.GetByID(0);
            _ApproachEnd = _ApproachEnd ?? Lookups.EndLookup.GetByID(0);
            _DepartingEnd = _DepartingEnd ?? Lookups.EndLookup.GetByID(0);
            _GuardrailType = _GuardrailType ?? Lookups.GuardrailTypeLookup.GetByID(0);
            // The field writes above bypass Set; clearing here makes a freshly loaded guardrail
            // count as unchanged.
            DataChanged = false;
        }

        public string UserGrailID { get => _UserGrailID; set => Set(ref _UserGrailID, value); }

        /// <summary>
        /// Length computed from the map shape (CalcLength).
        /// </summary>
        public decimal LengthCalculated { get; private set; }

        /// <summary>
        /// Length entered by the user when the calculated one is off.
        /// </summary>
        public decimal LengthUser { get => _LengthUser; set => Set(ref _LengthUser, value); }

        public Unit LengthUnit { get => _LengthUnit; set => Set(ref _LengthUnit, value); }

        public PurposeLookupValue Purpose { get => _Purpose; set => Set(ref _Purpose, value); }

        public GuardrailTypeLookupValue GuardrailType { get => _GuardrailType; set => Set(ref _GuardrailType, value); }

        public string TopRailHeight { get => _TopRailHeight; set => Set(ref _TopRailHeight, value); }

        public decimal Clearance { get => _Clearance; set => Set(ref _Clearance, value); }

        public Unit ClearanceUnit { get => _ClearanceUnit; set => Set(ref _ClearanceUnit, value); }

        public decimal PostSpacing { get => _PostSpacing; set => Set(ref _PostSpacing, value); }

        public Unit PostSpacingUnit { get => _PostSpacingUnit; set => Set(ref _PostSpacingUnit, value); }

        public DateTime DateBuilt { get => _DateBuilt; set => Set(ref _DateBuilt, value); }

        public DateTime DateInventoried { get => _DateInventoried; set => Set(ref _DateInventoried, value); }

        public SideOfStreet SideOfStreet { get => _SideOfStreet; set => Set(ref _SideOfStreet, value); }

        public EndLookupValue ApproachEnd { get => _ApproachEnd; set => Set(ref _ApproachEnd, value); }

        public EndLookupValue DepartingEnd { get => _DepartingEnd; set => Set(ref _DepartingEnd, value); }

        public bool IsApproachFlared { get => _IsApproachFlared; set => Set(ref _IsApproachFlared, value); }

        public bool IsDepartingFlared { get => _IsDepartingFlared; set => Set(ref _IsDepartingFlared, value); }

        public string Description { get => _Description; set => Set(ref _Description, value); }

        public string Memo { get => _Memo; set => Set(ref _Memo, value); }

        public decimal LateralOffset { get => _LateralOffset; set => Set(ref _LateralOffset, value); }

        public Unit OffsetUnit { get => _OffsetUnit; set => Set(ref _OffsetUnit, value); }

        public decimal RailHeight { get => _RailHeight; set => Set(ref _RailHeight, value); }

        public Unit HeightUnit { get => _HeightUnit; set => Set(ref _HeightUnit, value); }

        public bool HasReflectors { get => _HasReflectors; set => Set(ref _HasReflectors, value); }

        public short ReflectorCount { get => _ReflectorCount; set => Set(ref _ReflectorCount, value); }

        /// <summary>
        /// Text form of <see cref="ReflectorCount"/> for the grid; text that is not a count is ignored.
        /// </summary>
        [Browsable(false)]
        public string ReflectorCountString
        {
            get => _ReflectorCount.ToString();
            set
            {
                short count;
                // Null, empty, non-numeric or out-of-range text (outside -32768..32767, e.g.
                // "40000") leaves the count as it was.
                if (short.TryParse(value, out count))
                    ReflectorCount = count;
            }
        }

        /// <summary>
        /// The four user-defined lookup values, read on first use.
        /// </summary>
        [Browsable(false)]
        public GenericFields GenericFields => _GenericFields ?? (_GenericFields = GenericFields.GetGenericFields(ID));

        /// <summary>
        /// The custom-field record of this guardrail ([dbo.GrailCustomFields]), read on first use.
        /// </summary>
        [Browsable(false)]
        public GuardrailCustomFieldsAddOn CustomFields => _CustomFields ?? (_CustomFields = GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields.Retrieve(ID));

        /// <summary>
        /// Writes the inventory columns (flagging the row updated), any changed user-defined fields and the
        /// custom fields once read.
        /// </summary>
        public void Save()
        {
            // The row is written first; if it throws, neither add-on is saved and DataChanged
            // stays set.
            DAL.OMDAL.Guardrail.Save(this);
            // The null checks save the user-defined and custom fields only if they were read, so
            // unread ones are never loaded just to save.
            _GenericFields?.Save(ID);
            _CustomFields?.Save();
            DataChanged = false;
        }

        /// <summary>
        /// Route and milepoint on the first line, the guardrail type on the second.
        /// </summary>
        public string ToPrettyString()
        {
            // The milepoint gets three decimals, e.g. 2.5 shows as "2.500"; a null GuardrailType
            // leaves the second line empty.
            return string.Format("{0} MP: {1:0.000}{2}{3}", PR.Name, Milepoint, Environment.NewLine, GuardrailType?.Description);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the property setters pass
        /// none.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns early with no notification; reference types compare through
            // their own Equals.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
