/*
 * Shows the rating history of the segment currently selected in a RoadDataManager as a read-only
 * property grid. The constructor subscribes to the manager's segment-selection event and to
 * LDCManager property changes. Form load, visibility changes, segment changes and the populate
 * button all go through PopulateData. PopulateData clears the grid and either shows a single
 * message category or calls PopulateData_HitDB, which queries the ratings and builds one category
 * per rating date. _SegmentHistoryLoaded records whether loaded history is showing, so making the
 * form visible again only reloads when it is not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Road.OM.Utilities;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public partial class RatingHistoryForm : RSLDCBaseDockableForm
    {
        #region Member Variables

        /// <summary>
        /// Assigned once in the constructor; the designer-side Dispose unhooks
        /// SegmentSelectionChanged from it.
        /// </summary>
        RoadDataManager _RoadDataManager;
        /// <summary>
        /// Set true only at the end of PopulateData_HitDB; the prompt and "No Ratings Found" paths
        /// set it false, which lets VisibleChanged load again.
        /// </summary>
        bool _SegmentHistoryLoaded;

        #endregion

        #region Constructor

        public RatingHistoryForm(RoadDataManager roadDataManager)
        {
            InitializeComponent();

            _PopulateHistoryButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;

            // The grid only displays rating values; nothing in this form edits them.
            _SmartPropertyGrid.SetStyle(DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.DALRINORPropertyGridStyle.ReadOnlyWithoutComments);

            _RoadDataManager = roadDataManager;
            _SegmentHistoryLoaded = false;

            // roadDataManager must not be null, or these subscriptions throw before the form is
            // usable.
            _RoadDataManager.SegmentSelectionChanged += new EventHandler(_RoadDataManager_SegmentSelectionChanged);
            // Keeps the application setting in step with the LDCManager's auto-populate flag.
            _RoadDataManager.LDCManager.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(LDCManager_PropertyChanged);
        }

        #endregion

        #region Event Handlers

        private void RatingHistoryForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Calls PopulateData with loadData false, so on load the grid shows a message and
                // does not query ratings.
                PopulateData();      
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void LDCManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("AutoPopulateRoadRatingHistory"))
            {
                Properties.Settings.Default.AutoPopulateRatingHistory
                    = _RoadDataManager.LDCManager.AutoPopulateRoadRatingHistory;
            }
        }

        private void _PopulateHistoryButton_Click(object sender, EventArgs e)
        {
            // The button always forces a database load, whatever the auto-populate setting.
            PopulateData(true);
        }

        private void RatingHistoryForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // All three conditions are needed, so hiding and re-showing a form that already
                // holds loaded history does not query again.
                if (!_SegmentHistoryLoaded
                        && Visible
                        && _RoadDataManager.LDCManager.AutoPopulateRoadRatingHistory)
                {
                    PopulateData(true);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _RoadDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // With auto-populate on and the form visible, the ratings load at once. Otherwise
                // the prompt is shown and the flag is cleared, so the form loads later when it
                // becomes visible.
                PopulateData(
                    _RoadDataManager.LDCManager.AutoPopulateRoadRatingHistory
                    && Visible);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        #endregion

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyExpanded(object sender, PropertyExpandedEventArgs e)
        {
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Checks run in order: a missing segment first, then the unrated case, and only then the
        /// load request.
        /// </summary>
        public void PopulateData(bool loadData = false)
        {
            this._SmartPropertyGrid.Clear();

            if (_RoadDataManager == null || _RoadDataManager.CurrentSegment == null)
            {
                this._SmartPropertyGrid.AppendRootCategory(0, "No Segment Selected");
                return;
            }

            // When IsRALLANEX is set, history stays hidden until the current segment's own rating
            // status counts as rated.
            if (_RoadDataManager.LDCManager.IsRALLANEX && !_RoadDataManager.CurrentSegment.LDCRating.Status.IsRated())
            {
                this._SmartPropertyGrid.AppendRootCategory(0, "A current rating has not been submitted.");
                return;
            }

            if (loadData)
            {
                PopulateData_HitDB();
                return;
            }

            this._SmartPropertyGrid.AppendRootCategory(0, "Click 'Populate Rating History' Button");
            _SegmentHistoryLoaded = false; 
        }

        private void PopulateData_HitDB()
        {
            IEnumerable<LDCRating> previousRatings = LDCRating.GetRatings(_RoadDataManager.CurrentSegment.ID);
            // An empty result shows a single message category instead of date categories.
            if (previousRatings.Count() <= 0)
            {
                this._SmartPropertyGrid.AppendRootCategory(0, "No Ratings Found");
                _SegmentHistoryLoaded = false;
                return;
            }

            foreach (LDCRating rating in previousRatings)
            {
                // objRate is reset for each rating; it stays null when neither the surface block
                // nor the IBR block is appended, and that selects the fallback below.
                PropertyEnumerator objDate = null;
                PropertyEnumerator objRate = null;

                objDate = _SmartPropertyGrid.AppendRootCategory(0, rating.Date.ToShortDateString());
                _SmartPropertyGrid.AppendProperty(objDate, 0, "Crew", rating, "FullCrew", "");

                // Base, Drain and Ride are nested under Surface only when Surface is rated and at
                // least one of the three is not None. For example, if Base is None but Drain is
                // set, all three rows appear, Base included.
                if (rating.SurfaceRating != PavementPaserRatings.None)
                {
                    objRate = _SmartPropertyGrid.AppendProperty(objDate, 0, "Surface", rating, "SurfaceRating", "");

                    _SmartPropertyGrid.AppendProperty(objRate, 0, "Treatment", rating, "Treatment", "");

                    if (rating.BaseRating != BaseDrainRideRatings.None ||
                        rating.DrainRating != BaseDrainRideRatings.None ||
                        rating.RideRating != BaseDrainRideRatings.None)
                    {

                        _SmartPropertyGrid.AppendProperty(objRate, 0, "Base", rating, "BaseRating", "");
                        _SmartPropertyGrid.AppendProperty(objRate, 0, "Drain", rating, "DrainRating", "");
                        _SmartPropertyGrid.AppendProperty(objRate, 0, "Ride", rating, "RideRating", "");
                    }
                }

                // The IBR block is independent of the surface block; when both appear, objRate
                // ends up holding the IBR node.
                if (rating.WidthRating != IBRRatings.None ||
                    rating.DrainageRating != IBRRatings.None ||
                    rating.StructureRating != IBRRatings.None)
                {
                    objRate = _SmartPropertyGrid.AppendProperty(objDate, 0, "IBR Rating", rating, "IBRRating", "");

                    _SmartPropertyGrid.AppendProperty(objRate, 0, "Width", rating, "WidthRating", "");
                    _SmartPropertyGrid.AppendProperty(objRate, 0, "Drainage", rating, "DrainageRating", "");
                    _SmartPropertyGrid.AppendProperty(objRate, 0, "Structure", rating, "StructureRating", "");
                }

                // The fallback row's label and text depend on whether the segment's surface
                // subtype has a rating type.
                if (objRate == null)
                {
                    if (_RoadDataManager.CurrentSegment.SurfaceSubtype.RatingTypeValue == SurfaceSubtype.RatingType.NoValue)
                    {
                        objRate = _SmartPropertyGrid.AppendManagedProperty(objDate, 0, "Unrated Treatment", typeof(System.String), "No Adjustment", "");
                    }
                    else
                    {
                        objRate = _SmartPropertyGrid.AppendManagedProperty(objDate, 0, "Unpaved Validated", typeof(System.String), "Unpaved", "");
                    }
                }
                
                // Only the last node assigned to objRate is passed here, so when both blocks exist
                // the Surface node is not.
                _SmartPropertyGrid.ExpandProperty(objRate, false);

            }

            _SmartPropertyGrid.AdjustLabelColumn();
            
            _SegmentHistoryLoaded = true;

            return;
        }
    }
}
