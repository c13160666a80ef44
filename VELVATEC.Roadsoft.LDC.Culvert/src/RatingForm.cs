/*
 * Shows the ratings of the culvert currently selected in the CulvertDataManager as a property
 * grid, with one root category per rating. PopulateData rebuilds the whole grid from scratch; it
 * runs on Load, on the manager's RatingChanged and CulvertSelectionChanged events, after the add
 * and edit dialogs close, and after a delete. Ratings flagged IsNew get a Delete link and fields
 * whose in-place button opens an ActivityForm for editing, while other ratings are read-only.
 * Every property PopulateData creates carries the rating's ID, which the click handlers read back
 * to find the rating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class RatingForm : RSLDCBaseDockableForm
    {
        private CulvertDataManager _CulvertDataManager;
        /// <summary>
        /// The list the grid was last built from; the delete handler looks ratings up here. It
        /// stays null until a culvert is selected, and it keeps its previous list when the
        /// selection becomes empty.
        /// </summary>
        private IEnumerable<Rating> _Ratings;

        /// <summary>
        /// The manager is dereferenced right away, so it must not be null. RatingChanged is hooked
        /// here, and Dispose unhooks it.
        /// </summary>
        public RatingForm(CulvertDataManager culvertDataManager)
        {
            this.InitializeComponent();
            _AddRatingButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            _CulvertDataManager = culvertDataManager;
            _CulvertDataManager.RatingChanged += _CulvertDataManager_RatingChanged;

            _SmartPropertyGrid.InPlaceCtrlVisible +=
                new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked +=
                new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }

        private void _AddRatingButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no culvert selected there is nothing to attach a rating to, so no dialog
                // opens.
                if (_CulvertDataManager.CurrentCulvert == null) return;
                using (var frm = new ActivityForm( ActivityFormLoad.Ratings,_CulvertDataManager.CurrentCulvert ))
                {
                    frm.ShowDialog(this);
                }
                // The grid is refreshed whatever the dialog result, so a rating saved in the
                // dialog shows up.
                PopulateData();

            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void RatingForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
                // The selection handler is hooked only after the first fill; Dispose removes it
                // together with RatingChanged.
                _CulvertDataManager.CulvertSelectionChanged += _CulvertDataManager_CulvertSelectionChanged;
                _SmartPropertyGrid.PropertySelected += _SmartPropertyGrid_PropertySelected;
            }
            catch (Exception exception) { exception.DisplayException( this); }
        }

        private void _CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception exception) { exception.DisplayException( this); }
        }

        private void _CulvertDataManager_RatingChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception exception) { exception.DisplayException(this); }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only new ratings are given the "button" feel in PopulateData, so these in-place
                // buttons belong to editable fields and are labelled Edit.
                if (e.InPlaceCtrl is PropInPlaceButton)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }

            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Property.Id is the rating ID, because PopulateData passes rating.ID as the id of
                // every field.
                using (var frm = new ActivityForm(ActivityFormLoad.EditRating, _CulvertDataManager.CurrentCulvert, e.PropertyEnum.Property.Id))
                {
                    frm.ShowDialog(this);
                }
                PopulateData();
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the rating untouched.
                if (MessageBox.Show("Delete Rating?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) !=
                        System.Windows.Forms.DialogResult.Yes) return;
                var ratingID = e.PropertyEnum.Property.Id;
                // The hyperlink's Id is rating.ID, so the match is searched for in _Ratings, the
                // list the grid was built from.
                var rating = _Ratings.First(rate => rate.ID == ratingID);
                rating.Delete();
                PopulateData();
            }
            catch (Exception exception) { exception.DisplayException(this); }
        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // The label column is re-fitted whenever the pointer enters the grid.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception exception) { exception.DisplayException(this); }
        }
        private void _SmartPropertyGrid_PropertySelected(object sender, PropertySelectedEventArgs e)
        {
            _SmartPropertyGrid.AdjustComments(true);
        }

        public void PopulateData()
        {
            // The button is disabled before the early return, so it stays off while no culvert is
            // selected.
            _AddRatingButton.Enabled = false;
            _SmartPropertyGrid.Clear();
            if (_CulvertDataManager.CurrentCulvert == null)
            {
                // A single placeholder category stands in for the empty selection.
                _SmartPropertyGrid.AppendRootCategory(0, "No Culvert Selected");
                return;
            }
            _AddRatingButton.Enabled = true;
            var culvertId = _CulvertDataManager.CurrentCulvert.ID;

            _Ratings = Rating.GetRatings(culvertId);

            // An existing array is reused; otherwise the sequence is copied once, so Any and the
            // loop both read the same array.
            var ratingsArray = _Ratings as Rating[] ?? _Ratings.ToArray();
            if (!ratingsArray.Any())
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No ratings entered");
                return;
            }

            foreach (var rating in ratingsArray)
            {
                // Each rating becomes a root category keyed by its ID and titled with its short
                // date.
                var rootProperty = _SmartPropertyGrid.AppendRootCategory(rating.ID, rating.Date.ToShortDateString());

                // Only new ratings can be deleted from the grid.
                if (rating.IsNew)
                {
                    _SmartPropertyGrid.AppendHyperLinkProperty(rootProperty, rating.ID, "Delete Rating...", "");
                }
                // Saved ratings are locked, and new ones get the "button" feel, whose Edit button
                // raises PropertyButtonClicked. The same pair of checks repeats for each field
                // below.
                var prop = _SmartPropertyGrid.AppendManagedProperty(rootProperty, rating.ID, "Culvert Rating", typeof(CulvertChannelWaterwayRatings), rating.CulvertRating, "Automatic selection based on lowest culvert element rating. Selection is editable.");
                if(!rating.IsNew) prop.SetPropertyReadOnly();
                if (rating.IsNew) prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

                prop = _SmartPropertyGrid.AppendManagedProperty(rootProperty, rating.ID, "Channel Rating", typeof(CulvertChannelWaterwayRatings), rating.ChannelRating, "Assessment of the stream channel which might affect the hydraulic performance of this culvert.");
                if (!rating.IsNew) prop.SetPropertyReadOnly();
                if (rating.IsNew) prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

                prop = _SmartPropertyGrid.AppendManagedProperty(rootProperty, rating.ID, "Waterway Rating", typeof(CulvertChannelWaterwayRatings), rating.WaterwayRating, "Assessment of the culvert ability to handle peak flows (high water marks, watershed changes, and stream channel changes).");
                if (!rating.IsNew) prop.SetPropertyReadOnly();
                if (rating.IsNew) prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

                prop = _SmartPropertyGrid.AppendManagedProperty(rootProperty, rating.ID, "Inspector", typeof(string), rating.Inspector, "The name of the person who rated this culvert.");
                if (!rating.IsNew) prop.SetPropertyReadOnly();
                if (rating.IsNew) prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                prop = _SmartPropertyGrid.AppendManagedProperty(rootProperty, rating.ID, "Memo", typeof(string), rating.Memo, "Additional culvert rating information.");
                if (!rating.IsNew) prop.SetPropertyReadOnly();

                // A memo with visible text uses a multiline look three rows tall; an empty or
                // whitespace-only memo keeps one row.
                if (!string.IsNullOrWhiteSpace(rating.Memo))
                {
                    prop.Property.Look = new PropertyMultilineEditLook();
                    prop.Property.HeightMultiplier = 3;
                }
                if (rating.IsNew) prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                // New ratings open expanded and saved ones stay collapsed.
                _SmartPropertyGrid.ExpandProperty(rootProperty, rating.IsNew);

            }

            // After a rebuild, the label column is fitted to the new labels.
            _SmartPropertyGrid.AdjustLabelColumn();
        }
    }
}
