/*
 * Shows the summary part of a stream crossing survey in a property grid: priority, future-visit
 * and invasive-species questions, each a yes/no row with follow-up rows beneath. PopulateData
 * rebuilds the grid, bound by property name to the survey. The PropertyChanged handler expands or
 * collapses a yes/no row's children when its value changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Entity.Storage;
using System.Drawing.Design;
using DALRINOR.Entity.Storage.Extensions;


namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class SurveySummaryControl : UserControl
    {
        #region Constructors & Destructors

        /// <summary>
        /// Builds the grid from designer code first, then applies the shared style to it.
        /// </summary>
        public SurveySummaryControl()
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Matches the changed row's id against DataFields. Parsing the id text accepts any
        /// integer, so rows whose id names no member reach the default case and nothing happens.
        /// Each matched case expands the row that raised the event when its new bool value is true
        /// and collapses it when false.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                #region determine if children properties should be enabled/disabled
                DataFields dataField;
                if (Enum.TryParse(e.PropertyEnum.Property.Id.ToString(), out dataField))
                {
                    bool value;

                    switch (dataField)
                    {
                        case DataFields.IsPriority:
                            // The cast assumes yes/no rows bound to bool properties; anything else
                            // throws and is shown by the catch.
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        case DataFields.FutureVisit:
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        case DataFields.Species:
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        default:
                            break;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Errors are shown against the parent form and not passed back to the grid.
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Negative ids the handler matches on. A yes/no row whose children should follow its value
        /// must be appended with one of these ids.
        /// </summary>
        private enum DataFields
        {
            IsPriority = -1,
            FutureVisit = -2,
            Species = -3
        }

        /// <summary>
        /// Rebuilds the grid for the given survey; calling it again replaces all rows because of
        /// the Clear at the start. Rows bind to survey properties named by string, so a renamed
        /// survey property needs the string here changed too.
        /// </summary>
        public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            #region Clear & Populate Property Grid
            _SmartPropertyGrid.Clear();

            // Child comment rows use the survey's ID as their property id.
            int parentID = survey.ID;
            PropertyEnumerator topLevelParent = _SmartPropertyGrid.AppendRootCategory(0, "Summary Information");

            //Summary IsPriorityCrossing
            PropertyEnumerator summaryPriSurvey = _SmartPropertyGrid.AppendProperty(topLevelParent,
                (int)DataFields.IsPriority, "Is Priority Site?", survey, "IsPrioritySite",
                "Would you consider this a priority site?");
            // Yes/No labels replace the default bool choices.
            summaryPriSurvey.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //summaryPriSurvey = true
            //  Priority Reason
            _SmartPropertyGrid.AppendProperty(summaryPriSurvey, parentID, "Priority Reason", survey, "PriorityReason",
                "Is fish passage, erosion, or something else the main problem?");
            //  Priority Comments
            _SmartPropertyGrid.AppendProperty(summaryPriSurvey, parentID, "Priority Comments", survey, "PriorityComments",
                "More comments on why you think this is a priority site. Comment about the function and condition of the crossing.",
                new Attribute[] { new EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)) });
            // The initial expanded state comes from the survey value once the children are in
            // place.
            _SmartPropertyGrid.ExpandProperty(summaryPriSurvey, survey.IsPrioritySite);

            //Summary FutureVisit
            PropertyEnumerator summaryFutVisit = _SmartPropertyGrid.AppendProperty(topLevelParent,
                (int)DataFields.FutureVisit, "Recommend Future Visit?", survey, "FutureVisit",
                "Would you recommend a future visit to this site?");
            summaryFutVisit.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //summaryFutVisit = true
            //  Future Visit Comments
            _SmartPropertyGrid.AppendProperty(summaryFutVisit, parentID, "Future Visit Comments", survey, "FutureComments",
                "What kind of follow-up would you recommend? Are there any characteristics that appeared to be significant, but were difficult to measure?",
                new Attribute[] { new EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)) });
            _SmartPropertyGrid.ExpandProperty(summaryFutVisit, survey.FutureVisit);

            //Summary Species
            PropertyEnumerator summarySpecies = _SmartPropertyGrid.AppendProperty(topLevelParent, (int)DataFields.FutureVisit,
                "Non-Native Invasive Species?", survey, "NonNativeInvasiveSpecies",
                "Were there any non-native invasive species observed at the site?");
            summarySpecies.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //summarySpecies = true
            //  Species Observed
            _SmartPropertyGrid.AppendProperty(summarySpecies, parentID, "Species Observed", survey, "SpeciesObserved",
                "Record the names of any invasive species you observe.",
                new Attribute[] { new EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)) });
            _SmartPropertyGrid.ExpandProperty(summarySpecies, survey.NonNativeInvasiveSpecies);
            #endregion

            // Sizes the label column to the labels just added.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh(); //fix for VisualHint Property Grid not displaying choice list
        }

        #endregion
    }
}
