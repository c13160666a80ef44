/*
 * Holds the default values for new point marks. The constructor loads them from the
 * PointMarkDefault section of the given LDCSettings into a private struct, and the properties
 * expose that struct to an editor with change notification. Save writes the struct back, and Apply
 * copies it onto a PointMark and saves that mark. Lookup values are kept as objects while editing
 * but stored in settings as their IDs, and enums are stored as numbers. Load and Save only move
 * values between the struct and the settings object, so edits made through the properties reach
 * the settings only after Save is called.
 */
using System;
using System.Diagnostics;

using VELVATEC.Roadsoft.PointPMark.OM;
using DALRINOR.Common.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Common.Extensions.PCL;
using System.ComponentModel;

namespace VELVATEC.LDC.PointPMark
{
    public class PointMarkDefaults : INotifyPropertyChanged
    {
        /// <summary>
        /// settings must not be null, because Load reads settings.PointMarkDefault at once; this is
        /// also why the properties already show the stored defaults when the object is returned.
        /// </summary>
        public PointMarkDefaults(LDCSettings settings)
        {
            _settings = settings;
            this.Load();
        }

        #region Properties


        /// <summary>
        /// enables black contrast
        /// </summary>
        public bool BlackContrast
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.BlackContrast; }
            // Each setter in this region writes straight into the _PtMarkData struct field and
            // raises PropertyChanged only when the value differs, so assigning the same value
            // again sends no notification.
            set { if (_PtMarkData.BlackContrast != value) { _PtMarkData.BlackContrast = value; OnPropertyChanged("BlackContrast"); } }
        }

        public VELVATEC.Roadsoft.PointPMark.OM.ColorLookupValue Color
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Color; }
            set { if (_PtMarkData.Color != value) { _PtMarkData.Color = value; OnPropertyChanged("Color"); } }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Description; }
            set { if (_PtMarkData.Description != value) { _PtMarkData.Description = value; OnPropertyChanged("Description"); } }
        }

        public LaneDirection LaneDirection
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.LaneDirection; }
            set { if (_PtMarkData.LaneDirection != value) { _PtMarkData.LaneDirection = value; OnPropertyChanged("LaneDirection"); } }
        }

        public int LateralOffset
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.LateralOffset; }
            set { if (_PtMarkData.LateralOffset != value) { _PtMarkData.LateralOffset = value; OnPropertyChanged("LateralOffset"); } }
        }


        /// <summary>
        /// Text view of LateralOffset for editing. The setter parses with Int32.TryParse and
        /// silently keeps the old value on failure: "15" sets 15 and raises the "LateralOffset"
        /// notification, while "abc" or "1,000" changes nothing and raises nothing.
        /// </summary>
        [DisplayName("Lateral Offset")]
        public string LateralOffsetString
        {
            get { return LateralOffset.ToString(); }
            set
            {
                int val;
                if (!Int32.TryParse(value, out val))
                    return;
                LateralOffset = val;
            }
        }

        public int Length
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Length; }
            set { if (_PtMarkData.Length != value) { _PtMarkData.Length = value; OnPropertyChanged("Length"); } }
        }

        /// <summary>
        /// Same parse-or-ignore pattern as LateralOffsetString, with the notification raised under
        /// "Length" by the Length setter.
        /// </summary>
        [DisplayName("Length")]
        public string LengthString
        {
            get { return Length.ToString(); }
            set
            {
                int val;
                if (!Int32.TryParse(value, out val))
                    return;
                Length = val;
            }
        }

        public WidthUnit LengthUnit
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.LengthUnit; }
            set { if (_PtMarkData.LengthUnit != value) { _PtMarkData.LengthUnit = value; OnPropertyChanged("LengthUnit"); } }
        }

        public VELVATEC.Roadsoft.PointPMark.OM.PointMarkTypeLookupValue MarkType
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.MarkType; }
            set { if (_PtMarkData.MarkType != value) { _PtMarkData.MarkType = value; OnPropertyChanged("MarkType"); } }
        }

        public MaterialLookupValue Material
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Material; }
            set { if (_PtMarkData.Material != value) { _PtMarkData.Material = value; OnPropertyChanged("Material"); } }
        }

        public short MaterialThickness
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.MaterialThickness; }
            set { if (_PtMarkData.MaterialThickness != value) { _PtMarkData.MaterialThickness = value; OnPropertyChanged("MaterialThickness"); } }
        }


        /// <summary>
        /// Parsed as Int16, so input outside -32768..32767, such as "40000", fails TryParse and
        /// leaves MaterialThickness unchanged.
        /// </summary>
        [DisplayName("Material Thickness (mil)")]
        public string MaterialThicknessString
        {
            get { return MaterialThickness.ToString(); }
            set
            {
                short val;
                if (!Int16.TryParse(value, out val))
                    return;
                MaterialThickness = val;
            }
        }

        public string Memo
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Memo; }
            set { if (_PtMarkData.Memo != value) { _PtMarkData.Memo = value; OnPropertyChanged("Memo"); } }
        }

        public OffsetSide OffsetSide
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.OffsetSide; }
            set { if (_PtMarkData.OffsetSide != value) { _PtMarkData.OffsetSide = value; OnPropertyChanged("OffsetSide"); } }
        }

        public OffsetUnit OffsetUnit
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.OffsetUnit; }
            set { if (_PtMarkData.OffsetUnit != value) { _PtMarkData.OffsetUnit = value; OnPropertyChanged("OffsetUnit"); } }
        }

        public string ProjectID
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.ProjectID; }
            set { if (_PtMarkData.ProjectID != value) { _PtMarkData.ProjectID = value; OnPropertyChanged("ProjectID"); } }
        }

        public bool Recessed
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Recessed; }
            set { if (_PtMarkData.Recessed != value) { _PtMarkData.Recessed = value; OnPropertyChanged("Recessed"); } }
        }

        public int Width
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.Width; }
            set { if (_PtMarkData.Width != value) { _PtMarkData.Width = value; OnPropertyChanged("Width"); } }
        }

        [DisplayName("Width")]
        public string WidthString
        {
            get { return Width.ToString(); }
            set
            {
                int val;
                if (!Int32.TryParse(value, out val))
                    return;
                Width = val;
            }
        }

        public WidthUnit WidthUnit
        {
            [DebuggerStepThrough]
            get { return _PtMarkData.WidthUnit; }
            set { if (_PtMarkData.WidthUnit != value) { _PtMarkData.WidthUnit = value; OnPropertyChanged("WidthUnit"); } }
        }

        /// <summary>
        /// Browsable(false) hides this flag from a PropertyGrid, so it is set only from code; Apply
        /// does not read it.
        /// </summary>
        [Category("\rUserOption")]
        [DisplayName("Use Defaults?")]
        [Browsable(false)]
        public bool UseDefaults
        {
            get { return _PtMarkData.UseDefaults; }
            set { if (_PtMarkData.UseDefaults != value) { _PtMarkData.UseDefaults = value; OnPropertyChanged("UseDefaults"); } }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Copies the defaults onto pointMark, skipping values that count as unset: empty strings,
        /// zero or negative numbers, an Undefined lane direction, and lookups that are null or have
        /// an ID of 0 or less. OffsetSide, Recessed and BlackContrast have no unset case and always
        /// overwrite the mark. The mark is saved at the end, so pointMark must not be null.
        /// </summary>
        public void Apply(PointMark pointMark)
        {
            if (!_PtMarkData.Description.IsNullOrEmpty())
                pointMark.Description = _PtMarkData.Description;

            if (!_PtMarkData.ProjectID.IsNullOrEmpty())
                pointMark.ProjectID = _PtMarkData.ProjectID;

            // The unit travels with its value: a LateralOffset of 0 leaves both the mark's offset
            // and its OffsetUnit untouched, so a unit is never applied without its number.
            if(_PtMarkData.LateralOffset > 0)
            {
                pointMark.LateralOffset = _PtMarkData.LateralOffset;
                pointMark.OffsetUnit = _PtMarkData.OffsetUnit;
            }

            pointMark.OffsetSide = _PtMarkData.OffsetSide;

            if(_PtMarkData.LaneDirection != LaneDirection.Undefined)
                pointMark.LaneDirection = _PtMarkData.LaneDirection;

            // MarkType?.ID yields null when MarkType is null, and null > 0 is false, so a missing
            // lookup is skipped without a separate null check; the same holds for Material and
            // Color.
            if(_PtMarkData.MarkType?.ID > 0)
                pointMark.MarkType = _PtMarkData.MarkType;

            if (_PtMarkData.Material?.ID > 0)
                pointMark.Material = _PtMarkData.Material;

            if (_PtMarkData.MaterialThickness > 0)
                pointMark.MaterialThickness = _PtMarkData.MaterialThickness;

            if(_PtMarkData.Color?.ID > 0)
                pointMark.Color = _PtMarkData.Color;

            // As with the offset, Length and LengthUnit are applied together or not at all; for
            // example, a default Length of 0 keeps the mark's own length and unit.
            if (_PtMarkData.Length > 0)
            {
                pointMark.Length = _PtMarkData.Length;
                pointMark.LengthUnit = _PtMarkData.LengthUnit;
            }

            if (_PtMarkData.Width > 0)
            {
                pointMark.Width = _PtMarkData.Width;
                pointMark.WidthUnit = _PtMarkData.WidthUnit;
            }

            pointMark.Recessed = _PtMarkData.Recessed; 
            pointMark.BlackContrast = _PtMarkData.BlackContrast; 

            if(!_PtMarkData.Memo.IsNullOrEmpty())
                pointMark.Memo = _PtMarkData.Memo;

            pointMark.Save();
        }

        /// <summary>
        /// Overwrites every field from settings without going through the property setters, so no
        /// PropertyChanged events are raised and a view bound to the properties is not told about
        /// the reload.
        /// </summary>
        public void Load()
        {
            _PtMarkData.UseDefaults = _settings.PointMarkDefault.UseDefaults;
            _PtMarkData.BlackContrast = _settings.PointMarkDefault.BlackContrast;
            // Settings store lookups by ID; GetByID turns each ID back into a lookup value, the
            // reverse of the ?.ID ?? 0 in Save.
            _PtMarkData.Color = Lookups.ColorLookup.GetByID(_settings.PointMarkDefault.Color);
		    _PtMarkData.Description = _settings.PointMarkDefault.Description;
		    // Enums are stored as numbers and cast back here; Save writes LaneDirection as a Byte
		    // and the other enums as int.
		    _PtMarkData.LaneDirection = (LaneDirection)_settings.PointMarkDefault.LaneDirection;
		    _PtMarkData.LateralOffset = _settings.PointMarkDefault.LateralOffset;
		    _PtMarkData.Length = _settings.PointMarkDefault.Length;
		    _PtMarkData.LengthUnit = (WidthUnit)_settings.PointMarkDefault.LengthUnit;
		    _PtMarkData.MarkType = Lookups.PointMarkTypeLookup.GetByID(_settings.PointMarkDefault.MarkType);
		    _PtMarkData.Material = Lookups.MaterialLookup.GetByID(_settings.PointMarkDefault.Material);
		    _PtMarkData.MaterialThickness = _settings.PointMarkDefault.MaterialThickness;
		    _PtMarkData.Memo = _settings.PointMarkDefault.Memo;
		    _PtMarkData.OffsetSide = (OffsetSide)_settings.PointMarkDefault.OffsetSide;
		    _PtMarkData.OffsetUnit = (OffsetUnit)_settings.PointMarkDefault.OffsetUnit;
		    _PtMarkData.ProjectID = _settings.PointMarkDefault.ProjectID;
		    _PtMarkData.Recessed = _settings.PointMarkDefault.Recessed;
		    _PtMarkData.Width = _settings.PointMarkDefault.Width;
		    _PtMarkData.WidthUnit = (WidthUnit)_settings.PointMarkDefault.WidthUnit;
        }

        /// <summary>
        /// Writes the struct into settings.PointMarkDefault, storing null lookups as ID 0 and
        /// passing strings through ToSafeString. Nothing here persists the settings object itself.
        /// </summary>
        public void Save()
        {
            _settings.PointMarkDefault.UseDefaults = _PtMarkData.UseDefaults;
            _settings.PointMarkDefault.BlackContrast = _PtMarkData.BlackContrast;
            _settings.PointMarkDefault.Color = _PtMarkData.Color?.ID ?? 0;
            _settings.PointMarkDefault.Description = _PtMarkData.Description.ToSafeString();
            _settings.PointMarkDefault.LaneDirection = (Byte)_PtMarkData.LaneDirection;
            _settings.PointMarkDefault.LateralOffset = _PtMarkData.LateralOffset;
            _settings.PointMarkDefault.Length = _PtMarkData.Length;
            _settings.PointMarkDefault.LengthUnit = (int)_PtMarkData.LengthUnit ;
            _settings.PointMarkDefault.MarkType = _PtMarkData.MarkType?.ID ?? 0;
            _settings.PointMarkDefault.Material = _PtMarkData.Material?.ID ?? 0;
            _settings.PointMarkDefault.MaterialThickness = _PtMarkData.MaterialThickness;
            _settings.PointMarkDefault.Memo = _PtMarkData.Memo.ToSafeString();
            _settings.PointMarkDefault.OffsetSide = (int)_PtMarkData.OffsetSide;
            _settings.PointMarkDefault.OffsetUnit = (int)_PtMarkData.OffsetUnit;
            _settings.PointMarkDefault.ProjectID = _PtMarkData.ProjectID.ToSafeString();
            _settings.PointMarkDefault.Recessed = _PtMarkData.Recessed;
            _settings.PointMarkDefault.Width = _PtMarkData.Width;
            _settings.PointMarkDefault.WidthUnit = (int)_PtMarkData.WidthUnit;
        }

        #endregion


        #region INotifyPropertyChanged

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated delegate field, so
        /// subscribers are not serialized with this object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied into a local first, so a handler removed on another thread
        /// between the null check and the call cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Nested Data class

        /// <summary>
        /// Value-type bag for the editable defaults. Because _PtMarkData is a field, assignments
        /// such as _PtMarkData.Width = value change it in place. Turning it into a property would
        /// make such assignments fail to compile, since they would modify a returned copy.
        /// </summary>
        internal struct PointMarkData
        {
            internal bool UseDefaults;
            internal bool BlackContrast;
            internal ColorLookupValue Color;
            internal string Description;
            internal LaneDirection LaneDirection;
            internal int LateralOffset;
            internal int Length;
            internal WidthUnit LengthUnit;
            internal PointMarkTypeLookupValue MarkType;
            internal MaterialLookupValue Material;
            internal short MaterialThickness;
            internal string Memo;
            internal OffsetSide OffsetSide;
            internal OffsetUnit OffsetUnit;
            internal string ProjectID;
            internal bool Recessed;
            internal int Width;
            internal WidthUnit WidthUnit;
        }

        #endregion


        #region Field

        /// <summary>
        /// Starts zeroed, with null strings and lookups and 0 numbers, until the constructor's call
        /// to Load fills it.
        /// </summary>
        private PointMarkData _PtMarkData;
        private LDCSettings _settings;

        #endregion
    }
}
