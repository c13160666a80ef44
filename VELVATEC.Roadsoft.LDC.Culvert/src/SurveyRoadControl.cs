/*
 * Shows and edits the road, embankment and approach fields of a stream crossing survey in a
 * property grid. PopulateData clears the grid and rebuilds it with root and sub-categories,
 * binding each row to a named property of the survey. Numeric rows are bound to string properties,
 * limited by min/max validators and given the "editupdown" feel, so their spin buttons raise
 * PropertyUpDown. That handler chooses the step from the id each row was added with: 1 for rows
 * added with -99, and 0.1 with a floor at -1 for all others. The in-place handlers make a row
 * twice as tall while its up-down editor is shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    using OM = VELVATEC.Roadsoft.Culvert.OM.PCL;
    using VisualHint.SmartPropertyGrid;

    partial class SurveyRoadControl : UserControl
    {
      
        public SurveyRoadControl()
        {
            InitializeComponent();
            // Applies the shared editable style with a comments pane once the designer has created
            // the grid.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        #region SmartPropertyGrid methods

        /// <summary>
        /// Runs when the grid shows an in-place editor; only up-down editors change the row height.
        /// </summary>
        void _SmartPropertyGrid_InPlaceCtrlVisible(Object sender, InPlaceCtrlVisibleEventArgs e)
        {
            // Any exception is discarded, so on failure the row keeps its current height.
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 2;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Counterpart of the visible handler, setting an up-down row back to normal height when
        /// its editor hides.
        /// </summary>
        void _SmartPropertyGrid_InPlaceCtrlHidden(Object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 1;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Rewrites the spin result in e.Value; the grid hands the value over as text, so each step
        /// parses it and turns it back into a string.
        /// </summary>
        void _SmartPropertyGrid_PropertyUpDown(Object sender, PropertyUpDownEventArgs e)
        {
            try
            {
                // Rows added with id -99 (the approach lengths) take the else branch and step by
                // whole units with no -1 handling.
                if (e.PropertyEnum.Property.Id != -99)
                {
                    // -1 is the lowest value the validators accept; stepping from it starts at 0,
                    // so Up from -1 gives 0.1.
                    if (Double.Parse(e.Value) == -1)
                        e.Value = "0";
                    e.Value = (Double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 0.1 : -0.1)).ToString();

                    // Values below zero snap to -1: Down from 0.05 gives -0.05, which becomes -1.
                    if (Double.Parse(e.Value) < 0.0)
                        e.Value = "-1";
                }
                else
                    e.Value = (Double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 1 : -1)).ToString();

            }
            catch (System.Exception ex)
            {
                // Reached when e.Value is not a number Double.Parse can read; the error is shown
                // over the parent form and the value stays as it is.
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        #endregion

        /// <summary>
        /// Can be called again for a new survey; the culvert argument is not read here.
        /// </summary>
        public void PopulateData(OM.StreamCrossingSurvey survey, OM.Culvert culvert)
        {
            // Clears the rows of any earlier call so repeated calls don't add duplicates.
            _SmartPropertyGrid.Clear();

            // Becomes the id of most rows, which sends them to the 0.1 step in PropertyUpDown.
            var ssurveyid = survey.ID;

            // Road Information ====================================================================
            PropertyEnumerator SectionRoad = _SmartPropertyGrid.AppendRootCategory(0, "Road Information");
            _SmartPropertyGrid.AppendProperty(SectionRoad, ssurveyid, "Road Surface", survey, "RoadSurface", "The type of road surface.");
            _SmartPropertyGrid.AppendProperty(SectionRoad, ssurveyid, "Condition", survey, "RoadCondition", "The condition of the road surface.");
            // Bound to the string form of the width so the up-down handler can parse and rewrite
            // it as text.
            PropertyEnumerator PropRoadWidth = _SmartPropertyGrid.AppendProperty(SectionRoad, ssurveyid, "Road Width", survey, "RoadWidthString", "The width of road at culvert to the nearest 0.1 feet.");
            // Accepts -1 to 999, matching the -1 floor kept by the up-down handler.
            PropRoadWidth.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            // The "editupdown" feel supplies the spin buttons that raise PropertyUpDown.
            PropRoadWidth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.AppendProperty(SectionRoad, ssurveyid, "Location of Low Point", survey, "LocationOfLowPoint", "Record whether the lowest point on the road surface that is in the vicinity of the crossing is where the stream passes under it or offset some distance from the stream.");
            _SmartPropertyGrid.AppendProperty(SectionRoad, ssurveyid, "Runoff Path", survey, "RunOffPath", "Does the grading of the road near the crossing indicate that runoff from the road runs along the road, into the ditch, or other area.");


            // Embankment ========================================================================
            PropertyEnumerator SectionEmbankment = _SmartPropertyGrid.AppendSubCategory(SectionRoad, 0, "Embankment");
            // Gets the same -1 to 999 range and up-down feel as the road width.
            PropertyEnumerator PropUpStreamFillDepth = _SmartPropertyGrid.AppendProperty(SectionEmbankment, ssurveyid, "Upstream Fill Depth (ft.)", survey, "FillDepthUpStreamString", "The Depth of fill above the upstream part of the crossing to the nearest 0.1 foot.");
            PropUpStreamFillDepth.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            PropUpStreamFillDepth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.AppendProperty(SectionEmbankment, ssurveyid, "Upstream Slope", survey, "SlopeUpStream", "Estimate the slope of the upstream embankment. A slope ratio of 1:2 means 1 foot of vertical drop for every 2 feet of horizontal distance.");

            PropertyEnumerator PropDownStreamFillDepth = _SmartPropertyGrid.AppendProperty(SectionEmbankment, ssurveyid, "Downstream Fill Depth (ft.)", survey, "FillDepthDownStreamString", "The Depth of fill above the downstream part of the crossing to the nearest 0.1 foot.");
            PropDownStreamFillDepth.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            PropDownStreamFillDepth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.AppendProperty(SectionEmbankment, ssurveyid, "Downstream Slope", survey, "SlopeDownStream", "Estimate the slope of the downstream embankment. A slope ratio of 1:2 means 1 foot of vertical drop for every 2 feet of horizontal distance.");

            // ApproachLeft ========================================================================
            PropertyEnumerator SectionApproachLeft = _SmartPropertyGrid.AppendSubCategory(SectionRoad, 0, "Left Approach");
            // Added with id -99 rather than the survey id, so its spin buttons step by 1, matching
            // its "nearest foot" text.
            PropertyEnumerator PropLeftApproachLength = _SmartPropertyGrid.AppendProperty(SectionApproachLeft, -99, "Length (ft.)", survey, "ApproachLengthLeftString", "Distance from the structure to the top of the slope leading down towards the structure to the nearest foot.");
            // The approach lengths allow up to 9999, a wider range than the 999 of the width and
            // depth rows.
            PropLeftApproachLength.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)9999);
            PropLeftApproachLength.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.AppendProperty(SectionApproachLeft, ssurveyid, "Slope", survey, "ApproachSlopeLeft", "Measure using hand level and rod. Slope = (Measure A - Measure B)/horizontal distance");
            _SmartPropertyGrid.AppendProperty(SectionApproachLeft, ssurveyid, "Ditch Vegetation", survey, "VegetationDitchLeft", "None - ditch has been recently graded and is bare; Partial - ditch has some vegetation and some bare, eroding places; Heavy - ditch is fully vegetated.");
            // ApproachRight =======================================================================
            PropertyEnumerator SectionApproachRight = _SmartPropertyGrid.AppendSubCategory(SectionRoad, 0, "Right Approach");
            // Set up like the left approach length, with id -99 and range -1 to 9999.
            PropertyEnumerator PropRightApproachLength = _SmartPropertyGrid.AppendProperty(SectionApproachRight, -99, "Length (ft.)", survey, "ApproachLengthRightString", "Distance from the structure to the top of the slope leading down towards the structure to the nearest foot.");
            PropRightApproachLength.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)9999);
            PropRightApproachLength.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.AppendProperty(SectionApproachRight, ssurveyid, "Slope", survey, "ApproachSlopeRight", "Measure using hand level and rod. Slope = (Measure A - Measure B)/horizontal distance");
            _SmartPropertyGrid.AppendProperty(SectionApproachRight, ssurveyid, "Ditch Vegetation", survey, "VegetationDitchRight", "None - ditch has been recently graded and is bare; Partial - ditch has some vegetation and some bare, eroding places; Heavy - ditch is fully vegetated.");

            // Runs after every row is added so the label column can be sized to all of the labels.
            _SmartPropertyGrid.AdjustLabelColumn();
            // refresh the control to ensure proper display
            this._SmartPropertyGrid.Refresh();
        }

    }
}
