/*
 * Builds a dockable panel where the user switches each driveway field between Visible and Hidden.
 * It does this with a grid of checkbox rows, each bound by property name to the DrivewayFields
 * object in the manager's settings. The constructor lays out the designer controls, styles the
 * grid, stores the manager and then fills the grid. The manager must therefore be set before
 * PopulateDrivewayGrid first runs. PopulateDrivewayGrid rebuilds the whole tree: two root
 * categories, two subcategories nested under the second, and one checkbox row per field. The form
 * keeps no copy of the values; every row reads the bound property on the shared settings object.
 */
using System;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    internal partial class DrivewayFieldSettingsForm : Shared.RSLDCBaseDockableForm
    {
        /// <summary>
        /// Source of the DrivewayFields object behind every row; it is assigned once in the
        /// constructor and read again on each rebuild, so a rebuild binds to whatever
        /// Settings.DrivewayFields holds at that moment.
        /// </summary>
        private VELVATEC.Roadsoft.LDC.Core.LDCManager _LDCManager;

        #region Constructors

        public DrivewayFieldSettingsForm(VELVATEC.Roadsoft.LDC.Core.LDCManager ldcManager)
        {
            // Must run first, because it creates _SmartPropertyGrid; styling or populating before
            // it would dereference a null field.
            InitializeComponent();

            //set the theme.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            // Has to come before the populate call, which reads _LDCManager.Settings; swapping the
            // two lines, or passing a null manager, fails on the first load.
            _LDCManager = ldcManager;

            PopulateDrivewayGrid();
        }
        #endregion

        /// <summary>
        /// Public so it can be called again to rebuild the grid; because it clears first, repeated
        /// calls replace the rows instead of adding a second copy of them.
        /// </summary>
        public void PopulateDrivewayGrid()
        {
            // Empties the grid so every call starts from an empty tree; the categories and rows
            // below are then added in display order.
            _SmartPropertyGrid.Clear();
            PropertyEnumerator rootCategory;

            // rootCategory is the parent for the rows that follow until it is reassigned to the
            // second category further down.
            rootCategory = _SmartPropertyGrid.AppendRootCategory(0, "Driveway Identification");
            // The third argument is only the label shown to the user, while the fifth is the name
            // of the bound property on DrivewayFields; for example, label "Name" binds to
            // Description and "Address Number" binds to Address. Renaming a property on
            // DrivewayFields requires updating the matching string here.
            PropertyEnumerator enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Address Number", _LDCManager.Settings.DrivewayFields, "Address", "");
            // Each row takes the same three steps: this line sets the checkbox editor; the next
            // line makes the value draw as a box.
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            // Replaces the raw displayed value with the words Visible and Hidden; a new row that
            // skips any of these three steps shows as a plain editor instead of a checkbox.
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Name", _LDCManager.Settings.DrivewayFields, "Description", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Parcel Number", _LDCManager.Settings.DrivewayFields, "ParcelNumber", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Permit Number", _LDCManager.Settings.DrivewayFields, "PermitNumber", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Milepoint", _LDCManager.Settings.DrivewayFields, "Milepoint", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "GPS Information", _LDCManager.Settings.DrivewayFields, "GPSInformation", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Reassigning rootCategory moves all following rows, and both subcategories created
            // below, under Driveway Specifications rather than Driveway Identification.
            rootCategory = _SmartPropertyGrid.AppendRootCategory(0, "Driveway Specifications");
            // The property name string is passed exactly as written, lowercase first letter
            // included, so it must stay in step with the member it binds to.
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Surface Type", _LDCManager.Settings.DrivewayFields, "surfaceType", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Surface Width", _LDCManager.Settings.DrivewayFields, "SurfaceWidth", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Surface Length", _LDCManager.Settings.DrivewayFields, "SurfaceLength", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Slope", _LDCManager.Settings.DrivewayFields, "Slope", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Traffic Separator", _LDCManager.Settings.DrivewayFields, "TrafficSeparator", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            // The abbreviation "Dist." appears only in the label; the binding uses LeftSight and
            // RightSight.
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Left Sight Dist.", _LDCManager.Settings.DrivewayFields, "LeftSight", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Right Sight Dist.", _LDCManager.Settings.DrivewayFields, "RightSight", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            // Left/right pairs (radius, flare, sight distance) are separate rows bound to separate
            // properties, so each side can be hidden on its own.
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Left Radius", _LDCManager.Settings.DrivewayFields, "LeftRadius", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Right Radius", _LDCManager.Settings.DrivewayFields, "RightRadius", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Left Flare", _LDCManager.Settings.DrivewayFields, "LeftFlare", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory, 0, "Right Flare", _LDCManager.Settings.DrivewayFields, "RightFlare", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Holds whichever subcategory is currently being filled; the same variable is reused
            // for Miscellaneous and then for Culvert.
            PropertyEnumerator rootCategory2;
            // Created with rootCategory as parent, which at this point is Driveway Specifications,
            // so Miscellaneous nests inside it.
            rootCategory2 = _SmartPropertyGrid.AppendSubCategory(rootCategory, 0, "Miscellaneous");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Multi-Unit", _LDCManager.Settings.DrivewayFields, "MultiUnit", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Memo", _LDCManager.Settings.DrivewayFields, "Memo", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Reassigning rootCategory2 sends the following rows to Culvert; Multi-Unit and Memo
            // stay under Miscellaneous because they are already attached there.
            rootCategory2 = _SmartPropertyGrid.AppendSubCategory(rootCategory, 0, "Culvert");
            // Culvert labels are short ("Size", "Length") while the bound names carry a Culvert
            // prefix, which keeps them apart from SurfaceLength and similar fields.
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Culvert Type", _LDCManager.Settings.DrivewayFields, "CulvertType", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Entrance Structure", _LDCManager.Settings.DrivewayFields, "CulvertEntranceStructure", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Exit Structure", _LDCManager.Settings.DrivewayFields, "CulvertExitStructure", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Size", _LDCManager.Settings.DrivewayFields, "CulvertSize", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Length", _LDCManager.Settings.DrivewayFields, "CulvertLength", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Hazard", _LDCManager.Settings.DrivewayFields, "CulvertHazard", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");
            enumeratorProperty = _SmartPropertyGrid.AppendProperty(rootCategory2, 0, "Condition", _LDCManager.Settings.DrivewayFields, "CulvertCondition", "");
            enumeratorProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            enumeratorProperty.Property.Value.Look = new PropertyCheckboxLook();
            enumeratorProperty.Property.Value.ResetDisplayedValues("Visible", "Hidden");

            // Called after every row exists, so the label column is sized against the full set of
            // labels rather than only the rows present earlier.
            _SmartPropertyGrid.AdjustLabelColumn();
            // Repaints the grid so the rebuilt tree shows at once, including when the method is
            // called again while the form is already visible.
            _SmartPropertyGrid.Refresh();
        }
    }
}
