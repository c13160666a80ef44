/*
 * Builds a property grid of checkbox rows that shows and edits which culvert fields are visible.
 * The rows are bound by member name to the CulvertFields object of the manager's settings. The
 * constructor styles the grid, stores the manager and fills the grid. PopulateCulvertGrid lays out
 * the fixed categories and delegates each row to AppendVisibilityProperty, which reads the stored
 * manager.
 */
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class CulvertFieldSettingsForm : RSLDCBaseDockableForm
    {
        public CulvertFieldSettingsForm(LDCManager ldcManager)
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            // This must happen before PopulateCulvertGrid, because AppendVisibilityProperty reads
            // _LDCManager.Settings and would fail on a null manager.
            _LDCManager = ldcManager;
            PopulateCulvertGrid();
        }

        public void PopulateCulvertGrid()
        {
            // Clearing first lets a repeat call rebuild the rows instead of appending a second
            // copy of every category.
            _SmartPropertyGrid.Clear();

            PropertyEnumerator category = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Location");
            AppendVisibilityProperty(category, "City/Twp", "CityTwp");
            AppendVisibilityProperty(category, "Reference Intersection", "IntersectionName");
            AppendVisibilityProperty(category, "Reference Distance", "ReferenceDistance");
            AppendVisibilityProperty(category, "Milepoint", "Milepoint");
            AppendVisibilityProperty(category, "Waterway", "Waterway");
            AppendVisibilityProperty(category, "GPS Information", "GPSInformation");

            category = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Information");
            AppendVisibilityProperty(category, "Description", "Description");
            AppendVisibilityProperty(category, "Date Installed", "DateBuilt");
            AppendVisibilityProperty(category, "Number of Culverts", "NumberOfCulverts");
            AppendVisibilityProperty(category, "Shape", "Shape");
            AppendVisibilityProperty(category, "Entrance Structure", "EntranceStructure");
            AppendVisibilityProperty(category, "Exit Structure", "ExitStructure");
            AppendVisibilityProperty(category, "Skew Angle", "SkewAngle");
            AppendVisibilityProperty(category, "Length", "Length");
            AppendVisibilityProperty(category, "Span", "Span");
            AppendVisibilityProperty(category, "Rise", "Rise");
            AppendVisibilityProperty(category, "Depth of Cover", "DepthOfCover");
            AppendVisibilityProperty(category, "Width", "Width");

            // At this point category still holds "Culvert Information", so Miscellaneous nests
            // under it rather than becoming a third root category.
            PropertyEnumerator miscellaneous = _SmartPropertyGrid.AppendSubCategory(category, 0, "Miscellaneous");
            AppendVisibilityProperty(miscellaneous, "Wetland Protection Act", "IsWetlandProtectionAct");
            AppendVisibilityProperty(miscellaneous, "Inland Lakes Act", "IsInlandLakesAct");
            AppendVisibilityProperty(miscellaneous, "Memo", "Memo");
            AppendVisibilityProperty(miscellaneous, "Scheduled Maintenance/Inspection", "scheduledMaintenance");

            // The label column is sized only after every row exists, so it fits the longest label,
            // such as "Scheduled Maintenance/Inspection".
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        private void AppendVisibilityProperty(PropertyEnumerator parent, string label, string propertyName)
        {
            // The row binds to the member of CulvertFields named by propertyName, so the string
            // must match a member of that object. Checking a box then edits the settings object
            // directly.
            PropertyEnumerator property = _SmartPropertyGrid.AppendProperty(parent, 0, label, _LDCManager.Settings.CulvertFields, propertyName, "");
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            property.Property.Value.Look = new PropertyCheckboxLook();
            // The row shows Visible or Hidden in place of the underlying value.
            property.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
        }
    }
}
