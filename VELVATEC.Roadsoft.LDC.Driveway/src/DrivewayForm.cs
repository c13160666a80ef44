/*
 * Shows one driveway's attributes in a property grid that fills the form, and rebuilds that grid
 * each time the data manager reports a new current driveway. The constructor subscribes to the
 * manager's change event and Dispose removes that subscription again. PopulateDrivewayGrid reads
 * per-field flags from the manager's settings and adds one row for each enabled field, bound by
 * member name to the driveway or to its culvert object. A hyperlink row at the end raises
 * DeleteRequest when clicked, so subscribers carry out the deletion. Exceptions in the handlers
 * are shown to the user through DisplayException rather than thrown further.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.Shared;

using DALRINOR.Common.DB.PCL;

using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// Keeps no driveway of its own. Each rebuild reads CurrentDriveway from the data manager, so
    /// the manager decides what the grid shows.
    /// </summary>
    internal class DrivewayForm : RSLDCBaseDockableForm
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor, which throws on null, so it is non-null for the form's
        /// life. Dispose also uses it to detach the change handler.
        /// </summary>
        private DrivewayDataManager _DrivewayDataManager;
        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created by InitializeComponent, so any code that touches it must run after that call.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised with this form as sender and EventArgs.Empty, so it carries no driveway. Handlers
        /// must find the target through the data manager themselves.
        /// </summary>
        public event EventHandler DeleteRequest;

        #endregion Events

        #region Constructors

        /// <summary>
        /// The grid is not filled here. It stays empty until the first CurrentDrivewayChanged event
        /// or an explicit call to PopulateDrivewayGrid.
        /// </summary>
        public DrivewayForm(DrivewayDataManager drivewayDataManager)
        {
            // The check runs before any control is created or any handler attached, so a null
            // argument leaves nothing subscribed.
            if (drivewayDataManager == null)
                throw new ArgumentNullException("drivewayDataManager", "Parameter 'drivewayDataManager' can not be null.");

            InitializeComponent();

            // Needs the grid instance that InitializeComponent has just created. Calling this
            // before InitializeComponent would hit a null field.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();

            _DrivewayDataManager = drivewayDataManager;
            // Dispose removes this handler. Without that, the manager would keep a reference to
            // the form and could rebuild a grid that has already been disposed.
            _DrivewayDataManager.CurrentDrivewayChanged += new EventHandler(_DrivewayDataManager_CurrentDrivewayChanged);
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Wired to the grid in InitializeComponent. It turns a click on a hyperlink row into a
        /// DeleteRequest event.
        /// </summary>
        private void _DrivewaySmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Casting an int to an enum does not check the value. An Id with no matching
                // member falls through the switch, and the click does nothing.
                PropertyIDs propertyID = (PropertyIDs)e.PropertyEnum.Property.Id;

                switch (propertyID)
                {
                case PropertyIDs.DeleteDriveway:
                    OnDeleteRequest();
                    break;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by a DeleteRequest subscriber, is shown to
                // the user here instead of reaching the grid's event dispatch.
                ex.DisplayException((Form)this);
            }
        }

        /// <summary>
        /// Runs on every current-driveway change from the manager, including a change to null,
        /// which shows the placeholder category.
        /// </summary>
        private void _DrivewayDataManager_CurrentDrivewayChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateDrivewayGrid();
            }
            catch (Exception ex)
            {
                ex.DisplayException((Form)this);
            }
        }

        /// <summary>
        /// Recomputes the label column width each time the pointer enters the grid, in addition to
        /// the adjustment made at the end of each rebuild.
        /// </summary>
        private void _DrivewaySmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                ex.DisplayException((Form)this);
            }
        }

        private void _DrivewaySmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// Builds the whole grid from scratch. Example: only Description and GPSInformation are
        /// enabled and IsGPS is false. "Driveway Identification" then holds Name and a "GPS
        /// Coordinates" subcategory with only "GPS Located". "Driveway Specifications" still gets
        /// Drive Type, which has no flag, and the Delete Driveway link.
        /// </summary>
        public void PopulateDrivewayGrid()
        {
            // Clearing first means rows from the previously shown driveway never remain, so each
            // call yields a complete grid for the current state.
            _SmartPropertyGrid.Clear();

            // With no driveway, only a placeholder category is shown. The delete link is never
            // added in this case, and the method returns before the label-column adjustment and
            // Refresh at the end.
            if (_DrivewayDataManager.CurrentDriveway == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Driveway Selected");
                return;
            }

            VELVATEC.Roadsoft.Driveway.OM.Driveway driveway = _DrivewayDataManager.CurrentDriveway;
            // The same instanceId is passed for every property row. Categories and subcategories
            // are appended with 0 instead.
            int instanceId = driveway.ID;

            PropertyEnumerator root, category, subcategory;
            PropertyEnumerator property;

            // root is reassigned later to the Specifications category. Every row after that
            // reassignment, including the delete link, goes under the second category.
            root = _SmartPropertyGrid.AppendRootCategory(0, "Driveway Identification");

            // Each flag in DrivewayFields controls exactly one row. A disabled flag omits the row
            // entirely rather than showing it empty or read-only.
            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Address)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Address No.",
                    obj: driveway,
                    memberName: "AddressString",
                    comment: "");
                // The validator restricts entered values to the range 0 through 9999999, even
                // though the bound member is the string form of the address.
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999999);
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Description)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Name",
                    obj: driveway,
                    memberName: "Description",
                    comment: "");
                // Limits the entered name to 50 characters. Parcel No. below uses the same limit.
                property.Property.Value.Validator = new PropertyValidatorStringLength(50);
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.ParcelNumber)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Parcel No.",
                    obj: driveway,
                    memberName: "ParcelNumber",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorStringLength(50);
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.PermitNumber)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Permit No.",
                    obj: driveway,
                    memberName: "PermitNumber",
                    comment: "");
                // Permit numbers are limited to 20 characters, the shortest text limit in this
                // grid.
                property.Property.Value.Validator = new PropertyValidatorStringLength(20);
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Milepoint)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Milepoint",
                    obj: driveway,
                    memberName: "Milepoint",
                    comment: "");
                // Milepoint is shown but cannot be edited in the grid.
                property.SetPropertyReadOnly();
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.GPSInformation)
            {
                // Subcategories use instanceId 0, like root categories. Only property rows carry
                // the driveway's ID.
                subcategory = _SmartPropertyGrid.AppendSubCategory(
                    parent: root,
                    instanceId: 0,
                    label: "GPS Coordinates");

                property = _SmartPropertyGrid.AppendProperty(
                    parent: subcategory,
                    instanceId: instanceId,
                    label: "GPS Located",
                    obj: driveway,
                    memberName: "IsGPS",
                    comment: "");
                // Shows the boolean as Yes or No instead of the default True or False. Traffic
                // Separator, Multi-Unit and Hazard use the same mapping below.
                property.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
                property.SetPropertyReadOnly();

                // IsGPS is read once while the grid is built. If it changes later, the Latitude
                // and Longitude rows appear or disappear only on the next rebuild.
                if (driveway.IsGPS)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Latitude",
                        obj: driveway,
                        memberName: "Latitude",
                        comment: "");
                    property.SetPropertyReadOnly();

                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Longitude",
                        obj: driveway,
                        memberName: "Longitude",
                        comment: "");
                    property.SetPropertyReadOnly();
                }

                property.SetPropertyReadOnly();
            }

            // From here on, root refers to the Specifications category.
            root = _SmartPropertyGrid.AppendRootCategory(0, "Driveway Specifications");

            // Added whatever the settings say, so this category always has at least one row when a
            // driveway is selected. The choices come from DriveTypeLookup, copied into an array
            // when the grid is built.
            property = _SmartPropertyGrid.AppendProperty(
                parent: root,
                instanceId: instanceId,
                label: "Drive Type",
                obj: driveway,
                memberName: "DriveType",
                comment: "",
                Attributes: new PropertyValueDisplayedAsAttribute(false, Lookups.DriveTypeLookup.ToArray()));

            // add Surface Type
            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.surfaceType)
            {
                // Surface type choices come from DrivewaySurfaceTypeLookup, copied into an array
                // when the grid is built, the same way as Drive Type.
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Surface Type",
                    obj: driveway,
                    memberName: "SurfaceType",
                    comment: "",
                    Attributes: new PropertyValueDisplayedAsAttribute(false, Lookups.DrivewaySurfaceTypeLookup.ToArray()));
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.SurfaceWidth)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Surface Width",
                    obj: driveway,
                    memberName: "SurfaceWidthString",
                    comment: "");
                // Measured fields repeat this pattern: a 0 to 9999 range check on the string
                // member, a second value named "unit" bound to the matching unit member, the unit
                // look for display, and the registered "editunit" feel for editing. The look and
                // feel together show value and unit in one row.
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "SurfaceWidthUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.SurfaceLength)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Surface Length",
                    obj: driveway,
                    memberName: "SurfaceLengthString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "SurfaceLengthUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Slope)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Slope",
                    obj: driveway,
                    memberName: "SlopeString",
                    comment: "");
                // Slope is the only range that allows negatives, from -90 to 90.
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)-90, (short)90);
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.TrafficSeparator)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Traffic Separator",
                    obj: driveway,
                    memberName: "TrafficSeparator",
                    comment: "");
                // Unlike GPS Located, this Yes/No row is not made read-only, so it can be edited.
                property.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.LeftSight)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Left Sight Dist.",
                    obj: driveway,
                    memberName: "LeftSightString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "LeftSightUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.RightSight)
            {
                property = _SmartPropertyGrid.AppendProperty(

                    parent: root,
                    instanceId: instanceId,
                    label: "Right Sight Dist.",
                    obj: driveway,
                    memberName: "RightSightString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "RightSightUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.LeftRadius)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Left Radius",
                    obj: driveway,
                    memberName: "LeftRadiusString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "LeftRadiusUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.RightRadius)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Right Radius",
                    obj: driveway,
                    memberName: "RightRadiusString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "RightRadiusUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.LeftFlare)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Left Flare",
                    obj: driveway,
                    memberName: "LeftFlareString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "LeftFlareUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.RightFlare)
            {
                property = _SmartPropertyGrid.AppendProperty(
                    parent: root,
                    instanceId: instanceId,
                    label: "Right Flare",
                    obj: driveway,
                    memberName: "RightFlareString",
                    comment: "");
                property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                property.Property.AddValue("unit", driveway, "RightFlareUnit");
                property.Property.Look = new PropertyUnitLook();
                property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            // The Miscellaneous subcategory is created only when at least one of its two fields is
            // enabled, so it never appears empty.
            if ((_DrivewayDataManager.LDCManager.Settings.DrivewayFields.MultiUnit) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Memo))
            {
                subcategory = _SmartPropertyGrid.AppendSubCategory(
                    parent: root,
                    instanceId: 0,
                    label: "Miscellaneous");

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.MultiUnit)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Multi-Unit",
                        obj: driveway,
                        memberName: "MultiUnit",
                        comment: "");
                    property.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.Memo)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Memo",
                        obj: driveway,
                        memberName: "Memo",
                        comment: "");
                }
            }

            // Same rule for Culvert: any one of the seven culvert flags creates the subcategory,
            // and each flag then adds only its own row.
            if ((_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertCondition) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertEntranceStructure) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertExitStructure) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertHazard) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertLength) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertSize) ||
                (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertType))
            {
                subcategory = _SmartPropertyGrid.AppendSubCategory(
                    parent: root,
                    instanceId: 0,
                    label: "Culvert");

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertType)
                {
                    // Culvert rows are bound to driveway.culvert instead of the driveway itself.
                    // That object is read when any culvert flag is enabled.
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Culvert Type",
                        obj: driveway.culvert,
                        memberName: "Type",
                        comment: "",
                        Attributes: new PropertyValueDisplayedAsAttribute(false, Lookups.CulvertTypeLookup.ToArray()));
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertEntranceStructure)
                {
                    // Entrance and Exit Structure share EndStructureLookup, so both offer the same
                    // choices.
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Entrance Structure",
                        obj: driveway.culvert,
                        memberName: "EntranceStructure",
                        comment: "",
                        Attributes: new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertExitStructure)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Exit Structure",
                        obj: driveway.culvert,
                        memberName: "ExitStructure",
                        comment: "",
                        Attributes: new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertSize)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Size",
                        obj: driveway.culvert,
                        memberName: "SizeString",
                        comment: "");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                    // The unit value is bound to the culvert's SizeUnit, so culvert measurements
                    // keep units separate from the driveway's own fields.
                    property.Property.AddValue("unit", driveway.culvert, "SizeUnit");
                    property.Property.Look = new PropertyUnitLook();
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertLength)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Length",
                        obj: driveway.culvert,
                        memberName: "LengthString",
                        comment: "");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);

                    property.Property.AddValue("unit", driveway.culvert, "LengthUnit");
                    property.Property.Look = new PropertyUnitLook();
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertHazard)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Hazard",
                        obj: driveway.culvert,
                        memberName: "Hazard",
                        comment: "");
                    property.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
                }

                if (_DrivewayDataManager.LDCManager.Settings.DrivewayFields.CulvertCondition)
                {
                    property = _SmartPropertyGrid.AppendProperty(
                        parent: subcategory,
                        instanceId: instanceId,
                        label: "Condition",
                        obj: driveway.culvert,
                        memberName: "Condition",
                        comment: "");
                }
            }

            // Added last under the Specifications category, so it appears after all other rows.
            // Its instanceId is the DeleteDriveway enum value, not the driveway's ID.
            _SmartPropertyGrid.AppendHyperLinkProperty(
                parent: root,
                instanceId: (int)PropertyIDs.DeleteDriveway,
                label: "Delete Driveway...",
                comment: "");

            // Adjusted and refreshed only after all rows exist, so the label column width reflects
            // every label added.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        #endregion Methods

        #region Events Firing

        /// <summary>
        /// Copying the delegate to a local means a subscriber removed between the null check and
        /// the call cannot cause a null invocation. With no subscribers, the click does nothing.
        /// </summary>
        private void OnDeleteRequest()
        {
            var handler = DeleteRequest;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion Events Firing

        #region IDisposable Members

        /// <summary>
        /// Releases the container and detaches from the manager only when disposing is true.
        /// base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
                // Unhook events
                try
                {
                    // Guards the unsubscribe. The field is set in the constructor, but Dispose
                    // must not fail on it.
                    if (_DrivewayDataManager != null)
                    {
                        _DrivewayDataManager.CurrentDrivewayChanged -= _DrivewayDataManager_CurrentDrivewayChanged;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while detaching is written to the trace, with the form's type name
                    // as the category, and then ignored, so base.Dispose below still runs.
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _DrivewayDataManager events: " + ex.ToString(), this.GetType().Name);
                }
            }
            
            // Runs even when unhooking threw, because that exception is caught above.
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the grid, docks it to fill the form, and wires the hyperlink-click and
        /// mouse-enter handlers. BeginInit and EndInit bracket the grid's setup, and SuspendLayout
        /// and ResumeLayout defer layout until all properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(349, 573);
            this._SmartPropertyGrid.TabIndex = 24;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyInChildControls;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._DrivewaySmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._DrivewaySmartPropertyGrid_MouseEnter);
            // 
            // DrivewayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 573);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SmartPropertyGrid);
            this.Icon = Properties.Resources.DrivewayIcon16;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrivewayForm";
            this.Text = "Driveway";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region enum PropertyIDs

        /// <summary>
        /// The hyperlink click handler casts a clicked property's Id to this enum. Only
        /// DeleteDriveway has a case there.
        /// </summary>
        private enum PropertyIDs : int
        {
            DeleteDriveway = -1,
            EditLocation = -2
        }

        #endregion enum PropertyIDs
    }
}
