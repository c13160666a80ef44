/*
 * Fills a property grid with a stream crossing survey's general site details, binding some rows to
 * the survey, some to the culvert and a read-only road name to culvert.PR. Under a GPS
 * subcategory, Latitude and Longitude rows are appended only when culvert.IsGPS is true at
 * populate time, and the GPS row is expanded exactly then. The change handler expands or collapses
 * a row whose Id is -1 to match its boolean value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Culvert.Shared;
using DALRINOR.SmartPropertyGrid;
using System.Linq;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class SurveyGeneralControl : UserControl
    {
        /// <summary>
        /// Property Ids that the change handler compares against.
        /// </summary>
        enum DataFields
        {
            IsOvertopping = -1
        }

        public SurveyGeneralControl()
        {
            InitializeComponent();

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Id == (int)DataFields.IsOvertopping)
                {
                    // The cast throws if the row's value is not a boolean; the catch shows that
                    // error instead of letting it escape the event.
                    bool value = (bool)e.PropertyEnum.Property.Value.GetValue();
                    _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            _SmartPropertyGrid.Clear();

            // Every property row here uses the survey ID as its Id; only the categories use 0.
            int sid = survey.ID;

            PropertyEnumerator cat = _SmartPropertyGrid.AppendRootCategory(0, "General Information");

            // Limits Site ID to 50 characters; Observer(s) below has the same limit.
            _SmartPropertyGrid.AppendProperty(cat, sid, "Site ID", survey, "SiteID", "Record the Site ID from the watershed map.").Property.Value.Validator = new PropertyValidatorStringLength(50);
            _SmartPropertyGrid.AppendProperty(cat, sid, "Waterway", culvert, "Waterway", "The name of the stream.", new PropertyValueDisplayedAsAttribute(false, Lookups.WaterwayLookup.ToArray()));
            // Read-only because the value belongs to culvert.PR, not to the survey being edited.
            _SmartPropertyGrid.AppendProperty(cat, sid, "Road Name", culvert.PR, "Name", "The name of the road.").SetPropertyReadOnly();
            _SmartPropertyGrid.AppendProperty(cat, sid, "Observer(s)", survey, "Observers", "Record the full names or first initials and last names of survey crew.").Property.Value.Validator = new PropertyValidatorStringLength(50);
            _SmartPropertyGrid.AppendProperty(cat, sid, "Survey Date", survey, "SurveyDate", "The date that the site was surveyed.");
            _SmartPropertyGrid.AppendProperty(cat, sid, "Adjacent Landowner", survey, "AdjacentLandowner", "Record any relevant information about adjacent landowners, such as name or contact information.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            _SmartPropertyGrid.AppendProperty(cat, sid, "Additional Comments", survey, "LocationComments", "Record any additional relevant site information.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            PropertyEnumerator pe = _SmartPropertyGrid.AppendSubCategory(cat, 0, "GPS Coordinates");
            PropertyEnumerator gps = _SmartPropertyGrid.AppendProperty(pe, sid, "GPS Located", culvert, "IsGPS", "Is the culvert GPS located?");
            gps.Property.Value.ResetDisplayedValues("Yes", "No");

            // Changing GPS Located in the grid does not add or remove these rows; they follow
            // culvert.IsGPS only when PopulateData runs again.
            if (culvert.IsGPS)
            {
                _SmartPropertyGrid.AppendProperty(gps, sid, "Latitude", culvert, "Latitude", "");
                _SmartPropertyGrid.AppendProperty(gps, sid, "Longitude", culvert, "Longitude", "");
            }

            _SmartPropertyGrid.ExpandProperty(gps, culvert.IsGPS);

            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }
    }
}
