using System;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Data manager of the road module: the segment selected on the map, the previous segment's values the forms
    /// offer as defaults, and the road shortcut keys, which change the current rating and tell the forms through
    /// the *Shortcut events.
    /// </summary>
    public class RoadDataManager : IModuleDataManager
    {
        internal const string MODULE_DOCK_PARENT = "RoadModuleDockParent";

        private readonly LDCManager _LDCManager;
        private readonly LDCPhotoStoreManager _FileManager;
        private Segment _CurrentSegment;

        public RoadDataManager(LDCManager ldcManager)
        {
            _LDCManager = ldcManager;
            _FileManager = new LDCPhotoStoreManager(ldcManager);
            _LDCManager.ShortCutKeyPressed += OnShortCutKeyEvent;
        }

        /// <summary>
        /// Lets go of the host's events when the road window closes.
        /// </summary>
        internal void Detach()
        {
            _LDCManager.ShortCutKeyPressed -= OnShortCutKeyEvent;
        }

        #region Properties

        public LDCManager LDCManager => _LDCManager;

        public LDCPhotoStoreManager FileManager => _FileManager;

        public RoadsoftModuleType ModuleType => RoadsoftModuleType.Road;

        public int CurrentData => _CurrentSegment == null ? 0 : _CurrentSegment.ID;

        /// <summary>
        /// The segment being rated. Setting it keeps the outgoing segment's surface subtype in
        /// <see cref="PrevSubType"/> (the first segment is its own previous one) and reads the IBR structure
        /// preset of the new segment.
        /// </summary>
        public Segment CurrentSegment
        {
            get { return _CurrentSegment; }
            set
            {
                if (value != null)
                {
                    PrevSubType = (_CurrentSegment ?? value).SurfaceSubtype;
                    CurrentPrepopulatedIBRStructure = GetPresetStructureRating(value.ID);
                }
                _CurrentSegment = value;
                SegmentSelectionChanged?.Invoke(this, EventArgs.Empty);
                CurrentDataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SurfaceSubtype PrevSubType { get; private set; }

        /// <summary>
        /// The latest structure rating preset for the current segment (ROAD_IBR_Presets), None when there is none.
        /// </summary>
        public IBRRatings CurrentPrepopulatedIBRStructure { get; private set; }

        public Shoulders PreviousShoulders { get; set; }

        public CurbGutters PreviousCurbGutters { get; set; }

        #endregion

        #region Events

        public event EventHandler CurrentDataChanged;
        public event EventHandler SegmentSelectionChanged;
        public event EventHandler SaveRating;
        public event EventHandler BaseRatingShortcut;
        public event EventHandler DrainRatingShortcut;
        public event EventHandler RideRatingShortcut;
        public event EventHandler SurfaceRatingShortcut;
        public event EventHandler SurfaceTypeShortcut;

        #endregion

        public bool HasSelection() => _CurrentSegment != null;

        /// <summary>
        /// The segment layer's shapes carry the rating status, which the rating form writes itself.
        /// </summary>
        public void UpdateFeature()
        {
        }

        /// <summary>
        /// A form changed the segment's inventory (shoulders, curb and gutter, user fields): it is written at once.
        /// </summary>
        public void OnUnsavedChangeIndicated()
        {
            if (_CurrentSegment != null)
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Segment.Save(_CurrentSegment);
        }

        private IBRRatings GetPresetStructureRating(int segmentID)
        {
            object value = VELVATEC.Common.DB.DALUtils.Inline.GetScalar(_LDCManager.ConnectionInfo,
                "SELECT StructureRating FROM ROAD_IBR_Presets WHERE SegmentID=@SegmentID ORDER BY RSMDate DESC LIMIT 1",
                "@SegmentID", segmentID);
            return value == null || value == DBNull.Value ? IBRRatings.None : (IBRRatings)Convert.ToByte(value);
        }

        #region Shortcut keys

        private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            if (!MODULE_DOCK_PARENT.Equals(e.CurrentModule) || !e.Control || e.Alt)
                return;

            if (e.KeyCode == Keys.L || e.KeyCode == Keys.Space)
            {
                _LDCManager.IsSelectionLocked = !_LDCManager.IsSelectionLocked;
                e.Handled = true;
                return;
            }
            if (_CurrentSegment == null)
                return;

            LDCRating rating = _CurrentSegment.LDCRating;
            int digit = Digit(e.KeyCode);
            if (e.KeyCode == Keys.Return)
            {
                SaveRating?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Shift && digit > 0)
            {
                _CurrentSegment.Lanes = (byte)digit;
            }
            else if (!e.Shift && digit >= 0)
            {
                rating.SurfaceRating = (PavementPaserRatings)(digit == 0 ? 10 : digit);
                SurfaceRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Shift && (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add))
            {
                rating.SurfaceRating = (PavementPaserRatings)Math.Min((short)PavementPaserRatings.Good, (short)(rating.SurfaceRating + 1));
                SurfaceRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Shift && (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract))
            {
                rating.SurfaceRating = (PavementPaserRatings)Math.Max((short)PavementPaserRatings.VeryPoor, (short)(rating.SurfaceRating - 1));
                SurfaceRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.S)
            {
                StepSurfaceSubtype(e.Shift ? -1 : 1);
                SurfaceTypeShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.B && !e.Shift)
            {
                rating.BaseRating = NextRating(rating.BaseRating);
                BaseRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.D && !e.Shift)
            {
                rating.DrainRating = NextRating(rating.DrainRating);
                DrainRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.R && !e.Shift)
            {
                rating.RideRating = NextRating(rating.RideRating);
                RideRatingShortcut?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                return;
            }
            e.Handled = true;
        }

        private static int Digit(Keys key)
        {
            if (key >= Keys.D0 && key <= Keys.D9)
                return key - Keys.D0;
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return key - Keys.NumPad0;
            return -1;
        }

        /// <summary>
        /// The base, drainage and ride ratings step through their values and wrap after the last.
        /// </summary>
        private static BaseDrainRideRatings NextRating(BaseDrainRideRatings rating)
        {
            var values = Enum.GetValues(typeof(BaseDrainRideRatings)).Cast<BaseDrainRideRatings>().Distinct().OrderBy(v => v).ToList();
            return values[(values.IndexOf(rating) + 1) % values.Count];
        }

        /// <summary>
        /// Moves to the next or previous active surface subtype, in the order the rating form lists them.
        /// </summary>
        private void StepSurfaceSubtype(int step)
        {
            var subtypes = Lookups.SurfaceSubTypeLookup.Cast<SurfaceSubtype>().Where(s => !s.Archived).Distinct().ToList();
            if (subtypes.Count == 0)
                return;
            int index = subtypes.IndexOf(_CurrentSegment.SurfaceSubtype);
            _CurrentSegment.SurfaceSubtype = subtypes[((index < 0 ? 0 : index + step) % subtypes.Count + subtypes.Count) % subtypes.Count];
        }

        #endregion
    }
}
