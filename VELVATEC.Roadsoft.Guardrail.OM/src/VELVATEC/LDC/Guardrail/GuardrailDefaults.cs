using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.LDC.Guardrail
{
    /// <summary>
    /// The values a new guardrail starts with, kept in the settings (GuardrailDefault); lookup values and units are
    /// resolved from the stored codes.
    /// </summary>
    public class GuardrailDefaults : INotifyPropertyChanged
    {
        /// <summary>
        /// The settings object is read in the constructor and written by Save; both work on its
        /// GuardrailDefault group.
        /// </summary>
        private readonly LDCSettings _Settings;
        private EndLookupValue _ApproachEnd;
        private EndLookupValue _DepartingEnd;
        private bool _ApproachFlared;
        private bool _DepartingFlared;
        private decimal _Clearance;
        private string _Description;
        private DateTime _DateBuilt;
        private DateTime _DateInventoried;
        private bool _HasReflectors;
        private decimal _LateralOffset;
        private Unit _OffsetUnit;
        private string _Memo;
        private decimal _PostSpacing;
        private PurposeLookupValue _Purpose;
        private decimal _RailHeight;
        private Unit _HeightUnit;
        private short _ReflectorCount;
        private SideOfStreet _SideOfStreet;

        public GuardrailDefaults(LDCSettings settings)
        {
            _Settings = settings;
            GuardrailDefaultSettings stored = settings.GuardrailDefault;
            // A stored code with no lookup entry falls back to the entry with ID 0, so an unknown
            // or deleted code does not leave the default empty unless ID 0 is missing as well.
            _ApproachEnd = Lookups.EndLookup.GetByID(stored.ApproachEnd) ?? Lookups.EndLookup.GetByID(0);
            _DepartingEnd = Lookups.EndLookup.GetByID(stored.DepartingEnd) ?? Lookups.EndLookup.GetByID(0);
            _ApproachFlared = stored.ApproachFlared;
            _DepartingFlared = stored.DepartingFlared;
            _Clearance = stored.Clearance;
            // Null text becomes an empty string here and again in Save, so bound fields never show
            // null.
            _Description = stored.Description ?? "";
            _DateBuilt = stored.DateBuilt;
            _DateInventoried = stored.DateInventoried;
            _HasReflectors = stored.HasReflectors;
            _LateralOffset = stored.LateralOffset;
            // The cast does not check the code; an undefined value is kept as a number and written
            // back unchanged by Save.
            _OffsetUnit = (Unit)stored.OffsetUnit;
            _Memo = stored.Memo ?? "";
            _PostSpacing = stored.PostSpacing;
            _Purpose = Lookups.PurposeLookup.GetByID(stored.Purpose) ?? Lookups.PurposeLookup.GetByID(0);
            _RailHeight = stored.RailHeight;
            _HeightUnit = (Unit)stored.HeightUnit;
            _ReflectorCount = stored.ReflectorCount;
            _SideOfStreet = (SideOfStreet)stored.SideOfStreet;
        }

        public EndLookupValue ApproachEnd { get => _ApproachEnd; set => Set(ref _ApproachEnd, value); }

        public EndLookupValue DepartingEnd { get => _DepartingEnd; set => Set(ref _DepartingEnd, value); }

        public bool ApproachFlared { get => _ApproachFlared; set => Set(ref _ApproachFlared, value); }

        public bool DepartingFlared { get => _DepartingFlared; set => Set(ref _DepartingFlared, value); }

        public decimal Clearance { get => _Clearance; set => Set(ref _Clearance, value); }

        public string Description { get => _Description; set => Set(ref _Description, value); }

        public DateTime DateBuilt { get => _DateBuilt; set => Set(ref _DateBuilt, value); }

        public DateTime DateInventoried { get => _DateInventoried; set => Set(ref _DateInventoried, value); }

        public bool HasReflectors { get => _HasReflectors; set => Set(ref _HasReflectors, value); }

        public decimal LateralOffset { get => _LateralOffset; set => Set(ref _LateralOffset, value); }

        public Unit OffsetUnit { get => _OffsetUnit; set => Set(ref _OffsetUnit, value); }

        public string Memo { get => _Memo; set => Set(ref _Memo, value); }

        public decimal PostSpacing { get => _PostSpacing; set => Set(ref _PostSpacing, value); }

        public PurposeLookupValue Purpose { get => _Purpose; set => Set(ref _Purpose, value); }

        public decimal RailHeight { get => _RailHeight; set => Set(ref _RailHeight, value); }

        public Unit HeightUnit { get => _HeightUnit; set => Set(ref _HeightUnit, value); }

        public short ReflectorCount { get => _ReflectorCount; set => Set(ref _ReflectorCount, value); }

        /// <summary>
        /// Text form of <see cref="ReflectorCount"/> for the grid; text that is not a count is ignored.
        /// </summary>
        public string ReflectorCountString
        {
            get => _ReflectorCount.ToString();
            set
            {
                short count;
                // Text that does not parse as a short, such as null, "", "2.5" or "40000", leaves
                // the count unchanged and raises no change.
                if (short.TryParse(value, out count))
                    ReflectorCount = count;
            }
        }

        public SideOfStreet SideOfStreet { get => _SideOfStreet; set => Set(ref _SideOfStreet, value); }

        /// <summary>
        /// Stores the values in the settings' GuardrailDefault group.
        /// </summary>
        public void Save()
        {
            // Only the settings object is changed here; nothing in this method writes the settings
            // out.
            GuardrailDefaultSettings stored = _Settings.GuardrailDefault;
            // A cleared lookup is stored as 0, the same code the constructor falls back to.
            stored.ApproachEnd = (short)(_ApproachEnd?.ID ?? 0);
            stored.DepartingEnd = (short)(_DepartingEnd?.ID ?? 0);
            stored.ApproachFlared = _ApproachFlared;
            stored.DepartingFlared = _DepartingFlared;
            stored.Clearance = _Clearance;
            stored.Description = _Description ?? "";
            stored.DateBuilt = _DateBuilt;
            stored.DateInventoried = _DateInventoried;
            stored.HasReflectors = _HasReflectors;
            stored.LateralOffset = _LateralOffset;
            stored.OffsetUnit = (int)_OffsetUnit;
            stored.Memo = _Memo ?? "";
            stored.PostSpacing = _PostSpacing;
            stored.Purpose = (short)(_Purpose?.ID ?? 0);
            stored.RailHeight = _RailHeight;
            stored.HeightUnit = (int)_HeightUnit;
            stored.ReflectorCount = _ReflectorCount;
            stored.SideOfStreet = (byte)_SideOfStreet;
        }

        /// <summary>
        /// Keeps subscribers out of the serialized object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Assigning an equal value raises no PropertyChanged; the event names the calling
            // property through CallerMemberName.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
